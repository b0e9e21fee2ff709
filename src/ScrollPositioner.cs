/*
 * Scrolls the material's texture horizontally in proportion to how far target has moved from its
 * starting x, wrapped by modulo.
 */
using UnityEngine;

public class ScrollPositioner : MonoBehaviour {

	public float speed;
	public float modulo = 1f;

	public Vector2 normalOffset;

	public Vector3 originalPosition;

	public Transform target;

	public bool animate = true;

	void Start () {
		normalOffset = renderer.material.mainTextureOffset;
		originalPosition = target.position;
	}
	
	// Update is called once per frame
	void Update () {
		if (!animate) return;
		
		Vector2 normOffset = normalOffset;

		// E.g. start x 0, target x 3 and speed 0.5 give -1.5 % 1, which is -0.5 because the result
		// keeps the dividend's sign.
		normalOffset.x = ((originalPosition.x - target.position.x) * speed) % modulo;

		normOffset.x = normalOffset.x;

		renderer.material.mainTextureOffset = normOffset;
	}
}
