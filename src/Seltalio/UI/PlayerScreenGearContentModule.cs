/*
 * Displays one piece of the hero's gear (sword, helmet or armor) as a rotatable 3D model drawn
 * through a render-texture camera, along with its name, stat and level labels and a child material
 * upgrade module. SetupContent picks the item and resets its model. The owning section's
 * transition callbacks then build the render texture after sliding in and release it after sliding
 * out. Upgrade start and finish events on all three hero items refresh labels and effects, and a
 * claim plays a per-type effect whose end levels the item up and rebuilds the model. Clicking the
 * model area tweens it between its normal and full-size zoom.
 */
using Seltalio.Common.Extensions;
using Seltalio.Controllers;
using Seltalio.data;
using Seltalio.data.strings;
using UnityEngine;
using UnityEngine.Serialization;

namespace Seltalio.UI
{
	public class PlayerScreenGearContentModule : UIModule
	{
		[SerializeField]
		private GameObject _armorBlobShadow;

		[SerializeField]
		private GearClaimEffect _armorClaimEffect;

		[SerializeField]
		private UpgradeGearEffect _armorEffect;

		[SerializeField]
		private TweenAlpha _armorShadowFade;

		[SerializeField]
		private UILabel _bigStat;

		private GearItem _gearItem;

		[SerializeField]
		private GameObject _helmetBlobShadow;

		[SerializeField]
		private GearClaimEffect _helmetClaimEffect;

		[SerializeField]
		private UpgradeGearEffect _helmetEffect;

		[SerializeField]
		private TweenAlpha _helmetShadowFade;

		[SerializeField]
		private HorizontalLayout _horizontalLayout;

		[SerializeField]
		private UILabel _itemLevelLabel;

		[SerializeField]
		private UILabel _itemNameLabel;

		private MaterialUpgradeModule _materialUpgradeModule;

		[SerializeField]
		private BoxCollider _modelDisplayCollider;

		[SerializeField]
		private UISprite _modelDisplayDarkBackground;

		[SerializeField]
		private TweenAlpha _modelDisplayFade;

		[SerializeField]
		private UIPanel _modelDisplayPanel;

		[SerializeField]
		[FormerlySerializedAs("_modelDisplayTexture")]
		private UITexture _modelDisplayArea;

		[SerializeField]
		private ObjectRotator _objectRotator;

		[SerializeField]
		private GameObject _swordBlobShadow;

		[SerializeField]
		private GearClaimEffect _swordClaimEffect;

		[SerializeField]
		private UpgradeGearEffect _swordEffect;

		[SerializeField]
		private TweenAlpha _swordShadowFade;

		private const float FOCUS_ZOOM_DURATION = 0.5f;

		private const float FOCUS_SHADOW_ALPHA = 0.85f;

		private const float SWORD_ZOOM = 0.95f;

		private const float HELMET_ZOOM = 0.80f;

		private const float ARMOR_ZOOM = 0.85f;

		private bool _modelZoomed;

		private bool _modelZooming;

		private Vector2 _modelDisplayNormalSize;

		private Vector2 _modelDisplayFullSize;

		private float _modelPanelY;

		private Camera _rtCam;

		/// <summary>
		/// Must run after Init, which creates _materialUpgradeModule, and before Show or Hide,
		/// which switch on _gearItem. A ContentType other than the three gear types leaves
		/// _gearItem unchanged, yet RefreshVisuals still runs on it.
		/// </summary>
		public void SetupContent(ContentType content)
		{
			switch (content)
			{
				case ContentType.Sword:
				{
					SetupSwordPage();

					break;
				}
				case ContentType.Helmet:
				{
					SetupHelmetPage();

					break;
				}

				case ContentType.Armor:
				{
					SetupArmorPage();

					break;
				}
			}

			RefreshVisuals();
		}

		/// <summary>
		/// Each page setup points _gearItem at the matching hero item, shows the upgrade module for
		/// that type and resets the model. The render texture itself is built later, by AnimatedIn
		/// or a claim or preview callback.
		/// </summary>
		private void SetupSwordPage()
		{
			_gearItem = Hero.sword;

			_materialUpgradeModule.SetupAndShow(GearType.Sword);

			SetupGearModel();
		}

