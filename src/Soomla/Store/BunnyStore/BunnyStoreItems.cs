namespace Soomla.Store.BunnyStore
{
	/// <summary>
	/// Defines the application specific economy: the currency, the currency
	/// pack and the goods that can be bought in the store.
	/// </summary>

	public class BunnyStoreItems : IStoreAssets {

		/** STATIC FINAL MEMBERS **/

		public const string CARROT_COIN_ID	= "carrot_coin";

		public const string FIFTY_CARROT_COIN_ID       	= "coins_50";

		public const string NO_ADS_LIFETIME_PRODUCT_ID	= "no_ads";

		public static VirtualCurrency COINS_CURRNECY = new VirtualCurrency(
			"Carrot Coins", 
			"",
			"carrot_coin"
			);

		public static VirtualCurrencyPack FIFTY_CARROT_COINS = new VirtualCurrencyPack(
			"50 Carrot Coins",                   // name
			"Buy lots of Outfits & Powerups!",                   // description
			"coins_50",                                 // item id
			50,                                           // number of currencies in the pack
			"carrot_coin",                                 // the associated currency's item id
			new PurchaseWithMarket("coins_50", 0.99));  // purchase type: with real money

		public static VirtualGood NO_ADS_LTVG = new LifetimeVG(
			"No Ads",                                    // name
			"No More Ads!",       // description
			"no_ads",                              // item id
			new PurchaseWithMarket(NO_ADS_LIFETIME_PRODUCT_ID, 1.99)); // the way this virtual good is purchased

		/** IStoreAssets Implementation **/

		public int GetVersion() {
			return 0;
		}

		public VirtualCurrency[] GetCurrencies() {
			return new VirtualCurrency[]{COINS_CURRNECY};
		}

		public VirtualGood[] GetGoods() {
			return new VirtualGood[]{
				NO_ADS_LTVG
			};
		}

		public VirtualCurrencyPack[] GetCurrencyPacks() {
			return new VirtualCurrencyPack[]{
				FIFTY_CARROT_COINS
			};
		}

		public VirtualCategory[] GetCategories(){
			return new VirtualCategory[]{};
		}
	}

}
