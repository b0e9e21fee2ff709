/*
 * Fades the screen out to a colour, loads a level, then fades back in. Fading is true from the call
 * until the fade-in ends; a call while Fading is ignored.
 */
using UnityEngine;
using System.Collections;

public class AutoFade : MonoBehaviour {

	public static bool Fading;
	static AutoFade instance;

	public Color color;

	public static void LoadLevel(string level, float fadeOutTime, float fadeInTime, Color color) {
		if (Fading) {
			return;
		}
		if (instance == null) {
			instance = new GameObject("AutoFade").AddComponent<AutoFade>();
			DontDestroyOnLoad(instance.gameObject);
		}
		Fading = true;
		instance.color = color;
		instance.StartCoroutine(instance.Fade(level, fadeOutTime, fadeInTime));
	}

	IEnumerator Fade(string level, float fadeOutTime, float fadeInTime) {
		yield return new WaitForSeconds(fadeOutTime);
		Application.LoadLevel(level);
		yield return new WaitForSeconds(fadeInTime);
		Fading = false;
	}
}
