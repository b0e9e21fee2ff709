/*
 * Loads the save on Awake and writes it back on every pause, resume and quit.
 */
using UnityEngine;

public class SaveKeeper : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		SaveLoad.Load();
	}
	
	void OnApplicationPause(bool pause) {
		SaveLoad.Save();
	}
	
	void OnApplicationQuit() {
		SaveLoad.Save();
	}
}
