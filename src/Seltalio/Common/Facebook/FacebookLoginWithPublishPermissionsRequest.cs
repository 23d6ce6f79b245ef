namespace Seltalio.Common.Facebook
{
	/// <summary>
	/// A login for permissions to post for the player; defaultAudience is the plug-in's number for
	/// who sees the posts.
	/// </summary>
	public class FacebookLoginWithPublishPermissionsRequest : FacebookLoginRequest
	{
		public int defaultAudience;
	}
}
