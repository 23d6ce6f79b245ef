namespace Seltalio.UI
{
	/// <summary>
	/// The notification kinds NotificationManager shows; each maps to one reused notification
	/// instance and its prefab.
	/// </summary>
	public enum NotificationType
	{
		SimpleTextNotification,
		RegionChangeNotification,
		ObjectiveNotification,
		GearNotification,
		MainQuestCompleteNotification,
		MissionCompleteNotification,
		DailyChallengeNotification,
		IconMainTitleSubTitleNotification,
		RegionReminderNotification,
		BridgeTextNotification,
		Announcement
	}
}
