/*
 * Models a playable zone as an Area that owns its regions and seven spawn managers, and drives
 * their lifecycle. EnterArea marks the zone active, loads its region map and builds the visuals;
 * LeaveArea tears them down and adds the time spent to per-zone statistics. EnterDungeon and
 * ExitDungeon swap the zone's visuals for a dungeon's while the zone stays active, sharing
 * currentDungeon and the exitedDungeon fields. StartZoneSpawning and StopZoneSpawning run apart
 * from the visuals. Static lookups map ZoneId and RegionId to names, sprites, colours, textures
 * and feature ids.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Seltalio.data.StatisticsDataPoints;
using Seltalio.data.strings;
using DorteVan;
using Seltalio.Common.Extensions;
using UnityEngine;
using Seltalio.data;

namespace Seltalio.data
{
	[Serializable]
	public class Zone : Area
	{
		public const string DEFAULT_ZONE_DISPLAY_NAME = "";
		public const string DEFAULT_REGION_DISPLAY_NAME = "";

		/// <summary>
		/// Regions of this zone; GetRegionByID, both Find methods, GetDifficultyForTribe and
		/// StartZoneVisuals all read this list.
		/// </summary>
		public List<Region> regions = new List<Region>();

		public readonly ZoneSystem.Spawn.EnemySpawnManager enemySpawnManager;
		public readonly ZoneSystem.Spawn.ChestSpawnManager chestSpawnManager;
		public readonly ZoneSystem.Spawn.DungeonSpawnManager dungeonSpawnManager;
		public readonly ZoneSystem.Spawn.DestructibleSpawnManager destructibleSpawnManager;
		public readonly ZoneSystem.Spawn.CorpseSpawnManager corpseSpawnManager;
		public readonly ZoneSystem.Spawn.HealerSpawnManager healerSpawnManager;
		public readonly ZoneSystem.Spawn.RiftSpawnManager riftSpawnManager;
		/// <summary>
		/// True from a successful EnterArea until LeaveArea; visuals can only be started or
		/// destroyed while it is set.
		/// </summary>
		private bool _inZone;
		/// <summary>
		/// Tracks whether spawn visuals exist, so StartZoneVisuals and DestroyZoneVisuals each act
		/// once in turn; EnterDungeon clears it while _inZone stays true.
		/// </summary>
		private bool _zoneVisualsStarted;
		public readonly Zone.ZoneId zoneId;
		public ZoneMapData zoneMap;
		public RegionMapData regionMap;
		public Region currentRegion;
		/// <summary>
		/// Cache built lazily by GetDifficultyForTribe; null until its first call.
		/// </summary>
		private Dictionary<EnemyData.Tribe, EnemyData.Difficulty> _tribeDifficulty;

		public Dungeon currentDungeon { get; set; }
		/// <summary>
		/// Set by ExitDungeon and consumed and reset by StartZoneVisuals; exitedDungeonId is
		/// written by EnterDungeon.
		/// </summary>
		public bool exitedDungeon;
		public string exitedDungeonId = string.Empty;

		/// <summary>
		/// For the name "defaultZone" no managers are built and all seven fields stay null, so
		/// spawning and visual methods must not run on it; EnterArea and LeaveArea return early for
		/// that name. The managers get this zone as their area only after they are constructed.
		/// </summary>
		public Zone(Zone.ZoneId id, string areaName) : base(areaName)
		{
			zoneId = id;

			if (areaName != "defaultZone")
			{
				enemySpawnManager = CreateEnemySpawnManager(areaName);
				chestSpawnManager = new ZoneSystem.Spawn.ChestSpawnManager(areaName, id);
				dungeonSpawnManager = new ZoneSystem.Spawn.DungeonSpawnManager(areaName, id);
				destructibleSpawnManager = new ZoneSystem.Spawn.DestructibleSpawnManager(areaName, id);
				corpseSpawnManager = new ZoneSystem.Spawn.CorpseSpawnManager(areaName, id);
				healerSpawnManager = new ZoneSystem.Spawn.HealerSpawnManager(areaName, id);
				riftSpawnManager = new ZoneSystem.Spawn.RiftSpawnManager(areaName, id);

				enemySpawnManager.area = this;
				chestSpawnManager.area = this;
				destructibleSpawnManager.area = this;
				corpseSpawnManager.area = this;
				healerSpawnManager.area = this;
				riftSpawnManager.area = this;
			}
		}

		public override string ToString()
		{
			return this.displayName;
		}

		#region Area

		/// <summary>
		/// Gathers enemy and rift spawn points into one list and hands it to the base check, so a
		/// position is judged against both kinds of existing point.
		/// </summary>
		public override bool IsSpawnPositionClear(ZoneSystem.Spawn.SpawnPoint spawnPoint, List<ZoneSystem.Spawn.SpawnPoint> areSpawnPoints = null)
		{
			List<ZoneSystem.Spawn.SpawnPoint> areaSpawnPoints = new List<ZoneSystem.Spawn.SpawnPoint>();
			foreach (ZoneSystem.Spawn.EnemySpawnPoint point in enemySpawnManager.GetSpawnPoints())
			{
				areaSpawnPoints.Add(point);
			}
			foreach (RiftSpawnPoint point in riftSpawnManager.GetSpawnPoints())
			{
				areaSpawnPoints.Add(point);
			}

			return base.IsSpawnPositionClear(spawnPoint, areaSpawnPoints);
		}

		/// <summary>
		/// Adds points only from managers whose types appear in spawnManagerType, and a null list
		/// sends an empty list to the base. Types are compared exactly, so DailyEnemySpawnManager
		/// or a type with no branch here adds nothing.
		/// </summary>
		public override void ClearRangeForSpawn(ZoneSystem.Spawn.SpawnPoint spawnPoint, List<ZoneSystem.Spawn.SpawnPoint> areaSpawnPoints = null, List<Type> spawnManagerType = null)
		{
			List<ZoneSystem.Spawn.SpawnPoint> spawnPoints = new List<ZoneSystem.Spawn.SpawnPoint>();
			if (spawnManagerType != null)
			{
				foreach (Type spawnManager in spawnManagerType)
				{
					if (spawnManager == typeof(ZoneSystem.Spawn.EnemySpawnManager))
					{
						spawnPoints.AddRange(enemySpawnManager.GetSpawnPoints().Cast<ZoneSystem.Spawn.SpawnPoint>());
					}

					if (spawnManager == typeof(ZoneSystem.Spawn.ChestSpawnManager))
					{
						spawnPoints.AddRange(chestSpawnManager.GetSpawnPoints().Cast<ZoneSystem.Spawn.SpawnPoint>());
					}

					if (spawnManager == typeof(ZoneSystem.Spawn.DestructibleSpawnManager))
					{
						spawnPoints.AddRange(destructibleSpawnManager.GetSpawnPoints().Cast<ZoneSystem.Spawn.SpawnPoint>());
					}

					if (spawnManager == typeof(ZoneSystem.Spawn.CorpseSpawnManager))
					{
						spawnPoints.AddRange(corpseSpawnManager.GetSpawnPoints().Cast<ZoneSystem.Spawn.SpawnPoint>());
					}

					if (spawnManager == typeof(ZoneSystem.Spawn.RiftSpawnManager))
					{
						spawnPoints.AddRange(riftSpawnManager.GetSpawnPoints().Cast<ZoneSystem.Spawn.SpawnPoint>());
					}
				}
			}

			base.ClearRangeForSpawn(spawnPoint, spawnPoints, spawnManagerType);
		}

		/// <summary>
		/// Reads zoneId, so the constructor must assign it first. OuterSanctum gets a
		/// DailyEnemySpawnManager and every other zone gets the plain manager.
		/// </summary>
		private ZoneSystem.Spawn.EnemySpawnManager CreateEnemySpawnManager( string argAreaName )
		{
			switch (zoneId)
			{
			case ZoneId.OuterSanctum :
				return (new ZoneSystem.Spawn.DailyEnemySpawnManager(argAreaName, zoneId));
			default:
				return (new ZoneSystem.Spawn.EnemySpawnManager(argAreaName, zoneId));
			}
		}

		#endregion // Area

		public enum AreaType
		{
			Anywhere,
			Zone,
			Dungeon
		}

		private enum IconType
		{
			Normal,
			Banner
		}

		/// <summary>
		/// Members take implicit values from zero in order, so inserting one shifts the value of
		/// every later member; the same holds for RegionId.
		/// </summary>
		public enum ZoneId
		{
			None,
			Anywhere,
			Mountain1,
			Swamp1,
			Forest1,
			InnerSanctum,
			OuterSanctum
		}

		public enum RegionId
		{
			None,
			Anywhere,
			Mountain1Stonegate,
			Mountain1GreyTarn,
			Mountain1TheGorge,
			Swamp1LostShrine,
			Swamp1Dreadwater,
			Swamp1Bloodmire,
			Forest1HighDam,
			Forest1Overlook,
			Forest1Redgrove,
			InnerSanctumRoom1,
			InnerSanctumRoom2,
			InnerSanctumRoom3,
			OuterSanctumOutskirts,
			OuterSanctumTowerYard,
			OuterSanctumTheFall
		}

		public override void EnterArea()
		{
			// Taken before the guards, so it updates for the default zone too. A repeated call
			// while active also restarts the span that LeaveArea measures.
			enterZoneTimeStamp = Hero.playerProfile.playedTime;
			if (areaName == "defaultZone")
			{
				return;
			}

			if (!_inZone)
			{
				_inZone = true;

				// Reset so that no region from an earlier visit carries over.
				currentRegion = null;
				GameController.world.regionTracker.LoadRegionMap(regionMap);

				// mapFeature throws ArgumentOutOfRangeException for None or Anywhere, so only the
				// five mapped zones get past this point.
				FeatureUnlockSystem.UnlockFeature(mapFeature, true);

				SpawnLog.AddEntry("--- Entered " + displayName + " ---");
				// Runs after _inZone is set because StartZoneVisuals refuses to run otherwise.
				StartZoneVisuals();
			}
		}

		public override void LeaveArea()
		{
			if (areaName == "defaultZone")
			{
				return;
			}

			// Leaving without a matching EnterArea logs an error and records no time.
			if (!_inZone)
			{
				Log.Error("Cannot leave zone " + areaName + ". Call EnterArea first.");
				return;
			}

			// Must come before _inZone is cleared, since DestroyZoneVisuals refuses to run when
			// the flag is false.
			DestroyZoneVisuals();
			_inZone = false;
			// Entered at played time 100 and leaving at 160 gives 60, which is added to the zone's
			// statistic below.
			float timeSpent = Hero.playerProfile.playedTime - enterZoneTimeStamp;
			// None and Anywhere fall to the default case and record nothing.
			switch (zoneId)
			{
				case ZoneId.Mountain1 :
				Statistics.TimeSpentInZoneEvent.stat_mountain += timeSpent;
				break;
				case ZoneId.Swamp1 :
				Statistics.TimeSpentInZoneEvent.stat_swamp += timeSpent;
				break;
				case ZoneId.Forest1 :
				Statistics.TimeSpentInZoneEvent.stat_forest += timeSpent;
				break;
				case ZoneId.InnerSanctum :
				Statistics.TimeSpentInZoneEvent.stat_innerSanctum += timeSpent;
				break;
				case ZoneId.OuterSanctum :
				Statistics.TimeSpentInZoneEvent.stat_outerSanctum += timeSpent;
				break;
				default:
				break;
			}
			GameController.world.regionTracker.UnloadRegionMap();
		}

		public bool isActive
		{
			get
			{
				return _inZone;
			}
		}

		/// <summary>
		/// Needs the managers built by the constructor. Each call adds UpdateEnemyLevels to
		/// onLevelChange again, so calling it twice adds the handler twice and each
		/// StopZoneSpawning removes only one copy.
		/// </summary>
		public void StartZoneSpawning()
		{
			enemySpawnManager.StartSpawning();
			chestSpawnManager.StartSpawning();
			destructibleSpawnManager.StartSpawning();
			corpseSpawnManager.StartSpawning();
			healerSpawnManager.StartSpawning();
			riftSpawnManager.StartSpawning();
			dungeonSpawnManager.StartSpawning();

			GameController.world.onLevelChange += enemySpawnManager.UpdateEnemyLevels;
		}

		public void StopZoneSpawning()
		{
			// Unsubscribed before the managers stop, so no level change reaches the enemy manager
			// during shutdown.
			GameController.world.onLevelChange -= enemySpawnManager.UpdateEnemyLevels;

			enemySpawnManager.StopSpawning();
			chestSpawnManager.StopSpawning();
			destructibleSpawnManager.StopSpawning();
			corpseSpawnManager.StopSpawning();
			healerSpawnManager.StopSpawning();
			riftSpawnManager.StopSpawning();
			dungeonSpawnManager.StopSpawning();
		}

		/// <summary>
		/// Needs _inZone set and visuals not yet started, otherwise it logs and returns. Region
		/// tracking and waypoints load before the managers build their visuals, then onActivateZone
		/// fires, then every region is entered.
		/// </summary>
		private void StartZoneVisuals()
		{
			if (!_inZone)
			{
				Log.Error("Cannot start " + areaName + " visuals . Call EnterArea first.");
				return;
			}
			if (_zoneVisualsStarted)
			{
				Log.Error("Cannot start " + areaName + " visuals. Zone is already visualized.");
				return;
			}
			_zoneVisualsStarted = true;

			GameController.world.regionTracker.BeginTracking();
			WayPointData.LoadWayPoints(areaName);
			NPCData.LoadNpc(zoneId);

			// This branch runs only after ExitDungeon. It passes the id stored by EnterDungeon to
			// the dungeon manager before visuals are built, then clears the dungeon state so the
			// branch runs once per exit.
			if (exitedDungeon)
			{
				dungeonSpawnManager.SetExcludedDungeonEntranceId(exitedDungeonId);
				currentDungeon = null;
				exitedDungeon = false;
				GameController.gameStateManager.TryExplore(false);
			}

			enemySpawnManager.CreateVisuals();
			chestSpawnManager.CreateVisuals();
			destructibleSpawnManager.CreateVisuals();
			corpseSpawnManager.CreateVisuals();
			healerSpawnManager.CreateVisuals();
			riftSpawnManager.CreateVisuals();
			dungeonSpawnManager.CreateVisuals();


			// Raised after every manager has built its visuals and before the regions are entered.
			GameController.world.onActivateZone.SafeInvoke();

			foreach (Region region in regions)
			{
				region.EnterArea();
			}
			// Only a main quest that exists and is incomplete has its current objective's targets
			// made available.
			if (Hero.questManager.HasMainQuest() && !Hero.questManager.mainQuest.isComplete)
			{
				Hero.questManager.mainQuest.currentObjective.MakeObjectiveTargetsAvailable();
			}
		}

		/// <summary>
		/// Needs _inZone set and visuals started, otherwise it logs and returns. It undoes
		/// StartZoneVisuals: it destroys the manager visuals, clears waypoints, stops region
		/// tracking and raises onStopZone.
		/// </summary>
		private void DestroyZoneVisuals()
		{
			if (!_inZone)
			{
				Log.Error("Cannot destroy " + areaName + " visuals. Call EnterArea first and call LeaveArea after StopZone.");
				return;
			}
			if (!_zoneVisualsStarted)
			{
				Log.Error("Cannot stop zone " + areaName + ". Zone is not started.");
				return;
			}
			_zoneVisualsStarted = false;

			enemySpawnManager.DestroyVisuals();
			chestSpawnManager.DestroyVisuals();
			destructibleSpawnManager.DestroyVisuals();
			corpseSpawnManager.DestroyVisuals();
			healerSpawnManager.DestroyVisuals();
			riftSpawnManager.DestroyVisuals();
			dungeonSpawnManager.DestroyVisuals();

			WayPointData.CleanWayPoints();

			GameController.world.regionTracker.StopTracking();

			GameController.world.onStopZone.SafeInvoke();
		}

		public override string displayName
		{
			get
			{
				return GetZoneDisplayName(zoneId);
			}
		}

		/// <summary>
		/// Forest1, Mountain1, Swamp1 and both sanctums use localised strings, Anywhere uses a
		/// literal, and None gives an empty string.
		/// </summary>
		public static string GetZoneDisplayName(ZoneId zoneId)
		{
			switch (zoneId)
			{
			case ZoneId.Forest1 :
				return Strings.World.ZONE_NAME_FOREST;
			case ZoneId.Mountain1 :
				return Strings.World.ZONE_NAME_MOUNTAIN;
			case ZoneId.Swamp1 :
				return Strings.World.ZONE_NAME_SWAMP;
			case ZoneId.InnerSanctum :
				return Strings.World.ZONE_NAME_INNERSANCTUM;
			case ZoneId.OuterSanctum :
				return Strings.World.ZONE_NAME_OUTERSANCTUM;
			case ZoneId.Anywhere :
				return "Anywhere";
			default:
				return string.Empty;
			}
		}

		/// <summary>
		/// Unlike the display name, Anywhere has no internal name and gives an empty string.
		/// </summary>
		public static string GetZoneInternalName(ZoneId zoneId)
		{
			switch (zoneId)
			{
			case ZoneId.Forest1 :
				return "ForestZone01";
			case ZoneId.Mountain1 :
				return "MountainZone01";
			case ZoneId.Swamp1 :
				return "SwampZone01";
			case ZoneId.InnerSanctum :
				return "InnerSanctum";
			case ZoneId.OuterSanctum :
				return "OuterSanctum";
			default:
				return string.Empty;
			}
		}

		/// <summary>
		/// The three InnerSanctum rooms use literal names rather than Strings.World entries; None
		/// gives an empty string.
		/// </summary>
		public static string GetRegionDisplayName(RegionId region)
		{
			switch (region)
			{
			case RegionId.Mountain1Stonegate :
				return Strings.World.MountainRegion1_Name;
			case RegionId.Mountain1GreyTarn :
				return Strings.World.MountainRegion2_Name;
			case RegionId.Mountain1TheGorge :
				return Strings.World.MountainRegion3_Name;
			case RegionId.Swamp1LostShrine :
				return Strings.World.SwampRegion1_Name;
			case RegionId.Swamp1Dreadwater :
				return Strings.World.SwampRegion2_Name;
			case RegionId.Swamp1Bloodmire :
				return Strings.World.SwampRegion3_Name;
			case RegionId.Forest1HighDam :
				return Strings.World.ForestRegion1_Name;
			case RegionId.Forest1Overlook :
				return Strings.World.ForestRegion2_Name;
			case RegionId.Forest1Redgrove :
				return Strings.World.ForestRegion3_Name;
			case RegionId.OuterSanctumOutskirts :
				return Strings.World.OuterSanctumRegion1_Name;
			case RegionId.InnerSanctumRoom1 :
				return "Room1";
			case RegionId.InnerSanctumRoom2 :
				return "Room2";
			case RegionId.InnerSanctumRoom3 :
				return "Room3";
			case RegionId.Anywhere :
				return "Anywhere";
			case RegionId.OuterSanctumTowerYard :
				return Strings.World.OuterSanctumRegion2_Name;
			case RegionId.OuterSanctumTheFall :
				return Strings.World.OuterSanctumRegion3_Name;
			default:
				return string.Empty;
			}
		}

		/// <summary>
		/// Returns null rather than an empty list for None and Anywhere, so callers must check for
		/// null. OuterSanctum gets all three types, and Mountain1 and InnerSanctum both get Urn.
		/// </summary>
		public static List<Destructible.DestructibleType> GetDestructibleTypes(ZoneId zoneId)
		{
			List<Destructible.DestructibleType> types = new List<Destructible.DestructibleType>();

			switch (zoneId)
			{
			case ZoneId.Mountain1 :
			case ZoneId.InnerSanctum :
				types.Add(Destructible.DestructibleType.Urn);
				break;
			case ZoneId.Swamp1 :
				types.Add(Destructible.DestructibleType.Crate);
				break;
			case ZoneId.Forest1 :
				types.Add(Destructible.DestructibleType.Barrel);
				break;
			case ZoneId.OuterSanctum :
				types.Add(Destructible.DestructibleType.Barrel);
				types.Add(Destructible.DestructibleType.Crate);
				types.Add(Destructible.DestructibleType.Urn);
				break;
			default :
				return null;
			}
			return types;
		}

		public static Seltalio.UI.SpriteID GetIcon(Zone.ZoneId zoneId)
		{
			return GetIcon(IconType.Normal, zoneId);
		}
		
		public static Seltalio.UI.SpriteID GetBannerIcon(Zone.ZoneId zoneId)
		{
			return GetIcon(IconType.Banner, zoneId);
		}
		
		/// <summary>
		/// Shared by GetIcon and GetBannerIcon; an unmapped zone logs an error and yields
		/// SpriteID.None in either style.
		/// </summary>
		private static Seltalio.UI.SpriteID GetIcon(IconType type, Zone.ZoneId zoneId)
		{
			switch (type)
			{
			case IconType.Normal :
				switch (zoneId)
				{
				case Zone.ZoneId.Forest1 :
					return Seltalio.UI.SpriteID.HighResAtlas_icon_woodfall;
				case Zone.ZoneId.Mountain1 :
					return Seltalio.UI.SpriteID.HighResAtlas_icon_wintersteeth;
				case Zone.ZoneId.Swamp1 :
					return Seltalio.UI.SpriteID.HighResAtlas_icon_mistmere;
				case Zone.ZoneId.InnerSanctum :
					return Seltalio.UI.SpriteID.HighResAtlas_icon_thetower;
				case Zone.ZoneId.OuterSanctum :
					return Seltalio.UI.SpriteID.HighResAtlas_icon_thesanctum;
				default :
					Log.Error("Icon requested for unknown zone type: " + zoneId);
					return Seltalio.UI.SpriteID.None;
				}
			
			case IconType.Banner :
				switch (zoneId)
				{
				case Zone.ZoneId.Forest1 :
					return Seltalio.UI.SpriteID.HighResAtlas_icon_banner_woodfall;
				case Zone.ZoneId.Mountain1 :
					return Seltalio.UI.SpriteID.HighResAtlas_icon_banner_wintersteeth;
				case Zone.ZoneId.Swamp1 :
					return Seltalio.UI.SpriteID.HighResAtlas_icon_banner_mistmere;
				case Zone.ZoneId.InnerSanctum :
					return Seltalio.UI.SpriteID.HighResAtlas_icon_banner_thetower;
				case Zone.ZoneId.OuterSanctum :
					return Seltalio.UI.SpriteID.HighResAtlas_icon_banner_thesanctum;
				default :
					Log.Error("Icon requested for unknown zone type: " + zoneId);
					return Seltalio.UI.SpriteID.None;
				}
			default :
				return Seltalio.UI.SpriteID.None;
			}
		}

		/// <summary>
		/// Swamp1 has no case here, so like None and Anywhere it gets the default sprite.
		/// </summary>
		public static Seltalio.UI.SpriteID GetImage(Zone.ZoneId zoneId)
		{
			switch (zoneId)
			{
			case Zone.ZoneId.Mountain1 :
				return Seltalio.UI.SpriteID.MainQuest_mountain_background;
			case Zone.ZoneId.Forest1 :
				return Seltalio.UI.SpriteID.MainQuest_forest_background;
			case Zone.ZoneId.InnerSanctum :
				return Seltalio.UI.SpriteID.MainQuest_tower_background;
			case Zone.ZoneId.OuterSanctum :
				return Seltalio.UI.SpriteID.MainQuest_sanctum_background;
			default :
				return Seltalio.UI.SpriteID.HighResAtlas_button_shop_locked;
			}
		}

		public Seltalio.UI.SpriteID bannerIcon
		{
			get
			{
				return GetBannerIcon(zoneId);
			}
		}

		public Seltalio.UI.SpriteID icon
		{
			get
			{
				return GetIcon(zoneId);
			}
		}

		public Color mapPoiColor
		{
			get
			{
				return GetMapPoiColor(zoneId);
			}
		}

		/// <summary>
		/// Channels are given on a 0–255 scale and divided by 255; for Mountain1, red is 70/255 ≈
		/// 0.27. Unmapped ids give white.
		/// </summary>
		public static Color GetMapPoiColor(ZoneId zoneId)
		{
			switch (zoneId)
			{
			case ZoneId.Mountain1 :
				return new Color((70f / 255f), (120f / 255f), (190f / 255f));
			
			case ZoneId.Swamp1 :
				return new Color((100f / 255f), (110f / 255f), (35f / 255f));
			
			case ZoneId.Forest1 :
				return new Color((124f / 255f), (172f / 255f), (28f / 255f));
			
			case ZoneId.InnerSanctum :
				return new Color((80f / 255f), (62f / 255f), (146f / 255f));
			
			case ZoneId.OuterSanctum :
				return new Color((204f / 255f), (68f / 255f), (0f / 255f));
			
			default :
				return Color.white;
			}
		}

		public string mapFeature
		{
			get
			{
				return GetMapFeature(zoneId);
			}
		}

		public string loadingTexture
		{
			get
			{
				return GetLoadingTexture(zoneId);
			}
		}

		/// <summary>
		/// Throws ArgumentOutOfRangeException for None and Anywhere, so the loadingTexture property
		/// throws for them as well.
		/// </summary>
		public static string GetLoadingTexture(ZoneId zoneId)
		{
			switch (zoneId)
			{
			case ZoneId.Mountain1 :
				return "loading_mountain";
			
			case ZoneId.Swamp1 :
				return "loading_swamp";
			
			case ZoneId.Forest1 :
				return "loading_forest";
			
			case ZoneId.InnerSanctum :
				return "loading_innersanctum";
			
			case ZoneId.OuterSanctum :
				return "loading_outersanctum";
			
			default :
				throw new ArgumentOutOfRangeException("zoneId");
			}
		}

		/// <summary>
		/// Returns a fixed feature id string for each of the five zones; None and Anywhere throw.
		/// </summary>
		public static string GetZoneFeature(ZoneId zoneId)
		{
			switch (zoneId)
			{
			case ZoneId.Mountain1 :
				// Winter Steeth
				return "10ff37bb-28f8-4c0e-b4ef-4670b12d033e";
			
			case ZoneId.Swamp1 :
				// Mistmere
				return "b0a0d0ee-a240-4f02-9bc8-ee56b72797ff";
			
			case ZoneId.Forest1 :
				// Woodfall
				return "76675328-3cec-4b53-94df-8e53ea7e1145";
			
			case ZoneId.InnerSanctum :
				// The Tower
				return "49921ffa-88ea-45a5-b8e0-80054f568f11";
			
			case ZoneId.OuterSanctum :
				// The Sanctum
				return "0b4d8945-a36c-4d33-8eb1-237fe8e7e62e";
			
			default :
				throw new ArgumentOutOfRangeException("zoneId: " + zoneId);
			}
		}

		/// <summary>
		/// Supplies the mapFeature property, which EnterArea unlocks; unmapped ids throw.
		/// </summary>
		public static string GetMapFeature(ZoneId zoneId)
		{
			switch (zoneId)
			{
			case ZoneId.Mountain1 :
				//Winter Steeth Map
				return "c59fa493-578e-4d64-bb05-cb394e9b0bad";
			
			case ZoneId.Swamp1 :
				//Mistmere Map
				return "465c2594-6b69-4c63-ae08-1869df5284d4";
			
			case ZoneId.Forest1 :
				//Woodfall Map
				return "8abf11c5-ab77-46f9-8a84-0487a9e7add8";
			
			case ZoneId.InnerSanctum :
				//The Tower Map
				return "8a057e5b-9bf2-4a4c-ac3d-0fdbb13db461";
			
			case ZoneId.OuterSanctum :
				//The Sanctum Map
				return "b642b8bd-3734-4143-bb05-f062fcaa5abf";
			
			default :
				throw new ArgumentOutOfRangeException("zoneId: " + zoneId);
			}
		}

		/// <summary>
		/// Linear search that returns the first region with a matching id, or null if none has it.
		/// </summary>
		public Region GetRegionByID(Zone.RegionId regionId)
		{
			foreach (Region region in regions)
			{
				if (region.regionId == regionId)
				{
					return region;
				}
			}
			return null;
		}
		
		/// <summary>
		/// A region matches when its tribe equals the request or is Any, and a request of Any or
		/// None matches every region. With regions of tribes X, Any and Y, asking for X returns the
		/// first two. The local list shadows the field, hence this.regions.
		/// </summary>
		public List<Region> FindRegionsForTribe(EnemyData.Tribe tribe)
        {
            List<Region> regions = new List<Region>();
            for (int i = 0; i < this.regions.Count; i++)
            {
                if(this.regions[i].tribe == tribe || this.regions[i].tribe == EnemyData.Tribe.Any || tribe == EnemyData.Tribe.Any || tribe == EnemyData.Tribe.None)
                {
                    regions.Add(this.regions[i]);
                }
            }
            return regions;
        }

        /// <summary>
        /// Difficulty must match exactly, and each require flag filters only when true. With
        /// requireDungeonEntrance true and requireMission false, a region needs
        /// containsDungeonEntrances but may disallow missions.
        /// </summary>
        public List<Region> FindRegionsForDifficulty(EnemyData.Difficulty difficulty, bool requireDungeonEntrance, bool requireMission )
        {
            List<Region> regions = new List<Region>();
            for (int i = 0; i < this.regions.Count; i++)
            {
                if (this.regions[i].difficulty == difficulty)
                {
                    if (this.regions[i].containsDungeonEntrances || !requireDungeonEntrance )
                    {
                        if (this.regions[i].allowsMissions || !requireMission)
                        {
                            regions.Add(this.regions[i]);
                        }
                    }
                }
            }
            return regions;
        }

		/// <summary>
		/// On the first call it maps each region's tribe to its difficulty, and when two regions
		/// share a tribe the later one wins. The cache is never rebuilt, so regions added
		/// afterwards are not seen. A tribe with no region gives Difficulty.None.
		/// </summary>
		public EnemyData.Difficulty GetDifficultyForTribe(EnemyData.Tribe tribe)
		{
			if (_tribeDifficulty == null)
			{
				_tribeDifficulty = new Dictionary<EnemyData.Tribe, EnemyData.Difficulty>(regions.Count);
				for (int i = 0; i < regions.Count; i++)
				{
					_tribeDifficulty[regions[i].tribe] = regions[i].difficulty;
				}
			}

			if (_tribeDifficulty.ContainsKey(tribe))
			{
				return _tribeDifficulty[tribe];
			}
			return EnemyData.Difficulty.None;
		}

		#region Dungeon
		/// <summary>
		/// Needs currentDungeon set; if its entrance is null, nothing is stored. With an exit
		/// transform the hero respawns there. Otherwise the hero respawns 3 units ahead of the
		/// entrance at the hero's own height: an entrance at (10, 0, 20) facing +z with the hero at
		/// y 1.5 gives (10, 1.5, 23), turned to the entrance's yaw.
		/// </summary>
		public void SavePlayerPlacement()
		{
			if (this.currentDungeon.entrance != null)
			{
				Transform exitTransform = this.currentDungeon.entrance.dungeonEntranceController.exitPosition;
				if (exitTransform == null)
				{
					Transform entranceTransform = this.currentDungeon.entrance.dungeonEntranceGo.transform;
					Vector3 position = new Vector3(entranceTransform.position.x, Hero.ingameModel.transform.position.y, entranceTransform.position.z);
					position += entranceTransform.forward * 3f;
					Vector3 euler = new Vector3(Hero.ingameModel.transform.localEulerAngles.x, entranceTransform.localEulerAngles.y, Hero.ingameModel.transform.localEulerAngles.z);
					Hero.SetNextSpawnPoint(position, Quaternion.Euler(euler), 180f);
				}
				else
				{
					Hero.SetNextSpawnPoint(exitTransform.position, exitTransform.rotation);
				}
			}
		}

		/// <summary>
		/// Expects currentDungeon to be set already. It stores the dungeon id for the exit and
		/// reads the placement before DestroyZoneVisuals tears down the managers' visuals, then
		/// enters the dungeon and raises onEnterDungeon. _inZone stays true throughout.
		/// </summary>
		public void EnterDungeon(DungeonEntrance de = null)
		{
			exitedDungeonId = currentDungeon.dungeonId;
	
			this.SavePlayerPlacement();
			this.DestroyZoneVisuals();
			currentDungeon.EnterArea();
	
			GameController.world.onEnterDungeon.SafeInvoke();
	
			if (GameCamera.instance.GetMouseOrbit() != null)
			{
				GameCamera.instance.GetMouseOrbit().SetTargetX(187f);
			}
		}

		/// <summary>
		/// Raises onLeaveDungeon before the dungeon is left. exitedDungeon is set before
		/// StartZoneVisuals so that its exit branch runs and clears currentDungeon.
		/// </summary>
		public void ExitDungeon()
		{
			GameController.world.onLeaveDungeon.SafeInvoke();
			currentDungeon.LeaveArea();
			exitedDungeon = true;
			Hero.isTravelling = true;
			StartZoneVisuals();
		}
		#endregion
	}
}
