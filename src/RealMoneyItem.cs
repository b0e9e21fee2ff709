/*
 * Shows the price of one store product and buys it through the Soomla store inventory.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Soomla.Store;

public class RealMoneyItem : MonoBehaviour {

	public string itemID;

	public Text priceTM;

	public void Buy() {
		StoreInventory.BuyItem(itemID);
	}
	
	
	
	void OnMarketItemsRefreshFinished(List<MarketItem> items){
		
		
		foreach (MarketItem item in items) {
			if (item.ProductId == itemID){
				priceTM.text = item.MarketPriceAndCurrency;
				break;
			}
		}
		
	}
	
	// Use this for initialization
	void Start () {
		
		PurchaseWithMarket pwm = (PurchaseWithMarket)StoreInfo.GetPurchasableItemWithProductId(itemID).PurchaseType;
		// The catalog price is shown first, so 0.99 appears as "$0.99". When a market refresh
		// lists this product id, the market's own price and currency text replace it.
		priceTM.text = "$"+pwm.MarketItem.Price.ToString("F2");
		StoreEvents.OnMarketItemsRefreshFinished += OnMarketItemsRefreshFinished;
	}
}
