/*
 * Map counterpart of RiftCompassOverlay: the same rifts under the same filter, drawn as plain
 * MapPOIs at each rift's ground-plane x and z. Unlike the compass version, it sets no removal
 * callback, so its markers change only when Populate runs again.
 */
using System.Collections.Generic;
using Seltalio.data;
using UnityEngine;

namespace Seltalio.UI
{
    public class RiftOverlay : BaseMapOverlay
    {
        public RiftOverlay() : base()
        {
        }

        public override void Populate()
        {
            foreach (MapPOI poi in _pois)
            {
                poi.gameObject.Destroy();
            }
            _pois.Clear();

            List<RiftSpawnPoint> spawnPoints = null;
            // The spawn manager is chosen the same way as on the compass, dungeon first.
            if (Hero.isInsideDungeon)
            {
                spawnPoints = GameController.world.currentZone.currentDungeon.riftSpawnManager.GetSpawnPoints();
            }
            else
            {
                spawnPoints = GameController.world.currentZone.riftSpawnManager.GetSpawnPoints();
            }

            foreach (RiftSpawnPoint spawnPoint in spawnPoints)
            {
                Rift rift = spawnPoint.rift;
                // The same filter as the compass, so the map and the compass list the same rifts.
                if (rift != null && rift.riftGameObject != null && rift.riftGameObject.activeInHierarchy && rift.corruptionState == 1)
                {
                    string poiName = "PoiUnknownMap";
                    if (CompassModule.showTesterPOIs && Hero.questManager.HasMainQuest() &&
                        Hero.questManager.mainQuest.currentObjective is RiftObjective && rift.corruptionState == 1)
                    {
                        // The tester icon replaces only the name, and the marker itself is built
                        // the same way.
                        poiName = "PoiDebug";
                    }
                    var poi = new MapPOI(Resource.GetResourcePath(poiName, Resource.Type.Poi),
                        new Vector2(rift.riftGameObject.transform.position.x, rift.riftGameObject.transform.position.z), poiParent);
                    _pois.Add(poi);
                }
            }

            base.Populate();
        }
    }
}
