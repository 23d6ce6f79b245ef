using Seltalio.data;
using UnityEngine;
using ZoneSystem.Spawn;

namespace Seltalio.UI
{
	/// <summary>
	/// Tester map markers for chests: while the main quest's objective is a chest objective, every
	/// unopened chest spawned in the current zone is marked. Opening a chest removes its marker.
	/// </summary>
	public class ChestOverlay : BaseMapOverlay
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

			// Chests only spawn in the open zone, so a dungeon map shows none.
			if (!Hero.isInsideDungeon && Hero.questManager.HasMainQuest() && Hero.questManager.mainQuest.currentObjective is ChestObjective)
			{
				foreach (ChestSpawnPoint spawnPoint in GameController.world.currentZone.chestSpawnManager.GetSpawnPoints())
				{
					Chest chest = spawnPoint.chest;
					if (chest == null || chest.chestGo == null || chest.isOpened)
					{
						continue;
					}

					Vector3 position = chest.chestGo.transform.position;
					var poi = new MapPOI(Resource.GetResourcePath("PoiDebug", Resource.Type.Poi), new Vector2(position.x, position.z), poiParent);
					chest.onRemoveMapPoi = delegate { RemovePoi(poi); };
					_pois.Add(poi);
				}
			}

			base.Populate();
		}
	}
}
