using System.Collections.Generic;
using DorteVan.Utility;
using UnityEngine;
using ZoneSystem.Spawn;

namespace Seltalio.data
{
	/// <summary>
	/// Builds chests for spawn points and their scene objects from the chest prefabs.
	/// </summary>
	public static class ChestFactory
	{
		private const string CHEST_PREFAB_PREFIX = "Chest";

		/// <summary>
		/// A new chest for the point, of one of the point's qualities.
		/// </summary>
		public static Chest CreateChest(ChestSpawnPoint spawnPoint)
		{
			Chest chest = new Chest();
			chest.quality = PickQuality(spawnPoint.potentialQualities);
			PlaceAtSpawnPoint(chest, spawnPoint);
			return chest;
		}

		/// <summary>
		/// A new chest for the point from a quest's chest description, which is copied; a quality
		/// of Any is settled by the point.
		/// </summary>
		public static Chest CreateChest(ChestSpawnPoint spawnPoint, Chest config)
		{
			Chest chest = new Chest();
			chest.quality = config.quality != ChestQuality.Any ? config.quality : PickQuality(spawnPoint.potentialQualities);
			chest.corruptionState = config.corruptionState;
			chest.guardianId = config.guardianId;
			chest.shouldBeGuarded = config.shouldBeGuarded;
			chest.hasVisualCue = config.hasVisualCue;
			chest.areaType = config.areaType;
			PlaceAtSpawnPoint(chest, spawnPoint);
			return chest;
		}

		/// <summary>
		/// A chest outside the spawn system, standing at the position with its scene object made.
		/// </summary>
		public static Chest CreateDebugChest(Vector3 position, ChestQuality quality)
		{
			ChestSpawnPoint spawnPoint = new ChestSpawnPoint();
			spawnPoint.spawnPosition = position;

			Chest chest = new Chest();
			chest.quality = quality != ChestQuality.Any ? quality : ChestQuality.Small;
			chest.spawnPoint = spawnPoint;
			chest.CreateVisual();
			return chest;
		}

		/// <summary>
		/// Instantiates the prefab of the chest's quality at its spawn point, under the chest spawn
		/// root, with a ChestController.
		/// </summary>
		public static GameObject CreateChestGameObject(Chest chest)
		{
			string path = OftenUsedObjectsCache.RES_PATH_CHEST + "/" + CHEST_PREFAB_PREFIX + chest.quality;
			GameObject chestGo = EnemyFactory.SpawnPrefab(path, chest.spawnPoint, ChestSpawnManager.chestSpawnPointRoot);
			if (chestGo.GetComponent<ChestController>() == null)
			{
				chestGo.AddComponent<ChestController>();
			}
			return chestGo;
		}

		private static void PlaceAtSpawnPoint(Chest chest, ChestSpawnPoint spawnPoint)
		{
			chest.location = spawnPoint.location;
			chest.spawnPoint = spawnPoint;
		}

		/// <summary>
		/// A random quality among the given ones; Small when there are none.
		/// </summary>
		private static ChestQuality PickQuality(List<ChestQuality> qualities)
		{
			List<ChestQuality> candidates = qualities != null ? qualities.FindAll(quality => quality != ChestQuality.Any) : new List<ChestQuality>();
			return candidates.Count > 0 ? candidates[Random.Range(0, candidates.Count)] : ChestQuality.Small;
		}
	}
}
