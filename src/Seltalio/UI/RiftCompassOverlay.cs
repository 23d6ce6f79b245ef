/*
 * Builds compass markers for the active rifts in the current dungeon, or in the current zone when
 * the hero is outside one. Each marker follows its rift's game object, and the rift can remove its
 * own marker through onRemoveMapPoi.
 */
using System.Collections.Generic;
using Seltalio.data;
using Seltalio.UI.Map;
using UnityEngine;

namespace Seltalio.UI
{
    public class RiftCompassOverlay : BaseCompassOverlay
    {
        public RiftCompassOverlay() : base()
        {
        }

        public override void Populate()
        {
            foreach (CompassPoi existing in _pois)
            {
                existing.gameObject.Destroy();
            }
            _pois.Clear();

            List<RiftSpawnPoint> spawnPoints = null;
            // Inside a dungeon only the dungeon's spawn points are read; the zone's are ignored.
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
                // Only rifts whose object exists, is active in the hierarchy and has
                // corruptionState equal to 1 get a marker.
                if (rift != null && rift.riftGameObject != null && rift.riftGameObject.activeInHierarchy && rift.corruptionState == 1)
                {
                    string poiName = "PoiUnknownCompass";
                    // When the tester flag is on and the main quest's current objective is a
                    // RiftObjective, every shown rift gets the PoiDebug icon.
                    if (CompassModule.showTesterPOIs && Hero.questManager.HasMainQuest() &&
                        Hero.questManager.mainQuest.currentObjective is RiftObjective && rift.corruptionState == 1)
                    {
                        poiName = "PoiDebug";
                    }
                    var poi = new SimpleSpriteCompassPoi(Resources.Load<GameObject>(Resource.GetResourcePath(poiName, Resource.Type.Poi)),
                        new Vector2(rift.riftGameObject.transform.position.x, rift.riftGameObject.transform.position.z), poiParent,
                        rift.riftGameObject.transform.position, rift.riftGameObject);
                    poi.sprite = poi.gameObject.GetComponent<UISprite>();
                    poi.sprite.depth = 12;
                    poi.visibleBasedOnRange = true;
                    // The callback is assigned, not added, so each Populate points it at the
                    // newest marker for this rift.
                    spawnPoint.rift.onRemoveMapPoi = delegate {
                        RemovePoi(poi);
                    };
                    // No sprite depth is set per range here; SimpleSpriteCompassPoi changes it
                    // when ranges arrive.
                    _pois.Add(poi);
                }
            }

            base.Populate();
        }
    }
}
