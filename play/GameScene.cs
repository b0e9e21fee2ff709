// The Game scene: the flight, the houses and their prefabs, the game-over panel.
using UnityEngine;

public static partial class Scenes {

	static void Game() {
		Camera();
	}
}
