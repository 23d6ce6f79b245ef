/*
 * Gives the game one object for the OS notifications plug-in. Init optionally asks the OS to allow
 * local reminders, then returns a NotificationService. That service forwards remote notifications
 * to its own event, keeps the last registration result, and passes scheduling and clearing
 * straight to NotificationCenter.
 */
using System;
using OSNotifications;

namespace Seltalio.Common.Plugins.Notifications
{
	/// <summary>
	/// Starts the OS notifications plug-in.
	/// </summary>
	public static class Notifications
	{
		private sealed class NotificationService : INotifications
		{
			public NotificationService()
			{
				registrationId = string.Empty;
				errorMessage = string.Empty;
				// The lambda reads notificationReceived anew on each remote notification, so
				// handlers added after construction are reached. Copying it to a local first keeps
				// a handler that unsubscribes during the call from nulling the field before it is
				// invoked.
				NotificationCenter.remoteNotificationReceived += () =>
				{
					Action handlers = notificationReceived;
					if (handlers != null)
					{
						handlers();
					}
				};
			}

			public string registrationId { get; private set; }

			public string errorMessage { get; private set; }

			public event Action notificationReceived;

			public void RegisterForRemoteNotifications(Action<string> onRegistered)
			{
				NotificationCenter.RegisterForRemote((deviceToken, error) =>
				{
					// A null token or error from the plug-in is stored as an empty string, so both
					// properties are never null. On failure onRegistered receives that empty id.
					registrationId = deviceToken ?? string.Empty;
					errorMessage = error ?? string.Empty;
					if (onRegistered != null)
					{
						onRegistered(registrationId);
					}
				});
			}

			public void ScheduleLocalNotification(DateTime fireDate, string title, string message, int id, string soundFile)
			{
				// A fire date at or before the current local clock time is dropped without
				// reaching the plug-in.
				if (fireDate <= DateTime.Now)
				{
					return;
				}
				NotificationCenter.Schedule(id, fireDate, title, message, soundFile);
			}

			public void ClearAllLocalNotifications()
			{
				NotificationCenter.CancelAllScheduled();
			}

			public void ClearNotifications()
			{
				NotificationCenter.ClearDelivered();
			}
		}

		/// <summary>
		/// With allowLocalNotifications the plug-in asks the OS for leave to show local reminders.
		/// </summary>
		public static INotifications Init(bool allowLocalNotifications)
		{
			if (allowLocalNotifications)
			{
				NotificationCenter.RequestLocalPermission();
			}
			return new NotificationService();
		}
	}
}
