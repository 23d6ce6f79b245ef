/*
 * Places markers for the hero's missions, main-quest objective and daily quest on the current
 * zone's map, in rows on each region's banner. Populate destroys the old markers, rebuilds _pois
 * through CreatePOIs, runs the base Populate, then positions the markers with AlignPOIs.
 * ObjectiveWorldOverlay overrides these steps for the world map. An objective gets a marker only
 * if it has a concrete zone and region, its zone's map feature is unlocked, it is not complete,
 * and it lies in the current zone but not in InnerSanctum.
 */
using Seltalio;
using Seltalio.data;
using Seltalio.UI;
using Seltalio.Controllers;
using System.Collections.Generic;
using UnityEngine;
using Seltalio.Common.Extensions;

namespace Seltalio.UI
{
    public class ObjectiveZoneOverlay : BaseMapOverlay
    {
        /// <summary>
        /// Gap between adjacent markers in a row; the world overlay uses it too.
        /// </summary>
        protected const int ZONE_OBJECTIVE_POI_PADDING = 8;
        private const float OBJECTIVE_POI_WIDTH = 45; // width of the objective icons from which we calculate total width

        public ObjectiveZoneOverlay() : base()
        {
        }

        /// <summary>
        /// The steps must run in this order, since AlignPOIs works on the list that CreatePOIs and
        /// the base Populate leave behind.
        /// </summary>
        public override void Populate()
        {
            foreach (MapPOI poi in _pois)
            {
                // The old game objects are destroyed before the list is cleared, or they would
                // stay on screen untracked.
                poi.gameObject.Destroy();
            }
            _pois.Clear();

            // Populate List
            CreatePOIs();

            // Clean up POIs
            base.Populate();

            // Align POIs
            AlignPOIs();
        }

        // ======================================= Debug ========================================

        private void CreateDebugPOIs()
        {
            // Puts a daily-quest marker on every region of the current zone only, one per region
            // banner.
            foreach (Zone zone in Seltalio.data.GameController.world.zones.Values)
            {
                if (zone != Seltalio.data.GameController.world.currentZone) continue;

                foreach (Seltalio.data.Region region in zone.regions)
                {
                    SetPOIOnLocation(zone, region);
                }
            }
        }

        private void SetPOIOnLocation(Zone zone, Seltalio.data.Region region)
        {
            var poi = new ObjectivePOI(Resource.GetResourcePath("PoiDailyQuestMap", Resource.Type.Poi), Vector2.zero, poiParent, zone.zoneId, region.regionId);
            _pois.Add(poi);
        }

        // ======================================= POI Positioning ========================================
        protected virtual void CreatePOIs()
        {
            //Create object POIs
            CreateMissionPOI(Hero.questManager.missionManager.easyMission);
            // Call order matters to ObjectiveWorldOverlay, which keeps only the first mission
            // marker per zone, so easy beats hard and hard beats epic.
            CreateMissionPOI(Hero.questManager.missionManager.hardMission);
            CreateMissionPOI(Hero.questManager.missionManager.epicMission);
            if (Hero.questManager.mainQuest != null)
            {
                CreateObjectivePOI(Hero.questManager.mainQuest.currentObjective, Hero.questManager.mainQuest.mapPoiName);
            }
            if (Hero.questManager.HasDailyQuest())
            {
                CreateDailyQuestPOI();
            }
        }

        protected virtual void CreateMissionPOI(Mission mission)
        {
            if (mission != null)
            {
                // Every mission uses the same icon, whatever its difficulty.
                CreateObjectivePOI(mission.objective, MissionManager.GetMapPoiForMission());
            }
        }

