/*
 * Runs the miner's market screen, where the player gets one of two ore packs: a small one paid for
 * by watching a video ad (or free while a particular game feature is highlighted), and a medium
 * one paid for with titanite, dragonscale and black iron. Init places one model per pack, and
 * Update keeps those models centred on their anchors every frame. Show and each purchase start a
 * coroutine that refreshes buttons, prices and recharge timers once a second. Both buy handlers go
 * through BuyPack, which charges the player unless the pack is free, grants the ore as loot,
 * starts the ore's recharge timer and saves the profile.
 */
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using Seltalio.data;
using Seltalio.data.strings;
using Seltalio.Controllers;
using UnityEngine;
using UnityEngine.Serialization;
using Object = UnityEngine.Object;
using StatisticsDataPoints = Seltalio.data.StatisticsDataPoints;

namespace Seltalio.UI
{
    public class MinersMarketContentModule : UIModule
    {
        /// <summary>
        /// Stays false until Init has created both models, so Update never tries to centre them
        /// before _smallModel and _mediumModel exist.
        /// </summary>
        private bool _centerModels;
        [SerializeField]              private Transform      _mediumAnchor;
        /// <summary>
        /// FormerlySerializedAs lets values saved under the unprefixed name load into this field;
        /// the same holds for the other two cost labels.
        /// </summary>
        [FormerlySerializedAs("mediumBlackironLabel")]
        [SerializeField]              private UILabel        _mediumBlackironLabel;
        [SerializeField]              private GameObject     _mediumButtonUnavailable;
        [SerializeField]              private HorizontalLayout _mediumCostLayout;
        [FormerlySerializedAs("mediumDragonscaleLabel")]
        [SerializeField]              private UILabel        _mediumDragonscaleLabel;
        /// <summary>
        /// These are the medium pack's cost icons; UpdateTimer hides all of them while the superior
        /// ore recharges.
        /// </summary>
        [SerializeField]              private GameObject[]   _mediumMaterialCosts;

        private Transform _mediumModel;
        [SerializeField]              private GameObject     _mediumPrefab;
        [SerializeField]              private UILabel        _mediumTimerLabel;
        [FormerlySerializedAs("mediumTitaniteLabel")]
        [SerializeField]              private UILabel        _mediumTitaniteLabel;
        [SerializeField]              private GameObject     _mediumTradeButton;
        [SerializeField]              private Transform      _smallAnchor;
        [SerializeField]              private GameObject     _smallButtonUnavailable;
        [SerializeField]              private HorizontalLayout _smallCostLayout;
        [SerializeField]              private GameObject     _smallFreeLabel;

        private Transform _smallModel;
        [SerializeField]              private GameObject     _smallPrefab;
        [SerializeField]              private UILabel        _smallTimerLabel;
        [SerializeField]              private GameObject     _smallTradeButton;
        [SerializeField]              private GameObject     _smallVideoPrice;
        #region Overrides of UIModule

        /// <summary>
        /// Fills the medium pack's three cost labels from the superior ore's costs; only that ore
        /// has its costs written to labels here.
        /// </summary>
        protected override void HandlePrepare(object arg)
        {
            base.HandlePrepare(arg);

            ShardOre superiorOre = ShardData.dataSource.superiorShardOre;
            StringDB.SetText(_mediumTitaniteLabel, superiorOre.titaniteCost.ToString());
            StringDB.SetText(_mediumDragonscaleLabel, superiorOre.dragonscaleCost.ToString());
            StringDB.SetText(_mediumBlackironLabel, superiorOre.blackironCost.ToString());
        }

