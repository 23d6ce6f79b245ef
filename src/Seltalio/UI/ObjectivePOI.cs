/*
 * A map marker tied to a zone and a region, tinted once when it is built. The overlays group these
 * markers by region or by zone to lay them out in rows.
 */
using Seltalio.data;
using UnityEngine;

namespace Seltalio.UI
{
    public class ObjectivePOI : MapPOI
    {
        public Zone.RegionId region { get; private set; }
        public Zone.ZoneId zone { get; private set; }

        public ObjectivePOI(string resource, Vector2 coord, GameObject poiParent, Zone.ZoneId objectiveZone, Zone.RegionId objectiveRegion)
            : base(resource, coord, poiParent)
        {
            region = objectiveRegion;
            zone = objectiveZone;

            // This runs after both ids are set, because the tint is picked from them.
            SetBackgroundColor();
        }

        private void SetBackgroundColor()
        {
            var sprite = gameObject.GetComponent<UIWidget>();
            if (sprite != null)
            {
                Color color;
                // None and Anywhere name no single region, so the zone's colour is used; any other
                // region uses its own colour. An object without a UIWidget gets no tint.
                if (region == Zone.RegionId.None || region == Zone.RegionId.Anywhere)
                {
                    color = Zone.GetMapPoiColor(zone);
                } else
                {
                    color = data.Region.GetMapPoiColor(region);
                }
                sprite.color = color;
            }
        }
    }
}
