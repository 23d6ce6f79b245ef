/*
 * Fills one shop card from a ShopItem and handles its buy button. Setup draws the title, image and
 * glow, the button state, a price or a daily-video countdown, and the reward slots. Refresh and
 * the purchase callbacks rerun Setup so the card follows the item's state, and Update keeps the
 * countdown ticking. Buy routes a press to restore, an already-owned message, a daily video ad or
 * a purchase. A purchase goes either through the store IAP flow or through in-game currency, with
 * a gold confirmation step. After a successful purchase the card is redrawn, any URL payload opens
 * and the daily video is marked done.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

using Seltalio;
using Seltalio.data;
using Seltalio.data.strings;
using Seltalio.Common.Extensions;
using Seltalio.Controllers;

namespace Seltalio.UI
{
public class ShopItemModule : UIModule 
{
    /// <summary>
    /// One reward slot; slots are filled in order from the item's material rewards, followed by its
    /// XP boost rewards.
    /// </summary>
    [Serializable]
    private struct RewardWidgetBundle
    {
        public HorizontalLayout layout;
        public UISprite icon;
        public UILabel label;
    };

    /// <summary>
    /// Space added on each side of the price layout, with MIN_PRICE_CONTAINER_WIDTH as a floor.
    /// Example: a layout 150 wide gives 198, raised to 216; one 200 wide gives 248.
    /// </summary>
    private const float PRICE_CONTAINER_PADDING = 24.0f;
	private const float MIN_PRICE_CONTAINER_WIDTH = 216;
    /// <summary>
    /// Side length of the square glow texture, chosen by the image config's usesBigGlow.
    /// </summary>
    private const int SMALL_GLOW = 285;
    private const int BIG_GLOW = 343;
    
    [SerializeField] private UIWidget _separatorLeft;

    [Header("Item")]
    [SerializeField] private UILabel _title;
    [SerializeField] private UISprite _image;
    [SerializeField] private UITexture _glow;

    [Header("Amount")]
    [SerializeField] private List<RewardWidgetBundle> rewardWidgets;
    [SerializeField] private List<HorizontalLayout> rewardLineLayouts;
    [SerializeField] private VerticalLayout rewardVerticalLayout;
    
    [Header("Price")]
    [SerializeField] private UISprite _priceIcon;
    [SerializeField] private UILabel _price;
    [SerializeField] private HorizontalLayout _priceLayout;
    [SerializeField] private UIWidget _priceLayoutWidget;
    [SerializeField] private UIWidget _priceContainer;
    
    [Header("Button")]
    [SerializeField] private UISprite _buyButtonSprite;
    [SerializeField] private UILabel _buyButtonLabel;
    [SerializeField] private Color _normalButtonTextColor;
    [SerializeField] private Color _restoreButtonTextColor;
    
    [SerializeField]  private Collider _buyButtonCollider;
    [SerializeField]  private GameObject _buyButtonDisabled;
    
    private ShopItem _shopItem;
    /// <summary>
    /// Set only when an owned item shows a daily video, so Update refreshes the countdown every
    /// frame.
    /// </summary>
    private bool _updateDailyVideoTime;
    
    /// <summary>
    /// Setup does nothing until this is true; it is not saved with the component.
    /// </summary>
    [NonSerialized]
    public bool inUse;
    
    /// <summary>
    /// Editor menu previews of the card; both set inUse first because Setup returns early
    /// otherwise.
    /// </summary>
    [ContextMenu("Setup as Video")]
    void SetupAsVideo()
    {
        this.inUse = true;
        this.Setup(ShopData.datasource.earnerItems[0]);
    }

    [ContextMenu("Setup as HC tier 3")]
    void SetupAsHCTier3()
    {
        this.inUse = true;
        this.Setup(ShopData.datasource.goldItems[2]);
    }

	public void Setup (ShopItem shopItem) 
	{
		// Unity's == reports a destroyed object as null, so this stops Setup on a destroyed
		// module.
		if (!this.inUse)
			return;
		
		if (this == null)
			return;
        
		_shopItem = shopItem;
		
        //Title
        StringDB.SetText(_title, StringDB.Translate(_shopItem.titleLocalizationKey));

        //Image
        SpriteID shopID = _shopItem.imageID.ToEnum<SpriteID>(SpriteID.None);
        // Looked up by the sprite ID taken from imageID; supplies the image offset and the glow
        // size.
        ShopItemImageConfig.ShopItemImage shopItemImage = ShopItemImageConfig.datasource[shopID];

        _image.SelectSprite(shopID);
        _image.MakePixelPerfect();
        
        _image.transform.localPosition = shopItemImage.offset;

        if (shopItemImage.usesBigGlow)
        {
            _glow.height = BIG_GLOW;
            _glow.width = BIG_GLOW;
        }
        else
        {
            _glow.height = SMALL_GLOW;
            _glow.width = SMALL_GLOW;
        }
        
        _updateDailyVideoTime = false;
        
        // An owned item keeps a disabled button. A daily-video item uses the price area for its
        // countdown, with no icon; any other owned item hides the price area.
        if (_shopItem.isOwned)
        {
            _buyButtonCollider.enabled = false;
            _buyButtonDisabled.SetActive(true);

            StringDB.SetText(_buyButtonLabel, StringDB.Translate(_shopItem.buttonOwnedLocalizationKey));
            
            if (_shopItem.showsDailyVideo)
            {
                _priceContainer.gameObject.SetActive (true);
                _priceLayoutWidget.gameObject.SetActive(true);
                _priceIcon.enabled = false;
                UpdateDailyVideoRemainingTime ();
                _updateDailyVideoTime = true;
            }
            else
            {
                _priceContainer.gameObject.SetActive (false);
                _priceLayoutWidget.gameObject.SetActive(false);
            }
        }
        else
        {
            // A daily-video item can be pressed only while the server time is valid, and the
            // disabled overlay shows in exactly the opposite case; other unowned items are always
            // pressable.
            _buyButtonCollider.enabled = _shopItem.serverTimeIsValid || !_shopItem.showsDailyVideo;
            _buyButtonDisabled.SetActive(!_shopItem.serverTimeIsValid && _shopItem.showsDailyVideo);

            StringDB.SetText(_buyButtonLabel, StringDB.Translate(_shopItem.buttonLocalizationKey));
            _priceContainer.gameObject.SetActive (true);
            _priceLayoutWidget.gameObject.SetActive(true);

            // No material price type means a store price shown as its localized cash string. A
            // material price of 0 hides the price area, and any other amount is shown with that
            // material's icon.
            if (_shopItem.materialPriceType == MaterialReward.MaterialType.None)
            {
                _priceIcon.enabled = false;
                StringDB.SetText(_price, _shopItem.localizedCashPrice);
            }
            else
            {
                if (_shopItem.materialPrice == 0)
                {
                    _priceContainer.gameObject.SetActive (false);
                    _priceLayoutWidget.gameObject.SetActive(false);
                    _priceIcon.enabled = false;
                }
                else
                {
                    _priceIcon.enabled = true;
                    StringDB.SetText(_price, _shopItem.materialPrice.ToString());
                    _priceIcon.SelectSprite(Reward.GetInventoryIcon(MaterialReward.MaterialToRewardType(_shopItem.materialPriceType)));
                    _priceIcon.MakePixelPerfect();
                }
            }
        }
		
		// Restore-purchase items get the orange button and their own text color; all others get
		// the green one.
		if (_shopItem.restoresPurchases)
		{
            _buyButtonSprite.SelectSprite(SpriteID.HighResAtlas_button_orange_simple);
			_buyButtonLabel.color = _restoreButtonTextColor;
		}
		else
		{
            _buyButtonSprite.SelectSprite(SpriteID.HighResAtlas_button_green_simple);
			_buyButtonLabel.color = _normalButtonTextColor;
        }
		
        // The price layout is aligned before its widget width is read for the container width.
        _priceLayout.Align(true);
		
		_priceContainer.width = Mathf.RoundToInt(Mathf.Max(MIN_PRICE_CONTAINER_WIDTH, _priceLayoutWidget.width + PRICE_CONTAINER_PADDING*2));
		
		// Example: two material rewards and one XP boost with four slots. Slots 0 and 1 show
		// amounts, slot 2 gets an empty label and slot 3 is hidden. Rewards beyond the slot count
		// are not shown.
		List<Reward> rewardList = new List<Reward>();
		rewardList.AddRange(_shopItem.materialRewards.Cast<Reward>());
		rewardList.AddRange(_shopItem.xpBoostRewards.Cast<Reward>());		
		for (int i = 0; i < rewardWidgets.Count; i++)
		{
			if (rewardList.Count > i)
			{
				rewardWidgets[i].layout.gameObject.SetActive(true);
				
				if (rewardList[i] is MaterialReward)
				{
					StringDB.SetText(rewardWidgets[i].label, rewardList[i].amount.ToString());
				}
				else
				{
					StringDB.SetText(rewardWidgets[i].label, string.Empty);
				}

				// The icon is hidden when the reward has no celebrationIcon; otherwise it shows
				// the reward's inventoryIcon.
				if (rewardList[i].celebrationIcon == SpriteID.None)
				{
					rewardWidgets[i].icon.gameObject.SetActive(false);
				}
				else
				{
					rewardWidgets[i].icon.gameObject.SetActive(true);
					rewardWidgets[i].icon.SelectSprite(rewardList[i].inventoryIcon);
				}
				
				rewardWidgets[i].icon.MakePixelPerfect();
				rewardWidgets[i].layout.Align(true);
			}
			else
			{
				rewardWidgets[i].layout.gameObject.SetActive(false);
			}
		}
		
        // Line layouts are aligned after the slots change, then the vertical layout that holds
        // them.
        foreach (HorizontalLayout layout in rewardLineLayouts)
		{
            layout.Align(true);
		}
		
        rewardVerticalLayout.Align(true);

		// Only the first item shows the left separator.
		_separatorLeft.alpha = _shopItem.firstItem ? 1 : 0;
	}

	/// <summary>
	/// Does nothing before the first Setup has stored an item.
	/// </summary>
	public void Refresh()
	{
		if (_shopItem != null)
		{
			this.Setup(_shopItem);
		}
	}
	
	private void Update()
	{
		if (_updateDailyVideoTime)
		{
			UpdateDailyVideoRemainingTime ();
		}
	}

	/// <summary>
	/// Checks run in order: restore-purchase items restore, owned items get a message, daily-video
	/// items go through the ad, and all others purchase.
	/// </summary>
	public void Buy()
	{
		if (_shopItem.restoresPurchases)
		{
			this.StartRestore();
			return;
		}
		
		if (_shopItem.isOwned)
		{
			UIController.instance.CreateMessagePopup(Strings.Shop.Shop_MessageTitle_Shop, Strings.Shop.Shop_Message_ItemAlreadyOwned);
		}
		else if (_shopItem.showsDailyVideo)
		{
			this.HandleVideoPayload();
		}
		else
		{
			this.StartPurchase();
		}
	}
	
	private void StartPurchase()
	{
		// Without a valid server time, a daily-video purchase stops here with an error popup.
		if (_shopItem.showsDailyVideo)
		{
			if (!_shopItem.serverTimeIsValid)
			{
                UIController.instance.CreateMessagePopup(Strings.Shop.Shop_MessageTitle_DailyVideo, Strings.Shop.Shop_Message_PurchaseError);
                return;
            }
		}
		
		if (_shopItem.isIAP)
		{
			this.BuyIAP();
		}
		else if (_shopItem.materialPriceType == MaterialReward.MaterialType.HardCurrency)
		{
            // A price of 0 or less, or too little hard currency, skips the confirmation and goes
            // straight to BuyNonIAP, which shows the can't-afford message if Buy fails. Otherwise
            // the purchase runs only when the confirmation popup is accepted.
            if (_shopItem.materialPrice <= 0 || Hero.inventory.hardCurrency < _shopItem.materialPrice)
            {
                this.BuyNonIAP();
            }
            else
            {
                GoldConfirmationPopup.GoldConfirmationPayload payload = new GoldConfirmationPopup.GoldConfirmationPayload();
			    payload.goldAmount = _shopItem.materialPrice;

			    UIController.instance.CreateGoldConfirmationPopup(payload, delegate (UIPopupI popup) 
			    {
				    if (popup.result == UIPopupI.Result.Accepted)
				    {
					    this.BuyNonIAP();
				    }
			    });
            }
		}
		else
		{
			this.BuyNonIAP();
		}
	}
	
	/// <summary>
	/// The progress overlay stays until the restore callback, which maps each listed result to a
	/// message popup; any other result shows none.
	/// </summary>
	private void StartRestore()
	{
		UIController.instance.ShowProgressOverlay (Strings.Shop.Shop_Progress_Restore);
		
		PurchaseManager.instance.StartRestore(delegate (RestoreFinishedResult result)
		{
			UIController.instance.HideProgressOverlay();
			
			switch (result)
			{
			case RestoreFinishedResult.Completed:
				UIController.instance.CreateMessagePopup(Strings.Shop.Shop_MessageTitle_RestorePurchases, Strings.Shop.Shop_Message_RestoredItems);
				break;
			case RestoreFinishedResult.Failed:
				UIController.instance.CreateMessagePopup(Strings.Shop.Shop_MessageTitle_RestorePurchases, Strings.Shop.Shop_Message_RestoreError);
				break;
			case RestoreFinishedResult.NothingToRestore:
				UIController.instance.CreateMessagePopup(Strings.Shop.Shop_MessageTitle_RestorePurchases, Strings.Shop.Shop_Message_RestoreNoItems);
				break;
			}
		});
	}
	
	private void BuyIAP()
	{
		// An item awaiting revalidation requests it again instead of starting a new store
		// purchase.
		if (_shopItem.isQueuedForRevalidation)
		{
			_shopItem.RequestRevalidation();
			return;
		}
		
        // The overlay and the paused backend updates last for the store flow. The callback undoes
        // both first, then redraws the card before it handles the result.
        UIController.instance.ShowProgressOverlay(Strings.Shop.Shop_Progress_Purchase);
        UIController.instance.PauseBackendUpdates();
		
        _shopItem.BuyIAP(delegate (PurchaseManager.PurchaseRequestResult result, string productId, string receipt)
        {
            UIController.instance.HideProgressOverlay();
            UIController.instance.ResumeBackendUpdates();
			
			this.Setup(_shopItem);
			
			switch (result)
			{
			// Only a verified purchase opens the URL payload and marks the daily video; an
			// unverified one offers a retry, and a cancel shows nothing.
			case PurchaseManager.PurchaseRequestResult.Successful:
				this.HandleURLPayload();
				this.MarkDailyVideoPlayed();
				break;
			case PurchaseManager.PurchaseRequestResult.SuccessfulButUnverified:
				this.PromptForRevalidation(productId, receipt);
				break;
			case PurchaseManager.PurchaseRequestResult.SuccessfulButInvalid:
                UIController.instance.CreateMessagePopup(Strings.Shop.Shop_MessageTitle_Shop, Strings.Shop.Shop_Message_InvalidPurchase);
				break;
			case PurchaseManager.PurchaseRequestResult.Cancelled:
				break;
            case PurchaseManager.PurchaseRequestResult.AlreadyOwned:
                UIController.instance.CreateMessagePopup(Strings.Shop.Shop_MessageTitle_Shop, Strings.Shop.Shop_Message_ItemAlreadyOwned);
            break;
			default:
                UIController.instance.CreateMessagePopup(Strings.Shop.Shop_MessageTitle_Shop, Strings.Shop.Shop_Message_PurchaseError);
				break;
			}
        });
    }
	
	private void BuyNonIAP()
	{
		// Buy reports success as a bool; on failure the can't-afford message shows and the item's
		// can't-buy sound plays.
		bool purchaseSuccessful = _shopItem.Buy();
		
        if (purchaseSuccessful)
        {
            Setup(_shopItem);
            HandleURLPayload();
            MarkDailyVideoPlayed();
        }
        else
        {
            UIController.instance.CreateMessagePopup(Strings.Shop.Shop_MessageTitle_Shop, Strings.Shop.Shop_Message_CantAffordItem);
            _shopItem.PlayCantBuySound();
        }
	}
	
	private void HandleURLPayload()
	{
		if (!string.IsNullOrEmpty(_shopItem.urlPayload))
		{
			Application.OpenURL(_shopItem.urlPayload);
		}
	}
	
	private void PromptForRevalidation(string productId, string receipt)
	{
		// ValidatePurchase needs both values; without them the error is logged and no popup
		// appears.
		if (string.IsNullOrEmpty(productId) || string.IsNullOrEmpty(receipt))
		{
			Log.Error("Product ID and receipt required for re-validation");
			return;
		}
		
        UIController.instance.CreateMessagePopup(Strings.Shop.Shop_MessageTitle_Shop, Strings.Shop.Shop_Message_UnverifiedPurchase, Strings.Shop.Shop_Message_ActionRetry, Strings.Shop.Shop_Message_ActionLater, delegate (UIPopupI popup)
        {
            if (popup.result == UIPopupI.Result.Accepted)
            {
                UIController.instance.ShowProgressOverlay(Strings.Shop.Shop_Progress_Connect);

                PurchaseManager.instance.ValidatePurchase(productId, receipt, delegate (bool isValidated, string validatedProductId)
                {
                    UIController.instance.HideProgressOverlay();

                    // A failed validation shows the prompt again, so the user is asked until
                    // validation succeeds or they pick later; a success needs nothing more here.
                    if (!isValidated)
                    {
                        this.PromptForRevalidation(productId, receipt);
                    }
                });
            }
        });
	}

	/// <summary>
	/// The play time is recorded before the ad check, so it is set whether or not an ad is shown.
	/// When an ad is available, StartPurchase runs as its completion callback and follows the
	/// normal purchase path.
	/// </summary>
	private void HandleVideoPayload()
	{
		if (_shopItem.showsDailyVideo)
		{
			_shopItem.SetDailyVideoPlayTime(DateTime.UtcNow);
			if (AdManager.AdAvailable(AdLocations.dailyVideo))
			{
				_shopItem.NotifyDailyVideo(true);
				AdManager.Show(AdLocations.dailyVideo, this.StartPurchase);
			}
			else
			{
				UIController.instance.CreateMessagePopup(Strings.Shop.Shop_MessageTitle_DailyVideo, Strings.Shop.Shop_Message_DailyVideoUnavailable);
			}
		}
	}

	private void MarkDailyVideoPlayed()
	{
		// Only daily-video items record the finish and switch the daily video notification off.
		if (_shopItem.showsDailyVideo)
		{
			_shopItem.SetDailyVideoFinished();
			_shopItem.NotifyDailyVideo(false);
		}
	}
	
	private void UpdateDailyVideoRemainingTime()
	{
		// While time remains, the countdown replaces the price text and the layout is realigned;
		// at zero, Setup redraws the card from the item's current state.
		if (_shopItem.remainingTimeForNextDailyVideo.TotalSeconds > 0)
		{
            StringDB.SetText(_price, _shopItem.remainingTimeForNextDailyVideo.MakeTimeString());
			_priceLayout.Align(true);
		}
		else
		{
			Setup (_shopItem);
		}
	}
}
}
