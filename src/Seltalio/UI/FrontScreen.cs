/*
 * Runs the title screen that sits over the game world until the player starts. Showing it pauses
 * notifications and backend updates, starts a zone flight and hides the in-game hero model, and
 * hiding it reverses those steps. The first show may finish a pending cloud login after a delay,
 * while later shows play a cross-fade from the prefade elements to the screen elements. Starting,
 * logging in or syncing ends either in AnimateFade, which fades out, may play the intro movie and
 * calls GameInterface.StartGame, or in a profile reload prepared by PrepareForReloadProfile. The
 * _animating flag stops a second start while one is underway.
 */
using System.Collections;
using Seltalio.data;
using Seltalio.data.strings;
using JetBrains.Annotations;
using UnityEngine;

namespace Seltalio.UI
{
    public class FrontScreen : UIScreen
    {
        /// <summary>
        /// Seconds used in three places: the delay before a pending login continues, the
        /// notification resume in Hide, and, divided by four, the wait after the intro movie.
        /// </summary>
        private const float FADE_DURATION = 2f;
        private const float CROSS_FADE_DURATION = 2f;

        [SerializeField] UnityEngine.GameObject _frontScreenElements;
        [SerializeField] UnityEngine.GameObject _prefadeElements;
        [SerializeField] UnityEngine.GameObject _firstTimeBackground;
        [SerializeField] UILabel _facebookButtonLabel;

        /// <summary>
        /// True while CrossFade runs; BeginClicked ignores clicks until it clears.
        /// </summary>
        bool _crossFadeInProgress;
        /// <summary>
        /// Guards StartGame and the login toggle against a second fade or login; Show resets it to
        /// false each time.
        /// </summary>
        bool _animating;
        /// <summary>
        /// False until the first Show, which handles a pending login instead of cross-fading.
        /// </summary>
        bool _firstTimeShown;
        /// <summary>
        /// Set by PrepareForReloadProfile and not reset in this class, so once a reload has begun
        /// later shows skip the cross-fade.
        /// </summary>
        bool _reloadingProfile;

        /// <summary>
        /// Returns false, marking this screen as one that does not fully cover what lies behind it.
        /// </summary>
        public override bool isFullyOpaque { get { return false; } }

        private UIPanel _panel;

        public override void Hide()
        {
            // Undoes Show step by step: ends the zone flight, shows the hero model again and
            // resumes what Show paused, passing FADE_DURATION (2) for notifications.
            ZoneFlight.EndZoneFlight();

            data.Hero.ingameModel.SetActive(true);
            UIController.instance.ResumeBackendUpdates();
            UIController.instance.ResumeAllNotifications(FADE_DURATION);
            
            base.Hide();

            // Super low model optimization
            if (MobileDeviceManager.CurrentPresetType == MobileDeviceManager.PresetType.SUPER_LOW && SystemInfo.systemMemorySize <= 1024)
            {
                // On the lowest preset with at most 1024 MB of system memory, textures are dropped
                // after hiding and reloaded in Show, so they hold memory only while this screen is
                // up.
                UnloadTextures();
            }
        }

        public override void Init(object preparePayload = null)
        {
            base.Init(preparePayload);

            // Cached because AnimateFade disables this panel before starting the game.
            _panel = GetComponent<UIPanel>();
        }

        public override void Show(object preparePayload = null)
        {
            base.Show(preparePayload);

            // Notifications and backend updates stay paused until Hide resumes them.
            UIController.instance.PauseAllNotifications(0);
            UIController.instance.PauseBackendUpdates();
            _animating = false;

            SetFacebookButtonText();

            // Later shows replay the cross-fade unless a profile reload is underway;
            // StopAllCoroutines first ends any cross-fade or fade still running on this component.
            if (_firstTimeShown)
            {
                if (!_reloadingProfile)
                {
                    StopAllCoroutines();
                    StartCoroutine(CrossFade());
                }
            }
            else
            {
                _firstTimeShown = true;
                // On the first show a login already underway is finished after FADE_DURATION (2 s)
                // behind a progress overlay; otherwise nothing starts here and the screen waits
                // for a click.
                if ((Cloud.isAuthenticating))
                {
                    UIController.instance.ShowProgressOverlay(Strings.UI.Cloud_LoggingIn);

                    Common.Timer.Timer.ExecuteWithDelay(FADE_DURATION, () =>
                    {
                        UIController.instance.HideProgressOverlay();

                        Cloud.ContinueLogin(Hero.playerProfile,
                            (localProfileChanged) =>
                            {
                                // A changed local profile is reloaded and restored, and the game
                                // starts from the restore callback; an unchanged one starts
                                // through the normal fade.
                                if (localProfileChanged)
                                {
                                    PrepareForReloadProfile();
                                    data.Hero.LoadProfile(data.Hero.playerProfile.filename, false, false);
                                    data.Hero.Restore(true, GameInterface.StartGame);
                                }
                                else
                                {
                                    _animating = true;
                                    StartCoroutine(AnimateFade());
                                }

                                SetFacebookButtonText();
                            },
                            (reason, updateNeeded) =>
                            {
                                // On failure only a non-empty reason is shown; the screen stays up
                                // and the button label is refreshed to the current login state.
                                if (!string.IsNullOrEmpty(reason))
                                {
                                    UIController.instance.CreateMessagePopup(Strings.UI.Title_Saved_Game, reason);
                                }

                                SetFacebookButtonText();
                            });
                    });
                }
            }

            // The first-time background shows only while the tutorial is not over.
            _firstTimeBackground.SetActive(!Hero.playerProfile.isTutorialOver);


            // The zone flight and the hidden hero model stay in effect until Hide reverses them.
            ZoneFlight.BeginZoneFlight(string.Empty, false);
            data.Hero.ingameModel.SetActive(false);

            // Super low model optimization
            if (MobileDeviceManager.CurrentPresetType == MobileDeviceManager.PresetType.SUPER_LOW && SystemInfo.systemMemorySize <= 1024)
            {
                LoadTextures();
            }
        }

