/*
 * Previews the next upgrade of the hero's sword, armor or helmet, chosen by the GearType payload.
 * SetupData selects the gear item and builds the background and material bar. Each Open refreshes
 * the cost icons, resets the upgrade model, fills the stat and title labels, and schedules SetupRT
 * for the next frame. SetupRT renders the model through a render-texture camera into a UITexture
 * and hands the model to an ObjectRotator. BringToFront and SendToBack toggle the model and the
 * tutorial highlight and message, and Close releases the model and the render setup. The upgrade
 * button accepts when the upgrade is affordable and otherwise opens a materials-needed popup.
 */
using JetBrains.Annotations;
using Seltalio.Common.Extensions;
using Seltalio.Common.Timer;
using Seltalio.data;
using Seltalio.data.strings;
using UnityEngine;

namespace Seltalio.UI
{
	public class UpgradePreviewPopup : UIPopup<GearType>
	{
		[Header("3D Model")]
		[SerializeField]
		private ObjectRotator _objectRotator;
		
		[SerializeField]
		private UIPanel _modelDisplayPanel;
		
		[SerializeField]
		private UITexture _modelDisplayArea;
		
		[SerializeField]
		private GameObject _swordBlobShadow;
		
		[SerializeField]
		private GameObject _helmetBlobShadow;
		
		[SerializeField]
		private GameObject _armorBlobShadow;
		
		[Header("Upgrade Cost")]
		[SerializeField]
		private GameObject _costSection;
		
		[SerializeField]
		private GameObject _titaniteCostObj;
		
		[SerializeField]
		private UILabel _titaniteCostLabel;
		
		[SerializeField]
		private GameObject _dragonScaleCostObj;
		
		[SerializeField]
		private UILabel _dragonScaleCostLabel;
		
		[SerializeField]
		private GameObject _blackIronCostObj;
		
		[SerializeField]
		private UILabel _blackIronCostLabel;
		
		[Header("Cost Container")]
		[SerializeField]
		private HorizontalLayout _costLayout;
		
		[SerializeField]
		[Header("Text & Icons")]
		private UILabel _titleLabel;
		
		[SerializeField]
		private UILabel _statsTitleLabel;
		
		[SerializeField]
		private UILabel _oldStatLabel;
		
		[SerializeField]
		private UILabel _newStatLabel;
		
		[SerializeField]
		[Header("Buttons")]
		private UILabel _upgradeToLevelLabel;
		
		[SerializeField]
		private GameObject _upgradeButton;
		
		private LeatherBackgroundModule _bg;
		private MaterialBarModule _materialBar;
		
		private bool _inited;
		
		GearItem _gearItem;
		
		private bool _showingTutorialMessage = false;
		
		private Camera _rtCam;
		/// <summary>
		/// Any read of rtCam creates the camera from camera3DMid if none exists yet.
		/// </summary>
		private Camera rtCam
		{
			get 
			{
				if(_rtCam == null)
				{
					_rtCam = UIController.instance.CreateRTCam(UIController.instance.camera3DMid);
				}
				return _rtCam;
			}
		}
		
		protected override void SetupData(GearType payload)
		{
			GearType gearType = payload;
			// Any GearType other than these three leaves _gearItem unchanged.
			switch(gearType)
			{
			case GearType.Sword:
				_gearItem = Hero.sword;
				break;
			case GearType.Armor:
				_gearItem = Hero.armor;
				break;
			case GearType.Helmet:
				_gearItem = Hero.helmet;
				break;
			}

			LoadRequiredModules();
		}
		
		public override void Open()
		{
			base.Open();
			if (!_inited)
			{
				_inited = true;
			}
			
			// update stuff that must always be updated - changes each open
			ShowUpgradeCostAndResize();
			
			// The model's transform is reset here, while centring and fitting happen one frame
			// later in SetupRT.
			SetupGearModel();
			
			ShowUpgradeStats();
			
			UpdateLevelAndTitleLabels();
		}

		[ContextMenu("Load Required Modules")]
		private void LoadRequiredModules()
		{
			if(_bg == null)
			{
				_bg = ModuleFactory.CreateModule<LeatherBackgroundModule>(gameObject);
				_bg.SetCloseButtonCallback(CloseClicked);
			}
			
			if(_materialBar == null)
			{
				_materialBar = ModuleFactory.CreateModule<MaterialBarModule>(_bg.materialBarAnchor, "MaterialBarPopupModule");
			}
		}
		
