/*
 * Extension helpers: sound playback that respects the Manager's mute flag, and horizontal
 * mirroring of a tk2d sprite.
 */
namespace ExtensionMethods {
	using UnityEngine;

	public static class Extensions {
		public static void ManagedPlay (this AudioSource source) {
			if (!Singleton<Manager>.Instance.soundMuted) {
				source.Play();
			}
		}

		public static void HFlip(this tk2dSprite sprite, bool rotate) {
			Vector3 scale = sprite.scale;
			// Negating X mirrors the sprite, so calling it twice restores the original.
			scale.x = scale.x * -1;
			sprite.scale = scale;
			
			if (rotate) {
				Quaternion euler = sprite.transform.rotation;
				euler.z = euler.z * -1;
				sprite.transform.rotation = euler;
			}
		}
	}
}
