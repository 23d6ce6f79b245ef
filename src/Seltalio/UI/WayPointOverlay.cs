/*
 * Rebuilds the waypoint markers on the map after destroying the previous ones. Every discovered
 * waypoint gets a WayPointPOI. When tester POIs are on, the undiscovered waypoint targeted by the
 * main quest's current waypoint objective gets a debug marker.
 */
using Seltalio.data;

using UnityEngine;

namespace Seltalio.UI
{
    public class WayPointOverlay : BaseMapOverlay
    {
        #region Public Methods

        public override void Populate()
        {
            foreach (MapPOI poi in _pois) {
                poi.gameObject.Destroy();
            }

            _pois.Clear();

            // In the InnerSanctum zone no waypoint markers are added.
            if (GameController.world.currentZone.zoneId != Zone.ZoneId.InnerSanctum) {
                foreach (var waypoint in WayPointData.waypoints) {
                    // World x and z form the 2D map coordinate; y is stored as the marker's
                    // height.
                    var poiPos = new Vector2(waypoint.position.x, waypoint.position.z);

                    if (waypoint.discovered) {
                        var wayPointPoi = new WayPointPOI(Resource.GetResourcePath("PoiWaypointMap", Resource.Type.Poi), poiPos, poiParent);
                        wayPointPoi.wayPointHeight = waypoint.position.y;
                        wayPointPoi.wayPoint = waypoint;
                        _pois.Add(wayPointPoi);
                    }
                    else if (CompassModule.showTesterPOIs && Hero.questManager.HasMainQuest()) {
                        if (Hero.questManager.mainQuest.currentObjective is WaypointObjective) {
                            // Assumes the objective's first event argument is a
                            // WaypointQuestEventArgs, and matches waypoints by name.
                            if (waypoint.name == ((WaypointQuestEventArgs)Hero.questManager.mainQuest.currentObjective.questEventArgs[0]).wayPoint.name) {
                                _pois.Add(new MapPOI("Resources/Prefabs/Map/POI/PoiDebug", poiPos, poiParent));
                            }
                        }
                    }
                }
            }

            base.Populate();
        }

        #endregion Public Methods
    }
}