        /// <summary>
        /// Coroutine that ends the front screen. It fades to a color, plays the intro movie if its
        /// feature is still locked, then starts the game and fades back from white. On a first run
        /// it fades to black over 1 s with music fading out, unlocks and uses the feature, plays
        /// the movie and waits 0.5 s (FADE_DURATION / 4). On later runs it fades to white and goes
        /// on after 1 s.
        /// </summary>
        private IEnumerator AnimateFade()
        {
            //This is our first game start, so if we have not yet, play the 3d intro movie
            Color fadeOutColor = FeatureUnlockSystem.IsGameFeatureUnlocked("4c51071c-7f68-4f57-8137-241dcbac92df") ? Color.white : Color.black;
            UIController.instance.FadeToColor(fadeOutColor, 1f);

            if (!FeatureUnlockSystem.IsGameFeatureUnlocked("4c51071c-7f68-4f57-8137-241dcbac92df"))
            {
                Singleton<SoundManager>.GetInstance.FadeOutMusic(1f);
            }
            yield return new WaitForSeconds(1f);

            //Play the 3d intro movie cutscene
            if (!FeatureUnlockSystem.IsGameFeatureUnlocked("4c51071c-7f68-4f57-8137-241dcbac92df"))
            {
                // Unlocking before the movie makes later runs skip this branch while the feature
                // stays unlocked.
                FeatureUnlockSystem.UnlockFeature("4c51071c-7f68-4f57-8137-241dcbac92df");
                FeatureUnlockSystem.UseFeature("4c51071c-7f68-4f57-8137-241dcbac92df");
                Handheld.PlayFullScreenMovie("intro.mp4", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);
                yield return new WaitForSeconds(FADE_DURATION / 4f);
            }

            //Start the game
            _panel.enabled = false;
            // This screen's panel is already disabled here; the fade from white runs whichever
            // color was faded to above.
            GameInterface.StartGame();
            UIController.instance.FadeFromColor(Color.white, 1f);
            yield return new WaitForSeconds(1f);
        }

        [UsedImplicitly]
        public void BeginClicked()
        {
            // Clicks during the cross-fade are ignored so the game cannot start while the elements
            // are being swapped.
            if (_crossFadeInProgress)
            {
                return;
            }

            StartGame();
        }

        /// <summary>
        /// Swaps the prefade elements for the screen elements under a black fade: one frame with
        /// the prefade shown, 1 s fading to black, the swap and a resolution reset, then 1 s back
        /// to UI. Afterwards it shows at most one of the update popup, the unverified purchase
        /// reminder or the notification prompt, stopping at the first check that returns true.
        /// </summary>
        private IEnumerator CrossFade()
        {
            _crossFadeInProgress = true;

            _prefadeElements.SetActive(true);
            _frontScreenElements.SetActive(false);

            // Waiting one frame lets the prefade elements appear before the fade begins.
            yield return null;

            UIController.instance.FadeToColor(Color.black, 1f);
            yield return new WaitForSeconds(1f);

            _prefadeElements.SetActive(false);
            _frontScreenElements.SetActive(true);

            GameController.SetResolution();

            UIController.instance.FadeToUI(1f);
            yield return new WaitForSeconds(1f);

            _crossFadeInProgress = false;

            if (NewUpdatePopup.CheckForUpdate())
            {
                yield break;
            }

            if (UIController.instance.RemindUnverifiedPurchases())
            {
                yield break;
            }

            UIController.instance.PromptForNotifications();
        }

