/*
 * Map projection data for region, zone and world maps. Each subclass turns a world position into
 * map coordinates using the zone's origin and size, the map's pixel size, its margins and a zoom
 * factor. Region maps measure from the bottom-left corner, zone maps centre on the map and clamp
 * and zoom the result, and the world map uses fixed per-zone locations instead. The texture size
 * is read from the loaded resource once and cached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Seltalio.data
{
    [Serializable()]
    public class MapData
    {
        /// <summary>
        /// These are pixel margins around the drawable part of a map image. The horizontal and
        /// vertical totals are subtracted from mapSize to get the inner area.
        /// </summary>
        public struct MapMargins
        {
            public int left;
            public int right;
            public int top;
            public int bottom;

            public int horizontal { get { return left + right; } }
            public int vertical { get { return top + bottom; } }
            static public MapMargins zero { get { return new MapMargins { left = 0, right = 0, top = 0, bottom = 0 }; } }
        }

        public string textureName = string.Empty;
        public Vector2 zoneOrigin = Vector2.zero; // world coordinates
        public Vector2 zoneSize = Vector2.zero; // world sizes
        public Bounds mapBounds = new Bounds(Vector3.zero, Vector3.zero);
        public MapMargins mapMargins = MapMargins.zero;
        public Vector2 mapSize = Vector2.zero; // map image coordinates
        public float mapZoom = 1f;

        public Vector2 mapWidgetSize { get { return new Vector2(mapSize.x * mapZoom, mapSize.y * mapZoom); } }

        private bool _calculatedTextureSize = false;
        /// <summary>
        /// Loads the texture named by textureName only to read its width and height, caches them
        /// and unloads the asset. If loading fails, it logs an error, returns (1, 1) and tries
        /// again on the next read, because the flag stays false.
        /// </summary>
        public Vector2 textureSize
        {
            get
            {
                if (_calculatedTextureSize == false)
                {
                    Texture2D textureInfo = Resources.Load<Texture2D>(textureName);
                    if (textureInfo != null)
                    {
                        _mapTextureSize = new Vector2(textureInfo.width, textureInfo.height);
                        _calculatedTextureSize = true;
                        Resources.UnloadAsset(textureInfo);
                    }
                    else
                    {
                        Log.Error("Cannot load the map texture to determine its size");
                    }
                }

                return _mapTextureSize;
            }
        }
        private Vector2 _mapTextureSize = Vector2.one;

        public virtual Vector2 WorldToMap(Vector2 worldPos)
        {
            return Vector2.zero;
        }

        /// <summary>
        /// Moves the origin to the image centre and flips y, then scales by mapZoom. With mapSize
        /// (200, 100), zoom 2 and image point (150, 20): (150 - 100, 50 - 20) = (50, 30), which
        /// times 2 gives (100, 60).
        /// </summary>
        public virtual Vector2 ImageToMap(Vector2 imageCoord)
        {
            return new Vector2(imageCoord.x - (mapSize.x / 2.0f), (mapSize.y / 2.0f) - imageCoord.y) * mapZoom;
        }
    }

    [Serializable()]
    public class RegionMapData : MapData
    {
        public RegionMapData()
            : base()
        {
        }

        /// <summary>
        /// Normalises the position within the zone rectangle, scales it to the inner map size and
        /// adds the left and bottom margins. The result is unclamped and unzoomed. Example: mapSize
        /// (1000, 800), left and right margins 50, top 20, bottom 30, zone (0, 0) size (500, 400),
        /// world (250, 100) gives x = 900 * 0.5 + 50 = 500 and y = 750 * 0.25 + 30 = 217.5.
        /// </summary>
        public override Vector2 WorldToMap(Vector2 worldPos)
        {
            float mapTextureWidth = mapSize.x - mapMargins.horizontal;
            float worldX = (worldPos.x - zoneOrigin.x) / zoneSize.x;
            float textureX = (mapTextureWidth * worldX) + mapMargins.left;

            float mapTextureHeight = mapSize.y - mapMargins.vertical;
            float worldY = (worldPos.y - zoneOrigin.y) / zoneSize.y;
            float textureY = (mapTextureHeight * worldY) + mapMargins.bottom;
            return new Vector2(textureX, textureY);
        }
    }

    [Serializable()]
    public class ZoneMapData : MapData
    {
        public List<RegionBannerLocation> bannerLocations = new List<RegionBannerLocation>();

        public ZoneMapData()
            : base()
        {
        }

        /// <summary>
        /// Works like the region projection but centred. textureMax is half the inner size plus
        /// half the far-minus-near margin difference. With mapSize.x 1000, left 100, right 0: inner
        /// width 900, textureMaxX = 450 + (50 - 100) = 400, so the zone's left edge maps to -400.
        /// The value is clamped before zoom, so off-zone positions stay on the edge.
        /// </summary>
        public override Vector2 WorldToMap(Vector2 worldPos)
        {
            float mapTextureWidth = mapSize.x - mapMargins.horizontal;
            float worldX = (worldPos.x - zoneOrigin.x) / zoneSize.x;
            float textureMaxX = (mapTextureWidth * 0.5f) + (mapMargins.horizontal * 0.5f - mapMargins.left);
            float textureX = (mapTextureWidth * worldX) - textureMaxX;

            float mapTextureHeight = mapSize.y - mapMargins.vertical;
            float worldY = (worldPos.y - zoneOrigin.y) / zoneSize.y;
            float textureMaxY = (mapTextureHeight * 0.5f) + (mapMargins.vertical * 0.5f - mapMargins.bottom);
            float textureY = (mapTextureHeight * worldY) - textureMaxY;

            // verify maps boundaries
            textureX = Mathf.Clamp(textureX, -mapTextureWidth * 0.5f, mapTextureWidth * 0.5f);
            textureY = Mathf.Clamp(textureY, -mapTextureHeight * 0.5f, mapTextureHeight * 0.5f);

            return new Vector2(textureX * mapZoom, textureY * mapZoom);
        }

        public RegionBannerLocation GetBannerLocationForRegion(Zone.RegionId regionId)
        {
            // Linear search in which the first entry with a matching id wins; null means there is
            // none.
            foreach (RegionBannerLocation region in bannerLocations)
            {
                if (region.regionId == regionId)
                {
                    return region;
                }
            }

            return null;
        }

        public class RegionBannerLocation
        {
            public Zone.RegionId regionId;
            public Vector2 location = Vector2.zero;
        }
    }

    public class WorldMapData : MapData
    {
        private Dictionary<Zone.ZoneId, Vector2> _zoneLocations = new Dictionary<Zone.ZoneId, Vector2>();

        public WorldMapData()
            : base()
        {
        }

        public override Vector2 WorldToMap(Vector2 worldPos)
        {
            // world coordinate system isn't supported by this class, we use hardcoded text coordinates for zones
            Log.Error("World to map conversions aren't supported");
            return worldPos;
        }

        public void SetZoneLocation(Zone.ZoneId zone, Vector2 location)
        {
            // Overwrites any earlier location stored for the same zone.
            _zoneLocations[zone] = location;
        }

        public Vector2 GetZoneLocation(Zone.ZoneId zone)
        {
            // An unknown zone logs an error and yields the origin instead of throwing.
            if (_zoneLocations.ContainsKey(zone))
            {
                return _zoneLocations[zone];
            }
            else
            {
                Log.Error("Unknown world map location for " + zone);
                return Vector2.zero;
            }
        }
    }
}
