using System;

namespace Seltalio.Common.Plugins.Notifications
{
	/// <summary>
	/// The OS notifications: local reminders scheduled by the game and remote (push) notifications.
	/// </summary>
	public interface INotifications
	{
		/// <summary>
		/// The device's push registration id; empty before registering succeeded.
		/// </summary>
		string registrationId { get; }

		/// <summary>
		/// Why the last registration failed; empty when it did not.
		/// </summary>
		string errorMessage { get; }

		event Action notificationReceived;

		/// <summary>
		/// Calls back with the registration id, or an empty one on failure.
		/// </summary>
		void RegisterForRemoteNotifications(Action<string> onRegistered);

		/// <summary>
		/// A notification with the id of a scheduled one replaces it; a time already past is not
		/// scheduled.
		/// </summary>
		void ScheduleLocalNotification(DateTime fireDate, string title, string message, int id, string soundFile);

		void ClearAllLocalNotifications();

		/// <summary>
		/// Removes the game's notifications from the OS notification list.
		/// </summary>
		void ClearNotifications();
	}
}
