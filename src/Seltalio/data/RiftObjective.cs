/*
 * A rift objective driven by the first quest event arg's action. A Close action spreads rift
 * spawns across the zones or the current dungeon. A Clear action either opens a dungeon entrance
 * or, inside the matching dungeon, removes enemy spawns and opens every rift there. In that case
 * OnQuestEventFired counts Close events at the same location in cleanedRifts, and completion,
 * GetProgress and ShowNotification all measure against the dungeon's rift spawn point count rather
 * than targetCount.
 */
using System;
using Seltalio.Common.Extensions;
using Seltalio.Controllers;

namespace Seltalio.data {
    [Serializable]
    public class RiftObjective : QuestObjective<RiftQuestEventArgs> {
        #region serialisation members
        /// <summary>
        /// Saved with the objective; reset to 0 whenever a random Clear objective makes its targets
        /// available.
        /// </summary>
        public int cleanedRifts;
        #endregion

        #region override methods
        public override bool queuedLoot { get { return true; } }
        public override EnemyData.Tribe tribe
        {
            get
            {
                return ((RiftQuestEventArgs)_questEventArgs[0]).rift.tribe;
            }
        }
        public override Location location
        {
            get
            {
                return _questEventArgs[0].questEventLocation;
            }
        }

        public override void MakeObjectiveTargetsAvailable()
        {
            if (active) {
                #region set randoms when we're in dungeon
                // Inside a dungeon, random Close and Clear objectives return from this block. A
                // Clear whose location is not a dungeon location, and any other action, fall
                // through to the zone loop below.
                if (Hero.isInsideDungeon && hasRandomTargets) {
                    RiftQuestEventArgs questArg = (RiftQuestEventArgs)_questEventArgs[0];
                    if (questArg.riftQuestEventAction == RiftQuestEventArgs.RiftQuestEventAction.Close) {
                        GameController.world.currentZone.currentDungeon.riftSpawnManager.MakeSpawnsAvailable(questArg, currentTargetCount, targetCount);
                        return;
                    }
                    if (questArg.riftQuestEventAction == RiftQuestEventArgs.RiftQuestEventAction.Clear) {
                        cleanedRifts = 0;
                        DungeonLocation dLoc = questArg.questEventLocation as DungeonLocation;
                        if (dLoc != null) {
                            // The location's spawn point id is compared with the dungeon id; when
                            // this is a different dungeon nothing is spawned at all.
                            if (dLoc.zoneId != GameController.world.currentZone.currentDungeon.zoneId ||
                                dLoc.regionId != GameController.world.currentZone.currentDungeon.regionId ||
                                dLoc.spawnPointId != GameController.world.currentZone.currentDungeon.dungeonId)
                            {
                                return;
                            }
                            var dungeon = GameController.world.currentZone.currentDungeon;
                            dungeon.enemySpawnManager.RemoveAllSpawns();

                            dungeon.riftSpawnManager.OpenAllRifts(questArg.rift);
                            return;
                        }
                    }
                }
                #endregion
                #region handle non-random questEventArgs
                // Runs the same setup for every zone, not only the current one.
                foreach (Zone zone in GameController.world.zones.Values) {
                    if (hasRandomTargets) {
                        RiftQuestEventArgs questArg = (RiftQuestEventArgs)_questEventArgs[0];
                        if (questArg.riftQuestEventAction == RiftQuestEventArgs.RiftQuestEventAction.Close) {
                            zone.riftSpawnManager.MakeSpawnsAvailable(questArg, currentTargetCount, targetCount);
                        }
                        else if (questArg.riftQuestEventAction == RiftQuestEventArgs.RiftQuestEventAction.Clear) {
                            cleanedRifts = 0;
                            var dLoc = questArg.questEventLocation as DungeonLocation;
                            if (dLoc != null) {
                                zone.dungeonSpawnManager.OpenEntranceForObjective(dLoc, questArg.rift.tribe, questArg.rift.corruptionState, _questEventArgs[0]);
                            }
                        }
                    }
                    else {
                        // Non-random objectives use the working clones, each made available for
                        // its full range from 0 to its own fire count; the random branches use
                        // only the first template arg.
                        foreach (var questEvent in _workingEventArgs) {
                            zone.riftSpawnManager.MakeSpawnsAvailable(questEvent as RiftQuestEventArgs, 0, questEvent.eventFireCount);
                        }
                    }
                }
                #endregion
            }
        }
        #endregion

