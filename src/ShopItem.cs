/*
 * An outfit button in the shop. A click on an outfit not bought yet opens the shop's buy alert;
 * on one already bought it takes the outfit off or puts it on again.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour {

	public int price;
	public int spriteID;
	public Shop shop;
	public GameObject putOnMark;

	void Start() {
		RefreshPutOn();
	}

	public int SpriteID() {
		return spriteID;
	}

	public void RefreshPutOn() {
		Clothe c = SaveFile.current.BoughtSpriteID(spriteID);
		putOnMark.SetActive(c != null && c.wearing);
	}

	void Click() {
		Clothe c = SaveFile.current.BoughtSpriteID(spriteID);
		if (c != null) {
			c.wearing = !c.wearing;
			RefreshPutOn();
			shop.bunny.PutOnClothes();
			return;
		}
		Manager.Instance.shopCurrentItem = this;
		shop.buyAlert.text = "Do you want to buy " + name + " for " + price + " coins?";
		shop.buyAlert.Show();
	}
}
