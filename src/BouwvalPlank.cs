/*
 * Breaks the linked Breakable one second after a Player-tagged object collides with it; each such
 * collision starts another delayed break.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BouwvalPlank : MonoBehaviour {
	public Breakable breakable;
	
	IEnumerator Break(){
		yield return new WaitForSeconds(1);
		breakable.Break();
	}
	
	void OnCollisionEnter2D(Collision2D collision){
		if(collision.transform != null){
			if(collision.transform.tag == "Player"){
				StartCoroutine(Break());
			}
		}
	}
}
