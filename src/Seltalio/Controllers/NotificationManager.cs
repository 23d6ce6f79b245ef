/*
 * Queues UI notifications and shows them one at a time, picking the next one by a fixed category
 * priority list and reusing one cached UI object per notification type. EnqueueNotification adds
 * an entry and schedules ShowNextNotification. That method searches the priority categories first
 * and then the whole queue, and ProcessNotificationQueue puts the first entry that is not paused
 * on screen, removing disabled or discarded ones on the way. The shown entry stays in the queue,
 * with _activeNotificationIndex pointing at it, until its UI object's finish event calls
 * OnNotificationFinished, which removes it and shows the next. Disable and pause are per-category
 * counters, so each disable or pause needs a matching enable or resume, and every one of these
 * calls can be deferred by a delay.
 */
using System;
using System.Collections.Generic;
using Seltalio.Common.Timer;
using Seltalio.Common.Extensions;
using Seltalio.UI;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Seltalio.Controllers
{
    public class NotificationManager
    {
        /// <summary>
        /// One queue entry. discarded is set when the entry is removed and when it is shown. An
        /// entry still in the queue with discarded set is dropped instead of shown, so a caller
        /// holding the returned object can cancel it by setting the flag before it appears.
        /// </summary>
        public class NotificationData
        {
            public readonly Category[] categories;
            public readonly Action clickAction;
            public readonly NotificationType type;
            public bool discarded;
            public object payload;

            public NotificationData(NotificationType type, Category[] categories, object payload, Action onClickAction)
            {
                this.type = type;
                this.categories = categories;
                this.payload = payload;
                clickAction = onClickAction;
            }
        }

        #region Nested Types

        public enum Category
        {
            NotSet,
            Reminder,
            ArmorForging,
            HelmetForging,
            SwordForging,
            PotionBrewing,
            BridgeText,
            DailyDemon,
            ObjectiveProgress,
            MissionComplete,
            MainQuest,
            World,
            RegionChange,
            QuestObjective,
            FeatureUnlock,
            Pickup
        }

        #endregion

        /// <summary>
        /// Holds one UI object per notification type. RetrieveNotification creates each one on
        /// first use and reuses it for every later notification of that type.
        /// </summary>
        private readonly Dictionary<NotificationType, UINotificationI> _cachedNotifications =
            new Dictionary<NotificationType, UINotificationI>();

        /// <summary>
        /// Maps a category to how many times it has been disabled. A count of 0, or no key at all,
        /// means enabled.
        /// </summary>
        private readonly Dictionary<Category, int> _disabledNotifications = new Dictionary<Category, int>();
        private readonly GameObject _notificationAnchor;
        /// <summary>
        /// Holds the pending entries and also the entry on screen, which is removed only when it
        /// finishes.
        /// </summary>
        private readonly List<NotificationData> _notificationQueue;
        private readonly Dictionary<Category, int> _pausedNotifications = new Dictionary<Category, int>();
        /// <summary>
        /// Index in _notificationQueue of the entry on screen, or -1 when none is shown.
        /// ShowNextNotification does nothing while this is 0 or more. Any removal below this index
        /// must shift it down by one.
        /// </summary>
        private int _activeNotificationIndex = -1;
        private bool _queuePaused;
        /// <summary>
        /// While this is false, EnqueueNotification drops every request and returns null.
        /// </summary>
        public bool featureEnabled;

        /// <summary>
        /// Categories are searched in this order, so an earlier category wins no matter when its
        /// entries were queued. Categories not listed here, such as World or Pickup, are reached
        /// only by the final pass over the whole queue, which goes in queue order.
        /// </summary>
        private List<Category> CATEGORY_PRIORITIES = new List<Category>
                                                     {
                                                         Category.FeatureUnlock,
                                                         Category.BridgeText,
                                                         Category.QuestObjective,
                                                         Category.MainQuest,
                                                         Category.MissionComplete,
                                                         Category.ObjectiveProgress,
                                                         Category.Reminder,
                                                         Category.RegionChange
                                                     };

        public NotificationManager(GameObject anchor)
        {
            _notificationAnchor = anchor;
            _notificationQueue = new List<NotificationData>();

            // Sets featureEnabled to true only for one specific feature id. Nothing in this class
            // sets it back to false.
            FeatureUnlockSystem.onFeatureUnlock += id =>
            {
                if (id == "ba8819da-c9cf-40da-98e9-cda921ddff04")
                    featureEnabled = true;
            };
        }

        public event Action onQueueChange;

        /// <summary>
        /// Removes every entry except the one on screen. The loop walks backwards, so each removal
        /// leaves the indexes still to visit unchanged.
        /// </summary>
        public void ClearQueue()
        {
            // Remove all items from the queue. Clear without ordering(reverse).
            for (int i = _notificationQueue.Count - 1; i >= 0; i--)
            {
                if (i != _activeNotificationIndex)
                    RemoveFromQueue(i);
            }

            // After the loop the active entry is the only one left, so its index becomes 0. Its UI
            // object is then asked to finish.
            if (_activeNotificationIndex > -1)
            {
                _activeNotificationIndex = 0;

                UINotificationI activeNotification = RetrieveNotification(_notificationQueue[0].type);
                activeNotification.Finish(false); // Let it play the full animation.
            }
        }

        /// <summary>
        ///     Adds notification into queue. Notification will be shown after all queued notifications are shown first.
        /// </summary>
        /// <param name="notificationType">Type of notification</param>
        /// <param name="categories">Category of notification which will be used for better control</param>
        /// <param name="payload">Notification data</param>
        /// <param name="clickAction">Action which will be called when notification is clicked</param>
        /// <returns>Newly created notification object</returns>
        public NotificationData EnqueueNotification(NotificationType notificationType, Category[] categories,
                                                    object payload = null, Action clickAction = null)
        {
            if (!featureEnabled)
                return null;

            // A request is refused when all of its categories are disabled. An empty category
            // array also counts as disabled, so such a request is never queued.
            if (IsNotificationDisabled(categories))
                return null;

            var notif = new NotificationData(notificationType, categories, payload, clickAction);

            _notificationQueue.Add(notif);
            // Showing is deferred through the timer instead of done here. If a notification is
            // already on screen, the later ShowNextNotification call returns without changing
            // anything.
            Timer.ExecuteNextFrame(ShowNextNotification);
            onQueueChange.SafeInvoke();

            return notif;
        }

        /// <summary>
        ///     Instantiate notification based of the given type.
        /// </summary>
        /// <param name="notificationType">Type of notification</param>
        /// <returns>Notification object</returns>
        private UINotificationI RetrieveNotification(NotificationType notificationType)
        {
            UINotificationI notification;

            // The cache is keyed by type, so ObjectiveNotification and RegionReminderNotification
            // load the same prefab name but each gets its own instance.
            if (_cachedNotifications.ContainsKey(notificationType))
            {
                notification = _cachedNotifications[notificationType];
            }
            else
            {
                switch (notificationType)
                {
                    case NotificationType.SimpleTextNotification:
                        notification = Resource.InstantiateObject<SimpleTextNotification>(_notificationAnchor.transform);
                        break;

                    case NotificationType.RegionChangeNotification:
                        notification = Resource.InstantiateObject<RegionChangeNotification>(_notificationAnchor.transform);
                        break;

					case NotificationType.ObjectiveNotification:
                        notification = Resource.InstantiateObject<RegionChangeNotification>(_notificationAnchor.transform, "GoldTextIconNotification");
						break;	

					case NotificationType.GearNotification:
                        notification = Resource.InstantiateObject<IconTextNotification>(_notificationAnchor.transform,
                                                                                        "GearNotification");
                        break;

                    case NotificationType.MainQuestCompleteNotification:
                        notification = Resource.InstantiateObject<IconTextNotification>(_notificationAnchor.transform,
                                                                                        "MainQuestCompleteNotification");
                        break;

                    case NotificationType.MissionCompleteNotification:
                        notification = Resource.InstantiateObject<IconTextNotification>(_notificationAnchor.transform,
                                                                                        "MissionCompleteNotification");
                        break;

                    case NotificationType.DailyChallengeNotification:
                        notification = Resource.InstantiateObject<IconTextNotification>(_notificationAnchor.transform,
                                                                                        "DailyChallengeNotification");
                        break;

                    case NotificationType.IconMainTitleSubTitleNotification:
                        notification = Resource.InstantiateObject<IconTextNotification>(_notificationAnchor.transform,
                                                                                        "IconMainTitleSubtitleNotification");
                        break;

                    case NotificationType.RegionReminderNotification:
                        notification = Resource.InstantiateObject<RegionChangeNotification>(_notificationAnchor.transform, "GoldTextIconNotification");
                        break;

                    case NotificationType.BridgeTextNotification:
                        notification = Resource.InstantiateObject<BridgeTextNotification>(_notificationAnchor.transform);
                        break;
                    
                    case NotificationType.Announcement:
                        notification = Resource.InstantiateObject<AnnouncementNotification>(_notificationAnchor.transform);
                        break;

                    default:
                        // A type without a case above throws here, and nothing is cached for it.
                        throw new ArgumentOutOfRangeException("notificationType");
                }

                notification.gameObject.layer = 31;

                _cachedNotifications.Add(notificationType, notification);
                // The finish handler is attached only here, once per cached object, so reusing the
                // object never adds a second subscription.
                notification.onFinishNotification += OnNotificationFinished;
            }

            return notification;
        }

        /// <summary>
        /// Returns true only when every category has a nonzero disable count. A single category
        /// that was never disabled, or whose count is back to 0, makes it false. Example: for
        /// {MainQuest, World} with only MainQuest disabled, the result is false and the entry still
        /// shows.
        /// </summary>
        private bool IsNotificationDisabled(IEnumerable<Category> categories)
        {
            foreach (Category category in categories)
            {
                if (!_disabledNotifications.ContainsKey(category) ||
                    _disabledNotifications[category] == 0)
                {
                    return false;
                }
            }

            return true;
        }

	    /// <summary>
	    /// Uses the same every-category rule as IsNotificationDisabled, but reads the pause counts.
	    /// </summary>
	    private bool IsNotificationPaused(IEnumerable<Category> categories)
	    {
		    foreach (Category category in categories)
		    {
			    if (!_pausedNotifications.ContainsKey(category) ||
				    _pausedNotifications[category] == 0)
			    {
				    return false;
			    }
		    }

		    return true;
	    }

        /// <summary>
        /// Marks the entry discarded as it leaves the queue. An index out of range logs an error,
        /// returns false and changes nothing.
        /// </summary>
        private bool RemoveFromQueue(int idx)
        {
            if (idx > -1 && idx < _notificationQueue.Count)
            {
                _notificationQueue[idx].discarded = true;
                _notificationQueue.RemoveAt(idx);
                onQueueChange.SafeInvoke();
                return true;
            }
            Log.Error("Cannot remove notification at index {0}. Queue contains {1} notifications.".Populate(idx, _notificationQueue.Count));
            return false;
        }

        private void ShowNextNotification()
        {
            if (_queuePaused)
                return;

            // Runs only when something is queued and nothing is on screen.
            if (_notificationQueue.Count > 0 && _activeNotificationIndex <= -1)
            {
                // And for each category: Try to show all notifications in that category.
                for (int i = 0; i < CATEGORY_PRIORITIES.Count; i++)
                {
                    // FindAll keeps queue order, so within one category the oldest showable entry
                    // wins.
                    List<NotificationData> categoryQueue = _notificationQueue.FindAll(notificationData =>
                    {
                        foreach (Category cat in notificationData.categories)
                        {
                            if (cat == CATEGORY_PRIORITIES[i])
                                return true;
                        }
                        return false;
                    });

					// Stops at the first category that puts something on screen. A category with
					// no entries, or with only paused entries, falls through to the next.
					if (ProcessNotificationQueue(categoryQueue, CATEGORY_PRIORITIES[i].ToString()))
						return;
                }

                // Last: Show NONE CATEGORY ORDERED NOTIFICATIONS!
                ProcessNotificationQueue(_notificationQueue, "all");
            }
        }

        /// <summary>
        /// Returns true as soon as one notification has been put on screen. Positions are looked up
        /// with IndexOf because queue may be a filtered list whose indexes differ from
        /// _notificationQueue.
        /// </summary>
        private bool ProcessNotificationQueue(List<NotificationData> queue, string queueName)
        {
            for (int i = 0; i < queue.Count; i++)
            {
                NotificationData notif = queue[i];
                int notifIdx = _notificationQueue.IndexOf(notif);

				// Skip all paused notifications.
				if (IsNotificationPaused(notif.categories))
				{
					// Paused entries stay in the queue untouched and are looked at again after a
					// resume.
					continue;
				}

                // If there is Category that is disabled remove the notification from the queue.
                if (IsNotificationDisabled(notif.categories))
                {
                    // An entry whose categories are all disabled is removed instead of waiting.
                    RemoveFromQueue(notifIdx);
                }
                else if (notif.discarded)
                {
                    RemoveFromQueue(notifIdx);
                }
                else
                {
                    // The entry stays in the queue while it is shown. Marking it discarded now
                    // keeps it from being shown a second time.
                    _activeNotificationIndex = notifIdx;
                    notif.discarded = true;

                    UINotificationI activeNotification = RetrieveNotification(notif.type);
                    // The UI object is shared by every notification of this type, so its payload
                    // and click action are overwritten each time it is shown.
                    activeNotification.Setup(notif.payload);
                    activeNotification.onClickNotification = notif.clickAction;
                    activeNotification.Show();

                    switch (notif.type)
                    {
                        case NotificationType.ObjectiveNotification:
                            UIAudio.Play("UI_QuestObjectiveCompleted");
                            break;

                        default:
                            break;
                    }

                    onQueueChange.SafeInvoke();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Called by a cached UI object's finish event. It removes the shown entry, resets the
        /// index to -1 so ShowNextNotification may run, and then shows the next entry.
        /// </summary>
        private void OnNotificationFinished()
        {
            if (_activeNotificationIndex >= 0 && _activeNotificationIndex < _notificationQueue.Count)
            {
                RemoveFromQueue(_activeNotificationIndex);
            }
            else
            {
                Log.Error("Invalid active notification index: " + _activeNotificationIndex);
            }

            _activeNotificationIndex = -1;

            // Show the next queued notification.
            ShowNextNotification();
        }

        /// <summary>
        /// Removes every entry carrying the given category except the one on screen. The loop walks
        /// backwards so indexes still to visit stay valid.
        /// </summary>
        public void ClearCategory(Category category)
        {
            // Remove all items from the queue from the given category. Clear without ordering(reverse).
            for (int i = _notificationQueue.Count - 1; i >= 0; i--)
            {
                if (i == _activeNotificationIndex)
                    continue;

                NotificationData notif = _notificationQueue[i];

                for (int j = 0; j < notif.categories.Length; j++)
                {
                    if (notif.categories[j] == category)
                    {
                        // Example: with the active entry at index 3, removing index 1 moves the
                        // active entry to index 2.
                        if (RemoveFromQueue(i))
                        {
                            // Decrement the index since we remove an item under the active index.
                            if (i < _activeNotificationIndex)
                                _activeNotificationIndex--;
                        }

                        // No need to check further as the category is present only once.
                        break;
                    }
                }
            }

            // Try to show another notification of a different category.
            ShowNextNotification();
        }

        /// <summary>
        ///     Disables all notifications under given category.
        ///     Existing notifications will be removed instantly.
        /// </summary>
        /// <param name="category">Category to disable</param>
        public void DisableCategory(Category category, float delaySeconds = 0f)
        {
            // The delayed call re-enters with the default zero delay, so the work runs once after
            // the wait.
            if (delaySeconds > 0f)
            {
                Common.Timer.Timer.ExecuteWithDelay(delaySeconds, () => DisableCategory(category));
                return;
            }

            // Counts nest. Two DisableCategory calls need two EnableCategory calls before the
            // category can show again.
            if (_disabledNotifications.ContainsKey(category))
                _disabledNotifications[category]++;
            else
                _disabledNotifications[category] = 1;

            ClearCategory(category);
        }

        /// <summary>
        ///     Enables previously disabled category.
        /// </summary>
        /// <param name="category">Category to enable</param>
        public void EnableCategory(Category category, float delaySeconds = 0f)
        {
            if (delaySeconds > 0f)
            {
                Common.Timer.Timer.ExecuteWithDelay(delaySeconds, () => EnableCategory(category));
                return;
            }

            // The count is clamped at 0, so extra enables never make it negative. A category that
            // was never disabled is not added to the dictionary.
            if (_disabledNotifications.ContainsKey(category))
                _disabledNotifications[category] = Mathf.Max(_disabledNotifications[category] - 1, 0);

            ShowNextNotification();
        }

	    /// <summary>
	    ///     Pause all notifications under given category until manually resumed.
	    /// </summary>
	    /// <param name="category">Category to pause</param>
	    public void PauseCategory(Category category, float delaySeconds = 0f)
	    {
		    if (delaySeconds > 0f)
		    {
			    Common.Timer.Timer.ExecuteWithDelay(delaySeconds, () => PauseCategory(category));
			    return;
		    }

		    // Unlike disabling, pausing removes nothing. Matching entries wait in the queue until
		    // the count drops back to 0.
		    if (_pausedNotifications.ContainsKey(category))
			    _pausedNotifications[category]++;
		    else
			    _pausedNotifications[category] = 1;
	    }

        /// <summary>
        ///     Resumes previously paused category.
        /// </summary>
        /// <param name="category">Category to resume</param>
        public void ResumeCategory(Category category, float delaySeconds = 0f, bool activateNextNotification = true)
        {
            if (delaySeconds > 0f)
            {
                // The delayed call keeps the caller's activateNextNotification choice.
                Common.Timer.Timer.ExecuteWithDelay(delaySeconds, () => ResumeCategory(category, 0f, activateNextNotification));
                return;
            }

            if (_pausedNotifications.ContainsKey(category))
                _pausedNotifications[category] = Mathf.Max(_pausedNotifications[category]-1, 0);

            // ResumeAllCategories passes false here, so showing is tried once, after every count
            // has dropped.
            if (activateNextNotification)
                ShowNextNotification();
        }

        public void PauseAllCategories(float delaySeconds = 0f)
        {
            // Each PauseCategory call receives the delay, so a positive delay schedules one timer
            // per category.
            var allNotifications = Enum.GetValues(typeof (Category)) as Category[];
            foreach (Category category in allNotifications)
                PauseCategory(category, delaySeconds);
        }

        public void ResumeAllCategories(float delaySeconds = 0f)
        {
            if (delaySeconds > 0f)
            {
                Common.Timer.Timer.ExecuteWithDelay(delaySeconds, () => ResumeAllCategories());
                return;
            }

            // Lowers every category's pause count by one, which undoes exactly one
            // PauseAllCategories call.
            var allNotifications = Enum.GetValues(typeof (Category)) as Category[];
            foreach (Category category in allNotifications)
                ResumeCategory(category, 0f, false);

            ShowNextNotification();
        }

        public bool HasNotificationInCategory(Category category)
        {
            // Searches a copy of the queue. The entry on screen still counts, because it stays in
            // the queue until it finishes.
            NotificationData[] snapshot = _notificationQueue.ToArray();
            foreach (NotificationData notification in snapshot)
            {
                bool hasCategory = Array.Exists(notification.categories,
                                                notificationCategory => notificationCategory == category);
                if (hasCategory)
                    return true;
            }
            return false;
        }
    }
}
