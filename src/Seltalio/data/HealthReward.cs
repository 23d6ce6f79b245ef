/*
 * A health reward that stays out of loot display: it is not celebrated, not shown in quick loot
 * and has an empty display name. Its post-loot action heals the hero using LootData's destructible
 * healing percentage. It then spawns health pickups at the position given to
 * SetPositionToSpawnOrbs, or at the world origin if that was never called.
 */
namespace Seltalio.data
{
    using System;
    using UnityEngine;

    // Added to be able to specify exact positioning of health orbs spawned.
    [System.Serializable]
    public class HealthReward : Reward
    {
        Vector3 _spawnPos = Vector3.zero;

        public HealthReward(int healAmount)
        {
            rewardType = RewardType.Health;
            amount = healAmount;
        }

        public override bool isCelebrated
        {
            get { return false; }
        }

        public override bool isShownInQuickLoot { get { return false; } }

        public override bool shouldFirePostLootAction {
            get { return true; }
        }

        public void SetPositionToSpawnOrbs(Vector3 worldPos) {
            _spawnPos = worldPos;
        }

        public override Action GetPostLootAction()
        {
            // The lambda reads _spawnPos when it runs, so a position set after this method returns
            // is still used.
            return () =>
            {
                Hero.CalculateHealthOrbHeal( 3,LootData.dataSource.healingFromDestructiblePercentage);
                ItemPickup.SpawnPickups(RewardType.Health, _spawnPos, 3, 2f, false);
            };
        }

        public override string displayName { get { return string.Empty; } }

        /// <summary>
        /// Any HealthReward matches, whatever its amount.
        /// </summary>
        public override bool EqualsRewardType(Reward other)
        {
            return other is HealthReward;
        }
    }
}
