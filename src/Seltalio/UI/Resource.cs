/*
 * Maps resource categories to folders and builds the relative paths that Unity's Resources.Load
 * takes from a category plus a file name, or from the fixed path constants below. The Type enum
 * drives GetFolderForType, and GetResourcePath puts the folder in front of a file name.
 * LoadPrefabForType works out the folder from a component's class instead of an enum value;
 * LoadPrefab, LoadPrefabType and InstantiateObject build on it. A few loaders for languages,
 * sounds, textures and atlas materials use GetResourcePath with a fixed category. The class holds
 * no state, so the members can be called in any order.
 */
namespace Seltalio.UI {
    using data.strings;
    using Seltalio.Common.Extensions;
    using UnityEngine;
    using System;
    using System.Text;

    public static class Resource {
        /// <summary>
        /// Each member matches exactly one case in GetFolderForType. A new member also needs a case
        /// there; without one its folder comes back empty and the path is just the file name.
        /// </summary>
        public enum Type {
            Screen,
            Module,
            Atlas,
            Sound,
            Notification,
            NameTag,
            Popup,
            Poi,
            Effect,
            LootModel,
            GearModel,
            GearTexture,
            Texture,
            Language, 
            Data,
            Shard,
            LoadingTexture
        };



        /// <summary>
        /// Folder prefixes are relative to a Resources folder and end with a slash, so a file name
        /// can be appended directly to them.
        /// </summary>
        private const string SCREEN_RESOURCE_PATH = "ui/screens/";
        private const string MODULE_RESOURCE_PATH = "ui/modules/";
        private const string ATLAS_RESOURCE_PATH = "ui/atlas/";
        private const string SOUND_RESOURCE_PATH = "Sounds/UI/";
        private const string NOTIFICATION_RESORCE_PATH = "ui/notifications/";
        private const string NAMETAG_RESOURCE_PATH = "ui/world/";
        private const string POPUP_RESOURCE_PATH = "ui/popups/";
        private const string POI_RESOURCE_PATH = "ui/map/";
        private const string EFFECTS_RESOURCE_PATH = "ui/effects/";
        private const string LOOT_MODEL_RESOURCE_PATH = "ui/loot/";
        private const string GEAR_MODEL_RESOURCE_PATH = "ui/models/Gear/";
        private const string GEAR_MODEL_TEXTURE_RESOURCE_PATH = "ui/textures/Gear/";
        private const string TEXTURES_RESOURCE_PATH = "ui/textures/";

        /// <summary>
        /// This folder sits inside TEXTURES_RESOURCE_PATH, so a loading texture can be reached both
        /// with Type.LoadingTexture and its bare name, or with Type.Texture and the name prefixed
        /// by "Loading/".
        /// </summary>
        private const string LOADING_TEXTURES_RESOURCE_PATH = "ui/textures/Loading/";

        private const string LANGUAGE_PATH = "text/";

        private const string DATA_PATH = "Data/";

        private const string SHARD_RESURCE_PATH = "ui/prefabs/shards/";

       

        

        /// <summary>
        /// These are complete load paths, used as they are without GetFolderForType.
        /// </summary>
        public const string SCENE_LOADER_PATH = "Data/SceneLoader";

        public const string MOBILE_DEVICE_MANAGER_PATH = "Data/MobileDeviceManager";

        public const string LOAD_GEARDATA_PATH = "Data/GearData";

        public const string LOAD_CHEST_BALANCE_SHEET_DATA_PATH = "Data/ChestBalanceSheetData";

        public const string LOAD_DUNGEON_BALANCE_SHEET_DATA_PATH = "Data/DungeonBalanceSheetData";

        /// <summary>
        /// Only a prefix; it ends with a slash and needs a prefab name appended.
        /// </summary>
        public const string GEAR_PATH_PREFIX = "Art/Gear/Prefabs/";

        public const string UI_PATH = "ui/ui";

