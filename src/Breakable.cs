/*
 * Something that can break, as the ruin plank does: once broken it carries nothing and falls away.
 */
using UnityEngine;

public class Breakable : MonoBehaviour {

	public void Break() {
		foreach (Collider2D col in GetComponentsInChildren<Collider2D>()) {
			col.enabled = false;
		}
		Rigidbody2D body = rigidbody2D;
		if (body == null) {
			body = gameObject.AddComponent<Rigidbody2D>();
		}
		body.isKinematic = false;
	}
}