		public override void BringToFront()
		{
			// The model is reactivated before base.BringToFront runs, and SendToBack hides it
			// again.
			_gearItem.upgradeModel.SetActive(true);
			
			base.BringToFront();

			// if we highlight a tutorial button
			if(FeatureUnlockSystem.IsGameFeatureHighlighted("56af9182-4bb4-4f0f-b105-8ce1b232be74"))
			{
				// When the tutorial feature with this ID is highlighted, the button is highlighted
				// and a step-3 message points at its sprite. The flag records the push so that
				// SendToBack pops exactly that one message.
				_upgradeButton.Highlight();
				if(FeatureUnlockSystem.IsGameFeatureHighlighted("56af9182-4bb4-4f0f-b105-8ce1b232be74"))
				{
					UIController.instance.PushMenuTutorialMessage(
						Strings.Tutorial.SwordUnlock_step3_obj,
						Strings.Tutorial.SwordUnlock_step3_help,
						true,
						TutorialMessageModule.Placement.Top,
						_upgradeButton.GetComponent<UISprite>() // set the target rotation to the actual gui element
						);
					_showingTutorialMessage = true;
				}
			}
			else
			{
				_upgradeButton.ClearHighlight();
				_showingTutorialMessage = false;
			}
		}
		
		public override void SendToBack()
		{
			_gearItem.upgradeModel.SetActive(false);
			
			// A message is popped only if this popup pushed one, so other tutorial messages are
			// left on the stack.
			if(_showingTutorialMessage)
			{
				UIController.instance.PopTutorialMessage();
				_showingTutorialMessage = false;
			}
			base.SendToBack();
		}
		
		public override void Close()
		{
			// The upgrade model and the render camera are released before base.Close runs.
			_gearItem.ReleaseUpgradeModel();
			
			ReleaseRT();
			
			base.Close();
		}
		
		///////////////////////////////
		// CONTROLS ///////////////////
		///////////////////////////////
		private void CloseClicked()
		{
			CloseWithResult(Result.Dismissed);
		}
		
		[UsedImplicitly]
		public void ButtonClicked()
		{
			if(_gearItem.canAffordUpgrade)
			{
				// Only the result and the popup event are sent here; the upgrade itself is not
				// applied in this class.
				CloseWithResult(Result.Accepted);
				FirePopupEvent();
			}
			else
			{
				// The bundle carries the gear's full to-next-level amounts for all three
				// materials.
				MaterialsNeededPopup.MaterialBundle materials = new MaterialsNeededPopup.MaterialBundle();
				materials.titanite = _gearItem.titaniteToNextLevel;
				materials.dragonscale = _gearItem.dragonScaleToNextLevel;
				materials.blackiron = _gearItem.blackIronToNextLevel;
				UIController.instance.CreateNeedMaterialsPopup(materials);
			}
		}
		
		///////////////////////////////
		// SETUP UI SHIT //////////////
		///////////////////////////////
		private void UpdateLevelAndTitleLabels()
		{
			switch(_gearItem.gearType)
			{
			case GearType.Sword:
				StringDB.SetText(_titleLabel, Strings.GEAR_UPGRADE_PREVIEW_SWORD);
				break;
			case GearType.Armor:
				StringDB.SetText(_titleLabel, Strings.GEAR_UPGRADE_PREVIEW_ARMOR);
				break;
			case GearType.Helmet:
				StringDB.SetText(_titleLabel, Strings.GEAR_UPGRADE_PREVIEW_HELMET);
				break;
			  
			}
		}
		
		private void ShowUpgradeCostAndResize()
		{
			int titaniteCost = _gearItem.titaniteToNextLevel;
			int dragonScaleCost = _gearItem.dragonScaleToNextLevel;
			int blackIronCost = _gearItem.blackIronToNextLevel;
			
			// A cost of zero or less becomes an empty label, and an empty label hides its icon.
			// For example, titanite 0 with dragon scale 12 shows only the dragon scale entry;
			// _costLayout then packs the visible entries, and the whole section hides when all
			// three costs are zero.
			_titaniteCostLabel.text = (titaniteCost <= 0) ? string.Empty : titaniteCost.ToString();
			_titaniteCostObj.SetActive(_titaniteCostLabel.text != string.Empty);
			
			_dragonScaleCostLabel.text = (dragonScaleCost <= 0) ? string.Empty : dragonScaleCost.ToString();
			_dragonScaleCostObj.SetActive(_dragonScaleCostLabel.text != string.Empty);
			
			_blackIronCostLabel.text = (blackIronCost <= 0) ? string.Empty : blackIronCost.ToString();
			_blackIronCostObj.SetActive(_blackIronCostLabel.text != string.Empty);
			
			_costLayout.Align();
			
			_costSection.SetActive(titaniteCost > 0 || dragonScaleCost > 0 || blackIronCost > 0);
		}
		
