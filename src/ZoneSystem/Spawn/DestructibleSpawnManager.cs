/*
 * Loads the destructible spawn points for one area or dungeon, keeps a count of live spawns
 * between a configured minimum and maximum, and places quest-specific destructibles on request.
 * The constructor copies the data asset, drops spawn points whose type is not allowed, looks up
 * the zone's spawn settings and, outside dungeons, wires a repeating timer and despawn callbacks
 * that top the population back up. StartSpawning, the timer and HandleDespawn all go through
 * CreateSpawn. Spawn points change the shared totalSpawns counter themselves when they spawn or
 * despawn.
 */
using System.Collections.Generic;
using System.Linq;
using Seltalio.Common;
using Seltalio.Common.Extensions;
using Seltalio.Common.Timer;
using Seltalio.data;
using UnityEngine;
using Seltalio.Common.Enums;

namespace ZoneSystem.Spawn {
    public class DestructibleSpawnManager : SpawnManagerGeneric<DestructibleSpawnPoint> {
        /// <summary>
        /// Created lazily by destructibleSpawnRoot and shared by every manager instance.
        /// </summary>
        private static Transform _destructibleSpawnRoot;
        private readonly DestructibleSpawnData _destructibleSpawnData;
        /// <summary>
        /// Filled by SetAllowedTypes and read by FilterSpawnPoints, so it must be set before
        /// filtering.
        /// </summary>
        protected List<Destructible.DestructibleType> _allowedDestructibleTypes;

        /// <summary>
        /// Non-dungeon areas load from a per-area folder and dungeons from a shared one, e.g. area
        /// "Forest" gives "LevelSpawnData/Forest/Forest_destructibleSpawns" or
        /// "LevelSpawnData/Dungeons/Forest_destructibleSpawns".
        /// </summary>
        public DestructibleSpawnManager(string areaName, Zone.ZoneId zoneId, bool isDungeon = false) {
            string path = "LevelSpawnData/" + (!isDungeon ? areaName + "/" : "Dungeons/") + areaName + "_destructibleSpawns";

            // These must be assigned before ChooseSpawnInfo runs, because it looks up settings by
            // _zoneId.
            _isDungeon = isDungeon;
            _zoneId = zoneId;

            Object dataObj = Resources.Load(path);

            if(dataObj != null) {
                // The loaded asset is instantiated so that filtering, shuffling and inUse flags
                // change this copy and not the shared resource.
                _destructibleSpawnData = (DestructibleSpawnData) Object.Instantiate(dataObj);

                // Move spawn points from data
                spawnPoints = _destructibleSpawnData.spawnPoints;

                SetAllowedTypes();

                // Get the spawn data for this zone
                spawnInfo = ChooseSpawnInfo();

                FilterSpawnPoints();

                // Only non-dungeon points report despawns back, so dungeons are never refilled
                // automatically.
                foreach(DestructibleSpawnPoint p in _destructibleSpawnData.spawnPoints) {
                    p.inUse = false;
                    p.destructibleSpawnManager = this;

                    if(!isDungeon) {
                        p.onDespawn += HandleDespawn;
                    }
                }

                // A timer is created only when there is a positive interval, so StartSpawning and
                // StopSpawning must allow spawnTimer to be null.
                if(!isDungeon && spawnInfo != null && spawnInfo.spawnInterval > 0) {
                    // Create and setup timer
                    spawnTimer = new Timer(spawnInfo.spawnInterval, false);
                    spawnTimer.SetName(areaName + " DestructibleTimer");
                    spawnTimer.intervalElapsed += TriggerSpawn;
                }
            } else {
                Log.Error("The destructible spawn data asset has not been loaded successfully ! :( \n Asset path: " + path);
            }
        }

        /// <summary>
        /// If the root object has been destroyed, Unity's null check makes this build a new one
        /// under the persistent root and point SpawnLog at it.
        /// </summary>
        public static Transform destructibleSpawnRoot {
            get {
                if(_destructibleSpawnRoot == null) {
                    _destructibleSpawnRoot = new GameObject("DESTRUCTIBLE_SPAWNS_ROOT").transform;
                    _destructibleSpawnRoot.parent = GameController.persistentRoot.transform;
                    SpawnLog.destructibleParent = _destructibleSpawnRoot;
                }

                return _destructibleSpawnRoot;
            }
        }

        public override void StartSpawning() {
            if(_destructibleSpawnData != null) {
                // The flag must be set before CreateSpawn, which skips every point while
                // spawningState is false.
                spawningState = true;

                CreateSpawn();

                if(!oneShotSpawn && spawnTimer != null) {
                    spawnTimer.Start();
                }
            }
        }

        public override void StopSpawning() {
            // Clearing the flag first stops HandleDespawn from respawning while RemoveAllSpawns
            // despawns each point.
            spawningState = false;
            RemoveAllSpawns();

            if(spawnTimer != null) {
                spawnTimer.Stop();
            }
        }

