namespace Seltalio.Common.Facebook
{
	/// <summary>
	/// How the login asks the player: SystemAccount uses the account the device is signed in to.
	/// Sent to the plug-in as its number.
	/// </summary>
	public enum FacebookLoginBehaviour
	{
		SystemAccount = 0
	}
}
