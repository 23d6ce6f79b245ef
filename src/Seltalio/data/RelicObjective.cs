/*
 * A relic objective placed at the guardian linked to the relic's skeleton id, found through the
 * guardian data source. When active and the player is in that guardian's zone,
 * MakeObjectiveTargetsAvailable picks a skeleton room for that region and makes the matching
 * throne glow. GetMainQuestReward recalculates hard-currency rewards from the main quest's chapter
 * and whether the relic piece is the skull.
 */
using System;
using System.Collections.Generic;
using Seltalio.Common.Extensions;
using Seltalio.Controllers;

namespace Seltalio.data {

    [Serializable]
    public class RelicObjective : QuestObjective<RelicQuestEventArgs> {
        
        #region override methods
        public override Location location {
            get
            {
                // The lookup runs on every read, so each use of location repeats it; with no
                // matching guardian the objective counts as anywhere.
                GuardianData.Guardian guardian = GuardianData.datasource.Find(((RelicQuestEventArgs)_questEventArgs[0]).relic.skeletonId);
                if (guardian != null)
                {
                    return new Location(guardian.zoneId, guardian.roomRegionId);
                }
                return Location.anywhere;
            }
        }

        public override EnemyData.Tribe tribe
        {
            get
            {
                return EnemyData.Tribe.None;
            }
        }
        public override bool queuedLoot { get { return false; } }


        #endregion

        public override void MakeObjectiveTargetsAvailable()
        {
            if (active) {
                // Check if we're in this zone and that the skeleton has targets
                if (location.zoneId == GameController.world.currentZone.zoneId)
                {
                    List<SkeletonRoom> skeletons = new List<SkeletonRoom>();
                    // Every region of the current zone with the location's region id is cast to
                    // SkeletonRoom, so the cast throws if any of them is another kind of region.
                    List<Region> found = GameController.world.currentZone.regions.FindAll(region => region.regionId == location.regionId);
                    foreach (Region item in found) {
                        skeletons.Add((SkeletonRoom)item);
                    }
                    // With several matching rooms, those still not destroyed are removed, and the
                    // i-- makes up for the shift after RemoveAt. A single match is kept whatever
                    // its state; if all are removed, no throne glows.
                    if (skeletons.Count > 1) {
                        for (int i = 0; i < skeletons.Count; i++) {
                            if (skeletons[i].isNotDestroyed) {
                                skeletons.RemoveAt(i--);
                            }
                        }
                    }
                    if (skeletons.Count > 0) {
                        // Only the first remaining room is searched. The first throne with this
                        // relic's skeleton id that is not part of a completed room gets the glow;
                        // matching thrones in completed rooms are skipped.
                        for (int q = 0; q < skeletons[0].skeletonThroneControllers.Count; q++) {
                            if (skeletons[0].skeletonThroneControllers[q].skeletonId == ((RelicQuestEventArgs)_questEventArgs[0]).relic.skeletonId) {
                                if (!skeletons[0].skeletonThroneControllers[q].isPartOfCompletedRoom) {
                                    skeletons[0].skeletonThroneControllers[q].EnableThroneGlow(true);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        public override MaterialReward GetMainQuestReward()
        {
            _matReward = base.GetMainQuestReward();

            // The amount is written onto the reward object held in the rewards list, so the change
            // persists after the call; other material types come back unchanged.
            if (_matReward != null && _matReward.materialType == MaterialReward.MaterialType.HardCurrency) {
                var questEvent = (RelicQuestEventArgs)questEventArgs[0];
                bool hasFoundSkull = questEvent.relic.piece == Relic.Piece.Skull;
                _matReward.amount = RewardData.dataSource.GetRelicGoldReward(Hero.questManager.mainQuest.chapter, hasFoundSkull);
                return _matReward;
            }
            return _matReward;
        }
    }
}
