/*
 * Pulls nearby coins toward the player. A coroutine finds the Bunny, then each frame box-casts
 * around it and collects hits named Coins. Update eases every collected coin toward the bunny and
 * clears the list once all of its entries are gone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Magnet : MonoBehaviour {

    public List<GameObject> coinsToPull;
    Bunny bunny;
    public float speed = 2.0f;
	
    IEnumerator CheckForCoins()
    {
        while (bunny == null)
        {
            bunny = GameObject.FindGameObjectWithTag("Player").GetComponent<Bunny>();
            yield return new WaitForEndOfFrame();
        }
        // OnEnable runs before Start, so the coroutine waits here until Start has created the
        // list.
        while (coinsToPull == null)
        {
            yield return new WaitForEndOfFrame();
        }
        
        int len = 5;
        Vector2 size = new Vector2(4.0f, 3.0f);
        Vector2 dir = new Vector2(0.01f, 0.01f);
        float dist = Mathf.Infinity;
        int mask = 1;
        RaycastHit2D[] results = new RaycastHit2D[len];
        while (true)
        {
            Vector3 pos = bunny.transform.position;
            Vector2 origin = new Vector2(pos.x, pos.y);
            // Casts a 4 by 3 box centred on the bunny. Mask 1 selects layer 0, and the five-slot
            // results array caps hits at five per frame.
            int amountOfHits = Physics2D.BoxCastNonAlloc(origin, size, 0, dir, results, dist, mask);            
            for (int i = 0; i < amountOfHits; ++i)
            {
                RaycastHit2D hit = results[i];           
                if (hit.collider != null && hit.transform.name == "Coins")
                {
                   coinsToPull.Add(hit.transform.gameObject);
                }
            }
            
            yield return new WaitForEndOfFrame();
        }
        
              
    }
    
    void Start()
    {
        coinsToPull = new List<GameObject>();
    }

	void OnEnable()
    {
        StartCoroutine(CheckForCoins());
    }
    
    /// <summary>
    /// Clears the list once every entry is null, which is how destroyed Unity objects compare.
    /// </summary>
    void DeleteCheck()
    {
        bool deleteList = true;
        foreach (GameObject go in coinsToPull)
        {
            if (go != null)
            {
                deleteList = false;
                break;
            }
        }
        if (deleteList)
        {
            coinsToPull.Clear();
        }
    }
    
    void Update () 
    {
        foreach (GameObject go in coinsToPull)
        {
            if (go != null)
            {
                // Moves each coin by a deltaTime * speed fraction of the remaining gap. At speed 2
                // and 0.016 s per frame, it closes 3.2% of the gap each frame.
                go.transform.position = 
                    Vector3.Lerp(go.transform.position, bunny.transform.position, Time.deltaTime * speed);
            }
        }
        DeleteCheck();
    }

}
