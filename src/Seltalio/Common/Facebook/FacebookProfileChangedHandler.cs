/*
 * Handler for the bridge's profileChanged event, given the old and new profiles.
 */
namespace Seltalio.Common.Facebook
{
	public delegate void FacebookProfileChangedHandler(IFacebookProfile oldProfile, IFacebookProfile newProfile);
}