        public const string HERO_PREFAB_PATH = "Prefabs/Hero";
        public const string HERO_UI_PREFAB_PATH = "Prefabs/UIHero";
        /// <summary>
        /// Holds the same path as HERO_UI_PREFAB_PATH, so both constants load one asset.
        /// </summary>
        public const string ARMOR_UI_PREFAB_PATH = "Prefabs/UIHero";

        public const string AGGROCIRCLENORMAL_MATERIAL = "Art/Effects/AggroCircles/AggroCircle_Normal_Demons01";


        public const string AGGROCIRCLEBOSS_MATERIAL = "Art/Effects/AggroCircles/AggroCircle_Boss_Demons01";

        public const string SWORD_LIGHTS = "ui/prefabs/SwordLights";
        public const string SWORD_LIGHTS_POPUP = "ui/prefabs/SwordLightsPopup";
        public const string POTION_BOTTLE = "ui/prefabs/PotionBottle";

        /// <summary>
        /// A bare name, not a path: GetResourcePath(SHARD_MODEL, Type.Shard) would give
        /// "ui/prefabs/shards/ShardModel".
        /// </summary>
        public const string SHARD_MODEL = "ShardModel";

        /// <summary>
        /// Full texture paths that sit under TEXTURES_RESOURCE_PATH but are written out in full, so
        /// they are loaded without a category.
        /// </summary>
        public const string DUNGEON_DOOR_OPEN_RUIN = "ui/textures/Dungeon_tiles/Ruin/OpenDoor";
        public const string DUNGEON_DOOR_OPEN_LAVA = "ui/textures/Dungeon_tiles/Lava/OpenDoor";

        public const string DUNGEON_DOOR_CLOSED_RUIN = "ui/textures/Dungeon_tiles/Ruin/ClosedDoor";
        public const string DUNGEON_DOOR_CLOSED_LAVA = "ui/textures/Dungeon_tiles/Lava/ClosedDoor";

        //Modules
        public const string MODULE_PLAYER_SCREEN_SLIDEIN = "PlayerScreenSlideInModule";

        /// <summary>
        /// Module names are bare prefab names for the Module folder; for example,
        /// GetResourcePath(MODULE_SHOPITEM, Type.Module) gives "ui/modules/ShopItemModule".
        /// </summary>
        public const string MODULE_MATERIAL_PROGRESS_LARGE = "MaterialProgressLargeModule";
        public const string MODULE_MATERIAL_PROGRESS_SMALL = "MaterialProgressSmallModule";

        public const string MODULE_QUEST_REWARDS_LARGE = "QuestRewardsLargeModule";

        public const string MODULE_TOPBAR_POPUP = "MaterialBarPopupModule";

        public const string MODULE_SHOPITEM = "ShopItemModule";

        public const string MODULE_QUICKLOOT_XP = "QuickLootXPModule";

        public const string MODULE_QUICKLOOT_HP = "QuickLootHPModule";

        /// <summary>
        /// Full texture paths, one zone map and one region map per zone; the inner sanctum zone map
        /// lies one folder deeper than the rest.
        /// </summary>
        public const string MAPTEX_MOUNTAIN_ZONEMAP = "ui/textures/map_mountainzone";
        public const string MAPTEX_MOUNTAIN_REGIONMAP = "ui/textures/regionmap_mountainzone";
        public const string MAPTEX_SWAMP_ZONEMAP = "ui/textures/map_swampzone";
        public const string MAPTEX_SWAMP_REGIONMAP = "ui/textures/regionmap_swampzone";
        public const string MAPTEX_FOREST_ZONEMAP = "ui/textures/map_forestzone";
        public const string MAPTEX_FOREST_REGIONMAP = "ui/textures/regionmap_forestzone";
        public const string MAPTEX_INNERSANCTUM_ZONEMAP = "ui/textures/TowerMap-Locked/towermap1";
        public const string MAPTEX_INNERSANCTUM_REGIONMAP = "ui/textures/regionmap_tower";
        public const string MAPTEX_OUTERSANCTUM_ZONEMAP = "ui/textures/map_outersanctumZone";
        public const string MAPTEX_OUTERSANCTUM_REGIONMAP = "ui/textures/regionmap_sanctum";