		private void SetupHelmetPage()
		{
			_gearItem = Hero.helmet;
			_materialUpgradeModule.SetupAndShow(GearType.Helmet);

			SetupGearModel();
		}

		private void SetupArmorPage()
		{
			_gearItem = Hero.armor;
			_materialUpgradeModule.SetupAndShow(GearType.Armor);

			SetupGearModel();
		}

		/// <summary>
		/// Ties the render texture's lifetime to the section's slide animation: created once the
		/// slide in finishes and released once the slide out finishes.
		/// </summary>
		public void AttachScreenSectionCallbacks(UIScreenSection section)
		{
			section.onTransitionInFinished += AnimatedIn;
			section.onTransitionOutFinished += AnimatedOut;
		}

		/// <summary>
		/// The render texture is built before the fades restart, so fading in reveals a ready
		/// model. Show zeroes these same fades, and ResetToBeginning makes each one start again
		/// from its begin value.
		/// </summary>
		private void AnimatedIn()
		{
			if (gameObject.activeInHierarchy)
			{
				_materialUpgradeModule.AnimatedIn();
			}

			SetupRT();

			_modelDisplayFade.ResetToBeginning();
			_modelDisplayFade.PlayForward();

			_swordShadowFade.ResetToBeginning();
			_swordShadowFade.PlayForward();

			_armorShadowFade.ResetToBeginning();
			_armorShadowFade.PlayForward();

			_helmetShadowFade.ResetToBeginning();
			_helmetShadowFade.PlayForward();
		}

		/// <summary>
		/// Releases the item's UI model and the render camera, so a later AnimatedIn must rebuild
		/// them through SetupRT.
		/// </summary>
		private void AnimatedOut()
		{
			_materialUpgradeModule.AnimatedOut();
			_gearItem.ReleaseUIModel();
			ReleaseRT();
		}

		/// <summary>
		/// Labels are aligned after their texts change so the layout uses the new widths. Only the
		/// effect matching the item's type can play, and only while its upgradeState is not
		/// Waiting. The rotator is reconfigured because drag and idle speed depend on that state.
		/// </summary>
		private void RefreshVisuals()
		{
			StringDB.SetText(_itemNameLabel, _gearItem.name);
			StringDB.SetText(_bigStat, _gearItem.GetLocalizedStatValue(true));
			StringDB.SetText(_itemLevelLabel, _gearItem.localizedLevel);

			_horizontalLayout.Align();
			_materialUpgradeModule.Refresh();

			var hasToPlayEffect = _gearItem.upgradeState != GearUpgradeState.Waiting;

			_swordEffect.Activate(hasToPlayEffect && _gearItem.gearType == GearType.Sword);
			_helmetEffect.Activate(hasToPlayEffect && _gearItem.gearType == GearType.Helmet);
			_armorEffect.Activate(hasToPlayEffect && _gearItem.gearType == GearType.Armor);

			SetupRotator(_gearItem.uiModel);
		}

		/// <summary>
		/// Raised by the upgrade module's onGearUpgradeClaim. The level up does not happen here. It
		/// happens when the claim effect's effectFinished handler set in Init runs.
		/// </summary>
		private void GearUpgradeClaim(GearItem item)
		{
			item.StartClaiming();

			switch (item.gearType)
			{
				case GearType.Sword:
				{
					_swordClaimEffect.Claim();
					Hero.breadcrumbManager.ConsumeAllEvents(GameEventType.SwordForgingCompleted);

					break;
				}
				case GearType.Armor:
				{
					_armorClaimEffect.Claim();
					Hero.breadcrumbManager.ConsumeAllEvents(GameEventType.ArmorForgingCompleted);

					break;
				}
				case GearType.Helmet:
				{
					_helmetClaimEffect.Claim();
					Hero.breadcrumbManager.ConsumeAllEvents(GameEventType.HelmetForgingCompleted);

					break;
				}
			}
		}

