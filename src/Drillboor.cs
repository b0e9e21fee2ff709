/*
 * Moves the object back and forth horizontally in local space around its starting position, while
 * jittering it vertically and toggling the shatter object. All of this runs in one endless
 * coroutine started on each enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum DrillboorDirection { Left, Right }

public class Drillboor : MonoBehaviour {
	public DrillboorDirection direction;
	public float speed;
	public float maxAway;
	public float shakeInterval;
	public float maxShake;
	public GameObject shatter;
	
	void OnEnable () {
		StartCoroutine(Drill());
	}
	
	IEnumerator Drill(){
		Vector3 origPos = transform.localPosition;
		// Always begins leftward, overriding any inspector value.
		direction = DrillboorDirection.Left;
		float shakeT = 0f;
		float moveT = 0f;
		bool shakeStep = true;
		while(true){
			Vector3 pos = transform.localPosition;
			
			switch(direction){
				case DrillboorDirection.Left:
					pos.x -= speed * Time.deltaTime;
				break;
				case DrillboorDirection.Right:
					pos.x += speed * Time.deltaTime;
				break;
			}
			
			// Every shakeInterval seconds it alternates between sitting maxShake below its start
			// height with shatter hidden, and sitting at its start height with shatter shown.
			if(shakeT >= shakeInterval){
				shakeT = 0f;
				if(shakeStep){
					pos.y = origPos.y - maxShake;
					shatter.SetActive(false);
				} else {
					shatter.SetActive(true);
					pos.y = origPos.y;
				}
				shakeStep = !shakeStep;
			}
			shakeT += Time.deltaTime;
			
			moveT += Time.deltaTime;
			
			transform.localPosition = pos;
			
			
			
			// Reverses once it is maxAway from the start. The 0.5 s minimum since the last turn
			// stops it flipping back on the very next frame while it is still past the limit.
			if(moveT > 0.5f && Mathf.Abs(origPos.x - pos.x) >= maxAway){
				if(direction == DrillboorDirection.Right){
					direction = DrillboorDirection.Left;
				} else if(direction == DrillboorDirection.Left){
					direction = DrillboorDirection.Right;
				}
				moveT = 0f;
			}
			
			yield return new WaitForEndOfFrame();
		}
	}
}
