namespace Seltalio.data
{
	/// <summary>
	/// Told by a shop item when it changes, when its purchase needs checking with the store again,
	/// and when its daily video starts or stops showing.
	/// </summary>
	public interface IShopItemObserver
	{
		void ShopItemUpdated(ShopItem shopItem);

		void ShopItemNeedsRevalidation(ShopItem shopItem);

		void ShopItemShowingDailyVideo(ShopItem shopItem, bool isShowing);
	}
}
