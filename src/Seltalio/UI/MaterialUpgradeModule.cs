/*
 * Runs a panel for upgrading one of the hero's gear pieces through its waiting, forging and claim
 * states. The panel shows the materials an upgrade needs, a forging timer and progress bar, and
 * buttons to start, speed up or claim the upgrade. SetupAndShow picks the gear item and subscribes
 * to its forging events, and Hide removes those subscriptions. Refresh recomputes the cached
 * material costs and hands the gear's upgradeState to SetForgeState, which decides which sections
 * are visible. All three buttons share one click handler that checks the current state before
 * acting. A claim runs a two-phase fade coroutine that swaps the claim controls for the upgrade
 * controls.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using JetBrains.Annotations;
using Seltalio.Common.Extensions;
using Seltalio.data;
using UnityEngine;
using UnityEngine.Serialization;
using Seltalio.data.strings;
using Seltalio.Common.Utility;

namespace Seltalio.UI
{
    public class MaterialUpgradeModule : UIModule
    {
        /// <summary>
        /// Material costs for the next level, filled by CalculateUpgradeCosts and read by
        /// SetupMaterials. Refresh must run before SetupMaterials, or stale costs are shown.
        /// </summary>
        private int _blackironCost;
        private MaterialProgressModule _blackironProgress;

        /// <summary>
        /// FormerlySerializedAs keeps values already saved in scenes and prefabs under the old
        /// field name, so renaming the field does not drop its Inspector reference.
        /// </summary>
        [FormerlySerializedAs("claimButton")]
        [SerializeField]
        private GameObject _claimButton;

        private int _dragonscaleCost;
        private MaterialProgressModule _dragonscaleProgress;
        private GearItem _gearItem;
        /// <summary>
        /// Set when currency changes and cleared when the shop closes, so material changes made
        /// while the shop is open are drawn once, on close, instead of on every change.
        /// </summary>
        private bool _shopUpdate;
        /// <summary>
        /// True while this module has a tutorial message pushed on UIController. It lets Hide and
        /// RefreshHighlights pop only a message this module pushed.
        /// </summary>
        private bool _showingTutorialMessage;
        private int _titaniteCost;
        private MaterialProgressModule _titaniteProgress;

        #region Stats

        [FormerlySerializedAs("itemStats")]
        [SerializeField]
        [Header("Stats")]
        private GameObject _itemStats;

        [FormerlySerializedAs("upgradeStat")]
        [SerializeField]
        private UILabel _upgradeStat;

        #endregion Stats

        #region Forging

        [FormerlySerializedAs("forgingSection")]
        [Header("Forging")]
        [SerializeField]
        private GameObject _forgingSection;

        [SerializeField]
        [FormerlySerializedAs("finishForgeButton")]
        private GameObject _finishForgeButton;

        [SerializeField]
        [FormerlySerializedAs("forgingTimer")]
        private UILabel _forgingTimer;

        [FormerlySerializedAs("finishCostSection")]
        [SerializeField]
        private GameObject _finishCostSection;

        [SerializeField]
        [FormerlySerializedAs("costToFinish")]
        private UILabel _costToFinish;

        [SerializeField]
        [FormerlySerializedAs("forgingPercentProgressLabel")]
        private UILabel _forgingPercentProgressLabel;

        [FormerlySerializedAs("forgingProgress")]
        [SerializeField]
        private UISlider _forgingProgress;

        #endregion Forging

        #region Upgrade

        [FormerlySerializedAs("buttonSection")]
        [Header("Upgrade")]
        [SerializeField]
        private GameObject _buttonSection;

        [FormerlySerializedAs("startUpgradeButton")]
        [SerializeField]
        private GameObject _startUpgradeButton;

        [SerializeField]
        private Collider _startUpgradeButtonCollider;

        [FormerlySerializedAs("requiredMaterialsSection")]
        [SerializeField]
        private GameObject _requiredMaterialsSection;

        [FormerlySerializedAs("upgradeButtonSprite")]
        [SerializeField]
        private UISprite _upgradeButtonSprite;

        [SerializeField]
        private UISprite _upgradeButtonDisabledSprite;

        [SerializeField]
        [Header("Capped")]
        private GameObject _cappedSection;

        [SerializeField]
        private UILabel _cappedTitle;

        [Header("Fully Upgraded section")]
        [SerializeField]
        private GameObject _fullyUpgradedSection;

        #endregion Upgrade

        #region Animation

        [SerializeField]
        [Header("Animation")]
        private UIWidget _claimButtonWidget;

        [SerializeField]
        private UIWidget _upgradeButtonWidget;

        [SerializeField]
        private UIWidget _buttonBackgroundWidget;

        #endregion Animation

        #region Anchors

        [SerializeField]
        [Header("Anchors")]
        private HorizontalLayout _materialProgressLayout;

        [SerializeField]
        private GameObject _dragonscaleProgressOrigin;

        [SerializeField]
        private GameObject _blackironProgressOrigin;

        [SerializeField]
        private GameObject _titaniteProgressOrigin;

        #endregion Anchors

        /// <summary>
        /// Raised from ClaimUpgrade with the claimed gear item before the claim fade starts.
        /// </summary>
        public event Action<GearItem> onGearUpgradeClaim;

        /// <summary>
        /// Raised just before the upgrade preview popup opens; onGearPreviewClosed is raised when
        /// that popup reports its result, accepted or not.
        /// </summary>
        public event Action onGearPreviewShown;

        public event Action onGearPreviewClosed;

        /// <summary>
        /// Creates three material progress modules under their anchor objects, all from the same
        /// small-module prefab name. It also starts listening for currency changes, which only mark
        /// the panel for a later refresh.
        /// </summary>
        public override void Init(object preparePayload = null)
        {
            base.Init(preparePayload);
            _dragonscaleProgress = ModuleFactory.CreateModule<MaterialProgressModule>(_dragonscaleProgressOrigin, "MaterialProgressSmallModule");
            _blackironProgress = ModuleFactory.CreateModule<MaterialProgressModule>(_blackironProgressOrigin, "MaterialProgressSmallModule");
            _titaniteProgress = ModuleFactory.CreateModule<MaterialProgressModule>(_titaniteProgressOrigin, "MaterialProgressSmallModule");
            Hero.inventory.onCurrencyChanged += OnMaterialAmountChanged;
        }

        public void SetupAndShow(GearType type)
        {
            // A GearType not listed here leaves _gearItem at its previous value.
            switch (type)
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

            // Turning Claiming back into Claim makes the claim button show and respond again when
            // the panel reopens after a claim.
            if (_gearItem.upgradeState == GearUpgradeState.Claiming)
            {
                _gearItem.upgradeState = GearUpgradeState.Claim;
            }

            // Refresh fills the cost fields that SetupMaterials reads, so these two calls must
            // stay in this order.
            Refresh();
            SetupMaterials();
            Show();

            // These subscriptions are added on every call and removed in Hide. A second
            // SetupAndShow without a Hide in between would attach the handlers twice.
            _gearItem.onForgingFinished += CompleteForging;
            _gearItem.onUpgradeTimerTick += RefreshTimeLabels;
            _gearItem.onUpgradeTimerTick += RefreshUpgradeProgress;
            ShopPopup.onShopVisible += ReceiveShopVisible;

            if (_gearItem.upgradeState == GearUpgradeState.Forging)
            {
                UIAudio.PlayLoop("UI_ForgingLoop");
            }
        }

        public override void Hide()
        {
            // Unsubscribes everything SetupAndShow attached, pops this module's tutorial message
            // if one is up, and stops the forging loop sound, which may still be playing from the
            // Forging state.
            ShopPopup.onShopVisible -= ReceiveShopVisible;

            if (_gearItem != null)
            {
                _gearItem.onForgingFinished -= CompleteForging;
                _gearItem.onUpgradeTimerTick -= RefreshTimeLabels;
                _gearItem.onUpgradeTimerTick -= RefreshUpgradeProgress;
            }

            if (_showingTutorialMessage)
            {
                UIController.instance.PopTutorialMessage();
            }

            _showingTutorialMessage = false;

            UIAudio.Stop("UI_ForgingLoop");
            base.Hide();
        }

        /// <summary>
        /// Called when the gear's forging finishes. It zeroes the slider, then Refresh redraws the
        /// sections for the gear's new state.
        /// </summary>
        private void CompleteForging()
        {
            _forgingProgress.value = 0f;
            UIAudio.Play("UI_ForgingComplete");
            Refresh();
        }

        protected override void AttachListeners()
        {
            // All three buttons share OnButtonClicked, which tells them apart by comparing the
            // sender.
            UIEventListener.Get(_startUpgradeButton).onClick += OnButtonClicked;
            UIEventListener.Get(_finishForgeButton).onClick += OnButtonClicked;
            UIEventListener.Get(_claimButton).onClick += OnButtonClicked;
        }

        /// <summary>
        /// Recomputes the cached costs, updates the upgrade stat text and speed-up cost label, and
        /// switches the visible sections to match upgradeState.
        /// </summary>
        public void Refresh()
        {
            CalculateUpgradeCosts();

            StringDB.SetText(_upgradeStat, _gearItem.GetLocalizedUpgradeStatValue(true));
            _costToFinish.text = _gearItem.speedUpCost.ToString();

            SetForgeState(_gearItem.upgradeState);
        }

        /// <summary>
        /// Shows highlights and a step-specific tutorial message only for the sword while its
        /// feature is highlighted. In every other case it clears the highlights and pops the
        /// message. Its string parameter lets it subscribe to FeatureUnlockSystem.onFeatureUse.
        /// </summary>
        public void RefreshHighlights(string gameFeatureId = "")
        {
            if (_gearItem.gearType == GearType.Sword && FeatureUnlockSystem.IsGameFeatureHighlighted("56af9182-4bb4-4f0f-b105-8ce1b232be74"))
            {
                _startUpgradeButton.Highlight();
                _finishForgeButton.Highlight();
                _claimButton.Highlight();

                // The previous message is popped first so that at most one message from this
                // module is on the stack when the next one is pushed.
                if (_showingTutorialMessage)
                {
                    UIController.instance.PopTutorialMessage();
                }

                _showingTutorialMessage = false;

                // Only Waiting, Forging and Claim push a message. Any other state leaves
                // _showingTutorialMessage false after the pop above.
                switch (_gearItem.upgradeState)
                {
                    case GearUpgradeState.Waiting:
                        UIController.instance.PushMenuTutorialMessage(Strings.Tutorial.SwordUnlock_step2_obj, Strings.Tutorial.SwordUnlock_step2_help, true, TutorialMessageModule.Placement.Left, _upgradeButtonSprite);
                        _showingTutorialMessage = true;
                        break;

                    case GearUpgradeState.Forging:
                        UIController.instance.PushMenuTutorialMessage(Strings.Tutorial.SwordUnlock_step5_obj, Strings.Tutorial.SwordUnlock_step5_help, true, TutorialMessageModule.Placement.Top, _upgradeButtonSprite);
                        _showingTutorialMessage = true;
                        break;

                    case GearUpgradeState.Claim:
                        UIController.instance.PushMenuTutorialMessage(Strings.Tutorial.SwordUnlock_step6_obj, Strings.Tutorial.SwordUnlock_step6_help, true, TutorialMessageModule.Placement.Top, _upgradeButtonSprite);
                        _showingTutorialMessage = true;
                        break;
                }
            }
            else
            {
                _startUpgradeButton.gameObject.ClearHighlight();
                _finishForgeButton.gameObject.ClearHighlight();
                _claimButton.gameObject.ClearHighlight();

                if (_showingTutorialMessage)
                {
                    UIController.instance.PopTutorialMessage();
                }

                _showingTutorialMessage = false;
            }
        }

        /// <summary>
        /// The feature-use subscription lasts only from animate-in to animate-out, so highlights
        /// track feature use only while the panel is on screen.
        /// </summary>
        public void AnimatedIn()
        {
            AnimateMaterials();
            FeatureUnlockSystem.onFeatureUse += RefreshHighlights;
            RefreshHighlights();
        }

        public void AnimatedOut()
        {
            FeatureUnlockSystem.onFeatureUse -= RefreshHighlights;
            _upgradeButtonSprite.gameObject.ClearHighlight();
        }

        /// <summary>
        /// Two one-second phases run off Time.deltaTime. The first fades the claim button, forging
        /// section and button background from 1 toward 0. The second fades the upgrade button,
        /// required materials and background back up. Alpha is set before curDur advances, so with
        /// a deltaTime of 0.25 the first phase sets 1, 0.75, 0.5 and 0.25 and then exits. The snap
        /// to 0 happens at the start of the second phase.
        /// </summary>
        private IEnumerator AnimateClaimingFade()
        {
            float curDur = 0f;

            var claimWid = _claimButtonWidget;
            var upgradeButton = _upgradeButtonWidget;
            var forgingWid = _forgingSection.GetComponent<UIWidget>();
            var requiredMatWid = _requiredMaterialsSection.GetComponent<UIWidget>();
            var bg = _buttonBackgroundWidget;

            // Materials are set up from the cost fields as last computed, before the fade-in shows
            // the required materials section.
            SetupMaterials();
            upgradeButton.alpha = 0f;
            requiredMatWid.alpha = 0f;

            while (curDur < 1f)
            {
                var progress = curDur / 1f;
                var inverseProgress = 1f - progress;

                claimWid.alpha = inverseProgress;
                forgingWid.alpha = inverseProgress;
                bg.alpha = inverseProgress;

                curDur += Time.deltaTime;
                yield return null;
            }

            // The extra frame separates the fade-out from the fade-in.
            yield return null;
            curDur = 0f;
            upgradeButton.alpha = 0f;
            requiredMatWid.alpha = 0f;

            var hasAligned = false;

            while (curDur < 1f)
            {
                var progress = curDur / 1f;

                upgradeButton.alpha = progress;
                requiredMatWid.alpha = progress;
                bg.alpha = progress;

                // SetupMaterials may have switched material anchors on or off, so the layout is
                // realigned once, on the first fade-in frame.
                if (!hasAligned)
                {
                    _materialProgressLayout.Align(false);
                    hasAligned = true;
                }

                curDur += Time.deltaTime;
                yield return null;
            }

            // Every widget is restored to full alpha, and Refresh then hides whichever sections
            // the new state does not use, including the claim button.
            claimWid.alpha = 1f;
            upgradeButton.alpha = 1f;
            forgingWid.alpha = 1f;
            requiredMatWid.alpha = 1f;
            bg.alpha = 1f;

            Refresh();
            RefreshHighlights();
        }

        [UsedImplicitly]
        private void OnDisable()
        {
            // Resets the faded widgets so the default state is visible again
            // if this object is disabled in the middle of the claim animation.

            var claimWid = _claimButtonWidget;
            var upgradeButton = _upgradeButtonWidget;
            var forgingWid = _forgingSection.GetComponent<UIWidget>();
            var requiredMatWid = _requiredMaterialsSection.GetComponent<UIWidget>();
            var bg = _buttonBackgroundWidget;
            claimWid.alpha = 1f;
            upgradeButton.alpha = 1f;
            forgingWid.alpha = 1f;
            requiredMatWid.alpha = 1f;
            bg.alpha = 1f;
        }

        /// <summary>
        /// Ignores the progress argument and reads the remaining duration directly. The float
        /// parameter lets it subscribe to onUpgradeTimerTick.
        /// </summary>
        private void RefreshTimeLabels(float progress)
        {
            _forgingTimer.text = _gearItem.remainingUpgradeDuration.MakeTimeString();
        }

        private void OnMaterialAmountChanged()
        {
            _shopUpdate = true;
        }

        /// <summary>
        /// Redraws costs and materials only when the shop has just closed and currency changed
        /// while it was open.
        /// </summary>
        private void ReceiveShopVisible(bool visible)
        {
            if (!visible && _shopUpdate)
            {
                _shopUpdate = false;
                Refresh();
                RefreshMaterials();
            }
        }

        /// <summary>
        /// Every optional section is switched off first, and the switch below turns back on only
        /// what the state needs. A state not listed in the switch keeps the sections set before the
        /// switch, with the forging section showing.
        /// </summary>
        private void SetForgeState(GearUpgradeState upgradeState)
        {
            _finishForgeButton.SetActive(upgradeState == GearUpgradeState.Forging);
            _claimButton.SetActive(upgradeState == GearUpgradeState.Claim);
            _forgingSection.SetActive(upgradeState != GearUpgradeState.Waiting);
            _buttonSection.SetActive(false);
            _cappedSection.SetActive(false);
            _startUpgradeButton.SetActive(false);
            _itemStats.SetActive(false);

            _fullyUpgradedSection.SetActive(false);

            // A level 1 sword is the tutorial case. It can always start an upgrade, and its
            // required materials section stays hidden.
            var noTutorialRestriction = _gearItem.gearType == GearType.Sword && _gearItem.level == 1;
            // The start button stays clickable if the shop is unlocked, even when the materials
            // are short. When canAfford is false, the collider is disabled to block clicks and the
            // disabled sprite is shown.
            var canAfford = ShopPopup.isUnlocked || _gearItem.canAffordUpgrade || noTutorialRestriction;

            switch (upgradeState)
            {
                case GearUpgradeState.Waiting:
                {
                    if (!_gearItem.isMaxLevel)
                    {
                        // At a cap the start button, stats and button row are hidden. The capped
                        // section shows the level at which the next cap unlocks.
                        var isAtCap = _gearItem.isCapped;
                        _cappedSection.SetActive(isAtCap);
                        _requiredMaterialsSection.SetActive(!isAtCap && !noTutorialRestriction);
                        _startUpgradeButton.SetActive(!isAtCap);
                        _startUpgradeButtonCollider.enabled = canAfford;
                        _upgradeButtonDisabledSprite.enabled = !canAfford;
                        _itemStats.SetActive(!isAtCap);
                        StringDB.SetText(_cappedTitle, Strings.UI.MaterialUpgradeModule_GearCap_Title, _gearItem.nextCapUnlockLevel);
                        _materialProgressLayout.Align(false);
                        _buttonSection.SetActive(!isAtCap);
                    }
                    else
                    {
                        _fullyUpgradedSection.SetActive(true);
                        _forgingSection.SetActive(false);
                        _requiredMaterialsSection.SetActive(false);
                    }

                    UIAudio.Stop("UI_ForgingLoop");
                }
                break;

                case GearUpgradeState.Claim:
                {
                    // The Claim state draws a finished bar: 100 percent, a completed label and a
                    // full slider.
                    StringDB.SetText(_forgingPercentProgressLabel, Strings.FORGING_PROGRESS, 100);
                    StringDB.SetText(_forgingTimer, Strings.UI.ForgingCompleted);
                    _forgingProgress.value = 1f;
                    _requiredMaterialsSection.SetActive(false);
                    _buttonSection.SetActive(true);
                    UIAudio.Stop("UI_ForgingLoop");
                }
                break;

                case GearUpgradeState.Forging:
                {
                    // The finish-cost section is shown only when speeding up costs something. A
                    // free speed-up shows the button without a price.
                    _finishCostSection.SetActive(_gearItem.speedUpCost > 0);
                    RefreshTimeLabels(_gearItem.progressPercentage);
                    RefreshUpgradeProgress(_gearItem.progressPercentage);
                    UIAudio.PlayLoop("UI_ForgingLoop");
                    _requiredMaterialsSection.SetActive(false);
                    _buttonSection.SetActive(true);
                }
                break;
            }
        }

        /// <summary>
        /// progress is a percentage from 0 to 100. The label gets the rounded value and the slider
        /// gets a 0 to 1 fraction: 37.6 gives a label of 38 and a slider value of 0.376. The
        /// speed-up cost is read again on every tick.
        /// </summary>
        private void RefreshUpgradeProgress(float progress)
        {
            StringDB.SetText(_forgingPercentProgressLabel, Strings.FORGING_PROGRESS, Mathf.Round(progress));
            _forgingProgress.value = progress / 100;
            _costToFinish.text = _gearItem.speedUpCost.ToString();
        }

        private void CalculateUpgradeCosts()
        {
            _dragonscaleCost = _gearItem.dragonScaleToNextLevel;
            _blackironCost = _gearItem.blackIronToNextLevel;
            _titaniteCost = _gearItem.titaniteToNextLevel;
        }

        public void RefreshMaterials()
        {
            SetupMaterials();
            AnimateMaterials();
        }

        /// <summary>
        /// A material with zero cost has its anchor hidden. For example, a titanite cost of 0
        /// removes that bar, and the layout realigns in SetForgeState or the claim fade.
        /// </summary>
        private void SetupMaterials()
        {
            _dragonscaleProgress.SetupForMaterial(RewardType.DragonScale, Hero.inventory.dragonScales, _dragonscaleCost);
            _blackironProgress.SetupForMaterial(RewardType.BlackIron, Hero.inventory.blackIron, _blackironCost);
            _titaniteProgress.SetupForMaterial(RewardType.Titanite, Hero.inventory.titanite, _titaniteCost);

            _titaniteProgressOrigin.SetActive(_titaniteCost > 0);
            _dragonscaleProgressOrigin.SetActive(_dragonscaleCost > 0);
            _blackironProgressOrigin.SetActive(_blackironCost > 0);
        }

        private void AnimateMaterials()
        {
            _blackironProgress.Animate();
            _dragonscaleProgress.Animate();
            _titaniteProgress.Animate();
        }

        /// <summary>
        /// Each button acts only when the gear is in the matching state, so a click in any other
        /// state does nothing.
        /// </summary>
        private void OnButtonClicked(GameObject sender)
        {
            if (sender == _startUpgradeButton)
            {
                if (_gearItem.upgradeState == GearUpgradeState.Waiting)
                {
                    StartUpgrade();
                }
            }
            else if (sender == _finishForgeButton)
            {
                if (_gearItem.upgradeState == GearUpgradeState.Forging)
                {
                    SpeedUpUpgrade();
                }
            }
            else if (sender == _claimButton)
            {
                if (_gearItem.upgradeState == GearUpgradeState.Claim)
                {
                    ClaimUpgrade();
                }
            }
        }

        /// <summary>
        /// Opens the upgrade preview, and the upgrade is charged only if the popup is accepted.
        /// Time labels and progress are reset to zero before Refresh redraws the forging state. A
        /// declined popup still redraws materials.
        /// </summary>
        private void StartUpgrade()
        {
            this.onGearPreviewShown.SafeInvoke();
            UIController.instance.CreateUpgradePreviewPopup(
                _gearItem.gearType,
                popup =>
                {
                    this.onGearPreviewClosed.SafeInvoke();

                    if (popup.result == UIPopupI.Result.Accepted)
                    {
                        _gearItem.ChargeAndUpgrade();
                        RefreshTimeLabels(0f);
                        RefreshUpgradeProgress(0);
                        Refresh();
                        RefreshHighlights();
                        RefreshMaterials();
                        UIAudio.Play("UI_MaterialValueChanged");
                    }
                    else
                    {
                        RefreshMaterials();
                    }
                }
            );
        }

        /// <summary>
        /// Has three paths. A zero-cost speed-up is applied at once. A paid one needs a gold
        /// confirmation. When the player cannot afford it, the hard-currency shop opens, and the
        /// panel refreshes whenever that shop closes.
        /// </summary>
        private void SpeedUpUpgrade()
        {
            if (_gearItem.canAffordSpeedUp)
            {
                if (_gearItem.speedUpCost == 0)
                {
                    _gearItem.ChargeAndSpeedUp();
                    Refresh();
                    RefreshHighlights();
                }
                else
                {
                    UIController.instance.CreateGoldConfirmationPopup(new GoldConfirmationPopup.GoldConfirmationPayload{goldAmount = _gearItem.speedUpCost}, new Action<UIPopupI>(popup =>
                    {
                        if (popup.result == UIPopupI.Result.Accepted)
                        {
                            _gearItem.ChargeAndSpeedUp();
                            // speedUpCost is read after ChargeAndSpeedUp, so the gold sound plays
                            // only if that value is still above zero.
                            if (_gearItem.speedUpCost > 0)
                            {
                                UIAudio.Play("UI_GoldValueChanged");
                            }
                            Refresh();
                            RefreshHighlights();
                        }
                    }));
                }
            }
            else
            {
                UIController.instance.CreateShopPopup(DataKey.HardCurrency, popup =>
                {
                    Refresh();
                    RefreshHighlights();
                });
            }
        }

        /// <summary>
        /// Claiming the sword marks its tutorial feature as used and autosaves the profile. The
        /// claim event is raised before the fade coroutine starts.
        /// </summary>
        private void ClaimUpgrade()
        {
            switch (_gearItem.gearType)
            {
                case GearType.Sword:
                {
                    FeatureUnlockSystem.UseFeature("56af9182-4bb4-4f0f-b105-8ce1b232be74", true);
                    Hero.AutosaveProfile();
                    break;
                }
            }

            this.onGearUpgradeClaim.SafeInvoke(_gearItem);
            CoroutineUtil.StartCoroutine(AnimateClaimingFade());
        }
    }
}
