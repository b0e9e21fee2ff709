// Stands in for Soomla Store's billing: SoomlaStore, StoreInfo, StoreInventory and StoreEvents.
// A billing stand-in: every purchase and restore answers unpaid and grants nothing.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
	public static class StoreEvents
	{
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
		public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
		public static Action<List<MarketItem>> OnMarketItemsRefreshFinished;
	}

	public static class StoreInfo
	{
		internal static readonly Dictionary<string, PurchasableVirtualItem> byProductId = new Dictionary<string, PurchasableVirtualItem>();

		public static PurchasableVirtualItem GetPurchasableItemWithProductId(string productId)
		{
			PurchasableVirtualItem item;
			byProductId.TryGetValue(productId, out item);
			return item;
		}
	}

	public static class SoomlaStore
	{
		public static void Initialize(IStoreAssets assets)
		{
			var items = new List<PurchasableVirtualItem>(assets.GetGoods());
			items.AddRange(assets.GetCurrencyPacks());
			foreach (PurchasableVirtualItem item in items)
				StoreInfo.byProductId[((PurchaseWithMarket)item.PurchaseType).MarketItem.ProductId] = item;
		}

		/// <summary>
		/// Answers at once with the prices given in code, without asking the market as Soomla does.
		/// </summary>
		public static void RefreshMarketItemsDetails()
		{
			var marketItems = new List<MarketItem>();
			foreach (PurchasableVirtualItem item in StoreInfo.byProductId.Values)
				marketItems.Add(((PurchaseWithMarket)item.PurchaseType).MarketItem);
			if (StoreEvents.OnMarketItemsRefreshFinished != null)
				StoreEvents.OnMarketItemsRefreshFinished(marketItems);
		}

		public static void RestoreTransactions()
		{
			Console.WriteLine("[store] restore: nothing to restore");
		}
	}

	public static class StoreInventory
	{
		/// <summary>
		/// Only prints: no purchase flow opens and OnMarketPurchase never fires, whereas Soomla
		/// starts a market purchase.
		/// </summary>
		public static void BuyItem(string itemId)
		{
			Console.WriteLine("[store] " + itemId + " not paid");
		}
	}
}
