/*
 * Turns a style's sizes given in dp (density-independent pixels) into pixels of this screen.
 */
using UnityEngine;

public static class DisplayMetricsUtil {

	public static GUIStyle DpToPixel(GUIStyle style) {
		float factor = Screen.dpi / 160;
		style.fontSize = Mathf.RoundToInt(style.fontSize * factor);
		style.fixedWidth *= factor;
		style.fixedHeight *= factor;
		return style;
	}
}
