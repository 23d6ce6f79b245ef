namespace Seltalio.Common.Facebook
{
	/// <summary>
	/// A login asking for permissions. Once done, result holds the answer, or error the reason
	/// the login failed.
	/// </summary>
	public abstract class FacebookLoginRequest : FacebookAsyncRequest
	{
		public string[] permissions = new string[0];

		public FacebookLoginBehaviour loginBehaviour = FacebookLoginBehaviour.SystemAccount;

		public IFacebookLoginResult result { get; set; }

		public string error { get; set; }
	}
}
