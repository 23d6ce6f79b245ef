/*
 * Rebuilds the map markers for dungeons. Inside a dungeon it adds one marker for each of the
 * entrance and exit portals that exists and is active in the hierarchy, and both use the same
 * icon. Outside a dungeon it goes through the zone's entrance spawn data. It adds a marker for
 * each entrance that has an open controller and is not hidden. Corrupted entrances get the
 * corrupted icon.
 */
using System;
using UnityEngine;
using Seltalio.data;
using ZoneSystem;

namespace Seltalio.UI
{
    /// <summary>
	/// Overlay responsible for populating map with pois on Dungeons.
	/// </summary>
	public class DungeonOverlay : BaseMapOverlay
    {
        public override void Populate()
		{			
			foreach (MapPOI poi in _pois)
			{
				UnityUtilitiesWP8.ExtensionMethods.Destroy(poi.gameObject);
			}
			_pois.Clear();
			if (Hero.isInsideDungeon)
			{
				var entrancePortal = GameController.world.currentZone.currentDungeon.entrancePortal;
				var exitPortal = GameController.world.currentZone.currentDungeon.exitPortal;
				// A portal that exists but is inactive in the hierarchy gets no marker.
				if (entrancePortal != null && entrancePortal.activeInHierarchy)
				{
					var poi = new MapPOI(Resource.GetResourcePath("PoiDungeonMap", Resource.Type.Poi), new Vector2(entrancePortal.transform.position.x, entrancePortal.transform.position.z), poiParent);
					_pois.Add(poi);
				}
				if (exitPortal != null && exitPortal.activeInHierarchy)
				{
					var poi = new MapPOI(Resource.GetResourcePath("PoiDungeonMap", Resource.Type.Poi), new Vector2(exitPortal.transform.position.x, exitPortal.transform.position.z), poiParent);
					_pois.Add(poi);
				}
			}
			else
			{
				// Reads the spawn data's entrance list directly. The hidden flag filters the map
				// here, while the compass overlay does not check it.
				foreach (DungeonEntrance dungeonEntrance in GameController.world.currentZone.dungeonSpawnManager.dungeonEntranceSpawnData.dungeonEntrances)
				{
					if (dungeonEntrance.dungeonEntranceController && dungeonEntrance.dungeonEntranceController.open && !dungeonEntrance.hidden)
					{
						// Any corruption state other than Corrupted uses the normal icon.
						var poi = new MapPOI(Resource.GetResourcePath(dungeonEntrance.corruptionState != Sector.CorruptionState.Corrupted
							? "PoiDungeonMap"
							: "PoiCorruptedDungeonMap", Resource.Type.Poi), new Vector2(dungeonEntrance.position.x, dungeonEntrance.position.z), poiParent);
						_pois.Add(poi);
					}
				}
			}
			base.Populate();
		}
	}
}
