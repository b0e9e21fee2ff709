// The in-house scenes InHouse1 to InHouse3, loaded additively from a chimney.
using UnityEngine;

public static partial class Scenes {

	static void InHouse(int n) {
	}
}
