// The Menu scene's shop: its bunny, alerts, voucher dialog, outfits, power-ups and store buttons.
using UnityEngine;

public static partial class Scenes {

	static Shop MenuShop(GameObject cam) {
		GameObject shop = Make("ShopPanel", cam, 0, 0, 9.6f, 6.4f, typeof(tk2dSprite), typeof(Shop));
		Button("Close", shop, 4, 2.8f, shop, "Hide");
		return shop.Get<Shop>();
	}
}
