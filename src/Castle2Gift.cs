/*
 * Sets scene.collidedWithGift the first time an object tagged "Player" collides with this one;
 * nothing here clears it.
 */
using UnityEngine;

public class Castle2Gift : MonoBehaviour {
	public CastleScene2 scene;

	void OnCollisionEnter2D(Collision2D collision) {
    if (!scene.collidedWithGift && collision.gameObject.tag == "Player") {
      scene.collidedWithGift = true;
    }
	}
}
