using System;
using System.Collections;

using UnityEngine;

using Seltalio.Common.Backend.Notifications;
using Seltalio.Common.Extensions;
using Seltalio.Common.Plugins.Notifications;
using Seltalio.Common.Utility;
using Seltalio.data;
using Seltalio.data.strings;

namespace Seltalio.Controllers
{
	/// <summary>
	/// OS notification manager.
	/// </summary>
	public class OSNotificationManager
	{
		/// <summary>
		/// The name of the notification sound file.
		/// </summary>
		private const string NOTIFICATION_SOUND_FILENAME = "notification_sound.wav";
		
		/// <summary>
		/// The base URL for the notification subscription server. Production.
		/// </summary>
		private const string NOTIFICATION_SUBSCRIPTION_BASE_URL = "https://masspush.games.example/";
		
		/// <summary>
		/// The player pref that stores whether the user has accepted the notification system prompt.
		/// </summary>
		private const string PREF_KEY_NOTIFICATION_PROMPT_ACCEPTED = "NotificationPromptAccepted";
		
		/// <summary>
		/// The daily challenge end hours. How many hours before a daily challenge is lost that should we send a notification?
		/// </summary>
		private const float DAILY_CHALLENGE_END_HOURS = 2.0f;
		
		/// <summary>
		/// The daily notification ID.
		/// </summary>
		private const int DAILY_NOTIFICATION_ID = 0;
		
		/// <summary>
		/// The gear notification ID.
		/// </summary>
		private const int GEAR_NOTIFICATION_ID = 1;
		
