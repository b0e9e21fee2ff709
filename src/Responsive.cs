/*
 * Checks the screen size every frame and, when width or height differs from the last values seen,
 * calls the static delegate with the new and old sizes before storing the new ones.
 */
using UnityEngine;

public class Responsive : Singleton<Responsive> {
	public static ScreenSizeDidChange screenSizeDidChange;

	public delegate void ScreenSizeDidChange (int width, int height, int oldWidth, int oldHeight);

	private int oldScreenWidth;
	private int oldScreenHeight;

	protected Responsive () {}

	/// <summary>
	/// The body is empty; calling it through Instance just makes sure the singleton exists.
	/// </summary>
	public void Init() {}
	
	void Start () {
		oldScreenWidth = Screen.width;
		oldScreenHeight = Screen.height;
	}
		
	// Update is called once per frame
	void Update () {
		int screenWidth = Screen.width;
		int screenHeight = Screen.height;

		if (screenWidth != oldScreenWidth || screenHeight != oldScreenHeight) {
			if (screenSizeDidChange != null) {
				screenSizeDidChange(screenWidth, screenHeight, oldScreenWidth, oldScreenHeight);
			}
			
			oldScreenHeight = screenHeight;
			oldScreenWidth = screenWidth;
		}
	}
}
