/*
 * Shows mission, main-quest and daily-quest markers on the world map, in one row per zone instead
 * of one row per region. It keeps the zone overlay's Populate flow, where CreatePOIs fills _pois
 * and AlignPOIs then lays them out. Unlike the zone overlay, an objective here needs only a
 * concrete zone, not a region, and it is shown whichever zone the hero is in. Only the first
 * mission per zone gets a marker. _zoneMissions records that during a single CreatePOIs pass and
 * is cleared at the start of each pass.
 */
using Seltalio.data;
using System.Collections.Generic;
using UnityEngine;
using Seltalio.Common.Extensions;

namespace Seltalio.UI
{
    public class ObjectiveWorldOverlay : ObjectiveZoneOverlay
    {
        /// <summary>
        /// Fixed y offset added to each zone's map location, so the row sits above the zone point
        /// rather than on it.
        /// </summary>
        protected const int WORLD_OBJECTIVE_POI_ICON_DISTANCE = 66;
        /// <summary>
        /// Zones already claimed by a mission in the current CreatePOIs pass; a true value makes
        /// later missions in that zone skip.
        /// </summary>
        private Dictionary<Zone.ZoneId, bool> _zoneMissions = new Dictionary<Zone.ZoneId, bool>();

        public ObjectiveWorldOverlay() : base()
        {
        }

        // ======================================= POI Positioning ========================================

        protected override void CreatePOIs()
        {
            // Clearing this first stops missions from an earlier Populate from suppressing this
            // pass's markers.
            _zoneMissions.Clear();
            base.CreatePOIs();
        }

        protected override void CreateObjectivePOI(QuestObjectiveAbs objective, string poiName)
        {
            // An objective with no location counts as None and is filtered out just below.
            var zoneId = objective.location != null ? objective.location.zoneId : Zone.ZoneId.None;
            if (zoneId != Zone.ZoneId.None && zoneId != Zone.ZoneId.Anywhere && FeatureUnlockSystem.IsGameFeatureUnlocked(Zone.GetMapFeature(zoneId))
                    && !objective.complete)
            {
                // Region None makes the marker take its zone's colour, and AlignPOIs here groups
                // by zone anyway.
                var poi = new ObjectivePOI(Resource.GetResourcePath(poiName, Resource.Type.Poi), Vector2.zero, poiParent, zoneId, Zone.RegionId.None);
                _pois.Add(poi);
            }
        }

        protected override void CreateMissionPOI(Mission mission)
        {
            if (mission != null && mission.objective.location != null)
            {
                // Add POI for only the first mission of the zone.
                if (_zoneMissions.ContainsKey(mission.objective.location.zoneId) && _zoneMissions[mission.objective.location.zoneId])
                {
                    return;
                }
                // The zone is claimed before the base decides whether to add a marker, so a later
                // mission in the same zone is skipped even if this one made none. Missions with no
                // location pass straight to the base.
                _zoneMissions[mission.objective.location.zoneId] = true;
            }

            base.CreateMissionPOI(mission);
        }

        protected override void CreateDailyQuestPOI()
        {
            if (Hero.questManager.HasDailyQuest())
            {
                // On the world map the daily quest is always pinned to OuterSanctum, with no check
                // of the current zone.
                var poi = new ObjectivePOI(Resource.GetResourcePath("PoiDailyQuestMap", Resource.Type.Poi), Vector2.zero, poiParent, Zone.ZoneId.OuterSanctum, Zone.RegionId.None);
                _pois.Add(poi);
            }
        }

        protected override void AlignPOIs()
        {
            // The cast assumes this overlay runs on a WorldMapData map.
            var mapData = this.mapData as WorldMapData;
            var zones = new Dictionary<Zone.ZoneId, List<ObjectivePOI>>();
            zones.CreateValueLists();

            foreach (var poi in _pois)
            {
                var objPoi = poi as ObjectivePOI;
                if (objPoi != null)
                {
                    zones[objPoi.zone].Add(objPoi);
                }
            }

            // Zones with an empty list are skipped.
            foreach (var zone in zones.Keys)
            {
                var listZonePOIs = zones[zone];
                if (listZonePOIs.Count > 0)
                {
                    var loc = mapData.GetZoneLocation(zone);
                    var listTransform = new Transform[listZonePOIs.Count];
                    for (int i = 0; i < listZonePOIs.Count; i++)
                    {
                        listTransform[i] = listZonePOIs[i].gameObject.transform;
                    }
                    // Centring sets each marker's local x around poiParent, with
                    // ZONE_OBJECTIVE_POI_PADDING between markers.
                    listTransform.CenterChildrenHorizontally(ZONE_OBJECTIVE_POI_PADDING, poiParent.transform);
                    listZonePOIs.ForEach(delegate(ObjectivePOI poi) {
                        // The centred x is kept and y is replaced by the fixed offset. For
                        // example, zone location (100, 200) and centred x -20 give (80, 266).
                        poi.mapCoordinates = loc + new Vector2(poi.gameObject.transform.localPosition.x, WORLD_OBJECTIVE_POI_ICON_DISTANCE);
                        poi.gameObject.transform.localPosition = poi.mapCoordinates;
                    });
                }
            }
        }
    }
}
