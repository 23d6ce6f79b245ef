/*
 * Holds the fixed table of zones, their regions and map data, and tracks the zone the player is
 * in. It turns zone and region changes into events and quest Travel events. ZoneChange looks a
 * zone up by name, leaves the current one if the name differs, enters the new one and, after a 3f
 * delay, reports the move to QuestManager. RegionTracker reports moves between regions through
 * HandleRegionChange. The constructor hooks static events so that feature unlocks become
 * onZoneUnlock calls or world-map game events, and relic deliveries copy Hero.level into the
 * stored world level; IsZoneUnlocked reads the same feature ids the unlock handler matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seltalio.Common.Extensions;
using Seltalio.Common.Timer;
using Seltalio.Controllers;
using Seltalio.data.strings;
using UnityEngine;


namespace Seltalio.data
{
    public class World
    {
        /// <summary>
        /// Built once per World instance; each key equals the ZoneId passed to its Zone. Every zone
        /// lists three regions, the InnerSanctum ones being SkeletonRooms, and carries a region map
        /// and a zone map, each with its own texture path, size and zone extent. The two maps share
        /// zoneSize and zoneOrigin for Mountain1 but not for the other zones, so editing one does
        /// not carry over to the other.
        /// </summary>
        public readonly Dictionary<Zone.ZoneId, Zone> zones = new Dictionary<Zone.ZoneId, Zone>
        {
            {
                Zone.ZoneId.Mountain1, new Zone(Zone.ZoneId.Mountain1, "MountainZone01")
                {
                    regions = new List<Region>
                    {
                        new Region(Strings.World.MountainRegion1_Name, new Color32(255, 0, 0, 255),
                        EnemyData.Tribe.Fury, EnemyData.Difficulty.Easy,
                        Zone.RegionId.Mountain1Stonegate, true, true),
                         new Region(Strings.World.MountainRegion2_Name, new Color32(0, 128, 0, 255),
                        EnemyData.Tribe.Skulk, EnemyData.Difficulty.Normal,
                        Zone.RegionId.Mountain1GreyTarn, true, true),
                         new Region(Strings.World.MountainRegion3_Name, new Color32(0, 0, 255, 255),
                        EnemyData.Tribe.Reaver, EnemyData.Difficulty.Hard,
                        Zone.RegionId.Mountain1TheGorge, true, true)
                    },
                    regionMap = new RegionMapData
                    {
                        textureName = "ui/textures/regionmap_mountainzone",
                        mapSize = new Vector2(256, 253),
                        mapMargins = new MapData.MapMargins
                        {
                            left = 0,
                            right = 0,
                            top = 0,
                            bottom = 0
                        },
                        zoneSize = new Vector2(322.9443f, 316.9065f),
                        zoneOrigin = new Vector2(-5.509171f, -14.65103f)

                    },
                    zoneMap = new ZoneMapData()
                    {
                        textureName = "ui/textures/map_mountainzone",
                        mapSize = new Vector2(2536, 2128),
                        mapZoom = 0.7f,
                        
                        mapMargins = new MapData.MapMargins()
                        {
                            left = 312,
                            right = 310,
                            top = 120,
                            bottom = 126
                        },
                        zoneSize = new Vector2(322.9443f, 316.9065f),
                        zoneOrigin = new Vector2(-5.509171f, -14.65103f),
                        bannerLocations = new List<ZoneMapData.RegionBannerLocation>
                        {
                            new ZoneMapData.RegionBannerLocation
                            {
                                // Banner entries name their region by id; in this zone they follow
                                // the same order as the regions list.
                                regionId = Zone.RegionId.Mountain1Stonegate,
                                location = new Vector2(1006, 200)
                            },
                            new ZoneMapData.RegionBannerLocation
                            {
                                regionId = Zone.RegionId.Mountain1GreyTarn,
                                location = new Vector2(588, 904)
                            },
                            new ZoneMapData.RegionBannerLocation
                            {
                                regionId = Zone.RegionId.Mountain1TheGorge,
                                location = new Vector2(2110, 1174)
                            }
                        }
                    }
                }
            },
            {
                Zone.ZoneId.Swamp1, new Zone(Zone.ZoneId.Swamp1, "SwampZone01")
                {
                    regions = new List<Region>
                    {
                        new Region(Strings.World.SwampRegion3_Name, new Color32(0, 0, 255, 255),
                        EnemyData.Tribe.Skulk, EnemyData.Difficulty.Hard,
                        Zone.RegionId.Swamp1Bloodmire, true, true),
                         new Region(Strings.World.SwampRegion2_Name, new Color32(255, 0, 0, 255),
                        EnemyData.Tribe.Reaver, EnemyData.Difficulty.Easy,
                        Zone.RegionId.Swamp1Dreadwater, true, true),
                         new Region(Strings.World.SwampRegion1_Name, new Color32(0, 255, 0, 255),
                        EnemyData.Tribe.Fury, EnemyData.Difficulty.Normal,
                        Zone.RegionId.Swamp1LostShrine, true, true)
                    },
                    regionMap = new RegionMapData
                    {
                        textureName = "ui/textures/regionmap_swampzone",
                        mapSize = new Vector2(256, 139),
                        mapMargins = new MapData.MapMargins
                        {
                            left = 7,
                            right = 6,
                            top = 4,
                            bottom = 9
                        },
                        zoneSize = new Vector2(456.9f, 248f),
                        zoneOrigin = new Vector2(-231.3f, 428.2f)

                    },
                    zoneMap = new ZoneMapData()
                    {
                        textureName = "ui/textures/map_swampzone",
                        mapSize = new Vector2(2698, 2048),
                        mapMargins = new MapData.MapMargins()
                        {
                            left = 186,
                            right = 186,
                            top = 383,
                            bottom = 383
                        },
                        zoneSize = new Vector2(468.2788f, 255.9486f),
                        zoneOrigin = new Vector2(-232.11285f, 402.4423f),
                        mapZoom = 0.7f,
                        bannerLocations = new List<ZoneMapData.RegionBannerLocation>
                        {
                            new ZoneMapData.RegionBannerLocation
                            {
                                // Here the banners list Lost Shrine, Dreadwater, Bloodmire, the
                                // reverse of the regions list, so positions in the two lists do
                                // not line up.
                                regionId = Zone.RegionId.Swamp1LostShrine,
                                location = new Vector2(1192, 258)
                            },
                            new ZoneMapData.RegionBannerLocation
                            {
                                regionId = Zone.RegionId.Swamp1Dreadwater,
                                location = new Vector2(488, 556)
                            },
                            new ZoneMapData.RegionBannerLocation
                            {
                                regionId = Zone.RegionId.Swamp1Bloodmire,
                                location = new Vector2(2274, 422)
                            }
                        }
                    }
                }
            },
            {
                Zone.ZoneId.Forest1, new Zone(Zone.ZoneId.Forest1, "ForestZone01")
                {
                    regions = new List<Region>
                    {
                        new Region(Strings.World.ForestRegion3_Name, new Color32(0, 0, 255, 255),
                        EnemyData.Tribe.Skulk, EnemyData.Difficulty.Easy,
                        Zone.RegionId.Forest1Redgrove, true, true),
                         new Region(Strings.World.ForestRegion2_Name, new Color32(0, 255, 0, 255),
                        EnemyData.Tribe.Reaver, EnemyData.Difficulty.Normal,
                        Zone.RegionId.Forest1Overlook, true, true),
                         new Region(Strings.World.ForestRegion1_Name, new Color32(255, 0, 0, 255),
                        EnemyData.Tribe.Fury, EnemyData.Difficulty.Hard,
                        Zone.RegionId.Forest1HighDam, true, true)
                    },
                    regionMap = new RegionMapData
                    {
                        textureName = "ui/textures/regionmap_forestzone",
                        mapSize = new Vector2(256, 232),
                        mapMargins = new MapData.MapMargins
                        {
                            left = 1,
                            right = 1,
                            top = 1,
                            bottom = 1
                        },
                        zoneSize = new Vector2(433.6779f, 392.318f),
                        zoneOrigin = new Vector2(-10.8166f, -222.7947f)

                    },
                    zoneMap = new ZoneMapData()
                    {
                        textureName = "ui/textures/map_forestzone",
                        mapSize = new Vector2(2048, 2048),
                        mapZoom = 0.7f,
                        mapMargins = new MapData.MapMargins()
                        {
                            left = 186,
                            right = 266,
                            top = 152,
                            bottom = 149
                        },
                        zoneSize = new Vector2(358.3274f, 392.318f),
                        zoneOrigin = new Vector2(12.3172f, -222.79477f),
                        bannerLocations = new List<ZoneMapData.RegionBannerLocation>
                        {
                            new ZoneMapData.RegionBannerLocation
                            {
                                // As in Swamp1, the banner order (High Dam, Redgrove, Overlook)
                                // differs from the regions order.
                                regionId = Zone.RegionId.Forest1HighDam,
                                location = new Vector2(1684, 1070)
                            },
                            new ZoneMapData.RegionBannerLocation
                            {
                                regionId = Zone.RegionId.Forest1Redgrove,
                                location = new Vector2(582, 620)
                            },
                            new ZoneMapData.RegionBannerLocation
                            {
                                regionId = Zone.RegionId.Forest1Overlook,
                                location = new Vector2(1600, 540)
                            }
                        }
                    }
                }
            },
            {
                Zone.ZoneId.InnerSanctum, new Zone(Zone.ZoneId.InnerSanctum, "InnerSanctum")
                {
                    regions = new List<Region>
                    {
                        new SkeletonRoom(string.Empty, Color.red,
                            Zone.RegionId.InnerSanctumRoom1),
                         new SkeletonRoom(string.Empty, Color.blue,
                            Zone.RegionId.InnerSanctumRoom2),
                         new SkeletonRoom(string.Empty, Color.green,
                        Zone.RegionId.InnerSanctumRoom3)
                    },
                    regionMap = new RegionMapData
                    {
                        textureName = "ui/textures/regionmap_tower",
                        mapSize = new Vector2(256, 238),
                        zoneSize = new Vector2(447.2086f, 416.177f),
                        zoneOrigin = new Vector2(-165.1043f, -238.07246f)
                    },
                    zoneMap = new ZoneMapData()
                    {
                        textureName = "ui/textures/TowerMap-Locked/towermap1",
                        mapSize = new Vector2(723, 1000),
                        mapMargins = new MapData.MapMargins()
                        {
                            left = 0,
                            right = 79,
                            top = 3,
                            bottom = 0
                        },
                        zoneSize = new Vector2(158.8181f, 224.9534f),
                        zoneOrigin = new Vector2(0.6811142f, -186.902f),
                        mapZoom = 1f,
                        bannerLocations = new List<ZoneMapData.RegionBannerLocation>
                        {
                            new ZoneMapData.RegionBannerLocation
                            {
                                // Only the first of the three sanctum rooms has a banner, and this
                                // zone's regionMap sets no margins.
                                regionId = Zone.RegionId.InnerSanctumRoom1,
                                location = new Vector2(572, 607)
                            }
                        }
                    }
                }
            },
            {
                Zone.ZoneId.OuterSanctum, new Zone(Zone.ZoneId.OuterSanctum, "OuterSanctum")
                {
                    regions = new List<Region>
                    {
                        new Region(Strings.World.OuterSanctumRegion1_Name, Color.blue,
                        EnemyData.Tribe.Any, EnemyData.Difficulty.Easy,
                        Zone.RegionId.OuterSanctumOutskirts, true, true),
                         new Region(Strings.World.OuterSanctumRegion2_Name, Color.green,
                        EnemyData.Tribe.Any, EnemyData.Difficulty.Easy,
                        Zone.RegionId.OuterSanctumTowerYard, false, true),
                         new Region(Strings.World.OuterSanctumRegion3_Name, Color.red,
                        EnemyData.Tribe.Any, EnemyData.Difficulty.Easy,
                        Zone.RegionId.OuterSanctumTheFall, false, false)
                    },
                    regionMap = new RegionMapData
                    {
                        textureName = "ui/textures/regionmap_sanctum",
                        mapSize = new Vector2(256, 217),
                        zoneSize = new Vector2(522.7492f, 443.1154f),
                        zoneOrigin = new Vector2(-66.73778f, 22.42429f)
                    },
                    zoneMap = new ZoneMapData()
                    {
                        textureName = "ui/textures/map_outersanctumZone",
                        mapSize = new Vector2(2219, 2048),
                        mapMargins = new MapData.MapMargins()
                        {
                            left = 81,
                            right = -40,
                            top = -126,
                            bottom = -327
                        },
                        zoneSize = new Vector2(426.2098f, 490.18f),
                        zoneOrigin = new Vector2(-55.8941f, -34.1749f),
                        mapZoom = 0.7f,
                        bannerLocations = new List<ZoneMapData.RegionBannerLocation>
                        {
                            new ZoneMapData.RegionBannerLocation
                            {
                                // This zone's zoneMap margins include negative values and its
                                // regionMap sets no margins; the banners follow the regions'
                                // order.
                                regionId = Zone.RegionId.OuterSanctumOutskirts,
                                location = new Vector2(1762, 820)
                            },
                            new ZoneMapData.RegionBannerLocation
                            {
                                regionId = Zone.RegionId.OuterSanctumTowerYard,
                                location = new Vector2(356, 1046)
                            },
                            new ZoneMapData.RegionBannerLocation
                            {
                                regionId = Zone.RegionId.OuterSanctumTheFall,
                                location = new Vector2(1620, 1214)
                            }
                        }
                    }
                }
            }
        };

        /// <summary>
        /// Name of the placeholder zone built by the constructor; no zone in the table is given it,
        /// so ZoneNameExists is false for it and ZoneChange to it logs an error.
        /// </summary>
        public const string DEFAULT_ZONE_NAME = "defaultZone";


        /// <summary>
        /// Subscribes this instance to static events on Hero and FeatureUnlockSystem, so every
        /// World created adds its own handlers.
        /// </summary>
        public World()
        {
            // A placeholder with ZoneId.None, so the first ZoneChange finds a current zone whose
            // name differs from the target: it runs LeaveArea on it, raises onLeaveZone and
            // records ZoneId.None in Hero.previousLevel.
            currentZone = new Zone(Zone.ZoneId.None, DEFAULT_ZONE_NAME);
            Hero.OnRelicDelivered += ReceiveRelicDelivered;

            regionTracker = new RegionTracker();
            // Every region entry the tracker reports is passed on as a Travel quest event.
            regionTracker.onEnterRegion += HandleRegionChange;

            // Maps feature ids to world effects; an id not listed falls through the switch and
            // does nothing. The five zone ids must stay identical to the strings in
            // IsZoneUnlocked, which reports unlock state with them.
            FeatureUnlockSystem.onFeatureUnlock += delegate(string type)
            {
                #region GUIDs

                switch (type)
                {
                    //Zones
                    case "10ff37bb-28f8-4c0e-b4ef-4670b12d033e":
                    {
                        onZoneUnlock.SafeInvoke(Zone.ZoneId.Mountain1);
                        break;
                    }
                    case "b0a0d0ee-a240-4f02-9bc8-ee56b72797ff":
                    {
                        onZoneUnlock.SafeInvoke(Zone.ZoneId.Swamp1);
                        break;
                    }
                    case "76675328-3cec-4b53-94df-8e53ea7e1145":
                    {
                        onZoneUnlock.SafeInvoke(Zone.ZoneId.Forest1);
                        break;
                    }
                    case "49921ffa-88ea-45a5-b8e0-80054f568f11":
                    {
                        onZoneUnlock.SafeInvoke(Zone.ZoneId.InnerSanctum);
                        break;
                    }
                    case "0b4d8945-a36c-4d33-8eb1-237fe8e7e62e":
                    {
                        onZoneUnlock.SafeInvoke(Zone.ZoneId.OuterSanctum);
                        break;
                    }

                    //Region:
                    case "c59fa493-578e-4d64-bb05-cb394e9b0bad":
                    {
                        // All three region ids raise the same WorldMapZoneUnlock game event with
                        // no id or zone attached, so listeners cannot tell which one fired.
                        GameEventManager.FireGameEvent(GameEventType.WorldMapZoneUnlock);
                        break;
                    }
                    case "465c2594-6b69-4c63-ae08-1869df5284d4":
                    {
                        GameEventManager.FireGameEvent(GameEventType.WorldMapZoneUnlock);
                        break;
                    }
                    case "8abf11c5-ab77-46f9-8a84-0487a9e7add8":
                    {
                        GameEventManager.FireGameEvent(GameEventType.WorldMapZoneUnlock);
                        break;
                    }
                }

                #endregion
            };
        }

        public RegionTracker regionTracker { get; private set; }

        public Zone currentZone { get; set; }

        /// <summary>
        /// Stored in the player profile's data store under DataKey.WorldLevel rather than on this
        /// object; reads give -1 while Hero.playerProfile is null.
        /// </summary>
        public int level
        {
            get
            {
                if (Hero.playerProfile != null)
                    return Hero.playerProfile.dataStore.GetValue<int>(DataKey.WorldLevel);
                else
                    return -1;
            }
            private set
            {
                // Writes and raises onLevelChange only on a change: with 3 stored, a value of 3
                // leaves store and listeners untouched, while 4 stores 4 and raises once. It
                // expects Hero.playerProfile to be set.
                if (Hero.playerProfile.dataStore.GetValue<int>(DataKey.WorldLevel) != value)
                {
                    Hero.playerProfile.dataStore.SetValue<int>(DataKey.WorldLevel, value);
                    onLevelChange.SafeInvoke();
                }
            }
        }

        /// <summary>
        /// onEnterZone, onLeaveZone and onLevelChange are events, so only World can raise them; the
        /// plain Action fields can also be assigned or invoked by any code holding the World.
        /// </summary>
        public event Action onEnterZone;
        public Action onEnterDungeon;
        public event Action onLeaveZone;
        public Action onLeaveDungeon;
        public event Action onLevelChange;
        public Action onActivateZone;
        public Action onStopZone;

        /// <summary>
        /// Raised by the constructor's feature-unlock handler with the zone whose feature id
        /// matched.
        /// </summary>
        public Action<Zone.ZoneId> onZoneUnlock;

        /// <summary>
        /// Calls StopZoneSpawning before StartZoneSpawning on every zone in the table, including
        /// ones the player is not in, so a repeated call goes through a stop first.
        /// </summary>
        public void InitializeSpawning()
        {
            foreach (Zone zone in zones.Values)
            {
                zone.StopZoneSpawning();
                zone.StartZoneSpawning();
            }
        }

        public void StopSpawning()
        {
            foreach (Zone zone in zones.Values)
            {
                zone.StopZoneSpawning();
            }
        }

        /// <summary>
        /// Returns each zone with at least one region passing all filters, in the dictionary's
        /// enumeration order; the break after the first match keeps a zone from appearing twice.
        /// The local list shadows the zones field, which is why the loop reads this.zones.
        /// </summary>
        public List<Zone> GetZonesForDifficulty(EnemyData.Tribe tribe, EnemyData.Difficulty difficulty,
            bool requireDungeonEntrance, bool requireMissions)
        {
            var zones = new List<Zone>();

            foreach (Zone zone in this.zones.Values)
            {
                foreach (Region region in zone.regions)
                {
                    // Difficulty must match exactly, while the two requirement flags filter only
                    // when passed as true.
                    if (region.difficulty != difficulty) continue;
                    if (!region.containsDungeonEntrances && requireDungeonEntrance) continue;
                    if (!region.allowsMissions && requireMissions) continue;
                   
                    // catch "any" tribes too
                    if (region.tribe != tribe && tribe != EnemyData.Tribe.None && tribe != EnemyData.Tribe.Any) continue;

                    zones.Add(zone);
                    break;
                }
            }

            return zones;
        }

        /// <summary>
        /// Static, so it reaches the world through GameController.world. Returns Any when either id
        /// is Anywhere or no region in the zone carries the given region id.
        /// </summary>
        public static EnemyData.Tribe GetTribeFromLocation(Location location)
        {
            EnemyData.Tribe tribe = EnemyData.Tribe.Any;
            if (location.zoneId != Zone.ZoneId.Anywhere && location.regionId != Zone.RegionId.Anywhere)
            {
                // First throws InvalidOperationException when zones has no key equal to
                // location.zoneId, e.g. ZoneId.None; the loop has no break, so the last region
                // with a matching id wins.
                var zone = GameController.world.zones.First(pair => pair.Key == location.zoneId);
                foreach (var region in zone.Value.regions)
                {
                    if (region.regionId == location.regionId)
                    {
                        tribe = region.tribe;
                    }
                }
            }
            return tribe;
        }

        /// <summary>
        /// None and Anywhere count as locked; a ZoneId without a case throws
        /// ArgumentOutOfRangeException, so a new zone id needs a case here as well as in the
        /// constructor's handler.
        /// </summary>
        public bool IsZoneUnlocked(Zone.ZoneId zoneId)
        {
            switch (zoneId)
            {
                case Zone.ZoneId.None:
                    return false;
                case Zone.ZoneId.Anywhere:
                    return false;
                case Zone.ZoneId.Mountain1:
                    return FeatureUnlockSystem.IsGameFeatureUnlocked("10ff37bb-28f8-4c0e-b4ef-4670b12d033e");
                case Zone.ZoneId.Swamp1:
                    return FeatureUnlockSystem.IsGameFeatureUnlocked("b0a0d0ee-a240-4f02-9bc8-ee56b72797ff");
                case Zone.ZoneId.Forest1:
                    return FeatureUnlockSystem.IsGameFeatureUnlocked("76675328-3cec-4b53-94df-8e53ea7e1145");
                case Zone.ZoneId.InnerSanctum:
                    return FeatureUnlockSystem.IsGameFeatureUnlocked("49921ffa-88ea-45a5-b8e0-80054f568f11");
                case Zone.ZoneId.OuterSanctum:
                    return FeatureUnlockSystem.IsGameFeatureUnlocked("0b4d8945-a36c-4d33-8eb1-237fe8e7e62e");
                default:
                    throw new ArgumentOutOfRangeException("zoneId");
            }
        }




        /// <summary>
        /// Called by regionTracker on region entry; pairs the region with currentZone's id and
        /// fires the Travel event at once, unlike the delayed one in ZoneChange.
        /// </summary>
        void HandleRegionChange(Region region)
        {
            var location = new Location(currentZone.zoneId, region.regionId);
            QuestManager.FireQuestEvent(new LocationQuestEventArgs(location, LocationQuestEventArgs.LocationQuestEventAction.Travel));
        }

        public Zone FindZone(Zone.ZoneId zoneId)
        {
            // The dictionary indexer throws KeyNotFoundException for ids not in the table, such as
            // None or Anywhere.
            return zones[zoneId];
        }

        public bool ZoneNameExists(string name)
        {
            foreach (Zone zone in zones.Values)
            {
                // string.Equals here is an ordinal, case-sensitive match against each zone's
                // areaName.
                if (zone.areaName.Equals(name))
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Re-entering the zone already current skips LeaveArea and onLeaveZone and sends no Travel
        /// event, but still runs EnterArea, raises onEnterZone and sets Hero.previousLevel to that
        /// same zone id.
        /// </summary>
        public void ZoneChange(string name)
        {
            Zone zone = null;
            foreach (Zone possibleZone in zones.Values)
            {
                if (possibleZone.areaName.Equals(name))
                {
                    zone = possibleZone;
                    break;
                }
            }

            // An unknown name logs and returns before any state changes.
            if (zone == null)
            {
                Log.Error("Zone with the name: " + name + " was not found in the system!");
                return;
            }
           
            bool achievementProgress = false;
            // currentZone has a public setter, so it may be null here; then nothing is left and
            // previousLevel is not updated.
            if (currentZone != null)
            {
                if (currentZone.areaName != zone.areaName)
                {
                    achievementProgress = true;
                    onLeaveZone.SafeInvoke();
                    currentZone.LeaveArea();
                }
                Hero.previousLevel = currentZone.zoneId;
            }
            
            // currentZone is assigned before EnterArea, and onEnterZone listeners run only after
            // the new zone's EnterArea has finished.
            currentZone = zone;
            currentZone.EnterArea();
            onEnterZone.SafeInvoke();

            if (achievementProgress)
            {
                // The location is built now, from the region current right after EnterArea, and
                // captured by the lambda, so the delayed event reports this zone even if the
                // player moves again meanwhile; with no current region it uses RegionId.None.
                Location location;
                if (currentZone.currentRegion == null)
                {
                    location = new Location(currentZone.zoneId, Zone.RegionId.None);
                }
                else
                {
                    location = new Location(currentZone.zoneId, currentZone.currentRegion.regionId);
                }

                Timer.ExecuteWithDelay(3f, () => QuestManager.FireQuestEvent(new LocationQuestEventArgs(location, LocationQuestEventArgs.LocationQuestEventAction.Travel)));        
            }          
        }


        void ReceiveRelicDelivered(Relic relic)
        {
            // Runs on each Hero.OnRelicDelivered; the private setter raises onLevelChange only
            // when Hero.level differs from the stored world level.
            level = Hero.level;
        }
    }
}
