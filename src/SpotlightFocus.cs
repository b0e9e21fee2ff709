/*
 * Highlights one element by moving it to highestZ and this overlay to highestZ plus 0.01, and
 * fades the overlay and its sprite or text children in or out with HOTween. A click, when allowed,
 * fades out and runs the callback; when the fade-out completes, the element's depth is restored
 * and the overlay is deactivated.
 */
using UnityEngine;
using Holoville.HOTween;

public class SpotlightFocus : MonoBehaviour {

	public bool allowClose = true;
	public GameObject focussedElement;
	public float highestZ;
	
	public System.Action callback;
	
	private tk2dSprite darkOverlay;
	private float originalZ;
	
	void OnEnable () {
		Vector3 pos = focussedElement.transform.position;
		
		// Saved so Deactivate can restore the element's depth.
		originalZ = pos.z;
		
		pos.z = highestZ;
		
		focussedElement.transform.position = pos;
		
		darkOverlay = GetComponent<tk2dSprite>();
		
		pos = transform.position;
		pos.z = highestZ + 0.01f;
		transform.position = pos;
	}

	void Deactivate() {
		Vector3 pos = focussedElement.transform.position;

		pos.z = originalZ;

		focussedElement.transform.position = pos;

		gameObject.SetActive(false);
	}
	
	const float fadeInTime = 1f;
	
	public void Fade (bool fadeIn) {
		// Activating first runs OnEnable when the object was inactive, which assigns darkOverlay
		// before it is used below.
		gameObject.SetActive(true);

		Color transColor = new Color(1, 1, 1, 0);
		if (fadeIn) {
			Color solidColor = new Color(1, 1, 1, 1);
			darkOverlay.color = transColor;
			
			HOTween.To(darkOverlay, fadeInTime, new TweenParms().Prop("color", solidColor));

			// Only direct children are faded; each starts as transparent white and reaches opaque
			// within fadeInTime.
			foreach (Transform child in darkOverlay.transform) {
				tk2dSprite childSprite = child.gameObject.GetComponent<tk2dSprite>();
				if (childSprite == null) {
					tk2dTextMesh textMesh = child.gameObject.GetComponent<tk2dTextMesh>();
					
					if (textMesh != null) {
						textMesh.color = transColor;
							
						HOTween.To(textMesh, fadeInTime, new TweenParms().Prop("color", solidColor));
					}
				} else {
					childSprite.color = transColor;
					
					HOTween.To(childSprite, fadeInTime, new TweenParms().Prop("color", solidColor));
				}
			}
		} else {
			// Only the overlay's tween triggers Deactivate, after one second.
			HOTween.To(darkOverlay, fadeInTime, new TweenParms().Prop("color", transColor).OnComplete(Deactivate));

			foreach (Transform child in darkOverlay.transform) {
				tk2dSprite childSprite = child.gameObject.GetComponent<tk2dSprite>();
				if (childSprite == null) {
					tk2dTextMesh textMesh = child.gameObject.GetComponent<tk2dTextMesh>();
				
					if (textMesh != null) {
						HOTween.To(textMesh, fadeInTime, new TweenParms().Prop("color", transColor));
					}
				} else {
					HOTween.To(child.gameObject.GetComponent<tk2dSprite>(), fadeInTime, new TweenParms().Prop("color", transColor));
				}
			}		
		}
	}
	
	void Update () {
		if (allowClose && Input.GetMouseButtonDown(0)) {
			Fade (false);

			// The callback runs at once, not after the fade-out ends.
			if (callback != null) {
				callback();
			}
		}
	}
}