        public override void Init(object preparePayload = null)
        {
            {
                // Keeps the prefab's own local scale across reparenting, because setting
                // transform.parent keeps the world transform and would otherwise rescale the model
                // to compensate for the parent's scale.
                GameObject model = Object.Instantiate(_smallPrefab);
                Vector3 scale = model.transform.localScale;
                model.transform.parent = transform;
                model.transform.localScale = scale;
                _smallModel = model.transform;
            }
            {
                GameObject model = Object.Instantiate(_mediumPrefab);
                Vector3 scale = model.transform.localScale;
                model.transform.parent = transform;
                model.transform.localScale = scale;
                _mediumModel = model.transform;
            }

            // Centres the models once now, and the flag then lets Update keep centring them every
            // frame.
            CenterModels();
            _centerModels = true;
        }

        public override void Show(object preparePayload = null)
        {
            base.Show(preparePayload);

            _smallCostLayout.Align(false);
            _mediumCostLayout.Align(false);

            // Marks one feature as used and makes sure the feature id that BuySmallPack and
            // UpdateTimer test for highlighting is unlocked before the first timer refresh.
            FeatureUnlockSystem.UseFeature("c3d98f34-4b41-471e-8547-e90415b07f0f", true);
            if (!FeatureUnlockSystem.IsGameFeatureUnlocked("35126ce5-0f99-48cd-9a96-a9e1b04a2f31"))
                FeatureUnlockSystem.UnlockFeature("35126ce5-0f99-48cd-9a96-a9e1b04a2f31", true);

            // Saves the profile so the feature changes above are kept.
            Hero.AutosaveProfile();

            // Starts the once-a-second refresh; the first UpdateTimer call runs at once, before
            // the first wait.
            StartCoroutine(UpdateTimers());
        }

        #endregion
        [UsedImplicitly]
        public void BuyMediumPack()
        {
            // Clicks while the superior ore recharges do nothing; UpdateTimer also disables this
            // button's collider during that time.
            if (ShardData.dataSource.superiorShardOre.IsRecharging())
                return;

            BuyPack(ShardData.dataSource.superiorShardOre, free: false);
        }

        private void BuyPack(ShardOre ore, bool free)
        {
            // A free pack skips ChargeForPack through short-circuit evaluation, so nothing is
            // deducted; a paid pack goes ahead only if all three materials were charged.
            if (free || ChargeForPack(ore))
            {
                var lootManager = Hero.lootManager;
                List<Loot> lootBoxItems = new List<Loot>();
                // The pack is granted as a single major loot entry that wraps the ore reward.
                lootBoxItems.Add(new Loot(new ShardOreReward(ore), Loot.Importance.Major, Loot.Kind.Generic));
                lootManager.LootItems(lootBoxItems);
                
                // A free pack records use of the highlighted feature; a paid pack plays the sound
                // and fires the Buy quest event.
                if (free)
                {
                    FeatureUnlockSystem.UseFeature("35126ce5-0f99-48cd-9a96-a9e1b04a2f31", true);
                }
                else
                {
                    UIAudio.Play("UI_MaterialValueChanged");
                    QuestManager.FireQuestEvent(new ShardQuestEventArgs(Shard.defaultShard, ShardQuestEventArgs.ShardQuestEventAction.Buy));
                }

                // Recharge starts for free and paid packs alike, and a new UpdateTimers run shows
                // the new state straight away.
                ore.StartRechargeTimer();
                Hero.AutosaveProfile();
                StartCoroutine(UpdateTimers());
            }
            else
            {
                // On failure nothing has been deducted; the popup lists the pack's full costs, not
                // just the shortfall.
                UIController.instance.CreateNeedMaterialsPopup(new MaterialsNeededPopup.MaterialBundle
                {
                    titanite = ore.titaniteCost,
                    dragonscale = ore.dragonscaleCost,
                    blackiron = ore.blackironCost
                });
            }
        }
        [UsedImplicitly]
        public void BuySmallPack()
        {
            if (ShardData.dataSource.shardOre.IsRecharging())
                return;

            // While the feature is highlighted the pack is given free with no ad; otherwise it is
            // granted only from the ad callback, still as a free pack, so no materials are
            // charged.
            if (FeatureUnlockSystem.IsGameFeatureHighlighted("35126ce5-0f99-48cd-9a96-a9e1b04a2f31"))
            {
                BuyPack(ShardData.dataSource.shardOre, free: true);
            }
            else
            {
                AdManager.Show(AdLocations.shardOreVideo, () => BuyPack(ShardData.dataSource.shardOre, free: true));
            }
        }