        protected virtual void CreateDailyQuestPOI()
        {
            // On a zone map the daily-quest marker appears only inside OuterSanctum, fixed to the
            // OuterSanctumTheFall region.
            if (GameController.world.currentZone.zoneId == Zone.ZoneId.OuterSanctum)
            {
                var poi = new ObjectivePOI(Resource.GetResourcePath("PoiDailyQuestMap", Resource.Type.Poi), Vector2.zero, poiParent, Zone.ZoneId.OuterSanctum, Zone.RegionId.OuterSanctumTheFall);
                _pois.Add(poi);
            }
        }

        protected virtual void CreateObjectivePOI(QuestObjectiveAbs objective, string poiName)
        {
            // A missing location turns both ids into None, which the filter below rejects.
            var zoneId = objective.location != null ? objective.location.zoneId : Zone.ZoneId.None;
            var regionId = objective.location != null ? objective.location.regionId : Zone.RegionId.None;
            if (zoneId != Zone.ZoneId.None && zoneId != Zone.ZoneId.Anywhere && regionId != Zone.RegionId.None &&
                    regionId != Zone.RegionId.Anywhere && FeatureUnlockSystem.IsGameFeatureUnlocked(Zone.GetMapFeature(zoneId))
                    && !objective.complete)
            {
                // Objectives in other zones are dropped here; the world overlay's override leaves
                // out this check.
                if (zoneId != GameController.world.currentZone.zoneId) return;
                // InnerSanctum gets no objective markers even when it is the current zone.
                if (zoneId == Zone.ZoneId.InnerSanctum) {
                    return;
                }
                var poi = new ObjectivePOI(Resource.GetResourcePath(poiName, Resource.Type.Poi), Vector2.zero, poiParent, zoneId, regionId);
                _pois.Add(poi);
            }
        }

        protected virtual void AlignPOIs()
        {
            var regions = new Dictionary<Zone.RegionId, List<ObjectivePOI>>();
            regions.CreateValueLists();

            foreach (var poi in _pois)
            {
                var objPoi = poi as ObjectivePOI;
                if (objPoi != null)
                {
                    // Each marker joins its region's row, so several objectives in one region
                    // share a banner.
                    regions[objPoi.region].Add(objPoi);
                }
            }

            // The cast assumes this overlay runs on a ZoneMapData map.
            var mapData = this.mapData as ZoneMapData;

            foreach (var region in regions.Keys)
            {
                var listRegionPOIs = regions[region];

                if (listRegionPOIs.Count > 0)
                {
                    ZoneMapData.RegionBannerLocation bannerLocation = mapData.GetBannerLocationForRegion(region);

                    // If a region has no banner, its markers are left unpositioned and only an
                    // error is logged.
                    if (bannerLocation != null)
                    {
                        // The banner point is stored in image space and converted to map space
                        // here.
                        var loc = mapData.ImageToMap(bannerLocation.location);
                        var listTransform = new Transform[listRegionPOIs.Count];
                        for (int i = 0; i < listRegionPOIs.Count; i++)
                        {
                            listTransform[i] = listRegionPOIs[i].gameObject.transform;
                        }
                        // Centring treats every icon as exactly OBJECTIVE_POI_WIDTH wide instead
                        // of measuring it.
                        listTransform.CenterTransformsHorizontalFixedWidth(OBJECTIVE_POI_WIDTH, ZONE_OBJECTIVE_POI_PADDING);
                        listRegionPOIs.ForEach(delegate(ObjectivePOI poi) {
                            // The y offset is zero, so the row is centred on the banner point
                            // itself, unlike the world overlay's raised rows.
                            poi.mapCoordinates = loc + new Vector2(poi.gameObject.transform.localPosition.x, 0);
                            poi.gameObject.transform.localPosition = poi.mapCoordinates;
                        });
                    } else
                    {
                        Log.Error("{0} POIs cannot be positioned because banner location was not found in map data".Populate(region));
                    }
                }
            }
        }

        protected override void ConvertWorldCoordToMapCoord(MapPOI poi)
        {
            // Nothing to be done. Objective POIs are already placed on the right spot.
        }
        // ======================================= POI Positioning ========================================
    }
}
