/*
 * A pickup that, when the Player-tagged object touches it before game over, adds one coin, plays
 * the coin sound and destroys itself.
 */
using UnityEngine;
using Holoville.HOTween;
using ExtensionMethods;

public class Coin : MonoBehaviour {
	void OnTriggerEnter2D(Collider2D collision) {
		if (Singleton<Manager>.Instance.gameStatus == GameStatus.GameOver) {
			return;
		}
		if (collision.gameObject.tag == "Player") {
			Singleton<Manager>.Instance.currentCoins++;
			GameObject.Find("Coin_Sound").GetComponent<AudioSource>().ManagedPlay();
			Destroy(gameObject);
		}
	}
}