		/// <summary>
		/// The miners market notification ID.
		/// </summary>
		private const int MINERS_MARKET_NOTIFICATION_ID = 3;
		
		
		/// <summary>
		/// The notification service.
		/// </summary>
		private static INotifications _notifications;
		
		
		/// <summary>
		/// Initializes a new instance of the <see cref="OSNotificationManager"/> class.
		/// </summary>
		public OSNotificationManager()
		{
			// The service is static and set up once, so later instances share the first one.
			if (_notifications == null)
				_notifications = Notifications.Init(true);
		}
		
		
		/// <value>
		/// Whether the notification prompt has been accepted by the player.
		/// </value>
		public static bool notificationPromptAccepted
		{
			get
			{
				// Android notifications do not need accept prompt
				return Application.platform == RuntimePlatform.Android ||
										PlayerPrefs.GetInt(PREF_KEY_NOTIFICATION_PROMPT_ACCEPTED, 0) == 1;
			}
			set
			{
				PlayerPrefs.SetInt(
					PREF_KEY_NOTIFICATION_PROMPT_ACCEPTED,
					value ? 1 : 0);
				// Saved at once so the choice survives the app being killed before a normal exit.
				PlayerPrefs.Save();
			}
		}
		
		
		/// <summary>
		/// Register the device for push notifications, enabling the user to receive and interact with the notifications
		/// </summary>
		public void RegisterForNotifications()
		{
			UIController.instance.PauseBackendUpdates();
			// Backend updates stay paused until the registration callback runs, and are resumed
			// before any early return so an empty ID does not leave them paused.
			_notifications.RegisterForRemoteNotifications(
				(string registrationId) =>
				{
					UIController.instance.ResumeBackendUpdates();
					
					// An empty ID means registration failed; the service's errorMessage, when set,
					// is logged as the reason, and no subscription is attempted.
					if (String.IsNullOrEmpty(registrationId))
					{
						Log.Error("Received empty registration ID: " +
								(!String.IsNullOrEmpty(_notifications.errorMessage)
									? _notifications.errorMessage
									: "no error message"));
						return;
					}
					
					CoroutineUtil.StartCoroutine(InitNotificationSubscription(registrationId));
				});
		}
		
		
		/// <summary>
		/// Run when the client tells us to start up.
		/// </summary>
		public void StartUp()
		{
			// Reminders scheduled at the last shutdown are dropped while the app runs.
			_notifications.ClearAllLocalNotifications();
			_notifications.notificationReceived += ReceiveRemoteNotification;
			Cloud.onLogIn += RefreshNotificationSubscription;
			Cloud.onLogOut += RefreshNotificationSubscription;
		}
		
		
		/// <summary>
		/// Run when the client tells us to shut down.
		/// </summary>
		public void ShutDown()
		{
			// Handlers are removed before scheduling so a repeated StartUp does not subscribe them
			// twice.
			_notifications.notificationReceived -= ReceiveRemoteNotification;
			Cloud.onLogIn -= RefreshNotificationSubscription;
			Cloud.onLogOut -= RefreshNotificationSubscription;
			
			// Local reminders are scheduled only when the prompt was accepted and the setting is
			// on.
			if (notificationPromptAccepted && Settings.pushNotificationsEnabled)
			{
				ScheduleArenaNotifications();
				ScheduleMinersMarketNotifications();
				// All three gear items share one ID, as do both ores, so when several are pending
				// only one reminder per ID is expected to remain, as far as the service replaces
				// by ID.
				ScheduleGearNotification(Hero.sword, Strings.UI.GearUpgradeNotification_Sword);
				ScheduleGearNotification(Hero.armor, Strings.UI.GearUpgradeNotification_Armor);
				ScheduleGearNotification(Hero.helmet, Strings.UI.GearUpgradeNotification_Helmet);
			}
		}
		
		
		/// <value>
		/// The notification title.
		/// </value>
		private string GetNotificationTitle()
		{
			// Only Android gets a title; other platforms pass null.
			switch (Application.platform)
			{
			case RuntimePlatform.Android:
				return Strings.AppName;
			
			default:
				return null;
			}
		}
		
		
		/// <summary>
		/// Schedules the arena notifications.
		/// </summary>
		private void ScheduleArenaNotifications()
		{			
			if (Hero.questManager.HasDailyQuest())
			{
				// Fires two hours before the challenge expires, e.g. 5 h remaining gives a
				// reminder 3 h from now. With less than two hours left the time is already past.
				_notifications.ScheduleLocalNotification(
					DateTime.Now + Hero.questManager.GetRemainingDailyQuestTime() - TimeSpan.FromHours(DAILY_CHALLENGE_END_HOURS),
					GetNotificationTitle(),
					Strings.Notification.Notification_DailyChallengeEndsSoon,
					DAILY_NOTIFICATION_ID,
					NOTIFICATION_SOUND_FILENAME);
			}
			else if (Hero.questManager.dailyQuestState == DailyQuestManager.State.Cooldown)
			{
				// During cooldown the remaining time counts down to the next challenge, so the
				// reminder fires when it appears.
				_notifications.ScheduleLocalNotification(
					DateTime.Now + Hero.questManager.GetRemainingDailyQuestTime(),
					GetNotificationTitle(),
					Strings.Notification.Notification_NewDailyChallenge,
					DAILY_NOTIFICATION_ID,
					NOTIFICATION_SOUND_FILENAME);
			}
		}
		
		
		/// <summary>
		/// Schedules the gear notification.
		/// </summary>
		/// <param name='gearItem'>
		/// Gear item.
		/// </param>
		/// <param name='gearName'>
		/// Gear name.
		/// </param>
		private void ScheduleGearNotification(GearItem gearItem, string gearName)
		{
			// Only items that are forging get a reminder; finished or idle gear is skipped.
			if (gearItem.upgradeState == GearUpgradeState.Forging)
			{
				_notifications.ScheduleLocalNotification(
					DateTime.Now + gearItem.remainingUpgradeDuration,
					GetNotificationTitle(),
					Strings.Notification.Notification_GearUpgradeFinished.Populate(gearName),
					GEAR_NOTIFICATION_ID,
					NOTIFICATION_SOUND_FILENAME);
			}
		}
		
		
		/// <summary>
		/// Schedules the miners market notifications.
		/// </summary>
		private void ScheduleMinersMarketNotifications()
		{
			var items = ShardData.dataSource;
			
			if (items.shardOre.IsRecharging())
			{
				_notifications.ScheduleLocalNotification(
					DateTime.Now + items.shardOre.GetTimeToRecharge(),
					GetNotificationTitle(),
					Strings.Notification.Notification_ShardOreReady,
					MINERS_MARKET_NOTIFICATION_ID,
					NOTIFICATION_SOUND_FILENAME);
			}
			
			if (items.superiorShardOre.IsRecharging())
			{
				_notifications.ScheduleLocalNotification(
					DateTime.Now + items.superiorShardOre.GetTimeToRecharge(),
					GetNotificationTitle(),
					Strings.Notification.Notification_SuperiorShardOreReady,
					MINERS_MARKET_NOTIFICATION_ID,
					NOTIFICATION_SOUND_FILENAME);
			}
		}
		
		
		/// <summary>
		/// Inits the notification subscription.
		/// </summary>
		/// <returns>
		/// The notification subscription.
		/// </returns>
		/// <param name='registrationId'>
		/// Registration identifier.
		/// </param>
		private IEnumerator InitNotificationSubscription(string registrationId)
		{
			// A commit already in flight makes this run exit without doing anything, so a login or
			// logout during a commit does not update the subscription until the next refresh.
			if (NotificationSubscription.commitInProcess)
				yield break;
			
			var server = new NotificationSubscriptionServer(
				new Uri(NOTIFICATION_SUBSCRIPTION_BASE_URL),
				Cloud.seltalioAuth);
			NotificationSubscription.Init(server);
			
			// Announcements are always requested; Personal is added only for an authenticated
			// player, so after a logout the commit drops Personal.
			var notifications = NotificationTypes.Announcements;
			if (Cloud.isAuthenticated)
				notifications |= NotificationTypes.Personal;
			
			yield return NotificationSubscription.SetSubscriptionAndCommit(
				notifications,
				registrationId);
			
			// A commit can return without subscribing everything, so both needsCommit and the full
			// flag set are checked and the per-type result is logged.
			if (NotificationSubscription.needsCommit ||
				!NotificationSubscription.IsSubscribedTo(notifications))
			{
				Log.Error(("Could not subscribe to all notifications.\nNeeds commit: {0}; Announcements: {1}; " +
						"Personal: {2}").Populate(
							NotificationSubscription.needsCommit,
							NotificationSubscription.IsSubscribedTo(NotificationTypes.Announcements),
							NotificationSubscription.IsSubscribedTo(NotificationTypes.Personal)));
			}
		}
		
		
		/// <summary>
		/// Refreshes the notification subscription. (Use when user logs in or out, for example)
		/// </summary>
		private void RefreshNotificationSubscription()
		{
			// Resubscribing needs a device ID from an earlier registration, so nothing is sent
			// before RegisterForNotifications has succeeded or if the player has not accepted the
			// prompt.
			if (notificationPromptAccepted && !String.IsNullOrEmpty(_notifications.registrationId))
				CoroutineUtil.StartCoroutine(InitNotificationSubscription(_notifications.registrationId));
		}
		
		
		/// <summary>
		/// Receives a remote notification. Callback for the notificationReceived event in Notifications
		/// </summary>
		private void ReceiveRemoteNotification()
		{
			// Any incoming push clears the shown notifications.
			_notifications.ClearNotifications();
		}
	}
	
}