        /// <summary>
        /// Bare names for the Loading folder; for example, GetTexture(LOADTEX_SWAMP,
        /// Type.LoadingTexture) loads "ui/textures/Loading/loading_swamp".
        /// </summary>
        public const string LOADTEX_SPLASH_BG = "loading_splash_bg";
        public const string LOADTEX_MOUNTAIN = "loading_mountain";
        public const string LOADTEX_SWAMP = "loading_swamp";
        public const string LOADTEX_FOREST = "loading_forest";
        public const string LOADTEX_INNERSANCTUM = "loading_innersanctum";
        public const string LOADTEX_OUTERSANCTUM = "loading_outersanctum";
        public const string LOADTEX_DUNGEONLAVA = "loading_lava";
        public const string LOADTEX_DUNGEONRUIN = "loading_ruin";


        //Notifications
        public const string NOTIFICATION_OBJECTIVE = "ObjectiveNotification";
        /// <summary>
        /// Bare prefab names for the Notification folder, suited to the prefabNameOverride argument
        /// of the prefab loaders.
        /// </summary>
        public const string NOTIFICATION_GOLD_TEXT_ICON = "GoldTextIconNotification";
        public const string NOTIFICATION_GEAR = "GearNotification";
        public const string NOTIFICATION_MAINQUEST_COMPLETE = "MainQuestCompleteNotification";
        public const string NOTIFICATION_MISSION_COMPLETE = "MissionCompleteNotification";
        public const string NOTIFICATION_DAILY_CHALLENGE = "DailyChallengeNotification";
        public const string NOTIFICATION_ICON_MAINTITLE_SUBTITLE = "IconMainTitleSubtitleNotification";
        public const string NOTIFICATION_REGION_REMINDER = "GoldTextIconNotification";
       


        //Poi
        public const string POI_SIMPLE = "PoiSimple";
        /// <summary>
        /// Bare prefab names for the Poi folder, mostly in map and compass pairs. There is one
        /// compass-only marker and some map-only markers.
        /// </summary>
        public const string POI_SIMPLE_COMPASS = "PoiSimpleCompass";
        public const string POI_DUNGEON_MAP = "PoiDungeonMap";
        public const string POI_DUNGEON_COMPASS = "PoiDungeonCompass";
        public const string POI_CORRUPTED_DUNGEON_MAP = "PoiCorruptedDungeonMap";
        public const string POI_CORRUPTED_DUNGEON_COMPASS = "PoiCorruptedDungeonCompass";
        public const string POI_BOSS_MAP = "PoiBossMap";
        public const string POI_BOSS_COMPASS = "PoiBossCompass";
        public const string POI_CORRUPTED_BOSS_MAP = "PoiCorruptedBossMap";
        public const string POI_CORRUPTED_BOSS_COMPASS = "PoiCorruptedBossCompass";
        public const string POI_NEMESIS_MAP = "PoiNemesisMap";
        public const string POI_NEMESIS_COMPASS = "PoiNemesisCompass";
        public const string POI_CORRUPTED_NEMESIS_MAP = "PoiCorruptedNemesisMap";
        public const string POI_CORRUPTED_NEMESIS_COMPASS = "PoiCorruptedNemesisCompass";
        public const string POI_MINION_MAP = "PoiMinionMap";
        public const string POI_MINION_COMPASS = "PoiMinionCompass";
        public const string POI_CORRUPTED_MINION_MAP = "PoiCorruptedMinionMap";
        public const string POI_CORRUPTED_MINION_COMPASS = "PoiCorruptedMinionCompass";
        public const string POI_WAYPOINT_MAP = "PoiWaypointMap";
        public const string POI_WAYPOINT_COMPASS = "PoiWaypointCompass";
        public const string POI_UNKNOWN_MAP = "PoiUnknownMap";
        public const string POI_UNKNOWN_COMPASS = "PoiUnknownCompass";
        public const string POI_TOWER = "PoiTowerCompass";
        public const string POI_RELICQUEST_MAP = "PoiRelicQuestMap";
        public const string POI_DAILYQUEST_MAP = "PoiDailyQuestMap";
        public const string POI_DAILYDEMON_MAP = "PoiDailyMap";
        public const string POI_DAILYQUEST_COMPASS = "PoiDailyCompass";
        /// <summary>
        /// The easy, hard and epic map markers all use one prefab name; only the compass markers
        /// differ by difficulty.
        /// </summary>
        public const string POI_MISSION_EASY_MAP = "PoiMissionMap";
        public const string POI_MISSION_HARD_MAP = "PoiMissionMap";
        public const string POI_MISSION_EPIC_MAP = "PoiMissionMap";
        public const string POI_MISSION_MAP = "PoiMissionMap";
        public const string POI_MISSION_EASY_COMPASS = "PoiMissionEasyCompass";
        public const string POI_MISSION_HARD_COMPASS = "PoiMissionHardCompass";
        public const string POI_MISSION_EPIC_COMPASS = "PoiMissionEpicCompass";
        public const string POI_DEBUG = "PoiDebug";

