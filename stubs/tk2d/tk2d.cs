// Stand-in for the tk2d 2D toolkit: sprites, sliced and tiled sprites, text meshes, the camera, the
// animator and buttons. No drawing: a sprite's placeholder size gives its renderer's bounds.
using System.Linq;
using UnityEngine;

public class tk2dSpriteDefinition {
	internal Vector3 size;
	public Bounds GetUntrimmedBounds() => new Bounds(Vector3.zero, size);
}

public class tk2dBaseSprite : MonoBehaviour {
	public int spriteId;
	Color color_ = Color.white;
	public Color color { get => color_; set => color_ = value; }
	protected Renderer Rend => GetComponent<Renderer>() ?? gameObject.AddComponent<Renderer>();
	public Vector3 scale { get => Rend.meshScale; set => Rend.meshScale = value; }
	public tk2dSpriteDefinition CurrentSprite => new tk2dSpriteDefinition { size = Rend.size };
	public Bounds GetBounds() {
		Vector3 s = Vector3.Scale(Rend.size, scale);
		return new Bounds(Vector3.zero, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
	}
	public Bounds GetUntrimmedBounds() => GetBounds();
}

public class tk2dSprite : tk2dBaseSprite { }

/// <summary>Dimensions are in pixels, 100 to a world unit.</summary>
public class tk2dSlicedSprite : tk2dBaseSprite {
	public Vector2 dimensions { get => new Vector2(Rend.size.x * 100, Rend.size.y * 100); set => Rend.size = new Vector3(value.x / 100, value.y / 100, Rend.size.z); }
}
public class tk2dTiledSprite : tk2dBaseSprite {
	public Vector2 dimensions { get => new Vector2(Rend.size.x * 100, Rend.size.y * 100); set => Rend.size = new Vector3(value.x / 100, value.y / 100, Rend.size.z); }
}

public class tk2dTextMesh : MonoBehaviour {
	string text_ = "";
	Color color_ = Color.white;
	public Color color { get => color_; set => color_ = value; }
	public string text { get => text_; set { if (value != text_) { text_ = value; Show.Text(this, value); } } }
}

public class tk2dCamera : MonoBehaviour {
	public float ZoomFactor = 1;
	static tk2dCamera instance;
	/// <summary>The camera found first, kept while it lives, active or not.</summary>
	public static tk2dCamera Instance => instance != null ? instance : instance = Camera.main?.GetComponent<tk2dCamera>() ?? (tk2dCamera)FindObjectOfType(typeof(tk2dCamera));
	/// <summary>The camera's view in world units, around the camera.</summary>
	public Rect ScreenExtents {
		get {
			Bounds b = (GetComponent<Camera>() ?? Camera.main).ViewBounds();
			return new Rect(b.min.x, b.min.y, b.size.x, b.size.y);
		}
	}
}

public class tk2dSpriteAnimator : MonoBehaviour {
	public bool Playing = true;
	public void Stop() { Playing = false; }
	public void StopAndResetFrame() { Playing = false; }
}

/// <summary>An on-screen button: a click sends messageName to targetObject, unless its collider is off.</summary>
public class tk2dButton : MonoBehaviour {
	public GameObject targetObject;
	public string messageName;
}
/// <summary>Host side: presses a button. An extension, so that a "Click" message never reaches it.</summary>
public static class tk2dButtonPress {
	public static bool Click(this tk2dButton b) {
		BoxCollider c = b.GetComponent<BoxCollider>();
		if (!b.gameObject.activeInHierarchy || c != null && !c.enabled) return false;
		b.targetObject.SendMessage(b.messageName);
		return true;
	}
}
