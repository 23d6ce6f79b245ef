/*
 * Runs the shop popup with three tabs (materials, shop and specials), each a list adapter shown in
 * one scroll view. Opening pauses notifications, announces visibility through onShopVisible and
 * starts UpdateShop. Under a progress overlay and paused backend updates, UpdateShop revalidates
 * queued purchases, fetches a server time offset and rebuilds the specials list. It then asks the
 * purchase manager for store data and rebuilds the shop list before reporting late-validated
 * purchases. Shop items call back through IShopItemObserver to rebuild specials or rerun
 * revalidation, resuming the app refreshes the time and specials, and the enabled state of each
 * tab's toggle sprite records which tab is shown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Seltalio.Common.Extensions;
using Seltalio.Common.HTTP;
using Seltalio.Controllers;
using Seltalio.data;
using Seltalio.data.strings;
using UnityEngine;

// Disable warnings about obsolete functions being used, they're still the only way to go for some platforms.
#pragma warning disable 0618

namespace Seltalio.UI
{
    public class ShopPopup : UIPopup<DataKey>, IShopItemObserver
    {
        /// <summary>
        /// Timeout passed to the time request; when the request does not succeed, the server time
        /// stays marked invalid.
        /// </summary>
        private const float TIME_SERVER_TIMEOUT = 10f;

        [SerializeField] private ScrollView _scrollView;
        [SerializeField] private UISprite _materialsToggle;
        [SerializeField] private UISprite _shopToggle;
        [SerializeField] private UISprite _specialsToggle;
        [SerializeField] private GameObject _materialBarAnchor;
        [SerializeField] private GameObject _itemsUnavailableBox;

        private ListAdapter _materialsAdapter;
        private ListAdapter _shopAdapter;
        private ListAdapter _specialsAdapter;

        private bool _init;
        /// <summary>
        /// Tab to open with: HardCurrency opens the shop tab, any other key the materials tab.
        /// </summary>
        private DataKey _payload;

        /// <summary>
        /// Shop and specials lists are wrapped by their adapters in Init, so they are cleared and
        /// refilled in place, never replaced.
        /// </summary>
        private List<ShopItem> _shopItems;
        private List<ShopItem> _specialsItems;
        private bool _serverTimeIsValid;
        /// <summary>
        /// Server clock minus device clock; if the server is 5 seconds ahead it is +5 s, and it
        /// stays zero while _serverTimeIsValid is false.
        /// </summary>
        private TimeSpan _serverTimeOffset;
        /// <summary>
        /// Records that BringToFront pushed a tutorial message, so SendToBack pops only a message
        /// it pushed.
        /// </summary>
        private bool _showingTutorialMessage;
        /// <summary>
        /// Set through ShopItemShowingDailyVideo; while true, resuming the app does not refresh the
        /// server time.
        /// </summary>
        private bool _showingDailyVideo;


        public static event Action<bool> onShopVisible;

        public static bool isUnlocked
        {
            get { return FeatureUnlockSystem.IsGameFeatureUnlocked("defd701a-ef4e-4f1e-acac-b360cfeeaaa9"); }
        }

        protected override void SetupData(DataKey payload)
        {
            // Init runs before the payload is stored and does its work only once per instance.
            Init();

            _payload = payload;
        }

        private void Init()
        {
            if (_init)
            {
                return;
            }

            _init = true;

            ModuleFactory.CreateModule<MaterialBarModule>(_materialBarAnchor, "MaterialBarPopupModule");

            _shopItems = new List<ShopItem>();
            _specialsItems = new List<ShopItem>();
            // The materials adapter wraps the shop's own materials list, while the other two wrap
            // this popup's lists that the update steps fill.
            _materialsAdapter = new ShopItemAdapter(Shop.instance.materialsItems,
                Resources.Load<GameObject>(Resource.GetResourcePath("ShopItemModule", Resource.Type.Module)));
            _shopAdapter = new ShopItemAdapter(_shopItems,
                Resources.Load<GameObject>(Resource.GetResourcePath("ShopItemModule", Resource.Type.Module)));
            _specialsAdapter = new ShopItemAdapter(_specialsItems,
                Resources.Load<GameObject>(Resource.GetResourcePath("ShopItemModule", Resource.Type.Module)));
        }

        public override void Open()
        {
            base.Open();

            UIController.instance.PauseAllNotifications();
            onShopVisible.SafeInvoke(true);

            switch (_payload)
            {
                case DataKey.HardCurrency:
                    ShowShop();
                    break;
                default:
                    ShowMaterials();
                    break;
            }

            UpdateShop();
        }

        public override void BringToFront()
        {
            base.BringToFront();

            // If any of these features is highlighted, a tutorial message is pushed and recorded
            // so SendToBack can pop it.
            if (FeatureUnlockSystem.IsGameFeatureHighlighted("56af9182-4bb4-4f0f-b105-8ce1b232be74",
                "32a2e3a6-0da5-478a-b3b0-dc01d852b490", "08f789c2-23cf-4a7c-a697-6ecf2f5507f6", "9a27b00e-e07e-485e-9441-6d7653fd3abd"))

            {
                UIController.instance.PushMenuTutorialMessage(
                    null,
                    null);
                _showingTutorialMessage = true;
            }
            else
            {
                _showingTutorialMessage = false;
            }
        }

        public override void SendToBack()
        {
            if (_showingTutorialMessage)
            {
                UIController.instance.PopTutorialMessage();
                _showingTutorialMessage = false;
            }

            base.SendToBack();
        }

        public override void Close()
        {
            // Undoes the visibility event and notification pause made in Open.
            onShopVisible.SafeInvoke(false);
            UIController.instance.ResumeAllNotifications();

            base.Close();
        }

        private void UpdateShop()
        {
            // The overlay and paused backend updates last until the innermost callback;
            // UpdateServerTime calls onFinish whether or not the time request succeeds.
            UIController.instance.ShowProgressOverlay(Strings.Shop.Shop_Progress_Connect);
            UIController.instance.PauseBackendUpdates();
            Action shopUpdateAction = () =>
            {
                // Specials are rebuilt after the time update because their filtering reads the
                // _serverTimeIsValid flag and offset it sets.
                UpdateServerTime(() =>
                {
                    UpdateSpecialsTab();
                    UpdateShopTab(() =>
                    {
                        UIController.instance.HideProgressOverlay();
                        UIController.instance.ResumeBackendUpdates();
                        ShowLateValidatedPurchases();
                    });
                });
            };
            // Without a purchase manager the update runs at once; otherwise queued purchases are
            // revalidated first and the profile is autosaved if any were.
            if (PurchaseManager.instance == null)
            {
                shopUpdateAction.SafeInvoke();
            }
            else
            {
                PurchaseManager.instance.RevalidateQueuedPurchases((itemsRevalidated) =>
                {
                    if (itemsRevalidated)
                    {
                        Hero.AutosaveProfile();
                    }
                    shopUpdateAction.SafeInvoke();
                });
            }
        }

        private void UpdateServerTime(Action onFinish)
        {
            // Cleared before the request so items show no valid server time until the reply is
            // parsed, and visible modules are refreshed to match.
            _serverTimeIsValid = false;
            _serverTimeOffset = TimeSpan.Zero;
            foreach (ShopItem item in _specialsItems)
            {
                item.serverTimeIsValid = false;
            }
            RefreshActiveContainers();

            IRequest timeReq = WebClient.CreateGet(new Uri("https://timeservice.example/api/v1/time/utcnow")).WithTimeout(TIME_SERVER_TIMEOUT);
            timeReq.SendAsync((request, isFromCache) =>
            {
                if (request.isSuccessful)
                {
                    try
                    {
                        // A response shorter than two characters makes Substring throw, which the
                        // catch logs, leaving the time invalid.
                        string res = request.response.ToString().Substring(1, request.response.ToString().Length - 2); // Strip away the quotation marks
                        // Parsed with the invariant culture and converted to UTC, so the
                        // difference with DateTime.UtcNow is a pure clock offset.
                        DateTime serverTime = DateTime.Parse(res, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
                        _serverTimeOffset = (serverTime - DateTime.UtcNow);
                        _serverTimeIsValid = true;
                    }
                    catch (Exception e)
                    {
                        Log.Error("Exception while parsing time from time server: {0}\n{1}".Populate(e.Message, e.StackTrace));
                    }
                }
                // Reached on every path inside this callback, so success, failure and parse errors
                // all continue the chain.
                onFinish.SafeInvoke();
            });
        }

        private void UpdateShopTab(Action onFinish)
        {
            // Prices are cleared and the list is emptied before the store query, so an item whose
            // localizedCashPrice is still empty when the callback runs is dropped.
            Shop.instance.ClearIAPPrices();
            Shop.instance.CheckDuplicates();
            _shopItems.Clear();

            if (PurchaseManager.instance == null)
            {
                onFinish.SafeInvoke();
                return;
            }
            _shopItems.AddRange(Shop.instance.shopItems);
            PurchaseManager.instance.RequestInfo(Shop.instance.GetIAPProductIDs(), (successful, items) =>
            {
                // Walks backward so RemoveAt doesn't skip the next item; restore-purchase entries
                // are kept without a price and their observer is left unchanged.
                for (int i = _shopItems.Count - 1; i >= 0; i--)
                {
                    if (_shopItems[i].restoresPurchases)
                    {
                        continue;
                    }
                    if (string.IsNullOrEmpty(_shopItems[i].localizedCashPrice))
                    {
                        // Removed items lose this popup as observer so they no longer report back.
                        _shopItems[i].observer = null;
                        _shopItems.RemoveAt(i);
                    }
                    else
                    {
                        _shopItems[i].observer = this;
                    }
                }
                _shopAdapter.NotifyDataSetChanged();
                // The unavailable box only changes here when the shop tab is showing; ShowShop
                // sets it when switching tabs.
                if (_shopToggle.enabled)
                {
                    _itemsUnavailableBox.SetActive(_shopItems.Count == 0);
                }
                onFinish.SafeInvoke();
            });
        }

        private void UpdateSpecialsTab()
        {
            _specialsItems.Clear();
            _specialsItems.AddRange(Shop.instance.specialsItems);
            // Each item gets the current time state, then owned items, and daily-video items when
            // the server time is invalid, are removed; backward iteration keeps indices valid.
            for (int i = _specialsItems.Count - 1; i >= 0; i--)
            {
                _specialsItems[i].serverTimeIsValid = _serverTimeIsValid;
                _specialsItems[i].serverTimeOffset = _serverTimeOffset;
                if (_specialsItems[i].isOwned
                    || (_specialsItems[i].showsDailyVideo && !_serverTimeIsValid))
                {
                    _specialsItems[i].observer = null;
                    _specialsItems.RemoveAt(i);
                }
                else
                {
                    _specialsItems[i].observer = this;
                }
            }
            _specialsAdapter.NotifyDataSetChanged();
        }

        private void RefreshActiveContainers()
        {
            // Refreshes the modules on screen; each container's tag is expected to be a
            // ShopItemModule.
            List<Container> containers = _scrollView.GetActiveContainers();
            foreach (Container container in containers)
            {
                ShopItemModule itemModule = container.tag as ShopItemModule;
                itemModule.Refresh();
            }
        }

        #region IShopItemObserver
        public void ShopItemUpdated(ShopItem shopItem)
        {
            // Only specials trigger a rebuild, and the specials tab is re-shown only if it is the
            // active one.
            if (_specialsItems.Contains(shopItem))
            {
                UpdateSpecialsTab();
                if(_specialsToggle.enabled)
                {
                    ShowSpecials();
                }
            }
        }

        public void ShopItemNeedsRevalidation(ShopItem shopItem)
        {
            UIController.instance.ShowProgressOverlay(Strings.Shop.Shop_Progress_Connect);
            UIController.instance.PauseBackendUpdates();
            PurchaseManager.instance.RevalidateQueuedPurchases((itemsRevalidated) =>
            {
                UIController.instance.HideProgressOverlay();
                UIController.instance.ResumeBackendUpdates();
                if (itemsRevalidated)
                {
                    Hero.AutosaveProfile();
                }
                // When revalidation leaves no late-validated purchase to report, the revalidation
                // error message is shown instead.
                if(!ShowLateValidatedPurchases())
                {
                    UIController.instance.CreateMessagePopup(Strings.Shop.Shop_MessageTitle_Shop, Strings.Shop.Shop_Message_RevalidationError);
                }
            });
        }

        public void ShopItemShowingDailyVideo(ShopItem shopItem, bool isShowing)
        {
            _showingDailyVideo = isShowing;
        }
        #endregion

        void OnApplicationPause(bool paused)
        {
            // Runs on resume only while the popup is active, backend updates are allowed and no
            // daily video is showing, then refreshes the time and specials.
            if(!paused && gameObject.activeInHierarchy && UIController.instance.backendUpdatesAllowed && !_showingDailyVideo)
            {
                UpdateServerTime(() =>
                {
                    UpdateSpecialsTab();
                    if (_specialsToggle.enabled)
                    {
                        ShowSpecials();
                    }
                });
            }
        }

        /// <summary>
        /// Prints a late-validated purchase message and collects the rewards from the products for players catching up with 1.9, returns true if there were any such purchases
        /// </summary>
        /// <returns></returns>
        private bool ShowLateValidatedPurchases()
        {
            if (Hero.playerProfile.lateValidatedProductIDs.Count > 0)
            {
                // Go through the list of products
                var lateValidatedProductTitleList = new List<string>(Hero.playerProfile.lateValidatedProductIDs.Count);
                // Unknown IDs are logged and listed by raw ID, known ones by translated title, and
                // the entries are joined one per line in the message.
                foreach (var productId in Hero.playerProfile.lateValidatedProductIDs)
                {
                    ShopItem item = Shop.instance.FindIAP(productId);
                    if (item == null)
                    {
                        Log.Error("Unknown product ID {0} was re-validated".Populate(productId));
                        lateValidatedProductTitleList.Add(productId);
                    }
                    else
                    {
                        lateValidatedProductTitleList.Add(StringDB.Translate(item.titleLocalizationKey));
                    }
                }
                UIController.instance.CreateMessagePopup(
                    Strings.Shop.Shop_MessageTitle_Shop,
                    Strings.Shop.Shop_Message_LateVerifiedPurchases.Populate(lateValidatedProductTitleList.ToContentString("\n")));
                // Cleared after the message so the same purchases are reported only once.
                Hero.playerProfile.lateValidatedProductIDs.Clear();
                return true;
            }
            return false;
        }

        #region Tabs

        private void ClearTabs()
        {
            // Toggle sprites double as the active-tab flag read by UpdateShopTab, ShopItemUpdated
            // and OnApplicationPause.
            _materialsToggle.enabled = false;
            _shopToggle.enabled = false;
            _specialsToggle.enabled = false;
            _itemsUnavailableBox.SetActive(false);
        }

        public void ShowMaterials()
        {
            ClearTabs();
            _materialsToggle.enabled = true;
            _scrollView.rootPanel.ResetAndUpdateAnchors();
            _scrollView.SetAdapter(_materialsAdapter);
            EnsureCenter();
        }

        public void ShowShop()
        {
            ClearTabs();
            _shopToggle.enabled = true;
            _scrollView.rootPanel.ResetAndUpdateAnchors();
            _scrollView.SetAdapter(_shopAdapter);
            EnsureCenter();
            // ClearTabs hides the box, so the materials tab never shows it; here it appears for an
            // empty list.
            _itemsUnavailableBox.SetActive(_shopItems.Count == 0);
        }

        public void ShowSpecials()
        {
            ClearTabs();
            _specialsToggle.enabled = true;
            _scrollView.rootPanel.ResetAndUpdateAnchors();
            _scrollView.SetAdapter(_specialsAdapter);
            EnsureCenter();
            _itemsUnavailableBox.SetActive(_specialsItems.Count == 0);
        }

        private void EnsureCenter()
        {
            // When the content is narrower than the clip width, it is offset by half the gap: a
            // 600 wide list in a 1000 wide clip starts 200 in.
            float scrollViewWidth = (float)_scrollView.scrollViewWidth;
            float bufferMinusClip = _scrollView.rootPanel.baseClipRegion.z;
            if (scrollViewWidth < bufferMinusClip)
            {
                _scrollView.SetSelectionFromTop(0, (bufferMinusClip - scrollViewWidth) / 2f);
            }
        }
        #endregion
    }
}
