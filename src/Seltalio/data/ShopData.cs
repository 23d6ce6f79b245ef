/*
 * Defines the shop catalog asset, the per-item purchase logic and the list adapter that feeds
 * items to UI rows. ShopData loads lazily from resources and holds three item lists. A ShopItem
 * bought with in-game currency goes through Buy, which checks ownership, charges, grants rewards
 * and notifies its observer. An in-app purchase goes through BuyIAP, which hands off to
 * PurchaseManager and notifies on completion. Daily video items use a 24-hour cooldown measured in
 * UTC shifted by a server time offset, and they can only be charged once that offset is marked
 * valid.
 */
using System.Collections.Generic;
using System.ComponentModel;
using JetBrains.Annotations;
using Seltalio.Common.Extensions;
using Seltalio.Controllers;
using Seltalio.UI;
using UnityEngine;
using DateTime = System.DateTime;
using TimeSpan = System.TimeSpan;

namespace Seltalio.data {
    public class ShopData : ScriptableObject {
        [UsedImplicitly] public List<ShopItem> goldItems;
        [UsedImplicitly] public List<ShopItem> materialItems;
        [UsedImplicitly] public List<ShopItem> earnerItems;

        private static ShopData _datasource;
        /// <summary>
        /// Loads the asset on first access and caches it; the Unity object check also reloads it if
        /// the cached asset has been destroyed.
        /// </summary>
        public static ShopData datasource  {
            get {
                if (!_datasource) {
                    _datasource = Resources.Load<ShopData>(Resource.GetResourcePath("ShopData", Resource.Type.Data));
                }
                return _datasource;
            }
        }
    }

    [System.Serializable]
    public class ShopItem {
        public string titleLocalizationKey = string.Empty;
        public string buttonLocalizationKey = string.Empty;
        public string buttonOwnedLocalizationKey = string.Empty;
        public string imageID = string.Empty;
        /// <summary>
        /// Setting this to None marks the item as an in-app purchase instead of a currency
        /// purchase.
        /// </summary>
        public MaterialReward.MaterialType materialPriceType = MaterialReward.MaterialType.HardCurrency;
        public int materialPrice;
        public string inappPurchaseID = string.Empty;
        public bool consumable;
        public string featureID = string.Empty;
        public List<MaterialReward> materialRewards = new List<MaterialReward>();
        public List<XpBoostReward> xpBoostRewards = new List<XpBoostReward>();
        public string urlPayload = string.Empty;
        public bool showsDailyVideo;
        [System.NonSerialized]
        public string localizedCashPrice;

        [System.NonSerialized]
        public bool firstItem = false;

        public const float DAILY_VIDEO_COOLDOWN_HOURS = 24;

        public bool restoresPurchases;

        /// <summary>
        /// Must be true before a daily video item can be charged, or Charge refuses.
        /// </summary>
        [System.NonSerialized]
        public bool serverTimeIsValid = false;
        
        /// <summary>
        /// Added to local UTC time to approximate server time in every cooldown calculation below.
        /// </summary>
        [System.NonSerialized]
        public TimeSpan serverTimeOffset = TimeSpan.Zero;

        public bool isIAP {
            get { return materialPriceType == MaterialReward.MaterialType.None; }
        }
        /// <summary>
        /// Checks run in order. Outside play mode, and for restoring items, the result is never
        /// owned. Daily video items count as owned during their cooldown; for example, a video last
        /// played 10 hours ago gives 10 &lt; 24, so the item is owned. Consumables are otherwise
        /// never owned. Any other item is owned once its feature is unlocked.
        /// </summary>
        public bool isOwned {
            get {
                if (!Application.isPlaying) {
                    return false;
                }
                if (restoresPurchases) {
                    return false;
                }
                if (showsDailyVideo && DateTime.UtcNow + serverTimeOffset - Hero.playerProfile.dataStore.GetValue<DateTime>(DataKey.DailyVideoLastPlayedUTC) < TimeSpan.FromHours(DAILY_VIDEO_COOLDOWN_HOURS)) {
                    return true;
                }
                if (consumable) {
                    return false;
                }

                return FeatureUnlockSystem.IsGameFeatureUnlocked(featureID);
            }
        }
        /// <summary>
        /// Returns true only when payment succeeded or the price is zero; a price the player cannot
        /// afford removes nothing. For example, a price of 50 with 80 held leaves 30 and returns
        /// true, while 40 held returns false.
        /// </summary>
        private bool Charge() {
            if (showsDailyVideo && !serverTimeIsValid) {
                return false;
            }
            if (materialPriceType == MaterialReward.MaterialType.None) {
                Log.Error("This is an IAP item. Don't call Charge().");
                return false;
            }

            if (materialPrice == 0) {
                return true;
            }

            DataKey currencyType = MaterialReward.MaterialTypeToDataKey(materialPriceType);

            Inventory inventory = Hero.inventory;
            if (inventory.GetCurrency(currencyType) >= materialPrice) {
                inventory.RemoveCurrency(currencyType, materialPrice);
                return true;
            }
            return false;
        }

