/*
 * At the end of each frame, rescales the tk2d sprite whenever the camera's screen extents change,
 * so that its untrimmed size fills them on the chosen axes.
 */
using System.Collections;
using UnityEngine;

public class Stretch2DSprite : MonoBehaviour {

	public tk2dCamera tk2dCamera;
	
	public bool scaleX = true;
	public bool scaleY = true;

	private IEnumerator Check() {
		Rect oldSE = new Rect();
		while (true) {
			Rect se = tk2dCamera.ScreenExtents;
			if (oldSE != se) {
				tk2dSprite sprite = GetComponent<tk2dSprite>();

				// E.g. extents 20 wide and an untrimmed width of 4 give scale.x 5; z is forced to
				// 1.
				sprite.scale = new Vector3(scaleX ? se.width / sprite.CurrentSprite.GetUntrimmedBounds().size.x : sprite.scale.x, 
				                           scaleY ? se.height / sprite.CurrentSprite.GetUntrimmedBounds().size.y : sprite.scale.y,
				                           1);
			
				oldSE = se;
			}
			
			yield return new WaitForEndOfFrame();
		}
	}
	
	void Start () {
		if (tk2dCamera == null) {
			tk2dCamera = tk2dCamera.Instance;
		}
		
		StartCoroutine(Check());
	}
}
