/*
 * Runs a recurring demon-kill quest whose sequence number, deadline and server clock offset come
 * from DailyQuestServer and are kept in the player's data store. A server reply goes through
 * ReceiveSync into SetDailyData, which stores the period data, resets the reward tier after a
 * skipped period and calls UpdateState. UpdateState works out the State, builds a kill objective
 * when the quest becomes Ready, and re-arms a real-time timer that calls Sync again just after the
 * deadline. Killing the target fires Claim, which queues loot for the current tier, raises the
 * tier and re-evaluates the state. The constructor subscribes the handlers and Unload removes
 * them.
 */
using UnityEngine;
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using Seltalio.data;
using strings = Seltalio.data.strings;
using Seltalio.UI;
using Seltalio.Common;
using Seltalio.Common.Timer;
using Seltalio.Common.Extensions;
using Seltalio.Common.Utility;
using StatisticsDataPoints = Seltalio.data.StatisticsDataPoints;

namespace Seltalio.Controllers
{
	/// <summary>
	/// Only the objective, sync timer, combat snapshot and in-flight flag live on the instance;
	/// every other value is read from or written to Hero.playerProfile.dataStore on each access.
	/// </summary>
	public class DailyQuestManager
	{
		/// <summary>
		/// UpdateState checks these in a fixed order: NoQuest when the sequence number is 0 or
		/// less, Cooldown when it equals the claimed number, Expired when server time is past the
		/// deadline, and Ready otherwise.
		/// </summary>
		public enum State
		{
			NoQuest,
			Ready,
			Cooldown,
			Expired
		}
		
		/// <summary>
		/// ReceiveSync raises only Success or ServerError.
		/// </summary>
		public enum SyncResult
		{
			None,
			Success,
			ConnectionError,
			ServerError
		}
		
		public const Zone.ZoneId DAILY_DEMON_ZONE = Zone.ZoneId.OuterSanctum;
		public const Zone.RegionId DAILY_DEMON_REGION = Zone.RegionId.OuterSanctumTheFall;
		public const Zone.RegionId DAILY_DEMON_REGION_SECOND_NEAREST = Zone.RegionId.OuterSanctumTowerYard;
		
		public const int FIRST_REWARD_TIER = 0;
		/// <summary>
		/// Claim stops raising the tier at REWARD_TIER_CAP - 1, so tiers run from 0 to 4.
		/// </summary>
		public const int REWARD_TIER_CAP = 5;
		private const int DEMON_TYPE_COUNT = 9;
		/// <summary>
		/// Lower bound in seconds for the sync timer, so a deadline that has passed or is close
		/// does not cause back-to-back polling.
		/// </summary>
		private const float MINIMUM_COUNTDOWN_DURATION = 30.0f;
		
		private RealTimer _syncTimer;
		private EnemyObjective _objective;
		/// <summary>
		/// Sequence number captured when combat starts. Claim pays out only if it still matches the
		/// current one, so the initial -1 blocks any claim before the first combat.
		/// </summary>
		private int _combatSequenceNum = -1;
		private bool _syncInProgress;
		
		public DailyQuestManager()
		{
			CombatManager.onCombatStart += ReceiveCombatStart;
			GameController.world.onActivateZone += ReceiveZoneStart;
			FeatureUnlockSystem.onFeatureUnlock += HandleFeatureUnlock;
			
			DailyQuestServer.serverReplied += ReceiveSync;
			
			// Works out the state from stored values before any server reply arrives. It also
			// starts the first sync timer.
			UpdateState(false);
		}
		
		public event Action<State> stateChanged;
		public event Action<SyncResult> synchronized;
		
		public void Unload()
		{
			if (_syncTimer != null)
			{
				_syncTimer.intervalElapsed -= HandleSyncTimer;
				_syncTimer.Stop();
			}
			
			DiscardObjective();
			
			CombatManager.onCombatStart -= ReceiveCombatStart;
			GameController.world.onActivateZone -= ReceiveZoneStart;
			FeatureUnlockSystem.onFeatureUnlock -= HandleFeatureUnlock;
			DailyQuestServer.serverReplied -= ReceiveSync;
		}
		
		public string GetDemonName()
		{
			return EnemyData.GetEnemyFullName(enemyTribe, enemyType, 1);
		}
		
