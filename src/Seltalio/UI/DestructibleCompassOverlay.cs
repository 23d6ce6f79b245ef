/*
 * Rebuilds the compass markers for corrupted destructibles. It first destroys the old marker
 * objects outright and empties the list. It then collects destructible and corpse spawn points
 * from the current dungeon when the hero is inside one, and from the zone otherwise. A marker is
 * made only when tester markers are enabled, the main quest's current objective is a destructible
 * objective, and that destructible is corrupted. base.Populate runs once the new list is complete.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Seltalio.data;
using Seltalio.UI.Map;
using ZoneSystem.Spawn;

namespace Seltalio.UI
{
    public class DestructibleCompassOverlay : BaseCompassOverlay
    {
        public override void Populate()
        {
			foreach (CompassPoi cp in _pois)
			{
				// Old markers are destroyed without the fade that RemovePoi applies.
				UnityUtilitiesWP8.ExtensionMethods.Destroy(cp.gameObject);
			}
			_pois.Clear();
			List<DestructibleSpawnPoint> spawnPoints = null;
			if (Hero.isInsideDungeon)
			{
				// Copies the manager's list into a new one so that AddRange below leaves the
				// manager's own list unchanged.
				spawnPoints = new List<DestructibleSpawnPoint>(GameController.world.currentZone.currentDungeon.destructibleSpawnManager.GetSpawnPoints());
				spawnPoints.AddRange(GameController.world.currentZone.currentDungeon.corpseSpawnManager.GetSpawnPoints());
			}
			else
			{
				spawnPoints = new List<DestructibleSpawnPoint>(GameController.world.currentZone.destructibleSpawnManager.GetSpawnPoints());
				spawnPoints.AddRange(GameController.world.currentZone.corpseSpawnManager.GetSpawnPoints());
			}
			foreach (var spawnPoint in spawnPoints)
			{
				Destructible destructible = spawnPoint.destructible;
				if (destructible != null && destructible.destructibleGo != null)
				{
					// Checked for each spawn point, so with tester markers off or no main quest
					// the overlay stays empty.
					if (CompassModule.showTesterPOIs && Hero.questManager.HasMainQuest() && Hero.questManager.mainQuest.currentObjective is DestructibleObjective && destructible.corruptionState == Destructible.CorruptionState.Corrupted)
					{
						var poi = new CustomRangeSpriteCompassPoi(Resources.Load(Resource.GetResourcePath("PoiDebug", Resource.Type.Poi)) as GameObject, new Vector2(destructible.destructibleGo.transform.position.x, destructible.destructibleGo.transform.position.z), poiParent, destructible.destructibleGo.transform.position, null);
						
						// The thresholds shrink from 50 (very far) down to 6 (invisible).
						poi.distanceLimits.veryFarDistance = 50f;
						poi.distanceLimits.farDistance = 25f;
						poi.distanceLimits.closeDistance = 15f;
						poi.distanceLimits.veryCloseDistance = 10f;
						poi.distanceLimits.invisibleDistance = 6f;
						
						poi.sprite = poi.gameObject.GetComponent<UISprite>();
						poi.sprite.depth = 12;
						poi.visibleBasedOnRange = true;
						
						// Plain assignment replaces any earlier handler on this destructible, so
						// only the latest marker gets removed through it.
						destructible.onRemoveMapPoi = delegate { RemovePoi(poi); };
						
						_pois.Add(poi);
					}
				}
			}
			
			base.Populate();
		}
    }
}
