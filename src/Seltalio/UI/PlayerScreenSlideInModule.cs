/*
 * A screen section that slides in from the left or the right and hosts one content module at a
 * time: gear (sword, helmet or armor), shard evolving or miners market. Show reads a ContentType
 * from the payload, shows the matching tab, lazily creates and shows the module, and parks the
 * section off-screen on the side it will slide in from. An Override TransitionIn tweens it to the
 * centre, and TransitionOut plays the same tween backward, then hides the module and clears the
 * content. Back buttons on the opposite side raise onBackButtonClicked on a click or a horizontal
 * swipe, and ignore input while a slide runs.
 */
using System;
using Seltalio.Common.Extensions;
using UnityEngine;

namespace Seltalio.UI
{
    public class PlayerScreenSlideInModule : UIScreenSection
    {
        /// <summary>
        /// Slide duration in seconds, used for both the in and the out tween.
        /// </summary>
        private const float TRANSITION_DURATION = 0.15f;

        [SerializeField]
        private GameObject _anchorContainer;

        [SerializeField]
        private UITexture _backgroundTexture;

        [SerializeField]
        private GameObject _leftBackButton;

        [SerializeField]
        private GameObject _rightBackButton;

        [SerializeField]
        private Transform _contentParent;

        [SerializeField]
        private GameObject _shardCraftButtonTab;

        [SerializeField]
        private GameObject _shardEvolveButtonTab;

        [SerializeField]
        private GameObject _swordButtonTab;

        [SerializeField]
        private GameObject _helmetButtonTab;

        [SerializeField]
        private GameObject _armorButtonTab;

        private PlayerScreenGearContentModule _gearModule;
        private ShardEvolvingContentModule _shardEvolveModule;
        private MinersMarketContentModule _shardCraftModule;

        private TweenPosition _positionTween;

        /// <summary>
        /// These positions are recomputed in Init, because they depend on the screen width at
        /// runtime.
        /// </summary>
        private Vector3 LEFT_POSITION = Vector3.zero;
        private Vector3 RIGHT_POSITION = Vector3.zero;
        private Vector3 SHOWN_POSITION = Vector3.zero;

        public Action onBackButtonClicked;
        private ContentType _currentContent;

        public ContentType currentContent
        {
            get { return _currentContent; }
        }

        public override void Init(object preparePayload = null)
        {
            base.Init(null);

            // One screen width in UI units. Example: 1080 px with a pixel size adjustment of 2
            // gives LEFT at -2160 and RIGHT at +2160.
            LEFT_POSITION = new Vector3(-1 * (Screen.width * UIRoot.GetPixelSizeAdjustment(gameObject)), 0f, 0f);
            RIGHT_POSITION = new Vector3(Math.Abs(LEFT_POSITION.x), 0f, 0f);
            SHOWN_POSITION = Vector3.zero;

            // A single tween is reused for both directions. It is kept disabled so it does not run
            // until Play is called.
            _positionTween = gameObject.AddComponent<TweenPosition>();
            _positionTween.duration = TRANSITION_DURATION;
            _positionTween.enabled = false;

            ModuleFactory.CreateModule<MaterialBarModule>(gameObject,
                new MaterialBarModule.MaterialBarPayload
                {
                    useAnchor = true,
                    anchorContainer = _anchorContainer,
                });
        }

        /// <summary>
        /// The payload is a boxed int cast to ContentType. A null payload keeps the previous
        /// content, which FinishAnimateOut resets to None, and SetupContent runs on every Show
        /// either way.
        /// </summary>
        public override void Show(object preparePayload = null)
        {
            base.Show(preparePayload);

            if (preparePayload != null)
            {
                SetContent((ContentType)(int)preparePayload);
            }

            SetupContent();
        }

        /// <summary>
        /// Listeners are added on enable and removed on disable, so re-enabling never adds them
        /// twice. The background is loaded only if it is missing, for example after UnloadTextures
        /// cleared it.
        /// </summary>
        private void OnEnable()
        {
            UIEventListener.Get(_leftBackButton).onClick += BackButtonClicked;
            UIEventListener.Get(_leftBackButton).onDrag += BackButtonDrag;
            UIEventListener.Get(_rightBackButton).onClick += BackButtonClicked;
            UIEventListener.Get(_rightBackButton).onDrag += BackButtonDrag;

            LoadTextures();
        }

