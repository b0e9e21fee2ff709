/*
 * Holds a layout's level range and its in-house time limit.
 */
using UnityEngine;

public class Level : MonoBehaviour {
    public int minLevel;
    public int maxLevel;
    public float maxTimeInHouse = 5.0f;
}
