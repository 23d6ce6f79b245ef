/*
 * Reward that carries a GameFeature instead of an item.
 */
using System;

namespace Seltalio.data
{
    [Serializable]
    public class GameFeatureReward : Reward
    {
        public GameFeature gameFeature = new GameFeature();

        public GameFeatureReward()
        {
            rewardType = RewardType.Feature;
            // A feature reward always counts as a single unit.
            amount = 1;
        }

        public override string displayName 
        { 
            get
            { 
                // Shows "Lock " when the carried feature's unlocked flag is false and "Unlock "
                // when it is true. Example: a feature named "Map" with unlocked false displays
                // "Lock Map".
                return (!gameFeature.unlocked ? "Lock " : "Unlock ") + gameFeature.name; 
            }
        }

        public override bool isCelebrated { get { return false; } }

        public override bool isShownInQuickLoot { get { return false; } }

        /// <summary>
        /// Treats any GameFeatureReward as the same reward type, whatever feature it carries; null
        /// or other reward types give false.
        /// </summary>
        public override bool EqualsRewardType(Reward other)
        {
            var otherReward = other as GameFeatureReward;

            return otherReward != null;
        }
    }
}
