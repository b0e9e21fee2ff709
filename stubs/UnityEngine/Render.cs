// Stand-in for the Unity engine's camera, renderers, text meshes, audio and particles: no drawing;
// placeholder sizes give bounds, and what a player would see or hear is printed as one line.
using System;
using System.Linq;

namespace UnityEngine {
	public class Material {
		public Color color = Color.white;
		public Vector2 mainTextureScale = Vector2.one, mainTextureOffset;
	}

	public class Renderer : Component {
		/// <summary>Placeholder size in world units at scale 1.</summary>
		public Vector3 size = Vector3.one;
		public Vector3 meshScale = Vector3.one;
		public bool enabled = true;
		public Material material = new Material();
		internal bool? visible;
		protected virtual Vector3 BaseSize => size;
		/// <summary>
		/// These bounds are the placeholder size times meshScale and lossyScale, centred on the
		/// transform's position whatever the shape. Unity takes them from the renderer's actual
		/// geometry.
		/// </summary>
		public Bounds bounds {
			get {
				Vector3 s = Vector3.Scale(Vector3.Scale(BaseSize, meshScale), transform.lossyScale);
				return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
		internal static void CheckVisibility() {
			Camera cam = Camera.main;
			if (cam == null) return;
			Bounds view = cam.ViewBounds();
			foreach (Renderer r in Engine.ActiveComponents().OfType<Renderer>().ToList()) {
				if (!r.enabled || r.destroyed) continue;
				Bounds b = r.bounds;
				bool now = b.min.x <= view.max.x && b.max.x >= view.min.x && b.min.y <= view.max.y && b.max.y >= view.min.y;
				if (r.visible == now || r.visible == null && !now) { r.visible = now; continue; }
				r.visible = now;
				r.gameObject.SendMessage(now ? "OnBecameVisible" : "OnBecameInvisible");
			}
		}
	}

	public class Sprite : Object { public Bounds bounds = new Bounds(Vector3.zero, Vector3.one); }
	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		protected override Vector3 BaseSize => sprite != null ? sprite.bounds.size : size;
	}

	public class Camera : Behaviour {
		public float orthographicSize = 3.2f;
		public static Camera main => Engine.ActiveComponents().OfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
		internal Bounds ViewBounds() {
			tk2dCamera tk = GetComponent<tk2dCamera>();
			float h = orthographicSize / (tk != null && tk.ZoomFactor > 0 ? tk.ZoomFactor : 1);
			return new Bounds(transform.position, new Vector3(2 * h * Screen.width / Screen.height, 2 * h, 0));
		}
		public Vector3 ViewportToWorldPoint(Vector3 v) {
			Bounds b = ViewBounds();
			return new Vector3(b.min.x + v.x * b.size.x, b.min.y + v.y * b.size.y, transform.position.z + v.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 p) {
			Bounds b = ViewBounds();
			return new Vector3((p.x - b.min.x) / b.size.x, (p.y - b.min.y) / b.size.y, p.z - transform.position.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
		public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
	}

	internal static class Show {
		internal static void Text(Component c, string text) => Console.WriteLine("[text] " + c.name + ": " + (text ?? "").Replace("\r", "").Replace("\n", " / "));
	}

	public class TextMesh : Component {
		string text_ = "";
		public Color color = Color.white;
		public string text { get => text_; set { if (value != text_) { text_ = value; Show.Text(this, value); } } }
	}

	public class AudioClip : Object { public float length = 1; }
	public static class AudioListener { public static float volume = 1; }
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool mute;
		public float pitch = 1, volume = 1;
		public void Play() { if (!mute && AudioListener.volume > 0) Console.WriteLine("[sound] " + name); }
		/// <summary>
		/// Play only prints this source's name. PlayOneShot ignores both its clip and its volume
		/// scale and just calls Play, while Unity plays the given clip at that scale.
		/// </summary>
		public void PlayOneShot(AudioClip c, float volumeScale = 1) => Play();
	}

	public class ParticleSystem : Component { public bool enableEmission = true; }
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		string text_ = "";
		public string text { get => text_; set { if (value != text_) { text_ = value; Show.Text(this, value); } } }
	}
}