        public bool isQueuedForRevalidation {
            get {
                return PurchaseManager.instance.IsProductQueuedForRevalidation(inappPurchaseID);
            }
        }

        /// <summary>
        /// The single UI listener; each notify method below does nothing while it is null.
        /// </summary>
        public IShopItemObserver observer;

        /// <summary>
        /// Owned items return AlreadyOwned at once, with a null product id and receipt. Otherwise
        /// the wrapper notifies the observer before passing on whatever result the purchase
        /// produced.
        /// </summary>
        public void BuyIAP(System.Action<PurchaseManager.PurchaseRequestResult, string, string> finishAction) {
            if (!isIAP) {
                Log.Error("Cannot buy this item through IAP");
                return;
            }
            if (isOwned) {
                finishAction.SafeInvoke(PurchaseManager.PurchaseRequestResult.AlreadyOwned, null, null);
                return;
            }
            System.Action<PurchaseManager.PurchaseRequestResult, string, string> action = delegate(PurchaseManager.PurchaseRequestResult result, string productId, string receipt) {
                NotifyUpdated();
                finishAction.SafeInvoke(result, productId, receipt);
            };

            PurchaseManager.instance.StartPurchase(inappPurchaseID, action);
        }

        /// <summary>
        /// Returns false without charging if the item is IAP, already owned or unaffordable;
        /// rewards are granted only after a successful charge.
        /// </summary>
        public bool Buy() {
            if (isIAP) {
                Log.Error("Cannot buy this item with in-game currencies; it is an IAP item");
                return false;
            }
            if (isOwned) {
                Log.Error("Cannot buy item that is already owned");
                return false;
            }
            if (Charge()) {
                GrantRewards();
                NotifyUpdated();
                return true;
            } else {
                return false;
            }
        }

        public void NotifyUpdated() {
            if (observer != null) {
                observer.ShopItemUpdated(this);
            }
        }

        public void RequestRevalidation() {
            if (observer != null) {
                observer.ShopItemNeedsRevalidation(this);
            }
        }

        public void NotifyDailyVideo(bool isShowing) {
            if (observer != null) {
                observer.ShopItemShowingDailyVideo(this, isShowing);
            }
        }

        /// <summary>
        /// Wraps every material and XP boost reward as minor generic loot and collects them in one
        /// batch. It then unlocks the feature for non-consumables and flags IAP items on the
        /// profile.
        /// </summary>
        public void GrantRewards() {
            List<Loot> loots = new List<Loot>();
            if (materialRewards != null) {
                foreach (MaterialReward materialReward in materialRewards) {
                    loots.Add(new Loot(materialReward, Loot.Importance.Minor, Loot.Kind.Generic));
                }
            }
            if (xpBoostRewards != null) {
                foreach (XpBoostReward XpBoostReward in xpBoostRewards) {
                    loots.Add(new Loot(XpBoostReward, Loot.Importance.Minor, Loot.Kind.Generic));
                }
            }
            Hero.lootManager.Collect(loots, MaterialQuestEventArgs.MaterialQuestEventActionSource.Purchased);

            if (!consumable) {
                if (string.IsNullOrEmpty(featureID)) {
                    Log.Error("Non-consumable item is missing its feature ID");
                }
                else {
                    FeatureUnlockSystem.UnlockFeature(featureID, true);
                }
            }
            if (materialPriceType == MaterialReward.MaterialType.None) {
                Hero.playerProfile.dataStore.SetValue(DataKey.HasInAppPurchases, true);
            }

            PlayBuySound();
        }

