/*
 * Makes a character wobble while its dialogue types out. It starts a rotation jitter on Talking,
 * stops it on Done and then removes itself.
 */
using UnityEngine;
using System.Collections;
using System;
using ExtensionMethods;

public class CharacterTalkShaker : MonoBehaviour {

	bool shaking = false;

	IEnumerator Shake() {

		shaking = true;

		Quaternion originalRot = gameObject.transform.rotation;
		Quaternion rot = gameObject.transform.rotation;
		
		while (shaking) {

			// Range(-1, 2) on ints gives -1, 0 or 1, so the z component jitters by -0.05, 0 or
			// +0.05.
			rot.z = originalRot.z + UnityEngine.Random.Range(-1, 2) * 0.05f;
			gameObject.transform.rotation = rot;
			yield return new WaitForSeconds(0.1f);
		}
		
		gameObject.transform.rotation = originalRot;
		
	}

	public void Swallow(ConversationalistStatus status) {

		if(status == ConversationalistStatus.Talking && !shaking) {
			
			StartCoroutine(Shake());
			
		}else if(status == ConversationalistStatus.Done ) {

			shaking = false;
			// The 0.5 s delay gives the loop time to finish its last 0.1 s wait and restore the
			// rotation.
			Destroy(this, 0.5f);

		}

	}
}
