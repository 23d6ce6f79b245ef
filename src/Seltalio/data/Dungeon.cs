/*
 * Models one dungeon instance. It owns six spawn managers (enemies, chests, destructibles,
 * corpses, healers, rifts) built from the theme/area resource path, starts them on EnterArea and
 * stops them on LeaveArea. Their spawn points are stamped with a location and a corruption state.
 * While entered, it listens to quest events and counts non-rift kills against the enemy total.
 * When the two are equal it fires a dungeon-clear event and refreshes quests whose current
 * objective is clearing a matching dungeon. MatchesDungeonQuestEventArgs decides that match, with
 * Any, Anywhere, empty ids and corruption 0 acting as wildcards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using Seltalio.Common.Timer;
using Seltalio.Controllers;
using Seltalio.data.StatisticsDataPoints;
using Seltalio.UI;
using UnityEngine;
using ZoneSystem.Spawn;

namespace Seltalio.data
{
	[Serializable]
	public class Dungeon : Area
	{
		#region Fields in the order: constants, readonly then normal

		/// <summary>
		/// The manager references are set once in the constructor and never replaced; only their
		/// area is reassigned, on each EnterArea.
		/// </summary>
		public readonly ChestSpawnManager chestSpawnManager;
		public readonly CorpseSpawnManager corpseSpawnManager;
		public readonly DestructibleSpawnManager destructibleSpawnManager;

		public readonly string dungeonId;
		public readonly EnemySpawnManager enemySpawnManager;

		public readonly DungeonEntrance entrance;
		public readonly HealerSpawnManager healerSpawnManager;

		public readonly RiftSpawnManager riftSpawnManager;
		public readonly DungeonData.DungeonSize size;

		public readonly DungeonData.DungeonTheme theme;


		public readonly EnemyData.Tribe tribe;

		/// <summary>
		/// Excluded from serialization; it is passed into every DungeonLocation this class builds.
		/// </summary>
		[NonSerialized]
		public readonly DungeonData.UniqueDungeonIdentifier uniqueID;

		/// <summary>
		/// Incremented by HandleQuestEvent for each counted kill and compared with totalEnemyCount
		/// to detect the clear; nothing here resets it.
		/// </summary>
		public int currentNumberOfEnemiesKilled;

		public List<DungeonTileController> dungeonTiles = new List<DungeonTileController>();

		public GameObject entrancePortal;

		public GameObject exitPortal;
		public Zone.RegionId regionId;

		/// <summary>
		/// Set from enemySpawnManager.totalSpawns on every EnterArea, after spawning has started.
		/// </summary>
		public int totalEnemyCount;

		public Zone.ZoneId zoneId;

		public bool isCorrupted;

		#endregion

		/// <summary>
		/// Every manager gets the path theme + "/" + areaName; for example, theme Lava with area
		/// name "Cave1" gives "Lava/Cave1". Each is set to one-shot spawning and to this dungeon's
		/// tribe.
		/// </summary>
		public Dungeon(string areaName, string dungeonId, EnemyData.Tribe tribe, DungeonData.DungeonSize size,
			DungeonData.DungeonTheme dungeonTheme, DungeonEntrance dungeonEntrance) : base(areaName)
		{
			this.dungeonId = dungeonId;
			this.tribe = tribe;
			this.size = size;
			theme = dungeonTheme;
			entrance = dungeonEntrance;

			string resourcePath = theme + "/" + areaName;

			// EnemySpawnManager
			var _enemySpawnManager = new EnemySpawnManager(resourcePath, zoneId, true);
			_enemySpawnManager.oneShotSpawn = true;
			_enemySpawnManager.targetTribe = tribe;
			enemySpawnManager = _enemySpawnManager;

			// ChestSpawnManager
			var _chestSpawnManager = new ChestSpawnManager(resourcePath, zoneId, true);
			_chestSpawnManager.oneShotSpawn = true;
			_chestSpawnManager.targetTribe = tribe;
			chestSpawnManager = _chestSpawnManager;

			// DestructibleSpawnManager
			var _destructibleSpawnManager = new DestructibleSpawnManager(resourcePath, zoneId, true);
			_destructibleSpawnManager.oneShotSpawn = true;
			_destructibleSpawnManager.targetTribe = tribe;
			destructibleSpawnManager = _destructibleSpawnManager;

			// CorpseSpawnManager
			var _corpseSpawnManager = new CorpseSpawnManager(resourcePath, zoneId, true);
			_corpseSpawnManager.oneShotSpawn = true;
			_corpseSpawnManager.targetTribe = tribe;
			corpseSpawnManager = _corpseSpawnManager;

			// HealerSpawnManager
			var _healerSpawnManager = new HealerSpawnManager(resourcePath, zoneId, true);
			_healerSpawnManager.oneShotSpawn = true;
			_healerSpawnManager.targetTribe = tribe;
			healerSpawnManager = _healerSpawnManager;
			
			// RiftSpawnManager
			var _riftSpawnManager = new RiftSpawnManager(resourcePath, zoneId, true);
			_riftSpawnManager.oneShotSpawn = true;
			_riftSpawnManager.targetTribe = tribe;
			riftSpawnManager = _riftSpawnManager;
			// Kill counting is subscribed in EnterArea and unsubscribed in LeaveArea, so only the
			// dungeon the hero is in counts kills.
		}

		/// <summary>
		/// Without an entrance, the literal "No Name" is shown.
		/// </summary>
		public override string displayName
		{
			get
			{
				if (entrance != null)
				{
					return entrance.GetDungeonName();
				}

				return "No Name";
			}
		}

		/// <summary>
		/// Goes through GetLoadingTexture, so it throws ArgumentOutOfRangeException for any theme
		/// other than Lava or Ruin.
		/// </summary>
		public string loadingTexture
		{
			get { return GetLoadingTexture(theme); }
		}

		/// <summary>
		/// Only kill events count, and only while the hero is inside a dungeon and the enemy is not
		/// a rift enemy. Any other quest event is ignored.
		/// </summary>
		private void HandleQuestEvent(QuestEventArgs questEventArgs)
		{
			var enemyQuestEvent = questEventArgs as EnemyQuestEventArgs;
			if (enemyQuestEvent != null
			    && enemyQuestEvent.enemyQuestEventAction == EnemyQuestEventArgs.EnemyQuestEventAction.Kill)
			{
				if (Hero.isInsideDungeon && !enemyQuestEvent.enemy.riftEnemy)
				{
					++currentNumberOfEnemiesKilled;
					// The test is equality, not >=, so the clear event fires once, on the kill
					// that reaches the total. With 12 enemies, only the 12th kill fires it. The
					// corruption state sent is 1 when corrupted and 2 otherwise.
					if (currentNumberOfEnemiesKilled == totalEnemyCount)
					{
						int corruptionState = isCorrupted ? 1 : 2;
						QuestManager.FireQuestEvent(new DungeonQuestEventArgs(
							new DungeonLocation(zoneId, regionId, size, uniqueID), tribe,
							DungeonQuestEventArgs.DungeonQuestEventAction.Clear, corruptionState));
					}
					// Runs on every counted kill, not only the clearing one, for the main quest
					// and the easy, hard and epic missions.
					ShowProgressNotificationForQuest(Hero.questManager.mainQuest);
					ShowProgressNotificationForQuest(Hero.questManager.missionManager.easyMission);
					ShowProgressNotificationForQuest(Hero.questManager.missionManager.hardMission);
					ShowProgressNotificationForQuest(Hero.questManager.missionManager.epicMission);
				}
			}
		}

		/// <summary>
		/// A notification is shown only when the quest's current objective is a DungeonObjective
		/// whose target is a Clear action that matches this dungeon. Null quests and null
		/// objectives are skipped.
		/// </summary>
		private void ShowProgressNotificationForQuest(Quest quest)
		{
			if (quest != null && quest.currentObjective != null)
			{
				var objectiveTarget = quest.currentObjective as DungeonObjective;
				if (objectiveTarget != null)
				{
					// Expects the objective's first event args to be DungeonQuestEventArgs; the
					// cast is not checked.
					var questEventTarget = (DungeonQuestEventArgs) objectiveTarget.questEventArgs[0];
					if (questEventTarget.dungeonQuestEventAction == DungeonQuestEventArgs.DungeonQuestEventAction.Clear
					    && MatchesDungeonQuestEventArgs(questEventTarget))
					{
						quest.currentObjective.ShowNotification();
					}
				}
			}
		}

		/// <summary>
		/// Each criterion passes on an exact match or on its wildcard, and all six must pass. For
		/// example, args with zone Anywhere, region Anywhere, size Any, this tribe, an empty
		/// spawnPointId and corruption 0 match every dungeon of that tribe.
		/// </summary>
		public bool MatchesDungeonQuestEventArgs(DungeonQuestEventArgs args)
		{
			bool zone = args.location.zoneId == zoneId || args.location.zoneId == Zone.ZoneId.Anywhere;
			bool region = args.location.regionId == regionId || args.location.regionId == Zone.RegionId.Anywhere;
			bool size = args.location.dungeonSize == this.size || args.location.dungeonSize == DungeonData.DungeonSize.Any;
			bool type = args.tribe == tribe || args.tribe == EnemyData.Tribe.Any;
			bool id = string.IsNullOrEmpty(args.location.spawnPointId) || args.location.spawnPointId == dungeonId;
			int corruptionState = 0;
			if (isCorrupted)
			{
				corruptionState = InGameEntity.CORRUPTED;
			}
			else
			{
				corruptionState = InGameEntity.NOT_CORRUPTED;
			}
			// A corruption state of 0 in the args accepts both corrupted and uncorrupted dungeons.
			bool corruptionStateMatches = args.corruptionState == corruptionState || args.corruptionState == 0;

			return zone && region && size && type && corruptionStateMatches && id;
		}

		/// <summary>
		/// The base check runs against this dungeon's enemy and rift spawn points, not against the
		/// areaSpawnPoints passed in.
		/// </summary>
		public override bool IsSpawnPositionClear(SpawnPoint spawnPoint, List<SpawnPoint> areaSpawnPoints)
		{
			List<SpawnPoint> combinedAreaSpawnPoints = new List<SpawnPoint>();
			foreach (var enemySpawnPoint in enemySpawnManager.GetSpawnPoints())
			{
				combinedAreaSpawnPoints.Add(enemySpawnPoint);
			}
			foreach (var riftSpawnPoint in riftSpawnManager.GetSpawnPoints())
			{
				combinedAreaSpawnPoints.Add(riftSpawnPoint);
			}

			return base.IsSpawnPositionClear(spawnPoint, combinedAreaSpawnPoints);
		}

		/// <summary>
		/// The list passed to the base is built only from the managers whose types appear in
		/// spawnManagerType. When that is null or names none of them, the base receives an empty
		/// list.
		/// </summary>
		public override void ClearRangeForSpawn(SpawnPoint spawnPoint, List<SpawnPoint> areaSpawnPoints = null, List<Type> spawnManagerType = null)
		{
			List<SpawnPoint> spawnPoints = new List<SpawnPoint>();

			if (spawnManagerType != null)
			{
				foreach (var managerType in spawnManagerType)
				{
					if (managerType == typeof (EnemySpawnManager))
						spawnPoints.AddRange(enemySpawnManager.GetSpawnPoints().Cast<SpawnPoint>());

					if (managerType == typeof (ChestSpawnManager))
						spawnPoints.AddRange(chestSpawnManager.GetSpawnPoints().Cast<SpawnPoint>());

					if (managerType == typeof (DestructibleSpawnManager))
						spawnPoints.AddRange(destructibleSpawnManager.GetSpawnPoints().Cast<SpawnPoint>());

					if (managerType == typeof (CorpseSpawnManager))
						spawnPoints.AddRange(corpseSpawnManager.GetSpawnPoints().Cast<SpawnPoint>());
					
					if (managerType == typeof (RiftSpawnManager))
						spawnPoints.AddRange(riftSpawnManager.GetSpawnPoints().Cast<SpawnPoint>());
				}
			}

			base.ClearRangeForSpawn(spawnPoint, spawnPoints, spawnManagerType);
		}

		public override void EnterArea()
		{
			enterZoneTimeStamp = Hero.playerProfile.playedTime;

			// Removing before adding keeps the handler subscribed at most once, even if EnterArea
			// runs twice without a LeaveArea in between.
			QuestManager.OnQuestEventFire -= HandleQuestEvent;
			QuestManager.OnQuestEventFire += HandleQuestEvent;

			// Spawn points are stamped with this dungeon's location before any manager starts
			// spawning.
			MarkSpawnPointsWithRegion();

			// Every manager is pointed at this dungeon before StartSpawning is called.
			enemySpawnManager.area = this;
			chestSpawnManager.area = this;
			destructibleSpawnManager.area = this;
			corpseSpawnManager.area = this;
			healerSpawnManager.area = this;
			riftSpawnManager.area = this;

			enemySpawnManager.StartSpawning();
			chestSpawnManager.StartSpawning();
			destructibleSpawnManager.StartSpawning();
			corpseSpawnManager.StartSpawning();
			healerSpawnManager.StartSpawning();
			riftSpawnManager.StartSpawning();

			// Read after StartSpawning; HandleQuestEvent compares the kill count with this value.
			totalEnemyCount = enemySpawnManager.totalSpawns;

			// Runs after spawning, so the entities now held by the spawn points get their
			// corruption state; points with no entity are skipped.
			MarkWithCorruption();

			if (Hero.questManager.HasMainQuest() && !Hero.questManager.mainQuest.isComplete)
			{
				Hero.questManager.mainQuest.currentObjective.MakeObjectiveTargetsAvailable();
			}

			var location = new DungeonLocation(zoneId, regionId, size, uniqueID);
			// The travel event fires 3 seconds later with the location built now; nothing checks
			// whether the hero is still here when it fires.
			Timer.ExecuteWithDelay(3.0f, () =>
			{
				QuestManager.FireQuestEvent(new LocationQuestEventArgs(location,
					LocationQuestEventArgs.LocationQuestEventAction.Travel));
			});

			SpawnLog.AddEntry("--- Entered " + displayName + " ---");
		}

		public override void LeaveArea()
		{
			enemySpawnManager.StopSpawning();
			chestSpawnManager.StopSpawning();
			destructibleSpawnManager.StopSpawning();
			corpseSpawnManager.StopSpawning();
			healerSpawnManager.StopSpawning();
			riftSpawnManager.StopSpawning();

			// Adds the played time since EnterArea's timestamp to the dungeon time statistic.
			Statistics.TimeSpentInZoneEvent.stat_dungeon += Hero.playerProfile.playedTime - enterZoneTimeStamp;

			// After this, kills no longer reach this dungeon's counter.
			QuestManager.OnQuestEventFire -= HandleQuestEvent;
		}

		/// <summary>
		/// Covers the enemy, chest, destructible, corpse and rift managers. Each point gets its own
		/// new DungeonLocation built from the same four values.
		/// </summary>
		public virtual void MarkSpawnPointsWithRegion()
		{
			foreach (var enemySpawnPoint in enemySpawnManager.GetSpawnPoints())
			{
				enemySpawnPoint.location = new DungeonLocation(zoneId, regionId, size, uniqueID);
			}
			foreach (var chestSpawnPoint in chestSpawnManager.GetSpawnPoints())
			{
				chestSpawnPoint.location = new DungeonLocation(zoneId, regionId, size, uniqueID);
			}
			foreach (var destructibleSpawnPoint in destructibleSpawnManager.GetSpawnPoints())
			{
				destructibleSpawnPoint.location = new DungeonLocation(zoneId, regionId, size, uniqueID);
			}
			foreach (var corpseSpawnPoint in corpseSpawnManager.GetSpawnPoints())
			{
				corpseSpawnPoint.location = new DungeonLocation(zoneId, regionId, size, uniqueID);
			}
			foreach (var riftSpawnPoint in riftSpawnManager.GetSpawnPoints())
			{
				riftSpawnPoint.location = new DungeonLocation(zoneId, regionId, size, uniqueID);
			}
		}

		/// <summary>
		/// Writes 1 when corrupted and 2 otherwise on each spawned entity. EnableCorruption is
		/// called only when the dungeon is corrupted and the controller exists, tested through
		/// Unity object truthiness. Corpse points hold their entity in the destructible field.
		/// </summary>
		private void MarkWithCorruption()
		{
			foreach (var enemySpawnPoint in enemySpawnManager.GetSpawnPoints())
			{
				if (enemySpawnPoint.enemy != null)
				{
					enemySpawnPoint.enemy.corruptionState = isCorrupted ? 1 : 2;
					if (isCorrupted && enemySpawnPoint.enemy.enemyController)
					{
						enemySpawnPoint.enemy.enemyController.EnableCorruption();
					}
				}
			}
			foreach (var chestSpawnPoint in chestSpawnManager.GetSpawnPoints())
			{
				if (chestSpawnPoint.chest != null)
				{
					chestSpawnPoint.chest.corruptionState = isCorrupted ? 1 : 2;
					if (isCorrupted && chestSpawnPoint.chest.chestController)
					{
						chestSpawnPoint.chest.chestController.EnableCorruption();
					}
				}
			}
			foreach (var destructibleSpawnPoint in destructibleSpawnManager.GetSpawnPoints())
			{
				if (destructibleSpawnPoint.destructible != null)
				{
					destructibleSpawnPoint.destructible.corruptionState = isCorrupted ? 1 : 2;
					if (isCorrupted && destructibleSpawnPoint.destructible.destructibleController)
					{
						destructibleSpawnPoint.destructible.destructibleController.EnableCorruption();
					}
				}
			}
			foreach (var corpseSpawnPoint in corpseSpawnManager.GetSpawnPoints())
			{
				if (corpseSpawnPoint.destructible != null)
				{
					corpseSpawnPoint.destructible.corruptionState = isCorrupted ? 1 : 2;
					if (isCorrupted && corpseSpawnPoint.destructible.destructibleController)
					{
						corpseSpawnPoint.destructible.destructibleController.EnableCorruption();
					}
				}
			}
			foreach (var riftSpawnPoint in riftSpawnManager.GetSpawnPoints())
			{
				if (riftSpawnPoint.rift != null)
				{
					riftSpawnPoint.rift.corruptionState = isCorrupted ? 1 : 2;
					if (isCorrupted && riftSpawnPoint.rift.controller)
					{
						riftSpawnPoint.rift.controller.EnableCorruption();
					}
				}
			}
		}

		/// <summary>
		/// Only the Lava and Ruin themes have a texture name; any other theme throws.
		/// </summary>
		public static string GetLoadingTexture(DungeonData.DungeonTheme theme)
		{
			switch (theme)
			{
				case DungeonData.DungeonTheme.Lava:
					return "loading_lava";
				case DungeonData.DungeonTheme.Ruin:
					return "loading_ruin";
				default:
					throw new ArgumentOutOfRangeException("theme");
			}
		}

		/// <summary>
		/// Unlike GetLoadingTexture, an unknown theme yields SpriteID.None instead of throwing.
		/// </summary>
		public static SpriteID GetQuestBackground(DungeonData.DungeonTheme theme) 
		{
			switch (theme)
			{
				case DungeonData.DungeonTheme.Lava:
					return SpriteID.MainQuest_lavaDungeon_background;
				case DungeonData.DungeonTheme.Ruin:
					return SpriteID.MainQuest_ruinDungeon_background;
				default:
					return SpriteID.None;
			}
		}

	}
}
