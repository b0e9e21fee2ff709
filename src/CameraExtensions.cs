/*
 * Returns the world-space box an orthographic camera sees.
 */
using UnityEngine;
public static class CameraExtensions {

	public static Bounds OrthographicBounds (this Camera camera) {
		
		float screenAspect = (float)Screen.width / Screen.height;
		float cameraHeight = camera.orthographicSize * 2;
		// The box is centred on the camera. Size 5 at 16:9 gives 17.78 by 10, with zero depth.
		Bounds bounds = new Bounds(
			camera.transform.position,
			new Vector3(cameraHeight * screenAspect, cameraHeight, 0));
		return bounds;
		
	}
}
