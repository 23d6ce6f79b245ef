using System.Collections.Generic;

namespace Seltalio.data
{
	public class Shop
	{
        /// <summary> The singleton instance </summary>
        public static Shop instance { get; private set; }   // could return null

        /// <summary>  Reloads the item lists from the shop data </summary>
        public void Reset()
        {
            // Each list is a copy, so changes here leave the ShopData asset unchanged.
            materialsItems = new List<ShopItem>(ShopData.datasource.materialItems);
            shopItems = new List<ShopItem>(ShopData.datasource.goldItems);
            specialsItems = new List<ShopItem>(ShopData.datasource.earnerItems);
        }

        /// <summary> The list of materials items currently displayed in the game </summary>
        public List<ShopItem> materialsItems { get; private set; }

        /// <summary> The list of shop (currency) items currently displayed in the game </summary>
        public List<ShopItem> shopItems { get; private set; }

        /// <summary> The list of shop (specials) items currently displayed in the game </summary>
        public List<ShopItem> specialsItems { get; private set; }

        /// <summary>  Creates the singleton instance if it does not exist yet </summary>
        public static void Init ()
		{   
            // Calling again does nothing; use Reset to reload the lists.
            if (instance == null)
            {
                instance = new Shop();
                instance.Reset();
            }
		}

        /// <summary>
        /// Find the shop item with the given in-app purchase ID.
        /// </summary>
        public ShopItem FindIAP(string inappPurchaseID)
        {
            // Searches only the currency list, not materials or specials; returns null when no
            // item matches.
            foreach (ShopItem item in shopItems)
            {
                if (item.inappPurchaseID == inappPurchaseID)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Return the IAPs that are nonconsumable
        /// </summary>
        public List<ShopItem> GetNonconsumableIAPs()
        {
            var list = new List<ShopItem>();
            foreach (ShopItem item in shopItems)
            {
                // Skips items that are not IAPs or have no product ID before checking consumable.
                if (!item.isIAP || string.IsNullOrEmpty(item.inappPurchaseID))
                    continue;
                if (item.consumable)
                    continue;

                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// Helper function to collect product IDs.
        /// </summary>
        public List<string> GetIAPProductIDs()
        {
            var list = new List<string>();
            foreach (ShopItem item in shopItems)
            {
                // Items with no ID are skipped, so the result can be shorter than the shop list.
                if (!string.IsNullOrEmpty(item.inappPurchaseID))
                    list.Add(item.inappPurchaseID);
            }
            return list;
        }

        public void ClearIAPPrices()
        {
            foreach (ShopItem item in shopItems)
            {
                // Clears only the currency list's prices.
                item.localizedCashPrice = null;
            }
        }

        /// <summary>
        /// Helper function to check for mistakes.
        /// </summary>
        public bool CheckDuplicates()
        {
            // Stops at the first duplicate and logs it; later duplicates are not reported.
            var set = new List<string>();
            foreach (var item in GetIAPProductIDs())
            {
                if (set.Contains(item))
                {
                    Log.Error("Duplicate IAP ID: " + item);
                    return false;
                }
                set.Add(item);
            }
            return true;
        }
    }
}
