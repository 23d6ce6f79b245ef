/*
 * Shows a popup that asks whether to travel to a zone, and optionally to a region and spawn pose
 * within it. A Payload is built with one of the EnterZone factories; SetupData fills the label,
 * the image and the quest markers from it, and Open adds the background module. Confirm closes the
 * popup with an accepted result and then either teleports within the current zone or sets up the
 * next spawn and loads the target scene, leaving a dungeon first if the hero is inside one.
 */
namespace Seltalio.UI {
    using Seltalio.Common.Extensions;
    using Seltalio.data.strings;
    using UnityEngine;

    public class ZoneTravelPopup : UIPopup<ZoneTravelPopup.Payload> {

        #region Static Functions

        public class Payload  {

            /// <summary>
            /// Stores an exact spawn pose; the region is looked up inside the zone, and it stays
            /// null when no region has that id.
            /// </summary>
            public static Payload EnterZone(data.Zone.ZoneId zoneId, Vector3 spawnPos, Quaternion spawnRot, data.Zone.RegionId regionId) {
                data.Zone zone = data.GameController.world.FindZone(zoneId);
                data.Region region = zone.regions.Find(delegate(data.Region r) { return r.regionId == regionId; });

                Payload payload = new Payload();
                payload.zone = zone;
                payload.teleportToSpawnPosition = true;
                payload.spawnPosition = spawnPos;
                payload.spawnRotation = spawnRot;
                payload.region = region;

                return payload;
            }

            /// <summary>
            /// Sets no region and no spawn pose, so entering places the hero at the nearest
            /// waypoint.
            /// </summary>
            public static Payload EnterZone(data.Zone.ZoneId zoneId) {
                Payload payload = new Payload();
                payload.zone = data.GameController.world.FindZone(zoneId);
                payload.teleportToSpawnPosition = false;
                return payload;
            }

            public data.Zone zone;
            public bool teleportToSpawnPosition;
            public Vector3 spawnPosition;
            public Quaternion spawnRotation;
            public data.Region region;
        }

        #endregion

        #region Serialized Members

        [SerializeField] private UISprite _image;
        [SerializeField] private Layout _contentLayout;
        [SerializeField] private UILabel _infoText;
        [SerializeField] private GameObject _mainQuestGroup;
        [SerializeField] private UISprite _mainQuestIcon;
        [SerializeField] private GameObject _missionQuestGroup;
        [SerializeField] private GameObject _dailyGroup;
       
        #endregion

        #region Private Members

        private Payload _payload;
        private LeatherBackgroundModule _bg;

        #endregion

        #region Protected Functions

        protected override void SetupData(Payload payload) {
            
            _payload = payload;

            // With a region, the label holds the zone and region names joined by a comma;
            // otherwise it holds the zone name alone.
            StringDB.SetText(_infoText, _payload.region != null ? "{0}, {1}".Populate(_payload.zone.displayName, _payload.region.displayName) : _payload.zone.displayName);

            Sprites.SelectSprite(_image, data.Zone.GetImage(_payload.zone.zoneId));

            bool hasMainQuest = data.Hero.HasRelicQuest(_payload.zone, _payload.region);
            _mainQuestGroup.SetActive(hasMainQuest);
            if(hasMainQuest) {
                Sprites.SelectSprite(_mainQuestIcon, data.Hero.questManager.mainQuest.mapIcon);
                _mainQuestIcon.MakePixelPerfect();
            }

            _missionQuestGroup.SetActive(data.Hero.HasMission(_payload.zone, _payload.region));
            _dailyGroup.SetActive(data.Hero.HasDailyChallenge(_payload.zone, _payload.region));
                
            // Runs last, after every group has been shown or hidden.
            _contentLayout.Align();
        }

        #endregion

        #region Public Functions

        public override void Open() {
            base.Open();
            LoadRequiredModules();
            UIAudio.Play("UI_TravelHerePromt");
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// The null check means repeated opens reuse one background module, whose close button
        /// closes this popup.
        /// </summary>
        [ContextMenu("Load Required Modules")]
        private void LoadRequiredModules() {
            if( _bg == null) {
                _bg = ModuleFactory.CreateModule<LeatherBackgroundModule>(gameObject, string.Empty);
                _bg.SetCloseButtonCallback(Close);
            }
       }

        #endregion

        #region Public Events

        public void Confirm() {
            // The popup closes first; BeginEnterZone still reads _payload, which stays set after
            // closing.
            CloseWithResult(Result.Accepted);
            BeginEnterZone();
        }


        private void BeginEnterZone() {
            UIController.instance.CloseAllPopups();
            UIController.instance.ClearStackAndPushScreen<ExploreScreen>();

            data.Hero.spawnWaypointFxOnTeleport = true;

            // A teleport within the zone happens only when the hero is in the target zone and
            // outside a dungeon; if there is no spawn pose, only the screens change. Being in a
            // dungeon of the same zone takes the other branch.
            if( data.GameController.world.currentZone.zoneId == _payload.zone.zoneId && data.Hero.isInsideDungeon == false) {
                if(_payload.teleportToSpawnPosition) {
                    data.Hero.Teleport(_payload.spawnPosition, _payload.spawnRotation, 0f);
                }
            } else {
                // The placement is stored before any scene loads, so the new scene can read it.
                if(_payload.teleportToSpawnPosition) {
                    data.Hero.SetNextSpawnPoint(_payload.spawnPosition, _payload.spawnRotation);
                } else {
                    data.Hero.levelStartPlacement = data.Hero.LevelStartPlacement.NEAREST_WAYPOINT;
                }

                if(data.Hero.isInsideDungeon) {
                    BeginExitDungeon();
                } else {
                    SceneLoader.LoadScene(_payload.zone.areaName);
                }
            }
        }

        private void BeginExitDungeon() {
            UIController.instance.CloseAllPopups();
            UIController.instance.ClearStackAndPushScreen<ExploreScreen>();

            GameInterface.StopHero();

            // The current zone is left before the target scene starts loading.
            data.GameController.world.currentZone.ExitDungeon();
            SceneLoader.LoadScene(_payload.zone.areaName);
        }

        #endregion
    }
}