		private int _currentSequenceNum
		{
			get { return Hero.playerProfile.dataStore.GetValue<int>(DataKey.DailyQuestCurrentSeqNum); }
			set { Hero.playerProfile.dataStore.SetValue<int>(DataKey.DailyQuestCurrentSeqNum, value); }
		}
		private int claimedSequenceNum
		{
			get { return Hero.playerProfile.dataStore.GetValue<int>(DataKey.DailyQuestClaimedSeqNum); }
			set { Hero.playerProfile.dataStore.SetValue<int>(DataKey.DailyQuestClaimedSeqNum, value); }
		}
		/// <summary>
		/// Stored as float seconds, so the TimeSpan is rebuilt from a float on each read.
		/// </summary>
		private TimeSpan _serverTimeOffset
		{
			get { return TimeSpan.FromSeconds((double)Hero.playerProfile.dataStore.GetValue<float>(DataKey.DailyQuestServerTimeOffset)); }
			set { Hero.playerProfile.dataStore.SetValue<float>(DataKey.DailyQuestServerTimeOffset, (float)value.TotalSeconds); }
		}
		private DateTime _deadline
		{
			get { return Hero.playerProfile.dataStore.GetValue<DateTime>(DataKey.DailyQuestDeadline); }
			set { Hero.playerProfile.dataStore.SetValue<DateTime>(DataKey.DailyQuestDeadline, value); }
		}
		
		private void ShowDailyPopup()
		{
			UIController.instance.CreateDailyQuestPopup(null);
		}
		
		public State currentState { get; private set; }
		
		public int rewardTier
		{
			get { return Hero.playerProfile.dataStore.GetValue<int>(DataKey.DailyQuestRewardTier); }
			private set { Hero.playerProfile.dataStore.SetValue<int>(DataKey.DailyQuestRewardTier, value); }
		}
		
		/// <summary>
		/// Calls GenerateRewards on every access and builds a new dictionary each time.
		/// </summary>
		public Dictionary<int, List<Reward>> rewardsDictionary
		{
			get { return GenerateRewards(); }
		}
		
		public DateTime deadline
		{
			get { return _deadline; }
		}
		
		public TimeSpan remainingTime
		{
			get { return _deadline - serverUtcNow; }
		}
		
		public EnemyData.EnemyType enemyType
		{
			get 
			{
				if (_objective != null)
				{
					// Index 0 is the single EnemyQuestEventArgs that CreateObjective adds.
					var eventArgs = (EnemyQuestEventArgs)_objective.questEventArgs[0];
					return eventArgs.enemy.type;
				}
				else
				{
					return EnemyData.EnemyType.None;
				}
			}
		}
		public EnemyData.Tribe enemyTribe
		{
			get 
			{
				if (_objective != null)
				{
					var eventArgs = (EnemyQuestEventArgs)_objective.questEventArgs[0];
					return eventArgs.enemy.tribe;
				}
				else
				{
					return EnemyData.Tribe.None;
				}
			}
		}
		
		public DateTime serverUtcNow
		{
			// Shifts the local UTC clock by the offset saved at the last SetDailyData. For
			// example, server 12:00:10 against local 12:00:00 gives +10 s.
			get { return DateTime.UtcNow + _serverTimeOffset; }
		}
		
		public string localizedLocation
		{
			get { return _objective != null ? _objective.objectivePresentation.targetLocation : string.Empty; }
		}
		
		/// <summary>
		/// A negative sequence number stores nothing, but the state is still re-evaluated.
		/// </summary>
		private void SetDailyData(int sequenceNum, DateTime serverTime, DateTime pDeadline, bool allowNotification)
		{
			bool isNewSequenceNum = sequenceNum != _currentSequenceNum;
			bool isValidSequenceNum = sequenceNum >= 0;
			
			if (isValidSequenceNum)
			{
				_deadline = pDeadline;
				_serverTimeOffset = serverTime - DateTime.UtcNow;
				_currentSequenceNum = sequenceNum;
				
				// The tier is kept only if this period is the claimed one or the next after it.
				// With claimed 7, current 8 keeps the tier; current 9 means a period was missed
				// and the tier resets.
				if (_currentSequenceNum != claimedSequenceNum && _currentSequenceNum - claimedSequenceNum != 1)
				{
					// Last quest quest was not successful, reset to first quest
					rewardTier = FIRST_REWARD_TIER;
				}
			}
			
			// A new sequence number forces stateChanged even when the State is unchanged, so
			// listeners refresh and a Ready objective is rebuilt for the new period.
			UpdateState(isNewSequenceNum);
			
			if (isNewSequenceNum && allowNotification)
			{
				if (isValidSequenceNum && currentState == State.Ready)
				{
					CreateDailyDemonNotification();
				}
			}
		}
		
