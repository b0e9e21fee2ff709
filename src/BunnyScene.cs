/*
 * Plays a scripted bunny cutscene as a coroutine. The bunny is placed just off the right edge,
 * tweened to the horizontal centre, hops while a dialogue line is open, and is then tweened off
 * the left edge. After that this object is deactivated and CastleScene2 takes over. Each tween's
 * end is signalled through the shared defaultComplete flag, which DefaultComplete sets and the
 * coroutine polls every 0.1 s, so the flag must be set back to false before each tween. PlayMovie
 * activates the object first so the coroutine can run.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class BunnyScene : MonoBehaviour, IMovieScene {

  public Bunny bunny;
  public CastleScene2 scene;
  
  private bool defaultComplete;
  
  IEnumerator Movie() {
    Vector3 pos = bunny.transform.position;
    // Adds one full sprite width past the right edge so the bunny starts wholly off screen.
    pos.x = tk2dCamera.Instance.ScreenExtents.xMax + (bunny.renderer.bounds.max.x-bunny.renderer.bounds.min.x);
    bunny.transform.position = pos;
    bunny.direction = BunnyDirection.Left;
    yield return new WaitForSeconds(1);
    pos = bunny.transform.position;
    pos.x = tk2dCamera.Instance.ScreenExtents.center.x;
    defaultComplete = false;
    // With Delay(1) and a 3-second duration, the bunny reaches the centre about 4 s after this
    // tween is created.
    TweenParms parms = new TweenParms().Prop("position", pos).Ease(EaseType.EaseInOutSine).OnComplete(DefaultComplete).Delay(1);
    HOTween.To(bunny.transform, 3, parms); 
    while (!defaultComplete) {
      yield return new WaitForSeconds(0.1f);
    }
    pos = bunny.transform.position;
    // The exit target, one sprite width past the left edge, is computed now but only used once the
    // conversation closes.
    pos.x = tk2dCamera.Instance.ScreenExtents.min.x - (bunny.renderer.bounds.max.x-bunny.renderer.bounds.min.x);
    bool convComplete = false;
    Conversationalist.Instance.Talk("Bunny: What a beautiful winter we have this year!", delegate(ConversationalistStatus status) {
      if (status == ConversationalistStatus.Closed) {
        convComplete = true;
      }
    });
    // The hop cycle runs in full (5 s) before the flag is checked again, so the walk-off can start
    // up to 5 s after the dialogue closes.
    while (!convComplete) {
      bunny.TouchDown();
      yield return new WaitForSeconds(2);
      bunny.TouchDown();
      yield return new WaitForSeconds(1);
      bunny.TouchDown();
      yield return new WaitForSeconds(2);
    }
    defaultComplete = false;
    parms = new TweenParms().Prop("position", pos).Ease(EaseType.EaseInOutSine).OnComplete(DefaultComplete);
    HOTween.To(bunny.transform, 3, parms);
    while (!defaultComplete) {
      yield return new WaitForSeconds(0.1f);
    }
    // Deactivating stops further coroutine steps, but the rest of this step still runs, so the
    // handoff call below is still made.
    gameObject.SetActive(false);
    scene.PlayMovie();
  }
  
  void DefaultComplete() {
    defaultComplete = true;
  }
	
	public void PlayMovie() {
    gameObject.SetActive(true);
    StartCoroutine(Movie());
  }
  
}
