namespace Seltalio.data
{
	/// <summary>
	/// Counters kept by StatManager. Saved in the profile as keys, so new values go at the end.
	/// </summary>
	public enum Stat
	{
		Kills,
		ChestsFound,
		ShardsFound,
		DESTRUCTABLES_DESTROYED,
		TotalRelicsFound,
		TotalMaterialsEarned,
		TotalTitaniteEarned,
		TotalBlackIronEarned,
		TotalDragonScalesEarned,
		SwordLevel,
		MaxLevelReached,
		CritBonus,
		RunSpeed,
		A,
		S
	}
}