		///////////////////////////////
		// SETUP STATS ////////////////
		///////////////////////////////
		private void ShowUpgradeStats()
		{
			switch(_gearItem.gearType)
			{
			case GearType.Sword:
				// The label shows the level after the upgrade: a sword at level 4 shows 5.
				StringDB.SetText(_upgradeToLevelLabel, Strings.GEAR_UPGRADE_PREVIEW_TO_LEVEL, Hero.sword.level + 1);
				break;
			case GearType.Armor:
				StringDB.SetText(_upgradeToLevelLabel, Strings.GEAR_UPGRADE_PREVIEW_TO_LEVEL, Hero.armor.level + 1);
				break;
			case GearType.Helmet:
				StringDB.SetText(_upgradeToLevelLabel, Strings.GEAR_UPGRADE_PREVIEW_TO_LEVEL, Hero.helmet.level + 1);
				break;
			}
			
			StringDB.SetText(_oldStatLabel, _gearItem.GetLocalizedStatValue(true));
			StringDB.SetText(_newStatLabel, _gearItem.GetLocalizedUpgradeStatValue(false) );
			// A null or empty upgrade name falls back to a fixed English placeholder.
			_statsTitleLabel.text = string.IsNullOrEmpty(_gearItem.upgradeName) ? "The Unnamed Gear" : _gearItem.upgradeName;
		}
		
		////////////////////////////////////
		// SETUP 3D MODEL //////////////////
		////////////////////////////////////
		
		private void SetupGearModel()
		{
			GameObject model = _gearItem.upgradeModel;
			
			// For the three handled gear types, exactly one blob shadow is active.
			_swordBlobShadow.SetActive(_gearItem.gearType == GearType.Sword);
			_helmetBlobShadow.SetActive(_gearItem.gearType == GearType.Helmet);
			_armorBlobShadow.SetActive(_gearItem.gearType == GearType.Armor);
			
			// The rotation is reset to the gear's start rotation, and scale and position to
			// identity, so the rotator's earlier spinning does not carry over between opens.
			model.transform.localEulerAngles = _gearItem.startRotation;
			model.transform.localScale = Vector3.one;
			model.transform.localPosition = Vector3.zero;
			
			// SetupRT runs on the following frame, after this Open call has finished.
			Timer.ExecuteNextFrame(SetupRT);
		}
		
		public override string ToString()
		{
			return "[UpgradePreviewPopup]";
		}
			
		private void SetupRT()
		{
			// shift it down to fit in clip reg
			_modelDisplayArea.transform.localPosition = new Vector3(_modelDisplayArea.transform.localPosition.x,
				_modelDisplayPanel.finalClipRegion.y,
				_modelDisplayArea.transform.localPosition.z); 
			
			// The render texture is set on the widget's existing material while it is detached,
			// and the same material is then reassigned.
			Material displayMaterial = _modelDisplayArea.material;
			_modelDisplayArea.material = null;
			
			displayMaterial.mainTexture = UIController.instance.StartRTCamForWidget(_modelDisplayArea, rtCam);
			_modelDisplayArea.material = displayMaterial;
			
			GameObject model = _gearItem.upgradeModel;
			
			// The layer change applies to the whole model hierarchy, not just its root.
			model.SetLayerRecursively(30);
			model.SetActive(true);
			
			// This height factor is passed to FitToViewport: 1 for the sword and 0.85 for armor
			// and helmet.
			float displayHeight = 1f;
			
			switch(_gearItem.gearType)
			{
			case GearType.Sword:
				break;
			case GearType.Armor:
				displayHeight = .85f;
				break;
			case GearType.Helmet:
				displayHeight = .85f;
				break;
			}
			
			const UIExtensions.CenterAxis axisOfInterest = UIExtensions.CenterAxis.Both;
			
			model.transform.CenterInViewport(rtCam);
			model.transform.FitToViewport(rtCam, displayHeight, axisOfInterest);
			
			_objectRotator.rotationTarget = model.transform;
			// The sword is dragged vertically and the other gear horizontally. Idle spin and drag
			// rotate around Z, except for armor, which rotates around Y at -10 idle and 1 per
			// pixel.
			_objectRotator.dragDirection = (_gearItem != Hero.sword) ? new Vector2(-1, 0f) : new Vector2(0,1);
			_objectRotator.idleRotationSpeed = (_gearItem != Hero.armor) ? new Vector3(0, 0, -10f) : new Vector3(0,-10f,0);
			_objectRotator.dragSpeedPerPixel = (_gearItem != Hero.armor) ? new Vector3(0, 0, 1f) : new Vector3(0,1f,0);
			// The drag speed is zeroed so no spin from an earlier drag continues into this
			// preview.
			_objectRotator.SetCurrentDragSpeed(Vector3.zero);
		}
		
		private void ReleaseRT()
		{
			// The rotator and the texture are unhooked from the model before the camera is stopped
			// and destroyed.
			_objectRotator.rotationTarget = null;
			_modelDisplayArea.mainTexture = null;
			
			if(rtCam == null) { return; }
			UIController.instance.StopRTcam(rtCam);
			rtCam.gameObject.Destroy();
		}
	}
}