        //Effects
        public const string EFFECTS_HALO = "Halo";
        /// <summary>
        /// Halo and lens flare are bare names, while WAYPOINT_FX_PREFAB is a full path from the
        /// Resources root.
        /// </summary>
        public const string EFFECTS_LENS_FLARE = "Lensflare";
        public const string WAYPOINT_FX_PREFAB = "Art/Effects/FX_WaypointTeleport";

        public const string LEVEL_UP_EFFECT = "LevelUpEffect";

        //LootModels
        public const string LOOTMODEL_SMALL_SUFFIX = "1";
        /// <summary>
        /// Size suffixes kept as strings, so they can be joined to a name by concatenation instead
        /// of number formatting.
        /// </summary>
        public const string LOOTMODEL_MEDIUM_SUFFIX = "2";
        public const string LOOTMODEL_LARGE_SUFFIX = "3";


        /// <summary>
        /// Bare loot model names for the LootModel folder; for example, with Type.LootModel,
        /// LOOTMODEL_TITANITE gives "ui/loot/TitaniteLoot".
        /// </summary>
        public const string LOOTMODEL_BLACK_IRON = "BlackIronLoot";
        public const string LOOTMODEL_DRAGON_SCALE = "DragonScaleLoot";
        public const string LOOTMODEL_TITANITE = "TitaniteLoot";
        public const string LOOTMODEL_RELICKEY1 = "relic_key01";
        public const string LOOTMODEL_RELICKEY2 = "relic_key02";
        public const string LOOTMODEL_RELICKEY3 = "relic_key03";

        public const string LOOTMODEL_HARDCURRENCY = "HardCurrencyLoot";

        public const string LOOTMODEL_RELIC_LEFT_ARM = "RelicKing01LootArm2";
        public const string LOOTMODEL_RELIC_RIGHT_ARM = "RelicKing01LootArm1";

        public const string LOOTMODEL_RELIC_LEFT_LEG = "RelicKing01LootLeg1";
        public const string LOOTMODEL_RELIC_RIGHT_LEG = "RelicKing01LootLeg2";

        public const string LOOTMODEL_RELIC_TORSO = "RelicKing01LootTorso";
        public const string LOOTMODEL_RELIC_SKULL = "RelicKing01LootHead";
        public const string LOOTMODEL_RELIC_WEAPON = "RelicKing01LootWeapon";


        //Textures
        public const string TEXTURE_DEFEAT_EMBLEM = "Defeat_smaller";
        /// <summary>
        /// TEXTURE_DEFEAT_EMBLEM is a bare name, while EMPTY_DUNGEON_TILE is already a full path.
        /// </summary>
        public const string EMPTY_DUNGEON_TILE = "ui/textures/Dungeon_tiles/Empty_tile_fill";


