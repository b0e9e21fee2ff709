/*
 * Polls the tk2d camera's screen extents at the end of each frame and, when they change, sets a
 * tiled or sliced sprite's dimensions to the extents' maximum x and y scaled by 100.
 */
using System.Collections;
using UnityEngine;

public class Stretch2DTiledSprite : MonoBehaviour {	
	
	public bool stretchWidth;
	public bool stretchHeight;
	
	public Vector2 margin;

	void Resize (tk2dSlicedSprite sprite) {
		Vector2 dimensions = sprite.dimensions;
			
		if (stretchWidth) {
			// E.g. an xMax of 4.8 gives a width of 480.
			dimensions.x = tk2dCamera.Instance.ScreenExtents.xMax * 100;
		}
			
		if (stretchHeight) {
			dimensions.y = tk2dCamera.Instance.ScreenExtents.yMax * 100;
			// Only the sliced version subtracts the margin, and only from the height.
			dimensions.y -= margin.y;
		}
			
		sprite.dimensions = dimensions;
	}

	void Resize (tk2dTiledSprite sprite) {
		Vector2 dimensions = sprite.dimensions;

		if (stretchWidth) {
			dimensions.x = tk2dCamera.Instance.ScreenExtents.xMax * 100;
		}

		if (stretchHeight) {
			dimensions.y = tk2dCamera.Instance.ScreenExtents.yMax * 100;
		}

		sprite.dimensions = dimensions;
	}

	private IEnumerator Check() {
		Rect oldSE = new Rect();
		tk2dTiledSprite tiledSprite = GetComponent<tk2dTiledSprite>();
		tk2dSlicedSprite slicedSprite = GetComponent<tk2dSlicedSprite>();

		while (true) {
			Rect se = tk2dCamera.Instance.ScreenExtents;

			if (oldSE != se) {
				// A tiled sprite takes precedence when both components exist; with neither,
				// nothing changes.
				if (tiledSprite != null) {
					Resize(tiledSprite);
				} else if (slicedSprite != null) {
					Resize(slicedSprite);
				}
			
				oldSE = se;
			}

			yield return new WaitForEndOfFrame();
		}
	}
	
	void Start () {
		StartCoroutine(Check());
	}
}
