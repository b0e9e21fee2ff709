/*
 * Turns a chimney collision into entering a house. When the "Player" touches this chimney with its
 * x strictly inside this renderer's horizontal bounds, a one-second timer starts. During that
 * second the bunny is pulled toward the chimney each physics step and rotated if it stops moving.
 * Then GoInHouse hides the main game root and additively loads the house scene for
 * goesToHouseNumber. hasSchoorsteenTimer stops a second timer from starting, and the bunny's
 * lastTouchedSchoorsteen blocks re-triggering from this chimney. Game over stops the process at
 * either stage.
 */
using UnityEngine;
using System.Collections;

public class Schoorsteen : MonoBehaviour {
  public Rect bunnyPos;
  public Rect stPos;

  public int goesToHouseNumber;
  public bool hasGift;
  public bool hasSchoorsteenTimer;

  public ScrollScript backdrop1;
  public ScrollScript backdrop2;
  public Game game;

  private Bunny bunny;
	
  void Start () {
    backdrop1 = GameObject.Find("BackDrop1").GetComponent<ScrollScript>();
    backdrop2 = GameObject.Find("BackDrop2").GetComponent<ScrollScript>();
  }
  
  void OnCollisionStay2D(Collision2D collision) {
    Collide(collision);
  }

	void OnCollisionEnter2D(Collision2D collision) {
    Collide(collision);
	}
	
	void GoInHouse() {
    if (Manager.Instance.gameStatus == GameStatus.GameOver) {
      // Stops the force and unstuck loops, which otherwise never end.
      StopAllCoroutines();
      return;
    }
    string houseScene = InHouse.IntToHouseName(goesToHouseNumber);
    
    Bunny bunny = Bunny.sharedBunny;
    bunny.lastTouchedSchoorsteen = this;
    bunny.justCameInHouse = true;
    bunny.betweenSchoorsteen = false;
    bunny.speedStatus = SpeedStatus.Nothing;
    // Restores normal time before the house scene loads.
    Time.timeScale = 1;
    
    SpotlightFocus schoorsteenInstructions = game.schoorsteenInstructions;
    schoorsteenInstructions.callback = null;
    schoorsteenInstructions.gameObject.SetActive(false);
    
    Manager.Instance.mainGameRoot.SetActive (false);
    Manager.Instance.currentHouseSceneName = houseScene;
    Application.LoadLevelAdditive(houseScene);
	}
	
  IEnumerator SchoorsteenForce() {
    float force = 20;
    while (true) {
      // Scaling by mass gives an acceleration of 20 toward the chimney whatever the bunny's mass.
      Vector3 forceV = (transform.position - bunny.transform.position).normalized * force * bunny.rigidbody2D.mass;
      bunny.rigidbody2D.AddForce(forceV);
      yield return new WaitForFixedUpdate();
    }
  }
  
  IEnumerator Unstuck() {
    while (true) {
      yield return new WaitForSeconds(0.2f);
      Vector3 pos = bunny.transform.position;
      yield return new WaitForSeconds(0.2f);
      Vector3 pos2 = bunny.transform.position;
      Vector3 diff = pos-pos2;
      float threshold = 0.1f;
      // Positions taken 0.2 s apart that differ by under 0.1 on both axes count as stuck, and the
      // bunny is turned 4 degrees clockwise.
      if (Mathf.Abs(diff.x) < threshold && Mathf.Abs(diff.y) < threshold) {
        Vector3 rot = bunny.transform.eulerAngles;
        rot.z -= 4;
        bunny.transform.eulerAngles = rot;
      }
      yield return new WaitForEndOfFrame();
    }
  }
  
  IEnumerator SchoorsteenTimer() {
    StartCoroutine(SchoorsteenForce());
    StartCoroutine(Unstuck());
    yield return new WaitForSeconds (1);
    GoInHouse ();
  }

  void Collide(Collision2D collision) {
    if (Manager.Instance.gameStatus == GameStatus.GameOver) {
      return;
    }
    if (collision.gameObject.tag == "Player") {
      bunny = collision.gameObject.GetComponent<Bunny> ();
      Bounds stBounds = this.gameObject.renderer.bounds;
      if (bunny.lastTouchedSchoorsteen != null && bunny.lastTouchedSchoorsteen == this) {
        return;
      }
      
      // Recomputed on every enter and stay event, so it tracks the bunny's centre as it slides
      // across the chimney top.
      bunny.betweenSchoorsteen = (bunny.transform.position.x < stBounds.max.x && bunny.transform.position.x > stBounds.min.x);
      
      if (bunny.betweenSchoorsteen && !hasSchoorsteenTimer) {
        hasSchoorsteenTimer = true;
        StartCoroutine(SchoorsteenTimer());
      }
    }
	}
}
