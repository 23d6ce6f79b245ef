namespace Seltalio.data
{
	/// <summary>
	/// Events that raise breadcrumbs. Stored as numbers in the profile, so new values go at the end.
	/// </summary>
	public enum GameEventType
	{
		None,
		/// <summary>
		/// Matches every event when refreshing breadcrumbs.
		/// </summary>
		Any,
		MissionComplete,
		DailyDemonReady,
		MainQuestProgress,
		ArmorForgingCompleted,
		HelmetForgingCompleted,
		SwordForgingCompleted,
		PotionBrewFinished,
		ExploreMapUnlocked,
		WorldMapZoneUnlock
	}
}
