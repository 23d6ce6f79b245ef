/*
 * Rebuilds the throne map marker, placing at most one icon where the guardian matching the hero's
 * relic stands, but only in the inner sanctum while the main quest's objective targets a relic.
 */
using UnityEngine;
using System;
using System.Linq;
using Seltalio.data;

namespace Seltalio.UI {
public class ThroneOverlay : BaseMapOverlay {
    #region BaseMapOverlay implementation

    public override void Populate () {
        // Old markers are destroyed before rebuilding so repeated calls never stack duplicates.
        foreach (MapPOI poi in _pois)
            poi.gameObject.Destroy ();
        _pois.Clear ();

        if (GameController.world.currentZone.zoneId == Zone.ZoneId.InnerSanctum && Hero.questManager.mainQuest != null) {
            // An empty list or a non-relic first event yields null, so nothing is added.
            RelicQuestEventArgs questEvent = Hero.questManager.mainQuest.currentObjective.questEventArgs.FirstOrDefault () as RelicQuestEventArgs;
            if (questEvent != null && questEvent.relicQuestEventAction == RelicQuestEventArgs.RelicQuestEventAction.TARGET) {
                Vector3 position = GuardianData.datasource.guardians.Find (guardian => guardian.id == Hero.inventory.relic.skeletonId).position;
                // The world x and z become map coordinates, dropping height.
                MapPOI poi = new MapPOI (Resource.GetResourcePath ("PoiSimple", Resource.Type.Poi), new Vector2 (position.x, position.z), poiParent);
                UISprite icon = poi.gameObject.GetComponent<UISprite> ();
                icon.SelectSprite (SpriteID.HighResAtlas_icon_throne);
                icon.MakePixelPerfect ();
                _pois.Add (poi);
            }
        }
        // Runs after the marker joins _pois.
        base.Populate ();
    }

    #endregion
}
}
