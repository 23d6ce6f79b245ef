using System.Collections;
using Seltalio.Common.Utility;
using UnityEngine;

namespace Seltalio.Common.Backend.Notifications
{
	/// <summary>
	/// The device's push subscription: what the game wants and what the server has accepted. A
	/// commit sends the wanted subscription; needsCommit stays true while they differ.
	/// </summary>
	public static class NotificationSubscription
	{
		private static NotificationSubscriptionServer _server;
		private static NotificationTypes _wanted;
		private static NotificationTypes _subscribed;
		private static string _registrationId;
		private static string _committedRegistrationId;

		public static bool commitInProcess { get; private set; }

		public static bool needsCommit
		{
			get { return _wanted != _subscribed || _registrationId != _committedRegistrationId; }
		}

		public static void Init(NotificationSubscriptionServer server)
		{
			_server = server;
		}

		public static bool IsSubscribedTo(NotificationTypes types)
		{
			return (_subscribed & types) == types;
		}

		/// <summary>
		/// Starts the commit, which answers a frame later; yield the returned coroutine to wait for
		/// it.
		/// </summary>
		public static Coroutine SetSubscriptionAndCommit(NotificationTypes types, string registrationId)
		{
			_wanted = types;
			_registrationId = registrationId;
			return CoroutineUtil.StartCoroutine(Commit());
		}

		private static IEnumerator Commit()
		{
			if (commitInProcess)
			{
				yield break;
			}
			commitInProcess = true;
			yield return null;
			if (_server == null)
			{
				Debug.LogError("Notification subscription is not initialized");
			}
			else if (!string.IsNullOrEmpty(_registrationId))
			{
				NotificationTypes subscribed;
				_server.Subscribe(_registrationId, _wanted, out subscribed);
				_subscribed = subscribed;
				_committedRegistrationId = _registrationId;
			}
			commitInProcess = false;
		}
	}
}
