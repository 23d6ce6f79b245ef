/*
 * Rebuilds compass markers for every ZonePortal in the scene whose zone is set and whose replaced
 * feature is unlocked, each showing its destination zone's icon.
 */
using Seltalio.data;
using Seltalio.UI.Map;
using DorteVan;
using UnityEngine;

namespace Seltalio.UI
{
    public class PortalCompassOverlay : BaseCompassOverlay
    {
        public PortalCompassOverlay() : base()
        {
        }

        public override void Populate()
        {
            foreach (CompassPoi poi in _pois)
            {
                poi.gameObject.Destroy();
            }
            _pois.Clear();

            // The scene is searched again on every Populate, so portals added or removed show up
            // after the next call.
            ZonePortal[] portals = Object.FindObjectsOfType<ZonePortal>();
            foreach (ZonePortal portal in portals)
            {
                if (portal.zone != Zone.ZoneId.None && FeatureUnlockSystem.IsGameFeatureUnlocked(portal.replacedFeatureId))
                {
                    var poi = new SimpleSpriteCompassPoi(Resources.Load<GameObject>(Resource.GetResourcePath("PoiSimpleCompass", Resource.Type.Poi)),
                        new Vector2(portal.transform.position.x, portal.transform.position.z), poiParent, portal.transform.position, portal.gameObject);
                    poi.sprite = poi.gameObject.GetComponent<UISprite>();
                    Sprites.SelectSprite(poi.sprite, Zone.GetIcon(portal.zone));
                    poi.sprite.MakePixelPerfect();
                    poi.sprite.depth = 12;
                    // Starting at None makes SimpleSpriteCompassPoi apply the first real range at
                    // once instead of tweening to it.
                    poi.range = CompassPoi.Range.None;
                    poi.visibleBasedOnRange = true;
                    _pois.Add(poi);
                }
            }

            base.Populate();
        }
    }
}
