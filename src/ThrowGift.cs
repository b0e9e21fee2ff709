/*
 * Flies a spawned gift in a straight line from its spawn point to a chimney at constant speed, and
 * scores one point once its 2D bounds touch the chimney's. Nothing happens until ThrowIn fixes the
 * start point and path length; Update then lerps by elapsed time. The gift destroys itself half a
 * second after scoring, or at once if the chimney is gone.
 */
using UnityEngine;

public class ThrowGift : MonoBehaviour {
  public Transform startMarker;
  public Transform endMarker;
  public float speed = 1.0F;
  public float smooth = 5f;
  public float force = 20f;
  public GameObject root;
  private float startTime;
  private Vector3 startPosition;
  private float journeyLength;
  private Schoorsteen schoorsteen;
  private bool ready;
  private bool hasGivenPoint;
  
  public void ThrowIn(Schoorsteen schoorsteen) {
    this.schoorsteen = schoorsteen;
    // startMarker is this transform itself, so only the captured startPosition stays fixed.
    startMarker = transform;
    endMarker = schoorsteen.transform;
    startTime = Time.time;
    startPosition = startMarker.position;
    journeyLength = Vector3.Distance(startMarker.position, endMarker.position);
    ready = true;
  }
  
  void Update() {
    if (ready) {
      if (endMarker == null) {
        Destroy(gameObject);
        return;
      }
      // Fraction is elapsed time times speed over path length, e.g. length 5 and speed 1 give 0.4
      // after 2 s. Lerp clamps past 1, so the gift then rests on the chimney.
      float distCovered = (Time.time - startTime) * speed;
      float fracJourney = distCovered / journeyLength;
      Vector3 pos = transform.position;
      Vector3 newPos = Vector3.Lerp (startPosition, endMarker.position, fracJourney);
      pos.x = newPos.x;
      pos.y = newPos.y;
      transform.position = pos;
      Bounds ourBounds = renderer.bounds;
      Bounds theirBounds = schoorsteen.renderer.bounds;
      // Zeroing z lets the gift at z -0.2 still count as touching the chimney.
      ourBounds.center = new Vector3(ourBounds.center.x, ourBounds.center.y, 0);
      theirBounds.center = new Vector3(theirBounds.center.x, theirBounds.center.y, 0);
      // hasGivenPoint keeps the score from rising again during the 0.5 s before destruction.
      if (!hasGivenPoint && ourBounds.Intersects(theirBounds)) {
        hasGivenPoint = true;
        Manager.Instance.score ++;
        Destroy(gameObject, 0.5f);
      }
    }
  }
}