		public void CreateDailyDemonNotification(bool isReminder = false)
		{
			// Does nothing outside Ready. A reminder only swaps the notification category.
			if (currentState == State.Ready)
			{
				NotificationManager.Category[] notificationCategories = new NotificationManager.Category[] { NotificationManager.Category.DailyDemon };
				if (isReminder)
					notificationCategories = new NotificationManager.Category[] { NotificationManager.Category.Reminder };
			
				UIController.instance.CreateDailyQuestNotification(	notificationCategories, 
																	ShowDailyPopup, 
																	strings.Strings.UI.DailyAvailableNotification, 
																	strings.Strings.UI.DailyNotificationSubtitle.Populate(GetDemonName()), 
																	SpriteID.None);
			
				GameEventManager.FireGameEvent(GameEventType.DailyDemonReady);
			}
		}
		
		private void SetUpSyncTimer()
		{
			if (_syncTimer != null)
			{
				_syncTimer.intervalElapsed -= HandleSyncTimer;
				_syncTimer.Stop();
				_syncTimer = null;
			}

			// Fires two seconds after the deadline, with a 30 s minimum. With 100 s remaining it
			// waits 102 s; with a deadline five minutes past, -298 is raised to 30 s.
			float duration = Mathf.Max((float) remainingTime.TotalSeconds + 2.0f, MINIMUM_COUNTDOWN_DURATION);
			_syncTimer = new RealTimer(duration, leaveActive: true);
			_syncTimer.intervalElapsed += HandleSyncTimer;
			_syncTimer.Start();
		}
		
		private void UpdateState(bool forceAnnounce = false)
		{
			State newState;

			bool alreadyAttemptedClaim = claimedSequenceNum == _currentSequenceNum;
			bool isExpired = serverUtcNow > _deadline;
			// The order makes a claimed quest stay in Cooldown after its deadline instead of
			// turning Expired.
			if (_currentSequenceNum <= 0) 
			{
				newState = State.NoQuest;
			} 
			else if (alreadyAttemptedClaim) 
			{
				newState = State.Cooldown;
				
				Hero.breadcrumbManager.ConsumeAllEvents(GameEventType.DailyDemonReady);
			} 
			else if (isExpired) 
			{
				newState = State.Expired;
			} 
			else 
			{
				newState = State.Ready;
			}
            
			// The objective is built only on a change into Ready or a forced announce. The timer
			// below is re-armed on every call.
			if (newState != currentState || forceAnnounce)
			{
				this.currentState = newState;
				
				if (this.currentState == State.Ready)
				{
					CreateObjective();
				}
				
				stateChanged.SafeInvoke(this.currentState);
			}
			
			SetUpSyncTimer();
		}
		
		private void ReceiveCombatStart()
		{
			_combatSequenceNum = _currentSequenceNum;
		}
		
		private void ReceiveZoneStart()
		{
			if (_objective != null)
			{
				_objective.MakeObjectiveTargetsAvailable();
			}
		}
		
		/// <summary>
		/// On Arena unlock, seeds the period locally, with claimed equal to current so it starts in
		/// Cooldown, tier 1 and a provisional one-day deadline, then asks the server. SetDailyData
		/// sees the same sequence number, so it neither notifies nor resets the tier.
		/// </summary>
		private void HandleFeatureUnlock(string featureTypeId)
		{
			if (featureTypeId == FeatureType.Feature_Arena.id)
			{
				int sequenceNum = DailyQuestServer.CalculateSequenceNumber(DateTime.UtcNow);
				DateTime deadline = DateTime.UtcNow + TimeSpan.FromDays(1);
				
				_currentSequenceNum = sequenceNum;
				claimedSequenceNum = sequenceNum;
				rewardTier = 1;
				
				SetDailyData(sequenceNum, DateTime.UtcNow, deadline, false);
				UpdateState();
				Sync();
			}
		}
		
