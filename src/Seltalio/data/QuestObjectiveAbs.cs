/*
 * Holds the state every quest objective shares: template quest event args plus working clones of
 * them, target and current counts, a completion flag, rewards and progress notifications. Activate
 * builds the working clones and stamps the start time once; progress flows through
 * currentTargetCount, AnnounceProgress and ShowNotification. MarkCompleted sets the flag, calls
 * Deactivate to despawn targets from both lists, drops any pending progress notification and then
 * raises completed. Subclasses supply location and loot queuing, and may gate availability or
 * place targets in the world through the virtual members.
 */
using System;
using System.Collections.Generic;
using Seltalio.Common.Extensions;
using Seltalio.Common.Timer;
using Seltalio.Controllers;
using Seltalio.UI;

namespace Seltalio.data {

    [Serializable]
	public abstract class QuestObjectiveAbs : System.Runtime.Serialization.IDeserializationCallback {
        
        [NonSerialized]
        protected MaterialReward _matReward;

        public bool hasRandomTargets;
        #region V195 quest objective changes
        /// <summary>
        /// With OptionalField, data saved without these fields still deserialises; the missing
        /// fields take their type defaults.
        /// </summary>
        [System.Runtime.Serialization.OptionalFieldAttribute]
        public bool minimumTargetCheck = false;
        [System.Runtime.Serialization.OptionalFieldAttribute]
        public int minimumTargetCount;

        [System.Runtime.Serialization.OptionalFieldAttribute]
        public bool startWithDelay = false;
        [System.Runtime.Serialization.OptionalFieldAttribute]
        public float delay;

        [System.Runtime.Serialization.OptionalFieldAttribute]
        public bool endWithDelay = false;
        [System.Runtime.Serialization.OptionalFieldAttribute]
        public float endDelay;

        [System.Runtime.Serialization.OptionalFieldAttribute]
        public bool chanceBased = false;

        #endregion

        /// <summary>
        /// Subscribers are not saved with the objective, so listeners must subscribe again after it
        /// is loaded.
        /// </summary>
        [field: NonSerialized]
        public event Action<QuestObjectiveAbs> completed;
        [field: NonSerialized]
        public event Action<QuestObjectiveAbs> progressed;

        public abstract Location location { get; }
        protected List<QuestEventArgs> _questEventArgs = new List<QuestEventArgs>();
        // keep copy of quest event args for logic - editor script only works with quest events
        protected List<QuestEventArgs> _workingEventArgs = new List<QuestEventArgs>();
        /// <summary>
        /// Returns a new list on each read, so adding or removing entries does not touch the
        /// working list, although the QuestEventArgs objects inside are shared.
        /// </summary>
        public List<QuestEventArgs> workingEventArgs { get { return new List<QuestEventArgs>(_workingEventArgs); } }
        
        [NonSerialized]
        public Action<QuestObjectiveAbs, QuestEventArgs> questEventArgConsumed;
        /// <summary>
        /// Replacing the template list does not rebuild the working clones; that only happens in
        /// Activate when the working list is empty, or in ResetWorkingQuestEventArgs.
        /// </summary>
        public List<QuestEventArgs> questEventArgs { get { return _questEventArgs; } set { _questEventArgs = value; } }

        public virtual EnemyData.Tribe tribe { get { return EnemyData.Tribe.None; } }
        public abstract bool queuedLoot { get; }
        public virtual bool isLocationDependent { get { return true; } }
        public bool active { get; protected set; }

        [System.Runtime.Serialization.OptionalFieldAttribute]
        public ObjectivePresentation objectivePresentation = new ObjectivePresentation();
        /// <summary>
        /// NonSerialized fields come back false after binary deserialisation, because field
        /// initialisers do not run then; OnDeserialization restores both flags to true.
        /// </summary>
        [NonSerialized]
        public bool showNotification = true;
        [NonSerialized]
        public bool announceProgress = true;

        public List<Reward> rewards = new List<Reward>();

        [NonSerialized]
        NotificationManager.NotificationData _lastProgressNotification;

        public virtual bool IsObjectiveAvailable()
        {
            return true;
       
        }

        private DateTime _startObjectiveDateTime;
        public DateTime startObjectiveDateTime {
            get { return _startObjectiveDateTime; }
        }

        private float _startObjectiveGameTime;
        public float startObjectiveGameTime {
            get { return _startObjectiveGameTime; }
        }

        /// <summary>
        /// Total needed for completion. A minimum-target check overrides everything. With random
        /// targets only the first arg counts, e.g. fire counts 3 and 2 give 3; otherwise the counts
        /// are summed, giving 5. No args gives 0.
        /// </summary>
        public virtual int targetCount {
            get {
                if (minimumTargetCheck) return minimumTargetCount;
                int count = 0;
                if (hasRandomTargets) {
                    // when queued this should return the size of the list in the event cache as set in quest json
                    if (_questEventArgs.Count > 0) count = _questEventArgs[0].eventFireCount;
                    else count = 0;
                }
                else {
                    foreach (var questEvent in _questEventArgs) {
                        count += questEvent.eventFireCount;
                    }
                }
                return count;
            }
        }

        [field: NonSerialized]
        public event Action<int, int> currentTargetCountChanged;

        private int _currentTargetCount;
        public int currentTargetCount {
            get {
                return _currentTargetCount;
            }
            // The change event fires on every assignment, even when the value stays the same, and
            // passes the old value and then the new one.
            set {
                var oldTarget = _currentTargetCount;
                _currentTargetCount = value;
                currentTargetCountChanged.SafeInvoke(oldTarget, currentTargetCount);
            }
        }

