/*
 * Jitters the camera while shake is above zero, then snaps it back to where it was when enabled.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {

	public Transform camTransform;
	public float shake = 0;
	public float shakeAmount = 0.7f;
	public float decreaseFactor = 1.0f;

	Vector3 originalPos;

	void Awake () {

	    if (camTransform == null) {
	        camTransform = GetComponent(typeof(Transform)) as Transform;
	    }

	}

	void OnEnable() {
	    originalPos = camTransform.localPosition;
	}

	void Update () {
		
	    if (shake > 0) {

	        camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
	        // shake counts down in seconds scaled by decreaseFactor. For example, 0.5 with factor
	        // 1 lasts about half a second.
	        shake -= Time.deltaTime * decreaseFactor;

	    }else {

	        shake = 0f;
	        // This restores the position captured in OnEnable, so moving the camera while the
	        // component is enabled is overwritten.
	        camTransform.localPosition = originalPos;

	    }

	}
}