		/// <summary>
		/// Tiers 0–1 give Wanderer, 2–3 Blocker and 4 or more ShardKeeper. A negative tier logs an
		/// error and returns None.
		/// </summary>
		private EnemyData.EnemyType GetEnemyTypeForTier(int tier)
		{
			EnemyData.EnemyType chosenEnemyType = EnemyData.EnemyType.None;
			
			if (tier >= 0)
			{
				switch (tier)
				{
				case 0:
					// FIRST_REWARD_TIER
				case 1:
					chosenEnemyType = EnemyData.EnemyType.Wanderer;
					break;
				case 2:
				case 3:
					chosenEnemyType = EnemyData.EnemyType.Blocker;
					break;
				default:
					chosenEnemyType = EnemyData.EnemyType.ShardKeeper;
					break;
				}
			}
			else
			{
				Log.Error("Unknown enemy type for daily quest tier " + tier);
				chosenEnemyType = EnemyData.EnemyType.None;
			}
			
			return chosenEnemyType;
		}
		/// <summary>
		/// Tiers 1, 2 and 4 or more pick one of two tribes depending on whether KRandom.Range(0, 2)
		/// returns 0, so a rebuilt objective may target a different tribe.
		/// </summary>
		private EnemyData.Tribe GetEnemyTribeForTier(int tier)
		{
			EnemyData.Tribe chosenEnemyTribe = EnemyData.Tribe.None;
			
			if (tier >= 0)
			{
				switch (tier)
				{
				case 0: // FIRST_REWARD_TIER
					chosenEnemyTribe = EnemyData.Tribe.Fury;
					break;
				case 1:
					chosenEnemyTribe = KRandom.Range(0, 2) == 0 ? EnemyData.Tribe.Skulk : EnemyData.Tribe.Fury;
					break;
				case 2:
					chosenEnemyTribe = KRandom.Range(0, 2) == 0 ? EnemyData.Tribe.Reaver : EnemyData.Tribe.Skulk;
					break;
				case 3:
					chosenEnemyTribe = EnemyData.Tribe.Reaver;
					break;
				default:
					chosenEnemyTribe = KRandom.Range(0, 2) == 0 ? EnemyData.Tribe.Reaver : EnemyData.Tribe.Skulk;
					break;
				}
			}
			else
			{
				Log.Error("Unknown enemy tribe for daily quest tier " + tier);
				chosenEnemyTribe = EnemyData.Tribe.None;
			}
			
			return chosenEnemyTribe;
		}
		
		private void CreateObjective()
		{
			// Discarding first keeps a single active objective.
			DiscardObjective();
			
			Enemy targetEnemy = new Enemy {
				type = GetEnemyTypeForTier(rewardTier),
				tribe = GetEnemyTribeForTier(rewardTier),
				areaType = Zone.AreaType.Zone,
				location = new Location(DAILY_DEMON_ZONE, DAILY_DEMON_REGION),
				isDaily = true,
				difficulty = EnemyData.Difficulty.Any
			};
			
			EnemyQuestEventArgs enemyQuest = new EnemyQuestEventArgs(targetEnemy, EnemyQuestEventArgs.EnemyQuestEventAction.Kill);
			
			EnemyObjectiveMainQuestPresentation objectivePresentation = new EnemyObjectiveMainQuestPresentation();
			
			this._objective = new EnemyObjective {
				hasRandomTargets = true,
				objectivePresentation = objectivePresentation
			};
			objectivePresentation.questObjective = _objective;
			
			_objective.questEventArgs.Add(enemyQuest);
			// Completion goes straight to Claim, which does its own period check.
			_objective.completed += (obj) => Claim();
			
			_objective.Activate();
		}
		private void DiscardObjective()
		{
			if (_objective != null)
			{
				_objective.Deactivate();
				_objective = null;
			}
		}
		
		public void MakeTargetAvailable()
		{
			if (_objective != null)
			{
				_objective.MakeObjectiveTargetsAvailable();
			}
		}
		
