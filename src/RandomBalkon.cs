/*
 * On start, gives each direct child that has a tk2dSprite a sprite ID picked at random from
 * balkonIDs (the int Range excludes the upper bound).
 */
using UnityEngine;

public class RandomBalkon : MonoBehaviour
{
    public int[] balkonIDs;
	
	void Start ()
	{
        foreach (Transform child in transform) 
        {
            tk2dSprite spr = child.GetComponent<tk2dSprite>();
            if (spr != null) 
            {
                spr.spriteId = balkonIDs[Random.Range(0, balkonIDs.Length)];
            }
        }
	}
}
