/*
 * Narrows the destructible spawn manager to healers: only the Healer type is allowed, and spawn
 * settings come from the zone's healersInfo, or null when SpawnData has no info for the zone.
 */
using System.Collections.Generic;
using Seltalio.data;
using static Seltalio.data.Destructible;
using UnityEngine;

namespace ZoneSystem.Spawn
{
    public sealed class HealerSpawnManager : DestructibleSpawnManager
    {
        public HealerSpawnManager(string areaName, Zone.ZoneId zoneId, bool isDungeon = false)
            : base(areaName, zoneId, isDungeon) { }

        protected override void SetAllowedTypes()
        {
            _allowedDestructibleTypes = new List<DestructibleType>
            {
                DestructibleType.Healer
            };
        }

        protected override SpawnData.TypeSpawnInfo ChooseSpawnInfo()
        {
            var info = SpawnData.GetZoneInfo(_zoneId);
            return info != null ? info.healersInfo : null;
        }
    }
}
