/*
 * Shop tests on the Menu with the shop panel slid in. A static voucher service is started once for
 * the class on a local port, fed code and coin lines from a temp file, and WWW_REDIRECT points the
 * game's voucher requests at it. The constructor clears the static store events so handlers from
 * an earlier test are not called. Tests cover buying and wearing outfits, buying power-ups,
 * redeeming vouchers, store prices, and the store's purchase and balance events.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Soomla.Store;
using Soomla.Store.BunnyStore;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest {
	/// <summary>
	/// Each line is a code and its coin amount; ODD's amount is not a number.
	/// </summary>
	static readonly string redirect = StartVouchers("GIFT1 50\nGIFT2 30\nGIFT3 20\nODD abc\n");

	static string StartVouchers(string lines) {
		// Binding port 0 gets a free port from the system; the listener is stopped so the voucher
		// service can take that port.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		string file = Path.GetTempFileName();
		File.WriteAllText(file, lines);
		new VoucherService(file).Start(port);
		// The value maps the voucher host to the local service.
		return "https://vouchers.example=http://127.0.0.1:" + port;
	}

	public ShopTests() {
		StoreEvents.OnMarketPurchase = null;
		StoreEvents.OnCurrencyBalanceChanged = null;
		StoreEvents.OnMarketItemsRefreshFinished = null;
		System.Environment.SetEnvironmentVariable("WWW_REDIRECT", redirect);
	}

	/// <summary>The Menu (intro already seen) with coins in the save, and the shop slid in.</summary>
	Shop OpenShop(int coins) {
		PlayerPrefs.SetInt("Intro_Done", 1);
		Load("Menu");
		SaveFile.current.amountOfCoins = coins;
		// The 1.2 s wait lets the panel slide in; the first test checks it ends at scale 1.
		Play("click Shop\nwait 1.2");
		return Find<Shop>("ShopPanel");
	}

	[Fact]
	public void BuyingAnOutfitPaysWearsAndDressesTheBunny() {
		Shop shop = OpenShop(50);
		Assert.Equal(1, shop.transform.localScale.x, 2);
		// Hat costs 20, so 50 coins become 30, and the hat is worn as sprite 5 and drawn on the
		// bunny.
		Play("click Hat\nwait 1");
		Assert.Contains("Do you want to buy Hat for 20", shop.buyAlert.text);
		Play("click Buy");
		Assert.Equal(30, SaveFile.current.amountOfCoins);
		Assert.Contains("[sound] katsjing", Out);
		Assert.True(SaveFile.current.BoughtSpriteID(5).wearing);
		Assert.True(GameObject.Find("HatOn") != null);
		Assert.Equal(5, Find<tk2dSprite>("Clothes(Clone)").spriteId);

		// Boots are not bought with 30 coins: coins stay, and no sprite 7 is owned.
		Play("click Boots\nwait 1\nclick Buy");
		Assert.Equal(30, SaveFile.current.amountOfCoins);
		Assert.Null(SaveFile.current.BoughtSpriteID(7));

		// Clicking an owned outfit toggles wearing and takes no coins; taking it off removes the
		// drawn clothes.
		Play("click Hat");
		Assert.False(SaveFile.current.BoughtSpriteID(5).wearing);
		Assert.True(GameObject.Find("HatOn") == null && GameObject.Find("Clothes(Clone)") == null);
		Play("click Hat");
		Assert.True(SaveFile.current.BoughtSpriteID(5).wearing);
		Assert.Equal(30, SaveFile.current.amountOfCoins);

		Play("click Close\nwait 1");
		Assert.False(shop.gameObject.activeSelf);
	}

	[Fact]
	public void BuyPowerUpAddsOneForItsPrice() {
		Shop shop = OpenShop(20);
		Play("click Magnet\nwait 1");
		Assert.Contains("Do you want to buy a Magnet for 15", shop.buyPowerUpAlert.text);
		// The Magnet costs 15: the first buy leaves 5, and the second, unaffordable, adds nothing.
		Play("click BuyPowerUp\nwait 1\nclick Magnet\nwait 1\nclick BuyPowerUp");
		Assert.Equal(1, SaveFile.current.PowerUpByName("Magnet").amount);
		Assert.Equal(5, SaveFile.current.amountOfCoins);
		Assert.Equal(0, SaveFile.current.PowerUpByName("Radar").amount);
	}

	[Fact]
	public void RedeemAddsAVoucherOnceThenAnswersTheError() {
		Shop shop = OpenShop(0);
		Play("click Redeem\nwait 1.2");
		Assert.Contains("[label] If you have a voucher you can redeem it for coins", Out);
		Play("type GIFT1\nclick OK\nwait 1.2");
		Assert.Equal(50, SaveFile.current.amountOfCoins);
		Assert.Equal("50 coins have been sucessfully added!", shop.voucherAlert.text);
		Assert.False(shop.voucherInput.gameObject.activeSelf);

		// The dialog still holds GIFT1: OK again sends the same voucher.
		Play("click VoucherClose\nwait 1\nclick Redeem\nwait 1.2\nclick OK\nwait 1.2");
		Assert.Equal("There has been an error :( Is the voucher already used?", shop.voucherAlert.text);
		Assert.Equal(50, SaveFile.current.amountOfCoins);

		// A third redeem, the old code erased, sends the new voucher alone, once: its coins, and no error after them.
		Play("click VoucherClose\nwait 1\nclick Redeem\nwait 1.2" + string.Concat(Enumerable.Repeat("\nkey Backspace", 5)) + "\ntype GIFT2\nclick OK\nwait 1.2");
		Assert.Equal(80, SaveFile.current.amountOfCoins);
		Assert.Equal("30 coins have been sucessfully added!", shop.voucherAlert.text);
	}

	[Fact]
	public void AVoucherAnsweredWithNoNumberAddsNothingAndCancelCloses() {
		Shop shop = OpenShop(0);
		// The service answers ODD with text that is not a number, so nothing is added and no alert
		// shows.
		Play("click Redeem\nwait 1.2\ntype ODD\nclick OK\nwait 1.2");
		Assert.Equal(0, SaveFile.current.amountOfCoins);
		Assert.False(shop.voucherAlert.gameObject.activeSelf);

		Play("click Redeem\nwait 1.2\nclick Cancel\nwait 1.2");
		Assert.False(shop.voucherInput.gameObject.activeSelf);
		Assert.False(shop.voucherAlert.gameObject.activeSelf);
	}

	[Fact]
	public void TheStoreShowsItsPricesAndAnswersUnpaid() {
		OpenShop(0);
		// Before the store refresh, the labels show their starting prices; the refresh event with
		// a new no_ads price updates that label.
		Assert.Equal("$0.99", Find<UnityEngine.UI.Text>("BuyCoinsPrice").text);
		Assert.Equal("$1.99", Find<UnityEngine.UI.Text>("BuyNoAdsPrice").text);
		StoreEvents.OnMarketItemsRefreshFinished(new List<MarketItem> { new MarketItem("no_ads", 2.49) });
		Assert.Equal("$2.49", Find<UnityEngine.UI.Text>("BuyNoAdsPrice").text);

		// With nothing paid, the store logs each request as not paid and leaves coins and ads as
		// they were.
		Play("click BuyCoins\nclick BuyNoAds\nclick Restore\nwait 1");
		Assert.Contains("[store] coins_50 not paid", Out);
		Assert.Contains("[store] no_ads not paid", Out);
		Assert.Contains("[store] restore: nothing to restore", Out);
		Assert.Equal(0, SaveFile.current.amountOfCoins);
		Assert.False(SaveFile.current.noAds);
	}

	[Fact]
	public void PaidEventsAddCoinsAndTakeTheAdsAway() {
		Shop shop = OpenShop(10);
		// A coin purchase alone leaves noAds off. The balance event sets coins to the new balance,
		// 60, and reports the 50 added.
		StoreEvents.OnMarketPurchase(BunnyStoreItems.FIFTY_CARROT_COINS, "", new Dictionary<string, string>());
		Assert.False(SaveFile.current.noAds);
		StoreEvents.OnCurrencyBalanceChanged(BunnyStoreItems.COINS_CURRNECY, 60, 50);
		Assert.Equal(60, SaveFile.current.amountOfCoins);
		Assert.Equal("50 coins have been sucessfully added!", shop.voucherAlert.text);

		// The no-ads purchase turns noAds on and says so in the alert.
		StoreEvents.OnMarketPurchase(BunnyStoreItems.NO_ADS_LTVG, "", new Dictionary<string, string>());
		Assert.True(SaveFile.current.noAds);
		Assert.Contains("no ads anymore", shop.voucherAlert.text);
	}
}
