/*
 * Runs one in-house level. Start finds the player, applies a pending power-up, activates the level
 * for the current game level, counts the InHouseItem objects and starts the Check loop. The
 * in-house scene ends, by destroying In House Root and reactivating the main game root, when time
 * passes the level limit, when the counted items reach zero, or when the game status changes to
 * GameOver.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BunnyHopSintInHouseLevel 
{
    public List<int> carrotCountForLevel;
}

public class InHouse : MonoBehaviour {
    public int itemsCount;
    public int maxItemsCount;
    public Color cameraBGColor;    
    public Bunny bunny;
    private float timeInHouse;
    private float maxTimeInHouse;
    private LevelsManager levels;
    private GameStatus oldStatus;

	void Start() 
    {
        bunny = GameObject.FindGameObjectWithTag("Player").GetComponent<Bunny>();
        if (Singleton<Manager>.Instance.powerUpPrefab != null)
        {
            Singleton<Manager>.Instance.ActivatePowerUpInHouse(Singleton<Manager>.Instance.powerUpPrefab);
        }
        ActivateLevel();
        CountItems();
        StartCoroutine(Check());
    }
    
    void Update()
    {
        if (oldStatus != Singleton<Manager>.Instance.gameStatus)
        {
            oldStatus = Singleton<Manager>.Instance.gameStatus;
            if (oldStatus == GameStatus.GameOver)
            {
                Destroy(GameObject.Find("In House Root"));
                Singleton<Manager>.Instance.mainGameRoot.SetActive(true);
            }            
        }
    }
    
    void CountItems()
    {
        maxItemsCount = GameObject.FindGameObjectsWithTag("InHouseItem").Length;
        itemsCount = maxItemsCount;
    }
    
    void ActivateLevel()
    {
        levels = GameObject.Find("Levels").GetComponent<LevelsManager>();
        // The index is clamped to the last level: currentLevel 7 with 5 levels uses index 4.
        Level curLevel = levels.levels[Mathf.Min(Singleton<Manager>.Instance.currentLevel, 
                                                 levels.levels.Count - 1)];     
        curLevel.gameObject.SetActive(true);
        // The time limit is never below 5 seconds.
        maxTimeInHouse = Mathf.Max(curLevel.GetComponent<Level>().maxTimeInHouse, 5);
    }
    
    IEnumerator Check()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();
            if (timeInHouse > maxTimeInHouse)
            {
                Destroy(GameObject.Find("In House Root"));
                Singleton<Manager>.Instance.mainGameRoot.SetActive(true);
            }
            else if (itemsCount == 0 && maxItemsCount > 0)
            {
                yield return new WaitForSeconds(0.5f);
                Destroy(GameObject.Find("In House Root"));
                Singleton<Manager>.Instance.mainGameRoot.SetActive(true);
                break;
            }
            // Time is added once per end-of-frame step, so timeInHouse tracks the seconds spent
            // inside.
            timeInHouse += Time.deltaTime;
        }
    }
    
    /// <summary>
    /// Converts a zero-based index to a name: 0 gives InHouse1.
    /// </summary>
    public static string IntToHouseName(int n)
    {
        return ("InHouse" + (n + 1));
    }
}
