/*
 * The outcome of a login; isCancelled tells whether the player canceled it.
 */
namespace Seltalio.Common.Facebook
{
	public interface IFacebookLoginResult
	{
		bool isCancelled { get; }
	}
}
