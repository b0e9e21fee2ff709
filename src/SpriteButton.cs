/*
 * Gives a sprite press feedback, either a darker grey colour or a swapped sprite, and calls
 * buttonClick on release over it; dragging off cancels the press without a click.
 */
using UnityEngine;

public class SpriteButton : MonoBehaviour {
	public delegate void ButtonClick(object sender);
	
	public ButtonClick buttonClick;
	
	public bool mouseDown;

	public Sprite downSprite;
	private Sprite upSprite;

	private Color oldDownColor;

	private SpriteRenderer sr;

	void Start () {
		try {
			sr = GetComponent<SpriteRenderer>();

			if (sr != null) {
				upSprite = sr.sprite;
			}
		} catch {}
	}

	void Update () {
		if (mouseDown) {
			RaycastHit2D hit;

			Vector3 point = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			hit = Physics2D.Raycast(point, Vector2.zero);

			// Casts a zero-length ray at the pointer's world point and matches by name, so any
			// collider sharing this object's name counts as still under the pointer.
			if (hit.collider == null || hit.collider.name != name) {
				mouseDown = false;

				if (downSprite == null) {
					SetColor(oldDownColor);
				} else {
					sr.sprite = upSprite;
				}
			}
		}
	}
	
	Color GetColor () {
		// Without a tk2dSprite the color access throws, and the catch falls back to the renderer's
		// material colour, or to white when there is no SpriteRenderer.
		try {
			tk2dSprite downTK2DSprite = GetComponent<tk2dSprite>();

			return downTK2DSprite.color;
			
		} catch {
			if (sr != null) {
				return gameObject.renderer.material.color;
			}
		}

		return Color.white;
	}

	void SetColor (Color c) {
		try {
			tk2dSprite sprite = GetComponent<tk2dSprite>();
			
			sprite.color = c;
			
		} catch {
			if (sr != null) {
				gameObject.renderer.material.color = c;
			}
		}
	}

	void OnMouseDown () {
		mouseDown = true;

		Debug.Log ("On Mouse Down Event!!!!!!!!!");

		if (downSprite == null) {
			oldDownColor = GetColor();

			float c = 0.75f;
			SetColor(new Color(c, c, c));

		} else {
			sr.sprite = downSprite;
		}
	}
	
	void OnMouseUpAsButton () {
		mouseDown = false;

		Debug.Log ("On Mouse Up Event");

		if (downSprite == null) {
			SetColor(oldDownColor);

		} else {
			sr.sprite = upSprite;
		}
		
		if (buttonClick != null) {
			buttonClick(this);
		}
	}
}
