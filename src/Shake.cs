/*
 * Jitters the object left and right of where it stood when shaking began, switching every interval
 * seconds until shaking is cleared, then puts it back.
 */
using UnityEngine;
using System.Collections;

public class Shake : MonoBehaviour {
	public bool shaking;
	
	public float shakeWidth = 0.01f;
	public float interval = 0.05f;

	public void StartShake () {
		StartCoroutine(ShakeNow());
	}
	
	IEnumerator ShakeNow () {
		shaking = true;
		
		Vector3 origPos = transform.position;
		
		Vector3 pos = transform.position;
		
		// The flag is checked only after a full left and right cycle.
		while (shaking) {
			pos.x = origPos.x - shakeWidth;
			
			transform.position = pos;
			
			yield return new WaitForSeconds(interval);
			
			pos.x = origPos.x + shakeWidth;
			
			transform.position = pos;

			yield return new WaitForSeconds(interval);
		}

		transform.position = origPos;
	}
}
