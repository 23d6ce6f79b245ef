/*
 * Keeps the player's hero as global static state. It loads a saved profile, builds the managers
 * and gear objects from it, and exposes level, experience, health and combat values read live from
 * the profile's data store. Initialize loads the first profile. LoadProfile swaps in another,
 * unloading and optionally saving the old one, and Restore must follow each load to reattach
 * models, hook per-frame updaters and timers, and send the hero to the saved location. Placement
 * works through levelStartPlacement and the respawn and manual fields, which callers set before a
 * scene load and SetPlayerPosition reads when the level starts. Autosave and cloud sync run on
 * flags that AllowsAutosave gates and that CheckForAutosave and the cloud sync timer poll.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Seltalio.Common;
using Seltalio.Common.Extensions;
using Seltalio.Common.Utility;
using Seltalio.Common.Timer;
using Seltalio.Controllers;
using Seltalio.data;
using Seltalio.data.strings;
using Seltalio.UI;
using DorteVan;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Seltalio.data
{
	public static class Hero
	{
		#region Key values

		// When switching Areas, hero may spawn at specified Waypoint, the nearest Waypoint or special scripted position.
		public enum LevelStartPlacement
		{
			/// <summary>
			/// Placement uses the first start point found among default zone connectors, NPC camps
			/// and waypoints, and that point also becomes the respawn point.
			/// </summary>
			AUTO,
			NEAREST_WAYPOINT,
			/// <summary>
			/// Placement puts the hero at respawnPosition and respawnRotation.
			/// TeleportToNearestWaypoint switches to this mode when it finds no waypoint.
			/// </summary>
			RESPAWN_POSITION,
			NPC_CAMP,
			DEFAULT_ZONE_CONNECTOR,
			SECONDARY_ZONE_CONNECTOR,
			TERTIARY_ZONE_CONNECTOR,
			FOURTH_ZONE_CONNECTOR,
			/// <summary>
			/// SetNextSpawnPoint selects this mode, and SetPlayerPosition then teleports to
			/// manualSpawnPosition with manualSpawnCameraAngle added to the camera yaw.
			/// </summary>
			MANUAL_POSITION,
			/// <summary>
			/// Unlike the four earlier connector modes, the fifth and sixth go straight to a random
			/// point of their own type and never try a point tied to previousLevel first.
			/// </summary>
			FIFTH_ZONE_CONNECTOR,
			SIXPACK_ZONE_CONNECTOR
		}
		/// <summary>
		/// AUTO placement, the nearest-waypoint fallback and the DailyDemon tutorial respawn all
		/// overwrite this value. RespawnPlayer reads it inside dungeons or when no waypoints are
		/// loaded.
		/// </summary>
		public static Vector3 respawnPosition = Vector3.zero;
		public static Quaternion respawnRotation = Quaternion.identity;
		/// <summary>
		/// SetPlayerPosition and GetPlayerSpawnPosition read this mode but do not reset it, so it
		/// stays in force for every later placement until a caller sets a new one.
		/// </summary>
		public static LevelStartPlacement levelStartPlacement = LevelStartPlacement.AUTO;
		/// <summary>
		/// The zone-connector placements look for start points tied to this zone first. The
		/// NEAREST_WAYPOINT fallback also uses it before it falls back to OuterSanctum.
		/// </summary>
		public static Zone.ZoneId previousLevel = Zone.ZoneId.None;
		/// <summary>
		/// Besides manual spawns, UpdateProfile saves this position and manualSpawnRotation as the
		/// hero placement while inside a dungeon, instead of the live transform.
		/// </summary>
		public static Vector3 manualSpawnPosition = Vector3.zero;
		public static Quaternion manualSpawnRotation = Quaternion.identity;
		/// <summary>
		/// The product is 1800 seconds. CheckForEarnRateEventThreshold compares it against the time
		/// the profile has built up since its last reset.
		/// </summary>
		private const float EARN_RATE_EVENT_FIRE_INTERVAL = 30 * 60.0f; // Collect a stat shot every 30 mins
		/// <summary>
		/// This is the period of _cloudSyncTimer. A tick starts a sync only when _syncPlayerProfile
		/// is set and no sync is already running.
		/// </summary>
		private const float CLOUD_SYNC_AUTOSAVE_INTERVAL = 30.0f; // Try to sync profile with cloud every 30s

		public static float manualSpawnCameraAngle = 0;

		/// <summary>
		/// This is the backing cache for boneList. It is public, so a value assigned here skips the
		/// lazy resource load.
		/// </summary>
		public static BonePackage _boneList;

		/// <summary>
		/// Initialize replaces this with the asset's list when the asset exists. While the list is
		/// empty, every tutorial spawn-point lookup misses.
		/// </summary>
		public static List<TutorialSpawnPointData.TutorialSpawnPoint> tutorialSpawnPoints = new List<TutorialSpawnPointData.TutorialSpawnPoint>();

		public static bool isTravelling = false;
		/// <summary>
		/// This is a one-shot flag. The waypoint teleports set it, and the next Teleport call
		/// clears it after it plays the teleport effect on a waypoint near the destination.
		/// </summary>
		public static bool spawnWaypointFxOnTeleport = false;

		/// <summary>
		/// This flag becomes true only at the end of Restore, and LoadProfile and UnloadProfile
		/// clear it. AllowsAutosave requires it, so nothing is saved from a half-rebuilt hero.
		/// </summary>
		static bool _restored = false;
		/// <summary>
		/// This holds Restore's callback until SceneLoader reports that the restored level has
		/// started. HandleRestoreLocationFinished then runs it and clears it.
		/// </summary>
		static Action _restoreLocationFinishAction;

		// Various effort to automatically save player progress at opportune moments without
		// distrupting the user experience. In chronological order of invocation during app lifecycle.
		static bool _autosaveProfile = false; // Save locally if value is true and allowed at the current time.
		/// <summary>
		/// UpdateProfile sets this flag after every save. Only a successful cloud sync clears it,
		/// so a failed sync is tried again on a later timer tick.
		/// </summary>
		static bool _syncPlayerProfile = false; // Save locally and sync with cloud.
		/// <summary>
		/// This flag stops the 30-second timer from starting a second background sync while one is
		/// still waiting for its callback.
		/// </summary>
		static bool _cloudSyncInProgress = false;
		/// <summary>
		/// Restore creates this timer again each time and stops the old one first, so only one
		/// timer polls the earn-rate threshold, once per second.
		/// </summary>
		static Timer _checkForEarnRateTimer;
		static Timer _cloudSyncTimer;

		/// <summary>
		/// After death, once the tutorial is over, the hero returns at half health. For example, a
		/// maxLife of 200 gives 100.
		/// </summary>
		const float RESPAWN_HEALTH_PERCENTAGE = 0.5f;
		/// <summary>
		/// This is a debounce gate for HealthOrbHeal. It closes on a pickup and a delayed callback
		/// reopens it 0.5 seconds later.
		/// </summary>
		static bool _pickupAllowed = true;
		/// <summary>
		/// CalculateHealthOrbHeal fills this pending heal amount, and HealthOrbHeal spends it and
		/// sets it back to zero.
		/// </summary>
		static float _currentHealthOrbHeal = 0f;

		#endregion Key values

		#region Events

		public static event Action OnExperienceGained;
		public static event Action OnLevelUp;
		public static event Action OnTravel;
		public static event Action onLifeChanged;
		/// <summary>
		/// The Action argument is a completion callback. HealFully passes
		/// GameInterface.PlayerHealed and calls it directly only when nothing is subscribed, so
		/// with subscribers, running it is left to them.
		/// </summary>
		public static event Action<int, Action> onHeal; // parameter int is hp healed.
		/// <summary>
		/// Initialize subscribes RestoreFullHealth, so every delivered relic also tops up health.
		/// </summary>
		public static event Action<Relic> OnRelicDelivered;

		#endregion Events

		#region Initialization

		/// <summary>
		/// This suffix is appended to "Prefabs/Hero" to form the prefab path. It must be set before
		/// ingameModel is first read, because the model is then cached.
		/// </summary>
		public static string HeroVersion = "_NewVersion";

		/// <summary>
		/// On first access this loads the bone package from the bone map path of the "Hero"
		/// character entry. Later reads return the cached object.
		/// </summary>
		public static BonePackage boneList {
			get {
				if (_boneList == null) {
					var cp = CharacterPackage.package.FindCharacter("Hero");
					_boneList = Resources.Load(cp.boneMapPath) as BonePackage;
				}
				return _boneList;
			}
		}

		/// <summary>
		/// This is null-safe. It is true only when the world, its current zone and that zone's
		/// current dungeon all exist.
		/// </summary>
		public static bool isInsideDungeon
		{
			get
			{
				return
					GameController.world != null &&
					GameController.world.currentZone != null &&
					GameController.world.currentZone.currentDungeon != null;
			}
		}

		public static bool isMoving
		{
			get { return PlayerStatus.GetInstance().Status == StatusEnum.Moving;}
		}

		/// <summary>
		/// Nothing moves here. The values are used by the next SetPlayerPosition, which happens
		/// after a scene load, or directly by callers of GetPlayerSpawnPosition.
		/// </summary>
		public static void SetNextSpawnPoint (
			Vector3 position, Quaternion rotation, float cameraAngle = 0)
		{
			levelStartPlacement = LevelStartPlacement.MANUAL_POSITION;
			Hero.manualSpawnPosition = position;
			Hero.manualSpawnRotation = rotation;
			Hero.manualSpawnCameraAngle = cameraAngle;
		}

		/// <summary>
		/// With no world or zone this returns a None/None location. Inside a dungeon it returns a
		/// DungeonLocation that also carries the dungeon size.
		/// </summary>
		public static Location GetCurrentLocation()
		{
			if (GameController.world == null || GameController.world.currentZone == null)
				return new Location(Zone.ZoneId.None, Zone.RegionId.None);
			if (isInsideDungeon)
			{
				var dungeonLocation = new DungeonLocation
				{
					zoneId = (Zone.ZoneId) (GameController.world.currentZone != null
						? (int) GameController.world.currentZone.zoneId
						: 0),
					regionId = (Zone.RegionId) (GameController.world.currentZone.currentRegion != null
						? (int) GameController.world.currentZone.currentRegion.regionId
						: 0),
					dungeonSize = GameController.world.currentZone.currentDungeon.size
				};
				// This overwrites the region taken from the zone with the dungeon's own region, so
				// a dungeon reports the region it belongs to.
				dungeonLocation.regionId = GameController.world.currentZone.currentDungeon.regionId;
				return dungeonLocation;
			}
			return new Location
			{
				zoneId = (Zone.ZoneId) (GameController.world.currentZone != null
					? (int) GameController.world.currentZone.zoneId
					: 0),
				regionId = (Zone.RegionId) (GameController.world.currentZone.currentRegion != null
					? (int) GameController.world.currentZone.currentRegion.regionId
					: 0)
			};
		}

		/// <summary>
		/// On a first call there is no previous profile, so UnloadProfile inside LoadProfile does
		/// nothing and never touches uiModel, which is created only further down.
		/// </summary>
		public static void Initialize()
		{
			LoadProfile("saved_game");

			var spawnPointAsset = Resources.Load("Data/TutorialSpawnPointData");
			if (spawnPointAsset != null)
				tutorialSpawnPoints = ((TutorialSpawnPointData) spawnPointAsset).tutorialSpawnPoints;
			
			uiModel = NGUITools.AddChild(UIController.instance.ui3DPool, Resources.Load<GameObject>("Prefabs/UIHero"));
			uiModel.SetLayerRecursively(21);

			// This parks the freshly created UI model far below view and turns it to face
			// backwards until a screen positions it.
			ResetUiModel();

			GameEventManager.onGameEventFired += OnGameEventFired;

			OnRelicDelivered += relic => RestoreFullHealth();

			// The timer is created stopped. Restore starts it and UnloadProfile stops it, so cloud
			// sync checks run only while a profile is restored.
			_cloudSyncTimer = new Timer(CLOUD_SYNC_AUTOSAVE_INTERVAL, false);
			_cloudSyncTimer.intervalElapsed += CheckForAutoCloudSync;
		}

		/// <summary>
		/// This copies the current level into LastCollectedPlayerLevel, so lastCollectedLevel
		/// equals level until the next level up.
		/// </summary>
		public static void LevelUpRewardCollected()
		{
			var ds = playerProfile.dataStore;
			ds.SetValue(DataKey.LastCollectedPlayerLevel, ds.GetValue<int>(DataKey.PlayerLevel));
		}

		#endregion Initialization

		#region Experience & Level Up

		/// <summary>
		/// CurrentExp holds progress within the current level, and currentLevelTotalXp is the cost
		/// of finishing that level. For example, with xp 80, a gain of 200, a level-3 cost of 100
		/// and a level-4 cost of 150, 280 drops to 180 at level 4 and to 30 at level 5. That gives
		/// two level ups, each with its events and a full heal.
		/// </summary>
		public static void GainExperience(int gainedXp)
		{
			var ds = playerProfile.dataStore;
			var newXp = gainedXp + xp;
			var levelUpXp = currentLevelTotalXp;

			while (newXp >= levelUpXp)
			{
				newXp -= levelUpXp;
				// The level is read again from the data store on each pass, so each iteration
				// raises it by exactly one.
				ds.SetValue(DataKey.PlayerLevel, level + 1);
				StatisticsDataPoints.Statistics.EarnRate.stat_countLevelups++;
				// This must come after the level write, because currentLevelTotalXp reads the
				// stored level and so returns the cost of the new level.
				levelUpXp = currentLevelTotalXp;

				// keep track of statistics
				QuestManager.FireQuestEvent(new HeroQuestEventArgs(HeroQuestEventArgs.HeroQuestEventAction.LevelUp, level));
				RestoreFullHealth();
				StatisticsDataPoints.Statistics.RelicQuestEvent_Live.stat_countLevelups++;
				
				OnLevelUp.SafeInvoke();
			}

			ds.SetValue(DataKey.CurrentExp, newXp);
			OnExperienceGained.SafeInvoke();


		}

		#endregion Experience & Level Up

		#region Level Debug

		public static void LevelUp_Debug()
		{
			SetLevel_Debug(level + 1);
		}

		/// <summary>
		/// Values outside 1 to maxLevel are ignored. Experience is reset to zero, level-up events
		/// fire only when the level rises, and OnExperienceGained always fires.
		/// </summary>
		public static void SetLevel_Debug(int lvl)
		{
			if (lvl > LevelCapData.dataSource.player.maxLevel || lvl < 1)
				return;

			var ds = playerProfile.dataStore;
			bool levelUp = lvl > ds.GetValue<int>(DataKey.PlayerLevel);

			ds.SetValue(DataKey.PlayerLevel, lvl);
			ds.SetValue(DataKey.CurrentExp, 0);

			if (levelUp)
			{
				OnLevelUp.SafeInvoke();
				QuestManager.FireQuestEvent(new HeroQuestEventArgs(HeroQuestEventArgs.HeroQuestEventAction.LevelUp, level));
			}

			OnExperienceGained.SafeInvoke();
		}

		public static void LevelDown_Debug()
		{
			// This goes through SetLevel_Debug, so the bounds apply. At level 1, asking for level
			// 0 changes nothing.
			SetLevel_Debug(level - 1);
		}

		#endregion Level Debug

		#region Respawn

		// This function is useful for recalc current life after bonus from life shards modified.
		public static void RefreshHealth() {
			// This pulls a current life above a reduced maximum back down. For example, 250
			// becomes 200 when maxLife falls to 200. The setter fires onLifeChanged even when
			// nothing changes.
			currentLife = Mathf.Clamp(currentLife, 0, maxLife);
		}

		/// <summary>
		/// The first spawn point whose tutorialId matches the profile's current tutorial wins. On a
		/// miss it returns false with a zero position, no rotation and the OuterSanctum zone.
		/// </summary>
		private static bool SetSpawnPointForTutorial(bool combatRespawnPoint, out Vector3 position, out Quaternion rotation, out Zone.ZoneId zoneId)
		{
			foreach (var spawnPoint in tutorialSpawnPoints)
			{
                
				if (spawnPoint.tutorialId == playerProfile.currentTutorialId)
				{
					position = spawnPoint.position;
					rotation = Quaternion.Euler(spawnPoint.rotation);
					zoneId = spawnPoint.zone;
					return true;
				}
			}
			position = Vector3.zero;
			rotation = Quaternion.Euler(Vector3.zero);
			// On a miss RestoreLocation keeps this zone and then looks for a waypoint in
			// OuterSanctum, replacing the zone it loaded from the save.
			zoneId = Zone.ZoneId.OuterSanctum;
			return false;
		}

		/// <summary>
		/// This uses the same lookup as the overload above but leaves the zone out. RespawnPlayer
		/// uses it when it only needs a position and rotation.
		/// </summary>
		private static bool SetSpawnPointForTutorial(bool combatRespawnPoint, out Vector3 position, out Quaternion rotation)
		{
			foreach (var spawnPoint in tutorialSpawnPoints)
			{
                
				if (spawnPoint.tutorialId == playerProfile.currentTutorialId)
				{
					position = spawnPoint.position;
					rotation = Quaternion.Euler(spawnPoint.rotation);
					return true;
				}
			}
			position = Vector3.zero;
			rotation = Quaternion.Euler(Vector3.zero);
			return false;
		}

		/// <summary>
		/// The hero is marked alive before it is moved. Health is not restored here, and
		/// RestoreHealthAfterDeath handles that on its own.
		/// </summary>
		public static void RespawnPlayer()
		{
			isAlive = true;
            
			// In the DailyDemon tutorial, the respawn point comes from the tutorial's spawn data.
			// If the tutorial has none, the hero goes to the stored respawn point or the nearest waypoint.
			if (levelStartPlacement == LevelStartPlacement.RESPAWN_POSITION)
			{
				// Only the DailyDemon tutorial replaces the stored respawn point. Every other case
				// under RESPAWN_POSITION teleports to respawnPosition as it is.
				if (TutorialManager.currentTutorial != null && TutorialManager.currentTutorial.tutorialId == TutorialManager.TutorialId.DailyDemon)
				{
					// Checks if there's a the spawn-position for the current tutorial. If found, it becomes the respawnPosition.
					Vector3 tutorialPosition;
					Quaternion tutorialRotation;
					if (!SetSpawnPointForTutorial(true, out tutorialPosition, out tutorialRotation))
					{
						// Inside a dungeon, or with no waypoints loaded, the stored respawn point
						// is the only target available.
						if (WayPointData.waypoints.Count < 1 || isInsideDungeon)
						{
							Teleport(respawnPosition, respawnRotation);
						}
						else
						{
							TeleportToNearestWaypoint();
						}
						return;
					}
					// The tutorial point is stored, not just used once, so later respawns and
					// RESPAWN_POSITION placements reuse it.
					respawnPosition = tutorialPosition;
					respawnRotation = tutorialRotation;
				}
				Teleport(respawnPosition, respawnRotation);
				return;
			}
            
			// In the other placement modes the hero goes to the nearest discovered waypoint in the
			// current region. If there is none, it tries any region, and after that it uses
			// respawn placement.
			if (WayPointData.waypoints.Count < 1 || isInsideDungeon)
			{
				Teleport(respawnPosition, respawnRotation);
			}
			else
			{
				TeleportToNearestRegionWaypoint();
			}
		}

		public static void SetExplorationHero()
		{
		}

		/// <summary>
		/// This keeps only the heading. The rotation's forward direction is paired with world up,
		/// so a pitched or rolled rotation becomes an upright one facing the same way.
		/// </summary>
		public static Quaternion ToUprightRotation(Quaternion rotation)
		{
			return Quaternion.LookRotation(rotation * Vector3.forward, Vector3.up);
		}

		public static void FireLevelUpEffect()
		{
			var t = ingameModel.transform;
			// The effect is placed about a third of a unit above the hero's origin. It is then
			// parented to the hero so it follows, and it is destroyed after 3 seconds.
			var effect = UnityEngine.Object.Instantiate(Resources.Load(Resource.GetResourcePath("LevelUpEffect", Resource.Type.Effect)), t.position + new Vector3(0, 0.330516f, 0), t.rotation) as GameObject;
			effect.transform.parent = t;
			effect.AddComponent<DestroyDelayed>().timeToDestroy = 3f;
		}
        
		#endregion Respawn

		#region Notifications

		private static void OnGameEventFired(GameEvent gameEvent)
		{ 
            
			// Only game events in the codex bundle are passed on, and the notification method then
			// ignores every type except the three forging completions.
			if (GameEventManager.IsGameEventInBundle(gameEvent, GameEventData.codexBundle))
			{
				FireGearUpgradeNotification(gameEvent);
			}
		}
        
		/// <summary>
		/// For an unmatched event type the title stays empty and no notification is made. Tapping a
		/// notification opens the player screen on the matching gear type.
		/// </summary>
		private static void FireGearUpgradeNotification(GameEvent gameEvent)
		{
			string title = string.Empty, subtitle = string.Empty;
			NotificationManager.Category category = NotificationManager.Category.NotSet;
			ContentType contentType = ContentType.None;
			SpriteID spriteID = SpriteID.None;
			switch (gameEvent.gameEventType)
			{
				case GameEventType.ArmorForgingCompleted:
					title = Strings.GEAR_UPGRADE_ARMOR_FINISHED;
					subtitle = Strings.GEAR_UPGRADE_ARMOR_FINISHED_Subtitle;
					category = NotificationManager.Category.ArmorForging;
					contentType = ContentType.Armor;
					spriteID = SpriteID.HighResAtlas_sidebar_icon_armor;
					break;
				case GameEventType.HelmetForgingCompleted:
					title = Strings.GEAR_UPGRADE_HELMET_FINISHED;
					subtitle = Strings.GEAR_UPGRADE_HELMET_FINISHED_Subtitle;
					category = NotificationManager.Category.HelmetForging;
					contentType = ContentType.Helmet;
					spriteID = SpriteID.HighResAtlas_sidebar_icon_helmet;
					break;
				case GameEventType.SwordForgingCompleted:
					title = Strings.GEAR_UPGRADE_SWORD_FINISHED;
					subtitle = Strings.GEAR_UPGRADE_SWORD_FINISHED_Subtitle;
					category = NotificationManager.Category.SwordForging;
					contentType = ContentType.Sword;
					spriteID = SpriteID.HighResAtlas_sidebar_icon_sword;
					break;
			}

			if (!string.IsNullOrEmpty(title))
			{
				UIController.instance.CreateGearNotification
					(
						new[] {category},
						() => UIController.instance.ShowPlayerScreen(contentType),
						title.ToTitleCase(),
						subtitle,
						spriteID,
						gameEvent.gameEventType
					);
			}
		}

		#endregion Notifications

		#region Cutscene Actions

		public static void SetRunningSpeed(float aSpeed)
		{
			LiMov2.GetInstance().SetRunningSpeed(aSpeed);
		}

		public static void ResetRunningSpeed()
		{
			LiMov2.GetInstance().ResetRunningSpeed();
		}
        
		#endregion Cutscene Actions

		#region Quest & Mission Status

		/// <summary>
		/// A match needs the objective's region, its zone and its spawn point id to equal the
		/// entrance's region, zone and entrance id.
		/// </summary>
		public static bool HasRelicQuest(DungeonEntrance de)
		{
			MainQuest mq = questManager.mainQuest;
			if (mq != null) 
			{
				Location questLoc = questManager.mainQuest.currentObjective.location;
				Location entranceLoc = de.location;
				bool matches = true;
				matches &= questLoc.regionId == entranceLoc.regionId;
				matches &= questLoc.zoneId == entranceLoc.zoneId;
				matches &= questLoc.spawnPointId == de.dungeonEntranceId;
				return matches;
			}

			return false;
		}

		/// <summary>
		/// With a null region only the zone is compared. An objective region of Anywhere matches
		/// any region that is given.
		/// </summary>
		public static bool HasRelicQuest(Zone zone, Region region)
		{
			MainQuest mq = questManager.mainQuest;
			if (mq == null ||
			    mq.currentObjective == null ||
			    mq.currentObjective.location == null)
			{
				return false;
			}

			bool matches = mq.currentObjective.location.zoneId == zone.zoneId;
			if (region != null)
			{
				matches &= mq.currentObjective.location.regionId == region.regionId ||
				          mq.currentObjective.location.regionId == Zone.RegionId.Anywhere;
			}
			return matches;
		}

		/// <summary>
		/// The result is true when the current objective is an enemy objective and any of its event
		/// arguments names this enemy.
		/// </summary>
		public static bool HasRelicQuest(Enemy e)
		{
			if (questManager.HasMainQuest())
			{
				var enemyObjective = questManager.mainQuest.currentObjective as EnemyObjective;
				if (enemyObjective != null)
				{
					foreach (var eventArgs in enemyObjective.questEventArgs)
					{
						var enemyArgs = eventArgs as EnemyQuestEventArgs;
						if (enemyArgs.enemy.Equals(e))
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// A daily challenge exists only in the OuterSanctum zone, in the OuterSanctumTheFall
		/// region or with no region given, and only while the quest manager holds a daily quest.
		/// </summary>
		public static bool HasDailyChallenge(Zone zone, Region region)
		{
			var inDailyZone = zone.zoneId == Zone.ZoneId.OuterSanctum;
			var inDailyRegion = region == null || region.regionId == Zone.RegionId.OuterSanctumTheFall;
			return inDailyZone && inDailyRegion && questManager.HasDailyQuest();
		}

		/// <summary>
		/// The easy, hard and epic missions are all checked with |=, and any one match is enough.
		/// </summary>
		public static bool HasMission(Enemy e)
		{	bool hasMission = false;

			hasMission |= HasMission(questManager.missionManager.easyMission, e);
			hasMission |= HasMission(questManager.missionManager.hardMission, e);
			hasMission |= HasMission(questManager.missionManager.epicMission, e);

			return hasMission;
		}

		/// <summary>
		/// A missing or inactive mission never matches. Otherwise only the first event argument of
		/// the current objective is compared with the enemy.
		/// </summary>
		private static bool HasMission(Mission mission, Enemy e)
		{
			if (mission == null || !mission.objective.active)
			{
				return false;
			}

			var enemyArgs = mission.currentObjective.questEventArgs[0] as EnemyQuestEventArgs;
			return enemyArgs != null && enemyArgs.enemy.Equals(e);
		}

		public static bool HasMission(Zone zone, Region region)
		{
			// A null region becomes RegionId.None, which the check below takes to mean that only
			// the zone matters.
			return HasMission(zone.zoneId, region != null ? region.regionId : Zone.RegionId.None);
		}

		private static bool HasMission(Zone.ZoneId zoneId, Zone.RegionId regionId = Zone.RegionId.None) 
		{	bool hasMission = false;

			hasMission |= HasMission(questManager.missionManager.easyMission, zoneId, regionId);
			hasMission |= HasMission(questManager.missionManager.hardMission, zoneId, regionId);
			hasMission |= HasMission(questManager.missionManager.epicMission, zoneId, regionId);

			return hasMission;
		}

		/// <summary>
		/// The region test is skipped for None. An objective region of Anywhere passes any region.
		/// </summary>
		private static bool HasMission(Mission mission, Zone.ZoneId zoneId, Zone.RegionId regionId)
		{
			if (mission == null || !mission.objective.active)
			{
				return false;
			}

			var matches = mission.currentObjective.location.zoneId == zoneId;
			if (regionId != Zone.RegionId.None)
			{
				matches &= mission.currentObjective.location.regionId == regionId ||
				          mission.currentObjective.location.regionId == Zone.RegionId.Anywhere;
			}
			return matches;
		}

		public static bool HasMission(DungeonEntrance de)
		{ bool hasMission = false;

			hasMission |= HasMission(questManager.missionManager.easyMission, de);
			hasMission |= HasMission(questManager.missionManager.hardMission, de);
			hasMission |= HasMission(questManager.missionManager.epicMission, de);

			return hasMission;
		}

		private static bool HasMission(Mission mis, DungeonEntrance de)
		{
			// Only the spawn point id is compared, so zone and region play no part for dungeon
			// entrances.
			return mis != null && mis.objective.active && mis.currentObjective.location.spawnPointId == de.dungeonEntranceId;
		}

		#endregion Quest & Mission Status

		#region Experience & Level Information

		/// <summary>
		/// Each of these getters reads the data store on every access, so values always reflect the
		/// latest write, with no caching.
		/// </summary>
		public static int level
		{
			get { return playerProfile.dataStore.GetValue<int>(DataKey.PlayerLevel); }
		}

		public static int lastCollectedLevel
		{
			get { return playerProfile.dataStore.GetValue<int>(DataKey.LastCollectedPlayerLevel); }
		}

		public static int xp
		{
			get { return playerProfile.dataStore.GetValue<int>(DataKey.CurrentExp); }
		}

		/// <summary>
		/// This is the experience needed to finish the current level, and GainExperience uses it as
		/// the level-up threshold.
		/// </summary>
		public static int currentLevelTotalXp
		{
			get { return PlayerData.dataSource.GetXP(playerProfile.dataStore.GetValue<int>(DataKey.PlayerLevel)); }
		}

		public static int nextLevelTotalXp
		{
			get { return PlayerData.dataSource.GetXP(playerProfile.dataStore.GetValue<int>(DataKey.PlayerLevel) + 1); }
		}

		/// <summary>
		/// A value of -1 means the current level. Any other value is looked up directly in the
		/// experience table.
		/// </summary>
		public static int GetTotalXp(int level = -1)
		{
			if (level == -1)
				return currentLevelTotalXp;
			return PlayerData.dataSource.GetXP(level);
		}

		#endregion Experience & Level Information

		#region Life

		/// <summary>
		/// The setter stores negative values as 0, so -15 becomes 0, and it marks the hero dead at
		/// 0. It does not clamp above maxLife. isAlive is set back to true only by RespawnPlayer
		/// and LoadProfile.
		/// </summary>
		public static float currentLife
		{
			get { return playerProfile.dataStore.GetValue<float>(DataKey.HeroHealth); }
			set
			{
				float idealHealth = value > 0f ? value : 0f;
				playerProfile.dataStore.SetValue(DataKey.HeroHealth, idealHealth);

				if (idealHealth <= 0f)
				{
					isAlive = false;
				}
				
				onLifeChanged.SafeInvoke();
			}
		}
		public static float baseMaxLife { get { return PlayerData.dataSource.GetHP(level); } }

		/// <summary>
		/// The maximum is the table value for the level plus the equipped shards' health bonus, so
		/// equipping or removing a life shard changes it at once.
		/// </summary>
		public static float maxLife { get { return baseMaxLife + shardManager.healthBonus; } }

		/// <summary>
		/// This is the table difference between a level and the one before. For example, HP values
		/// of 120 at level 5 and 100 at level 4 give an increase of 20.
		/// </summary>
		public static float GetLevelUpLifeIncrease(int level = -1)
		{
			if (level == -1)
				level = Hero.level;
			return PlayerData.dataSource.GetHP(level) - PlayerData.dataSource.GetHP(level - 1);
		}

		#endregion Life

		#region Combat

		/// <summary>
		/// These combat values come straight from the gear objects that LoadProfile creates, so
		/// they are not available before the first load.
		/// </summary>
		public static AttackStat attack { get { return sword.attack; } }

		public static float criticalDamageModifier { get { return helmet.criticalDamage; } }

		public static float defense { get { return armor.defense; } }

		public static float defenseReductionFactor { get { return armor.reductionFactor; } }

		#endregion Combat

		#region Profile

		/// <summary>
		/// Only LoadProfile assigns this. Most members here dereference it without a check, so
		/// Initialize must run before them.
		/// </summary>
		public static PlayerProfile playerProfile { get; private set; }

		#endregion Profile

		#region Managers

		/// <summary>
		/// Each LoadProfile rebuilds these managers, so references kept across a profile switch
		/// point at the old instances.
		/// </summary>
		public static Inventory inventory { get; private set; }
		public static StatManager statManager { get; private set; }
		public static QuestManager questManager { get; private set; }
		public static ShardManager shardManager { get; private set; }
		public static PotionManager potionManager { get; private set; }
		public static LootManager lootManager { get; private set; }
		public static BreadcrumbManager breadcrumbManager { get; private set; }

		#endregion Managers

		#region Profile Load/Unload

		public static void LoadProfile(string profileName, bool clear = false, bool saveCurrentProfile = true)
		{
			// A null stream makes the overload below build the profile from its name.
			LoadProfile(null, profileName, clear, saveCurrentProfile);
		}

		public static void LoadProfile(Stream stream, string profileName, bool clear = false, bool saveCurrentProfile = true)
		{
			// The old profile is unloaded first, so its event handlers, updaters and timer are
			// detached and, if allowed, it is saved before being replaced.
			UnloadProfile(saveCurrentProfile);
			// These flags are cleared so that no autosave or cloud sync runs until Restore
			// finishes rebuilding the hero.
			_restored = false;
			_autosaveProfile = false;
			_syncPlayerProfile = false;
			
			// A clearing load logs out of the cloud, backs up and deletes the local save, and
			// writes a fresh profile at once.
			if (clear)
			{
				Cloud.Logout();
				PlayerProfile.BackupAndDeleteLocal();
				playerProfile = new PlayerProfile(profileName);
				playerProfile.MakeDirty();

				playerProfile.SaveIfDirty();


			}
			else
			{
				playerProfile = stream != null
					? new PlayerProfile(stream, profileName)
					: new PlayerProfile(profileName);

				// Any profile whose state is not Valid is replaced the same way as a clearing
				// load, after an error is logged.
				if (playerProfile.state != PlayerProfile.ProfileState.Valid)
				{
					Log.Error("Resetting player profile \"{0}\" because it has the state {1}".Populate(profileName, playerProfile.state));
					Cloud.Logout();
					PlayerProfile.BackupAndDeleteLocal();
					playerProfile = new PlayerProfile(profileName);
					playerProfile.MakeDirty();
					playerProfile.SaveIfDirty();
				}
			}

			// Once the tutorial is over, the first guardian always holds the torso piece. The list
			// and the piece are added only when missing, so repeated loads add no duplicates.
			if (playerProfile.isTutorialOver)
			{
				var guardianId = GuardianData.datasource.guardians[0].id;
				if (!playerProfile.guardianRelicPieces.ContainsKey(guardianId))
				{
					playerProfile.guardianRelicPieces[guardianId] = new List<Relic.Piece>();
				}
				if (!playerProfile.guardianRelicPieces[guardianId].Contains(Relic.Piece.Torso))
				{
					playerProfile.guardianRelicPieces[guardianId].Add(Relic.Piece.Torso);
				}
			}

			breadcrumbManager = new BreadcrumbManager();
			// UnloadProfile unsubscribes this same instance, so breadcrumbManager must not be
			// replaced anywhere else or the old handler stays attached.
			GameEventManager.onGameEventFired += breadcrumbManager.ReceiveGameEvent;

			inventory = new Inventory();
			statManager = new StatManager();
			lootManager = new LootManager();
			FeatureUnlockSystem.LoadFromProfile();

			sword = new SwordItem();
			helmet = new HelmetItem();
			armor = new ArmorItem();
			// The shard manager exists before currentLife is checked below, because maxLife reads
			// its health bonus.
			shardManager = new ShardManager();
			shardManager.onEquipped += HandleShardChange;
			shardManager.onUnequipped += HandleShardChange;
			potionManager = new PotionManager();
			questManager = new QuestManager();

			// UnloadProfile removes these three subscriptions, so each load and unload pair leaves
			// exactly one of each.
			OnLevelUp += TowerRoomData.datasource.CheckLocks;
			CombatManager.onWrathStart += shardManager.ActivateWrathSlot;
			CombatManager.onWrathEnd += shardManager.DeactivateWrathSlot;

			// Fill up hp if hp is not defined, new player or old player with new update.
			if (Math.Abs(currentLife) < 0.001f)
			{
				currentLife = maxLife;
			}

			isAlive = true;

			StatisticsStorage.instance.SetDataFromJson(playerProfile.statisticsStorageData);
		}

		/// <summary>
		/// This keeps the hero at the same fraction of maximum health when a life shard changes. It
		/// rebuilds the old maximum by undoing the shard's effect, so it relies on maxLife already
		/// including the change. For example, equipping a +50 shard takes max from 200 to 250, and
		/// life 100 becomes 100/200·250 = 125. Removing it takes 100 of 250 to 0.4·200 = 80.
		/// </summary>
		private static void HandleShardChange(Shard shard)
		{
			if (shard.kind == Shard.Kind.Life)
			{
				var newCurrentHpPercentage = 1.0f;
				if (shard.equippedInSocket)
				{
					newCurrentHpPercentage = currentLife/(maxLife - shard.effectValue);
				}
				else
				{
					newCurrentHpPercentage = currentLife/(maxLife + shard.effectValue);
				}
				currentLife = (maxLife * newCurrentHpPercentage).Round();
			}
		}

		/// <summary>
		/// A save happens only when AllowsAutosave passes. The teardown below mirrors what
		/// LoadProfile and Restore attached, and it runs even when the save is skipped.
		/// </summary>
		private static void UnloadProfile(bool save = true)
		{
			if (playerProfile != null)
			{
				if (save)
				{
					if (AllowsAutosave())
					{
						UpdateProfile();
					}
				}

				_restored = false;
				questManager.Unload();
				shardManager.Unload();
				potionManager.Unload();
				sword.Unload();
				helmet.Unload();
				armor.Unload();

				CombatManager.onWrathStart -= shardManager.ActivateWrathSlot;
				CombatManager.onWrathEnd -= shardManager.DeactivateWrathSlot;
				GameEventManager.onGameEventFired -= breadcrumbManager.ReceiveGameEvent;
				OnLevelUp -= TowerRoomData.datasource.CheckLocks;

				UIController.instance.DetachFromHero();
				ingameController.DetachGearItems();
				uiModel.GetComponent<HeroGearUIController>().DetachGearItems();

				playerProfile.RemoveChangedHandler(DataKey.SoundEnabled, SetSound);
				playerProfile.RemoveChangedHandler(DataKey.MusicEnabled, SetMusic);
				StaticUpdater.instance.onUpdate -= playerProfile.IncrementPlayTime;
				StaticUpdater.instance.onUpdate -= playerProfile.IncrementEarnRateEventCurrentTime;
				StaticUpdater.instance.onLateUpdate -= CheckForAutosave;

				// This stops cloud sync checks for the outgoing profile. Restore starts the timer
				// again for the new one.
				_cloudSyncTimer.Stop();
			}
		}

		#endregion Profile Load/Unload

		#region Restore

		/// <summary>
		/// When restoreLocation is true, finishAction runs only after the restored level has
		/// started. Otherwise it runs at the end of this method.
		/// </summary>
		public static void Restore(bool restoreLocation = true, Action finishAction = null)
		{
			if (restoreLocation)
			{
				RestoreLocation(finishAction);
			}

			UIController.instance.AttachToHero();
			ingameController.AttachGearItems();
			uiModel.GetComponent<HeroGearUIController>().AttachGearItems();
			

			// Taken off first: a quality preset change restores again without an unload.
			playerProfile.RemoveChangedHandler(DataKey.SoundEnabled, SetSound);
			playerProfile.RemoveChangedHandler(DataKey.MusicEnabled, SetMusic);
			StaticUpdater.instance.onUpdate -= playerProfile.IncrementPlayTime;
			StaticUpdater.instance.onUpdate -= playerProfile.IncrementEarnRateEventCurrentTime;
			StaticUpdater.instance.onLateUpdate -= CheckForAutosave;
			playerProfile.AddChangedHandler(DataKey.SoundEnabled, SetSound);
			playerProfile.AddChangedHandler(DataKey.MusicEnabled, SetMusic);
			// The changed handlers react only to later changes, so the current sound and music
			// settings are applied once here by hand.
			SetSound(DataKey.SoundEnabled);
			SetMusic(DataKey.MusicEnabled);

			StaticUpdater.instance.onUpdate += playerProfile.IncrementPlayTime;
			StaticUpdater.instance.onUpdate += playerProfile.IncrementEarnRateEventCurrentTime;
			// Any timer left from an earlier Restore is stopped, so only one earn-rate check runs
			// each second.
			if (_checkForEarnRateTimer != null)
			{
				_checkForEarnRateTimer.Stop();
			}
			_checkForEarnRateTimer = new Timer(1f, false);
			_checkForEarnRateTimer.intervalElapsed += CheckForEarnRateEventThreshold;
			_checkForEarnRateTimer.Start();
			StaticUpdater.instance.onLateUpdate += CheckForAutosave;

			playerProfile.dataStore.SetValue(DataKey.DeviceName, SystemInfo.deviceName);


			GameController.InitializeSpawning();

			// Notifications are held while forging, brewing and reminders are rebuilt, then
			// released after 1 second.
			UIController.instance.PauseAllNotifications();

			sword.RestoreForging();
			helmet.RestoreForging();
			armor.RestoreForging();
			potionManager.RestoreBrewing();

			questManager.SyncDailyQuest();
			CreateReminders();

			_cloudSyncTimer.Start();

			UIController.instance.ResumeAllNotifications(1f); // Give game room to stabilize before show

			// Autosave is allowed only from here on, after every part of the hero has been
			// restored.
			_restored = true;
			if (!restoreLocation)
			{
				finishAction.SafeInvoke();
			}
		}

		/// <summary>
		/// Old reminder categories are cleared before the current gear and quest state is announced
		/// again, so a repeated Restore does not stack duplicates.
		/// </summary>
		private static void CreateReminders()
		{ 
            

			// Clean up incase there is obsolte stuff there.
			UIController.instance.ClearNotificationCategory(NotificationManager.Category.DailyDemon);
			UIController.instance.ClearNotificationCategory(NotificationManager.Category.ArmorForging);
			UIController.instance.ClearNotificationCategory(NotificationManager.Category.HelmetForging);
			UIController.instance.ClearNotificationCategory(NotificationManager.Category.SwordForging);
			
			FireGearReminder();

			// If have, announce it.
			questManager.AnounceDailyQuest(true);

			if (questManager.mainQuest != null)
			{
				questManager.AnnounceMainQuest(true);
			}
		}

		/// <summary>
		/// Only gear waiting to be claimed is reminded. For example, sword and armor ready give
		/// their two texts joined with ", ", a single item gives its text alone, and none gives no
		/// reminder.
		/// </summary>
		private static void FireGearReminder()
		{
			var swordShouldBeClaimed = sword.upgradeState == GearUpgradeState.Claim;
			var helmetShouldBeClaimed = helmet.upgradeState == GearUpgradeState.Claim;
			var armorShouldBeClaimed = armor.upgradeState == GearUpgradeState.Claim;

			var typesToRemind = new List<GearType>();
			var textKeys = new List<string>();

			if (swordShouldBeClaimed)
			{
				textKeys.Add(Strings.UI.GearUpgradeNotification_Sword);
				typesToRemind.Add(GearType.Sword);
			}

			if (helmetShouldBeClaimed)
			{
				textKeys.Add(Strings.UI.GearUpgradeNotification_Helmet);
				typesToRemind.Add(GearType.Helmet);
			}

			if (armorShouldBeClaimed)
			{
				textKeys.Add(Strings.UI.GearUpgradeNotification_Armor);
				typesToRemind.Add(GearType.Armor);
			}

			var formattedText = string.Empty;
			if (textKeys.Count > 1)
			{
				formattedText = string.Join(", ", textKeys.ToArray());
			}

			if (textKeys.Count == 1)
			{
				formattedText = textKeys[0];
			}

			if (textKeys.Count > 0)
			{
				UIController.instance.CreateGearReminder
				(
					new[] {NotificationManager.Category.Reminder},
					typesToRemind,
					Strings.UI.GearUpgradeNotification_Finished,
					formattedText
				);
			}
		}


		/// <summary>
		/// This snaps the position to the nearest discovered waypoint of the zone, measured from
		/// the passed position. It returns false when a waypoint was found and true, with position
		/// unchanged, when none exists. Callers take true to mean that AUTO placement should
		/// choose.
		/// </summary>
		private static bool SetWaypointPos(Zone.ZoneId zoneId, ref Vector3 position, ref Quaternion rotation)
		{
			var vals = WayPointData.GetWaypointList(Zone.GetZoneInternalName(zoneId));
			WayPointData.RemoveUndiscovered(vals);
			WayPointData.SortByDistance(vals, position);
			if (vals.Count > 0)
			{
				position = vals[0].position;
				rotation = vals[0].rotation;
				return false;
			}
			return true;
		}

		private static void RestoreLocation(Action finishAction)
		{
			_restoreLocationFinishAction = finishAction;
			// HandleRestoreLocationFinished removes this subscription itself, so the finish action
			// runs once, on the first level start after this call.
			SceneLoader.onLevelStarted += HandleRestoreLocationFinished;

			Vector3 position;
			Quaternion rotation;
			Zone.ZoneId zoneId;
			bool flipped;

			bool wayPointSpawn = false;

			if (playerProfile.GetHeroPlacement(out position, out rotation, out zoneId, out flipped))
			{
				// A flipped placement keeps its saved position as it is, and the camera is later
				// turned 180 degrees. An unflipped one is moved to a waypoint or a tutorial point.
				if (!flipped)
				{
					if (playerProfile.isTutorialOver || !TutorialManager.tutorialsOn)
					{
						// After the tutorial, the hero returns to the nearest discovered waypoint
						// of the saved zone rather than the exact saved spot, and an active
						// dungeon is exited first.
						wayPointSpawn = SetWaypointPos(zoneId, ref position, ref rotation);
						if (GameController.world.currentZone.currentDungeon != null)
							GameController.world.currentZone.ExitDungeon();
					}
					else
					{
						if (!SetSpawnPointForTutorial(false, out position, out rotation, out zoneId))
						{
							wayPointSpawn = SetWaypointPos(zoneId, ref position, ref rotation);
						}
					}
				}

				// Restoring into a locked zone is refused, and the hero is sent to OuterSanctum
				// with AUTO placement instead.
				if (GameController.world.IsZoneUnlocked(zoneId))
				{
					if (GameController.world.currentZone != null && GameController.world.currentZone.zoneId == zoneId)
					{
						// Leaving the current area before reloading the same zone makes the scene
						// load start that zone from scratch.
						GameController.world.currentZone.LeaveArea();
					}
					if (wayPointSpawn)
					{
						levelStartPlacement = LevelStartPlacement.AUTO;
					}
					else
					{
						// The exact point is used through MANUAL_POSITION placement, and a flipped
						// save adds 180 degrees to the camera yaw.
						SetNextSpawnPoint(position, rotation, flipped ? 180 : 0);
					}
					SceneLoader.LoadScene(Zone.GetZoneInternalName(zoneId), SceneLoadMode.LOAD_EMPTY_FIRST);
				}
				else
				{
					zoneId = Zone.ZoneId.OuterSanctum;

					if (GameController.world.currentZone != null && GameController.world.currentZone.zoneId == zoneId)
					{
						GameController.world.currentZone.LeaveArea();
					}
					
					levelStartPlacement = LevelStartPlacement.AUTO;

					SceneLoader.LoadScene(Zone.GetZoneInternalName(zoneId), SceneLoadMode.LOAD_EMPTY_FIRST);
				}
			}
			else
			{
				if (GameController.world.currentZone != null && GameController.world.currentZone.zoneId == zoneId)
				{
					GameController.world.currentZone.LeaveArea();
				}
				
				levelStartPlacement = LevelStartPlacement.AUTO;

				SceneLoader.LoadScene(Zone.GetZoneInternalName(zoneId), SceneLoadMode.LOAD_EMPTY_FIRST);
			}
		}

		/// <summary>
		/// The handler unsubscribes before running the callback and clears it afterwards, so a
		/// later level start cannot trigger it again.
		/// </summary>
		private static void HandleRestoreLocationFinished()
		{
			SceneLoader.onLevelStarted -= HandleRestoreLocationFinished;
			_restoreLocationFinishAction.SafeInvoke();
			_restoreLocationFinishAction = null;
		}

		#endregion Restore

		#region Autosave & Cloud Sync

		/// <summary>
		/// Outside a dungeon the live hero transform is saved. Inside one, manualSpawnPosition and
		/// manualSpawnRotation are saved instead. Placement, saving and the cloud commit happen
		/// only once GameController is initialized.
		/// </summary>
		public static void UpdateProfile()
		{
			Vector3 placementPosition = !isInsideDungeon ? ingameModel.transform.position : manualSpawnPosition;
			Quaternion placementRotation = !isInsideDungeon ? ingameModel.transform.rotation : manualSpawnRotation;

			playerProfile.shouldLoadFromSavedGame = true;
			playerProfile.statisticsStorageData = StatisticsStorage.instance.GetJsonData();
			
			if (GameController.initialized)
			{
				playerProfile.SetHeroPlacement
					(
						placementPosition,
						placementRotation,
						GameController.world.currentZone.zoneId,
						isInsideDungeon
					);
				playerProfile.MakeDirty();
				playerProfile.SaveIfDirty();

				if (Cloud.isAuthenticated)
				{
					Cloud.CommitProfile(playerProfile);
				}

				_syncPlayerProfile = true; // Whether we did a local save or not, make sure we sync with cloud.
			}
		}

		/// <summary>
		/// Whichever key triggered the handler, the current SoundEnabled value is read and applied.
		/// </summary>
		private static void SetSound(DataKey dataKey)
		{
			Singleton<SoundManager>.GetInstance.TurnSounds(playerProfile.dataStore.GetValue<bool>(DataKey.SoundEnabled));
		}

		private static void SetMusic(DataKey dataKey)
		{
			Singleton<SoundManager>.GetInstance.TurnMusic(playerProfile.dataStore.GetValue<bool>(DataKey.MusicEnabled));
		}

		/// <summary>
		/// Once 1800 seconds have built up, the statistics are filled in, the timer is reset, and
		/// the event is tracked, stored and cleared. Until then each one-second tick does nothing.
		/// </summary>
		private static void CheckForEarnRateEventThreshold()
		{
			if (EARN_RATE_EVENT_FIRE_INTERVAL <= playerProfile.GetEarnRateEventCurrentTime())
			{
				// update stat values
				var currentGuardian = GuardianData.datasource.GetGuardianBeingAssembled();
				if (questManager.mainQuest != null)
				{
					StatisticsDataPoints.Statistics.EarnRate.stat_currentQuest = QuestData.GetCurrentChapterQuestProgress();
				}
				else
				{
					StatisticsDataPoints.Statistics.EarnRate.stat_currentQuest = "Tutorial";
				}
				if (currentGuardian != null)
				{
					StatisticsDataPoints.Statistics.EarnRate.stat_currentSkeleton = GuardianData.datasource.guardians.IndexOf(currentGuardian);
					// This is the part after the completed ones, capped at 7. For example, 3
					// delivered pieces give 4, while 6 or 7 give 7, the piece count at which
					// DeliverRelic fires guardian completion.
					StatisticsDataPoints.Statistics.EarnRate.stat_currentBodyPart = Mathf.Clamp(currentGuardian.skeletonPieces.Count + 1, 0, 7);
					StatisticsDataPoints.Statistics.EarnRate.stat_completeBodyParts = currentGuardian.skeletonPieces.Count;
				}
				StatisticsDataPoints.Statistics.EarnRate.stat_gameClock = playerProfile.playedTime;
				StatisticsDataPoints.Statistics.EarnRate.stat_completeSkeletons = GuardianData.datasource.GetTotalAmountOfCompleteSkeletons();
				StatisticsDataPoints.Statistics.EarnRate.stat_playerID = playerProfile.statisticsPlayerId;

				// post to mixpanel and reset count
				playerProfile.ResetEarnRateEventCurrentTime();
				Dictionary<string, object> properties = StatisticsStorage.instance.GetPropertiesForEvent("EarnRate");
				MixPanel.Track("EarnRate", properties);

				StatisticsStorage.instance.StoreEvent("EarnRate", properties);
				StatisticsStorage.instance.ClearEventData("EarnRate");

				
			}
		}

		/// <summary>
		/// This only asks for a save. The write happens in the next LateUpdate through
		/// CheckForAutosave, if autosave is still allowed then.
		/// </summary>
		public static void AutosaveProfile()
		{
			if (AllowsAutosave())
			{
				_autosaveProfile = true;
			}
		}

		/// <summary>
		/// This writes at once and clears any pending deferred request, so CheckForAutosave does
		/// not save the same state again.
		/// </summary>
		public static void AutosaveProfileImmediate()
		{
			if (AllowsAutosave())
			{
				UpdateProfile();
				_autosaveProfile = false;
			}
		}

		/// <summary>
		/// After the save, an authenticated player gets a blocking sync, with any running sync
		/// aborted first. Both flags clear only on success, and a failure is just logged.
		/// </summary>
		public static void AutosaveSyncProfile()
		{
			if (AllowsAutosave())
			{
				UpdateProfile();
				if (Cloud.isAuthenticated)
				{
					Cloud.AbortSync();
					Cloud.SyncBlocking
						(
							playerProfile,
							profileChanged =>
							{
								_autosaveProfile = false;
								_syncPlayerProfile = false;
							},
							(errorMessage, updateNeeded) => Log.Error("Cloud sync failed while going to background: " + errorMessage)
						);
				}
			}
		}

		/// <summary>
		/// The hero is stopped and backend updates are paused while the sync runs. Both outcome
		/// callbacks resume updates, and onFailure receives the error message and the update-needed
		/// flag.
		/// </summary>
		public static void SyncProfileAfterResume(Action<string, bool> onFailure)
		{
			if (AllowsAutosave() && Cloud.isAuthenticated)
			{
				GameInterface.StopHero();
				Cloud.AbortSync();
				UIController.instance.PauseBackendUpdates();
				Cloud.Sync
					(
						playerProfile,
						localProfileChanged =>
						{
							UIController.instance.ResumeBackendUpdates();
							_syncPlayerProfile = false;
							if (localProfileChanged)
							{
								// This passes false for saveCurrentProfile, so UnloadProfile skips
								// UpdateProfile for the outgoing state before the synced profile
								// is reloaded and restored.
								LoadProfile(playerProfile.filename, false, false);
								Restore(true);
							}
						}, (errorMessage, updateNeeded) =>
						{
							Log.Error("Cannot sync player profile with cloud: " + errorMessage);
							UIController.instance.ResumeBackendUpdates();
							onFailure.SafeInvoke(errorMessage, updateNeeded);
						}
					);
			}
		}

		/// <summary>
		/// Autosave needs a loaded and restored profile and an available purchase manager that is
		/// not busy. It also needs the tutorial to be over or tutorials to be off.
		/// </summary>
		private static bool AllowsAutosave()
		{
			return playerProfile != null
			       && PurchaseManager.instance != null
			       && _restored
			       && (playerProfile.isTutorialOver || !TutorialManager.tutorialsOn)
			       && !PurchaseManager.instance.isBusy;
		}

		/// <summary>
		/// This runs every LateUpdate and ignores the delta. A pending request waits, frame after
		/// frame, until AllowsAutosave passes.
		/// </summary>
		private static void CheckForAutosave(float delta)
		{
			if (_autosaveProfile && AllowsAutosave())
			{
				UpdateProfile();
				_autosaveProfile = false;
			}
		}

		/// <summary>
		/// This runs every 30 seconds from _cloudSyncTimer.
		/// </summary>
		private static void CheckForAutoCloudSync()
		{
			if (_syncPlayerProfile && !_cloudSyncInProgress && Cloud.isAuthenticated)
			{
				_cloudSyncInProgress = true;
				Cloud.SyncInBackground
					(
						playerProfile,
						profileChanged =>
						{
							// Success clears both flags. The failure path below clears only the
							// in-progress flag, so the next tick tries again.
							_syncPlayerProfile = false;
							_cloudSyncInProgress = false;
						},
						(errorMessage, updateNeeded) =>
						{
							Log.Error("Background cloud sync failed: " + errorMessage);
							_cloudSyncInProgress = false;
						}
					);
			}
		}

		#endregion Autosave & Cloud Sync

		#region Death

		public static bool isAlive { get; private set; }

		/// <summary>
		/// For example, with a maxLife of 300 the hero returns at 150 after the tutorial and at 300
		/// during it.
		/// </summary>
		public static void RestoreHealthAfterDeath()
		{
			currentLife = playerProfile.isTutorialOver ? maxLife*RESPAWN_HEALTH_PERCENTAGE : maxLife;
		}

		public static void RestoreFullHealth()
		{
			// At full health no heal happens, so no onHeal event or PlayerHealed call is made.
			if (currentLife < maxLife)
			{
				HealFully();
			}
		}

		/// <summary>
		/// This only records the amount, capped so that life cannot pass the maximum. For example,
		/// life 80 of 200 with 3 orbs at 0.1 gives 80 + 60 = 140, a heal of 60. Life 180 gives 240,
		/// capped at 200, a heal of 20.
		/// </summary>
		public static void CalculateHealthOrbHeal(int amountOfOrbs, float healPercentagePerOrb)
		{
			var oldHealth = currentLife;
			var tempNewHealth = currentLife + maxLife*healPercentagePerOrb*amountOfOrbs;
			var healing = Mathf.Min(tempNewHealth, maxLife);
			_currentHealthOrbHeal = healing - oldHealth;
		}

		/// <summary>
		/// A call within 0.5 seconds of the last pickup returns early and keeps the pending amount.
		/// Otherwise the rounded amount is applied and cleared, and the gate closes even when
		/// nothing was healed.
		/// </summary>
		public static void HealthOrbHeal()
		{
			if (!_pickupAllowed)
			{
				return;
			}
			
			const float HEALTH_TIMER_RESET_TIME = 0.5f;

			Timer.ExecuteWithDelay(HEALTH_TIMER_RESET_TIME, () => _pickupAllowed = true);

			_pickupAllowed = false;
			
			int amountHealed = Mathf.RoundToInt(_currentHealthOrbHeal);
			currentLife = Mathf.Min(currentLife + amountHealed, maxLife);
			_currentHealthOrbHeal = 0f;
			// A rounded heal of zero or less raises no statistic and no onHeal event.
			if (amountHealed <= 0) 
				return;

			StatisticsDataPoints.Statistics.RelicQuestEvent_Live.HealthFromDestructibles += amountHealed;
			onHeal.SafeInvoke(amountHealed, null);
		}

		public static void HealFully()
		{
			// The amount is measured before life is raised, so subscribers get the actual gain.
			// For example, 143.6 of 200 gives 56.
			int amountHealed = (maxLife - currentLife).RoundToInt();
			currentLife = maxLife;
			if (onHeal != null)
			{
				onHeal.SafeInvoke(amountHealed, GameInterface.PlayerHealed);
			}
			else
			{
				GameInterface.PlayerHealed();
			}
		}

		#endregion Death

		#region Models & Animations

		/// <summary>
		/// The hero prefab is created on first access. In play mode it survives scene loads, so all
		/// zones share one model.
		/// </summary>
		public static GameObject ingameModel
		{
			get
			{
				if (_ingameModel == null && _ingameModel == null)
				{
					_ingameModel = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Hero" + HeroVersion)) as GameObject;
					_ingameModel.name = "Hero";
					if (Application.isPlaying)
					{
						UnityEngine.Object.DontDestroyOnLoad(_ingameModel);
					}
				}
				return _ingameModel;
			}
		}

		/// <summary>
		/// Unlike ingameModel, this check never creates the model.
		/// </summary>
		public static bool isGameObjectLoaded
		{
			get
			{
				return _ingameModel != null;
			}
		}

		private static GameObject _ingameModel;

		/// <summary>
		/// The first Animation found under the hero model is cached on first access.
		/// </summary>
		public static Animation animation
		{
			get
			{
				if (_animation == null)
				{
					_animation = ingameModel.GetComponentInChildren<Animation>();
				}
				return _animation;
			}
		}

		private static Animation _animation;

		public static HeroGearIngameController ingameController
		{
			get
			{ 
				if (_ingameCtrl == null)
				{
					_ingameCtrl = ingameModel.GetComponent<HeroGearIngameController>();
				}
				return _ingameCtrl;
			}
		}

		private static HeroGearIngameController _ingameCtrl;

		public static GameObject uiModel { get; private set; }

		/// <summary>
		/// The UI model faces the camera, turned 180 degrees, and sits 10000 units below its parent
		/// so it is out of view until a screen moves it.
		/// </summary>
		public static void ResetUiModel()
		{
			uiModel.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
			uiModel.transform.localPosition = new Vector3(0f, -10000f, 0f);
		}

		#endregion Models & Animations

		#region Position & Rotation

		/// <summary>
		/// The hero is moved through the movement singleton. The orbit camera's yaw becomes the
		/// target's yaw plus cameraAngle, while its GetY value is kept.
		/// </summary>
		public static void Teleport(Vector3 destination, Quaternion rotation, float cameraAngle = 0)
		{
			LiMov2.GetInstance().SetPositionRotation(destination, rotation);

			var mouseOrbit = GameCamera.gameObject.GetComponent<MouseOrbit>();
			mouseOrbit.SetTargetRotation(mouseOrbit.GetY(), rotation.eulerAngles.y + cameraAngle);

			if (spawnWaypointFxOnTeleport)
			{
				spawnWaypointFxOnTeleport = false;
				for (int i = 0; i < WayPointData.waypoints.Count; i++)
				{
					// A squared distance under 2 means the waypoint lies within about 1.41 units
					// of the destination. Only the first such waypoint plays the effect.
					if ((WayPointData.waypoints[i].position - destination).sqrMagnitude < 2)
					{
						WayPointData.waypoints[i].wayPointController.RemovePoofFx();
						WayPointData.waypoints[i].wayPointController.TriggerTeleportEffect(false);
						break;
					}
				}
			}

			OnTravel.SafeInvoke();
		}

		public static void Teleport(Vector3 destination, float cameraAngle = 0)
		{
			// This keeps the hero's current facing and changes only its position.
			Teleport(destination, ingameModel.transform.rotation, cameraAngle);
		}

		public static void TeleportToNPC()
		{
			Vector3 lookAtPosition = NPCData.npcPosition;
			// The look target is lowered or raised to the spawn height, so the rotation faces the
			// NPC horizontally with no pitch.
			lookAtPosition.y = NPCData.npcPlayerSpawnPosition.y;
			Teleport(NPCData.npcPlayerSpawnPosition, Quaternion.LookRotation(lookAtPosition - NPCData.npcPlayerSpawnPosition));
		}

		/// <summary>
		/// The search first looks for a discovered waypoint in the current region and then in any
		/// region. When both fail it uses respawn placement and returns false.
		/// </summary>
		public static bool TeleportToNearestRegionWaypoint()
		{
			WayPoint wp = GetNearestWaypoint(GetCurrentLocation().regionId);
			if (wp == null)
			{
				return TeleportToNearestWaypoint();
			}

			spawnWaypointFxOnTeleport = true;
			Teleport(wp.position, ToUprightRotation(wp.rotation));
			return true;
		}

		public static bool TeleportToNearestWaypoint()
		{
			WayPoint wp = GetNearestWaypoint();
			if (wp != null)
			{
				spawnWaypointFxOnTeleport = true;
				Teleport(wp.position, ToUprightRotation(wp.rotation));
				return true;
			}

			// With no waypoint available, placement switches to the respawn point. The mode stays
			// RESPAWN_POSITION for later placements.
			levelStartPlacement = LevelStartPlacement.RESPAWN_POSITION;
			SetPlayerPosition();
			return false;
		}

		public static void OnLoadLevelPlaceHero()
		{
			SetPlayerPosition();
		}

		/// <summary>
		/// This moves the hero according to levelStartPlacement. Afterwards it records the
		/// resulting position as the movement controller's safe position and fires OnTravel. The
		/// cases that go through Teleport raise OnTravel twice.
		/// </summary>
		public static void SetPlayerPosition()
		{
			switch (levelStartPlacement)
			{
				case LevelStartPlacement.AUTO:
					var startPoints = PlayerStartPoint.GetStartPointsOfType
						(
							PlayerStartPoint.PointType.DEFAULT_ZONE_CONNECTOR,
							PlayerStartPoint.PointType.NPC_CAMP,
							PlayerStartPoint.PointType.WAYPOINT
						);
					// With no matching start point the hero stays where it is and the respawn
					// point is left unchanged.
					if (startPoints != null && startPoints.Count > 0)
					{
						LiMov2.GetInstance().SetPositionRotation
							(
								startPoints[0].transform.position,
								startPoints[0].transform.rotation
							);
						respawnPosition = ingameModel.transform.position;
						respawnRotation = ToUprightRotation(ingameModel.transform.rotation);
					}
					break;
				case LevelStartPlacement.RESPAWN_POSITION:
					LiMov2.GetInstance().SetPositionRotation(respawnPosition, respawnRotation);
					break;
				case LevelStartPlacement.NEAREST_WAYPOINT:
					if (!TeleportToNearestWaypoint())
					{
						// The fallback tries start points tied to previousLevel, then those of
						// OuterSanctum, and uses the first one found.
						var points = PlayerStartPoint.GetStartPointsForZone(previousLevel);
						if (points == null || points.Count == 0)
						{
							points = PlayerStartPoint.GetStartPointsForZone(Zone.ZoneId.OuterSanctum);
						}
						if (points != null && points.Count > 0)
						{
							LiMov2.GetInstance().SetPositionRotation(points[0].transform.position, points[0].transform.rotation);
							respawnPosition = ingameModel.transform.position;
							respawnRotation = ToUprightRotation(ingameModel.transform.rotation);
						}
					}

					break;
				case LevelStartPlacement.NPC_CAMP:
					TeleportToNPC();
					break;
				case LevelStartPlacement.DEFAULT_ZONE_CONNECTOR:
					if (!PlayerStartPoint.MovePlayerToRndPointOfZone(previousLevel))
					{
						PlayerStartPoint.MovePlayerToRndPointOfType(PlayerStartPoint.PointType.DEFAULT_ZONE_CONNECTOR);
					}
					break;
				case LevelStartPlacement.SECONDARY_ZONE_CONNECTOR:
					if (!PlayerStartPoint.MovePlayerToRndPointOfZone(previousLevel))
					{
						PlayerStartPoint.MovePlayerToRndPointOfType(PlayerStartPoint.PointType.SECONDARY_ZONE_CONNECTOR);
					}
					break;
				case LevelStartPlacement.TERTIARY_ZONE_CONNECTOR:
					if (!PlayerStartPoint.MovePlayerToRndPointOfZone(previousLevel))
					{
						PlayerStartPoint.MovePlayerToRndPointOfType(PlayerStartPoint.PointType.TERTIARY_ZONE_CONNECTOR);
					}
					break;
				case LevelStartPlacement.FOURTH_ZONE_CONNECTOR:
					if (!PlayerStartPoint.MovePlayerToRndPointOfZone(previousLevel))
					{
						PlayerStartPoint.MovePlayerToRndPointOfType(PlayerStartPoint.PointType.FOURTH_ZONE_CONNECTOR);
					}
					break;
				case LevelStartPlacement.FIFTH_ZONE_CONNECTOR:
					PlayerStartPoint.MovePlayerToRndPointOfType(PlayerStartPoint.PointType.FIFTH_ZONE_CONNECTOR);
					break;
				case LevelStartPlacement.SIXPACK_ZONE_CONNECTOR:
					PlayerStartPoint.MovePlayerToRndPointOfType(PlayerStartPoint.PointType.SIXPACK_ZONE_CONNECTOR);
					break;
				case LevelStartPlacement.MANUAL_POSITION:
					Teleport(manualSpawnPosition, manualSpawnRotation, manualSpawnCameraAngle);
					break;
			}

			if (LiMov2.GetInstance() != null)
			{
				LiMov2.GetInstance().safePosition = LiMov2.GetInstance().transform.position;
			}
			OnTravel.SafeInvoke();
		}

		/// <summary>
		/// Return the position that the Hero should be placed in (when in new zone).
		/// </summary>
		/// <param name="position"></param>
		public static void GetPlayerSpawnPosition(out Vector3 position)
		{
			// The rotation is computed but thrown away, so only the position reaches the caller.
			Quaternion rotation = Quaternion.identity;
			GetPlayerSpawnPosition(out position, out rotation);
		}

		/// <summary>
		/// Return the position and rotation that the Hero should be placed in (when in new zone).
		/// </summary>
		/// <param name="position"></param>
		public static void GetPlayerSpawnPosition(out Vector3 position, out Quaternion rotation)
		{
			position = Vector3.zero;
			rotation = Quaternion.identity;

			switch (levelStartPlacement)
			{
				case LevelStartPlacement.AUTO:
					var startPoints = PlayerStartPoint.GetStartPointsOfType
						(
							PlayerStartPoint.PointType.DEFAULT_ZONE_CONNECTOR,
							PlayerStartPoint.PointType.NPC_CAMP,
							PlayerStartPoint.PointType.WAYPOINT
						);
					if (startPoints != null && startPoints.Count > 0)
					{
						position = startPoints[0].transform.position;
						rotation = startPoints[0].transform.rotation;					
					}
					break;
				case LevelStartPlacement.RESPAWN_POSITION:
					position = respawnPosition;
					rotation = respawnRotation;
					break;
				case LevelStartPlacement.NEAREST_WAYPOINT:
					if (GetNearestWaypoint() != null)					
						position = GetNearestWaypoint().position;
					else
					{
						var points = PlayerStartPoint.GetStartPointsForZone(previousLevel);
						if (points == null || points.Count == 0)					
							points = PlayerStartPoint.GetStartPointsForZone(Zone.ZoneId.OuterSanctum);
											
						if (points != null && points.Count > 0)
							position = points[0].transform.position;
					}
					break;
				case LevelStartPlacement.NPC_CAMP:
					Vector3 lookAtPosition = NPCData.npcPosition;
					lookAtPosition.y = NPCData.npcPlayerSpawnPosition.y;
					position = NPCData.npcPlayerSpawnPosition;
					rotation = Quaternion.LookRotation(lookAtPosition - NPCData.npcPlayerSpawnPosition);
					break;
				case LevelStartPlacement.DEFAULT_ZONE_CONNECTOR:
					if (!PlayerStartPoint.SetPositionRotationToRndPointOfZone(out position, out rotation, previousLevel))					
						PlayerStartPoint.SetPositionRotationToRndPointOfType(out position, out rotation, PlayerStartPoint.PointType.DEFAULT_ZONE_CONNECTOR);
					break;
				case LevelStartPlacement.SECONDARY_ZONE_CONNECTOR:
					if (!PlayerStartPoint.SetPositionRotationToRndPointOfZone(out position, out rotation, previousLevel))					
						PlayerStartPoint.SetPositionRotationToRndPointOfType(out position, out rotation, PlayerStartPoint.PointType.SECONDARY_ZONE_CONNECTOR);
					break;
				case LevelStartPlacement.TERTIARY_ZONE_CONNECTOR:
					if (!PlayerStartPoint.SetPositionRotationToRndPointOfZone(out position, out rotation, previousLevel))					
						PlayerStartPoint.SetPositionRotationToRndPointOfType(out position, out rotation, PlayerStartPoint.PointType.TERTIARY_ZONE_CONNECTOR);
					break;
				case LevelStartPlacement.FOURTH_ZONE_CONNECTOR:
					if (!PlayerStartPoint.SetPositionRotationToRndPointOfZone(out position, out rotation, previousLevel))					
						PlayerStartPoint.SetPositionRotationToRndPointOfType(out position, out rotation, PlayerStartPoint.PointType.FOURTH_ZONE_CONNECTOR);
					break;
				case LevelStartPlacement.MANUAL_POSITION:
					position = manualSpawnPosition;
					rotation = respawnRotation;
					break;
			}
		}

		/// <summary>
		/// Returns the nearest waypoint in the current zone, which Hero has available.
		/// </summary>
		private static WayPoint GetNearestWaypoint(Zone.RegionId regionId = Zone.RegionId.Anywhere)
		{
			if (WayPointData.waypoints.Count < 1)
			{
				Log.Error("Cannot determine the nearest waypoint to Hero because no waypoint is loaded.");
				return null;                
			}
			
			// The filters and the sort work on this copy, so WayPointData.waypoints itself keeps
			// its contents and order.
			List<WayPoint> waypoints = new List<WayPoint>(WayPointData.waypoints);
			WayPointData.RemoveUndiscovered(waypoints);
			if (regionId != Zone.RegionId.Anywhere)
			{
				WayPointData.FilterForRegion(waypoints, regionId);
			}
			WayPointData.SortByDistance(waypoints, ingameModel.transform.position);
			
			if (waypoints.Count > 0)
			{
				return waypoints[0];
			}
			return null;
		}

		#endregion Position & Rotation

		#region Items

		public static SwordItem sword { get; private set; }

		public static ArmorItem armor { get; private set; }

		public static HelmetItem helmet { get; private set; }

		/// <summary>
		/// A delivery goes through only with a carried relic whose skeleton id matches and whose
		/// piece is not yet attached. Each failed check just logs an error.
		/// </summary>
		public static void DeliverRelic(string skeletonId)
		{
			if (inventory.relic != null)
			{
				if (skeletonId == inventory.relic.skeletonId)
				{
					var guardianData = GuardianData.datasource.Find(inventory.relic.skeletonId);
					if (!guardianData.skeletonPieces.Contains(inventory.relic.piece))
					{
                       
						// The piece is added at once, but the quest events wait until the cutscene
						// fade. At that point inventory.relic is read again.
						guardianData.skeletonPieces.Add(inventory.relic.piece);
						GameCutscenes.FadeBeforeCutscene( () =>
						{
							// A seventh piece completes the guardian, and its completion event is
							// fired before the relic delivery event.
							if (guardianData.skeletonPieces.Count == 7)
							{
								QuestManager.FireQuestEvent(new GuardianQuestEventArgs(GuardianQuestEventArgs.GuardianQuestEventAction.Complete, guardianData.id));
							}							
							QuestManager.FireQuestEvent(new RelicQuestEventArgs(inventory.relic, RelicQuestEventArgs.RelicQuestEventAction.Deliver));

							// Initialize subscribes RestoreFullHealth here, so each delivery also
							// fully heals the hero.
							OnRelicDelivered.SafeInvoke(inventory.relic);
						}
						, true
						);
					}
					else
					{
						Log.Error("Tried to add " + inventory.relic.piece + " twice");
					}
				}
				else
				{
					Log.Error("Delivered to wrong Throne. Expected {0}, found {1}"
						.Populate(inventory.relic.skeletonId, skeletonId));
				}
			}
			else
			{
				Log.Error("No relic to deliver");
			}
		}

		#endregion Items
	}
}
