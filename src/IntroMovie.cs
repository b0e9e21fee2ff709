/*
 * Starts the castle scene. Escape abandons it and goes to the menu.
 */
using UnityEngine;

public class IntroMovie : MonoBehaviour {

	public CastleScene scene;

	void Start () {
		scene.PlayMovie();
	}

	void Back() {
		
		// The callback is cleared before Hide, so the scene never receives Closed.
		Singleton<Conversationalist>.Instance.callback = null;
		Singleton<Conversationalist>.Instance.Hide();
		Manager.LoadLevel("Menu");
		
	}

	void Update() {
		
		if (Input.GetKeyDown(KeyCode.Escape)) {
			
			Back();
			
			return;
		}
		
	}
}
