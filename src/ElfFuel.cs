/*
 * A fuel pickup. When the player touches it before game over, it adds increase to the Manager's
 * fuel (capped at 1), plays a sound and destroys itself. Until then, Shine spawns a random star
 * beside it every half second, and each star spins and shrinks to nothing before ShineComplete
 * destroys it.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using ExtensionMethods;

public class ElfFuel : MonoBehaviour {

	public GameObject[] starPrototypes;
	public bool active;
	public bool seenByRadar;

	public float increase;

	void Start () {
		StartCoroutine(Shine());
	}
	
	void ShineComplete (TweenEvent e) {
		GameObject g = e.parms[0] as GameObject;
		Destroy(g);
	}
	
	void OnTriggerEnter2D(Collider2D collision) {
		if (Singleton<Manager>.Instance.gameStatus == GameStatus.GameOver) {
			return;
		}
		
		if (collision.gameObject.tag == "Player") {
			// Example: fuel 0.9 plus an increase of 0.3 is capped at 1.
			Singleton<Manager>.Instance.currentFuel = Mathf.Min(Singleton<Manager>.Instance.currentFuel + increase, 1);

			active = false;
			GameObject.Find("Gold_Carrot_Sound").GetComponent<AudioSource>().ManagedPlay();
			Destroy(gameObject);
		}
	}
	
	IEnumerator Shine () {
		active = true;
		while (active) {
			GameObject star = Instantiate(starPrototypes[Random.Range(0, starPrototypes.Length)]) as GameObject;
			star.SetActive(true);
			float w = star.renderer.bounds.size.x;
			Vector3 pos = star.transform.position;
			// A star appears one star-width past the left or right edge, at a random height within
			// the bounds.
			if (Random.Range(0, 2) == 1) {
				pos.x = renderer.bounds.max.x + w;
			} else {
				pos.x = renderer.bounds.min.x - w;
			}
			pos.y = Random.Range(renderer.bounds.min.y, renderer.bounds.max.y);
			star.transform.position = pos;
			// Parenting lets the stars move with the pickup and be destroyed along with it.
			star.transform.parent = transform;
			StartCoroutine(Manager.Rotate(star, 100f));

			TweenParms parms = new TweenParms()
				.Prop("localScale", new Vector3(0, 0, 0))
				.Ease(EaseType.EaseInOutSine)
				.OnComplete(ShineComplete, star);
			HOTween.To(star.transform, 1, parms);
			
			yield return new WaitForSeconds(.5f);
		}
	}
}
