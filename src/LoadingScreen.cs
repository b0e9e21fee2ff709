/*
 * Follows the main camera in x and y every frame while keeping its own z, and starts the spinner's
 * rotation coroutine each time it is enabled.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour {

	public GameObject spinner;
	public float speed;

	void OnEnable () {
		UpdatePos();
		
		Quaternion quat = spinner.transform.rotation;
		quat.z = 0f;
		spinner.transform.rotation = quat;

		StartCoroutine(Manager.Rotate(spinner, speed));
	}

	void UpdatePos () {
		transform.position = new Vector3(Camera.main.transform.position.x, 
		                                 Camera.main.transform.position.y, 
		                                 transform.position.z);
	}

	// Update is called once per frame
	void Update () {
		UpdatePos ();
	}
}
