/*
 * Makes the sleigh trail the bunny and drop gifts into chimneys it passes. Every frame CheckForce
 * pulls it toward the bunny's rotationTracker when it is farther than maxDist, and turns it to
 * face the bunny. While enabled, KadoCheck box-casts around it every 0.25 s during play. For each
 * hit chimney without a gift, it spawns a ThrowGift aimed at that chimney and marks the chimney,
 * so each chimney gets at most one gift.
 */
using UnityEngine;
using System.Collections;

public class Sleigh : MonoBehaviour {
  
  public Bunny bunny;
  public float force;
  public float maxDist;
  public float dist;
  public float speed;
  public GameObject throwGiftPrototype;
  private Manager manager;
	// Use this for initialization
	void Start () {
    manager = Manager.Instance;
	}
  
  void OnEnable() {
    manager = Manager.Instance;
    // OnEnable runs before Start, so the manager is fetched here too before KadoCheck uses it.
    StartCoroutine(KadoCheck());
  }
  
  public void ResetPos() {
    Vector3 pos = bunny.transform.position;
    transform.position = new Vector3(pos.x-1.5f, pos.y, transform.position.z);
  }
  
  IEnumerator KinematicCheck(){
    while (true) {
      rigidbody2D.isKinematic = (manager.gameStatus == GameStatus.Playing);
      yield return new WaitForEndOfFrame();
    }
  }
  
  IEnumerator KadoCheck(){
    int len =  5;
    Vector2 size = new Vector2 (4, 3);
    Vector2 dir = new Vector2 (0.01f, 0.01f); // any direction... normalized or not
    // With zero cast distance, the 4x3 box only reports colliders overlapping it at the origin, so
    // dir has no effect.
    float dist = 0; //The max distance the box can travel
    int mask = 1 << 8;
    RaycastHit2D[] results = new RaycastHit2D[len]; //just allocate this once then reuse... saves garbage and the performance alloc cost

    while (true) {
      if (manager.gameStatus == GameStatus.Playing) {
        Vector2 origin = new Vector2 (transform.position.x, transform.position.y);
        int amountOfHits = Physics2D.BoxCastNonAlloc (origin, size, 0f, dir, results, dist, mask); //returns int for # hits
        for (int i = 0; i < amountOfHits; i++) {
          RaycastHit2D hit = results [i];
          if (hit.collider != null) {
            Schoorsteen schoorsteen = hit.collider.GetComponent<Schoorsteen> ();
            if (!schoorsteen.hasGift) {
              GameObject gift = Instantiate (throwGiftPrototype) as GameObject;
              Vector3 pos = transform.position;
              // z -0.2 places the gift in front of the sleigh.
              pos.z = -0.2f;
              ThrowGift giftScript = gift.GetComponent<ThrowGift> ();
              gift.transform.position = pos;
              gift.SetActive (true);
              giftScript.ThrowIn (schoorsteen);
              schoorsteen.hasGift = true;
            }
          }
        }
      }
      yield return new WaitForSeconds(0.25f);
    }
  }
	
	void Update () {
    CheckForce();
  }
  
  void LookAt2D(Vector3 target) {
    Vector3 dir = transform.position - target;
    dir.Normalize();
    float angle = Mathf.Atan2(dir.y, dir.x) * 180 / Mathf.PI;
    // dir points from the bunny to the sleigh, so subtracting 180 turns the sleigh to face the
    // bunny.
    transform.rotation = Quaternion.Euler(0, 0, angle - 180);
  }
	
	void CheckForce () {
    dist = Vector3.Distance(bunny.transform.position, transform.position);
    if (dist > maxDist) {
      // Lerp with t = speed closes that fraction of the gap each frame, e.g. speed 0.1 moves 10%
      // closer. Only x and y are applied, so z is kept.
      Vector3 newPos = Vector3.Lerp(transform.position, bunny.rotationTracker.transform.position, speed);
      Vector3 pos = transform.position;
      pos.x = newPos.x;
      pos.y = newPos.y;
      transform.position = pos;
    }
    LookAt2D(bunny.transform.position);
  }
}
