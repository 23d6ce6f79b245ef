/*
 * Runs a fully opaque screen that shows the hero's 3D UI model with gear and shard buttons, a
 * slide-in section panel and a tap-to-focus stats showcase. Init does the setup: it creates the
 * modules, wires the hero clicks and subscribes to feature-unlock events. Show and Hide turn the
 * hero model, the breadcrumb subscription and the background texture on and off. Buttons go
 * through MenuButtonClicked to OpenSection, and the slide-in module's four transition callbacks
 * set _animatingSlideIn and _slideInShown. Those flags, together with _focusing and _focused from
 * FocusHero, feed AllowUIChange, which gates highlights, tutorial messages and the shard socket.
 */
using System;
using System.Collections.Generic;
using Seltalio.Common;

using Seltalio.Common.Extensions;
using Seltalio.Common.Timer;
using Seltalio.UI.Extensions;
using Seltalio.data;
using Seltalio.data.strings;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Serialization;

namespace Seltalio.UI
{
	public class PlayerScreen : UIScreen
	{
		public override bool isFullyOpaque
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Seconds used by every tween FocusHero starts (backdrop fade, model scale, position and
		/// rotation, shard socket and material bar slides), so they all start together and end
		/// together.
		/// </summary>
		private const float FOCUS_TRANSITION_DURATION = 0.5f;

		//Fictitious values that get the hero to look ok. Tuning instead of being sensical.
		private const float MODEL_FOCUS_SCALE = 2.916f;
		/// <summary>
		/// Y offset passed to CenterOnWidget when UpdateUIHero centres the model on _heroContainer.
		/// </summary>
		private const float MODEL_CENTER_OFFSET = -150f;
		/// <summary>
		/// Passed to FitToWidget in UpdateUIHero. The scale that results is stored in
		/// _heroNormalScale and is where FocusHero returns on focus out.
		/// </summary>
		private const float MODEL_SCALE = 2.3f;

		[SerializeField]
		private UIWidget _heroContainer;

		[SerializeField]
		[FormerlySerializedAs("materialBarAnchor")]
		private GameObject _materialBarAnchor;

		[SerializeField]
		private GameObject _materialBarPanel;

		[SerializeField]
		private UILabel _tapForPlayerInfoLabel;
		
		[SerializeField]
		private UITexture _backgroundTexture;
		
		/// <summary>
		/// Created in Init under _materialBarAnchor; UpdateUIOnFeatureUnlock shows or hides it.
		/// </summary>
		private MaterialBarModule _materialBarModule;
		private ShardSocketModule _shardSocketModule;

		/// <summary>
		/// Assigned by OpenScreenSection inside OpenSection; its transition callbacks are removed
		/// again in SlideInModuleTransitionedOut.
		/// </summary>
		private PlayerScreenSlideInModule _slideInModule;
		/// <summary>
		/// Recomputed at the start of every RefreshHighlights from whether the sword key has been
		/// used, and set when the sword tutorial is pushed. While true, the stats branch of
		/// RefreshTutorialMessage does not clear the current message.
		/// </summary>
		private bool _isSwordTutorialInProgress;

		#region Buttons
		[Header("Buttons")]
		[SerializeField]
		[FormerlySerializedAs("swordButton")]
		private GameObject _swordButton;
		[SerializeField]
		[FormerlySerializedAs("helmetButton")]
		private GameObject _helmetButton;
		[SerializeField]
		[FormerlySerializedAs("armorButton")]
		private GameObject _armorButton;
		[SerializeField]
		[FormerlySerializedAs("shardCraftButton")]
		private GameObject _shardCraftButton;
		[SerializeField]
		[FormerlySerializedAs("shardEmpowerButton")]
		private GameObject _shardEmpowerButton;

		[SerializeField]
		private UISprite _shopButtonLockedOverlay;
		[SerializeField]
		private Collider _shopButtonCollider;

		/// <summary>
		/// Refresh, UpdateUIOnFeatureUnlock and RefreshHighlights all iterate this list. Each
		/// entry's flashed flag persists, so its first highlight flashes and later ones only
		/// highlight.
		/// </summary>
		[SerializeField]
		private List<CodexButtonReference> _codexButtonReferences = new List<CodexButtonReference>();
		#endregion	//Buttons

		#region Breadcrumbs
		[Header("Breadcrumbs")]
		[SerializeField]
		private GameObject _helmetBreadcrumb;
		[SerializeField]
		private GameObject _armorBreadcrumb;
		[SerializeField]
		private GameObject _swordBreadcrumb;
		#endregion

		#region Focus showcase
		[Header("Focus showcase")]
		[SerializeField]
		private UIPanel _focusBackgroundPanel;
		[SerializeField]
		private UITexture _focusBackgroundTexture;
		[SerializeField]
		private UIWidget _heroFocusAnchor;

		[SerializeField]
		private GameObject _focusShadow;

		[SerializeField]
		private ObjectRotator _focusHeroRotator;
		[SerializeField]
		private ObjectRotator _normalHeroRotator;

		[SerializeField]
		private SimpleXPBar _xpBar;

		[SerializeField]
		private ShowcaseStats _showcaseStats;

		/// <summary>
		/// Fixed focus rotation. The focus position, by contrast, is recomputed by UpdateUIHero
		/// from _heroFocusAnchor.
		/// </summary>
		private Vector3 _heroFocusEuler = new Vector3(0, 162, 0);
		private Vector3 _heroFocusPos = Vector3.zero;

		/// <summary>
		/// The normal rotation is captured from the model in Init, while the normal position and
		/// scale come from UpdateUIHero. UpdateUIHero must run while both the screen and the model
		/// are active before any focus-out, or these targets stay zero.
		/// </summary>
		private Vector3 _heroNormalEuler = Vector3.zero;
		private Vector3 _heroNormalPos = Vector3.zero;
		private Vector3 _heroNormalScale = Vector3.zero;

		#endregion

		#region Side Strap Buttons
		[Header("Side Strap Buttons")]

		[SerializeField]
		private UISprite _shopStrap;
		[SerializeField]
		private UISprite _closeStrap;

		/// <summary>
		/// Moved to layer 31 while the slide-in animates in either direction and back to layer 27
		/// when it finishes.
		/// </summary>
		[SerializeField]
		private GameObject[] _sideStraps;
		#endregion

		/// <summary>
		/// Set by OpenSection when a section is already shown. SlideInModuleTransitionedOut opens
		/// it one frame after the old panel has left, then resets it to None.
		/// </summary>
		private ContentType _queuedSection;

		/// <summary>
		/// The normal layer is the model's layer at Init and the focus layer is fixed. FocusHero
		/// moves the model to the focus layer at the start of any transition and returns it to the
		/// normal layer only when a focus-out scale tween ends.
		/// </summary>
		private int _uimodelNormalLayer;
		private int _uimodelFocusLayer;

		/// <summary>
		/// _uimodelFocused decides which way a hero click toggles, and _focused feeds
		/// AllowUIChange; the fade callback sets both. _focusing is true from the start of
		/// FocusHero until that callback, and it blocks re-entry.
		/// </summary>
		private bool _uimodelFocused;
		private bool _focused;
		private bool _focusing;

		/// <summary>
		/// _animatingSlideIn is true from the start to the end of either slide transition.
		/// _slideInShown is true from transition-in start until transition-out end.
		/// </summary>
		private bool _animatingSlideIn;
		private bool _slideInShown;

		/// <summary>
		/// Tracks whether this screen has a tutorial message up, so Hide, focus changes and slide
		/// transitions know to pop it or cover it with a blank one.
		/// </summary>
		private bool _showingTutorialMessage;
		/// <summary>
		/// Set when the sword button first flashes, so RefreshTutorialMessage delays the sword
		/// message by one second. It is cleared once that delay is scheduled or when the button has
		/// already flashed.
		/// </summary>
		private bool _waitForSwordButtonUnlock;
        private HeroGearUIController _heroCtrl;

		#region Init logic.
		public override void Init(object preparePayload = null)
		{
			base.Init(preparePayload);

			_materialBarModule = ModuleFactory.CreateModule<MaterialBarModule>(_materialBarAnchor);
			_shardSocketModule = ModuleFactory.CreateModule<ShardSocketModule>(gameObject);

			// Either the hero container or the focus shadow toggles focus. FocusHero enables only
			// one of their two colliders once a transition ends, so exactly one of them takes the
			// tap.
			UIEventListener.Get(_heroContainer.gameObject).onClick += delegate(GameObject go)
			{
				FocusHero(!_uimodelFocused);
			};
			UIEventListener.Get(_focusShadow).onClick += delegate(GameObject go)
			{
				FocusHero(!_uimodelFocused);
			};

			_uimodelNormalLayer = data.Hero.uiModel.layer;
			_uimodelFocusLayer = 28;

			_heroNormalEuler = data.Hero.uiModel.transform.localEulerAngles;

			_normalHeroRotator.rotationTarget = data.Hero.uiModel.transform;

			PreloadScreenSection("PlayerScreenSlideInModule");

            _heroCtrl = data.Hero.uiModel.GetComponent<HeroGearUIController>();
            // Re-fits the model whenever the hero controller reports a model change; UpdateUIHero
            // does nothing unless the screen and the model are active.
            _heroCtrl.onModelChanged += UpdateUIHero;

			//"Pixel perfect" sizing of side straps
			float cameraScale = 0.002604167f / UIController.instance.uiRoot.transform.localScale.x;
			// Scales both straps by cameraScale and truncates to int. For example, a factor of 0.5
			// turns 200×100 into 100×50.
			_closeStrap.width = (int)(cameraScale * _closeStrap.width);
			_closeStrap.height = (int)(cameraScale * _closeStrap.height);
			_shopStrap.width = (int)(cameraScale * _shopStrap.width);
			_shopStrap.height = (int)(cameraScale * _shopStrap.height);

			// Pins the close strap to the top-right corner: its left and bottom offsets are minus
			// its width and height, so its anchored size equals the size just computed.
			_closeStrap.leftAnchor.Set(1, -_closeStrap.width);
			_closeStrap.rightAnchor.Set(1, 0);
			_closeStrap.topAnchor.Set(1, 0);
			_closeStrap.bottomAnchor.Set(1, -_closeStrap.height);
			_closeStrap.UpdateAnchors();

			// The shop strap keeps its relative anchors and only gets absolute offsets that match
			// its new width and height.
			_shopStrap.leftAnchor.absolute = 0;
			_shopStrap.rightAnchor.absolute = _shopStrap.width;
			_shopStrap.topAnchor.absolute = _shopStrap.height;
			_shopStrap.bottomAnchor.absolute = 0;
			_shopStrap.UpdateAnchors();

			// Any unlock re-evaluates locks, modules and highlights, while any feature use only
			// refreshes highlights.
			FeatureUnlockSystem.onFeatureUnlock += delegate(string gameFeatureType)
			{
				UpdateUIOnFeatureUnlock();
			};

			FeatureUnlockSystem.onFeatureUse += delegate(string feature)
			{
				RefreshHighlights();
			};

			// Black backdrop that FocusHero fades in behind the focused hero.
			_focusBackgroundTexture.mainTexture = Resource.CreateTinyColoredTexture(Color.black);
		}
		
		#endregion

		#region Show logic.
		public override void Show(object preparePayload = null)
		{
			base.Show(preparePayload);

			data.StatisticsDataPoints.Statistics.RelicQuestEvent_Live.CountCodexOpen++;

			UIController.instance.ClearTutorialMessage(true);

			FeatureUnlockSystem.UseFeature("a741d8b5-f50c-4e08-9767-6b8854052dcd", true);

			// The same four keys decide in UpdateUIOnFeatureUnlock whether the material bar is
			// shown. The label sits lower (-85..-65) exactly when the bar is shown and higher
			// (-45..-25) otherwise.
			if (FeatureUnlockSystem.IsGameFeatureUnlocked("3d8a8641-a690-4df7-9ae6-7001c24da99e")
				|| FeatureUnlockSystem.IsGameFeatureUnlocked("e62bd555-e04a-4c75-aa10-15d72acedb65")
				|| FeatureUnlockSystem.IsGameFeatureUnlocked("18322eac-2e50-4e27-a1a8-a92090bafb4f")
				|| FeatureUnlockSystem.IsGameFeatureUnlocked("36cceeb7-b199-44d8-88a2-369d71ae8118"))
			{
				_tapForPlayerInfoLabel.bottomAnchor.absolute = -85;
				_tapForPlayerInfoLabel.topAnchor.absolute = -65;
				_tapForPlayerInfoLabel.UpdateAnchors();
			}
			else
			{
				_tapForPlayerInfoLabel.bottomAnchor.absolute = -45;
				_tapForPlayerInfoLabel.topAnchor.absolute = -25;
				_tapForPlayerInfoLabel.UpdateAnchors();
			}

			// Shown here unconditionally; UpdateUIOnFeatureUnlock, later in Show, hides it again
			// unless its key is unlocked and AllowUIChange holds.
			_shardSocketModule.Show();

			Refresh();
			RefreshBreadcrumbs();
			// The model must be active before UpdateUIHero, which does nothing otherwise. The
			// reset and the display mode are applied before the fit.
			data.Hero.uiModel.SetActive(true);
            data.Hero.ResetUiModel();

            _heroCtrl.SetDisplayMode();

			// Opens with the focus backdrop hidden and the normal rotator's drag speed zeroed.
			_focusBackgroundPanel.gameObject.SetActive(false);

			_normalHeroRotator.SetCurrentDragSpeed(Vector3.zero);

			UpdateUIHero();

			// Removed again in Hide, so breadcrumbs only update while the screen is shown.
			data.Hero.breadcrumbManager.onBreadcrumbUpdate += RefreshBreadcrumbs;

			UpdateUIOnFeatureUnlock();

			// Reloads the background only if Hide unloaded it.
			LoadTextures();
			
			if (AdManager.MayShowInterstitial())
			{
				AdManager.Show(AdLocations.codexInterstitial);
			}
		}
		#endregion
		public override void Hide()
		{
			// With forceClear, every button highlight is cleared and RefreshTutorialMessage skips
			// both of its branches.
			RefreshHighlights(true);

			if (_showingTutorialMessage)
			{
				UIController.instance.PopTutorialMessage();
				_showingTutorialMessage = false;
			}

			if (FeatureUnlockSystem.IsGameFeatureHighlighted("f8254d95-cb56-450c-b970-0625e074f8ce"))
			{
				FeatureUnlockSystem.UseFeature("f8254d95-cb56-450c-b970-0625e074f8ce", true);
			}

			data.Hero.breadcrumbManager.onBreadcrumbUpdate -= RefreshBreadcrumbs;

			_shardSocketModule.ClearTutorialMessages();

			data.Hero.uiModel.SetActive(false);

			base.Hide();

			// Only on the SUPER_LOW preset with at most 1024 MB of system memory is the background
			// dropped; Show reloads it through LoadTextures.
			if (MobileDeviceManager.CurrentPresetType == MobileDeviceManager.PresetType.SUPER_LOW && SystemInfo.systemMemorySize <= 1024)
			{
				UnloadTextures();
			}
		}

		private void UnloadTextures()
		{
			// The reference is cleared first so that UnloadUnusedAssets can release the texture
			// loaded from Resources.
			_backgroundTexture.mainTexture = null;
			Resources.UnloadUnusedAssets();
		}

		private void LoadTextures()
		{
			// A texture that is still assigned is reused, not loaded again.
			if (_backgroundTexture.mainTexture == null)
			{
				_backgroundTexture.mainTexture = Resources.Load<Texture>("OnDemandResources/gear_background");
			}
		}

		private void Refresh()
		{
			// Updates only the max-level icons of the sword, armor and helmet entries; other
			// entries are left untouched.
			foreach (var cb in _codexButtonReferences)
			{
				switch (cb.contentType)
				{
					case ContentType.Sword:
						cb.maxLevelIcon.gameObject.SetActive(data.Hero.sword.isMaxLevel);
						break;
					case ContentType.Armor:
						cb.maxLevelIcon.gameObject.SetActive(data.Hero.armor.isMaxLevel);
						break;
					case ContentType.Helmet:
						cb.maxLevelIcon.gameObject.SetActive(data.Hero.helmet.isMaxLevel);
						break;
				}
			}

			RefreshBreadcrumbs();
		}

        /// <summary>
        /// First places the model on _heroFocusAnchor only to record the focus position. It then
        /// centres and fits the model on _heroContainer and records the normal position and scale,
        /// so the model ends up in its normal placement.
        /// </summary>
        [ContextMenu("Resize model")]
		private void UpdateUIHero()
		{
			if (gameObject.activeSelf && data.Hero.uiModel.activeSelf)
			{
				UIExtensions.PositionOnWidget(data.Hero.uiModel.transform, _heroFocusAnchor, UIController.instance.camera3DBack, UIController.instance.camera2DBack, UIWidget.Pivot.Center);
				_heroFocusPos = data.Hero.uiModel.transform.localPosition;

				UIExtensions.CenterOnWidget(data.Hero.uiModel.transform, UIController.instance.camera3DBack, _heroContainer, new Vector2(0, MODEL_CENTER_OFFSET));
				UIExtensions.FitToWidget(data.Hero.uiModel.transform, UIController.instance.camera3DBack, _heroContainer, MODEL_SCALE);

				_heroNormalScale = data.Hero.uiModel.transform.localScale;
				_heroNormalPos = data.Hero.uiModel.transform.localPosition;
			}
		}

		#region Event handling
		protected override void AttachListeners()
		{
			// The gear and shard buttons all route clicks to MenuButtonClicked and drags to
			// MenuButtonDrag.
			UIEventListener.Get(_helmetButton).onClick += MenuButtonClicked;
			UIEventListener.Get(_swordButton).onClick += MenuButtonClicked;
			UIEventListener.Get(_armorButton).onClick += MenuButtonClicked;
			UIEventListener.Get(_swordButton).onDrag += MenuButtonDrag;
			UIEventListener.Get(_helmetButton).onDrag += MenuButtonDrag;
			UIEventListener.Get(_armorButton).onDrag += MenuButtonDrag;
			UIEventListener.Get(_shardCraftButton).onClick += MenuButtonClicked;
			UIEventListener.Get(_shardEmpowerButton).onClick += MenuButtonClicked;
			UIEventListener.Get(_shardCraftButton).onDrag += MenuButtonDrag;
			UIEventListener.Get(_shardEmpowerButton).onDrag += MenuButtonDrag;
		}

		public void OpenSection(ContentType contentType)
		{
			// A second request while a panel is shown is queued: GoBack starts the slide-out, and
			// SlideInModuleTransitionedOut opens the queued section a frame after it finishes.
			if (_slideInShown)
			{
				//If the slide menu is showing something else, we want to overwrite it. Trigger exit and call OpenSection again from its exit method.

				_queuedSection = contentType;
				UIController.instance.GoBack(TransitionType.Override);
			}
			else
			{
				//Bring up the slide window with the info as specified.
				OpenScreenSection(out _slideInModule, true, TransitionType.Override, contentType, SlideInModuleTransitionInStarted, SlideInModuleTransitionedIn, SlideInModuleTransitionOutStarted, SlideInModuleTransitionedOut);
				// Removed again by SlideInBackButtonClicked and by SlideInModuleTransitionedOut.
				_slideInModule.onBackButtonClicked += SlideInBackButtonClicked;

				Refresh();
				RefreshBreadcrumbs();
			}
		}

		[UsedImplicitly]
		public void MenuButtonDrag(GameObject sender, Vector2 delta)
		{
			// Horizontal drag since the touch began. Beyond 50 units either way, with no panel
			// animating or shown, the drag acts as a click: 60 or -60 opens the section, 30 does
			// nothing.
			float totDelta = UICamera.currentTouch.totalDelta.x;

			if (totDelta > 50 && !_animatingSlideIn && !_slideInShown)
			{
				MenuButtonClicked(sender);
			}
			if (totDelta < -50 && !_animatingSlideIn && !_slideInShown)
			{
				MenuButtonClicked(sender);
			}
		}

		[UsedImplicitly]
		public void SlideInBackButtonClicked()
		{
			// Unsubscribes before GoBack so that this handler is not left attached to the closing
			// module.
			_slideInModule.onBackButtonClicked -= SlideInBackButtonClicked;

			UIController.instance.GoBack(TransitionType.Override);
		}

		private void RefreshBreadcrumbs(GameEventType gameEventType = GameEventType.Any)
		{
			// The GameEventType parameter is ignored; each badge is shown when its
			// forging-completed count is above zero.
			bool swordBreadcrumb = data.Hero.breadcrumbManager.GetEventCount(GameEventType.SwordForgingCompleted) > 0;
			bool helmetBreadcrumb = data.Hero.breadcrumbManager.GetEventCount(GameEventType.HelmetForgingCompleted) > 0;
			bool armorBreadcrumb = data.Hero.breadcrumbManager.GetEventCount(GameEventType.ArmorForgingCompleted) > 0;

			_swordBreadcrumb.SetActive(swordBreadcrumb);
			_helmetBreadcrumb.SetActive(helmetBreadcrumb);
			_armorBreadcrumb.SetActive(armorBreadcrumb);
		}

		#endregion

		#region Transition logic.
		//Boring stuff begin

		//Focus in and out on the hero
		private void FocusHero(bool focusIn)
		{
			// Re-entry is blocked until the fade callback clears _focusing, and focus is also
			// blocked while a slide-in animates.
			if (_focusing || _animatingSlideIn)
			{
				//We already are in motion, do nothing.
				return;
			}

			_focusing = true;

			//Remove highlight
			if (_focusing)
			{
				FeatureUnlockSystem.UseFeature("f8254d95-cb56-450c-b970-0625e074f8ce", true);
			}

			// All button highlights are cleared during the transition; the fade callback refreshes
			// them once the flags settle.
			RefreshHighlights(true);

			//Update stats
			_xpBar.SetLevel(data.Hero.level);
			_xpBar.SetXp(data.Hero.xp, data.Hero.currentLevelTotalXp);
			// Attack is shown as sword min and max plus the shard attack bonus, each rounded; a
			// sword of 10–14 with a bonus of 3 gives 13 and 17.
			_showcaseStats.SetBaseStats
				(
					"{0} - {1}".Populate(NumberExtensions.Round(data.Hero.sword.attack.min + data.Hero.shardManager.attackBonus), NumberExtensions.Round(data.Hero.sword.attack.max + data.Hero.shardManager.attackBonus)), data.Hero.shardManager.attackBonus > 0,
					data.Hero.defense,
					data.Hero.currentLife, data.Hero.maxLife, data.Hero.shardManager.healthBonus > 0,
					data.Hero.criticalDamageModifier
				);

			_showcaseStats.SetShards(data.Hero.shardManager.potion, data.Hero.shardManager.heroic, data.Hero.shardManager.wrath);

			// Focus in uses the fixed constant, while focus out returns to the x of the normal
			// scale recorded by UpdateUIHero, applied on all three axes.
			float scale = focusIn ? MODEL_FOCUS_SCALE : _heroNormalScale.x;

			_focusBackgroundPanel.gameObject.SetActive(true);
			// Focusing in starts the backdrop at alpha 0.01 and fades it to 1. Focusing out starts
			// at 1 and fades to 0, and the fade callback then deactivates the panel.
			_focusBackgroundPanel.alpha = focusIn ? 0.01f : 1;

			// Both colliders get the same state mid-transition, whatever the direction; the fade
			// callback then sets them for the new mode.
			_focusShadow.GetComponent<Collider>().enabled = true;
			_heroContainer.GetComponent<Collider>().enabled = false;

			data.Hero.uiModel.SetLayerRecursively(_uimodelFocusLayer);

			if (focusIn)
			{
				// While focused, notifications pause and any tutorial message is covered by a
				// blank one, which is popped on focus out.
				UIController.instance.PauseAllNotifications(delaySeconds: 0);

				data.StatisticsDataPoints.Statistics.RelicQuestEvent_Live.CountPlayerStatsOpen++;

				if (_showingTutorialMessage)
				{
					UIController.instance.PushMenuTutorialMessage(null, null, false);
				}
			}
			else
			{
				UIController.instance.ResumeAllNotifications(delaySeconds: 0);
				if (_showingTutorialMessage)
				{
					UIController.instance.PopTutorialMessage();
				}
			}
			TweenAlpha fade = TweenAlpha.Begin(_focusBackgroundPanel.gameObject, FOCUS_TRANSITION_DURATION, focusIn ? 1 : 0);
			fade.method = UITweener.Method.EaseInOut;
			// The flags are committed here, not at the start. The rotators are swapped so that
			// dragging turns the model only through the rotator of the current mode.
			fade.SetOnFinished(delegate()
			{
				_focusBackgroundPanel.gameObject.SetActive(focusIn);

				_focusShadow.GetComponent<Collider>().enabled = focusIn;
				_heroContainer.GetComponent<Collider>().enabled = !focusIn;

				_focusHeroRotator.rotationTarget = focusIn ? data.Hero.uiModel.transform : null;
				_normalHeroRotator.rotationTarget = focusIn ? null : data.Hero.uiModel.transform;

				_uimodelFocused = focusIn;
				_focusing = false;
				_focused = focusIn;

				RefreshHighlights();
			});

			TweenScale resize = TweenScale.Begin(data.Hero.uiModel, FOCUS_TRANSITION_DURATION, new Vector3(scale, scale, scale));
			resize.method = UITweener.Method.EaseInOut;

			resize.SetOnFinished(delegate()
			{
				// During focus-out the model stays on the focus layer until the scale tween ends,
				// and only then returns to its normal layer.
				data.Hero.uiModel.SetLayerRecursively(focusIn ? _uimodelFocusLayer : _uimodelNormalLayer);
			});

			TweenPosition move = TweenPosition.Begin(data.Hero.uiModel, FOCUS_TRANSITION_DURATION, focusIn ? _heroFocusPos : _heroNormalPos);
			move.method = UITweener.Method.EaseInOut;

			if (_shardSocketModule.gameObject.activeInHierarchy)
			{
				// On focus in the socket slides down 200 and its layer is raised at once. On focus
				// out its layer is lowered only after the slide back ends, or at once if it is
				// inactive.
				TweenPosition shardSocketMove = TweenPosition.Begin(_shardSocketModule.gameObject, FOCUS_TRANSITION_DURATION, focusIn ? new Vector3(0, -200, 0) : Vector3.zero);
				shardSocketMove.method = UITweener.Method.EaseInOut;
				shardSocketMove.SetOnFinished(delegate
				{
					if (!focusIn)
					{
						_shardSocketModule.gameObject.ShiftLayerDown(true, true);
					}
				});
			}
			else
			{
				if (!focusIn)
				{
					_shardSocketModule.gameObject.ShiftLayerDown(true, true);
				}
			}

			if (focusIn)
			{
				_shardSocketModule.gameObject.ShiftLayerUp(true, true);
			}

			TweenRotation rotate = TweenRotation.Begin(data.Hero.uiModel, FOCUS_TRANSITION_DURATION, Quaternion.Euler(focusIn ? _heroFocusEuler : _heroNormalEuler));
			rotate.method = UITweener.Method.EaseInOut;

			if (_materialBarModule.gameObject.activeInHierarchy)
			{
				// Visibility is checked on the module, but the panel is what moves: up 100 on
				// focus in, with the same layer order as the shard socket.
				TweenPosition materialBarMove = TweenPosition.Begin(_materialBarPanel.gameObject, FOCUS_TRANSITION_DURATION, focusIn ? new Vector3(0, 100, 0) : Vector3.zero);
				materialBarMove.method = UITweener.Method.EaseInOut;
				materialBarMove.SetOnFinished(delegate
				{
					if (!focusIn)
					{
						_materialBarPanel.gameObject.ShiftLayerDown(true, true);
					}
				});
			}
			else
			{
				if (!focusIn)
				{
					_materialBarPanel.gameObject.ShiftLayerDown(true, true);
				}
			}

			if (focusIn)
			{
				_materialBarPanel.gameObject.ShiftLayerUp(true, true);
			}
		}
		//Boring stuff end
		#endregion

		#region Logic
		private bool AllowUIChange()
		{
			// RefreshHighlights forces highlights clear when this is false, and
			// UpdateUIOnFeatureUnlock then hides the shard socket.
			return gameObject.activeInHierarchy && !_slideInShown && !_focused && !_focusing;
		}

		private void UpdateUIOnFeatureUnlock()
		{
			//What display mode?
			foreach (var cb in _codexButtonReferences)
			{
				// The armor key doubles as the default, so a None entry follows the armor unlock
				// state.
				string highlightKey = "32a2e3a6-0da5-478a-b3b0-dc01d852b490";
				switch (cb.contentType)
				{
					case ContentType.None:
						break;
					case ContentType.Sword:
						highlightKey = "56af9182-4bb4-4f0f-b105-8ce1b232be74";
						cb.maxLevelIcon.gameObject.SetActive(data.Hero.sword.isMaxLevel);
						break;
					case ContentType.Armor:
						highlightKey = "32a2e3a6-0da5-478a-b3b0-dc01d852b490";
						cb.maxLevelIcon.gameObject.SetActive(data.Hero.armor.isMaxLevel);
						break;
					case ContentType.Helmet:
						highlightKey = "08f789c2-23cf-4a7c-a697-6ecf2f5507f6";
						cb.maxLevelIcon.gameObject.SetActive(data.Hero.helmet.isMaxLevel);
						break;
					case ContentType.ShardEvolve:
						highlightKey = "9a27b00e-e07e-485e-9441-6d7653fd3abd";
						break;
					case ContentType.ShardCraft:
						highlightKey = "c3d98f34-4b41-471e-8547-e90415b07f0f";
						break;
				}

				cb.unlockedButton.SetActive(true);
				// The locked overlay stays up while the key is locked, or while the key is
				// highlighted and RefreshHighlights has not yet set flashed on the entry. The
				// collider is enabled only when the key is unlocked.
				cb.lockedButton.SetActive(!FeatureUnlockSystem.IsGameFeatureUnlocked(highlightKey) || (FeatureUnlockSystem.IsGameFeatureHighlighted(highlightKey) && !cb.flashed));
				cb.collider.enabled = FeatureUnlockSystem.IsGameFeatureUnlocked(highlightKey);
			}

			if (FeatureUnlockSystem.IsGameFeatureUnlocked("421e832a-c622-4a22-ad26-5055bf920271") && AllowUIChange())
			{
				_shardSocketModule.Show();
			}
			else
			{
				_shardSocketModule.Hide();
			}

			// The shop button's overlay and collider follow the shop popup's unlock state.
			_shopButtonLockedOverlay.gameObject.SetActive(!ShopPopup.isUnlocked);
			_shopButtonCollider.enabled = ShopPopup.isUnlocked;

			RefreshHighlights();

			// The same four keys Show uses to place the tap label decide here whether the material
			// bar is shown.
			if (FeatureUnlockSystem.IsGameFeatureUnlocked("36cceeb7-b199-44d8-88a2-369d71ae8118") ||
				FeatureUnlockSystem.IsGameFeatureUnlocked("e62bd555-e04a-4c75-aa10-15d72acedb65") ||
				FeatureUnlockSystem.IsGameFeatureUnlocked("3d8a8641-a690-4df7-9ae6-7001c24da99e") ||
				FeatureUnlockSystem.IsGameFeatureUnlocked("18322eac-2e50-4e27-a1a8-a92090bafb4f"))
			{
				_materialBarModule.Show();
			}
			else
			{
				_materialBarModule.Hide();
			}
		}

		private void RefreshTutorialMessage(bool forceClear)
		{
			//Highlight weapons tutorial message
			if (FeatureUnlockSystem.IsGameFeatureHighlighted("56af9182-4bb4-4f0f-b105-8ce1b232be74") && !forceClear && gameObject.activeInHierarchy)
			{
				// The guard means the sword message is pushed only once until
				// _showingTutorialMessage is cleared; it points at the sword button's sprite.
				Action showTutorial = delegate()
				{
					if (!_showingTutorialMessage)
					{
						_showingTutorialMessage = true;
						_isSwordTutorialInProgress = true;
						// Somewhat static code, could be configured but that would just add bloat.
						UIController.instance.PushMenuTutorialMessage(
							Strings.Tutorial.SwordUnlock_step1_obj, Strings.Tutorial.SwordUnlock_step1_help, true,
							TutorialMessageModule.Placement.Right, _swordButton.GetComponent<UISprite>(), new Vector2(0, 2));
					}
				};

				// The one-second delay applies only right after the sword button's first flash in
				// RefreshHighlights.
				if (_waitForSwordButtonUnlock)
				{
					_waitForSwordButtonUnlock = false;
					Timer.ExecuteWithDelay(1, showTutorial);
				}
				else
				{
					showTutorial();
				}
			}

			else if (!forceClear && _showingTutorialMessage)
			{
				UIController.instance.ClearTutorialMessage(false);
				_showingTutorialMessage = false;
			}

			//Stats tutorial message
			if (FeatureUnlockSystem.IsGameFeatureHighlighted("f8254d95-cb56-450c-b970-0625e074f8ce") && !forceClear && !_animatingSlideIn && !_slideInShown
				&& (!FeatureUnlockSystem.IsGameFeatureUnlocked("56af9182-4bb4-4f0f-b105-8ce1b232be74") || FeatureUnlockSystem.IsGameFeatureUsed("56af9182-4bb4-4f0f-b105-8ce1b232be74")))
			{
				//Stats view is highlighted.
				Timer.ExecuteWithDelay(0.5F, delegate
				{
					// Somewhat static code, could be configured but that would just add bloat.
					UIController.instance.PushMenuTutorialMessage(Strings.Tutorial.PlayerInfoTitle, Strings.Tutorial.PlayerInfoSubtitle, true, TutorialMessageModule.Placement.Default);

					_showingTutorialMessage = true;
				});
				// Both timers start together: the hint appears after 0.5 s, and after 6 s it is
				// cleared unconditionally, along with the flag.
				Timer.ExecuteWithDelay(6, delegate
				{
					UIController.instance.ClearTutorialMessage(false);
					_showingTutorialMessage = false;
				});
			}

			else if (!forceClear && _showingTutorialMessage && !_isSwordTutorialInProgress)
			{
				UIController.instance.ClearTutorialMessage(false);
				_showingTutorialMessage = false;
			}
		}

		private void RefreshHighlights(bool forceClear = false)
		{
			var forceClearHighlight = forceClear;

			// Recomputed on every call, so it does not remember the flag set when the sword
			// message was pushed.
			_isSwordTutorialInProgress = FeatureUnlockSystem.IsGameFeatureUsed("56af9182-4bb4-4f0f-b105-8ce1b232be74");

			// Only the button highlights are forced clear here; RefreshTutorialMessage still gets
			// the caller's forceClear, so messages keep refreshing while focused or while a panel
			// is shown.
			if (!AllowUIChange())
			{
				forceClearHighlight = true;
			}
			
			//What display mode?
			foreach (var cb in _codexButtonReferences)
			{
				string highlightKey = "32a2e3a6-0da5-478a-b3b0-dc01d852b490";
				bool highlightsAllowed = false;
				switch (cb.contentType)
				{
					case ContentType.None:
						break;
					case ContentType.Sword:
						highlightKey = "56af9182-4bb4-4f0f-b105-8ce1b232be74";
						highlightsAllowed = true;
						break;
					case ContentType.Armor:
						highlightKey = "32a2e3a6-0da5-478a-b3b0-dc01d852b490";
						highlightsAllowed = true;
						break;
					case ContentType.Helmet:
						highlightKey = "08f789c2-23cf-4a7c-a697-6ecf2f5507f6";
						highlightsAllowed = true;
						break;
					case ContentType.ShardEvolve:
						highlightKey = "9a27b00e-e07e-485e-9441-6d7653fd3abd";
						highlightsAllowed = true;
						break;
					case ContentType.ShardCraft:
						highlightKey = "c3d98f34-4b41-471e-8547-e90415b07f0f";
						highlightsAllowed = true;
						break;
				}

				// An entry's first highlighted refresh flashes it and sets flashed; later
				// refreshes only highlight it for 2 seconds. A None entry has no highlight allowed
				// and gets a plain Flash.
				if (FeatureUnlockSystem.IsGameFeatureHighlighted(highlightKey) && !forceClearHighlight)
				{
					if (cb.flashed)
					{
						if (highlightsAllowed)
						{
							cb.unlockedButton.Highlight(duration: 2.0F, highlightWidgetList: cb.highlightWidgets);
						}
						if (highlightKey == "56af9182-4bb4-4f0f-b105-8ce1b232be74")
						{
							_waitForSwordButtonUnlock = false;
						}
					}
					else
					{
						cb.flashed = true;
						if (highlightsAllowed)
						{
							cb.unlockedButton.FlashHighlight(cb.flashWidget, cb.lockedButton, duration: 2F, highlightWidgetList: cb.highlightWidgets);
						}
						else
						{
							cb.unlockedButton.Flash(cb.flashWidget, cb.lockedButton);
						}
						if (highlightKey == "56af9182-4bb4-4f0f-b105-8ce1b232be74")
						{
							_waitForSwordButtonUnlock = true;
						}
					}
				}
				else
				{
					cb.unlockedButton.ClearFlashHighlight();
				}
			}

			RefreshTutorialMessage(forceClear);
		}

		public void MenuButtonClicked(GameObject sender)
		{
			// Ignored while a panel is shown. Each button opens its section only when its key is
			// unlocked, and only armor and helmet mark their feature used here.
			if (!_slideInShown)
			{
				if (sender == _swordButton)
				{
					if (FeatureUnlockSystem.IsGameFeatureUnlocked("56af9182-4bb4-4f0f-b105-8ce1b232be74"))
					{
						data.StatisticsDataPoints.Statistics.RelicQuestEvent_Live.CountSwordOpen++;
						OpenSection(ContentType.Sword);
					}
				}
				else if (sender == _armorButton)
				{
					if (FeatureUnlockSystem.IsGameFeatureUnlocked("32a2e3a6-0da5-478a-b3b0-dc01d852b490"))
					{
						data.StatisticsDataPoints.Statistics.RelicQuestEvent_Live.CountArmorOpen++;
						OpenSection(ContentType.Armor);

						FeatureUnlockSystem.UseFeature("32a2e3a6-0da5-478a-b3b0-dc01d852b490", true);
					}
				}
				else if (sender == _helmetButton)
				{
					if (FeatureUnlockSystem.IsGameFeatureUnlocked("08f789c2-23cf-4a7c-a697-6ecf2f5507f6"))
					{
						data.StatisticsDataPoints.Statistics.RelicQuestEvent_Live.CountHelmetOpen++;
						OpenSection(ContentType.Helmet);

						FeatureUnlockSystem.UseFeature("08f789c2-23cf-4a7c-a697-6ecf2f5507f6", true);
					}
				}
				else if (sender == _shardCraftButton)
				{
					if (FeatureUnlockSystem.IsGameFeatureUnlocked("c3d98f34-4b41-471e-8547-e90415b07f0f"))
					{
						OpenSection(ContentType.ShardCraft);
					}
				}
				else if (sender == _shardEmpowerButton)
				{
					if (FeatureUnlockSystem.IsGameFeatureUnlocked("9a27b00e-e07e-485e-9441-6d7653fd3abd"))
					{
						OpenSection(ContentType.ShardEvolve);
						data.StatisticsDataPoints.Statistics.RelicQuestEvent_Live.CountShardEvolverOpen++;
					}
				}
			}

		}

		public void ButtonShopClicked()
		{
			// The feature is marked used and the counter incremented only when CreateShopPopup
			// returns true.
			if (UIController.instance.CreateShopPopup(DataKey.HardCurrency))
			{
				FeatureUnlockSystem.UseFeature("defd701a-ef4e-4f1e-acac-b360cfeeaaa9", true);
				data.StatisticsDataPoints.Statistics.RelicQuestEvent_Live.CountShopOpen++;
			}
		}

		public void ButtonSettingsClicked()
		{
			UIController.instance.CreatePopup<SettingsPopup>();
		}

		public void ButtonBackClicked()
		{
			UIController.instance.GoBack(TransitionType.Override);

			// The top screen is checked after GoBack, so exploring resumes only when the screen
			// now on top is ExploreScreen.
			if (UIController.instance.GetTopScreenType() == typeof(ExploreScreen))
			{
				GameController.gameStateManager.TryExplore(false);
			}
		}

		#endregion

		#region Broken out transitions.

		//Slide menu module transition started
		private void SlideInModuleTransitionInStarted()
		{
			UIAudio.Play("UI_PageSlide");

			// Marks the panel shown and animating, raises the straps and the module for the slide,
			// and covers any tutorial message with a blank one that SlideInModuleTransitionedOut
			// pops.
			_animatingSlideIn = true;
			_slideInShown = true;

			foreach (var slideStrapObject in _sideStraps)
			{
				slideStrapObject.SetLayerRecursively(31);
			}
			_shardSocketModule.ClearTutorialMessages();

			_slideInModule.gameObject.ShiftLayerUp(true, true);

			if (_showingTutorialMessage)
			{
				UIController.instance.PushMenuTutorialMessage(null, null, false);
			}
		}

		//Slide menu module transition out started
		private void SlideInModuleTransitionOutStarted()
		{
			UIAudio.Play("UI_PageSlide");

			_animatingSlideIn = true;

			foreach (var slideStrapObject in _sideStraps)
			{
				slideStrapObject.SetLayerRecursively(31);
			}

			_slideInModule.gameObject.ShiftLayerUp(true, true);

			// The shard socket, deactivated once the panel finished entering, is reactivated as
			// the panel leaves, if its key is unlocked.
			if (FeatureUnlockSystem.IsGameFeatureUnlocked("421e832a-c622-4a22-ad26-5055bf920271"))
			{
				_shardSocketModule.gameObject.SetActive(true);
			}
		}

		//Slide menu module transitioned in
		private void SlideInModuleTransitionedIn()
		{
			// Ends the animation: the straps and the module return to their resting layers, and
			// the shard socket is hidden while the section covers the screen.
			_animatingSlideIn = false;


			foreach (var slideStrapObject in _sideStraps)
			{
				slideStrapObject.SetLayerRecursively(27);
			}
			_slideInModule.gameObject.ShiftLayerDown(true, true);

			_shardSocketModule.gameObject.SetActive(false);
		}

		//Slide menu module transitioned out
		private void SlideInModuleTransitionedOut()
		{
			// Clears both flags, so AllowUIChange can pass again in the UpdateUIOnFeatureUnlock
			// call below.
			_animatingSlideIn = false;
			_slideInShown = false;

			foreach (var slideStrapObject in _sideStraps)
			{
				slideStrapObject.SetLayerRecursively(27);
			}

			_slideInModule.gameObject.ShiftLayerDown(true, true);

			// Removes the four callbacks given to OpenScreenSection and the back-button handler
			// before the module is hidden.
			_slideInModule.onTransitionInStarted -= SlideInModuleTransitionInStarted;
			_slideInModule.onTransitionInFinished -= SlideInModuleTransitionedIn;
			_slideInModule.onTransitionOutStarted -= SlideInModuleTransitionOutStarted;
			_slideInModule.onTransitionOutFinished -= SlideInModuleTransitionedOut;
			_slideInModule.onBackButtonClicked -= SlideInBackButtonClicked;

			_slideInModule.Hide();

			UpdateUIOnFeatureUnlock();

			// Deferred a frame so that the queued section opens only after this close callback has
			// returned.
			Timer.ExecuteNextFrame(delegate
			{
				//Now is the time to open up the slidemenu from the other screen, if another section was requested.
				if (_queuedSection != ContentType.None)
				{
					OpenSection(_queuedSection);
					_queuedSection = ContentType.None;
				}
			});
			if (_showingTutorialMessage)
			{
				UIController.instance.PopTutorialMessage();
			}
		}

		//Broken out transitions end.
		#endregion
	}
}
