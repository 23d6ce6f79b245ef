namespace Seltalio.Common.Facebook
{
	/// <summary>
	/// A login for permissions to read the player's data.
	/// </summary>
	public class FacebookLoginWithReadPermissionsRequest : FacebookLoginRequest
	{
	}
}
