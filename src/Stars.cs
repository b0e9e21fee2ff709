/*
 * Spawns falling star sprites at random times just above the visible screen. Each frame it moves
 * them down with a small side wobble until they pass a random low point, then shrinks them away
 * and destroys them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class Stars : MonoBehaviour {

	public GameObject[] starPrototypes;
	public List<Star> stars;
	public float speed;
	List<Star> deleteQueue;

	// Use this for initialization
	void Start () {
		stars = new List<Star>(); 
		deleteQueue = new List<Star>();
		StartCoroutine(StarCheck());
	}

	System.Collections.IEnumerator StarCheck() {
		while(true){
			// A random prototype is spawned every 0 to 1.5 seconds, just above the top screen
			// edge.
			GameObject star = Instantiate(starPrototypes[Random.Range(0,starPrototypes.Length)]) as GameObject;
			tk2dCamera cam = tk2dCamera.Instance;
			star.transform.position = new Vector3(0,cam.ScreenExtents.max.y+0.5f);
			star.transform.parent = transform;

			Star s = star.AddComponent<Star>();

			s.randomPos = Random.Range(cam.ScreenExtents.min.x,cam.ScreenExtents.max.x);
			s.extraSpeed = Random.Range(0.2f,0.5f);

			stars.Add(s);

			yield return new WaitForSeconds(Random.Range(0,1.5f));
		}
	}

	void StarGone(TweenEvent e) {
		Star s = e.parms[0] as Star;
		stars.Remove(s);
		Destroy(s.gameObject);
	}

	// Update is called once per frame
	void Update () {

		foreach(Star s in stars){

			
			Vector3 objPos = s.transform.localPosition;
			objPos.y -= Time.deltaTime * (speed+s.extraSpeed);
			// x wobbles around randomPos by at most 0.02 as count rises 0.5 each frame, so the
			// wobble rate follows the frame rate.
			objPos.x = s.randomPos + Mathf.Cos(s.count+=0.5f) * 0.02f;
			s.transform.localPosition = objPos;
			
			
			// The cutoff is drawn again between -0.8 and -1 each frame; the shrinking flag makes
			// sure each star is queued and tweened only once.
			if (objPos.y < Random.Range(-.8f,-1f) && !s.shrinking){
				s.shrinking = true;
				deleteQueue.Add(s);
			}
		}

		foreach(Star s in deleteQueue) {
			// StarGone receives the star as the tween parameter, then removes it from the list and
			// destroys it when the shrink ends.
			HOTween.To(s.transform,1.0f,new TweenParms().Prop("localScale",Vector3.zero).OnComplete(StarGone,s));

		}
		deleteQueue.Clear();
	}
}

public class Star : MonoBehaviour {

	public float extraSpeed;

	public float count = 0;

	public float randomPos;

	public bool shrinking;
}
