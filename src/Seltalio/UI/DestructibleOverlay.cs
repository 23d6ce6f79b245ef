using System.Collections.Generic;
using Seltalio.data;
using UnityEngine;
using ZoneSystem.Spawn;

namespace Seltalio.UI
{
	/// <summary>
	/// Tester map markers for destructibles: while the main quest's objective is a destructible
	/// objective, every corrupted destructible still standing in the dungeon or zone the player is in
	/// is marked. The destructible removes its own marker when it goes.
	/// </summary>
	public class DestructibleOverlay : BaseMapOverlay
	{
		public override void Populate()
		{
			foreach (MapPOI poi in _pois)
			{
				if (poi.gameObject != null)
				{
					Destroy(poi.gameObject);
				}
			}
			_pois.Clear();

			if (Hero.questManager.HasMainQuest() && Hero.questManager.mainQuest.currentObjective is DestructibleObjective)
			{
				foreach (DestructibleSpawnPoint spawnPoint in GetSpawnPoints())
				{
					Destructible destructible = spawnPoint.destructible;
					if (destructible == null || destructible.destructibleGo == null || destructible.destroyed || !destructible.isCorrupted)
					{
						continue;
					}

					Vector3 position = destructible.destructibleGo.transform.position;
					var poi = new MapPOI(Resource.GetResourcePath("PoiDebug", Resource.Type.Poi), new Vector2(position.x, position.z), poiParent);
					destructible.onRemoveMapPoi = delegate { RemovePoi(poi); };
					_pois.Add(poi);
				}
			}

			base.Populate();
		}

		private static List<DestructibleSpawnPoint> GetSpawnPoints()
		{
			var spawnPoints = new List<DestructibleSpawnPoint>();
			if (Hero.isInsideDungeon)
			{
				spawnPoints.AddRange(GameController.world.currentZone.currentDungeon.destructibleSpawnManager.GetSpawnPoints());
				spawnPoints.AddRange(GameController.world.currentZone.currentDungeon.corpseSpawnManager.GetSpawnPoints());
			}
			else
			{
				spawnPoints.AddRange(GameController.world.currentZone.destructibleSpawnManager.GetSpawnPoints());
				spawnPoints.AddRange(GameController.world.currentZone.corpseSpawnManager.GetSpawnPoints());
			}
			return spawnPoints;
		}
	}
}
