/*
 * Drives a one-time popup: a new text is re-wrapped into bodyTM on the next Update, ShouldShow
 * gates the popup with a saved flag, and Show and Hide tween the window's scale in and out.
 */
using UnityEngine;
using Holoville.HOTween;

public class Alert : MonoBehaviour {
 	public string text;
 	public int lineLength;
 	public TextMesh bodyTM;
 	public GameObject window;

	public string oldText;

	void Update () {
		if (oldText != text) {
			bodyTM.text = Manager.ResolveTextSize(text, lineLength);
			oldText = text;
		}
	}

	/// <summary>
	/// Returns true only on the first call for each object name, because asking also sets the flag,
	/// so later calls return false.
	/// </summary>
	public bool ShouldShow () {
		string prefName = "Shown_" + gameObject.name;
		bool ret = PlayerPrefs.GetInt( prefName ) == 1;

		if (!ret) {
			PlayerPrefs.SetInt(prefName, 1);
		}
		
		return !ret;
	}
	
	public void Show () {
		gameObject.SetActive(true);
		
		TweenParms parms = new TweenParms()
			.Prop("localScale", new Vector3(1, 1, 1))
			.Ease(EaseType.EaseInOutSine)
			.Delay(0.5f);

		HOTween.To(window.transform, 0.5f, parms);
	}
	private void HideComplete () {
		gameObject.SetActive(false);
	}
	
	public void Hide () {
		TweenParms parms = new TweenParms()
			.Prop("localScale", new Vector3(0, 1, 1))
			.Ease(EaseType.EaseInOutSine)
			.OnComplete(HideComplete);
		
		HOTween.To(window.transform, 0.5f, parms);
	}
}
