namespace Seltalio.data
{
	/// <summary>
	/// Forging progress of a gear piece, stored per gear in the profile.
	/// </summary>
	public enum GearUpgradeState
	{
		/// <summary>
		/// The piece waits for the next forging (Idle, a fresh profile's value, is the same state).
		/// </summary>
		Waiting,
		Idle = Waiting,
		Forging,
		/// <summary>
		/// Forging has finished and the result waits to be claimed.
		/// </summary>
		Claim,
		Claiming
	}
}
