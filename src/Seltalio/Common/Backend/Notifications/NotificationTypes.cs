using System;

namespace Seltalio.Common.Backend.Notifications
{
	/// <summary>
	/// The push notifications a device can subscribe to: announcements to every player, personal
	/// ones to the signed-in player.
	/// </summary>
	[Flags]
	public enum NotificationTypes
	{
		None = 0,
		Announcements = 1,
		Personal = 2
	}
}
