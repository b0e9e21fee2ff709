/*
 * Scroll views with custom scrollbar styles. BeginScrollView draws the bars, opens a clipping
 * group and a content group offset by the scroll position, and returns the updated position for
 * the caller to keep. EndScrollView must follow to close both groups.
 */
using UnityEngine;

public static class GUIX {

	public static Vector2 BeginScrollView (Rect position, Vector2 scrollPosition, Rect contentRect, bool useHorizontal, bool useVertical, GUIStyle hStyle, GUIStyle vStyle) {
		// Get the Scroll area's visible size
		Vector2 barDims = new Vector2 (hStyle.CalcSize (GUIContent.none).y, vStyle.CalcSize (GUIContent.none).x);
		Rect reducedPos = position;
		
		if (useHorizontal) {
			reducedPos.height -= barDims.x;
		}
		if (useVertical) {
			reducedPos.width -= barDims.y;
		}
		
		// Draw the scrollbars
		if (useHorizontal) {
			Rect barPos = new Rect (position.x, position.y + reducedPos.height, reducedPos.width, barDims.x);
			// The thumb size is the visible extent and the range is 0 to the content size, so the
			// bar scrolls at most to the content size.
			scrollPosition.x = GUI.HorizontalScrollbar (barPos, scrollPosition.x, reducedPos.width, 0.0f, contentRect.width);
		}
		if (useVertical) {
			Rect barPos = new Rect (position.x + reducedPos.width, position.y, barDims.y, reducedPos.height);
			scrollPosition.y = GUI.VerticalScrollbar (barPos, scrollPosition.y, reducedPos.height, 0.0f, contentRect.height);
		}
		
		// Begin a scrolling area
		GUI.BeginGroup (reducedPos);
		// The content group is offset by the negative scroll so that the scrolled-to part falls
		// inside the clip.
		contentRect.x = -scrollPosition.x;
		contentRect.y = -scrollPosition.y;
		GUI.BeginGroup (contentRect);
		
		return scrollPosition;
	}

	public static Vector2 BeginScrollView (Rect position, Vector2 scrollPosition, Rect contentRect, bool useHorizontal, bool useVertical) {
		return GUIX.BeginScrollView (position, scrollPosition, contentRect, useHorizontal, useVertical, GUI.skin.horizontalScrollbar, GUI.skin.verticalScrollbar);
	}

	public static void EndScrollView () {
		GUI.EndGroup ();
		GUI.EndGroup ();
	}

}
