/*
 * Tests the shop against a LocalWeb server that answers the game's store and time requests, with
 * Config.webBaseAddress pointed at it before boot. Each body boots into exploring with the shop
 * feature ids unlocked, waits for the purchase or ad manager, then works the shop popup: buying
 * with too little currency, cash purchases answered by BillingStore, restoring owned items, and
 * the specials. Modules finds the visible item modules these steps click, and ErrorsFrom, set
 * after boot, collects errors logged from the game's UI and controller code.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Billing;
using Flurry;
using Seltalio.Common;
using Seltalio.Controllers;
using Seltalio.data;
using Seltalio.data.StatisticsDataPoints;
using Seltalio.data.strings;
using Seltalio.UI;
using UnityEngine;
using Xunit;

public class ShopTest
{
	/// <summary>
	/// Feature ids every shop test unlocks through BootIntoExplore.
	/// </summary>
	static readonly string[] ShopFeatures =
	{
		"36cceeb7-b199-44d8-88a2-369d71ae8118", "e62bd555-e04a-4c75-aa10-15d72acedb65",
		"3d8a8641-a690-4df7-9ae6-7001c24da99e", "18322eac-2e50-4e27-a1a8-a92090bafb4f"
	};

	// One cash item in the store's catalogue: 2500 gold for money.
	const string Catalogue = "[{\"in_app_purchase_id\": \"gold_hoard\", \"name_localization_key\": \"Shop_HC_Tier3\", " +
		"\"icon_sprite_id\": \"Shop_icon_shop_crate_gold\", \"is_consumable\": 1, \"category\": 2, \"reward_amount\": 2500, " +
		"\"reward_type\": 4, \"price_type\": 5, \"price\": 0, \"sort_index\": 0}]";

	[Fact]
	public void BuyingGoldGrantsNothingWhileBillingAnswersUnpaidAndTheGoldOncePaid()
	{
		Isolated.Run(typeof(ShopTest), nameof(BuyGold));
	}

	static void BuyGold()
	{
		using (LocalWeb web = new LocalWeb())
		{
			// Serves the one-item catalogue and a fixed server time.
			web.Answer("/api/v2/storeitems", Catalogue);
			web.Answer("/api/v1/time/utcnow", "\"2026-12-13T12:00:00Z\"");
			// Set before booting so the game sends its requests to the local server.
			Config.webBaseAddress = web.address;
			Screens.BootIntoExplore(ShopFeatures);
			List<string> errors = Screens.ErrorsFrom("Seltalio.UI", "Seltalio.Controllers", "UIController");
			Assert.True(EngineHost.RunUntil(() => PurchaseManager.instance != null, 300));
			Assert.NotNull(Shop.instance.FindIAP("gold_hoard"));
			// BillingStore gives the item its price string, which the cash tab shows as the
			// amount.
			BillingStore.AddProduct("gold_hoard", "4.99 €");

			// Materials first: 20 gold for titanite is more than the hero has.
			Assert.True(UIController.instance.CreateShopPopup(DataKey.Titanite));
			EngineHost.Run(10);
			// The titanite module is found by its price label of 20, on the tab the shop opened
			// with.
			ShopItemModule titanite = Modules().First(module => module.transform.Find("Price/Layout/Amount").GetComponent<UILabel>().text == "20");
			UICamera.SimulateClick(titanite.transform.Find("BuyButton").gameObject);
			Assert.Equal(Strings.Shop.Shop_Message_CantAffordItem, Screens.MessageText());
			Assert.Equal(0, Hero.inventory.titanite);
			Screens.AcceptMessage();

			// The cash tab lists the store's priced items; billing answers unpaid.
			UICamera.SimulateClick(GameObject.Find("CashTab"));
			EngineHost.Run(2);
			ShopItemModule hoard = Modules().First(module => module.transform.Find("Price/Layout/Amount").GetComponent<UILabel>().text == "4.99 €");
			UICamera.SimulateClick(hoard.transform.Find("BuyButton").gameObject);
			EngineHost.Run(2);
			// With purchases not yet approved, billing answers unpaid: an error message and no
			// gold.
			Assert.Equal(Strings.Shop.Shop_Message_PurchaseError, Screens.MessageText());
			Assert.Equal(0, Hero.inventory.hardCurrency);
			Screens.AcceptMessage();

			// From now on billing approves, so the same button grants the catalogue's 2500.
			BillingStore.ApprovePurchases(true);
			UICamera.SimulateClick(hoard.transform.Find("BuyButton").gameObject);
			EngineHost.Run(2);
			Assert.Equal(2500, Hero.inventory.hardCurrency);
			Assert.True(FlurryAgent.sessionOpen);
			// Single requires exactly one purchase event, so the unpaid attempt logged none of
			// this kind.
			Dictionary<string, string> purchase = FlurryAgent.Logged(StatisticsEventRes.InAppPurchaseEvent_Live).Single();
			Assert.Equal(StringDB.Translate("Shop_HC_Tier3"), purchase["stat_ProductBought"]);
			Assert.Equal("4.99 €", purchase["stat_CostOfProduct"]);
			// The shop stays open after the purchase.
			Assert.IsType<ShopPopup>(UIController.instance.GetTopmostPopup());
			Assert.Empty(errors);
		}
	}

	// Two cash items numbered on from the shop's own five, the later one sent first.
	const string TwoItemCatalogue = "[{\"in_app_purchase_id\": \"gold_chest\", \"name_localization_key\": \"Shop_HC_Tier3\", " +
		"\"icon_sprite_id\": \"Shop_icon_shop_crate_gold\", \"is_consumable\": 1, \"category\": 2, \"reward_amount\": 5000, " +
		"\"reward_type\": 4, \"price_type\": 5, \"price\": 0, \"sort_index\": 6}, " +
		"{\"in_app_purchase_id\": \"gold_hoard\", \"name_localization_key\": \"Shop_HC_Tier3\", " +
		"\"icon_sprite_id\": \"Shop_icon_shop_crate_gold\", \"is_consumable\": 1, \"category\": 2, \"reward_amount\": 2500, " +
		"\"reward_type\": 4, \"price_type\": 5, \"price\": 0, \"sort_index\": 5}]";

	[Fact]
	public void TheCataloguesItemsAreListedInSortOrderWhateverOrderTheyArriveIn()
	{
		Isolated.Run(typeof(ShopTest), nameof(CatalogueOrder));
	}

	static void CatalogueOrder()
	{
		using (LocalWeb web = new LocalWeb())
		{
			web.Answer("/api/v2/storeitems", TwoItemCatalogue);
			Config.webBaseAddress = web.address;
			Screens.BootIntoExplore(ShopFeatures);
			Assert.True(EngineHost.RunUntil(() => PurchaseManager.instance != null, 300));
			List<string> ids = Shop.instance.shopItems.Select(item => item.inappPurchaseID).ToList();
			// Skip(5) passes over the shop's five own items; sort_index 5 puts gold_hoard before
			// gold_chest even though it arrived second.
			Assert.Equal(new[] { "gold_hoard", "gold_chest" }, ids.Skip(5));
		}
	}

	[Fact]
	public void RestoringFindsNothingOnANewAccountAndGivesBackTheDoubleXpItOwns()
	{
		Isolated.Run(typeof(ShopTest), nameof(Restore));
	}

	static void Restore()
	{
		Screens.BootIntoExplore(ShopFeatures);
		List<string> errors = Screens.ErrorsFrom("Seltalio.UI", "Seltalio.Controllers", "UIController");
		Assert.True(EngineHost.RunUntil(() => PurchaseManager.instance != null, 300));
		Assert.True(UIController.instance.CreateShopPopup(DataKey.HardCurrency));
		EngineHost.Run(10);
		// The restore entry is a module found by its translated title.
		ShopItemModule restore = Modules().First(module => module.transform.Find("Title").GetComponent<UILabel>().text == StringDB.Translate("Shop_RestorePurchases"));

		UICamera.SimulateClick(restore.transform.Find("BuyButton").gameObject);
		// The message is read with no frame run after the click.
		Assert.Equal(Strings.Shop.Shop_Message_RestoreNoItems, Screens.MessageText());
		Screens.AcceptMessage();

		// The account bought double XP on another device.
		ShopItem doubleXp = Shop.instance.FindIAP("double_xp");
		Assert.False(doubleXp.isOwned);
		// The account now owns double_xp in billing, so the second restore finds it and marks the
		// item owned.
		BillingStore.AddOwnedProduct("double_xp");
		UICamera.SimulateClick(restore.transform.Find("BuyButton").gameObject);
		Assert.Equal(Strings.Shop.Shop_Message_RestoredItems, Screens.MessageText());
		Assert.True(doubleXp.isOwned);
		Assert.Empty(errors);
	}

	[Fact]
	public void TheDailyVideoPaysOnceADayAndTheLikeItemOpensItsOwnLink()
	{
		Isolated.Run(typeof(ShopTest), nameof(Specials));
	}

	static void Specials()
	{
		using (LocalWeb web = new LocalWeb())
		using (StringWriter console = new StringWriter())
		{
			// The server time is the real current UTC time, in the same format as the fixed one in
			// BuyGold.
			web.Answer("/api/v1/time/utcnow", "\"" + System.DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ") + "\"");
			Config.webBaseAddress = web.address;
			Screens.BootIntoExplore(ShopFeatures);
			List<string> errors = Screens.ErrorsFrom("Seltalio.UI", "Seltalio.Controllers", "UIController");
			// Waits for the ad manager to finish setting up before the daily video is tried.
			Assert.True(EngineHost.RunUntil(() => AdManager.didInit, 120));
			Assert.True(UIController.instance.CreateShopPopup(DataKey.Titanite));
			EngineHost.Run(10);
			UICamera.SimulateClick(GameObject.Find("SpecialsTab"));
			EngineHost.Run(2);
			// The specials tab shows three modules.
			Assert.Equal(3, Modules().Count());

			UICamera.SimulateClick(Special("Shop_Special_DailyVideo").transform.Find("BuyButton").gameObject);
			EngineHost.Run(10);
			// The video pays 10 and stamps when it was last played; its module then leaves the
			// list, which is how the once-a-day rule shows.
			Assert.Equal(10, Hero.inventory.hardCurrency);
			Assert.NotEqual(default(System.DateTime), Hero.playerProfile.dataStore.GetValue<System.DateTime>(DataKey.DailyVideoLastPlayedUTC));
			Assert.DoesNotContain(Modules(), module => module.transform.Find("Title").GetComponent<UILabel>().text == StringDB.Translate("Shop_Special_DailyVideo"));

			TextWriter output = System.Console.Out;
			// Console output is swapped out around the click, because the host writes the opened
			// link there; the previous writer is put back straight after.
			System.Console.SetOut(console);
			UICamera.SimulateClick(Special("Shop_Special_SeltalioFacebook").transform.Find("BuyButton").gameObject);
			System.Console.SetOut(output);
			EngineHost.Run(2);
			Assert.Equal("Application.OpenURL: https://www.facebook.com/", console.ToString().Trim());
			// 20 more from the second special, on top of the video's 10.
			Assert.Equal(30, Hero.inventory.hardCurrency);
			Assert.Empty(errors);
		}
	}

	static ShopItemModule Special(string title)
	{
		// Single fails when no module or several match the translated title.
		return Modules().Single(module => module.transform.Find("Title").GetComponent<UILabel>().text == StringDB.Translate(title));
	}

	static IEnumerable<ShopItemModule> Modules()
	{
		// Visible item modules only: those whose GameObject is active in the hierarchy.
		return Object.FindObjectsOfType<ShopItemModule>().Where(module => module.gameObject.activeInHierarchy);
	}
}
