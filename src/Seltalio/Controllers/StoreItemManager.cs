/*
 * Fetches the store catalogue as a JSON array from a remote endpoint and rebuilds the Shop's three
 * item lists (shop, materials, specials) from it. Init creates one shared instance bound to a
 * Shop. Update sends an asynchronous GET with a timeout, and HandleUpdateResponse decodes the
 * UTF-8 body, resets the shop, and passes each entry to AddShopItem in ascending sort_index order.
 * AddShopItem maps the numeric category, price and reward fields onto ShopItem, MaterialReward and
 * XpBoostReward through the private enums. A flag rejects a second Update until the response
 * arrives, and the stored finish callback runs after every response, whether it succeeds or fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JetBrains.Annotations;
using Seltalio.Common.Extensions;
using Seltalio.Common.HTTP;
using Seltalio.Common.Backend;
using Seltalio.data;
using Seltalio.data.strings;
using Newtonsoft.Json;

namespace Seltalio.Controllers
{
	public class StoreItemManager
	{
		private const string STORE_ITEM_MANAGER_URL = "https://itemmanager.example/api/v2/storeitems";
		private const float STORE_ITEM_MANAGER_TIMEOUT = 10;

		/// <summary>
		/// Set by Init; only the first Init call creates it.
		/// </summary>
		public static StoreItemManager instance { get; private set; }


		public static void Init(Shop shop)
		{
			// Later calls are ignored even with a different Shop, so the instance stays bound to
			// the first one.
			if (instance == null)
			{
				instance = new StoreItemManager(shop);
			}
		}

		private Shop _shop;
		private bool _updateInProgress;
		/// <summary>
		/// Holds the callback of the accepted Update; it is overwritten on each accepted call and
		/// may be null, because finishAction defaults to null.
		/// </summary>
		private Action _updateFinishAction;

		public StoreItemManager(Shop shop)
		{
			_shop = shop;
		}

		/// <summary>
		/// Target for one catalogue entry; Json.NET fills these public fields by matching them to
		/// the JSON property names.
		/// </summary>
		[UsedImplicitly]
		private class RemoteItem
		{
			[UsedImplicitly] public string in_app_purchase_id;

			[UsedImplicitly] public string name_localization_key;
			[UsedImplicitly] public string icon_sprite_id;

			/// <summary>
			/// 1 means consumable; any other number is treated as not consumable.
			/// </summary>
			[UsedImplicitly] public int is_consumable;
			[UsedImplicitly] public int category;

			[UsedImplicitly] public int reward_amount;
			[UsedImplicitly] public int reward_type;

			[UsedImplicitly] public int price_type;
			[UsedImplicitly] public int price;

			[UsedImplicitly] public int sort_index;

			[UsedImplicitly] public string feature_id;
		}

		/// <summary>
		/// Values match the category field: Materials is 1, Shop is 2, Specials is 3. A 0 or any
		/// other number reaches the default branch in AddShopItem.
		/// </summary>
		private enum RemoteCategory
		{
			Materials = 1,
			Shop,
			Specials,
		}

		/// <summary>
		/// Titanite is 1 through Money at 5, matching price_type.
		/// </summary>
		private enum RemotePriceType
		{
			Titanite = 1,
			BlackIron,
			Dragonscale,
			Gold,
			Money
		}

		/// <summary>
		/// Titanite is 1 through DoubleXp at 6, matching reward_type.
		/// </summary>
		private enum RemoteRewardType
		{
			Titanite = 1,
			BlackIron,
			Dragonscale,
			Gold,
			MaterialBundle,
			DoubleXp
		}

		/// <summary>
		/// Converts one catalogue entry into a ShopItem and inserts it at its sort_index among the
		/// shop data's own items. Entries are passed in ascending sort_index order, and an index
		/// past the end of the list appends.
		/// </summary>
		private void AddShopItem(RemoteItem remoteItem)
		{
			ShopItem shopItem = new ShopItem();
			shopItem.buttonLocalizationKey = StringKeys.Shop.Shop_Button_Buy;
			shopItem.buttonOwnedLocalizationKey = StringKeys.Shop.Shop_Button_Bought;
			shopItem.consumable = remoteItem.is_consumable == 1;
			shopItem.featureID = remoteItem.feature_id;
			shopItem.imageID = remoteItem.icon_sprite_id;
			shopItem.titleLocalizationKey = remoteItem.name_localization_key;
			shopItem.materialPriceType = GetMaterialPriceType(remoteItem);
			shopItem.materialPrice = remoteItem.price;
			shopItem.inappPurchaseID = remoteItem.in_app_purchase_id;
			// Fresh lists must exist before AddRewards, which only appends to them.
			shopItem.materialRewards = new List<MaterialReward>();
			shopItem.xpBoostRewards = new List<XpBoostReward>();
			AddRewards(shopItem, remoteItem);


			RemoteCategory category = GetRemoteCategory(remoteItem);
			switch (category)
			{
				case RemoteCategory.Shop:
					// Because entries arrive sorted, sort indices 0, 2 and 5 on an empty list land
					// at positions min(0,0)=0, min(2,1)=1 and min(5,2)=2, keeping their relative
					// order.
					_shop.shopItems.Insert(Math.Min(remoteItem.sort_index, _shop.shopItems.Count), shopItem);
					break;
				case RemoteCategory.Materials:
					_shop.materialsItems.Insert(Math.Min(remoteItem.sort_index, _shop.materialsItems.Count), shopItem);
					break;
				case RemoteCategory.Specials:
					_shop.specialsItems.Insert(Math.Min(remoteItem.sort_index, _shop.specialsItems.Count), shopItem);
					break;
				// The item is built but added to no list, so it is dropped.
				default:
					Log.Error("Unhandled category in remote item: " + category);
					break;
			}
		}

		/// <summary>
		/// Each reward type adds one MaterialReward of reward_amount, with these exceptions:
		/// MaterialBundle adds reward_amount of all four materials, and DoubleXp adds one
		/// XpBoostReward and ignores reward_amount.
		/// </summary>
		private void AddRewards(ShopItem shopItem, RemoteItem remoteItem)
		{
			RemoteRewardType rewardType = (RemoteRewardType) remoteItem.reward_type;
			switch (rewardType)
			{
				case RemoteRewardType.Titanite:
					shopItem.materialRewards.Add(MaterialReward.Titanite(remoteItem.reward_amount));
					break;
				case RemoteRewardType.BlackIron:
					shopItem.materialRewards.Add(MaterialReward.BlackIron(remoteItem.reward_amount));
					break;
				case RemoteRewardType.Dragonscale:
					shopItem.materialRewards.Add(MaterialReward.DragonScale(remoteItem.reward_amount));
					break;
				case RemoteRewardType.Gold:
					// Gold maps to the HardCurrency material.
					shopItem.materialRewards.Add(MaterialReward.HardCurrency(remoteItem.reward_amount));
					break;
				case RemoteRewardType.MaterialBundle:
					shopItem.materialRewards.Add(MaterialReward.Titanite(remoteItem.reward_amount));
					shopItem.materialRewards.Add(MaterialReward.BlackIron(remoteItem.reward_amount));
					shopItem.materialRewards.Add(MaterialReward.DragonScale(remoteItem.reward_amount));
					shopItem.materialRewards.Add(MaterialReward.HardCurrency(remoteItem.reward_amount));
					break;
				case RemoteRewardType.DoubleXp:
					shopItem.xpBoostRewards.Add(new XpBoostReward());
					break;
				// The item keeps empty reward lists but is still placed by AddShopItem.
				default:
					Log.Error("Unhandled reward type in remote item: " + rewardType);
					break;
			}
		}

		private RemoteCategory GetRemoteCategory(RemoteItem remoteItem)
		{
			return (RemoteCategory) remoteItem.category;
		}

		private RemotePriceType GetCostCurrency(RemoteItem remoteItem)
		{
			return (RemotePriceType) remoteItem.price_type;
		}

		/// <summary>
		/// Money and any unknown price type both map to None; only the unknown case logs an error.
		/// </summary>
		private MaterialReward.MaterialType GetMaterialPriceType(RemoteItem remoteItem)
		{
			RemotePriceType remotePriceType = GetCostCurrency(remoteItem);
			switch (remotePriceType)
			{
				case RemotePriceType.BlackIron:
					return MaterialReward.MaterialType.BlackIron;
				case RemotePriceType.Dragonscale:
					return MaterialReward.MaterialType.DragonScale;
				case RemotePriceType.Gold:
					return MaterialReward.MaterialType.HardCurrency;
				case RemotePriceType.Money:
					return MaterialReward.MaterialType.None;
				case RemotePriceType.Titanite:
					return MaterialReward.MaterialType.Titanite;
				default:
					Log.Error("Unhandled remote currency type: " + remotePriceType);
					return MaterialReward.MaterialType.None;
			}
		}

		/// <summary>
		/// While a request is pending, a further call logs an error and returns without storing its
		/// callback, so that caller's finishAction never runs.
		/// </summary>
		public void Update(Action finishAction = null)
		{
			if (_updateInProgress)
			{
				Log.Error("Update already in progress");
				return;
			}

			_updateInProgress = true;
			_updateFinishAction = finishAction;

			Uri url = new Uri(STORE_ITEM_MANAGER_URL);

			IRequest request = SeltalioWebClient.CreateGet(url).WithTimeout(STORE_ITEM_MANAGER_TIMEOUT);
			WebClient.SendRequestAsync(request, HandleUpdateResponse, true, false);
		}

		private void HandleUpdateResponse(IRequest request, bool isFromCache)
		{
			// The flag is cleared before parsing, so Update can be called again from inside the
			// finish callback.
			_updateInProgress = false;

			try
			{
				// A failed request or a missing body leaves the current shop lists as they are.
				if (request.isSuccessful && request.response.bytes != null)
				{
					try
					{
						string responseJson = Encoding.UTF8.GetString(request.response.bytes);

						RemoteItem[] remoteItems = JsonConvert.DeserializeObject<RemoteItem[]>(responseJson);

						// Reset runs only after the JSON parses, so unparseable JSON keeps the old
						// items. An exception later in the loop leaves the lists partly rebuilt.
						_shop.Reset();
						// OrderBy is stable, so entries with equal sort_index keep their JSON
						// order. Ascending order lets each clamped Insert land after the entries
						// already placed.
						foreach (RemoteItem remoteItem in remoteItems.OrderBy(item => item.sort_index))
						{
							AddShopItem(remoteItem);
						}
					}
					catch (Exception exception)
					{
						Log.Error("Exception while trying to deserialize JSON from Store Item Manager:\n{0}\n{1}".Populate(exception.Message, exception.StackTrace));
					}
				}
				else
				{
					Log.Error("Unsuccessful request to Store Item Manager");
				}
			}
			finally
			{
				// Runs in every outcome of the response, including parse errors and unsuccessful
				// requests.
				_updateFinishAction.SafeInvoke();
			}
		}
	}
}
