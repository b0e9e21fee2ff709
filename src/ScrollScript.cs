/*
 * Scrolls a material's texture horizontally each frame while animate is set, keeping the starting
 * y offset.
 */
using UnityEngine;

public class ScrollScript : MonoBehaviour {

	public float speed;
	
	public Vector2 normalOffset;
	public float modulo = 1.0f;

	public bool animate = true;
	
	// Use this for initialization
	void Start () {
		normalOffset = renderer.material.mainTextureOffset;
	}
	
	// Update is called once per frame
	void Update () {
		if (animate) {
			Vector2 offset = normalOffset;
			
			// C#'s % keeps the sign of the left side, so the offset stays below modulo in size;
			// with modulo 1, -1.2 becomes -0.2.
			normalOffset.x = (normalOffset.x - Time.deltaTime*speed) % modulo;
			
			offset.x = normalOffset.x;
			
			renderer.material.mainTextureOffset = offset;
		}
	}
}
