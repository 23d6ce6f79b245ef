/*
 * Full-screen loading overlay. Show pauses notifications and backend updates, picks either a
 * splash view or a zone view with a localized title and background, and shows a random tip; Hide
 * resumes what Show paused. On devices using the SUPER_LOW preset with at most 1024 MB of system
 * memory, Show first loads the banner and splash textures and Hide releases them, so these
 * textures stay resident only while the screen is up. Show and Hide test the same condition, which
 * keeps each load paired with an unload.
 */
using Seltalio.Common.Extensions;
using Seltalio.data;
using Seltalio.data.strings;
using UnityEngine;

namespace Seltalio.UI
{
    public class LoadingScreen : UIScreen
    {
        [SerializeField]
        [UnityEngine.Serialization.FormerlySerializedAs("background")] private UITexture _background;
        [UnityEngine.Serialization.FormerlySerializedAs("title")]
        [SerializeField] private UILabel _title;
        [UnityEngine.Serialization.FormerlySerializedAs("tip")]
        [SerializeField] private UILabel _tip;
        [UnityEngine.Serialization.FormerlySerializedAs("splash")]
        [SerializeField] private GameObject _splash;
        /// <summary>
        /// Only UnloadTextures reads this field, clearing its texture if one is set.
        /// </summary>
        [SerializeField] private UITexture _splashTexture;
        [UnityEngine.Serialization.FormerlySerializedAs("zoneLoadingGroup")]
        [SerializeField] private GameObject _zoneLoadingGroup;
        public override bool isFullyOpaque { get { return true; } }

        public override void Show(object preparePayload = null)
        {
            // SystemInfo.systemMemorySize is in megabytes, so this covers devices with 1 GB or
            // less. Loading here, before SelectLoadingTex, restores the banner and splash textures
            // that a previous Hide cleared.
            if(MobileDeviceManager.CurrentPresetType == MobileDeviceManager.PresetType.SUPER_LOW && SystemInfo.systemMemorySize <= 1024)
            {
                LoadTextures();
            }
            
            gameObject.SetLayerRecursively(31);
            // Paused here and resumed in Hide, so every Show must be matched by a Hide or
            // notifications and backend updates stay paused.
            UIController.instance.PauseAllNotifications(0f);
            UIController.instance.PauseBackendUpdates();

            SelectLoadingTex(preparePayload);
            SelectTip();

            UIController.instance.ClearTutorialMessage(true);

            base.Show(preparePayload);
        }

        public override void Hide()
        {
            base.Hide();
            UIController.instance.ResumeAllNotifications(0.55f);
            UIController.instance.ResumeBackendUpdates();

            // Same test as in Show, so textures are released only on the devices where Show loaded
            // them.
            if (MobileDeviceManager.CurrentPresetType == MobileDeviceManager.PresetType.SUPER_LOW && SystemInfo.systemMemorySize <= 1024)
            {
                UnloadTextures();
            }
        }

