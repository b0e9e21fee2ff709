/*
 * Each frame drains fuel while the bunny flies during play, resizes the fill sprite to match, and
 * ends the game when fuel reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FuelBar : MonoBehaviour {
	public tk2dSlicedSprite fillThing;
	public tk2dSlicedSprite container;	
	public float interval;
	public float decrease;
	public Bunny bunny;
	Manager manager;
		
	void OnEnable () {
		manager = Manager.Instance;
		StartCoroutine(FillCheck());
	}
	
	IEnumerator FillCheck(){
		while(true){
			// Usable height is the container height less 2, and currentFuel scales it, so 1 fills
			// the container; the fill is never shorter than 2.
			float realDim = container.dimensions.y - 2;
			
			Vector3 pos = fillThing.transform.position;
			pos.y = container.renderer.bounds.min.y + 0.02f;
			fillThing.transform.position = pos;
			
			if(manager.gameStatus == GameStatus.Playing){
				if(bunny.flying && bunny.targetThrust > 0f){
					// Drain scales with thrust relative to target thrust: half thrust drains half
					// of decrease*interval per second, and the same amount leaves
					// fuelYouCouldHave.
					float realDec = decrease * (bunny.thrust / bunny.targetThrust);
					realDec = realDec * interval * Time.deltaTime;
					manager.currentFuel -= realDec;
					manager.fuelYouCouldHave -= realDec;
				}
			}
			
			Vector2 dim = fillThing.dimensions;
			dim.y = Mathf.Max(2, manager.currentFuel * realDim);
			
			fillThing.dimensions = dim;
			if(manager.currentFuel <= 0f){
				manager.gameStatus = GameStatus.GameOver;
			}
			
			yield return new WaitForEndOfFrame();
		}
	}
}
