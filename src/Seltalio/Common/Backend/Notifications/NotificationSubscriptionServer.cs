using System;
using System.Collections.Generic;
using GameBackend;
using Seltalio.Common.Backend.Authentication;

namespace Seltalio.Common.Backend.Notifications
{
	/// <summary>
	/// The push subscription server. Personal notifications are asked for only with the player's
	/// backend session.
	/// </summary>
	public class NotificationSubscriptionServer
	{
		private const string ANNOUNCEMENTS_TOPIC = "announcements";

		private readonly SeltalioAuth _auth;

		public NotificationSubscriptionServer(Uri serverUri, SeltalioAuth auth)
		{
			_auth = auth;
		}

		/// <summary>
		/// Replaces the device's subscription with types; subscribed is what the server accepted.
		/// </summary>
		internal void Subscribe(string registrationId, NotificationTypes types, out NotificationTypes subscribed)
		{
			var topics = new List<string>();
			if ((types & NotificationTypes.Announcements) != 0)
			{
				topics.Add(ANNOUNCEMENTS_TOPIC);
			}
			string session = null;
			if ((types & NotificationTypes.Personal) != 0)
			{
				Error error;
				if (_auth != null && _auth.TryGetSessionToken(out session, out error))
				{
					topics.Add(PushSubscriptionService.PERSONAL_TOPIC);
				}
			}

			subscribed = NotificationTypes.None;
			foreach (string topic in PushSubscriptionService.Subscribe(registrationId, topics.ToArray(), session))
			{
				if (topic == ANNOUNCEMENTS_TOPIC)
				{
					subscribed |= NotificationTypes.Announcements;
				}
				else if (topic == PushSubscriptionService.PERSONAL_TOPIC)
				{
					subscribed |= NotificationTypes.Personal;
				}
			}
		}
	}
}
