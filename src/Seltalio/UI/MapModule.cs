/*
 * Runs an in-game map panel in one of three modes: world, zone or dungeon. SetMapMode picks the
 * data source: world data built in Init, the current zone's map data, or a dungeon map drawn at
 * runtime from tile controllers. UpdateOverlays then enables the overlay types for that mode, and
 * Populate hands them that data. Each frame, LateUpdate moves the player marker, Update eases the
 * panel toward the target stored by CalculateMapPosToCenterOnPoi, and off-screen sticky markers
 * are repositioned. Init must run first, because Show, SetMapMode and the per-frame methods all
 * use the player marker it creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Seltalio.Common;
using Seltalio.Common.Extensions;
using Seltalio.Common.Timer;
using Seltalio.data;
using Seltalio.data.strings;
using UnityEngine;

namespace Seltalio.UI {

    /**
     * The main idea of the MapModule is to have the opportunity to choose one of the three map modes and use appropriate kind of POIs in them.
     *
     * Attention! Adding a new POI type, except change to pixel perfect POIs, should be placed in appropriate nest of Overlays, which are inherited from BaseMapOverlay.
     * BaseMapOverlay is a base nest for all overlays and their POIs, and THAT'S IMPORTANT: IT SHOULD BE CONTROLLED FROM WITHIN THE MODULE! DON'T CHANGE OVERLAY'S properties\POIs FROM OUTSIDE THE MODULE!!!
     * Bad example: Module.overlay.prop = value;                                       GOOD EXAMPLE: Module.prop = value;
     * and just add some members and publics methods to it, which will set and return the general value of overlay's properties to use in module.
     *
     * When the map mode changes, UpdateOverlays() enables the overlays that belong to that MapMode and lets every enabled overlay populate its POIs.
     *
     */
    public partial class MapModule : UIModule {
        /// <summary>
        /// Added to each filler cell's width and height and to the side strips' height. Fillers are
        /// centred on their cell, so one tile size plus 2 reaches one pixel past the cell on every
        /// side.
        /// </summary>
        const int TILE_MARGIN = 2;

        /// <summary>
        /// Tells AddMarginTile which strip to build and on which axis to move it away from the map.
        /// </summary>
        enum Side {
            Top,
            Left,
            Bottom,
            Right
        }

        /// <summary>
        /// Carries the dungeon map measurements from CreateDungeonMap to AddMarginTile. The panel
        /// and map sizes are in UI pixels. left/right/top/bottom are the extreme cell centres found
        /// by the filler scan, with top the smallest Y and bottom the largest, since the whole map
        /// is turned 180 degrees. tileSizeX/Y is one room tile in pixels.
        /// </summary>
        struct MapPayload {
            public float panelWidth;
            public float panelHeight;
            public float mapWidth;
            public float mapHeight;
            public int left;
            public int right;
            public int top;
            public int bottom;
            public int tileSizeX;
            public int tileSizeY;
        }

        /// <summary>
        /// When true, UpdateOverlays appends TESTER_OVERLAY_TYPES to the enabled set in zone and
        /// dungeon modes, never in world mode. It is static, so it applies to every MapModule at
        /// once.
        /// </summary>
        public static bool showTesterPOIs = false;

        /// <summary>
        /// Used to simplify Localisation string injections for Zone Map 1, which contains multiple players.
        /// </summary>
        public static Vector3 playerPosition = Vector3.zero;
        /// <summary>
        /// Calls after zones map requested
        /// </summary>
        public event Action OnZoneMapRequest;

        /// <summary>
        /// Set by CenterMapOnPoi. Update reads it and eases the panel toward the computed target.
        /// It is cleared when that easing finishes or when OnPress sees a press on the map.
        /// </summary>
        private bool _animateMapToPlayerPos = false;
        /// <summary>
        /// Seconds elapsed in the current centring animation. Update passes SmoothStep of it as the
        /// lerp factor and stops once it reaches 1, so the animation lasts about one second.
        /// </summary>
        private float _animationFraction;
        /// <summary>
        /// A single fraction shared by all sticky POIs. UpdateStickyLocation adds deltaTime to it
        /// once per off-screen POI per frame and wraps it to 0 past 1, so more off-screen POIs
        /// advance it faster.
        /// </summary>
        private float _animStickyFraction;
        /// <summary>
        /// Acts as a one-shot request. The first LateUpdate outside world mode that sees it calls
        /// CenterMapOnPoi, which clears it, so the map snaps to the player once rather than
        /// following. Hide sets it again for the next time the map is shown.
        /// </summary>
        private bool _centerMapOnPlayer = true;
        /// <summary>
        /// Always the negation of _computedMapLocation in x and y. Moving the panel transform one
        /// way and its clip offset the other way scrolls the content while the visible window stays
        /// in place on screen.
        /// </summary>
        private UnityEngine.Vector4 _computedClipRangeOffset = Vector4.zero;

        private Vector3 _computedMapLocation = Vector3.zero;
        /// <summary>
        /// Root of the drawn dungeon map. SetMapMode builds it only while this compares null, and
        /// UnloadDungeonTiles destroys it when the world leaves a dungeon.
        /// </summary>
        private GameObject _dungeonMap;
        [SerializeField] private Color32 _dungeonTileColor = Color.black;
        /// <summary>
        /// Pixels per unit of Config.DUNGEON_TILE_SIZE and Config.DUNGEON_DOOR_SIZE. With a tile
        /// size of 6, for example, a room tile is drawn 60 pixels wide.
        /// </summary>
        private readonly Vector2 _dungeonTileScalePixels = new Vector2(10, 10);

        /// <summary>
        /// Assigned to the zone texture only for the InnerSanctum zone in SetupZoneMapMasks. Every
        /// other zone sets the material back to null.
        /// </summary>
        [SerializeField] private Material _innerSanctumZoneMapMaterial;
        /// <summary>
        /// Stays None until the first SetMapMode call that reaches a mode assignment. A zone
        /// without map data returns early and leaves the previous mode in place.
        /// </summary>
        private MapMode _currentMapMode = MapMode.None;
        private MapData _mapData;
        [SerializeField] private UIWidget _mapDragWidget;
        [SerializeField] private MapEventListener _mapEventListener;

        /// <summary>
        /// Each overlay here is enabled or disabled by UpdateOverlays according to its exact
        /// runtime type. UpdateStickyPositions walks all of them every frame, enabled or not.
        /// </summary>
        private readonly List<BaseMapOverlay> _mapOverlays = new List<BaseMapOverlay>();
        [SerializeField] GameObject _mountainBanner;
        [SerializeField] GameObject _swampBanner;
        [SerializeField] GameObject _forestBanner;
        [SerializeField] GameObject _sanctumBanner;
        [SerializeField] GameObject _innerSanctumBanner;

        [SerializeField]
        UISprite _mountainIcon;

        [SerializeField]
        UISprite _swampIcon;

        [SerializeField]
        UISprite _forestIcon;

        [SerializeField]
        UISprite _sanctumIcon;

        [SerializeField]
        UISprite _innerSanctumIcon;

        /// <summary>
        /// Player marker created in Init. Its centre callback is CenterMapOnPoi, and it takes part
        /// in the sticky edge handling while its sticky flag is set.
        /// </summary>
        PlayerPOI _myLocation;
        /// <summary>
        /// Taken from Hero.ingameModel in Show. While it is null, UpdatePlayerPosition returns
        /// without moving the marker.
        /// </summary>
        Transform _player;
        /// <summary>
        /// Fixed world-map spots for the player marker, one per zone. UpdatePlayerPosition copies
        /// one of them in world mode and then adds _playerPoiWorldOffset to its Y.
        /// </summary>
        [UsedImplicitly, SerializeField] GameObject _playerAnchorInnerSanctum;
        [UsedImplicitly, SerializeField] GameObject _playerAnchorOuterSanctum;
        [UsedImplicitly, SerializeField] GameObject _playerAnchorMountain;
        [UsedImplicitly, SerializeField] GameObject _playerAnchorForest;
        [UsedImplicitly, SerializeField] GameObject _playerAnchorSwamp;

        [SerializeField] GameObject _playerPoiPrefab;
        UIWidget _playerPoiWidget;
        [SerializeField] GameObject _playerStickyPoiPrefab;
        [SerializeField] GameObject _poiParent;

        /// <summary>
        /// Overlay types that UpdateOverlays enables for each mode. Matching uses Contains on
        /// GetType, so only exact types count, not subclasses. MapMode.None has no entry. Some
        /// types, such as DungeonOverlay and EnemyOverlay, are listed under more than one mode.
        /// </summary>
        readonly Dictionary<MapMode, List<Type>> MAPMODE_OVERLAY_TYPES = new Dictionary<MapMode, List<Type>>() {
            {
                MapMode.Dungeon, new List<Type>() {
                    typeof(EnemyOverlay),
                    typeof(DungeonOverlay),
                    typeof(RiftOverlay)
                }
            }, {
                MapMode.World, new List<Type>() {
                    typeof(ObjectiveWorldOverlay)
                }
            }, {
                MapMode.Zone, new List<Type>() {
                    typeof(WayPointOverlay),
                    typeof(DungeonOverlay),
                    typeof(ObjectiveZoneOverlay),
                    typeof(EnemyOverlay),
                    typeof(PortalOverlay),
                    typeof(ThroneOverlay)
                }
            }
        };

        /// <summary>
        /// SetMapSize keeps this panel's clip size equal to the map panel's. IsStickyVisible
        /// measures POI positions against its clip region.
        /// </summary>
        [SerializeField] UIPanel _stickyPoiPanel;
        [SerializeField] UIDragScrollView _uiDragScrollView;
        [SerializeField] UIPanel _uiMapPanel;
        WorldMapData _worldMapData;
        [SerializeField] ChannelMaskController _worldMapMaskController;
        [SerializeField] ChannelMaskController _zoneMapMaskController;

        [SerializeField] GameObject _zoneButtonForest;
        [SerializeField] GameObject _zoneButtonInnerSanctum;
        [SerializeField] GameObject _zoneButtonMountain;
        [SerializeField] GameObject _zoneButtonSanctum;
        [SerializeField] GameObject _zoneButtonSwamp;
        [SerializeField] UITexture _zoneMapTexture;

        [NonSerialized] public UISprite areaIcon;
        [NonSerialized] public UILabel areaNameLabel;
        public bool debugMapDungeon = false;
        [NonSerialized] public UIWidget globeButtonMessageTarget;

        Action onCenterPoiAnimationFinished;
        /// <summary>
        /// Added to the marker's Y after it snaps to a zone anchor in world mode. At -23 the marker
        /// sits 23 units below the anchor.
        /// </summary>
        [UsedImplicitly, SerializeField] private float _playerPoiWorldOffset = -23f;

        /// <summary>
        /// Appended to a mode's list when showTesterPOIs is set. Types already in that list, such
        /// as EnemyOverlay, do no harm because the list is only used for Contains checks.
        /// </summary>
        readonly List<Type> TESTER_OVERLAY_TYPES = new List<Type>() {
            typeof(EnemyOverlay),
            typeof(ChestOverlay),
            typeof(DestructibleOverlay),
            typeof(RiftOverlay),
            typeof(WayPointOverlay)
        };

        [SerializeField] GameObject worldMap;
        [SerializeField] GameObject zoneMap;

        private bool _showingTutorialMessage = false;

        public MapMode currentMapMode => _currentMapMode;

        /// <summary>
        /// Gets a list of overlays.
        /// </summary>
        /// <value>The map overlays.</value>
        public List<BaseMapOverlay> mapOverlays => _mapOverlays;

        /// <summary>
        /// Fills the gap between the dungeon map and one panel edge with a strip that uses the
        /// empty-tile fill. Top and bottom strips take half the leftover height, bumped up to an
        /// even value. For example, panel 500 and map 301 leave 99.5: top rounds to 100, bottom
        /// floors to 99 and is bumped to 100. A negative odd value gives -1 from % 2 and is left as
        /// it is.
        /// </summary>
        void AddMarginTile(Side side, GameObject parent, MapPayload payload) {
            var followerGO = NGUITools.AddChild(parent);

            UITexture followerTex = NGUITools.AddChild<UITexture>(followerGO);

            var pos = Vector3.zero;
            // Starts from the centre of the scanned cell range. Each branch below then replaces
            // only the coordinate across the strip, so the strip stays centred along the other
            // axis.
            pos.x = Mathf.Lerp(payload.left, payload.right, 0.5f);
            pos.y = Mathf.Lerp(payload.top, payload.bottom, 0.5f);

            if (side == Side.Top) {
                followerGO.name = "TopMargin";
                var height = Mathf.RoundToInt((payload.panelHeight - payload.mapHeight) / 2f);
                if (height % 2 == 1) {
                    ++height;
                }
                followerTex.height = height;
                followerTex.width = payload.panelWidth.FloorToInt();
                // The outer edge of the top cell row is top minus half a tile, and half the strip
                // height more centres the strip beyond it. With top -150, a tile of 60 and height
                // 100, the strip sits at -230.
                var posy = (payload.top - payload.tileSizeY / 2f - followerTex.height / 2f).FloorToInt();
                if (posy % 2 == 1) {
                    ++posy;
                }
                pos.y = posy;
            } else if (side == Side.Bottom) {
                followerGO.name = "BottomMargin";
                var height = Mathf.FloorToInt((payload.panelHeight - payload.mapHeight) / 2f);
                if (height % 2 == 1) {
                    ++height;
                }
                followerTex.height = height;
                followerTex.width = payload.panelWidth.FloorToInt();
                // Mirrors the top case past the largest cell Y. With bottom 150, a tile of 60 and
                // height 100, the strip sits at 230.
                var posy = (payload.bottom + payload.tileSizeY / 2f + followerTex.height / 2f).FloorToInt();
                if (posy % 2 == 1) {
                    ++posy;
                }
                pos.y = posy;
            } else if (side == Side.Left) {
                followerGO.name = "LeftMargin";
                // Side strips span the map height plus TILE_MARGIN, and their width is half the
                // horizontal leftover, floored.
                followerTex.height = (payload.mapHeight + TILE_MARGIN).RoundToInt();
                followerTex.width = ((payload.panelWidth - payload.mapWidth) / 2f).FloorToInt();
                // The -1 here and the +1 on the right side shift each strip one pixel outward.
                // Left holds the smallest X, and the whole map is turned 180 degrees afterwards.
                pos.x = (-1 + payload.left - payload.tileSizeX / 2f - followerTex.width / 2f);
            } else if (side == Side.Right) {
                followerGO.name = "RightMargin";
                followerTex.height = (payload.mapHeight + TILE_MARGIN).RoundToInt();
                followerTex.width = ((payload.panelWidth - payload.mapWidth) / 2f).FloorToInt();
                pos.x = (1 + payload.right + payload.tileSizeX / 2f + followerTex.width / 2f);
            }
            // Uses the same fill texture and colour as the filler cells, so the strips match them.
            // Sizes are set above because this call sets no size.
            SetEmptyTileSettings(followerTex, _dungeonTileColor);
            followerGO.gameObject.transform.localPosition = pos;
        }

        /// <summary>
        /// Returns the angle of the vector from the +X axis in degrees, from -180 to 180. For
        /// example, (0, 1) gives 90 and (-1, 0) gives 180.
        /// </summary>
        static float CalculateAngleFromPointOnCircle(Vector2 point) {
            return Mathf.Rad2Deg * (float)Math.Atan2(point.y, point.x);
        }

        /// <summary>
        /// Clamps the POI's local position so the view never scrolls past the map edges, then
        /// stores the negated position as the panel target and the position itself as the clip
        /// offset. Nothing is applied here; callers apply it directly or let Update ease toward it.
        /// A null transform leaves the previous targets in place.
        /// </summary>
        void CalculateMapPosToCenterOnPoi(Transform poiTransform, int mapWidth, int mapHeight) {
            if (poiTransform == null) {
                return;
            }

            // Each bound is half the map minus half the clip window, shifted by the clip centre.
            // With map width 1000, clip width 400 and clip x 0, x is clamped to -300..300, so a
            // POI at 450 gives a map x of -300.
            var rightMax = (mapWidth * 0.5f - _uiMapPanel.baseClipRegion.z * 0.5f) - _uiMapPanel.baseClipRegion.x;
            var leftMax = -(mapWidth * 0.5f) + _uiMapPanel.baseClipRegion.z * 0.5f - _uiMapPanel.baseClipRegion.x;

            var topMax = (mapHeight * 0.5f - _uiMapPanel.baseClipRegion.w * 0.5f) - _uiMapPanel.baseClipRegion.y;
            var bottomMax = -(mapHeight * 0.5f) + _uiMapPanel.baseClipRegion.w * 0.5f - _uiMapPanel.baseClipRegion.y;

            float x = Mathf.Clamp(poiTransform.localPosition.x, leftMax, rightMax);
            float y = Mathf.Clamp(poiTransform.localPosition.y, bottomMax, topMax);

            _computedMapLocation.x = -x;
            _computedMapLocation.y = -y;
            _computedClipRangeOffset.x = -_computedMapLocation.x;
            _computedClipRangeOffset.y = -_computedMapLocation.y;
        }

        /// <summary>
        /// Centers the map on player.
        /// </summary>
        public void CenterMapOnPlayer() {
            // While this feature key is both unlocked and highlighted, centring on the player is
            // skipped. RefreshTutorialMessage, under the same highlighted key, centres on a
            // waypoint instead, and this check keeps that target from being replaced.
            var FEATURE_KEY = "6cadbbb0-5bc7-418b-918d-af66345b5dc1";
            var isTutorialWaypointPending = FeatureUnlockSystem.IsGameFeatureUnlocked(FEATURE_KEY) && FeatureUnlockSystem.IsGameFeatureHighlighted(FEATURE_KEY);

            if (!isTutorialWaypointPending) {
                // The computed target is applied at once. CenterMapOnPoi also raises the animation
                // flag, so Update then eases toward the position already reached.
                CenterMapOnPoi(_myLocation.gameObject.transform);

                _uiMapPanel.clipOffset = _computedClipRangeOffset;
                _uiMapPanel.transform.localPosition = _computedMapLocation;
            }
        }

        /// <summary>
        /// Centers the map on poi.
        /// </summary>
        /// <param name="poi">Poi.</param>
        public void CenterMapOnPoi(Transform poi) {
            // Dungeon mode sizes the clamp from the map built by CreateDungeonMap; zone mode uses
            // the zone texture's widget size. Clearing _centerMapOnPlayer stops LateUpdate from
            // snapping back to the player, and the animation flag lets Update ease toward the new
            // target.
            if (Hero.isInsideDungeon || debugMapDungeon) {
                CalculateMapPosToCenterOnPoi(poi, (int)_mapData.mapSize.x, (int)_mapData.mapSize.y);
            } else {
                if (_zoneMapTexture != null) {
                    CalculateMapPosToCenterOnPoi(poi, _zoneMapTexture.width, _zoneMapTexture.height);
                } else {
                    CalculateMapPosToCenterOnPoi(poi, 0, 0);
                }
            }
            _animateMapToPlayerPos = true;
            _centerMapOnPlayer = false;
        }

        /// <summary>
        /// Draws the dungeon map under the map panel as mapGO, then a _centerOffset holder, then
        /// the cells. Each non-door room tile becomes a rotated texture placed from its world X/Z,
        /// with door sprites on its open sides. The surrounding grid is then filled with empty
        /// cells and padded with margin strips when the map is smaller than the panel. Finally the
        /// method stores DungeonMapData for world-to-map conversion, centres the holder and turns
        /// mapGO 180 degrees.
        /// </summary>
        void CreateDungeonMap(IEnumerable<DungeonTileController> dungeonTiles) {
            var mapGO = NGUITools.AddChild(_uiMapPanel.gameObject);
            mapGO.name = "_dungeonMap";

            var mapOffsetHolder = NGUITools.AddChild(mapGO);
            mapOffsetHolder.name = "_centerOffset";

            var theme = GameController.world.currentZone.currentDungeon.theme;
            if (!debugMapDungeon) {
                mapGO.name = GameController.world.currentZone.currentDungeon.areaName;
            }

            List<Vector3> pos = new List<Vector3>();

            var width = (_dungeonTileScalePixels.x * Config.DUNGEON_TILE_SIZE.x).RoundToInt();
            var height = (_dungeonTileScalePixels.y * Config.DUNGEON_TILE_SIZE.y).RoundToInt();

            // The world-space union of room bounds. It starts from the first room's bounds rather
            // than the default Bounds, which would pull the world origin into the union.
            Bounds totalBounds = new Bounds();

            bool hasValues = false;

            foreach (DungeonTileController tile in dungeonTiles) {
                // Door tiles get no sprite, add nothing to the bounds and are left out of the room
                // position list.
                if (tile.isDoor) {
                    continue;
                }
                if (hasValues) {
                    totalBounds.Encapsulate(tile.tileBounds);
                } else {
                    totalBounds = tile.tileBounds;
                }
                hasValues = true;

                var tileRot = Vector3.zero;
                var tileTexturePos = Vector3.zero;

                var newTile = NGUITools.AddChild(mapOffsetHolder);

                newTile.name = tile.name;

                UITexture tileTexture = NGUITools.AddChild<UITexture>(newTile);
                tileTexture.gameObject.name = tile.gameObject.name + "_drawn";

                tileTexture.mainTexture = tile.tileTextureDrawn;

                tileTexture.width = width;
                tileTexture.height = height;

                // The tile's yaw around world Y becomes a rotation around the UI Z axis, with the
                // sign flipped.
                tileRot.z = -tile.gameObject.transform.rotation.eulerAngles.y;

                newTile.transform.eulerAngles = tileRot;

                var tileTransformPos = Vector3.zero;
                // World X maps to UI X and world Z maps to UI Y, divided by 5, scaled by the tile
                // size and rounded to whole pixels. A local x of 10 with a tile size of 6 gives
                // 12.
                tileTransformPos.x = (tile.transform.localPosition.x / 5f * Config.DUNGEON_TILE_SIZE.x).RoundToInt();
                tileTransformPos.y = (tile.transform.localPosition.z / 5f * Config.DUNGEON_TILE_SIZE.y).RoundToInt();

                newTile.transform.localPosition = tileTransformPos;
                // Room centres collected here are later compared with grid cells so that no filler
                // is drawn over a room.
                pos.Add(tileTransformPos);
                tileTexture.transform.localPosition = tileTexturePos;
                tileTexture.depth = 5;
                tileTexture.color = _dungeonTileColor;

                // Door sprite width and height in pixels, floored, reused for every door of this
                // tile.
                var into = (_dungeonTileScalePixels.x * Config.DUNGEON_DOOR_SIZE.x).FloorToInt();
                var doorHeight = (_dungeonTileScalePixels.y * Config.DUNGEON_DOOR_SIZE.y).FloorToInt();

                // A door is drawn unless it is Never or Missing. Only Open picks the open texture;
                // any other drawn state uses the closed one.
                if (tile.eastDoor != DungeonTile.DoorState.Never && tile.eastDoor != DungeonTile.DoorState.Missing) {
                    var doorGO = NGUITools.AddChild(mapOffsetHolder);
                    doorGO.name = "eastDoor_" + tile.name;
                    var doorTile = NGUITools.AddChild<UITexture>(doorGO);

                    var doorTileTexturePath = SelectDoor(theme, tile.eastDoor == DungeonTile.DoorState.Open);

                    SetDoorSettings(doorTile, into, doorHeight, doorTileTexturePath,
                        doorGO.name + "_texture", _dungeonTileColor);

                    var doorPosition = tileTransformPos;
                    // Moves the door from the tile centre by half the tile minus half the door, so
                    // its outer edge lines up with the tile edge. With a width of 60 and a door of
                    // 10 the shift is 25. The rotations of 180, 0, 270 and 90 turn one door
                    // texture to face east, west, north and south.
                    doorPosition.x += width / 2f - into / 2f;

                    doorGO.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
                    doorGO.transform.localPosition = doorPosition;
                }

                if (tile.westDoor != DungeonTile.DoorState.Never && tile.westDoor != DungeonTile.DoorState.Missing) {
                    var doorGO = NGUITools.AddChild(mapOffsetHolder);
                    doorGO.name = "westDoor_" + tile.name;
                    var doorTile = NGUITools.AddChild<UITexture>(doorGO);

                    var doorTileTexturePath = SelectDoor(theme, tile.westDoor == DungeonTile.DoorState.Open);

                    SetDoorSettings(doorTile, into, doorHeight, doorTileTexturePath,
                        doorGO.name + "_texture", _dungeonTileColor);

                    var doorPosition = tileTransformPos;
                    doorPosition.x -= width / 2f - into / 2f;

                    doorGO.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                    doorGO.transform.localPosition = doorPosition;
                }

                if (tile.northDoor != DungeonTile.DoorState.Never && tile.northDoor != DungeonTile.DoorState.Missing) {
                    var doorGO = NGUITools.AddChild(mapOffsetHolder);
                    doorGO.name = "northDoor_" + tile.name;
                    var doorTile = NGUITools.AddChild<UITexture>(doorGO);
                    var doorTileTexturePath = SelectDoor(theme, tile.northDoor == DungeonTile.DoorState.Open);

                    SetDoorSettings(doorTile, into, doorHeight, doorTileTexturePath,
                        doorGO.name + "_texture", _dungeonTileColor);

                    var doorPosition = tileTransformPos;
                    doorPosition.y += height / 2f - into / 2f;

                    doorGO.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 270));
                    doorGO.transform.localPosition = doorPosition;
                }

                // South is the last check in the loop body, so a missing south door simply moves
                // on to the next tile.
                if (tile.southDoor == DungeonTile.DoorState.Never || tile.southDoor == DungeonTile.DoorState.Missing) {
                    continue;
                }
                {
                    var doorGO = NGUITools.AddChild(mapOffsetHolder);
                    doorGO.name = "southDoor_" + tile.name;
                    var doorTile = NGUITools.AddChild<UITexture>(doorGO);
                    var doorTileTexturePath = SelectDoor(theme, tile.southDoor == DungeonTile.DoorState.Open);

                    SetDoorSettings(doorTile, into, doorHeight, doorTileTexturePath,
                        doorGO.name + "_texture", _dungeonTileColor);

                    var doorPosition = tileTransformPos;
                    doorPosition.y -= height / 2f - into / 2f;

                    doorGO.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
                    doorGO.transform.localPosition = doorPosition;
                }
            }

            // Measures all widgets under mapGO in its local space: rooms and doors only, since no
            // fillers exist yet.
            var relativeBounds = NGUIMath.CalculateRelativeWidgetBounds(mapGO.transform);

            // Number of grid cells across and up. For example, bounds 300 pixels wide with
            // 60-pixel tiles give 5.
            var columnsCount = Mathf.RoundToInt(relativeBounds.size.x / (Config.DUNGEON_TILE_SIZE.x * _dungeonTileScalePixels.x));
            var rowsCount = Mathf.RoundToInt(relativeBounds.size.y / (Config.DUNGEON_TILE_SIZE.y * _dungeonTileScalePixels.y));

            // Centre of the highest and right-most cell: the bounds' max edge minus half a tile.
            // The scan below steps left and down from there one tile at a time.
            var maxX = Mathf.RoundToInt(relativeBounds.max.x - Config.DUNGEON_TILE_SIZE.x * _dungeonTileScalePixels.x / 2f);
            var maxY = Mathf.RoundToInt(relativeBounds.max.y - Config.DUNGEON_TILE_SIZE.y * _dungeonTileScalePixels.y / 2f);

            // Seeded with opposite extremes so the first scanned cell sets all four. Every scanned
            // cell updates them, occupied or not.
            var bottom = int.MinValue;
            var left = int.MaxValue;
            var top = int.MaxValue;
            var right = int.MinValue;

            // Filler cell size: one room tile plus TILE_MARGIN in each direction.
            var mockWidth = Mathf.RoundToInt(_dungeonTileScalePixels.x * Config.DUNGEON_TILE_SIZE.x) + TILE_MARGIN;
            var mockHeight = Mathf.RoundToInt(_dungeonTileScalePixels.y * Config.DUNGEON_TILE_SIZE.y) + TILE_MARGIN;

            // The loop named row steps X over columnsCount, and the loop named col steps Y over
            // rowsCount.
            for (int row = 0; row < columnsCount; ++row) {
                for (int col = 0; col < rowsCount; ++col) {
                    var posX = Mathf.RoundToInt(maxX - row * Config.DUNGEON_TILE_SIZE.x * _dungeonTileScalePixels.x);
                    var posY = Mathf.RoundToInt(maxY - col * Config.DUNGEON_TILE_SIZE.y * _dungeonTileScalePixels.y);

                    bottom = Mathf.Max(bottom, posY);
                    left = Mathf.Min(left, posX);
                    top = Mathf.Min(top, posY);
                    right = Mathf.Max(right, posX);

                    var add = true;
                    // A linear search over all room centres for every cell, comparing rounded
                    // positions. A cell whose centre matches a room is skipped.
                    foreach (Vector3 roomTilePos in pos) {
                        if (posX == Mathf.RoundToInt(roomTilePos.x) && posY == Mathf.RoundToInt(roomTilePos.y)) {
                            add = false;
                        }
                    }

                    if (!add) {
                        continue;
                    }
                    var tileGO = NGUITools.AddChild(mapOffsetHolder);
                    tileGO.name = "EmptyTile (" + row + "," + col + ")";
                    var tileTex = NGUITools.AddChild<UITexture>(tileGO);
                    SetEmptyTileSettings(tileTex, _dungeonTileColor);
                    tileTex.width = mockWidth;
                    tileTex.height = mockHeight;
                    var tilePos = Vector3.zero;
                    tilePos.x = posX;
                    tilePos.y = posY;
                    tileGO.gameObject.transform.localPosition = tilePos;
                }
            }

            // The map size comes from the rooms and doors measured before the fillers were added.
            // The panel size comes from the final clip region.
            var mapWidth = relativeBounds.size.x;
            var mapHeight = relativeBounds.size.y;
            var panelWidth = _uiMapPanel.finalClipRegion.z;
            var panelHeight = _uiMapPanel.finalClipRegion.w;

            MapPayload payload = new MapPayload();
            payload.bottom = bottom;
            payload.left = left;
            payload.right = right;
            payload.top = top;
            payload.mapHeight = mapHeight;
            payload.mapWidth = mapWidth;
            payload.panelWidth = panelWidth;
            payload.panelHeight = panelHeight;
            payload.tileSizeX = width;
            payload.tileSizeY = height;

            // The panel must carry a UIScrollView. Movement starts unrestricted and becomes
            // vertical-only when the map is narrower than the panel, or horizontal-only when it is
            // shorter. When both are true it becomes Custom with a zero vector, which leaves no
            // drag axis.
            var scrollView = _uiMapPanel.GetComponent<UIScrollView>();
            scrollView.movement = UIScrollView.Movement.Unrestricted;

            if (mapWidth < panelWidth) {
                AddMarginTile(Side.Left, mapOffsetHolder, payload);
                AddMarginTile(Side.Right, mapOffsetHolder, payload);
                scrollView.movement = UIScrollView.Movement.Vertical;
            }

            if (mapHeight < panelHeight) {
                AddMarginTile(Side.Top, mapOffsetHolder, payload);
                AddMarginTile(Side.Bottom, mapOffsetHolder, payload);
                if (scrollView.movement == UIScrollView.Movement.Vertical) {
                    scrollView.movement = UIScrollView.Movement.Custom;
                    scrollView.customMovement = Vector2.zero;
                } else {
                    scrollView.movement = UIScrollView.Movement.Horizontal;
                }
            }

            // mapSize is in UI pixels, while zoneSize and zoneOrigin are the world X/Z extent and
            // minimum corner of the rooms. UpdatePlayerPosition and the overlays convert world
            // positions through this _mapData.
            _mapData = new DungeonMapData {
                mapSize = new Vector2(relativeBounds.size.x, relativeBounds.size.y),
                zoneSize = new Vector2(totalBounds.extents.x * 2, totalBounds.extents.z * 2),
                zoneOrigin = new Vector2(totalBounds.min.x, totalBounds.min.z)
            };

            // Resets the scroll so the new map starts from an unscrolled panel.
            _uiMapPanel.clipOffset = Vector2.zero;
            _uiMapPanel.transform.localPosition = Vector3.zero;

            // Offsets the holder by the negated bounds centre so the map's middle sits at mapGO's
            // origin. The 180-degree turn then flips both axes around that point. A centre of (40,
            // -20) puts the holder at (-40, 20).
            mapOffsetHolder.transform.localPosition = new Vector3(-relativeBounds.center.x, -relativeBounds.center.y, 0);
            mapGO.transform.eulerAngles = new Vector3(0, 0, 180);

            _dungeonMap = mapGO;
        }

        /// <summary>
        /// Pressing the current zone's button raises OnZoneMapRequest; any other zone opens the
        /// travel popup instead.
        /// </summary>
        void GoToZone(Zone.ZoneId zone) {
            if (GameController.world.currentZone.zoneId == zone) {
                OnZoneMapRequest.SafeInvoke();
            } else {
                UIController.instance.CreateZoneTravelPopup(zone);
            }
        }

        public override void Hide() {
            // The tutorial message is popped and the mission handler removed before the base hide
            // runs. Setting _centerMapOnPlayer makes the next shown frame snap back to the player.
            ClearTutorialMessage();

            Hero.questManager.missionManager.onNewMission -= ReceiveNewMission;
            base.Hide();
            _centerMapOnPlayer = true;
            // On the first Hide while this feature key is unused, the controller's tutorial
            // message is cleared and the key is marked used, so this runs only once.
            if (!FeatureUnlockSystem.IsGameFeatureUsed("9398431c-7d48-4cf8-afd5-40940b60a496")) {
                UIController.instance.ClearTutorialMessage();
                FeatureUnlockSystem.UseFeature("9398431c-7d48-4cf8-afd5-40940b60a496");
            }

            // Only on the SUPER_LOW preset with at most 1024 MB of system memory. Show reloads the
            // textures under the same test.
            if (MobileDeviceManager.CurrentPresetType == MobileDeviceManager.PresetType.SUPER_LOW &&
                SystemInfo.systemMemorySize <= 1024) {
                UnloadTextures();
            }
        }

        /// <summary>
        /// Init this instance. There is a need to create all init variables of overlays and the module itself.
        /// </summary>
        public override void Init(object preparePayload = null) {
            // Sets up the map once: it hooks map presses, creates the player marker and builds
            // world map data from the world texture's size and each zone banner's local position.
            // It also subscribes UnloadDungeonTiles to the world's leave-dungeon event. Show and
            // SetMapMode rely on these.
            base.Init(preparePayload);
            _mapEventListener.onMapPress += OnPress;

            // The marker lives under _poiParent, and its sticky twin lives under the sticky panel
            // so it is clipped separately.
            _myLocation = new PlayerPOI(_playerPoiPrefab, Vector2.zero, _poiParent, _playerStickyPoiPrefab, _stickyPoiPanel.gameObject);
            _myLocation.SetAlphaPOISticky(false);
            _myLocation.sticky = true;

            var scroll = _uiMapPanel.GetComponent<UIScrollView>();

            _myLocation.onCenterPoiOnMap = CenterMapOnPoi;

            _worldMapData = new WorldMapData {
                mapSize = worldMap.GetComponent<UITexture>().localSize
            };

            _worldMapData.SetZoneLocation(Zone.ZoneId.Mountain1, _mountainBanner.transform.localPosition);
            _worldMapData.SetZoneLocation(Zone.ZoneId.Swamp1, _swampBanner.transform.localPosition);
            _worldMapData.SetZoneLocation(Zone.ZoneId.Forest1, _forestBanner.transform.localPosition);
            _worldMapData.SetZoneLocation(Zone.ZoneId.OuterSanctum, _sanctumBanner.transform.localPosition);
            _worldMapData.SetZoneLocation(Zone.ZoneId.InnerSanctum, _innerSanctumBanner.transform.localPosition);

            GameController.world.onLeaveDungeon += UnloadDungeonTiles;
            _playerPoiWidget = _myLocation.gameObject.GetComponent<UIWidget>();
        }

        /// <summary>
        /// Converts the POI into the visible window by subtracting the clip offset, then tests only
        /// the side it lies on. The horizontal limits subtract half the POI width; the top limit
        /// adds half the height. With a clip width of 400, x 0 and a POI 20 wide, the right limit
        /// is 190, so x 195 counts as hidden.
        /// </summary>
        private bool IsStickyVisible(MapPOI poi) {
            var isVisible = true;


            var localPos = new Vector2 { x = poi.gameObject.transform.localPosition.x - _uiMapPanel.clipOffset.x, y = poi.gameObject.transform.localPosition.y - _uiMapPanel.clipOffset.y };

            if (localPos.x > _stickyPoiPanel.baseClipRegion.z * 0.5f - _stickyPoiPanel.baseClipRegion.x - poi.width * 0.5f && localPos.x > 0) {
                isVisible = false;
            }
            if (localPos.x < -_stickyPoiPanel.baseClipRegion.z * 0.5f + _stickyPoiPanel.baseClipRegion.x - poi.width * 0.5f && localPos.x < 0) {
                isVisible = false;
            }
            if (localPos.y > 0) {
                if (localPos.y > _stickyPoiPanel.baseClipRegion.w * 0.5f - _stickyPoiPanel.baseClipRegion.y + poi.height * 0.5f) {
                    isVisible = false;
                }
            }
            if (localPos.y < 0) {
                if (localPos.y < -_stickyPoiPanel.baseClipRegion.w * 0.5f + _stickyPoiPanel.baseClipRegion.y - poi.height * 0.5f) {
                    isVisible = false;
                }
            }
            return isVisible;
        }

        /// <summary>
        /// All actions of object, transforms, animations should be called here.
        /// </summary>
        [UsedImplicitly]
        void LateUpdate() {
            // The marker moves first, so any centring in the same frame uses its new position.
            // World mode is skipped because its view is reset to the origin rather than centred.
            UpdatePlayerPosition();
            if (_centerMapOnPlayer && _currentMapMode != MapMode.World) {
                CenterMapOnPoi(_myLocation.gameObject.transform);
                _uiMapPanel.clipOffset = _computedClipRangeOffset;
                _uiMapPanel.transform.localPosition = _computedMapLocation;
            }
        }

        /// <summary>
        /// A press-down on the map cancels both the pending snap and any running easing. The
        /// fraction is reset so the next animation starts from zero.
        /// </summary>
        void OnPress(bool isDown) {
            if (isDown) {
                _centerMapOnPlayer = false;
                _animateMapToPlayerPos = false;
                _animationFraction = 0;
            }
        }

        /// <summary>
        /// Called by Zone Button
        /// </summary>
        /// <param name="obj"></param>
        [UsedImplicitly]
        public void OnZoneButtonPress(GameObject obj) {
            // Matches the pressed object by reference against the five zone buttons. Any other
            // object does nothing.
            if (obj == _zoneButtonMountain) {
                GoToZone(Zone.ZoneId.Mountain1);
            } else if (obj == _zoneButtonSwamp) {
                GoToZone(Zone.ZoneId.Swamp1);
            } else if (obj == _zoneButtonForest) {
                GoToZone(Zone.ZoneId.Forest1);
            } else if (obj == _zoneButtonSanctum) {
                GoToZone(Zone.ZoneId.OuterSanctum);
            } else if (obj == _zoneButtonInnerSanctum) {
                GoToZone(Zone.ZoneId.InnerSanctum);
            }

        }

        /// <summary>
        /// Gather all POIs on each overlay.
        /// </summary>
        void Populate() {
            // Only enabled overlays are filled. World mode gives them _worldMapData; zone and
            // dungeon give _mapData. Each resulting POI then gets CenterMapOnPoi as its centre
            // callback. The view is recentred on the player afterwards, unless the waypoint
            // tutorial is pending, and the tutorial messages are rebuilt.
            foreach (var overlay in _mapOverlays) {
                if (overlay.enabled) {
                    switch (_currentMapMode) {
                        case MapMode.World:
                            overlay.mapData = _worldMapData;
                            break;
                        default:
                            overlay.mapData = _mapData;
                            break;
                    }
                    overlay.mapMode = _currentMapMode;
                    overlay.poiParent = _poiParent;
                    overlay.stickyPoiParent = _stickyPoiPanel.gameObject;

                    overlay.Populate();

                    foreach (var poi in overlay.GetPois()) {
                        poi.onCenterPoiOnMap = CenterMapOnPoi;
                    }
                }
            }

            CenterMapOnPlayer();
            RefreshTutorialMessage();
        }


        /// <summary>
        /// Subscribed only between Show and Hide. It refills the overlays for the current mode and
        /// enabled set.
        /// </summary>
        void ReceiveNewMission(Mission mission) {
            Populate();
        }

        /// <summary>
        /// Clears all five zone icons and then highlights at most one. The target zone comes from
        /// the current tutorial objective while the tutorial runs, and from the main quest's
        /// objective afterwards. Anywhere, and any zone without a case, leaves no highlight.
        /// </summary>
        private void RefreshZoneIconHighlights() {
            _mountainIcon.gameObject.ClearHighlight();
            _forestIcon.gameObject.ClearHighlight();
            _innerSanctumIcon.gameObject.ClearHighlight();
            _sanctumIcon.gameObject.ClearHighlight();
            _swampIcon.gameObject.ClearHighlight();

            var location = Location.anywhere;
            if (!Hero.playerProfile.isTutorialOver) {
                if (TutorialManager.currentTutorial != null && TutorialManager.currentTutorial.currentObjective != null) {
                    location = TutorialManager.currentTutorial.currentObjective.location;
                }
            } else {
                if (Hero.questManager.mainQuest != null) {
                    location = Hero.questManager.mainQuest.currentObjective.location;
                }
            }
            if (location != null) {
                switch (location.zoneId) {
                    case Zone.ZoneId.Anywhere:
                        break;
                    case Zone.ZoneId.Mountain1:
                        _mountainIcon.gameObject.Highlight(0);
                        break;
                    case Zone.ZoneId.Swamp1:
                        _swampIcon.gameObject.Highlight(0);
                        break;
                    case Zone.ZoneId.Forest1:
                        _forestIcon.gameObject.Highlight(0);
                        break;
                    case Zone.ZoneId.InnerSanctum:
                        _innerSanctumIcon.gameObject.Highlight(0);
                        break;
                    case Zone.ZoneId.OuterSanctum:
                        _sanctumIcon.gameObject.Highlight(0);
                        break;
                }
            }
        }

        /// <summary>
        /// Lava uses its own door textures, and every other theme uses the Ruin set. The paths are
        /// Resources paths.
        /// </summary>
        static string SelectDoor(DungeonData.DungeonTheme theme, bool isOpen) {
            if (theme == DungeonData.DungeonTheme.Lava) {
                return isOpen ? "ui/textures/Dungeon_tiles/Lava/OpenDoor" : "ui/textures/Dungeon_tiles/Lava/ClosedDoor";
            }
            return isOpen ? "ui/textures/Dungeon_tiles/Ruin/OpenDoor" : "ui/textures/Dungeon_tiles/Ruin/ClosedDoor";
        }

        /// <summary>
        /// Loads the texture from Resources on each call. Depth 5 matches the room tiles, which set
        /// no other depth.
        /// </summary>
        static void SetDoorSettings(UITexture doorTileTexture, int width, int height, string texturePath, string doorName, Color tileColor) {
            doorTileTexture.name = doorName;

            doorTileTexture.mainTexture = Resources.Load<Texture>(texturePath);

            doorTileTexture.width = width;
            doorTileTexture.height = height;

            doorTileTexture.depth = 5;
            doorTileTexture.color = tileColor;
        }

        /// <summary>
        /// Uses the Advanced type with a one-pixel border whose four edges are invisible and whose
        /// centre is sliced, so only the interior is drawn. A filler of tile size plus TILE_MARGIN,
        /// for example 62, therefore draws a 60-pixel centre.
        /// </summary>
        static void SetEmptyTileSettings(UITexture emptyTile, Color tileColor) {
            emptyTile.mainTexture = Resources.Load<Texture>("ui/textures/Dungeon_tiles/Empty_tile_fill");
            emptyTile.color = tileColor;
            emptyTile.type = UIBasicSprite.Type.Advanced;
            emptyTile.border = Vector4.one;
            emptyTile.leftType = UIBasicSprite.AdvancedType.Invisible;
            emptyTile.rightType = UIBasicSprite.AdvancedType.Invisible;
            emptyTile.topType = UIBasicSprite.AdvancedType.Invisible;
            emptyTile.bottomType = UIBasicSprite.AdvancedType.Invisible;
            emptyTile.centerType = UIBasicSprite.AdvancedType.Sliced;
        }

        /// <summary>
        /// Changes the type of the map, overlays and POIs, setting for another tile for background and draggable areas.
        /// </summary>
        /// <param name="mapMode">Map mode.</param>
        public void SetMapMode(MapMode mapMode) {
            // Each branch sets the area label and icon, chooses which backgrounds are active,
            // shows the player marker and refreshes the overlays. MapMode.None, or any other
            // value, throws.
            switch (mapMode) {
                case MapMode.World:
                    // World mode resets the scroll to the origin and applies the world masks.
                    // LateUpdate and Update do not centre in this mode.
                    _currentMapMode = MapMode.World;
                    areaNameLabel.text = Strings.World.WorldName;
                    Sprites.SelectSprite(areaIcon, SpriteID.HighResAtlas_icon_banner_mourngard);
                    areaIcon.MakePixelPerfect();

                    worldMap.SetActive(true);
                    zoneMap.SetActive(false);
                    _myLocation.gameObject.SetActive(true);
                    _myLocation.modelSticky.SetActive(true);
                    _myLocation.SetAlphaPOIStickyImmediate(false);
                    UpdatePlayerPosition();
                    UpdateOverlays(MapMode.World);
                    _uiMapPanel.clipOffset = Vector2.zero;
                    _uiMapPanel.transform.localPosition = Vector3.zero;
                    _mapDragWidget.gameObject.SetActive(true);
                    SetupWorldMapMasks();
                    RefreshZoneIconHighlights();
                    break;
                case MapMode.Zone:
                    var zone = GameController.world.currentZone;
                    // _mapData must be set before UpdatePlayerPosition and the centring below,
                    // which read it. When it is null, the method returns after changing only the
                    // label and icon, and the mode stays as it was.
                    _mapData = zone.zoneMap;
                    areaNameLabel.text = zone.displayName;
                    Sprites.SelectSprite(areaIcon, zone.bannerIcon);
                    areaIcon.MakePixelPerfect();

                    if (_mapData == null) {
                        return;
                    }

                    _zoneMapTexture.mainTexture = Resources.Load(_mapData.textureName) as Texture2D;
                    _zoneMapTexture.width = Mathf.RoundToInt(_mapData.mapWidgetSize.x);
                    _zoneMapTexture.height = Mathf.RoundToInt(_mapData.mapWidgetSize.y);
                    _currentMapMode = MapMode.Zone;
                    worldMap.SetActive(false);
                    zoneMap.SetActive(true);
                    _myLocation.gameObject.SetActive(true);
                    _myLocation.modelSticky.SetActive(true);
                    _myLocation.SetAlphaPOIStickyImmediate(false);
                    UpdatePlayerPosition();
                    CenterMapOnPlayer();
                    UpdateOverlays(MapMode.Zone);
                    SetupZoneMapMasks(zone.zoneId);
                    _mapDragWidget.gameObject.SetActive(true);
                    break;
                case MapMode.Dungeon:
                    _currentMapMode = MapMode.Dungeon;
                    areaNameLabel.text = GameController.world.currentZone.currentDungeon.displayName;
                    Sprites.SelectSprite(areaIcon, SpriteID.HighResAtlas_icon_banner_dungeon);
                    areaIcon.MakePixelPerfect();
                    _myLocation.gameObject.SetActive(true);
                    _myLocation.modelSticky.SetActive(true);
                    _myLocation.SetAlphaPOIStickyImmediate(false);
                    _mapDragWidget.gameObject.SetActive(true);
                    worldMap.SetActive(false);
                    zoneMap.SetActive(false);
                    _uiMapPanel.clipOffset = Vector2.zero;
                    _uiMapPanel.transform.localPosition = Vector3.zero;

                    List<DungeonTileController> tiles;

                    if (debugMapDungeon) {
                        // The debug path needs an active scene object with this name and gathers
                        // every DungeonTileController under it.
                        tiles = GameObject.Find("RandomDungeon").GetComponentsInChildren<DungeonTileController>().ToList();
                    } else {
                        tiles = GameController.world.currentZone.currentDungeon.dungeonTiles;
                    }
                    // An existing map is reused as is. Only after UnloadDungeonTiles has destroyed
                    // it is a new one drawn.
                    if (_dungeonMap == null) {
                        CreateDungeonMap(tiles);
                    }
                    UpdateOverlays(MapMode.Dungeon);
                    UpdatePlayerPosition();

                    CenterMapOnPlayer();

                    // Applied even when CenterMapOnPlayer skipped centring, so the most recent
                    // computed target is used.
                    _uiMapPanel.clipOffset = _computedClipRangeOffset;
                    _uiMapPanel.transform.localPosition = _computedMapLocation;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("mapMode");
            }
        }

        /// <summary>
        /// Resizes both panels' clip regions and keeps their centres, then resizes the drag widget.
        /// This keeps scrolling, sticky visibility and the drag area the same size.
        /// </summary>
        public void SetMapSize(Vector2 size) {
            var clipRegion = new Vector4();
            clipRegion = _uiMapPanel.baseClipRegion;
            clipRegion.z = size.x;
            clipRegion.w = size.y;
            _uiMapPanel.baseClipRegion = clipRegion;
            clipRegion = _stickyPoiPanel.baseClipRegion;
            clipRegion.z = size.x;
            clipRegion.w = size.y;
            _stickyPoiPanel.baseClipRegion = clipRegion;
            _mapDragWidget.width = Mathf.RoundToInt(size.x);
            _mapDragWidget.height = Mathf.RoundToInt(size.y);
        }

        public override void Show(object preparePayload = null) {
            // Restores the textures that Hide released on low-memory devices before anything
            // draws.
            if (MobileDeviceManager.CurrentPresetType == MobileDeviceManager.PresetType.SUPER_LOW && SystemInfo.systemMemorySize <= 1024) {
                LoadTextures();
            }

            RefreshZoneIconHighlights();

            if (Hero.ingameModel != null) {
                _player = Hero.ingameModel.transform;
            }

            UpdatePlayerPosition();

            CenterMapOnPlayer();

            _myLocation.SetAlphaPOIStickyImmediate(false);

            // One sticky pass runs before base.Show. The panels are then refreshed, and only after
            // that does the mission subscription begin.
            UpdateStickyPositions();    // one initial update to set sticky positions properly
            base.Show(preparePayload);

            _uiMapPanel.Refresh();
            _stickyPoiPanel.Refresh();

            Hero.questManager.missionManager.onNewMission += ReceiveNewMission;
        }

        /// <summary>
        /// Destroys the drawn dungeon map if there is one, then unloads unreferenced assets and
        /// forces a collection. SetMapMode draws a new map the next time _dungeonMap compares null.
        /// </summary>
        void UnloadDungeonTiles() {
            if (_dungeonMap) {
                _dungeonMap.Destroy();
                Resources.UnloadUnusedAssets();
                GC.Collect();
            }
        }

        /// <summary>
        /// All animations should be call here.
        /// </summary>
        [UsedImplicitly]
        void Update() {
            // Each frame lerps from the current position toward the target by SmoothStep of the
            // elapsed fraction. The factor is 0 on the first frame, 0.5 at half a second and 1 at
            // the end, which lands exactly on the target.
            if (_animateMapToPlayerPos && _currentMapMode != MapMode.World) {
                _uiMapPanel.transform.localPosition = Vector3.Lerp(_uiMapPanel.transform.localPosition, _computedMapLocation, Mathf.SmoothStep(0, 1, _animationFraction));
                _uiMapPanel.clipOffset = Vector2.Lerp(_uiMapPanel.clipOffset, _computedClipRangeOffset, Mathf.SmoothStep(0, 1, _animationFraction));
                _animationFraction += Time.deltaTime;
                if (_animationFraction >= 1) {
                    _animateMapToPlayerPos = false;
                    _animationFraction = 0;
                    onCenterPoiAnimationFinished.SafeInvoke();
                }
            }

            // Sticky markers update every frame in every mode, whether or not an animation is
            // running.
            UpdateStickyPositions();
        }

        void UpdateOverlays(MapMode mapMode) {
            // Copies the list so that AddRange below cannot grow the mode table's own list.
            List<Type> availableOverlays = new List<Type>(MAPMODE_OVERLAY_TYPES[mapMode]);

            if (showTesterPOIs && mapMode != MapMode.World) {
                availableOverlays.AddRange(TESTER_OVERLAY_TYPES);
            }

            foreach (BaseMapOverlay overlay in _mapOverlays) {
                overlay.SetEnabled(availableOverlays.Contains(overlay.GetType()));
            }

            // Populate runs after the enable pass so that only the overlays now enabled are
            // filled.
            Populate();
        }

        void UpdatePlayerPosition() {
            // Nothing happens without a player transform or marker, or while the current zone's
            // areaName is "defaultZone".
            if (_player == null || _myLocation == null || GameController.world.currentZone.areaName == "defaultZone") {
                return;
            }

            var middleRot = Vector3.zero;
            var cameraAngles = DorteVan.GameCamera.gameObject.transform.localEulerAngles;

            if (Hero.isInsideDungeon || debugMapDungeon) {
                // The marker turns against the camera yaw, with another 180 degrees in dungeons to
                // match the flipped dungeon map. A yaw of 30 gives -30 in a zone and -210 in a
                // dungeon.
                middleRot.z = -cameraAngles.y - 180;
            } else {
                middleRot.z = -cameraAngles.y;
            }

            _myLocation.SetRotation(middleRot);

            switch (_currentMapMode) {
                case MapMode.Zone:
                case MapMode.Dungeon:
                    _myLocation.ShowArrow(true);
                    // Also updates the static playerPosition. Only its X and Z reach WorldToMap.
                    playerPosition = _player.localPosition;
                    _myLocation.gameObject.transform.localPosition = _mapData.WorldToMap(new Vector2(playerPosition.x, playerPosition.z));

                    break;
                case MapMode.World:
                    _myLocation.ShowArrow(false);
                    // In world mode the marker snaps to the current zone's anchor. A zone with no
                    // case here keeps the marker's previous position, and the Y offset is then
                    // added.
                    switch (GameController.world.currentZone.zoneId) {
                        case Zone.ZoneId.Mountain1:
                            _myLocation.gameObject.transform.localPosition = _playerAnchorMountain.transform.localPosition;
                            break;
                        case Zone.ZoneId.Swamp1:
                            _myLocation.gameObject.transform.localPosition = _playerAnchorSwamp.transform.localPosition;
                            break;
                        case Zone.ZoneId.Forest1:
                            _myLocation.gameObject.transform.localPosition = _playerAnchorForest.transform.localPosition;
                            break;
                        case Zone.ZoneId.OuterSanctum:
                            _myLocation.gameObject.transform.localPosition = _playerAnchorOuterSanctum.transform.localPosition;
                            break;
                        case Zone.ZoneId.InnerSanctum:
                            _myLocation.gameObject.transform.localPosition = _playerAnchorInnerSanctum.transform.localPosition;
                            break;
                    }
                    _myLocation.gameObject.transform.localPosition = new Vector3(_myLocation.gameObject.transform.localPosition.x, _myLocation.gameObject.transform.localPosition.y + _playerPoiWorldOffset, _myLocation.gameObject.transform.localPosition.z);

                    break;
            }
        }

        /// <summary>
        /// When the POI is visible, its sticky twin is faded out. Otherwise the twin eases toward
        /// the edge point from CalculateStickyPosition, turns toward the POI by the world-space
        /// angle from the twin to it, fades in and has its collider enabled.
        /// </summary>
        private void UpdateStickyLocation(MapPOI poi) {
            if (IsStickyVisible(poi)) {
                poi.SetAlphaPOISticky(false);
            } else {
                Vector2 stickyPos;
                CalculateStickyPosition(poi, out stickyPos);
                _animStickyFraction += Time.deltaTime;
                if (_animStickyFraction > 1) {
                    _animStickyFraction = 0;
                }
                poi.modelSticky.transform.localPosition = Vector3.Lerp(poi.modelSticky.transform.localPosition, stickyPos, _animStickyFraction);
                var stickyTransform = poi.modelSticky.transform.localRotation.eulerAngles;
                stickyTransform.z = CalculateAngleFromPointOnCircle(new Vector2(poi.gameObject.transform.position.x - poi.modelSticky.transform.position.x, poi.gameObject.transform.position.y - poi.modelSticky.transform.position.y));
                poi.SetStickyRotation(stickyTransform, _animStickyFraction);
                poi.SetAlphaPOISticky(true);

                poi.modelSticky.GetComponent<Collider>().enabled = true;
            }
        }

        /// <summary>
        /// Handles the player marker first, then every POI on every overlay, enabled or not. Null
        /// entries and non-sticky POIs are skipped.
        /// </summary>
        private void UpdateStickyPositions() {
            if (_myLocation.sticky) {
                UpdateStickyLocation(_myLocation);
            }
            for (var i = 0; i < _mapOverlays.Count; ++i) {
                var pois = _mapOverlays[i].GetPois();
                for (int j = 0; j < pois.Count; ++j) {
                    var poi = pois[j];
                    if (poi != null && poi.sticky) {
                        UpdateStickyLocation(poi);
                    }
                }
            }
        }

        /// <summary>
        /// Pops any message shown earlier, then makes three independent checks, each of which may
        /// push a message. _showingTutorialMessage is one flag, set by whichever push runs, and
        /// ClearTutorialMessage pops once when it is set.
        /// </summary>
        private void RefreshTutorialMessage() {
            if (_showingTutorialMessage) {
                UIController.instance.PopTutorialMessage();
            }

            _showingTutorialMessage = false;

            {
                // The zone-map message is pushed after a 0.5 second delay, above the player
                // marker's widget. The flag is set only when the delayed action runs.
                if (FeatureUnlockSystem.IsGameFeatureHighlighted("9398431c-7d48-4cf8-afd5-40940b60a496") && _currentMapMode == MapMode.Zone) {
                    Timer.ExecuteWithDelay(0.5f, () => {
                        _showingTutorialMessage = true;
                        UIController.instance.PushTutorialMessage(Strings.Tutorial.ZoneMap_Map_Title,
                            Strings.Tutorial.ZoneMap_Map_Subtitle, forceFade: true,
                            targetWidget: _playerPoiWidget, placement: TutorialMessageModule.Placement.Top,
                            anchorOffset: new Vector2(0, -10));
                    });
                }
            }

            {
                // In a zone this shows the globe-button message and highlights the button. In
                // world mode it shows the world-map message, clears that highlight and marks the
                // key used, so the sequence ends there. Dungeon mode does nothing.
                if (FeatureUnlockSystem.IsGameFeatureHighlighted("69ee576d-ce41-4f37-a444-7c1b08d8be68")) {
                    switch (_currentMapMode) {
                        case MapMode.Zone:
                            _showingTutorialMessage = true;
                            UIController.instance.PushTutorialMessage(Strings.Tutorial.WorldMap_GlobeButton_Title, Strings.Tutorial.WorldMap_GlobeButton_Subtitle, forceFade: true, placement: TutorialMessageModule.Placement.Top, targetWidget: globeButtonMessageTarget);
                            globeButtonMessageTarget.gameObject.Highlight();
                            break;
                        case MapMode.World:
                            _showingTutorialMessage = true;
                            UIController.instance.PushTutorialMessage(Strings.Tutorial.WorldMap_Map_Title, Strings.Tutorial.WorldMap_Map_Subtitle, forceFade: true, anchorOffset: new Vector2(0, -100));
                            globeButtonMessageTarget.gameObject.ClearHighlight();
                            FeatureUnlockSystem.UseFeature("69ee576d-ce41-4f37-a444-7c1b08d8be68");
                            break;
                    }
                }
            }

            {
                // Finds the first POI with a live GameObject on a waypoint overlay and takes its
                // first UIWidget, inactive ones included. The map starts easing to that POI, and
                // the message appears on the widget after 0.5 seconds.
                if (FeatureUnlockSystem.IsGameFeatureHighlighted("6cadbbb0-5bc7-418b-918d-af66345b5dc1") &&
                    _currentMapMode == MapMode.Zone) {
                    UIWidget tutorialWaypointWidget = null;

                    MapPOI waypointPoi = null;

                    foreach (var overlay in _mapOverlays) {
                        // Uses an is check, so subclasses match here, unlike the exact-type match
                        // in UpdateOverlays.
                        if (overlay is WayPointOverlay) {
                            foreach (var poi in overlay.pois) {
                                if (poi.gameObject) {
                                    UIWidget[] widgets = poi.gameObject.GetComponentsInChildren<UIWidget>(true);

                                     tutorialWaypointWidget = widgets[0];
                                     waypointPoi = poi;
                                    break;
                                }
                            }
                            if (tutorialWaypointWidget != null)
                                break;
                        }
                    }
                    if (waypointPoi != null) {
                        CenterMapOnPoi(waypointPoi.gameObject.transform);
                        Timer.ExecuteWithDelay(0.5f, () => {
                            if (tutorialWaypointWidget != null) {
                                _showingTutorialMessage = true;
                                UIController.instance.PushTutorialMessage(Strings.Tutorial.Waypoint_Map_Title,
                                    Strings.Tutorial.Waypoint_Map_Subtitle, forceFade: true,
                                    targetWidget: tutorialWaypointWidget, placement: TutorialMessageModule.Placement.Top);
                            }
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Pops only when the flag says a message of this module is showing, and clears the flag
        /// first.
        /// </summary>
        private void ClearTutorialMessage() {
            if (_showingTutorialMessage) {
                _showingTutorialMessage = false;
                UIController.instance.PopTutorialMessage();
            }
        }

        /// <summary>
        /// Ties each mask channel to a feature key and the zone buttons it reveals. The Alpha
        /// channel controls both sanctum buttons.
        /// </summary>
        void SetupWorldMapMasks() {
            SetMapMask(_worldMapMaskController, "8abf11c5-ab77-46f9-8a84-0487a9e7add8", ChannelMaskController.Channel.Red, _zoneButtonForest);
            SetMapMask(_worldMapMaskController, "c59fa493-578e-4d64-bb05-cb394e9b0bad", ChannelMaskController.Channel.Green, _zoneButtonMountain);
            SetMapMask(_worldMapMaskController, "465c2594-6b69-4c63-ae08-1869df5284d4", ChannelMaskController.Channel.Blue, _zoneButtonSwamp);
            SetMapMask(_worldMapMaskController, "b642b8bd-3734-4143-bb05-f062fcaa5abf", ChannelMaskController.Channel.Alpha, _zoneButtonSanctum, _zoneButtonInnerSanctum);
        }

        /// <summary>
        /// Only InnerSanctum has its own material and four masked channels, with no buttons. Other
        /// zones drop the material.
        /// </summary>
        void SetupZoneMapMasks(Zone.ZoneId zoneId) {
            switch (zoneId) {
                case Zone.ZoneId.InnerSanctum:
                    _zoneMapTexture.material = _innerSanctumZoneMapMaterial;
                    SetMapMask(_zoneMapMaskController, "000a8975-f8c9-4f72-8e5b-80f9b0d63de2", ChannelMaskController.Channel.Alpha);
                    SetMapMask(_zoneMapMaskController, "a6685e18-6e55-4fe1-9307-c76bbe2df848", ChannelMaskController.Channel.Green);
                    SetMapMask(_zoneMapMaskController, "28c0c192-2710-44ab-b59c-71609917408b", ChannelMaskController.Channel.Red);
                    SetMapMask(_zoneMapMaskController, "6c201e00-b4f8-401b-82e3-bc846191e219", ChannelMaskController.Channel.Blue);
                    break;
                default:
                    _zoneMapTexture.material = null;
                    break;
            }
        }
        /// <summary>
        /// Configures world map objects for coherent use with maskChannel
        /// </summary>
        /// <param name="controller"></param>
        /// <param name="requiredFeature"></param>
        /// <param name="maskChannel"></param>
        /// <param name="mapButtons"></param>
        static void SetMapMask(ChannelMaskController controller, string requiredFeature, ChannelMaskController.Channel maskChannel, params GameObject[] mapButtons) {
            // A locked feature turns the channel off and hides its buttons. On the first unlocked
            // call the channel fades in and the key is marked used, so later calls set the channel
            // at once. Either unlocked case shows the buttons.
            if (FeatureUnlockSystem.IsGameFeatureUnlocked(requiredFeature)) {
                if (!FeatureUnlockSystem.IsGameFeatureUsed(requiredFeature)) {
                    controller.FadeChannel(maskChannel, true);
                    FeatureUnlockSystem.UseFeature(requiredFeature);
                } else {
                    controller.SetChannel(maskChannel, true);
                }
                foreach (GameObject mapButton in mapButtons) {
                    mapButton.SetActive(true);
                }
            } else {
                controller.SetChannel(maskChannel, false);
                foreach (GameObject mapButton in mapButtons) {
                    mapButton.SetActive(false);
                }
            }
        }

        //Careful,  UI DISAPPEAR for map

        void UnloadTextures() {
            // Requires the child path AnchorOffset/Map_background. It drops the background and
            // both mask textures and then unloads the assets no longer referenced.
            var mapBackground = transform.FindChild("AnchorOffset").FindChild("Map_background");

            mapBackground.GetComponent<UITexture>().mainTexture = null;

            _worldMapMaskController.GetComponent<UITexture>().mainTexture = null;
            _zoneMapMaskController.GetComponent<UITexture>().mainTexture = null;

            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Always reloads the background and world textures. The zone mask texture is loaded only
        /// when empty, and it is always the outer sanctum zone texture.
        /// </summary>
        void LoadTextures() {
            Texture tex;

            var mapBackground = transform.FindChild("AnchorOffset").FindChild("Map_background");

            tex = Resources.Load("ui/textures/WorldMap-Locked/map_background") as Texture;

            mapBackground.GetComponent<UITexture>().mainTexture = tex;

            tex = Resources.Load("ui/textures/WorldMap-Locked/world_map") as Texture;
            _worldMapMaskController.GetComponent<UITexture>().mainTexture = tex;

            if (_zoneMapMaskController.GetComponent<UITexture>().mainTexture == null) {
                tex = Resources.Load("ui/textures/map_outersanctumZone") as Texture;
                _zoneMapMaskController.GetComponent<UITexture>().mainTexture = tex;
            }
        }
    }
}
