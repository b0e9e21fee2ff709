/*
 * Plays the opening cutscene as a coroutine. It moves the main camera to y 0 and fades in the logo
 * and a second sprite. It then spawns four spinning, shrinking stars with a chime that rises and
 * then falls, and slides the bottom and top pieces into place. Last come two chained dialogue
 * lines. The scene ends inside the second line's Closed callback, which deactivates this object
 * and starts the bunny scene, not at the end of the coroutine. PlayMovie starts it.
 */
using UnityEngine;
using System.Collections;

using System;

using Holoville.HOTween;
using Holoville.HOTween.Core;

public class CastleScene : MonoBehaviour, IMovieScene {
	
	public GameObject santa;
	public GameObject elf;
	
	public GameObject bottom;
	public GameObject top;
	public GameObject stars;
	
	public GameObject logo;
	public GameObject proud;
	
	public BunnyScene bunnyScene;
	public GameObject devScene;
	
	public GameObject[] starPrototypes;
	
	public AudioSource shineSound;
	
	IEnumerator Movie() {
		Vector3 pos = Camera.main.transform.position;
		pos.y = 0;
		Camera.main.transform.position = pos;
		
		yield return new WaitForSeconds(1);
		
		int starCount = 0;
		float pitch = 1.0f;
		// Tweens the sprite colour to opaque white over 1 s; the proud sprite follows half a
		// second later.
		TweenParms parms = new TweenParms().Prop("color", new Color(1,1,1,1)).Ease(EaseType.EaseInOutSine);
		HOTween.To(logo.GetComponent<tk2dSprite>(), 1, parms);
		yield return new WaitForSeconds(0.5f);
		parms = new TweenParms().Prop("color", new Color(1,1,1,1)).Ease(EaseType.EaseInOutSine);
		HOTween.To(proud.GetComponent<tk2dSprite>(), 1, parms);
		yield return new WaitForSeconds(1);
		while (starCount < 4) {
			starCount ++;
			
			GameObject star = Instantiate(starPrototypes[UnityEngine.Random.Range(0, starPrototypes.Length)]) as GameObject;
			star.SetActive(true);
			float w = star.renderer.bounds.size.x;
			// x is random within the screen, inset by the star's width on both sides so it stays
			// visible; y sits half a unit below the top edge.
			star.transform.position = new Vector3(UnityEngine.Random.Range(tk2dCamera.Instance.ScreenExtents.xMin+w, tk2dCamera.Instance.ScreenExtents.xMax-w), tk2dCamera.Instance.ScreenExtents.max.y - 0.5f);
			star.transform.parent = stars.transform;
			StartCoroutine(Manager.Rotate(star, 100));
			
			if (!Manager.Instance.soundMuted) {
				// Each chime gets its own temporary AudioSource so its pitch can differ without
				// touching shineSound. It is destroyed after clip length divided by pitch, because
				// a higher pitch plays the clip faster.
				GameObject go = new GameObject();
				go.AddComponent<AudioSource>();
				go.audio.pitch = pitch;
				go.audio.PlayOneShot(shineSound.clip, 1);
				Destroy(go, shineSound.clip.length/pitch);
			}
			
			// Pitch trace: the stars play at 1.0, 1.1, 1.2, then the third star's update clamps to
			// 1 and subtracts 0.1, so the fourth plays at 0.9.
			if (starCount > 2) {
				if (pitch > 1) {
					pitch = 1;
				}
				pitch -= 0.1f;
			} else {
				pitch += 0.1f;
			}
			
			parms = new TweenParms().Prop("localScale", new Vector3(0,0,0)).Ease(EaseType.EaseInOutSine);
			HOTween.To(star.transform, 1, parms);
			yield return new WaitForSeconds(0.7f);
		}
		yield return new WaitForSeconds(2);
		pos = bottom.transform.position;
		pos.y = 0.8f;
		parms = new TweenParms().Prop("position", pos).Ease(EaseType.EaseOutCirc);
		HOTween.To(bottom.transform, 2, parms);
		
		pos = top.transform.position;
		pos.y = 2;
		parms = new TweenParms().Prop("position", pos).Ease(EaseType.EaseInCirc);
		HOTween.To(top.transform, 2, parms);
		
		yield return new WaitForSeconds(2);
		// Each speaker gets a CharacterTalkShaker that is fed every dialogue status through
		// Swallow. cth is reassigned to Santa's shaker before the inner Talk, so the inner closure
		// drives Santa's.
		CharacterTalkShaker cth = elf.AddComponent<CharacterTalkShaker>();
		Conversationalist.Instance.Talk("Elf: The reindeers are very tired Santa!", delegate(ConversationalistStatus status) {
			cth.Swallow(status);
			if (status == ConversationalistStatus.Closed) {	
				cth = santa.AddComponent<CharacterTalkShaker>();
				Conversationalist.Instance.Talk("Santa: Oh no hoho! We have so much houses left without presents! What do we do now?", delegate(ConversationalistStatus status2) {
					cth.Swallow(status2);
					if (status2 == ConversationalistStatus.Closed) {
						gameObject.SetActive(false);
						bunnyScene.PlayMovie();
					}
				});
			}
		});
	}
	
	public void PlayMovie() {
		StartCoroutine(Movie());	
	}
}
