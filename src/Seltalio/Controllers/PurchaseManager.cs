using System;
using System.Collections.Generic;
using Billing;
using Seltalio.Common.Extensions;
using Seltalio.data;

namespace Seltalio.Controllers
{
	/// <summary>
	/// The game's side of real-money purchases: asks the billing service for prices, purchases and
	/// restores, checks each receipt and grants the shop item's rewards once per receipt, reporting
	/// the purchase to the statistics. Receipts left in the profile's revalidation queue are checked
	/// again by RevalidateQueuedPurchases.
	/// </summary>
	public class PurchaseManager
	{
		public enum PurchaseRequestResult
		{
			Successful,
			SuccessfulButUnverified,
			SuccessfulButInvalid,
			Cancelled,
			AlreadyOwned,
			Failed
		}

		public static PurchaseManager instance { get; private set; }

		private readonly HashSet<string> _grantedReceipts = new HashSet<string>();

		/// <summary>
		/// Creates the single instance; later calls keep it.
		/// </summary>
		public static void Init()
		{
			if (instance == null)
			{
				instance = new PurchaseManager();
			}
		}

		/// <summary>
		/// True while a purchase or restore is under way; the profile is not autosaved meanwhile.
		/// </summary>
		public bool isBusy { get; private set; }

		public bool IsProductQueuedForRevalidation(string productId)
		{
			List<RevalidationRequest> queue = revalidationQueue;
			return queue != null && queue.Exists(request => request.productId == productId);
		}

		/// <summary>
		/// Fills in the localized price of every listed shop item the store knows.
		/// </summary>
		public void RequestInfo(List<string> productIds, Action<bool, List<BillingProduct>> onFinish)
		{
			BillingStore.QueryProducts(productIds, (successful, products) =>
			{
				foreach (BillingProduct product in products)
				{
					ShopItem item = FindShopItem(product.productId);
					if (item != null)
					{
						item.localizedCashPrice = product.localizedPrice;
					}
				}
				onFinish.SafeInvoke(successful, products);
			});
		}

		/// <summary>
		/// Buys the product; the finish action gets the result, the product id and the receipt (null
		/// when nothing was paid).
		/// </summary>
		public void StartPurchase(string productId, Action<PurchaseRequestResult, string, string> onFinish)
		{
			if (isBusy)
			{
				onFinish.SafeInvoke(PurchaseRequestResult.Failed, productId, null);
				return;
			}

			isBusy = true;
			BillingStore.Purchase(productId, purchase =>
			{
				// No paid purchase came back: the purchase failed and nothing is granted.
				if (purchase == null)
				{
					isBusy = false;
					onFinish.SafeInvoke(PurchaseRequestResult.Failed, productId, null);
					return;
				}

				ValidatePurchase(purchase.productId, purchase.receipt, (isValidated, validatedProductId) =>
				{
					isBusy = false;
					onFinish.SafeInvoke(isValidated ? PurchaseRequestResult.Successful : PurchaseRequestResult.SuccessfulButInvalid,
						purchase.productId, purchase.receipt);
				});
			});
		}

		/// <summary>
		/// Checks the receipt; a valid one grants the product's rewards (once per receipt) and
		/// leaves the revalidation queue.
		/// </summary>
		public void ValidatePurchase(string productId, string receipt, Action<bool, string> onFinish)
		{
			bool isValidated = BillingStore.VerifyReceipt(productId, receipt);
			if (isValidated)
			{
				Grant(productId, receipt);
				RemoveFromQueue(productId, receipt);
			}
			onFinish.SafeInvoke(isValidated, productId);
		}

		/// <summary>
		/// Checks every queued receipt again. Valid ones are granted and listed in the profile as
		/// late validated, invalid ones are dropped; the finish action learns whether any was
		/// granted.
		/// </summary>
		public void RevalidateQueuedPurchases(Action<bool> onFinish)
		{
			bool itemsRevalidated = false;
			List<RevalidationRequest> queue = revalidationQueue;
			if (queue != null)
			{
				foreach (RevalidationRequest request in new List<RevalidationRequest>(queue))
				{
					queue.Remove(request);
					if (BillingStore.VerifyReceipt(request.productId, request.receipt))
					{
						Grant(request.productId, request.receipt);
						Hero.playerProfile.lateValidatedProductIDs.Add(request.productId);
						itemsRevalidated = true;
					}
				}
				Hero.playerProfile.MakeDirty();
			}
			onFinish.SafeInvoke(itemsRevalidated);
		}

		/// <summary>
		/// Grants the non-consumable items the account owns but the profile does not.
		/// </summary>
		public void StartRestore(Action<RestoreFinishedResult> onFinish)
		{
			if (isBusy)
			{
				onFinish.SafeInvoke(RestoreFinishedResult.Failed);
				return;
			}

			isBusy = true;
			BillingStore.RestorePurchases((successful, productIds) =>
			{
				isBusy = false;
				if (!successful)
				{
					onFinish.SafeInvoke(RestoreFinishedResult.Failed);
					return;
				}

				int restored = 0;
				foreach (string productId in productIds)
				{
					ShopItem item = FindShopItem(productId);
					if (item != null && !item.consumable && !item.isOwned)
					{
						item.GrantRewards();
						restored++;
					}
				}
				onFinish.SafeInvoke(restored > 0 ? RestoreFinishedResult.Completed : RestoreFinishedResult.NothingToRestore);
			});
		}

		private static List<RevalidationRequest> revalidationQueue
		{
			get { return Hero.playerProfile != null ? Hero.playerProfile.iapRevalidationQueue : null; }
		}

		private static ShopItem FindShopItem(string productId)
		{
			return Shop.instance != null ? Shop.instance.FindIAP(productId) : null;
		}

		private void Grant(string productId, string receipt)
		{
			if (!_grantedReceipts.Add(receipt))
			{
				return;
			}

			ShopItem item = FindShopItem(productId);
			if (item == null)
			{
				Log.Error("Paid product {0} is not in the shop".Populate(productId));
				return;
			}
			item.GrantRewards();
			StatisticsManager.instance.SendSlunkPurchaseEvent(productId);
		}

		private static void RemoveFromQueue(string productId, string receipt)
		{
			List<RevalidationRequest> queue = revalidationQueue;
			if (queue != null && queue.RemoveAll(request => request.productId == productId && request.receipt == receipt) > 0)
			{
				Hero.playerProfile.MakeDirty();
			}
		}
	}
}