        #region overriden methods
        protected override void OnQuestEventFired(QuestEventArgs questEventArg)
        {
            RiftQuestEventArgs qEventArg = _questEventArgs[0] as RiftQuestEventArgs;
            // Clear objectives only count while inside a dungeon, and only Close events whose
            // location equals this objective's location; anything else fired for a Clear objective
            // is ignored rather than handed to the base class.
            if (qEventArg.riftQuestEventAction == RiftQuestEventArgs.RiftQuestEventAction.Clear) {
                // if we're in dungeon and the event that fired closed a rift and is at the same location as our position
                if (Hero.isInsideDungeon) {
                    var qeArg = questEventArg as RiftQuestEventArgs;
                    if (qeArg != null && qeArg.riftQuestEventAction == RiftQuestEventArgs.RiftQuestEventAction.Close)
                    {
                        if (qeArg.questEventLocation.Equals(qEventArg.questEventLocation))
                        {
                            cleanedRifts++;

                            if (showNotification)
                            {
                                ShowNotification();
                            }

                            // Completion needs the count to equal the current dungeon's rift spawn
                            // points exactly, e.g. the third close in a dungeon with 3 points. The
                            // notification is shown before this check, so it sees 3 of 3 and stays
                            // silent.
                            if (cleanedRifts == GameController.world.currentZone.currentDungeon.riftSpawnManager.GetSpawnPoints().Count)
                            {
                                MarkCompleted(true);
                            }
                        }
                    }
                }
            } else {
                base.OnQuestEventFired(questEventArg);
            }
        }
        public override int GetProgress(out int total)
        {
            RiftQuestEventArgs qEventArg = _questEventArgs[0] as RiftQuestEventArgs;
            // The dungeon-based count applies only to a Clear objective inside the dungeon at the
            // rift's location, e.g. 1 of 4 rift spawn points; elsewhere the base target counts are
            // reported.
            if(qEventArg.riftQuestEventAction == RiftQuestEventArgs.RiftQuestEventAction.Clear && Hero.isInsideDungeon 
                && GameController.world.currentZone.currentDungeon.zoneId == qEventArg.rift.location.zoneId
                && GameController.world.currentZone.currentDungeon.regionId == qEventArg.rift.location.regionId
                && GameController.world.currentZone.currentDungeon.dungeonId == qEventArg.rift.location.spawnPointId) {
                total = GameController.world.currentZone.currentDungeon.riftSpawnManager.GetSpawnPoints().Count;
                return cleanedRifts;
            }
            return base.GetProgress(out total);
        }

        public override void ShowNotification()
        {
            RiftQuestEventArgs qEventArg = _questEventArgs[0] as RiftQuestEventArgs;
            // For Clear, a new notification is created immediately on each call instead of reusing
            // the base class's progress notification. It uses this objective's categories and
            // appears only while more than one spawn point exists and some remain, e.g. at 2 of 3
            // but not 3 of 3.
            if (qEventArg.riftQuestEventAction == RiftQuestEventArgs.RiftQuestEventAction.Clear) {
                if (GameController.world.currentZone.currentDungeon.zoneId == qEventArg.rift.location.zoneId &&
                    GameController.world.currentZone.currentDungeon.regionId == qEventArg.rift.location.regionId &&
                    GameController.world.currentZone.currentDungeon.dungeonId == qEventArg.rift.location.spawnPointId) {
                    var noSpawnPointsInDungeon = GameController.world.currentZone.currentDungeon.riftSpawnManager.GetSpawnPoints().Count;
                    if (noSpawnPointsInDungeon > 1 && cleanedRifts < noSpawnPointsInDungeon) {
                        UIController.instance.CreateObjectiveNotification(objectivePresentation.GetProgressNotificationText(), GetNotificationCategories(), objectivePresentation.GetSpriteForQuestType());
                    }
                }
            }
            else {
                base.ShowNotification();
            }
        }

        public override bool IsObjectiveAvailable()
        {
            // Adds a game-feature unlock check, by a fixed feature id, to the base availability.
            return (base.IsObjectiveAvailable() && FeatureUnlockSystem.IsGameFeatureUnlocked("d4ef6e35-0e76-4465-bb14-3d4dbe82ba1e"));
        }

        #endregion
    }
}
