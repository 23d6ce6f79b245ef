using Seltalio.data;
using UnityEngine;
using ZoneSystem.Spawn;

/// <summary>
/// Builds rifts for spawn points and their scene objects from the rift prefab.
/// </summary>
public static class RiftFactory
{
	private const string RIFT_PREFAB_PATH = "DorteVan/Prefabs/Minions/Rift";

	/// <summary>
	/// A new rift for the point, copied from a quest's rift description when one is given; its
	/// Any tribe is settled by the point.
	/// </summary>
	public static Rift CreateRift(RiftSpawnPoint spawnPoint, Rift config = null)
	{
		Rift rift = new Rift();
		rift.tribe = spawnPoint.tribe;
		rift.shouldSpawnShardKeepers = spawnPoint.shouldSpawnShardKeepers;
		if (config != null)
		{
			if (config.tribe != EnemyData.Tribe.Any && config.tribe != EnemyData.Tribe.None)
			{
				rift.tribe = config.tribe;
			}
			rift.enemyType = config.enemyType;
			rift.demonAmount = config.demonAmount;
			rift.levelIncrease = config.levelIncrease;
			rift.shouldSpawnShardKeepers |= config.shouldSpawnShardKeepers;
			rift.corruptionState = config.corruptionState;
			rift.guardianId = config.guardianId;
			rift.shouldBeGuarded = config.shouldBeGuarded;
			rift.hasVisualCue = config.hasVisualCue;
			rift.areaType = config.areaType;
		}
		rift.location = spawnPoint.location;
		rift.spawnPoint = spawnPoint;
		return rift;
	}

	/// <summary>
	/// Instantiates the rift prefab at the rift's spawn point, under the rift spawn root.
	/// </summary>
	public static GameObject CreateRiftGameObject(Rift rift)
	{
		return EnemyFactory.SpawnPrefab(RIFT_PREFAB_PATH, rift.spawnPoint, RiftSpawnManager.riftSpawnPointRoot);
	}
}