        private void OnDisable()
        {
            UIEventListener.Get(_leftBackButton).onClick -= BackButtonClicked;
            UIEventListener.Get(_leftBackButton).onDrag -= BackButtonDrag;
            UIEventListener.Get(_rightBackButton).onClick -= BackButtonClicked;
            UIEventListener.Get(_rightBackButton).onDrag -= BackButtonDrag;

            // The texture is unloaded only on the SUPER_LOW preset with 512 MB of system memory or
            // less. Other devices keep it loaded between visits.
            if (MobileDeviceManager.CurrentPresetType == MobileDeviceManager.PresetType.SUPER_LOW
                && SystemInfo.systemMemorySize <= 512)
            {
                UnloadTextures();
            }
        }

        private void UnloadTextures()
        {
            // The reference is cleared first so that UnloadUnusedAssets sees the texture as
            // unreferenced and can free it.
            _backgroundTexture.mainTexture = null;
            Resources.UnloadUnusedAssets();
        }

        private void LoadTextures()
        {
            if (_backgroundTexture.mainTexture == null)
            {
                _backgroundTexture.mainTexture =
                    Resources.Load<Texture>("OnDemandResources/gear_background");
            }
        }

        /// <summary>
        /// Every tab is hidden first, so at most one is visible. None or any unlisted type leaves
        /// them all hidden.
        /// </summary>
        private void SetupTabs(ContentType type)
        {
            _shardCraftButtonTab.SetActive(false);
            _shardEvolveButtonTab.SetActive(false);
            _swordButtonTab.SetActive(false);
            _helmetButtonTab.SetActive(false);
            _armorButtonTab.SetActive(false);

            switch (type)
            {
                case ContentType.ShardCraft:
                {
                    _shardCraftButtonTab.SetActive(true);

                    break;
                }
                case ContentType.ShardEvolve:
                {
                    _shardEvolveButtonTab.SetActive(true);

                    break;
                }
                case ContentType.Sword:
                {
                    _swordButtonTab.SetActive(true);

                    break;
                }
                case ContentType.Helmet:
                {
                    _helmetButtonTab.SetActive(true);

                    break;
                }
                case ContentType.Armor:
                {
                    _armorButtonTab.SetActive(true);

                    break;
                }
            }
        }

        private void SetContent(ContentType content)
        {
            _currentContent = content;
        }

