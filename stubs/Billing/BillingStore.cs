// Stand-in for the platform billing service (the app store's in-app purchases) that the game's
// PurchaseManager talks to. It sells nothing on its own: a purchase comes back unpaid, a restore
// finds nothing and no product has a price. Only a test's own call may change that, through
// ApprovePurchases, AddProduct and AddOwnedProduct.
using System;
using System.Collections.Generic;

namespace Billing
{
	/// <summary>
	/// A product as the store lists it.
	/// </summary>
	public class BillingProduct
	{
		public readonly string productId;
		public readonly string localizedPrice;

		public BillingProduct(string productId, string localizedPrice)
		{
			this.productId = productId;
			this.localizedPrice = localizedPrice;
		}
	}

	/// <summary>
	/// A paid purchase and the receipt the store issued for it.
	/// </summary>
	public class BillingPurchase
	{
		public readonly string productId;
		public readonly string receipt;

		public BillingPurchase(string productId, string receipt)
		{
			this.productId = productId;
			this.receipt = receipt;
		}
	}

	public static class BillingStore
	{
		private static readonly Dictionary<string, string> _prices = new Dictionary<string, string>();
		private static readonly List<string> _ownedProducts = new List<string>();
		private static readonly Dictionary<string, string> _receipts = new Dictionary<string, string>();

		/// <summary>
		/// False unless a test approves purchases: then every purchase is paid.
		/// </summary>
		public static bool approvesPurchases { get; private set; }

		public static void ApprovePurchases(bool approve)
		{
			approvesPurchases = approve;
		}

		/// <summary>
		/// Lists a product with its price, so QueryProducts returns it.
		/// </summary>
		public static void AddProduct(string productId, string localizedPrice)
		{
			_prices[productId] = localizedPrice;
		}

		/// <summary>
		/// Marks a product as already bought on the account, so RestorePurchases returns it.
		/// </summary>
		public static void AddOwnedProduct(string productId)
		{
			if (!_ownedProducts.Contains(productId))
			{
				_ownedProducts.Add(productId);
			}
		}

		/// <summary>
		/// The listed products among the ids; true when the store answered.
		/// </summary>
		public static void QueryProducts(IEnumerable<string> productIds, Action<bool, List<BillingProduct>> onResult)
		{
			List<BillingProduct> products = new List<BillingProduct>();
			foreach (string productId in productIds)
			{
				string price;
				if (productId != null && _prices.TryGetValue(productId, out price))
				{
					products.Add(new BillingProduct(productId, price));
				}
			}
			if (onResult != null)
			{
				onResult(true, products);
			}
		}

		/// <summary>
		/// Hands back the paid purchase, or null when it was not paid.
		/// </summary>
		public static void Purchase(string productId, Action<BillingPurchase> onResult)
		{
			BillingPurchase purchase = null;
			if (approvesPurchases && !string.IsNullOrEmpty(productId))
			{
				string receipt = "receipt-" + Guid.NewGuid().ToString("N");
				_receipts[receipt] = productId;
				AddOwnedProduct(productId);
				purchase = new BillingPurchase(productId, receipt);
			}
			if (onResult != null)
			{
				onResult(purchase);
			}
		}

		/// <summary>
		/// True only for a receipt this store issued for the product.
		/// </summary>
		public static bool VerifyReceipt(string productId, string receipt)
		{
			string issuedFor;
			return receipt != null && _receipts.TryGetValue(receipt, out issuedFor) && issuedFor == productId;
		}

		/// <summary>
		/// The products owned on the account; true when the store answered.
		/// </summary>
		public static void RestorePurchases(Action<bool, List<string>> onResult)
		{
			if (onResult != null)
			{
				onResult(true, new List<string>(_ownedProducts));
			}
		}
	}
}