        public override void ResetSimulation() {
            StopSpawning();
            StartSpawning();
        }

        private void TriggerSpawn() {
            CreateSpawn(true);
        }

        public override void CreateSpawn(bool singleSpawn = false) {
            if(_destructibleSpawnData != null) {
                // Shuffling the points means each call fills a random subset of free positions.
                _destructibleSpawnData.spawnPoints.Shuffle();

                int spawnsAdded = 0;
                int spawnsToAdd = 0;

                // Dungeons try to fill every point, while zones aim to bring the total up to
                // spawnMax, with spawnMin minus the current total as the floor. For example, max
                // 5, min 2, total 1 and 10 points gives Clamp(4, 1, 10) = 4.
                if(_isDungeon) {
                    spawnsToAdd = _destructibleSpawnData.spawnPoints.Count;
                } else if(spawnInfo != null) {
                    spawnsToAdd = Mathf.Clamp(spawnInfo.spawnMax - totalSpawns, spawnInfo.spawnMin - totalSpawns, _destructibleSpawnData.spawnPoints.Count);
                }

                foreach(DestructibleSpawnPoint p in _destructibleSpawnData.spawnPoints) {
                    if(spawnsAdded >= spawnsToAdd) {
                        break;
                    }

                    // The squared distance is compared with a squared range, so no square root is
                    // needed. Points within that range of the hero are skipped.
                    var spawnDistance = Vector3.SqrMagnitude(p.spawnPosition - Hero.ingameModel.transform.localPosition);

                    if(!p.inUse && spawnDistance > PLAYER_SPAWN_RANGE_SQUARE && spawningState) {
                        p.destructibleSpawnManager = this;
                        // Spawn raises totalSpawns, so the singleSpawn check below sees the
                        // updated count.
                        p.Spawn();
                        spawnsAdded++;

                        // Break if only one spawn per call, but MIN is set to more than 0 (for instance in the case of quests) so that one spawn will always be ensured
                        if(singleSpawn && totalSpawns >= spawnInfo.spawnMin) {
                            break;
                        }
                    }
                }
            }

            base.CreateSpawn(singleSpawn);
        }

        public override void RemoveAllSpawns() {
            if(_destructibleSpawnData != null) {
                foreach(DestructibleSpawnPoint p in _destructibleSpawnData.spawnPoints) {
                    // Despawn has no effect on unused points and lowers totalSpawns for used ones.
                    // The counter is then set to zero so it starts cleanly.
                    p.Despawn();
                }
            }

            totalSpawns = 0;
        }

        /// <summary>
        /// A despawn tops the population up only while spawning is active and the total has fallen
        /// below spawnMin.
        /// </summary>
        private void HandleDespawn(SpawnPoint spawnpoint) {
            if(spawningState && spawnInfo != null && totalSpawns < spawnInfo.spawnMin) {
                CreateSpawn(true);
            }
        }

        /// <summary>
        /// Each quest argument names one spawn point by id. If the point already holds an equal
        /// destructible that still has a live GameObject, the visual cue is turned on. Otherwise
        /// the point is despawned and respawned with the quest's configuration, because Spawn does
        /// nothing while the point is in use.
        /// </summary>
        public void MakeSpawnsAvailable(List<DestructibleQuestEventArgs> destructibleQuestEventArgs) {
            for(int i = 0; i < destructibleQuestEventArgs.Count; i++) {
                DestructibleQuestEventArgs destructibleArg = destructibleQuestEventArgs[i];

                DestructibleSpawnPoint spawnPoint = spawnPoints.Find(point => point.id.Equals(destructibleArg.questEventLocation.spawnPointId));

                if(spawnPoint != null) {
                    bool alreadyCachedSpawnPoint = false;

                    if(spawnPoint.destructible != null) {
                        alreadyCachedSpawnPoint = destructibleArg.destructible.Equals(spawnPoint.destructible) && spawnPoint.destructible.destructibleGo != null;
                    }

                    if(!alreadyCachedSpawnPoint) {
                        spawnPoint.Despawn();
                        spawnPoint.Spawn(destructibleArg.destructible);
                    } else {
                        spawnPoint.destructible.hasVisualCue = true;
                        spawnPoint.destructible.destructibleController.EnableVisualCue(true);
                    }

                    destructibleArg.RegisterTargetSpawnPoint(spawnPoint);
                }
            }
        }

