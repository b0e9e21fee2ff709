/*
 * Each frame, keeps the child icon upright and smoothly turns this arrow toward followingObject;
 * with no target it keeps its last rotation.
 */
using UnityEngine;

public class RadarArrow : MonoBehaviour {
	public float rotOffset;
	public float speed;
	public GameObject followingObject;
	public GameObject icon;

	void Update ()
	{
		ResetIconState ();
		
		if (followingObject != null) {
			LookAt2D (followingObject.transform.position);
		}
	}
	
	void ResetIconState() {
		icon.transform.eulerAngles = new Vector3(0, 0, 0);
	}
	
	void LookAt2D(Vector3 target) {
		Vector3 dir = transform.position - target;
		dir.Normalize();
		// dir points from the target to the arrow, and rotOffset aligns the sprite. The Slerp
		// factor deltaTime*speed makes a higher speed turn faster.
		float angle = Mathf.Atan2(dir.y, dir.x) * 180 / Mathf.PI;
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 0, angle - rotOffset), Time.deltaTime * speed);
	}
}
