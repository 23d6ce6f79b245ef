/*
 * The player's profile from the plug-in, identified by its user ID.
 */
namespace Seltalio.Common.Facebook
{
	public interface IFacebookProfile
	{
		string userID { get; }
	}
}