        //Zones
        public const string ZONENAME_MOUNTAIN1 = "MountainZone01";
        /// <summary>
        /// Zone name strings. Each one is an identifier compared by exact spelling, so its case
        /// matters.
        /// </summary>
        public const string ZONENAME_SWAMP1 = "SwampZone01";
        public const string ZONENAME_FOREST1 = "ForestZone01";
        public const string ZONENAME_INNER_SANCTUM = "InnerSanctum";
        public const string ZONENAME_OUTER_SANCTUM = "OuterSanctum";


        /// <summary>
        /// Suffixes for spawn data assets. Each starts with an underscore so it can be appended
        /// straight after a base name.
        /// </summary>
        public const string ENEMY_SPAWN_POINT_DATA_POSTFIX = "_enemySpawns";
        public const string CHEST_SPAWN_POINT_DATA_POSTFIX = "_chestSpawns";
        public const string COMBAT_POINTS_SPAWNS_DATA_POSTFIX = "_CombatPointsSpawns";
        public const string DUNGEON_SPAWN_POINT_DATA_POSTFIX = "_dungeonSpawns";
        public const string DUNGEON_ENTRANCES_POSTFIX = "_dungeons";
        public const string WAYPOINT_DATA_POSTFIX = "_waypoints";
        public const string DESTRUCTIBLE_SPAWN_POINT_DATA_POSTFIX = "_destructibleSpawns";
        public const string CORRUPTION_SPAWN_POINT_DATA_POSTFIX = "_corruptionSpawns";
        public const string RIFT_SPAWN_POINT_DATA_POSTFIX = "_riftSpawns";
        /// <summary>
        /// The save path is relative to the project and includes Assets/Resources/, while the load
        /// path below is relative to a Resources folder, as Resources.Load expects. Both point at
        /// the same LevelSpawnData folder.
        /// </summary>
        public const string SAVE_SPAWN_DATA_RESOURCE_BASE_PATH = "Assets/Resources/LevelSpawnData/";

        public const string LOAD_SPAWN_DATA_RESOURCE_BASE_PATH = "LevelSpawnData/";
        public const string SPAWN_DATA_DUNGEON_PATH = "Dungeons/";

        //Data
        public const string WRATH_DATA = "WrathData";
        /// <summary>
        /// Bare asset names for the Data folder; for example, GetResourcePath(POTION_DATA,
        /// Type.Data) gives "Data/PotionData".
        /// </summary>
        public const string POTION_DATA = "PotionData";
        public const string ENEMY_DATA = "EnemyData";
        public const string ENEMY_LEVEL_RANGE_DATA = "EnemyDifficultyBalanceSheetData";
        public const string BUILD_DATA = "BuildData";
        public const string SHARD_DATA = "ShardData";
        public const string REWARD_DATA = "RewardData";
        public const string LEVELCAP_DATA = "LevelCapData";
        public const string SPAWN_DATA = "SpawnData";
        public const string PLAYER_DATA = "PlayerData";
        public const string NPCDIALOG_DATA = "NpcDialogData";
        public const string GUARDIAN_DATA = "GuardianData";
        public const string GUARDIAN_GUID_DATA = "GuardianGuidData";
        public const string SHOP_DATA = "ShopData";
        public const string TIP_DATA = "TipData";
        public const string TOWER_ROOM_DATA = "TowerRoomData";
        public const string FEATURE_DATA = "GameFeatureUnlockData";
        public const string LOOT_DATA = "LootData";

        public const string SHOP_ITEM_IMAGE_CONFIG_DATA = "ShopItemImageConfig";
        /// <summary>
        /// MISSION_DATA_PATH is a load path from the Resources root, while the save path starts
        /// with a slash and names the Resources folder itself. The difficulty names go under either
        /// path.
        /// </summary>
        public const string MISSION_DATA_PATH = "QuestData/";
		public const string MISSION_DATA_SAVE_PATH = "/Resources/QuestData/";
		public const string MISSION_DATA_EASY = "MissionData_Easy";
		public const string MISSION_DATA_HARD = "MissionData_Hard";
		public const string MISSION_DATA_EPIC = "MissionData_Epic";


