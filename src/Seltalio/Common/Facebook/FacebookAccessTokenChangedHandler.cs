namespace Seltalio.Common.Facebook
{
	/// <summary>
	/// A null new token means the player logged out.
	/// </summary>
	public delegate void FacebookAccessTokenChangedHandler(bool didChangeUserId, IFacebookAccessToken oldAccessToken, IFacebookAccessToken newAccessToken);
}
