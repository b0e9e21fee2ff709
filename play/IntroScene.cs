// The Intro scene: the castle, bunny and castle 2 movie parts, and the Conversationalist prefab.
using UnityEngine;

public static partial class Scenes {

	static void Intro() {
		Camera();
	}
}