        /// <summary>
        /// Returns a new 2x2 RGBA32 texture without mipmaps, filled with one colour; every call
        /// allocates a fresh texture.
        /// </summary>
        public static Texture2D CreateTinyColoredTexture (Color col) {
            Texture2D texture = new Texture2D(2,2, TextureFormat.RGBA32, false);
            // Sets all four pixels, (0,0) through (1,1), so no pixel keeps its default content.
            for(int y = 0; y < 2; ++y) {
                for(int x = 0; x < 2; ++x) {
                    texture.SetPixel(x, y, col);
                }
            }
            // SetPixel only changes the CPU copy; Apply uploads the pixels, so without it the
            // texture would render with its old contents.
            texture.Apply();
            return texture;
        }


        /// <summary>
        /// Returns the folder prefix for a category, such as "ui/popups/" for Type.Popup. A value
        /// that matches no case leaves the builder empty and gives "".
        /// </summary>
        public static string GetFolderForType (Type type) {
			StringBuilder sb = new StringBuilder();
    
			switch(type) {
				case Type.Screen: {
					sb.Append(SCREEN_RESOURCE_PATH);
					break;
				}

				case Type.Module: {
					sb.Append(MODULE_RESOURCE_PATH);
					break;
				}

				case Type.Atlas: {
					sb.Append(ATLAS_RESOURCE_PATH);
					break;
				}

				case Type.Sound: {
					sb.Append(SOUND_RESOURCE_PATH);
					break;
				}

				case Type.Notification: {
					sb.Append(NOTIFICATION_RESORCE_PATH);
					break;
				}

				case Type.NameTag: {
					sb.Append(NAMETAG_RESOURCE_PATH);
					break;
				}

				case Type.Popup: {
					sb.Append(POPUP_RESOURCE_PATH);
					break;
				}

				case Type.Poi: {
					sb.Append(POI_RESOURCE_PATH);
					break;
				}

				case Type.Effect: {
					sb.Append(EFFECTS_RESOURCE_PATH);
					break;
				}

				case Type.LootModel: {
					sb.Append(LOOT_MODEL_RESOURCE_PATH);
					break;
				}

				case Type.GearModel: {
					sb.Append(GEAR_MODEL_RESOURCE_PATH);
					break;
				}

				case Type.GearTexture: {
					sb.Append(GEAR_MODEL_TEXTURE_RESOURCE_PATH);
					break;
				}

				case Type.Texture: {
					sb.Append(TEXTURES_RESOURCE_PATH);
					break;
				}

				case Type.Language: {
					sb.Append(LANGUAGE_PATH);
					break;
				}

                case Type.Data: {
					sb.Append(DATA_PATH);
					break;
				}

				case Type.Shard: {
					sb.Append(SHARD_RESURCE_PATH);
					break;
				}

				case Type.LoadingTexture: {
					sb.Append(LOADING_TEXTURES_RESOURCE_PATH);
					break;
				}

			}
			return sb.ToString();
        }


        /// <summary>
        /// Plain concatenation, with no separator added, so fileName may contain subfolders. For
        /// example, ("Defeat_smaller", Type.Texture) gives "ui/textures/Defeat_smaller".
        /// </summary>
        public static string GetResourcePath(string fileName, Type type) {
			return GetFolderForType(type) + fileName;
        }

