/*
 * Tracks which map region the player stands in by sampling a colour-coded region texture. A
 * one-second timer calls Poll, which runs LocatePlayer only while the explore screen is on top.
 * LocatePlayer turns the hero's x and z into map coordinates, reads the pixel there and matches
 * its colour against the current zone's regions. SwitchRegion applies a change, rate-limited by a
 * cooldown, raising leave then enter events and writing the region through to the current zone.
 * LoadRegionMap must run before BeginTracking, which refuses to start without map data.
 */
using Seltalio.Common.Extensions;
using Seltalio.Common.Timer;
using Seltalio.Controllers;
using Seltalio.UI;
using System;
using UnityEngine;

namespace Seltalio.data {
    public class RegionTracker {

        const float POLLING_INTERVAL = 1.0f; // check player's position every second
        const float REGION_SWITCHING_COOLDOWN_DURATION = 3.0f; // won't switch regions within this time limit to avoid stuttering caused by the player being at borders

        private RegionMapData _mapData;
        private Texture2D _regionMap;
        private Rect _regionMapTextureBounds;

        private Region _currentRegion;
        public Region currentRegion {
            get {
                return _currentRegion;
            } 
            
            // Every assignment is mirrored to the current zone, so the zone's currentRegion always
            // matches this tracker's.
            private set {
                _currentRegion = value;
                GameController.world.currentZone.currentRegion = value;
                
            }
        }
        
		/// <summary>
		/// The timer is created and wired to Poll once; BeginTracking and StopTracking only start
		/// and stop it.
		/// </summary>
		public RegionTracker() {
            _pollingTimer = new Common.Timer.Timer(POLLING_INTERVAL);
            _pollingTimer.intervalElapsed += Poll;
        }

        private Common.Timer.Timer _pollingTimer;

        private float _lastSwitchTimestamp;

        public event Action<Region> onEnterRegion;
        public event Action<Region> onLeaveRegion;

        private void Poll() {
            if (UIController.instance.GetTopScreenType() == typeof(ExploreScreen))
            {
                LocatePlayer();
            }
        }

        public void BeginTracking() {
            if (this._mapData == null) {
                Log.Error("Cannot start tracking without region map data.");
                return;
            }
            
            if (!_pollingTimer.isRunning) {
                _pollingTimer.Start();
            }
            
        }

        public void StopTracking() {
            if (_pollingTimer.isRunning) {
                _pollingTimer.Stop();
            }
        }

        public void LoadRegionMap(RegionMapData mapData) {

            // Leave is broadcast for the old region before it is cleared, and no enter follows;
            // the next LocatePlayer call picks the region on the new map. This path ignores the
            // switch cooldown.
            BroadcastLeaveRegion();
            currentRegion = null; // player has not entered any region, not until their position is checked against new region map

            UnloadRegionMapTexture();
            _mapData = mapData;

            _regionMap = Resources.Load<Texture2D>(_mapData.textureName);
            // Bounds start at the origin and span the map size given in the data, not the
            // texture's own pixel size.
            _regionMapTextureBounds = new Rect(0, 0, _mapData.mapSize.x, _mapData.mapSize.y);

            if (_regionMap == null) {
                Log.Error("Cannot load region map at " + _mapData.textureName);
            }
        }

        public void UnloadRegionMap() {

            // The current region is left as it was; no leave event is raised here.
            StopTracking();
            UnloadRegionMapTexture();
            _mapData = null;
        }

        // converts player position from world coordinates to map coordinates, and checks what region they're currently in
        public void LocatePlayer() {

            if (_mapData == null) { 
                Log.Error("Cannot locate player without region map data");
                return;
            }

            var worldPos = new Vector2(Hero.ingameModel.transform.position.x, Hero.ingameModel.transform.position.z);
            var mapPos = _mapData.WorldToMap(worldPos);

            // Unity's Rect.Contains includes the lower edges and excludes the upper ones, so a
            // position at exactly mapSize.x or mapSize.y counts as outside any region.
            if (_regionMapTextureBounds.Contains(mapPos)) {
                var c = _regionMap.GetPixel(Mathf.RoundToInt(mapPos.x), Mathf.RoundToInt(mapPos.y));
                // The first region whose map colour equals the sampled pixel wins; the method
                // returns whether or not a switch happened.
                for (int i = 0; i < GameController.world.currentZone.regions.Count; i++) {
                    Region region = GameController.world.currentZone.regions[i];

                    if (region.mapColor == c) {
                        if (currentRegion != region) {
                            SwitchRegion(region);
                        }
                        return;
                    }

                }
                
            }

            // player is not in any region
            if (currentRegion != null) {
                SwitchRegion(null);
            }
        }

        private void UnloadRegionMapTexture() {
            if (_regionMap != null) {
                Resources.UnloadAsset(_regionMap);
                _regionMap = null;
            }
        }

        private void BroadcastEnterRegion() {
            if (currentRegion != null) {
                onEnterRegion.SafeInvoke(currentRegion);
            }
        }

        private void BroadcastLeaveRegion() {
            if (currentRegion != null) {
                onLeaveRegion.SafeInvoke(currentRegion);
            }
        }

        private void SwitchRegion(Region r) {
            // Switches within the cooldown are dropped, not queued; the next poll simply tries
            // again. E.g. after a switch at 10 s, a request at 12 s is ignored and one at 13.5 s
            // goes through. Since the timestamp starts at 0, no switch happens in the first three
            // seconds after startup.
            if ((Time.realtimeSinceStartup - _lastSwitchTimestamp) > REGION_SWITCHING_COOLDOWN_DURATION) {

                _lastSwitchTimestamp = Time.realtimeSinceStartup;
                BroadcastLeaveRegion();

                currentRegion = r;

                BroadcastEnterRegion();
            }
            
        }

    }

}
