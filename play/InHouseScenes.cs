// The in-house scenes InHouse1 to InHouse3, loaded additively from a chimney.
using UnityEngine;

public static partial class Scenes {

	static void InHouse(int n) {
	}

	/// <summary>Adds the obstacle houses to the Game scene's house lists.</summary>
	static void Obstacles(Houses houses) { }

	/// <summary>Adds the power-up icons to the Game scene's start panel.</summary>
	static void PowerUpIcons(GameObject startPanel, PowerUpInventory inventory) { }
}
