using UnityEngine;
using ZoneSystem.Spawn;

namespace Seltalio.data
{
	/// <summary>
	/// Builds destructibles (urns, barrels, crates, corpses, healers) for spawn points and their
	/// scene objects.
	/// </summary>
	public static class DestructibleFactory
	{
		private const string DESTRUCTIBLE_PREFAB_PATH = "DorteVan/Prefabs/Destructibles/";

		/// <summary>
		/// A new destructible of the point's type.
		/// </summary>
		public static Destructible CreateDestructible(DestructibleSpawnPoint spawnPoint)
		{
			Destructible destructible = Create(spawnPoint.destructibleType);
			PlaceAtSpawnPoint(destructible, spawnPoint);
			return destructible;
		}

		/// <summary>
		/// A new destructible for the point from a quest's description, which is copied; a type of
		/// Any is settled by the point.
		/// </summary>
		public static Destructible CreateDestructible(Destructible config, DestructibleSpawnPoint spawnPoint)
		{
			Destructible destructible = Create(config.type != Destructible.DestructibleType.Any && config.type != Destructible.DestructibleType.None
				? config.type
				: spawnPoint.destructibleType);
			destructible.uniqueID = config.uniqueID;
			destructible.materialType = config.materialType;
			destructible.corruptionState = config.corruptionState;
			destructible.guardianId = config.guardianId;
			destructible.shouldBeGuarded = config.shouldBeGuarded;
			destructible.hasVisualCue = config.hasVisualCue;
			destructible.areaType = config.areaType;
			PlaceAtSpawnPoint(destructible, spawnPoint);
			return destructible;
		}

		/// <summary>
		/// Instantiates the prefab of the destructible's type at its spawn point, under the
		/// destructible spawn root, and links it with its DestructibleController in both
		/// directions, with the corruption state applied.
		/// </summary>
		public static GameObject CreateDestructibleGameObject(Destructible destructible)
		{
			string path = DESTRUCTIBLE_PREFAB_PATH + destructible.type;
			GameObject destructibleGo = EnemyFactory.SpawnPrefab(path, destructible.spawnPoint, DestructibleSpawnManager.destructibleSpawnRoot);

			DestructibleController controller = destructibleGo.GetComponent<DestructibleController>();
			if (controller == null)
			{
				controller = destructibleGo.AddComponent<DestructibleController>();
			}
			controller.destructible = destructible;
			destructible.destructibleController = controller;

			if (destructible.isCorrupted)
			{
				controller.EnableCorruption();
			}
			else
			{
				controller.DisableCorruption();
			}
			return destructibleGo;
		}

		/// <summary>
		/// Healers heal the hero when smashed, so they get their own class.
		/// </summary>
		private static Destructible Create(Destructible.DestructibleType type)
		{
			Destructible destructible = type == Destructible.DestructibleType.Healer ? new Healer() : new Destructible();
			destructible.type = type;
			return destructible;
		}

		private static void PlaceAtSpawnPoint(Destructible destructible, DestructibleSpawnPoint spawnPoint)
		{
			destructible.location = spawnPoint.location;
			destructible.spawnPoint = spawnPoint;
		}
	}
}
