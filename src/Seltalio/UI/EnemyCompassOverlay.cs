/*
 * Rebuilds the compass markers for enemies that are alive, with spawn points taken from the
 * current dungeon or from the zone. Old marker objects are destroyed first. An enemy gets a marker
 * only when its object is present, active and its life is above zero, and only when it names a
 * compass icon. Each marker subscribes to the enemy's removal callback so it can leave the
 * compass.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Seltalio.data;
using Seltalio.UI.Map;
using ZoneSystem.Spawn;

namespace Seltalio.UI
{
    public class EnemyCompassOverlay : BaseCompassOverlay
    {
        public override void Populate()
		{
			foreach (CompassPoi cp in _pois)
			{
				UnityUtilitiesWP8.ExtensionMethods.Destroy(cp.gameObject);
			}
			_pois.Clear();
			
			List<EnemySpawnPoint> spawnPoints = null;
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
				// Dead enemies (life 0 or below) and inactive enemy objects are skipped.
				if (enemy != null && enemy.enemyGo != null && enemy.enemyGo.activeInHierarchy && enemy.currentLife > 0)
				{
					var poiName = enemy.compassPoiName;
					// An enemy with no compass icon name is skipped, even when it is alive.
					if (string.IsNullOrEmpty(poiName)) continue;
					var poi = new SimpleSpriteCompassPoi(Resources.Load<GameObject>(Resource.GetResourcePath(poiName, Resource.Type.Poi)), 
						new Vector2(enemy.enemyGo.transform.position.x, enemy.enemyGo.transform.position.z), poiParent, 
						enemy.enemyGo.transform.position, enemy.enemyGo);
					poi.sprite = poi.gameObject.GetComponent<UISprite>();
					poi.sprite.depth = 12;
					poi.visibleBasedOnRange = true;
					
					// Uses += so that other handlers on the same enemy, such as the map marker's,
					// stay subscribed.
					es.enemy.onRemoveMapPoi += delegate { RemovePoi(poi); };
					
					_pois.Add(poi);
				}          
			}
			base.Populate();
		}
    }
}
