namespace Seltalio.data
{
	/// <summary>
	/// Forging progress of a gear piece, stored per gear in the profile.
	/// </summary>
	public enum GearUpgradeState
	{
		Idle,
		Forging,
		/// <summary>
		/// Forging has finished and the result waits to be claimed.
		/// </summary>
		Claim,
		Claiming,
		/// <summary>
		/// The piece has levelled up and waits for the next forging.
		/// </summary>
		Waiting
	}
}
