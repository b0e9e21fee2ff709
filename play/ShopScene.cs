// The Menu scene's shop: its bunny, alerts, voucher dialog, outfits, power-ups and store buttons.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {

	static Shop MenuShop(GameObject cam) {
		// The full-screen panel sits under the camera. Its Close button sends Hide to the panel
		// itself.
		GameObject shop = Make("ShopPanel", cam, 0, 0, 9.6f, 6.4f, typeof(tk2dSprite), typeof(Shop));
		Shop s = shop.Get<Shop>();
		Button("Close", shop, 4, 2.8f, shop, "Hide");
		Button("Redeem", shop, -1, -2.6f, shop, "RedeemClick");
		Button("Restore", shop, 1, -2.6f, shop, "RestoreClick");
		s.katsjing = Sound("katsjing", shop);

		// The shop bunny has no rigidbody or collider; it is a sprite and a holder in menu mode.
		Bunny bunny = Make("ShopBunny", shop, -3, 0, 1.5f, 1.5f, typeof(tk2dSprite), typeof(Bunny)).Get<Bunny>();
		bunny.mode = BunnyMode.InMenu;
		bunny.holder = Make("Clothes", bunny.gameObject, 0, 0, 1.5f, 1.5f, typeof(tk2dSprite));
		bunny.holder.SetActive(false);
		s.bunny = bunny;

		// The outfits cost 20, 40 and 60 and carry sprite IDs 5, 6 and 7.
		Outfit(s, "Hat", -1, 1.5f, 20, 5);
		Outfit(s, "Scarf", 0.5f, 1.5f, 40, 6);
		Outfit(s, "Boots", 2, 1.5f, 60, 7);
		// The internal names "Magnet" and "Radar" are the same names the Game scene gives its
		// power-up prefabs. They cost 15 and 25.
		foreach (var (name, x, price) in new[] { ("Magnet", -1f, 15), ("Radar", 0.5f, 25) }) {
			ShopPowerUp p = Button(name, shop, x, 0, null, "Click").AddComponent<ShopPowerUp>();
			p.internalName = name;
			p.price = price;
			p.shop = s;
		}
		// Each real-money button's price is shown in a UnityEngine.UI Text rather than a TextMesh.
		foreach (var (name, id, x) in new[] { ("BuyCoins", "coins_50", 2f), ("BuyNoAds", "no_ads", 3.5f) }) {
			RealMoneyItem r = Button(name, shop, x, -1.2f, null, "Buy").AddComponent<RealMoneyItem>();
			r.itemID = id;
			r.priceTM = Text<Text>(name + "Price", r.gameObject, 0, -0.5f);
		}

		s.buyAlert = ShopAlert("BuyAlert", shop, "BuyClose");
		// The Buy and BuyPowerUp buttons live inside their alert windows but send their messages
		// to the shop.
		Button("Buy", s.buyAlert.window, 0, -1, shop, "Buy");
		s.buyPowerUpAlert = ShopAlert("PowerUpAlert", shop, "PowerUpClose");
		Button("BuyPowerUp", s.buyPowerUpAlert.window, 0, -1, shop, "BuyPowerUp");
		s.voucherAlert = ShopAlert("VoucherAlert", shop, "VoucherClose");

		// At y -8 the dialog starts below the view, and it is also inactive.
		InputDialog d = Make("VoucherDialog", shop, 0, -8, 6, 3, typeof(tk2dSprite), typeof(InputDialog)).Get<InputDialog>();
		d.labelPositioner = Make("VoucherLabel", d.gameObject, 0, 0.8f, 5, 0.5f);
		d.textFieldPositioner = Make("VoucherField", d.gameObject, 0, 0, 4, 0.5f);
		d.okButton = Button("OK", d.gameObject, 1, -1, d.gameObject, "OKClick");
		d.cancelButton = Button("Cancel", d.gameObject, -1, -1, d.gameObject, "CancelClick");
		d.camera = cam.Get<Camera>();
		d.fontPercentage = 0.1f;
		d.gameObject.SetActive(false);
		s.voucherInput = d;
		// The panel is hidden last, after every child and the dialog have been wired.
		shop.SetActive(false);
		return s;
	}

	static void Outfit(Shop shop, string name, float x, float y, int price, int spriteID) {
		ShopItem item = Button(name, shop.gameObject, x, y, null, "Click").AddComponent<ShopItem>();
		item.price = price;
		item.spriteID = spriteID;
		item.shop = shop;
		// putOnMark sits at the button's upper right, (0.4, 0.2).
		item.putOnMark = Make(name + "On", item.gameObject, 0.4f, 0.2f, 0.3f, 0.3f, typeof(tk2dSprite));
	}

	/// <summary>A hidden alert: a window (scale 0 wide) with its body text and a close button.</summary>
	static Alert ShopAlert(string name, GameObject shop, string close) {
		Alert a = Make(name, shop, 0, 0, 0, 0, typeof(Alert)).Get<Alert>();
		a.window = Make(name + "Window", a.gameObject, 0, 0, 6, 3, typeof(tk2dSprite));
		// An x-scale of 0 hides the window while its height stays at 1.
		a.window.transform.localScale = new Vector3(0, 1, 1);
		a.bodyTM = Text<TextMesh>(name + "Text", a.window, 0, 0.5f);
		a.lineLength = 30;
		// The close button sits at the top right of the 6 by 3 window and sends Hide to the alert.
		Button(close, a.window, 2.8f, 1.3f, a.gameObject, "Hide");
		a.gameObject.SetActive(false);
		return a;
	}
}
