/*
 * On Start, picks a random level whose range contains the manager's currentLevel and activates it.
 * A bound of -1 leaves that side open, so minLevel 2 with maxLevel -1 matches level 2 and above.
 * If no level matches, any level can be picked.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelsManager : MonoBehaviour {

    public List<Level> levels;
    public List<Level> listToGrabFrom;
    public Level currentLevel;
    
    private Manager manager;
       
    void Start()
    {
        manager = Singleton<Manager>.Instance;
        SetupLevel();
     }

    List<Level> Filter()
    {
        int level = manager.currentLevel;
        List<Level> normal = levels.FindAll(delegate(Level l)
        {
            return  (l.minLevel <= level || l.minLevel == -1)
                && (l.maxLevel >= level || l.maxLevel == -1);
        });                     
        return normal;
    }

    void SetupLevel()
    {
        List<Level> filtered = Filter();
        if (filtered.Count > 0)
        {
            listToGrabFrom = filtered;
        }
        else
        {
            listToGrabFrom = levels;
        }
        int ranIndex = Random.Range(0, listToGrabFrom.Count);
        currentLevel = listToGrabFrom[ranIndex];
        currentLevel.gameObject.SetActive(true);
    }
}