        /// <summary>
        /// This acts only for the listed types, and only when both the quest location and the hero
        /// are outside dungeons. Candidate points must match the region, or the region is Anywhere,
        /// and must match the type, or the type is Any.
        /// </summary>
        public void MakeSpawnsAvailable(DestructibleQuestEventArgs destructibleQuestEventArgs, int currentObjectiveTargetCount, int objectiveTargetCount) {
            switch(destructibleQuestEventArgs.destructible.type) {
            case Destructible.DestructibleType.Barrel:
            case Destructible.DestructibleType.Crate:
            case Destructible.DestructibleType.Corpse:
            case Destructible.DestructibleType.Healer:
            case Destructible.DestructibleType.Urn:
                Zone.AreaType areaType = Zone.AreaType.Zone;

                if(destructibleQuestEventArgs.destructible.location is DungeonLocation) {
                    areaType = Zone.AreaType.Dungeon;
                }

                if(areaType == Zone.AreaType.Zone && !Hero.isInsideDungeon) {
                    var spawnPointList = spawnPoints.Where(destructibleSpawnPoint => (destructibleSpawnPoint.location.regionId == destructibleQuestEventArgs.destructible.location.regionId || destructibleQuestEventArgs.destructible.location.regionId == Zone.RegionId.Anywhere)
                                                           && (destructibleSpawnPoint.destructibleType == destructibleQuestEventArgs.destructible.type || destructibleQuestEventArgs.destructible.type == Destructible.DestructibleType.Any)).ToList();

                    var existingTargetSpawnPoints = spawnPointList.Where(point => point.destructible != null && destructibleQuestEventArgs.destructible.Equals(point.destructible)).ToList();
                    existingTargetSpawnPoints.Shuffle();

                    // Points that already hold the quest's destructible are taken out of the
                    // candidate list. The first needed = target minus current of them get a cue
                    // and the rest are despawned. Example: target 5, current 1 and 3 existing
                    // gives needed 4, so all 3 are cued.
                    for(int i = 0; i < existingTargetSpawnPoints.Count; i++) {
                        DestructibleSpawnPoint spawnPoint = existingTargetSpawnPoints[i];
                        spawnPointList.Remove(spawnPoint);

                        if(i < objectiveTargetCount - currentObjectiveTargetCount) {
                            spawnPoint.destructible.hasVisualCue = true;

                            if(spawnPoint.destructible.destructibleController != null) {
                                spawnPoint.destructible.destructibleController.EnableVisualCue(true);
                            }
                        } else {
                            spawnPoint.Despawn();
                        }
                    }

                    // Spawn remaining destructibles
                    spawnPointList.Shuffle();

                    // k counts targets already covered. In the example it starts at 1 + 3 = 4, so
                    // one more is spawned. With 6 existing points it starts at 7 and none are
                    // spawned.
                    for(int j = 0, k = currentObjectiveTargetCount + existingTargetSpawnPoints.Count; k < objectiveTargetCount && j < spawnPointList.Count; k++, j++) {
                        DestructibleSpawnPoint spawnPoint = spawnPointList[j];
                        spawnPoint.Despawn();
                        spawnPoint.Spawn(destructibleQuestEventArgs.destructible);

                        if(destructibleQuestEventArgs.destructible.corruptionState == CorruptionState.Corrupted) {
                            SpawnLog.AddEntry("Corrupted a " + spawnPoint.destructibleType);
                        }

                        destructibleQuestEventArgs.RegisterTargetSpawnPoint(spawnPoint);
                    }
                }
                break;
            }
        }

        private void FilterSpawnPoints() {
            // The loop runs backwards so RemoveAt does not shift items that have not been checked
            // yet.
            for(int i = _destructibleSpawnData.spawnPoints.Count - 1; i >= 0; i--) {
                if(!_allowedDestructibleTypes.Contains(_destructibleSpawnData.spawnPoints[i].destructibleType)) {
                    _destructibleSpawnData.spawnPoints.RemoveAt(i);
                }
            }
        }

        protected virtual SpawnData.TypeSpawnInfo ChooseSpawnInfo() {
            SpawnData.ZoneSpawnInfo zoneInfo = SpawnData.GetZoneInfo(_zoneId);
            return zoneInfo != null ? zoneInfo.destructibleInfo : null;
        }

        protected virtual void SetAllowedTypes() {
            // Every enum value is allowed except Any, None, Corpse and Healer. Subclasses can
            // override this to change the set.
            _allowedDestructibleTypes = new List<Destructible.DestructibleType>((Destructible.DestructibleType[]) System.Enum.GetValues(typeof(Destructible.DestructibleType)));
            _allowedDestructibleTypes.Remove(Destructible.DestructibleType.Any);
            _allowedDestructibleTypes.Remove(Destructible.DestructibleType.None);
            _allowedDestructibleTypes.Remove(Destructible.DestructibleType.Corpse);
            _allowedDestructibleTypes.Remove(Destructible.DestructibleType.Healer);
        }

        /// <summary>
        /// Only points currently in use have a destructible, so only they get visuals.
        /// </summary>
        public override void CreateVisuals() {
            foreach(DestructibleSpawnPoint s in _destructibleSpawnData.spawnPoints) {
                if(s.inUse) {
                    s.CreateVisual();
                }
            }

            base.CreateVisuals();
        }

        public override void DestroyVisuals() {
            foreach(DestructibleSpawnPoint s in _destructibleSpawnData.spawnPoints) {
                if(s.inUse) {
                    s.DestroyVisual();
                }
            }

            base.DestroyVisuals();
        }
    }
};