		/// <summary>
		/// When a preview opens, the render texture is released; when the preview closes, the model
		/// and render texture are rebuilt. All three hero items trigger RefreshVisuals, including
		/// the ones not on display, and the refresh always works on the current _gearItem.
		/// </summary>
		public override void Init(object preparePayload = null)
		{
			base.Init(preparePayload);

			_materialUpgradeModule = ModuleFactory.CreateModule<MaterialUpgradeModule>(gameObject);
			_materialUpgradeModule.Hide();
			_materialUpgradeModule.onGearUpgradeClaim += GearUpgradeClaim;
			_materialUpgradeModule.onGearPreviewShown += ReleaseRT;
			_materialUpgradeModule.onGearPreviewClosed += () =>
			{
				SetupGearModel();
				SetupRT();
			};

			UIEventListener.Get(_modelDisplayArea.gameObject).onClick += delegate { ToggleZoom(); };

			Hero.sword.didUpgrade += RefreshVisuals;
			Hero.armor.didUpgrade += RefreshVisuals;
			Hero.helmet.didUpgrade += RefreshVisuals;
			Hero.sword.didStartUpgrade += RefreshVisuals;
			Hero.armor.didStartUpgrade += RefreshVisuals;
			Hero.helmet.didStartUpgrade += RefreshVisuals;

			// After the claim effect ends, the item levels up first, then the model and render
			// texture are rebuilt and the upgrade module's state, materials and highlights are
			// refreshed. RefreshHighlights is given an empty string. The helmet and armor handlers
			// below follow the same order.
			_swordClaimEffect.effectFinished += () =>
			{
				Hero.sword.LevelUp();

				SetupGearModel();
				SetupRT();
				_materialUpgradeModule.Refresh();
				_materialUpgradeModule.RefreshMaterials();
				_materialUpgradeModule.RefreshHighlights(string.Empty);
			};

			_helmetClaimEffect.effectFinished += () =>
			{
				Hero.helmet.LevelUp();

				SetupGearModel();
				SetupRT();
				_materialUpgradeModule.Refresh();
				_materialUpgradeModule.RefreshMaterials();
				_materialUpgradeModule.RefreshHighlights(string.Empty);
			};

			_armorClaimEffect.effectFinished += () =>
			{
				Hero.armor.LevelUp();

				SetupGearModel();
				SetupRT();
				_materialUpgradeModule.Refresh();
				_materialUpgradeModule.RefreshMaterials();
				_materialUpgradeModule.RefreshHighlights(string.Empty);
			};
		}

		/// <summary>
		/// The forging notification category for the shown item is disabled while this module is
		/// visible, and Hide enables it again. The model area starts transparent, with its collider
		/// off and shadows at zero, until AnimatedIn fades it in.
		/// </summary>
		public override void Show(object preparePayload = null)
		{
			base.Show(preparePayload);

			switch (_gearItem.gearType)
			{
				case GearType.Armor:
				{
					UIController.instance.DisableNotificationCategory(NotificationManager.Category.ArmorForging);

					break;
				}
				case GearType.Helmet:
				{
					UIController.instance.DisableNotificationCategory(NotificationManager.Category.HelmetForging);

					break;
				}
				case GearType.Sword:
				{
					UIController.instance.DisableNotificationCategory(NotificationManager.Category.SwordForging);

					break;
				}
			}

			_modelDisplayArea.GetComponent<Collider>().enabled = false;
			_modelDisplayArea.alpha = 0f;
			_swordShadowFade.value = 0f;
			_armorShadowFade.value = 0f;
			_helmetShadowFade.value = 0f;
		}

		public override void Hide()
		{
			switch (_gearItem.gearType)
			{
				case GearType.Armor:
				{
					UIController.instance.EnableNotificationCategory(NotificationManager.Category.ArmorForging);

					break;
				}
				case GearType.Helmet:
				{
					UIController.instance.EnableNotificationCategory(NotificationManager.Category.HelmetForging);

					break;
				}
				case GearType.Sword:
				{
					UIController.instance.EnableNotificationCategory(NotificationManager.Category.SwordForging);

					break;
				}
			}

			_materialUpgradeModule.Hide();
			base.Hide();
		}

