namespace Seltalio.Common.Facebook
{
	/// <summary>
	/// grantedPermissions are the permissions this login added.
	/// </summary>
	public interface IFacebookLoginResult
	{
		IFacebookAccessToken token { get; }

		bool isCancelled { get; }

		string[] declinedPermissions { get; }

		string[] grantedPermissions { get; }
	}
}
