/*
 * Pops a text label: each AnimateText call grows it to 1.2 scale while fading its alpha to zero
 * over one second, and then Done hides the object.
 */
using UnityEngine;
using Holoville.HOTween;

public class BoomScore : MonoBehaviour {
	private tk2dTextMesh tm;
	private Tweener t1;
	private Tweener t2;

	void Awake () {
		tm = GetComponent<tk2dTextMesh>();
	}

	public void AnimateText (string text) {
		
		// Both earlier tweens are killed before restarting, so an overlapping call never leaves
		// two tweens driving scale and colour.
		if (t1 != null) {
			t1.Kill();
			t1 = null;
		}
		
		if (t2 != null) {
			t2.Kill();
			t2 = null;
		}
		
		gameObject.SetActive(true);
		transform.localScale = Vector3.one;
		tm.text = text;
		tm.color = new Color(1, 1, 1, 1);
		
		TweenParms parms = new TweenParms()
			.Prop("localScale", new Vector3(1.2f, 1.2f, 1))
			.Ease(EaseType.EaseInOutSine);
		
		t1 = HOTween.To(transform, 1, parms);
	
		parms = new TweenParms()
			.Prop("color", new Color(1, 1, 1, 0))
			.Ease(EaseType.EaseInOutSine)
			.OnComplete(Done);
		
		t2 = HOTween.To(tm, 1, parms);
	}

	void Done () {
		t1 = null;
		t2 = null;
		gameObject.SetActive(false);
	}
}
