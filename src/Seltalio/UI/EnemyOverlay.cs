/*
 * Rebuilds the map markers for enemies that are alive, in the current dungeon or in the zone. Old
 * marker objects are destroyed first. Only enemies with an active object, life above zero and a
 * map icon name get a marker. Each marker is removed through the enemy's removal callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Seltalio.data;
using ZoneSystem.Spawn;

namespace Seltalio.UI
{
    /// <summary>
	/// Overlay responsible for populating map with pois on enemies.
	/// </summary>
	public class EnemyOverlay : BaseMapOverlay
    {
        public override void Populate()
		{	
			foreach (MapPOI poi in _pois)
			{
				UnityUtilitiesWP8.ExtensionMethods.Destroy(poi.gameObject);
			}
			_pois.Clear();
			List<EnemySpawnPoint> spawnPoints;
			if (Hero.isInsideDungeon)
			{
				spawnPoints = GameController.world.currentZone.currentDungeon.enemySpawnManager.GetSpawnPoints();
			}
			else
			{
				spawnPoints = GameController.world.currentZone.enemySpawnManager.GetSpawnPoints();
			}
			foreach (EnemySpawnPoint es in spawnPoints)
			{
				Enemy enemy = es.enemy;
				if (enemy != null && enemy.enemyGo != null && enemy.enemyGo.activeInHierarchy && enemy.currentLife > 0)
				{
					// Uses mapPoiName, which is separate from the compass icon name. An enemy can
					// therefore appear on only one of the two.
					var poiName = enemy.mapPoiName;
					if (string.IsNullOrEmpty(poiName)) continue;
					MapPOI poi = new MapPOI(Resource.GetResourcePath(poiName, Resource.Type.Poi), new Vector2(enemy.enemyGo.transform.position.x, enemy.enemyGo.transform.position.z), poiParent);
					_pois.Add(poi);
					
					// Added beside the compass marker's callback, so the enemy removes both markers.
					enemy.onRemoveMapPoi += delegate { RemovePoi(poi); };
				}          
			}
			base.Populate();
		}
	}
}