        /// <summary>
        /// Update calls this every frame once Init has run.
        /// </summary>
        private void CenterModels()
        {
            _smallModel.CenterOnTransform(_smallAnchor);
            _mediumModel.CenterOnTransform(_mediumAnchor);
        }

        /// <summary>
        /// Returns true after deducting the ore's costs and reporting a CurrencySink statistics
        /// event; returns false and changes nothing when any balance is short.
        /// </summary>
        private bool ChargeForPack(ShardOre ore)
        {
            int titaniteCost = ore.titaniteCost;
            int dragonscaleCost = ore.dragonscaleCost;
            int blackironCost = ore.blackironCost;

            // The check is all-or-nothing: costs of 10/5/3 against balances of 12/4/9 fail on
            // dragonscale and leave all three balances unchanged.
            if (Hero.inventory.titanite     >= titaniteCost   &&
                Hero.inventory.dragonScales >= dragonscaleCost &&
                Hero.inventory.blackIron    >= blackironCost)
            {
                Hero.inventory.titanite -= titaniteCost;
                Hero.inventory.dragonScales -= dragonscaleCost;
                Hero.inventory.blackIron -= blackironCost;

                // The CurrencySink fields are assigned, not added to, so they describe only this
                // purchase; hard currency spent is fixed at 0.
                StatisticsDataPoints.Statistics.CurrencySink.stat_DragonScale_Spent = dragonscaleCost;
                StatisticsDataPoints.Statistics.CurrencySink.stat_BlackIron_Spent = blackironCost;
                StatisticsDataPoints.Statistics.CurrencySink.stat_Titanite_Spent = titaniteCost;
                StatisticsDataPoints.Statistics.CurrencySink.stat_HardCurrency_Spent = 0;

                // The guardian fields are written only when a guardian is being assembled.
                GuardianData.Guardian currentGuardian = GuardianData.datasource.GetGuardianBeingAssembled();
                if (currentGuardian != null)
                {
                    StatisticsDataPoints.Statistics.CurrencySink.stat_currentSkeleton = GuardianData.datasource.guardians.IndexOf(currentGuardian);
                    // The next body part is pieces + 1, capped at 7: 3 pieces gives 4, and 7
                    // pieces gives 7 rather than 8.
                    StatisticsDataPoints.Statistics.CurrencySink.stat_currentBodyPart = Mathf.Clamp(currentGuardian.skeletonPieces.Count + 1, 0, 7);
                    StatisticsDataPoints.Statistics.CurrencySink.stat_completeBodyParts = currentGuardian.skeletonPieces.Count;
                }
                StatisticsDataPoints.Statistics.CurrencySink.stat_completeSkeletons = GuardianData.datasource.GetTotalAmountOfCompleteSkeletons();
                StatisticsDataPoints.Statistics.CurrencySink.stat_currentQuest = QuestData.GetCurrentChapterQuestProgress();
                StatisticsDataPoints.Statistics.CurrencySink.stat_gameClock = Hero.playerProfile.playedTime;
                StatisticsDataPoints.Statistics.CurrencySink.stat_playerID = Hero.playerProfile.statisticsPlayerId;
                StatisticsDataPoints.Statistics.CurrencySink.stat_gameProgress = QuestData.GetGameProgress();
                StatisticsDataPoints.Statistics.CurrencySink.stat_NameofSink = "Miners Market";
                StatisticsDataPoints.Statistics.CurrencySink.stat_SpendType = "Buy";
                StatisticsDataPoints.Statistics.CurrencySink.stat_ItemType = "Ore " + ore.type;
                StatisticsDataPoints.Statistics.CurrencySink.stat_NewItemLevel = 0;

                // The collected properties are sent to MixPanel and stored through
                // StatisticsStorage, and then the CurrencySink event data is cleared.
                var statObject = StatisticsStorage.instance.GetPropertiesForEvent("CurrencySink");
                MixPanel.Track("CurrencySink", statObject);
                StatisticsStorage.instance.StoreEvent("CurrencySink", statObject);
                StatisticsStorage.instance.ClearEventData("CurrencySink");
                return true;
            }

            return false;
        }

