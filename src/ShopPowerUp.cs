/*
 * A power-up button in the shop: a click opens the shop's power-up alert to buy one more.
 */
using UnityEngine;

public class ShopPowerUp : MonoBehaviour {

	public int price;
	public string internalName;
	public Shop shop;

	void Click() {
		Manager.Instance.powerUpCurrentItem = this;
		shop.buyPowerUpAlert.text = "Do you want to buy a " + name + " for " + price + " coins?";
		shop.buyPowerUpAlert.Show();
	}
}