		/// <summary>
		/// Does nothing until Arena is unlocked and the tutorial is over. During combat it only
		/// re-arms the timer. _syncInProgress blocks a second request until ReceiveSync clears it.
		/// </summary>
		public void Sync()
		{
			if (!FeatureUnlockSystem.IsGameFeatureUnlocked(FeatureType.Feature_Arena.id) ||
			    !Hero.playerProfile.isTutorialOver)
			{
				return;
			}
			
			if (CombatManager.isInCombat)
			{
				SetUpSyncTimer();
				return;
			}
			
			if (!_syncInProgress)
			{
				_syncInProgress = true;
				DailyQuestServer.Sync();
			}
		}
		
		/// <summary>
		/// Syncs right after the server fast-forward so the changed reply is applied.
		/// </summary>
		public void FastForwardAndSync()
        {
			DailyQuestServer.FastForward();
			Sync();
			
			UIController.instance.CreateSimpleTextNotification("Arena will expire in 60s");
        }
		
		public void ResetFastForward()
        {
			DailyQuestServer.ResetFastForward();
			Sync();
			
			UIController.instance.CreateSimpleTextNotification("Arena fast forward removed");
        }

		private void ReceiveSync(bool questAvailable, DailyQuestServer.ServerReply serverReply)
		{
			// Cleared before the combat check so a deferred retry can send again.
			_syncInProgress = false;

			// A reply during combat is dropped and the timer re-armed, so the data is fetched
			// again later.
			if (CombatManager.isInCombat)
			{
				SetUpSyncTimer();
				return;
			}
			
			// Data is applied whatever questAvailable says; that flag only picks the reported
			// result.
			SetDailyData(serverReply.sequenceNumber, serverReply.serverTime, serverReply.deadline, true);
			
			synchronized.SafeInvoke(questAvailable ? SyncResult.Success : SyncResult.ServerError);
		}
		
		/// <summary>
		/// The timer is one-shot. Clearing it before Sync lets SetUpSyncTimer create a new one. If
		/// Sync returns early because Arena is locked, no timer runs until UpdateState is called
		/// again.
		/// </summary>
		private void HandleSyncTimer()
		{
			_syncTimer.Stop();
			_syncTimer = null;
			Sync();
		}
		
		private void Claim()
		{
			// Pays out only when the fight started in the current period.
			if (_combatSequenceNum == _currentSequenceNum)
			{
				// Set before UpdateState so the state moves to Cooldown.
				claimedSequenceNum = _currentSequenceNum;
				
				var loot = GetLootForCurrentQuest();
				
				foreach(var l in loot) 
				{
					MaterialReward materialReward = l.reward as MaterialReward;

					if (materialReward == null)
					{
						continue;
					}
					
					MaterialReward.MaterialType converted_Material_Type = materialReward.materialType;

					if (converted_Material_Type == MaterialReward.MaterialType.Titanite)
					{
						StatisticsDataPoints.Statistics.EarnRate.stat_Titanite_ArenaFights += materialReward.amount;
					}
				}
				
				Hero.lootManager.QueueLoot(loot);
				
				// At tier 3 this moves to 4. At tier 4 it stays there.
				if (rewardTier < REWARD_TIER_CAP - 1)
				{
					rewardTier += 1;
				}
				
				UpdateState();
			}
		}
		
		public List<Loot> GetLootForCurrentQuest()
		{
			var givenLoot = new List<Loot>();
			// Looks up the tier in a freshly generated reward dictionary.
			var rewardRecipe = this.rewardsDictionary[rewardTier];
			
			for (int r = 0; r < rewardRecipe.Count; r++) 
			{
				var reward = rewardRecipe[r];
				givenLoot.Add( new Loot(reward, Loot.Importance.Major, Loot.Kind.Daily) );
			}
			
			foreach (Loot loot in givenLoot)
			{
				Reward reward = loot.reward;
				
				// Title, description and check mark are overridden only after the tutorial;
				// otherwise the check mark is just hidden.
				if (Hero.playerProfile.isTutorialOver)
				{
					reward.titleOverride = strings.Strings.UI.Celebration_Title_DailyChallenge;
					reward.descriptionOverride = string.Format(strings.Strings.UI.DailyObjective, GetDemonName());
					reward.showCheckMark = true;
				}
				else
				{
					reward.showCheckMark = false;
				}
			}
			
			return givenLoot;
		}
		
		private Dictionary<int, List<Reward>> GenerateRewards()
		{
			return Seltalio.data.LootManager.GenerateDailyRewards();
		}
	}
}