        /// <summary>
        /// Once Init has run, the models are re-centred on their anchors every frame.
        /// </summary>
        [UsedImplicitly]
        private void Update()
        {
            if (_centerModels)
                CenterModels();
        }

        /// <summary>
        /// Sets both pack buttons from the current recharge, ad and feature state.
        /// </summary>
        private void UpdateTimer()
        {
            ShardData shardData = ShardData.dataSource;
            var videoAvailable = AdManager.AdAvailable(AdLocations.shardOreVideo.id);
            var shardOreRecharging = shardData.shardOre.IsRecharging();
            var highlighted = FeatureUnlockSystem.IsGameFeatureHighlighted("35126ce5-0f99-48cd-9a96-a9e1b04a2f31");
            // When the feature is highlighted, the free label replaces the video price and the
            // timer, and the unavailable overlay is hidden; the small button's collider is not
            // changed in that case.
            _smallFreeLabel.SetActive(highlighted);
            _smallVideoPrice.SetActive(!highlighted);
            _smallTimerLabel.gameObject.SetActive(!highlighted);
            _smallButtonUnavailable.SetActive(false);

            if (!highlighted)
            {
                // The video price and a clickable button need both a finished recharge and a ready
                // ad; while recharging, the timer shows the time left, and once recharged with no
                // ad, it shows the video-unavailable text.
                var showVideoPrice = !shardOreRecharging && videoAvailable;
                _smallVideoPrice.SetActive(showVideoPrice);
                _smallTradeButton.GetComponent<Collider>().enabled = showVideoPrice;
                _smallButtonUnavailable.SetActive(!showVideoPrice);
                _smallTimerLabel.gameObject.SetActive(!showVideoPrice);
                if (shardOreRecharging)
                {
                    StringDB.SetText(_smallTimerLabel, Strings.UI.ShardCraftingContentModule_RechargeLabel, 
                        shardData.shardOre.GetTimeToRecharge().MakeTimeString());
                }
                else
                {
                    StringDB.SetText(_smallTimerLabel, Strings.UI.VideoUnavailable);
                }
            }

            _smallCostLayout.Align(false);
            // While the superior ore recharges, the medium button's collider is disabled, the
            // unavailable overlay is shown, its cost icons are hidden and its timer is shown.
            var superiorIsRecharging = shardData.superiorShardOre.IsRecharging();
            _mediumTimerLabel.gameObject.SetActive(superiorIsRecharging);
            _mediumTradeButton.GetComponent<Collider>().enabled = !superiorIsRecharging;
            _mediumButtonUnavailable.SetActive(superiorIsRecharging);
            foreach (var materialCost in _mediumMaterialCosts)
                materialCost.SetActive(!superiorIsRecharging);
            
            if (superiorIsRecharging)
            {
                StringDB.SetText(_mediumTimerLabel, Strings.UI.ShardCraftingContentModule_RechargeLabel, shardData.superiorShardOre.GetTimeToRecharge().MakeTimeString());
            }
        }

        /// <summary>
        /// Repeats UpdateTimer once a second with no end condition; Unity stops it when the object
        /// is deactivated or destroyed.
        /// </summary>
        private IEnumerator UpdateTimers()
        {
            while (true)
            {
                UpdateTimer();
                yield return new WaitForSeconds(1f);
            }
        }
    }
}
