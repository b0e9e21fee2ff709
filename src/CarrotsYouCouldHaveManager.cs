/*
 * Flags an object once the character's box cast has counted it.
 */
using UnityEngine;

public class CarrotsYouCouldHaveManager : MonoBehaviour {
	public bool hasBeenSeen;
}
