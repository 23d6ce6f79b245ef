namespace Seltalio.Common.Backend.Authentication
{
	/// <summary>
	/// The account a player signs in to the game's backend with.
	/// </summary>
	public enum SeltalioAuthPlatforms
	{
		Facebook = 0
	}
}