        /// <summary>
        /// The section is placed at the shown position, then each case moves it to the off-screen
        /// start that AnimateIn uses as its from value. Modules are created once and reused, and
        /// the gear module is hooked to this section's transition callbacks only when it is
        /// created. Menu lights change only for shard crafting and the sword; the other types keep
        /// the current lights.
        /// </summary>
        private void SetupContent()
        {
            SetupTabs(_currentContent);

            transform.localPosition = SHOWN_POSITION;

            switch (_currentContent)
            {
                case ContentType.ShardCraft:
                {
                    if (_shardCraftModule == null)
                    {
                        _shardCraftModule = ModuleFactory.CreateModule<MinersMarketContentModule>(_contentParent.gameObject);
                    }

                    _shardCraftModule.Show();

                    transform.localPosition = RIGHT_POSITION;
                    ActivateBackButton(Side.Left);
                    UIController.instance.SetMenuLights(UIController.LightType.ShardOre);
                    break;
                }

                case ContentType.ShardEvolve:
                {
                    if (_shardEvolveModule == null)
                    {
                        _shardEvolveModule = ModuleFactory.CreateModule<ShardEvolvingContentModule>(_contentParent.gameObject);
                        _shardEvolveModule.AttachToScreenSection(this);
                    }

                    _shardEvolveModule.Show();

                    transform.localPosition = RIGHT_POSITION;
                    ActivateBackButton(Side.Left);
                    break;
                }

                case ContentType.Sword:
                case ContentType.Armor:
                case ContentType.Helmet:
                {
                    if (_gearModule == null)
                    {
                        _gearModule = ModuleFactory.CreateModule<PlayerScreenGearContentModule>(_contentParent.gameObject);
                        _gearModule.AttachScreenSectionCallbacks(this);
                    }

                    _gearModule.SetupContent(_currentContent);
                    _gearModule.Show();

                    transform.localPosition = LEFT_POSITION;
                    ActivateBackButton(Side.Right);

                    if (_currentContent == ContentType.Sword)
                    {
                        UIController.instance.SetMenuLights(UIController.LightType.Sword);
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Must run before _currentContent is reset, because the switch relies on it to find the
        /// module to hide. The lights return to General even when the content is None.
        /// </summary>
        private void HideContentModules()
        {
            switch (_currentContent)
            {
                case ContentType.ShardCraft:
                {
                    _shardCraftModule.Hide();

                    break;
                }
                case ContentType.ShardEvolve:
                {
                    _shardEvolveModule.Hide();

                    break;
                }

                case ContentType.Sword:
                case ContentType.Armor:
                case ContentType.Helmet:
                {
                    _gearModule.Hide();

                    break;
                }
            }

            UIController.instance.SetMenuLights(UIController.LightType.General);
        }

        /// <summary>
        /// Only Override transitions slide. Other transition types get only the base behaviour.
        /// </summary>
        public override void TransitionIn(TransitionType transType)
        {
            base.TransitionIn(transType);

            if (transType == TransitionType.Override)
                AnimateIn();
        }

        /// <summary>
        /// The onFinished callback is added as one-shot, so each slide calls it once.
        /// _transitioning blocks overlapping slides and back input. The from side matches where
        /// SetupContent parked the section.
        /// </summary>
        private void AnimateIn()
        {
            if (_transitioning)
                return;

            _positionTween.to = SHOWN_POSITION;
            EventDelegate.Add(_positionTween.onFinished, FinishAnimateIn, true);
            _transitioning = true;

            //This is needed because we're reusing the same UI screen for some pages
            switch (_currentContent)
            {
                case ContentType.Sword:
                case ContentType.Armor:
                case ContentType.Helmet:
                {
                    _positionTween.from = LEFT_POSITION;
                    break;
                }
                case ContentType.ShardEvolve:
                case ContentType.ShardCraft:
                {
                    _positionTween.from = RIGHT_POSITION;
                    break;
                }
            }

            _positionTween.Play(true);
        }

        /// <summary>
        /// Playing backward returns the section to the from side, so it leaves toward the side it
        /// entered from. An out request made while a slide is running returns without starting a
        /// tween.
        /// </summary>
        public override void TransitionOut(TransitionType transType)
        {
            base.TransitionOut(transType);

            if (_transitioning)
                return;

            // Set only for Override transitions, which start the tween that reaches
            // FinishAnimateOut.
            if (transType == TransitionType.Override)
            {
                _transitioning = true;
                EventDelegate.Add(_positionTween.onFinished, FinishAnimateOut, true);
                _positionTween.Play(false);
            }
        }

        private void FinishAnimateIn()
        {
            _transitioning = false;
            TransitionInFinished();
        }

        /// <summary>
        /// The finish notification runs before the module is hidden and the content is cleared to
        /// None, so a later payload-less Show sets up no module.
        /// </summary>
        private void FinishAnimateOut()
        {
            TransitionOutFinished();
            HideContentModules();
            _currentContent = ContentType.None;
        }

        /// <summary>
        /// Any side other than Left or Right hides both buttons.
        /// </summary>
        private void ActivateBackButton(Side side)
        {
            switch (side)
            {
                case Side.Left:
                {
                    _leftBackButton.SetActive(true);
                    _rightBackButton.SetActive(false);
                    break;
                }
                case Side.Right:
                {
                    _leftBackButton.SetActive(false);
                    _rightBackButton.SetActive(true);
                    break;
                }
                default:
                {
                    _leftBackButton.SetActive(false);
                    _rightBackButton.SetActive(false);
                    break;
                }
            }
        }

        /// <summary>
        /// Clicks made during a slide are dropped, and the callback is raised only when something
        /// is subscribed to it.
        /// </summary>
        private void BackButtonClicked(GameObject sender)
        {
            if (_transitioning)
            {
                return;
            }

            if (onBackButtonClicked != null)
            {
                onBackButtonClicked();
            }
        }

        /// <summary>
        /// The tween's from value tells which way the page entered. A page that slid in from the
        /// left (gear) needs the touch's total drag to pass 50 px leftward, and one from the right
        /// needs 50 px rightward. Example: a totalDelta.x of -80 on a gear page counts as going
        /// back.
        /// </summary>
        private void BackButtonDrag(GameObject sender, Vector2 delta)
        {
            var fromLeft = _positionTween.from == LEFT_POSITION;
            var dragAmount = UICamera.currentTouch.totalDelta.x;

            if (fromLeft && dragAmount < -50f && _transitioning == false)
            {
                BackButtonClicked(sender);
            }

            if (!fromLeft && dragAmount > 50f && _transitioning == false)
            {
                BackButtonClicked(sender);
            }
        }
    }
}
