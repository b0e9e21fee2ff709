/*
 * Scales the object so it spans the screen width or height in world units, and redoes this when
 * the pixel size changes.
 */
using UnityEngine;

public class PowerStretch : MonoBehaviour {

	public bool stretchOverScreenWidth;
	public bool stretchOverScreenHeight;
	public bool keepUpdated = true;

	void Start () {
		Refresh();
	}

	int lastScreenWidth;
	int lastScreenHeight;

	void Update() {
		if (keepUpdated) {
			if (lastScreenWidth != Screen.width || lastScreenHeight != Screen.height) {
				Refresh();
			}
		}
	}

	public void Refresh () {
	
		float screenHeight = tk2dCamera.Instance.ScreenExtents.height;
		// Example: extents 10 high on a 1920x1080 screen give 17.78 wide.
		float screenWidth = screenHeight * Screen.width / Screen.height;
		
		float baseX = 1;
		float baseY = 1;
		
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		if (sr != null) {
			// The scale is reset so that sprite bounds are in unscaled units, making scale =
			// screen size / sprite size. Without a SpriteRenderer the bases stay 1.
			transform.localScale = new Vector3(1, 1, 1);
			
			baseX = sr.sprite.bounds.size.x;
			baseY = sr.sprite.bounds.size.y;
		}
		
		var v = transform.localScale;
		if (stretchOverScreenWidth) {
			v.x = screenWidth / baseX;
		}
		if (stretchOverScreenHeight) {
			v.y = screenHeight / baseY;
		}
		
		transform.localScale = v;

		lastScreenWidth = Screen.width;
		lastScreenHeight = Screen.height;
		
	}


}