		/// <summary>
		/// Created lazily from the low 3D camera the first time a render texture is needed, then
		/// reused while the field holds it.
		/// </summary>
		private Camera rtCam
		{
			get
			{
				if (_rtCam == null)
				{
					_rtCam = UIController.instance.CreateRTCam(UIController.instance.camera3DLow);
				}

				return _rtCam;
			}
		}

		/// <summary>
		/// Restores the item's start rotation, unit scale and origin, and leaves on only the blob
		/// shadow for the item's type.
		/// </summary>
		private void SetupGearModel()
		{
			var objectModel = _gearItem.uiModel;

			objectModel.transform.localEulerAngles = _gearItem.startRotation;
			objectModel.transform.localScale = Vector3.one;
			objectModel.transform.localPosition = Vector3.zero;

			_swordBlobShadow.SetActive(_gearItem.gearType == GearType.Sword);
			_helmetBlobShadow.SetActive(_gearItem.gearType == GearType.Helmet);
			_armorBlobShadow.SetActive(_gearItem.gearType == GearType.Armor);
		}

		/// <summary>
		/// The material is detached while its texture is swapped and is reassigned afterwards. The
		/// panel's y and the widget's current size are stored as the zoomed-out state for
		/// ToggleZoom. The full size scales the normal size so that a sword fills the screen width
		/// and other items fill the screen height, then multiplies by zoom. Example: a helmet at
		/// 400x300 on a screen 1200 high gives a factor of 4, so 1600x1200, times 0.8 gives
		/// 1280x960.
		/// </summary>
		private void SetupRT()
		{
			_modelDisplayArea.transform.localPosition = new Vector3(_modelDisplayArea.transform.localPosition.x,
				_modelDisplayPanel.finalClipRegion.y, _modelDisplayArea.transform.localPosition.z);
			var material = _modelDisplayArea.material;
			_modelDisplayArea.material = null;

			_modelPanelY = _modelDisplayPanel.transform.localPosition.y;

			_modelDisplayNormalSize = _modelDisplayArea.localSize;

			float zoom = 1f;

			switch (_gearItem.gearType)
			{
				case GearType.Sword:
				{
					zoom = SWORD_ZOOM;

					break;
				}
				case GearType.Armor:
				{
					zoom = ARMOR_ZOOM;

					break;
				}
				case GearType.Helmet:
				{
					zoom = HELMET_ZOOM;

					break;
				}
			}

			if (_gearItem.gearType == GearType.Sword)
			{
				_modelDisplayFullSize = zoom * _modelDisplayNormalSize *
				                        (UIRootScaler.screenWidth / _modelDisplayNormalSize.x);
			}
			else
			{
				_modelDisplayFullSize = zoom * _modelDisplayNormalSize *
				                        (UIRootScaler.screenHeight / _modelDisplayNormalSize.y);
			}

			_modelDisplayArea.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
			// The render texture is sized to the full zoom size, so zooming in only resizes the
			// widget. The model is moved to layer 28, then centred and fitted to the camera with
			// the same zoom factor.
			material.mainTexture = UIController.instance.StartRTCam(rtCam, _modelDisplayFullSize);
			_modelDisplayArea.material = material;
			_modelDisplayCollider.enabled = true;

			var objectModel = _gearItem.uiModel;
			objectModel.SetLayerRecursively(28);
			objectModel.SetActive(true);

			objectModel.transform.CenterInViewport(rtCam);
			objectModel.transform.FitToViewport(rtCam, zoom);

			SetupRotator(objectModel);
		}

