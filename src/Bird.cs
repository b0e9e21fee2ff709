/*
 * Drives an enemy that waits until something on the player's layer comes close, then runs its
 * chosen attack. The only attack tilts the sprite and glides it down toward the bunny's ground
 * height while drifting left. Update detects only while the game is Playing, and the inSight flag
 * makes the attack fire a single time. Touching a Player-tagged collider plays the bunny's hit
 * sound and ends the game, unless the game is already over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ExtensionMethods;

public enum BirdAttack { Kamikaze }

public class Bird : MonoBehaviour {
	public BirdAttack attackWhenInSight;
	Bunny bunny;
	bool inSight;
	public float speed = 0.1f;

	// Use this for initialization
	void Start () {
		bunny = GameObject.FindGameObjectWithTag("Player").GetComponent<Bunny>();
	}
	
	IEnumerator Rotate(){
		Vector3 rot = transform.eulerAngles;
		// Tilts in 2-degree steps, one step per frame, up to 20 degrees and back; starting from z
		// 0 that is 10 frames up and 10 frames down.
		while(rot.z < 20){
			rot.z += 2;
			transform.eulerAngles = rot;
			yield return new WaitForEndOfFrame();
		}
		while(rot.z > 0){
			rot.z -= 2;
			transform.eulerAngles = rot;
			yield return new WaitForEndOfFrame();
		}
	}

	IEnumerator FlyDown(){
		Vector3 newPosition = transform.position;
		newPosition.y = Bunny.sharedBunny.groundPposition.y;
		newPosition.x -= 2f;
		
		float t = 0;
		float maxT = 0.5f;
		// Keeps moving until the sprite leaves the main camera's view. Each maxT seconds, the
		// target shifts another maxT*4 to the left and the next interval shrinks by 0.05, so
		// shifts of 2, then 1.8 units, and the dive speeds up leftwards.
		while(renderer.IsVisibleFrom(Camera.main)){
			Vector3 pos = Vector3.Lerp(transform.position, newPosition, speed * Time.deltaTime);
			transform.position = pos;
			
			t += Time.deltaTime;
			if(t > maxT){
				newPosition.x -= maxT * 4;
				maxT -= 0.05f;
				t = 0;
			}
			
			yield return new WaitForEndOfFrame();
		}
	}
	
	void Kamikaze(){
		StartCoroutine(Rotate());
		StartCoroutine(FlyDown());
	}
	
	void InSight(){
		switch(attackWhenInSight){
			case BirdAttack.Kamikaze:
				Kamikaze();
			break;
		}
	}
	
	void OnTriggerEnter2D(Collider2D collision){
		if(Manager.Instance.gameStatus == GameStatus.GameOver){
			return;
		}
		if(collision.gameObject.tag == "Player"){
			bunny.hitSound.ManagedPlay();
			Manager.Instance.gameStatus = GameStatus.GameOver;
		}		
	}
	
	// Update is called once per frame
	void Update () {
		if(Manager.Instance.gameStatus != GameStatus.Playing){ return; }
		
		// hmm. detect bunny
		Vector3 pos = transform.position;
		// Only colliders on layer 13 are hit; a radius-1 circle moved just 0.1 units makes this a
		// proximity check.
		int layerMask = 1 << 13;
		RaycastHit2D hit = Physics2D.CircleCast(pos, 1, new Vector2(0.1f,0.1f), 0.1f, layerMask);
		
		
		if(hit.transform != null && !inSight){
			inSight = true;
			InSight();
		}
	}
}
