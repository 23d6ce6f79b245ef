// Stand-in for the native notifications plug-in (OS local and push notifications): scheduled
// local notifications are kept in memory (one per id, a new one replacing the old), registering
// for push answers with a device token made for the run, and nothing is ever shown or delivered.
using System;
using System.Collections.Generic;

namespace OSNotifications
{
	public static class NotificationCenter
	{
		private sealed class Scheduled
		{
			public DateTime fireDate;
			public string body;
		}

		private static readonly Dictionary<int, Scheduled> s_Scheduled = new Dictionary<int, Scheduled>();
		private static string s_DeviceToken;
		private static bool s_LocalAllowed;

		/// <summary>Raised when a push arrives; the stand-in never raises it.</summary>
		public static event Action remoteNotificationReceived;

		public static void RequestLocalPermission()
		{
			s_LocalAllowed = true;
		}

		/// <summary>Ignored until RequestLocalPermission.</summary>
		public static void Schedule(int id, DateTime fireDate, string title, string body, string sound)
		{
			if (!s_LocalAllowed)
			{
				return;
			}
			s_Scheduled[id] = new Scheduled { fireDate = fireDate, body = body };
		}

		/// <summary>Host/test helper: the ids of the scheduled notifications.</summary>
		public static List<int> scheduledIds
		{
			get { return new List<int>(s_Scheduled.Keys); }
		}

		/// <summary>Host/test helper: body and fire date of the notification scheduled under the id;
		/// false when there is none.</summary>
		public static bool TryGetScheduled(int id, out string body, out DateTime fireDate)
		{
			Scheduled scheduled;
			bool found = s_Scheduled.TryGetValue(id, out scheduled);
			body = found ? scheduled.body : null;
			fireDate = found ? scheduled.fireDate : DateTime.MinValue;
			return found;
		}

		public static void CancelAllScheduled()
		{
			s_Scheduled.Clear();
		}

		/// <summary>Removes the notifications shown in the OS notification list.</summary>
		public static void ClearDelivered()
		{
		}

		/// <summary>Answers with (deviceToken, null), or (null, error) on failure.</summary>
		public static void RegisterForRemote(Action<string, string> onRegistered)
		{
			if (s_DeviceToken == null)
			{
				s_DeviceToken = "standin-device-" + Guid.NewGuid().ToString("N");
			}
			if (onRegistered != null)
			{
				onRegistered(s_DeviceToken, null);
			}
		}
	}
}
