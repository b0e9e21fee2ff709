using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Radar : MonoBehaviour
{
	public int maxArrows;
	public RadarArrow prototype;
	public List<RadarArrow> arrows;
	public List<RadarArrow> deleteQueue;
	private Bunny bunny;
	
	void Start ()
	{
		arrows = new List<RadarArrow> ();
		deleteQueue = new List<RadarArrow> ();
		
		bunny = Bunny.sharedBunny;
		transform.parent = Camera.main.transform;
		transform.localPosition = new Vector3 (0, 0, 0);
	}
	
	void OnEnable ()
	{
		StartCoroutine (CheckForFuel ());
	}
	
	void Update ()
	{
		foreach (RadarArrow arrow in arrows) {
			if (arrow.followingObject == null) {
				deleteQueue.Add (arrow);
			}
		}
		
		//delete arrows whose fuel is gone
		if (deleteQueue.Count > 0) {
			foreach (RadarArrow arrow in deleteQueue) {
				arrows.Remove (arrow);
				Destroy (arrow.gameObject);
			}
			deleteQueue.Clear ();
		}
	}
	
	IEnumerator CheckForFuel ()
	{
		while (bunny == null) {
			yield return new WaitForEndOfFrame ();
		}
		
		int len = 5;
		Vector2 size = new Vector2 (4, 3);
		Vector2 dir = new Vector2 (0.01f, 0.01f); // any direction... normalized or not
		float dist = float.PositiveInfinity; //The max distance the box can travel
		int mask = 1 << 12;
		RaycastHit2D[] results = new RaycastHit2D[len]; //just allocate this once then reuse... saves garbage and the performance alloc cost		
		
		while (true) {
			Vector3 pos = bunny.transform.position;
			Vector2 origin = new Vector2 (pos.x, pos.y);
			int amountOfHits = Physics2D.BoxCastNonAlloc (origin, size, 0f, dir, results, dist, mask); //returns int for # hits
			for (int i = 0; i < amountOfHits; i++) {
				RaycastHit2D hit = results [i];
				if (hit.collider != null && arrows.Count < maxArrows) {
					//only if the fuel has no arrow yet
					ElfFuel fuel = hit.transform.GetComponent<ElfFuel> ();
					if (!fuel.seenByRadar) {
						fuel.seenByRadar = true;
						
						GameObject go = Instantiate (prototype.gameObject) as GameObject;
						go.transform.parent = transform;
						go.transform.localPosition = new Vector3 (0, 0, 0.5f);
						go.SetActive (true);
						
						RadarArrow arrow = go.GetComponent<RadarArrow> ();
						arrow.followingObject = hit.transform.gameObject;
						arrows.Add (arrow);
					}
				}
			}
			yield return new WaitForEndOfFrame ();
		}
	}
}