        private bool _complete;
        public bool complete {
            get { return _complete; }
            protected set
            {
                _complete = value;
            }
        }

        protected void AnnounceProgress() {
            progressed.SafeInvoke(this);
        }

        public virtual int GetProgress(out int total) {
            total = targetCount;
            return _currentTargetCount;
        }

        /// <summary>
        /// Passing false only clears the flag: nothing is despawned and no event fires.
        /// </summary>
        protected void MarkCompleted(bool isComplete = true)
        {
            if (isComplete) {
                complete = true;
                Deactivate();
                // Marking the last progress notification discarded keeps a stale "x of y" message
                // from lingering after completion, and the null makes ShowNotification create a
                // fresh one next time.
                if (_lastProgressNotification != null)
                {
                    _lastProgressNotification.discarded = true;
                    _lastProgressNotification = null;
                }
                completed.SafeInvoke(this);
            }
            else {
                complete = false;
            }
        }

        protected virtual NotificationManager.Category[] GetNotificationCategories()
        {
            return new[] { NotificationManager.Category.MainQuest };
        }

        /// <summary>
        /// Work is deferred one frame, and counts are read at that point. A message appears only
        /// for multi-target objectives still in progress, e.g. 2 of 5, never for a single target or
        /// once 5 of 5 is reached. A live notification is updated in place by swapping its payload;
        /// a new one is made only when none exists or the last was discarded.
        /// </summary>
        public virtual void ShowNotification()
        {
            Timer.ExecuteNextFrame(() => {
                if (targetCount > 1 && _currentTargetCount < targetCount)
                {
                    if (_lastProgressNotification == null || _lastProgressNotification.discarded)
                    {
                        _lastProgressNotification = UIController.instance.CreateObjectiveNotification(objectivePresentation.GetProgressNotificationText(), new[] { NotificationManager.Category.ObjectiveProgress }, objectivePresentation.GetSpriteForQuestType());
                    }
                    else
                    {
                        _lastProgressNotification.payload = new RegionChangeNotification.Payload(String.Empty, objectivePresentation.GetProgressNotificationText(), objectivePresentation.GetSpriteForQuestType(), null);
                    }
                }

            });
        }

        /// <summary>
        /// Returns the first MaterialReward in list order, or null. It also leaves that result in
        /// _matReward, so when no material reward exists the field ends up null.
        /// </summary>
        public virtual MaterialReward GetMainQuestReward() {
            foreach (var reward in rewards) {
                _matReward = reward as MaterialReward;
                if (_matReward != null) {
                    return _matReward;
                }
            }
            return null;
        }

		public virtual void MakeObjectiveTargetsAvailable()
        {

        }

		public virtual void FakeComplete(bool isComplete = true)
        {
			MarkCompleted (isComplete);
		}

		public virtual void Activate()
        {
            // Working clones are made only when none exist, so re-activating a loaded objective
            // keeps the progress held in its working args.
            if (_workingEventArgs == null || _workingEventArgs.Count == 0) {
                _workingEventArgs = new List<QuestEventArgs>();
                foreach (var qEventArg in _questEventArgs) {
                    _workingEventArgs.Add(ObjectCopier.Clone(qEventArg));
                }
            }

            active = true;
            // The start times are recorded on the first activation only and are saved with the
            // objective, so later activations and reloads keep the original start.
            if (!_isStartTimeSet) {
                _startObjectiveGameTime = Hero.playerProfile.playedTime;
                _startObjectiveDateTime = DateTime.Now;
                _isStartTimeSet = true;
            }
            // If saved progress exceeds the current target, e.g. 4 of a target that is now 3, the
            // count and the working clones are reset. The field is written directly, so
            // currentTargetCountChanged does not fire here.
            if (_currentTargetCount > targetCount) {
                _currentTargetCount = 0;
                ResetWorkingQuestEventArgs();
            }
        }

        /// <summary>
        /// Discards any progress held in the working clones by cloning every template arg again.
        /// </summary>
        public void ResetWorkingQuestEventArgs()
        {
            _workingEventArgs = new List<QuestEventArgs>();
            foreach (var qEventArg in _questEventArgs) {
                _workingEventArgs.Add(ObjectCopier.Clone(qEventArg));
            }
        }

		public virtual void Deactivate()
        {
            // Targets are despawned from the template and working args alike, since spawns may
            // hang off either list.
            foreach (var questEvent in _questEventArgs) {
                questEvent.DespawnTargets();
            }
            if(_workingEventArgs != null)
            foreach (var questEvent in _workingEventArgs){
                questEvent.DespawnTargets();
            }
            active = false;
		}

        private bool _isStartTimeSet;

        public bool ContainsReward<T>() where T : Reward
        {
            foreach (var reward in rewards)
            {
                if (reward is T) return true;
            }
            return false;
        }

        /// <summary>
        /// True only for a feature reward whose feature id matches and whose feature is already
        /// unlocked.
        /// </summary>
        public bool UnlocksFeature(string featureId)
        { 
            foreach (var reward in rewards) {
                if (reward is GameFeatureReward) {
                    GameFeatureReward gfReward = reward as GameFeatureReward;
                    if (gfReward.gameFeature.unlocked && gfReward.gameFeature.id == featureId) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs after deserialisation to restore the notification flags that were not saved.
        /// </summary>
        public void OnDeserialization(object sender)
        {
            showNotification = true;
            announceProgress = true;
        }
    }
}
