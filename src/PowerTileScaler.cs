/*
 * Keeps horizontal texture tiling proportional to the object's x scale, so stretching it adds
 * tiles instead of stretching the texture.
 */
using UnityEngine;

public class PowerTileScaler : MonoBehaviour {
	Vector3 cachedScale;
	Vector2 cachedTextureScaleMultiplier;

	void Awake () {
		// Tiling 2 at scale 4 gives a ratio of 0.5. Scaled to 10, the tiling becomes 5. Y tiling
		// is left unchanged.
		cachedTextureScaleMultiplier = new Vector2 (renderer.material.mainTextureScale.x / transform.localScale.x, 0.0f);
	}

	void Refresh () {
		Vector2 textureScale = renderer.material.mainTextureScale;

		textureScale.x = transform.localScale.x * cachedTextureScaleMultiplier.x;
		renderer.material.mainTextureScale = textureScale;
		cachedScale = transform.localScale;
	}

	void Update () {
		// cachedScale starts at zero, so the first Update refreshes unless the scale is zero.
		if (cachedScale != transform.localScale) {
			Refresh();
		}
	}
}