        /// <summary>
        /// Loads the logo texture from Resources on demand, for the low-memory path where
        /// UnloadTextures cleared it.
        /// </summary>
        private void LoadTextures()
        {
            var logo = transform.FindChild("Screen Elements").FindChild("Logo").gameObject;
            if (logo != null)
            {
                Texture tex = logo.GetComponent<UITexture>().mainTexture;
                tex = (Texture)Resources.Load("OnDemandResources/logo");
                logo.GetComponent<UITexture>().mainTexture = tex;
            }
        }

        /// <summary>
        /// Clears the logo and loading-screen textures and asks Unity to unload assets no longer
        /// referenced, so memory is returned while the screen is hidden.
        /// </summary>
        private void UnloadTextures()
        {
            var logo = transform.FindChild("Screen Elements").FindChild("Logo").gameObject;
            if (logo != null)
            {
                logo.GetComponent<UITexture>().mainTexture = null;
                Resources.UnloadUnusedAssets();
            }

            var tfBlackScreen = transform.FindChild("Prefade Elements");
            if(tfBlackScreen != null)
            {
                var goBlackScreen = tfBlackScreen.FindChild("Loading screen").gameObject;
                if (goBlackScreen != null)
                {
                    goBlackScreen.GetComponent<UITexture>().mainTexture = null;
                    Resources.UnloadUnusedAssets();
                }
            }
        }

        /// <summary>
        /// Toggles the cloud login from the screen's login button. When logged in it logs out and
        /// refreshes the label; otherwise it logs in, and success either reloads a changed profile
        /// or starts the game through AnimateFade.
        /// </summary>
        public void LogFacebook()
        {
            // Ignored while a fade or start is underway.
            if (_animating)
            {
                return;
            }

            if (Cloud.isAuthenticated)
            {
                Cloud.Logout();
                SetFacebookButtonText();
            }
            else
            {
                Cloud.Login(Hero.playerProfile,
                    (localProfileChanged) =>
                    {
                        if (localProfileChanged)
                        {
                            PrepareForReloadProfile();
                            data.Hero.LoadProfile(data.Hero.playerProfile.filename, false, false);
                            data.Hero.Restore(true, GameInterface.StartGame);
                        }
                        else
                        {
                            // Set before the fade so further clicks and StartGame calls are
                            // ignored.
                            _animating = true;
                            StartCoroutine(AnimateFade());
                        }
                    },
                    (reason, updateNeeded) =>
                    {
                        if (!string.IsNullOrEmpty(reason))
                        {
                            UIController.instance.CreateMessagePopup(Strings.UI.Title_Saved_Game, reason);
                        }

                        SetFacebookButtonText();
                    });
            }
        }

        private void SetFacebookButtonText()
        {
            // The label names what the next click will do: log off when authenticated, log on
            // otherwise.
            StringDB.SetText(_facebookButtonLabel, Cloud.isAuthenticated ? Strings.UI.SettingsPopup_LogOff : Strings.UI.SettingsPopup_LogOn);
        }

        /// <summary>
        /// Plays the click sound even when the start is ignored. With an active cloud session the
        /// profile is synced first: a changed profile is reloaded and the game starts after
        /// restore, an unchanged one fades, and a failed sync logs an error and still fades, after
        /// the message is dismissed when there is one.
        /// </summary>
        private void StartGame()
        {
            UIAudio.Play("UI_GenericButton");

            if (_animating)
            {
                return;
            }
            // Set before any async work and not cleared here, so every later start is ignored
            // until Show resets it.
            _animating = true;

            if (Cloud.isAuthenticated)
            {
                Cloud.Sync(Hero.playerProfile,
                #region success code
                    (localProfileChanged) =>
                    {
                        if (localProfileChanged)
                        {
                            PrepareForReloadProfile();
                            data.Hero.LoadProfile(data.Hero.playerProfile.filename, false, false);
                            data.Hero.Restore(true, GameInterface.StartGame);
                        }
                        else
                        {
                            StartCoroutine(AnimateFade());
                        }
                    },
                #endregion
                #region fail code
                    (errorMessage, updateNeeded) =>
                    {
                        Log.Error("Cannot sync with cloud");

                        if (!string.IsNullOrEmpty(errorMessage))
                        {
                            UIController.instance.CreateMessagePopup(Strings.UI.Title_Saved_Game, errorMessage, popup => StartCoroutine(AnimateFade()));
                        }
                        else
                        {
                            StartCoroutine(AnimateFade());
                        }
                    });
                #endregion
            }
            else
            {
                StartCoroutine(AnimateFade());
            }
        }

        /// <summary>
        /// Readies the screen for a profile reload. It marks the reload so Show skips its
        /// cross-fade, clears any fade, stops running coroutines and sets goBackOnFinishLoading to
        /// false, all before the callers run LoadProfile and Restore.
        /// </summary>
        private void PrepareForReloadProfile()
        {
            _reloadingProfile = true;
            UIController.instance.ClearFade();
            StopAllCoroutines();

            UIInterface.goBackOnFinishLoading = false;
        }
    }
}
