/*
 * Narrows the destructible spawn manager to corpses. It restricts the allowed types to Corpse and
 * takes the corpse entry of the zone's spawn info, or null when the zone has none. The base spawn
 * runs only while a feature flag is unlocked.
 */
using System.Collections.Generic;
using Seltalio.data;
using static Seltalio.data.Zone;
using Destructible = Seltalio.data.Destructible;
using SpawnData = Seltalio.data.SpawnData;

namespace ZoneSystem.Spawn
{
	public sealed class CorpseSpawnManager : DestructibleSpawnManager
	{
		public CorpseSpawnManager(string areaName, ZoneId zoneId, bool isDungeon = false) : base(areaName, zoneId, isDungeon)
		{
		}

		protected override void SetAllowedTypes()
		{
			_allowedDestructibleTypes = new List<Destructible.DestructibleType>
			{
				Destructible.DestructibleType.Corpse
			};
		}

		protected override SpawnData.TypeSpawnInfo ChooseSpawnInfo()
		{
			SpawnData.ZoneSpawnInfo zoneInfo = SpawnData.GetZoneInfo(_zoneId);
			return zoneInfo != null ? zoneInfo.corpsesInfo : null;
		}

		public override void CreateSpawn(bool singleSpawn)
		{
			if (FeatureUnlockSystem.IsGameFeatureUnlocked("4d6f4275-7cd6-4dfb-b166-d7e62f73978e"))
			{
				base.CreateSpawn(singleSpawn);
			}
		}
	}
}
