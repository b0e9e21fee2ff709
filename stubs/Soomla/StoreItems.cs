// Stands in for Soomla Store's item model: IStoreAssets, the virtual items, PurchaseWithMarket
// and MarketItem.
using System.Globalization;

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public class VirtualCategory { }

	public abstract class VirtualItem
	{
		public readonly string ItemId;

		protected VirtualItem(string itemId) { ItemId = itemId; }
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId) : base(itemId) { }
	}

	public abstract class PurchaseType { }

	public class MarketItem
	{
		public readonly string ProductId;
		public readonly double Price;
		public readonly string MarketPriceAndCurrency;

		public MarketItem(string productId, double price)
		{
			ProductId = productId;
			Price = price;
			// Always a dollar price built from the price given in code, so 0.99 gives "$0.99"; in
			// Soomla this text comes from the market.
			MarketPriceAndCurrency = "$" + price.ToString("F2", CultureInfo.InvariantCulture);
		}
	}

	public class PurchaseWithMarket : PurchaseType
	{
		public readonly MarketItem MarketItem;

		public PurchaseWithMarket(string productId, double price) { MarketItem = new MarketItem(productId, price); }
	}

	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public readonly PurchaseType PurchaseType;

		protected PurchasableVirtualItem(string itemId, PurchaseType purchaseType) : base(itemId) { PurchaseType = purchaseType; }
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		/// <summary>
		/// The name, description, currency amount and currency item id are dropped here.
		/// </summary>
		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
			: base(itemId, purchaseType) { }
	}

	public abstract class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string itemId, PurchaseType purchaseType) : base(itemId, purchaseType) { }
	}

	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(itemId, purchaseType) { }
	}
}
