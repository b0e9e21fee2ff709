/*
 * Moves this camera toward target at a fixed speed, clamped to a rectangle, and eases its tk2d
 * ZoomFactor toward a value set by the target's rigidbody speed.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour {
	
	private tk2dCamera cam;
	
	public Transform target;
	public Vector2 maxPos;
	public Vector2 minPos;
	
	public float followSpeed = 1f;
	public float minZoomSpeed = 20f;
	public float maxZoomSpeed = 40f;
	public float maxZoomFactor = 0.6f;

	void Awake() {
		cam = GetComponent<tk2dCamera>();
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 current = transform.position;
		Vector3 targetPos = target.position;

		Vector3 next = Vector3.MoveTowards(current, targetPos, followSpeed * Time.deltaTime);
		
		if (next.x < minPos.x) {
			next.x = minPos.x;
		}
		if (next.y < minPos.y) {
			next.y = minPos.y;
		}
		// The max checks run after the min ones, so max wins if the bounds overlap.
		if (next.x > maxPos.x) {
			next.x = maxPos.x;
		}
		if (next.y > maxPos.y) {
			next.y = maxPos.y;
		}
		next.z = current.z;
		transform.position = next;
		
		if (target.rigidbody != null && cam != null) {
			float velocity = target.rigidbody.velocity.magnitude;
			// E.g. a speed of 30 with limits 20 and 40 gives progress 0.5 and zoom 0.8; ZoomFactor
			// changes by at most 0.2 per second.
			float zoomProgress = Mathf.Clamp01((velocity - minZoomSpeed) / (maxZoomSpeed - minZoomSpeed));
			float zoom = Mathf.Lerp(1, maxZoomFactor, zoomProgress);
			
			cam.ZoomFactor = Mathf.MoveTowards(cam.ZoomFactor, zoom, 0.2f * Time.deltaTime);
		}
	}
}
