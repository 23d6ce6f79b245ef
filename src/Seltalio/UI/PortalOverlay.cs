using Seltalio.data;
using DorteVan;
using UnityEngine;

namespace Seltalio.UI
{
    public class PortalOverlay : BaseMapOverlay
    {
        public PortalOverlay() : base()
        {
        }

        public override void Populate()
        {
            foreach (MapPOI poi in _pois)
            {
                poi.gameObject.Destroy();
            }
            _pois.Clear();

            ZonePortal[] portals = Object.FindObjectsOfType<ZonePortal>();
            foreach (ZonePortal portal in portals)
            {
                Zone.ZoneId zone = portal.zone;
                // Portals with no zone or a locked replaced feature get no marker.
                if (zone != Zone.ZoneId.None && FeatureUnlockSystem.IsGameFeatureUnlocked(portal.replacedFeatureId))
                {
                    var poi = new MapPOI(Resource.GetResourcePath("PoiSimple", Resource.Type.Poi),
                        new Vector2(portal.transform.position.x, portal.transform.position.z), poiParent);
                    // The PoiSimple prefab must carry a UISprite, because it is used here without
                    // a null check.
                    UISprite sprite = poi.gameObject.GetComponent<UISprite>();
                    Sprites.SelectSprite(sprite, Zone.GetIcon(zone));
                    sprite.MakePixelPerfect();

                    // Portals to other zones open the travel popup when tapped
                    if (zone != GameController.world.currentZone.zoneId)
                    {
                        // NGUI sends clicks only to widgets with a collider, so portals to the
                        // current zone, which get none, are not tappable.
                        NGUITools.AddWidgetCollider(poi.gameObject);
                        // The feature name is captured now but checked only on tap, so tapping
                        // while the zone's map is locked does nothing.
                        string zoneMapFeature = Zone.GetMapFeature(zone);
                        UIEventListener.Get(poi.gameObject).onClick = delegate(GameObject go) {
                            if (FeatureUnlockSystem.IsGameFeatureUnlocked(zoneMapFeature))
                            {
                                UIController.instance.CreateZoneTravelPopup(zone, null);
                            }
                        };
                    }
                    _pois.Add(poi);
                }
            }

            base.Populate();
        }
    }
}
