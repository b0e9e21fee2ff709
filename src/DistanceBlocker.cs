/*
 * Moves this object onto the character's position every frame.
 */
using UnityEngine;

public class DistanceBlocker : MonoBehaviour {
	public Bunny bunny;

	void Update () {
		transform.position = bunny.transform.position;
	}
}
