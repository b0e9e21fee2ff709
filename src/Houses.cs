/*
 * Builds an endless row of house prefabs under this object, adding houses at whichever screen edge
 * is uncovered and destroying those that scroll far off the left. AllocateHouses probes past each
 * viewport edge with upward raycasts and, for each open side, calls RandomHouse. RandomHouse picks
 * a prefab linked from the current end house, weights the choice by dice rolls, level, fuel and
 * the previous house type, instantiates it and may add a random layered extra. ReArrange then
 * moves the new house beside its neighbour using sprite bounds. The houses list is kept in
 * left-to-right order, which both RandomHouse and ReArrange rely on, and CheckHouses removes from
 * it in a deferred pass.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville;
using Holoville.HOTween;

public class Houses : MonoBehaviour
{
    public float speed;
    public float eatCarrotInterval;
    /// <summary>
    /// Spawned houses ordered left to right: index 0 is the leftmost and the last entry is the
    /// rightmost.
    /// </summary>
    public List<House> houses;
    /// <summary>
    /// Fallback prefabs for a side, used when the end house has no links or nothing usable is left
    /// after filtering.
    /// </summary>
    public List<House> startHousesLeft;
    public List<House> startHousesRight;
    /// <summary>
    /// Seed prefabs for the very first house, used when houses is empty.
    /// </summary>
    public List<House> middleHouses;
    /// <summary>
    /// Houses found off-screen during one CheckHouses pass. They are removed after the pass because
    /// changing houses inside its own foreach would throw.
    /// </summary>
    public List<House> deleteQueue;
    /// <summary>
    /// Scratch list that RandomHouse narrows step by step. Assignment copies the reference, so it
    /// ends up pointing at one of the other prefab lists.
    /// </summary>
    public List<House> listToGrabFrom;
    public Bunny bunny;
    public Sleigh sleigh;
    /// <summary>
    /// Type of the last house added on the right. RandomHouse uses it to refuse some back-to-back
    /// combinations.
    /// </summary>
    public HouseType lastHouseType;
    public HouseFilterResult lastFilter;
    public int startEnemyDice;
    public int maxSchoorsteenDice;
    public int enemyDice;
    public int maxFuelDice;
    public int maxCoinDice;

    /// <summary>
    /// Set by RandomHouse. While the manager's fuelYouCouldHave is below it, a fuel house is
    /// forced.
    /// </summary>
    public float maxFuelYouCouldHave;
    public float startMaxFuelYouCouldHave;

    /// <summary>
    /// Set in Awake to the most recently awoken instance, so other components can reach it without
    /// a reference.
    /// </summary>
    public static Houses sharedHouses;

    private Manager manager;
    private int width;
    private int height;
    private int oldWidth;
    private int oldHeight;
    /// <summary>
    /// Counts RandomHouse calls. The first four calls always produce normal houses.
    /// </summary>
    private int times;
    private Vector3 downLeft;
    private Vector3 downRight;

    void Awake()
    {
        sharedHouses = this;
    }

    void Start()
    {
        manager = Singleton<Manager>.Instance;
        deleteQueue = new List<House>();
    }

    IEnumerator EatCarrotCheck()
    {
        while (true)
        {
            if (Singleton<Manager>.Instance.gameStatus == GameStatus.Playing && 
                !bunny.betweenSchoorsteen)
            {
                yield return  new WaitForSeconds(eatCarrotInterval);
            }
            else
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }

    void OnEnable()
    {
        StartCoroutine(CheckHouses());
        StartCoroutine(AllocateHouses());
        StartCoroutine(EatCarrotCheck());
    }

    /// <summary>
    /// Sorts usable prefabs into buckets by type. Normal houses that carry fuel go only to fuel.
    /// Other normal houses go to normal, and also to middleNormalHouses when they link both before
    /// and after. Types other than the four handled land in no bucket. The result is also kept in
    /// lastFilter.
    /// </summary>
    HouseFilterResult FilterHouses(List<House> houses_)
    {
        HouseFilterResult res = new HouseFilterResult();
        res.normal = new List<House>();
        res.withSchoorsteen = new List<House>();
        res.enemies = new List<House>();       
        res.fuel = new List<House>();
        res.middleNormalHouses = new List<House>();
        res.coin = new List<House>();
            
        foreach (House h in houses_)
        {
            if (h.IsAbleToBeUsed())
            {
                switch (h.houseType)
                {
                    case HouseType.Coin:
                        res.coin.Add(h);
                        break;
                    case HouseType.Normal:
                        if (h.totalAmountOfFuel > 0) 
                        {
                             res.fuel.Add(h);     
                        }
                        else
                        {
                            if (h.prev.Count > 0 && h.next.Count > 0)
                            {
                                 res.middleNormalHouses.Add(h);    
                            }
                            res.normal.Add(h); 
                        }
                        break;
                    case HouseType.Schoorsteen:
                        res.withSchoorsteen.Add(h);
                        break;
                    case HouseType.Enemy:
                        res.enemies.Add(h);
                        break;
                }
            }
        }
        lastFilter = res;
        return res;
    }

    /// <summary>
    /// Returns the first object hit by the ray only when it is tagged House, else null. A closer
    /// collider on the mask with another tag hides any house behind it.
    /// </summary>
    GameObject GOHasHouseAbovePos(Vector2 pos, Vector2 dir, string tag, int distance, int mask)
    {
        RaycastHit2D hit = Physics2D.Raycast(pos, dir, distance, mask);
        if (hit.collider != null)
        {
            if (hit.transform != null)
            {
               if (hit.transform.tag == "House")
               {
                   return hit.transform.gameObject;
               }
            }
        }
        return null;
    }

    IEnumerator CheckHouses()
    {
        Manager manager = Singleton<Manager>.Instance;
        while (true)
        {
            // Works only while playing and while neither bunny.betweenSchoorsteen nor
            // bunny.justCameInHouse is set. A house whose viewport x is below -0.5, half a screen
            // width past the left edge, is queued and destroyed after the next fixed update.
            if (manager.gameStatus == GameStatus.Playing && !bunny.betweenSchoorsteen 
                && !bunny.justCameInHouse)
            {  
                foreach (House h in houses)
                {
                    Vector3 vp = Camera.main.WorldToViewportPoint(h.transform.position);
                    if (vp.x < -0.5f)
                    {
                        deleteQueue.Add(h);
                    }
                }
                yield return  new WaitForFixedUpdate();
                if (deleteQueue.Count > 0)
                {
                    foreach (House h in deleteQueue)
                    {
                        houses.Remove(h);
                        Destroy(h.gameObject);
                    }
                    deleteQueue.Clear();
                }
            }
            else
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }

    /// <summary>
    /// leftOrRight true extends the row to the left and false extends it to the right. Candidates
    /// come from the end house's prev or next links, from the start list for that side when there
    /// are no links, or from middleHouses for the very first house.
    /// </summary>
    House RandomHouse(bool leftOrRight)
    {
        if (manager == null)
        {
            manager = Singleton<Manager>.Instance;        
        }
        if (leftOrRight)
        {
            listToGrabFrom = startHousesLeft;
        }
        else
        {
            listToGrabFrom = startHousesRight;            
        }
        House lastHouse = null;
        if (houses.Count > 0)
        {
            if (leftOrRight)
            {
                List<House> prevHouses = houses[0].prev;
                lastHouse = houses[0];
                if (prevHouses != null && prevHouses.Count > 0)
                {
                    listToGrabFrom = prevHouses;
                }
            }
            else
            {
                List<House> nextHouses = houses[houses.Count - 1].next;
                lastHouse = houses[houses.Count - 1];
                if (nextHouses != null && nextHouses.Count > 0)
                {
                    listToGrabFrom = nextHouses;
                }
            }
        }
        else
        {
            listToGrabFrom = middleHouses;
        }
        HouseFilterResult filtered = FilterHouses(listToGrabFrom);
        
        // The fuel threshold drops by 0.1 per level and stops at 0.3: level 0 gives 0.6, level 2
        // gives 0.4 and level 5 gives 0.3.
        maxFuelYouCouldHave = 0.6f - 
            Mathf.Min(Singleton<Manager>.Instance.currentLevel * 0.1f, 0.3f);
        // Integer Random.Range excludes its top value, so the enemy chance is 1 in
        // max(startEnemyDice - level, 2). For example, startEnemyDice 6 at level 1 gives Range(0,
        // 5), a 1-in-5 roll. At high levels the chance is 1 in 2.
        enemyDice = Random.Range(0, Mathf.Max(startEnemyDice - 
                                              Singleton<Manager>.Instance.currentLevel, 2));
        // When the filtered prefabs include no enemies, a winning enemy roll falls back to normal.
        if (enemyDice == 0)
        {
            if (filtered.enemies.Count > 0)
            {
                listToGrabFrom = filtered.enemies;
            }
            else
            {
                listToGrabFrom = filtered.normal;
            }
        }
        else
        {
            // Otherwise fuel, then Schoorsteen, then coin are tried in that order, each with a
            // 1-in-max chance. Coin is taken only if coin prefabs exist.
            int fuelDice = Random.Range(0, maxFuelDice);
            if (fuelDice == 0)
            {
                listToGrabFrom = filtered.fuel;
            }
            else
            {
                    int sDice = Random.Range(0, maxSchoorsteenDice);
                    if (sDice == 0)
                    {
                        listToGrabFrom = filtered.withSchoorsteen;
                    }
                    else
                    {
                        int cDice = Random.Range(0, maxCoinDice);
                        if (cDice == 0 && filtered.coin.Count > 0)
                        {
                            listToGrabFrom = filtered.coin;
                        }
                        else
                        {
                            listToGrabFrom = filtered.normal;
                        }
                    }
            }
           
        }
        
        // These overrides run after the dice, and later ones win. The first four houses are
        // normal, left additions after at least one call during GameOver use middle normal houses,
        // and a fuel shortfall forces fuel.
        if (times < 4)
        {
            listToGrabFrom = filtered.normal;
        }
        if (leftOrRight && times > 0 && Singleton<Manager>.Instance.gameStatus == GameStatus.GameOver)
        {
            listToGrabFrom = filtered.middleNormalHouses;
        }
        
        if (manager.fuelYouCouldHave < maxFuelYouCouldHave)
        {
            listToGrabFrom = filtered.fuel;
        }
        
        // If the chosen bucket is empty, normal is used. If normal is also empty, the unfiltered
        // start list for this side is used.
        if (listToGrabFrom.Count == 0)
        {
            if (filtered.normal.Count > 0)
            {
                listToGrabFrom = filtered.normal;
            } 
            else
            {
                if (leftOrRight)
                {
                   listToGrabFrom = startHousesLeft; 
                }
                else
                {
                   listToGrabFrom = startHousesRight; 
                }
            }
        }
        
        House nextHouse = null;
        int ranIndex;
        House prefab = PickRandomHouseFromList(listToGrabFrom, out ranIndex);
        int ranIndexCheck = ranIndex;
        int tries = 0;
        // Walks forward from the picked index looking for a usable prefab. It stops after eleven
        // steps and keeps the last prefab tried.
        while (!prefab.IsAbleToBeUsed())
        {
            ranIndexCheck = (ranIndexCheck + 1) % listToGrabFrom.Count;
            prefab = listToGrabFrom[ranIndexCheck];
            if (tries >= 10)
            {
                break;
            }
            ++tries;
        }
        
        // Blocks these pairs: Schoorsteen followed by Schoorsteen or Enemy, Enemy followed by
        // Enemy, and GoldenCarrot followed by GoldenCarrot. A normal house is spawned instead.
        // Because lastHouseType changes only on right additions, left additions are checked
        // against the latest right-side house.
        if ((lastHouseType == HouseType.Schoorsteen && prefab.houseType == HouseType.Schoorsteen) ||
               (lastHouseType == HouseType.Schoorsteen && prefab.houseType == HouseType.Enemy) ||
               (lastHouseType == HouseType.Enemy && prefab.houseType == HouseType.Enemy) ||
               (lastHouseType == HouseType.GoldenCarrot && prefab.houseType == HouseType.GoldenCarrot))
        {
            listToGrabFrom = filtered.normal; 
            if (listToGrabFrom.Count == 0)
            {
                if (leftOrRight)
                {
                   listToGrabFrom = startHousesLeft; 
                }
                else
                {
                   listToGrabFrom = startHousesRight; 
                }
            }
            House norm = PickRandomHouseFromList(listToGrabFrom);
            nextHouse = (Instantiate(norm.gameObject) as GameObject).GetComponent<House>();
            
         }
         else
         {
            nextHouse = (Instantiate(prefab.gameObject) as GameObject).GetComponent<House>();
         }
            
        // The house is parented here and zeroed in x and y. ReArrange sets its final x once it is
        // in the list.
        nextHouse.transform.parent = transform;
        Vector3 pos = nextHouse.transform.localPosition;
        pos.x = 0;
        pos.y = 0;
        nextHouse.transform.localPosition = pos;
        nextHouse.gameObject.SetActive(true);
        if (!leftOrRight)
        {
            lastHouseType = nextHouse.houseType;
        }
        times++;
        CheckHouseLayer(nextHouse);
        return nextHouse;
    }

    House PickRandomHouseFromList(List<House> list)
    {
        int ranIndex;
        return PickRandomHouseFromList(list, out ranIndex);
    }

    /// <summary>
    /// Priority-weighted pick. A roll from 1 to 10 keeps houses whose priority is at least the
    /// roll, and one of those is chosen uniformly. Priority 10 always survives, while priority 3
    /// survives 3 rolls in 10. If nothing survives, the whole list is used. rnd is the index within
    /// the surviving subset, not within list. An empty list returns null with rnd 0.
    /// </summary>
    House PickRandomHouseFromList(List<House> list, out int rnd)
    {
        int count = list.Count;
        rnd = 0;
        if (count == 0)
        {
            return null;
        }
        int diceRoll = Random.Range(1, 11);
        List<House> filtered = list.FindAll(delegate(House h)
        {
            return diceRoll <= h.priority;
        });
        if (filtered.Count == 0)
        {
            filtered = list;
        }
        rnd = Random.Range(0, filtered.Count);
        return filtered[rnd];
    }

    /// <summary>
    /// With 1-in-layerOtherHousesDice odds, instantiates the prefab of a random HouseLayer as a
    /// child of the house, placed at that layer's offset.
    /// </summary>
    void CheckHouseLayer(House house)
    {
        if (house.layerOtherHouses.Length > 0)
        {
            int dice = Random.Range(0, house.layerOtherHousesDice);
            if (dice == 0)
            {
                int ranIndex = Random.Range(0, house.layerOtherHouses.Length);
                HouseLayer hl = house.layerOtherHouses[ranIndex];
                GameObject go = Instantiate(hl.houseToLayer.gameObject) as GameObject;
                go.transform.parent = house.transform;
                go.transform.localPosition = Vector3.zero + hl.offset;
            }
        }
    }

    bool HasHouseAbovePos(Vector2 pos, Vector2 dir, string tag)
    {
        return HasHouseAbovePos(pos, dir, tag, 1);
    }

    bool HasHouseAbovePos(Vector2 pos, Vector2 dir, string tag, int distance, int mask)
    {
        RaycastHit2D hit = Physics2D.Raycast(pos, dir, distance, mask);
        if (hit.collider != null)
        {
            if (hit.transform != null)
            {
               if (hit.transform.tag == "House")
               {
                   return true;
               }
            }
        }
        return false;
    }

    bool HasHouseAbovePos(Vector2 pos, Vector2 dir, string tag, int distance)
    {
        // 1 << 10 is a layer mask, so only colliders on layer 10 are hit.
        return HasHouseAbovePos(pos, dir, tag, distance, 1 << 10);          
    }


    /// <summary>
    /// Takes the size from the first source found, in this order: boundsSprite, the house's own
    /// tk2dSprite, its first child's tk2dSprite, then the renderer bounds of its own or its first
    /// child's tk2dTiledSprite. With none of these it returns zero-size bounds, so the house counts
    /// as having no width in ReArrange.
    /// </summary>
    Bounds BoundsForHouse(House h)
    {
        if (h.boundsSprite != null)
        {
            return h.boundsSprite.GetUntrimmedBounds();
        }
        else
        {
            tk2dSprite spr = h.GetComponent<tk2dSprite>();
            if (spr == null)
            {
                Transform tr = null;
                foreach (Transform t in h.transform)
                {
                    tr = t;
                    break;
                }
                spr = tr != null ? tr.GetComponent<tk2dSprite>() : null;
                if (spr == null)
                {
                    tk2dTiledSprite sprTiled = h.GetComponent<tk2dTiledSprite>();
                    if (sprTiled == null)
                    {
                        sprTiled = tr != null ? tr.GetComponent<tk2dTiledSprite>() : null;
                        if (sprTiled != null)
                        {
                            return sprTiled.renderer.bounds;
                        }
                    }
                    else
                    {
                        return sprTiled.renderer.bounds;
                    }
                }
                else
                {
                    return spr.GetUntrimmedBounds();
                }
            }
            else
            {
                return spr.GetUntrimmedBounds(); 
            }
        }
        return new Bounds(Vector3.zero, Vector3.zero);   
    }

    /// <summary>
    /// Places the newest end house beside its neighbour using half of each width. A neighbour at x
    /// 5 with width 4 and a new house of width 2 puts a right addition at 5 + (4 + 2) / 2 = 8 and a
    /// left addition at 2. Needs at least two houses in the list. Right additions also receive
    /// RightHouseInPlace.
    /// </summary>
    void ReArrange(bool leftOrRight)
    {
        if (leftOrRight)
        {
            House house = houses[0];
            House prevHouse = houses[1];
            Vector3 pos = house.transform.localPosition;
            Vector3 prevPos = prevHouse.transform.localPosition;
            Bounds b = BoundsForHouse(house);
            Bounds b2 = BoundsForHouse(prevHouse);
            float allowedLengthCur = b.max.x - b.min.x;
            float allowedLengthPrev = b2.max.x - b2.min.x;
            pos.x = prevPos.x - (allowedLengthPrev + allowedLengthCur)/2;
            house.transform.localPosition = pos;
            house.BroadcastMessage("HouseInPlace", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            House house = houses[houses.Count - 1];
            House prevHouse = houses[houses.Count - 2];
            Vector3 pos = house.transform.localPosition;
            Vector3 prevPos = prevHouse.transform.localPosition;
            Bounds b = BoundsForHouse(house);
            Bounds b2 = BoundsForHouse(prevHouse);
            float allowedLengthCur = b.max.x - b.min.x;
            float allowedLengthPrev = b2.max.x - b2.min.x;
            pos.x = prevPos.x + (allowedLengthPrev + allowedLengthCur)/2;
            house.transform.localPosition = pos;
            house.BroadcastMessage("RightHouseInPlace", SendMessageOptions.DontRequireReceiver);
            house.BroadcastMessage("HouseInPlace", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Seeds the first house if the list is empty. It then probes both sides every frame until at
    /// least one house has been added, and pauses 0.1 s before the next round.
    /// </summary>
    IEnumerator AllocateHouses()
    {
        while (true)
        {
            if (houses.Count == 0)
            {
                House house = RandomHouse(false);
                house.name = "House " + 0;
                houses.Add(house);
            }
            
            bool done = false;           
            while (!done)
            {
                // Probe points sit 10% of the view width beyond each edge. Subtracting the
                // camera's y keeps the probe height from following vertical camera movement.
                downRight = Camera.main.ViewportToWorldPoint(new Vector3(1.1f, 0, 0));
                downLeft = Camera.main.ViewportToWorldPoint(new Vector3(-0.1f, 0, 0));
                downLeft.y -= Camera.main.transform.position.y;
                downRight.y -= Camera.main.transform.position.y;
                bool doRight = true;
                // Casts four rays 0.5 units apart, moving outward, each going 10 units up on layer
                // 10. A hit on any of them means a house already covers that edge.
                for (int i = 0; i < 4; ++i)
                {
                    Vector3 p = downRight;
                    p.x = downRight.x + i * 0.5f;
                    doRight = !HasHouseAbovePos(p, new Vector2(0, 10), "AllocateHouses(right)", 10);
                    if (doRight == false)
                    {
                        break;
                    }
                }
                bool doLeft = true;
                for (int i = 0; i < 4; ++i)
                {
                    Vector3 p = downLeft;
                    p.x = downLeft.x - i * 0.5f;
                    doLeft = !HasHouseAbovePos(p, new Vector2(0, 10), "AllocateHouses(left)", 10);
                    if (doLeft == false)
                    {
                        break;
                    }
                }
                House house = null;
                if (doRight)
                {
                    house = RandomHouse(false);
                    house.name = "House " + houses.Count;
                    houses.Add(house);
                    ReArrange(false);
                    done = true;
                }
                // Both sides can be filled in the same frame. The left house is inserted at index
                // 0 to keep the list in left-to-right order.
                if (doLeft)
                {
                    house = RandomHouse(true);
                    house.name = "House " + houses.Count;
                    houses.Insert(0, house);
                    ReArrange(true);
                    done = true;
                }
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForSeconds(0.1f);
        }
    }
}
