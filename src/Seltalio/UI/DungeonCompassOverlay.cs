/*
 * Rebuilds the compass markers for the open dungeon entrances in the current zone. It destroys the
 * old marker objects, then looks up the entrance assigned to each of the easy, hard and epic
 * missions. Each open entrance gets a sprite marker whose resource is chosen by priority:
 * corrupted first, then the easy, hard or epic mission, and the plain dungeon icon otherwise.
 * base.Populate runs after the list has been refilled.
 */
using System;
using Seltalio.Common.Enums;
using UnityEngine;
using Seltalio.data;
using Seltalio.UI.Map;

namespace Seltalio.UI
{
    public class DungeonCompassOverlay : BaseCompassOverlay
    {
        public override void Populate()
		{
			foreach (CompassPoi cp in _pois)
			{
				UnityUtilitiesWP8.ExtensionMethods.Destroy(cp.gameObject);
			}
			_pois.Clear();
			// These three lookups happen once per rebuild rather than once per entrance.
			var missionEasyEntrance = GameController.world.currentZone.dungeonSpawnManager.GetEntranceForMission(Hero.questManager.missionManager.easyMission);
			var missionHardEntrance = GameController.world.currentZone.dungeonSpawnManager.GetEntranceForMission(Hero.questManager.missionManager.hardMission);
			var missionEpicEntrance = GameController.world.currentZone.dungeonSpawnManager.GetEntranceForMission(Hero.questManager.missionManager.epicMission);
			foreach (DungeonEntrance dungeonEntrance in GameController.world.currentZone.dungeonSpawnManager.GetSpawnPoints())
			{
				// Skips any entrance that has no controller or whose controller is not open.
				if (!dungeonEntrance.dungeonEntranceController || !dungeonEntrance.dungeonEntranceController.open)
				{
					continue;
				}
                
				// The compass position takes world x and world z, so a 2D y here means world z.
				var coords = Vector2.zero;
				coords.x = dungeonEntrance.position.x;
				coords.y = dungeonEntrance.position.z;
				var resourcePath = "PoiDungeonCompass";
				// Corruption is checked first. A corrupted entrance that is also the easy
				// mission's entrance gets the corrupted icon.
				if (dungeonEntrance.corruptionState == CorruptionState.Corrupted)
				{
					resourcePath = "PoiCorruptedDungeonCompass";
				}
				else if (dungeonEntrance == missionEasyEntrance)
				{
					resourcePath = "PoiMissionEasyCompass";
				}
				else if (dungeonEntrance == missionHardEntrance)
				{
					resourcePath = "PoiMissionHardCompass";
				}
				else if (dungeonEntrance == missionEpicEntrance)
				{
					resourcePath = "PoiMissionEpicCompass";
				}
				var poi = new SimpleSpriteCompassPoi(Resources.Load<GameObject>(Resource.GetResourcePath(resourcePath, Resource.Type.Poi)), coords, poiParent,
													 dungeonEntrance.position, null);
				poi.sprite = poi.gameObject.GetComponent<UISprite>();
				poi.sprite.depth = 12;
				// Every entrance marker gets range None, whatever its mission.
				poi.range = CompassPoi.Range.None;
				poi.visibleBasedOnRange = true;
				_pois.Add(poi);
			}
			base.Populate();
		}
    }
}