        private DateTime _videoPlayTimeUtc;
        /// <summary>
        /// Stores the play start time shifted into server time; SetDailyVideoFinished saves it as
        /// the last played time, so call this first or the default DateTime is saved.
        /// </summary>
        public void SetDailyVideoPlayTime(DateTime playTimeUtcUnsynced) {
            _videoPlayTimeUtc = playTimeUtcUnsynced + serverTimeOffset;
        }

        public void SetDailyVideoFinished() {
            Hero.playerProfile.dataStore.SetValue(DataKey.DailyVideoLastPlayedUTC, _videoPlayTimeUtc);
            NotifyUpdated();
        }

        /// <summary>
        /// Outside play mode this returns a fixed 1h20m sample value. Otherwise, last played at
        /// 08:00 and now 20:00 server time gives 08:00 the next day minus 20:00, or 12 hours; the
        /// result turns negative once the cooldown has passed.
        /// </summary>
        public TimeSpan remainingTimeForNextDailyVideo {
            get {
                if (!Application.isPlaying) {
                    return new TimeSpan(hours: 1, minutes: 20, seconds: 0);
                }
                DateTime lastPlayedTime = Hero.playerProfile.dataStore.GetValue<DateTime>(DataKey.DailyVideoLastPlayedUTC);
                DateTime nextAvailableTime = lastPlayedTime + TimeSpan.FromHours(DAILY_VIDEO_COOLDOWN_HOURS);

                return nextAvailableTime - (DateTime.UtcNow + serverTimeOffset);
            }
        }

        public void PlayBuySound() {
            // Plays one loot sound per material reward, then one for the price currency.
            foreach (var materialReward in materialRewards) {
                UIAudio.PlayLootSound(materialReward.materialType);
            }
            UIAudio.PlayLootSound(materialPriceType);
        }

        public void PlayCantBuySound() {
            UIAudio.Play("UI_CantBuy");
        }

        /// <summary>
        /// Copies the serialized settings into new reward lists, and each XP boost entry becomes a
        /// fresh default XpBoostReward. Runtime-only state, such as the observer and server time
        /// fields, stays at its defaults.
        /// </summary>
        public ShopItem Clone() {
            ShopItem cloned = new ShopItem() {
                titleLocalizationKey = titleLocalizationKey,
                buttonLocalizationKey = buttonLocalizationKey,
                buttonOwnedLocalizationKey = buttonOwnedLocalizationKey,
                imageID = imageID,
                materialPriceType = materialPriceType,
                materialPrice = materialPrice,
                inappPurchaseID = inappPurchaseID,
                consumable = consumable,
                featureID = featureID,
                materialRewards = new List<MaterialReward>(),
                xpBoostRewards = new List<XpBoostReward>(),
                urlPayload = urlPayload,
                showsDailyVideo = showsDailyVideo,
            };
            foreach (MaterialReward materialReward in materialRewards) {
                cloned.materialRewards.Add(new MaterialReward(materialReward.materialType, materialReward.amount));
            }
            foreach (XpBoostReward xpBoostReward in xpBoostRewards) {
                cloned.xpBoostRewards.Add(new XpBoostReward());
            }
            return cloned;
        }


    }

    /// <summary>
    /// Adapts the item list for a recycling list view built on one row prefab.
    /// </summary>
    public class ShopItemAdapter : ArrayAdapter<ShopItem> {
        private GameObject _prefab;

        public ShopItemAdapter(List<ShopItem> items, GameObject prefab) : base(items) {
            _prefab = prefab;
        }

        /// <summary>
        /// Creates a container only when none is passed in for reuse, caches its ShopItemModule in
        /// tag, and clears inUse when the container is recycled. It then marks whether the item
        /// sits at index 0 and sets up the module with it.
        /// </summary>
        public override Container GetContainer(Container container, int dataIndex, bool isMeasurePass = false) {
            ShopItem item = GetItem(dataIndex);
            if (container == null) {
                container = new Container(_prefab);
                container.tag = container.model.GetComponent<ShopItemModule>();
                container.onRecycleContainer = () => { ((ShopItemModule)container.tag).inUse = false; };
            }

            item.firstItem = (dataIndex == 0);

            ShopItemModule module = container.tag as ShopItemModule;
            module.inUse = true;
            module.Setup(item);
            return container;
        }
    }
}