		/// <summary>
		/// Dragging is allowed only while the item is Waiting; otherwise the idle spin doubles from
		/// -10 to -20. The sword drags vertically and the other items horizontally. Armor spins
		/// about y, while sword and helmet spin about z. The current drag speed is zeroed so no
		/// momentum carries over to the new target.
		/// </summary>
		private void SetupRotator(GameObject objectModel)
		{
			_objectRotator.dragAllowed = _gearItem.upgradeState == GearUpgradeState.Waiting;
			var speedModifier = 1f;

			if (!_objectRotator.dragAllowed)
			{
				speedModifier = 2f;
			}

			_objectRotator.rotationTarget = objectModel.transform;
			_objectRotator.dragDirection = _gearItem == Hero.sword
				? new Vector2(0f, 1f)
				: new Vector2(-1f, 0f);
			_objectRotator.dragSpeedPerPixel = _gearItem == Hero.armor
				? new Vector3(0f, 1f, 0f)
				: new Vector3(0f, 0f, 1f);
			_objectRotator.idleRotationSpeed = _gearItem == Hero.armor
				? new Vector3(0, -10f * speedModifier, 0f)
				: new Vector3(0, 0f, -10f * speedModifier);
			_objectRotator.SetCurrentDragSpeed(Vector3.zero);
		}

		/// <summary>
		/// The rotator and texture are detached before the camera is stopped and destroyed, so
		/// nothing keeps using a camera that is being torn down.
		/// </summary>
		private void ReleaseRT()
		{
			_objectRotator.rotationTarget = null;
			_modelDisplayArea.mainTexture = null;

			if (rtCam == null)
			{
				return;
			}

			UIController.instance.StopRTcam(rtCam);
			rtCam.gameObject.Destroy();
		}

		/// <summary>
		/// Ignored while a zoom is running or while the item is not Waiting. Size, dark background
		/// alpha and panel position all tween over 0.5 s toward the opposite state. Zooming in
		/// targets full height, alpha 0.85 and the panel origin. Zooming out targets normal height,
		/// alpha 0 and the stored panel y. _modelZoomed flips only when the size tween finishes, so
		/// every branch here reads the pre-toggle state.
		/// </summary>
		private void ToggleZoom()
		{
			if (_modelZooming || _gearItem.upgradeState != GearUpgradeState.Waiting)
			{
				return;
			}

			_modelZooming = true;

			NGUITools.SetLayer(_modelDisplayPanel.gameObject, 29);
			_modelDisplayArea.autoResizeBoxCollider = false;

			var sizeTween = TweenHeight.Begin(_modelDisplayArea, FOCUS_ZOOM_DURATION,
				Mathf.RoundToInt(!_modelZoomed ? _modelDisplayFullSize.y : _modelDisplayNormalSize.y));
			sizeTween.method = UITweener.Method.EaseInOut;

			// Collider auto-resize is off during the tween. When zooming in, the collider is set
			// to screen size. After zooming out, the finish callback fits it back to the widget.
			if (!_modelZoomed)
			{
				_modelDisplayCollider.size = new Vector3(UIRootScaler.screenWidth, UIRootScaler.screenHeight, 0);
			}

			sizeTween.SetOnFinished(delegate
			{
				_modelZoomed = !_modelZoomed;

				// The panel stays on layer 29 during the tween and while zoomed, and returns to
				// layer 27 once zoomed out.
				NGUITools.SetLayer(_modelDisplayPanel.gameObject, !_modelZoomed ? 27 : 29);
				_modelZooming = false;

				if (!_modelZoomed)
				{
					_modelDisplayArea.ResizeCollider();
				}
			});

			var alphaTween = TweenAlpha.Begin(_modelDisplayDarkBackground.gameObject, FOCUS_ZOOM_DURATION,
				!_modelZoomed ? FOCUS_SHADOW_ALPHA : 0f);
			alphaTween.method = UITweener.Method.EaseInOut;

			var posTween = TweenPosition.Begin(_modelDisplayPanel.gameObject, FOCUS_ZOOM_DURATION,
				!_modelZoomed ? Vector3.zero : new Vector3(0, _modelPanelY, 0));
			posTween.method = UITweener.Method.EaseInOut;
		}
	}
}
