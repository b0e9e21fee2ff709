/*
 * Runs the in-game shop: buying outfits and power-ups with coins, redeeming vouchers over HTTP,
 * handling real-money purchases and restores through the Soomla store, and animating the panel
 * open and closed. Coin balances live in SaveFile.current and are checked and changed there.
 * Manager supplies the currently selected item and posts an analytics event for each purchase. The
 * store callbacks registered in Start add coins or set the no-ads flag as purchases complete.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Soomla.Store;
using Holoville.HOTween;
using ExtensionMethods;


public class Shop : MonoBehaviour {

	public Bunny bunny;

	public Alert buyAlert;
	public Alert voucherAlert;
	public Alert buyPowerUpAlert;

	public AudioSource katsjing;

	public InputDialog voucherInput;

	public void RedeemClick() {
		voucherInput.defaultValue = string.Empty;
		voucherInput.label = "If you have a voucher you can redeem it for coins";
		voucherInput.ShowDialog();
		// The callbacks are assigned after ShowDialog; OK starts CheckVoucher with the entered
		// text.
		voucherInput.onOK = VoucherOK;
		voucherInput.onCancel = VoucherCancel;
	}

	public void RestoreClick() {
		Soomla.Store.SoomlaStore.RestoreTransactions();
	}
	 void Start () {
		StoreEvents.OnMarketPurchase += OnMarketPurchase;
		StoreEvents.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
		StoreEvents.OnMarketItemsRefreshFinished += OnMarketItemsRefreshFinished;
		SoomlaStore.RefreshMarketItemsDetails();
		
	}

	void OnMarketItemsRefreshFinished(List<MarketItem> items){
	}

	void VoucherCancel(object sender) {
		voucherInput.HideDialog();
	}

	IEnumerator CheckVoucher(string voucher) {
		voucherInput.HideDialog();

		// The voucher and device code are escaped so that spaces or ampersands in them cannot
		// break the query string.
		string url = "https://vouchers.example/bunny_santa/voucher.php?voucher=" + System.Uri.EscapeDataString(voucher) + "&device_code=" + System.Uri.EscapeDataString(Manager.Instance.deviceCode);
		WWW www = new WWW(url);
		yield return www;
		if (www.error == null) {
			
			int coinsToAdd;
			
			
			
			// The service answers with a plain coin count; a non-numeric body shows no alert and
			// adds nothing.
			bool isInt = Int32.TryParse(www.text,out coinsToAdd);
			
			if (isInt) {
				
				Manager.Instance.PostDefaultEvent("Redeemed voucher '"+voucher+"' for "+coinsToAdd+" coins");
				katsjing.ManagedPlay();
				
	
				// Zero or negative counts add nothing, but the alert below still reports the
				// parsed number.
				if (coinsToAdd>0) {
					SaveFile.current.amountOfCoins+= coinsToAdd;
				} 

					
				voucherAlert.text = coinsToAdd + " coins have been sucessfully added!";
				voucherAlert.Show();
				
				

			}
			
			
		} else {
			// Every network or HTTP error ends here, whatever its cause.
			voucherAlert.text = "There has been an error :( Is the voucher already used?";
			voucherAlert.Show();
		}
	}


	void VoucherOK(object sender) {
		StartCoroutine(CheckVoucher(voucherInput.currentValue));
	}

	
	
	void OnCurrencyBalanceChanged(VirtualCurrency virtualCurrency,int balance,int amountAdded) {
		Manager.Instance.PostDefaultEvent("Purchased VirtualCurrency id: " + virtualCurrency.ItemId);
		katsjing.ManagedPlay();
		voucherAlert.text = amountAdded + " coins have been sucessfully added!";
		voucherAlert.Show();

		// The saved balance grows by the amount the store reports as added; it is not set to the
		// store's balance.
		SaveFile.current.amountOfCoins += amountAdded;

	}
	
	void OnMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
	{

		Manager.Instance.PostDefaultEvent("Purchased item id: " + pvi.ItemId);
		// Only the no-ads item is handled here; other market purchases just post the event, and
		// coin packs arrive through OnCurrencyBalanceChanged.
		if (pvi.ItemId == Soomla.Store.BunnyStore.BunnyStoreItems.NO_ADS_LTVG.ItemId) {

			SaveFile.current.noAds = true;
			SimpleAlert("You now have no ads anymore! Thanks for your support!");
		}
	}


	void SimpleAlert(string text) {
		voucherAlert.text = text;
		voucherAlert.Show ();
	}
	
	// buy the chosen outfit and put it on
	void Buy() {
		
		buyAlert.Hide ();		
		
		ShopItem shopItem = Manager.Instance.shopCurrentItem;
		
		int spriteId = shopItem.SpriteID();
		
		// A purchase needs the price to be at most the balance, so 50 coins buy a 50-coin item and
		// leave 0; the new clothe is saved as worn straight away.
		if (shopItem.price <= SaveFile.current.amountOfCoins) {
			katsjing.ManagedPlay();	
			Manager.Instance.PostDefaultEvent("Bought '"+shopItem.name+"'");
			SaveFile.current.amountOfCoins -= shopItem.price;
			
			Clothe c = new Clothe();
			c.wearing = true;
			c.spriteID = spriteId;
			
			SaveFile.current.clothes.Add(c);
			
			shopItem.RefreshPutOn();
			bunny.PutOnClothes();
		}
		
	}
	
	void BuyPowerUp() {
		
		buyPowerUpAlert.Hide();
		
		ShopPowerUp powerUpItem = Manager.Instance.powerUpCurrentItem;
		
		if (powerUpItem.price <= SaveFile.current.amountOfCoins) {
			katsjing.ManagedPlay();	
			Manager.Instance.PostDefaultEvent("Bought '"+powerUpItem.name+"'");
			SaveFile.current.amountOfCoins -= powerUpItem.price;
			
			// The inventory is keyed by internalName, while the analytics event uses name;
			// PowerUpByName creates the entry if it is missing.
			SaveFile.current.PowerUpByName(powerUpItem.internalName).amount++;
			
		}
		
	}
	
	public void Show() {
		gameObject.SetActive(true);
		// Opening bounces the scale up to 1 after half a second; Hide squashes only x to 0 and
		// deactivates the object when its tween completes.
		var param = new TweenParms ().Prop ("localScale", new Vector3 (1, 1, 1)).Ease (EaseType.EaseOutBounce).Delay(0.5f);
		HOTween.To (transform, .5f, param);
	}

	void HideComplete() {
		gameObject.SetActive (false);
	}

	public void Hide() {
		var param = new TweenParms ().Prop ("localScale", new Vector3 (0, 1, 1)).Ease (EaseType.EaseOutBounce).OnComplete(HideComplete);
		HOTween.To (transform, .5f, param);
	}

}