		/// <summary>
		/// Builds a prefab path from a component class: the folder comes from the class's base
		/// type, and the name comes from the class name or from prefabNameOverride. The prefab is
		/// then loaded from Resources.
		/// </summary>
		public static GameObject LoadPrefabForType (System.Type objectType, string prefabNameOverride = "") {
			StringBuilder sb = new StringBuilder();

			// The checks run in order and the first match wins. IsSubclassOf is false for the type
			// itself, so passing UIScreen, UIPopupI, UINotificationI or UIModule itself falls
			// through to the exception.
			if(objectType.IsSubclassOf(typeof(UIScreen))) {
				sb.Append(GetFolderForType(Type.Screen));
				
			} else if(objectType.IsSubclassOf(typeof(UIPopupI))) {
				sb.Append(GetFolderForType(Type.Popup));
				
			} else if(objectType.IsSubclassOf(typeof(UINotificationI))) {
				sb.Append(GetFolderForType(Type.Notification));
				
			} else if(objectType.IsSubclassOf(typeof(UIModule))) {
				sb.Append(GetFolderForType(Type.Module));
				
			} else if(objectType == typeof(UIAtlas)) {
				sb.Append(GetFolderForType(Type.Atlas));
				
			} else if(objectType == typeof(NameTag) || objectType.IsSubclassOf(typeof(NameTag))) {
				sb.Append(GetFolderForType(Type.NameTag));
				
			} else {
				// Any other class stops here with an exception, before anything is loaded.
				throw new System.ArgumentException("Unknown resource type for " + objectType.Name);
			}

			// A null or empty override falls back to the class name; for example, typeof(UIAtlas)
			// with "Icons" gives "ui/atlas/Icons", and with no override gives "ui/atlas/UIAtlas".
			if(string.IsNullOrEmpty(prefabNameOverride)) {
				sb.Append(objectType.Name);
			} else {
				sb.Append(prefabNameOverride);
			}
			
			// Resources.Load returns null when no GameObject exists at the path, so callers get
			// null instead of an exception for a missing asset.
			return Resources.Load<GameObject>(sb.ToString());
		}

		/// <summary>
		/// Same as LoadPrefabForType, with the type taken from T.
		/// </summary>
		public static GameObject LoadPrefab<T> (string prefabNameOverride = "") where T : Component {
			return LoadPrefabForType(typeof(T), prefabNameOverride);
		}

		/// <summary>
		/// Reads the component from the loaded prefab asset itself, not from a scene instance.
		/// There is no null check, so a prefab must exist at the built path.
		/// </summary>
		public static T LoadPrefabType<T>(string prefabNameOverride = "") where T : Component {
			return LoadPrefabForType(typeof(T), prefabNameOverride).GetComponent<T>();
		}

		/// <summary>
		/// Clones the prefab found for T and returns the clone's T component. The prefab must
		/// exist, because the result of the load is passed to Instantiate unchecked.
		/// </summary>
		public static T InstantiateObject<T> (Transform parent = null, string prefabNameOverride = "") where T : Component  {
			GameObject instanceObj = GameObject.Instantiate(LoadPrefab<T>(prefabNameOverride));
			// A null parent places the clone at the scene root. The parent is assigned before
			// Reset runs, so Reset acts on the transform in its new hierarchy.
			instanceObj.transform.parent = parent;
			instanceObj.transform.Reset();
			return instanceObj.GetComponent<T>();
		}


		/// <summary>
		/// Loads the Language asset named by the code from the "text/" folder.
		/// </summary>
		public static Language LoadLanguage(string languageCode) {
			return Resources.Load<Language>(GetResourcePath(languageCode, Type.Language));
		}
            
        /// <summary>
        /// The "as" cast gives null both when the clip is missing and when the asset at the path is
        /// not an AudioClip.
        /// </summary>
        public static AudioClip GetAudioClip(string clipname) {
            return Resources.Load(GetResourcePath(clipname, Type.Sound)) as AudioClip;
        }

        /// <summary>
        /// The caller picks the folder through typeOf. Loading is limited to Texture assets, and
        /// the result is null when nothing matches.
        /// </summary>
        public static Texture GetTexture(string fileName, Type typeOf) {
            return Resources.Load(GetResourcePath(fileName, typeOf), typeof(Texture)) as Texture;
        }

		/// <summary>
		/// Loads only a Material from the atlas folder, so a prefab with the same name there is
		/// ignored.
		/// </summary>
		public static Material LoadAtlasMaterial(string matName) {
			return Resources.Load(GetResourcePath(matName, Type.Atlas), typeof(Material)) as Material;
		}

    }
}
