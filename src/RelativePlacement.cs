/*
 * Scales the object's local x and y to fractions of the screen width or height in pixels, chosen
 * per axis, and recomputes only when percentSize changes.
 */
using UnityEngine;

public enum PercentUse { ScreenWidth, ScreenHeight }

public class RelativePlacement : MonoBehaviour {

	public Vector2 percentSize;

	public PercentUse useForWidth;
	public PercentUse useForHeight;
	
	private Vector2 lastSize;

	void Start () {
		
	}

	float GetLever (PercentUse use) {
		float size = 0;
		
		if (use == PercentUse.ScreenWidth) {
			size = Screen.width;
		} else if (use == PercentUse.ScreenHeight) {
			size = Screen.height;
		}

		return size;
	}
	void UpdateSize () {
		Vector3 scale = transform.localScale;
				
		float lever = GetLever(useForWidth);

		// E.g. percentSize.x 0.002 on a 1000-pixel-wide screen gives scale.x 2.
		scale.x = percentSize.x * lever;
		
		lever = GetLever(useForHeight);
		
		scale.y = percentSize.y * lever;
		transform.localScale = scale;
	}
	
	// Update is called once per frame
	void Update () {
		if (lastSize != percentSize) {
			UpdateSize();
			lastSize = percentSize;
		}
	}
}