        private void SelectLoadingTex(object payload)
        {
            // The "defaultZone" area gets the splash view and leaves title and background
            // untouched; every other area gets the zone view.
            if (GameController.world.currentZone.areaName == "defaultZone")
            {
                _splash.SetActive(true);
                _zoneLoadingGroup.SetActive(false);
            }
            else
            {
                string texture = string.Empty;
                _splash.SetActive(false);
                _zoneLoadingGroup.SetActive(true);

                // A DungeonEntrance payload takes priority: its name fills the title and its theme
                // picks the background. Any other payload, including null, falls through to the
                // current scene's zone type.
                DungeonEntrance entrance = (payload as DungeonEntrance);
                if (entrance != null)
                {
                    StringDB.SetText(_title, Strings.UI.LoadingScreen_Enter, entrance.GetDungeonName());
                    texture = Dungeon.GetLoadingTexture(entrance.theme);
                }
                else
                {
                    switch (SceneLoader.currentScene.type)
                    {
                        // Unlisted zone types leave the title as it was and the texture empty,
                        // which leads to the error below.
                        default:
                            break;
                        case ZoneType.MOUNTAIN_ZONE:
                            StringDB.SetText(_title, Strings.UI.LoadingScreen_Travel, Strings.World.ZONE_NAME_MOUNTAIN);
                            texture = "loading_mountain";
                            break;
                        case ZoneType.SWAMP:
                            StringDB.SetText(_title, Strings.UI.LoadingScreen_Travel, Strings.World.ZONE_NAME_SWAMP);
                            texture = "loading_swamp";
                            break;
                        case ZoneType.FOREST:
                            StringDB.SetText(_title, Strings.UI.LoadingScreen_Travel, Strings.World.ZONE_NAME_FOREST);
                            texture = "loading_forest";
                            break;
                        case ZoneType.OUTER_SANCTUM:
                            StringDB.SetText(_title, Strings.UI.LoadingScreen_Travel, Strings.World.ZONE_NAME_OUTERSANCTUM);
                            texture = "loading_outersanctum";
                            break;
                        case ZoneType.INNER_SANCTUM:
                            // Inner sanctum says Enter when the current zone is the outer sanctum,
                            // and Travel from anywhere else.
                            StringDB.SetText(_title, GameController.world.currentZone.zoneId == Zone.ZoneId.OuterSanctum ? Strings.UI.LoadingScreen_Enter : Strings.UI.LoadingScreen_Travel, Strings.World.ZONE_NAME_INNERSANCTUM);
                            texture = "loading_innersanctum";
                            break;
                    }
                }

                // With no texture chosen the background keeps whatever texture it already had.
                if (!string.IsNullOrEmpty(texture))
                {
                    _background.mainTexture = Resources.Load<Texture2D>(Resource.GetResourcePath(texture, Resource.Type.LoadingTexture));
                }
                else
                {
                    Log.Error("Unknown loading screen texture");
                }
            }
        }

        private void SelectTip()
        {
            // A new random tip is picked on every Show.
            StringDB.SetText(_tip, Tips.datasource.GetRandomTip());
        }

        private void UnloadTextures()
        {
            // The splash background is cleared and unused assets are unloaded right away; the
            // remaining references are dropped below and unloaded in a second pass.
            GameObject splashBackground = transform.FindChild("Splash").FindChild("background").gameObject;

            if (splashBackground != null)
            {
                UITexture uiTexture = splashBackground.GetComponent<UITexture>();
                uiTexture.mainTexture = null;
                Resources.UnloadUnusedAssets();
            }

            if (_splashTexture.mainTexture != null)
            {
                _splashTexture.mainTexture = null;
            }

            _zoneLoadingGroup.transform.FindChild("TopBanner").GetComponent<UITexture>().mainTexture = null;
            _zoneLoadingGroup.transform.FindChild("BottomBanner").GetComponent<UITexture>().mainTexture = null;
            _background.GetComponent<UITexture>().mainTexture = null;

            // Resources.UnloadUnusedAssets only frees assets nothing references any more, which is
            // why each UITexture reference is set to null first.
            Resources.UnloadUnusedAssets();
        }

        private void LoadTextures()
        {
            // Both banners share one leather texture; checking only the top banner relies on the
            // two being set and cleared together, as UnloadTextures does.
            Texture tex = _zoneLoadingGroup.transform.FindChild("TopBanner").GetComponent<UITexture>().mainTexture;
            if (tex == null)
            {
                tex = Resources.Load("ui/textures/Loading/loading_leather") as Texture;
                _zoneLoadingGroup.transform.FindChild("TopBanner").GetComponent<UITexture>().mainTexture = tex;
                _zoneLoadingGroup.transform.FindChild("BottomBanner").GetComponent<UITexture>().mainTexture = tex;
            }

            // The splash background texture is loaded again on every call, with no check for an
            // existing one.
            GameObject splashBackground = transform.FindChild("Splash").FindChild("background").gameObject;

            if (splashBackground != null)
            {
                Texture splashTexture = splashBackground.GetComponent<UITexture>().mainTexture;
                splashTexture = Resources.Load("OnDemandResources/native_splash_landscape") as Texture;
                splashBackground.GetComponent<UITexture>().mainTexture = splashTexture;
            }
        }
    }
}
