// Stand-in for the Unity engine's 2D physics, plainly: box colliders, bodies moved by gravity and
// velocity each fixed step, contacts with their messages, and casts as sweeps against boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Collider2D : Behaviour {
		public bool isTrigger;
		public virtual Bounds bounds => renderer != null ? renderer.bounds : new Bounds(transform.position, Vector3.zero);
		internal Rigidbody2D body { get { for (Transform t = transform; t != null; t = t.parent) if (t.gameObject.rigidbody2D is Rigidbody2D b) return b; return null; } }
	}
	public class BoxCollider2D : Collider2D {
		/// <summary>Zero: sized from the renderer.</summary>
		public Vector2 size, center;
		public override Bounds bounds {
			get {
				if (size == Vector2.zero) return base.bounds;
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position + new Vector3(center.x * s.x, center.y * s.y), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
			}
		}
	}
	public class BoxCollider : Component {
		public bool enabled = true;
		public Bounds bounds => renderer != null ? renderer.bounds : new Bounds(transform.position, Vector3.one);
	}
	public class Rigidbody : Component { public Vector3 velocity; }

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float angularVelocity, mass = 1, gravityScale = 1;
		public bool isKinematic;
		internal Vector2 force;
		public void AddForce(Vector2 f) { if (gameObject.activeInHierarchy) force += f; }
	}

	public class Collision2D {
		public Collider2D collider;
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
	}

	public struct RaycastHit2D {
		public Collider2D collider;
		public float distance;
		public Transform transform => collider != null ? collider.transform : null;
		public static implicit operator bool(RaycastHit2D h) => h.collider != null;
	}

	public static class Physics2D {
		public static Vector2 gravity = new Vector2(0, -9.81f);
		static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
		internal static void Reset() { contacts.Clear(); }
		const float Touch = 0.01f;

		static List<Collider2D> Colliders() => Engine.ActiveComponents().OfType<Collider2D>().ToList();

		internal static void Step() {
			float dt = Time.fixedDeltaTime;
			foreach (Rigidbody2D rb in Engine.ActiveComponents().OfType<Rigidbody2D>().ToList()) {
				if (!rb.isKinematic) rb.velocity += gravity * rb.gravityScale * dt + rb.force / rb.mass * dt;
				rb.force = Vector2.zero;
				rb.transform.position += (Vector3)(rb.velocity * dt);
				if (rb.angularVelocity != 0) { Vector3 e = rb.transform.eulerAngles; e.z += rb.angularVelocity * dt; rb.transform.eulerAngles = e; }
			}
			List<Collider2D> all = Colliders();
			Dictionary<Collider2D, Rigidbody2D> body = all.ToDictionary(c => c, c => c.body);
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			foreach (Collider2D a in all.Where(c => body[c] != null)) {
				foreach (Collider2D b in all) {
					if (a.destroyed || b.destroyed || a == b || body[a] == body[b] || !a.enabled || !b.enabled || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
					if (body[b] != null && now.Contains((b, a))) continue;
					Bounds x = a.bounds, y = b.bounds;
					float dx = Math.Min(x.max.x - y.min.x, y.max.x - x.min.x), dy = Math.Min(x.max.y - y.min.y, y.max.y - x.min.y);
					if (dx < -Touch || dy < -Touch) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					Rigidbody2D ra = body[a];
					if (!trigger) {
						if (ra.isKinematic && (body[b] == null || body[b].isKinematic)) continue;
						if (dx > 0 && dy > 0 && !ra.isKinematic) Separate(ra, x, y, dx, dy);
					} else if (dx < 0 || dy < 0) continue;
					now.Add((a, b));
					bool fresh = !contacts.Contains((a, b));
					// Triggers get only enter messages and collisions only enter and stay; Unity
					// also sends OnTriggerStay2D, OnTriggerExit2D and OnCollisionExit2D.
					if (trigger) { if (fresh) { Tell(a, "OnTriggerEnter2D", b); Tell(b, "OnTriggerEnter2D", a); } }
					else {
						string m = fresh ? "OnCollisionEnter2D" : "OnCollisionStay2D";
						Tell(a, m, new Collision2D { collider = b }); Tell(b, m, new Collision2D { collider = a });
					}
				}
			}
			contacts = now;
		}
		static void Separate(Rigidbody2D rb, Bounds x, Bounds y, float dx, float dy) {
			Vector3 p = rb.transform.position;
			Vector2 v = rb.velocity;
			if (dx < dy) {
				float s = x.center.x < y.center.x ? -1 : 1;
				p.x += s * dx;
				if (v.x * s < 0) v.x = 0;
			} else {
				float s = x.center.y < y.center.y ? -1 : 1;
				p.y += s * dy;
				if (v.y * s < 0) v.y = 0;
			}
			rb.transform.position = p; rb.velocity = v;
		}
		static void Tell(Collider2D c, string message, object arg) {
			if (c.destroyed) return;
			c.gameObject.SendMessage(message, arg);
			Rigidbody2D b = c.body;
			if (b != null && b.gameObject != c.gameObject) b.gameObject.SendMessage(message, arg);
		}

		static IEnumerable<RaycastHit2D> Sweep(Vector2 origin, Vector2 half, Vector2 dir, float distance, int mask) {
			Vector2 d = dir.normalized;
			foreach (Collider2D c in Colliders()) {
				if (!c.enabled || (mask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				float lo = 0, hi = float.PositiveInfinity;
				bool miss = false;
				for (int i = 0; i < 2 && !miss; i++) {
					float o = i == 0 ? origin.x : origin.y, v = i == 0 ? d.x : d.y;
					float mn = (i == 0 ? b.min.x - half.x : b.min.y - half.y), mx = (i == 0 ? b.max.x + half.x : b.max.y + half.y);
					if (Math.Abs(v) < 1e-9f) { miss = o < mn || o > mx; continue; }
					float t1 = (mn - o) / v, t2 = (mx - o) / v;
					lo = Math.Max(lo, Math.Min(t1, t2)); hi = Math.Min(hi, Math.Max(t1, t2));
				}
				if (miss || lo > hi || lo > distance) continue;
				yield return new RaycastHit2D { collider = c, distance = lo };
			}
		}
		/// <summary>
		/// A layerMask of -1 takes every layer, while Unity's default mask leaves out the Ignore
		/// Raycast layer.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1) =>
			Sweep(origin, Vector2.zero, direction, distance, layerMask).OrderBy(h => h.distance).FirstOrDefault();
		/// <summary>
		/// The circle is swept as a square whose half-side equals radius, so its corners can hit
		/// colliders that Unity's circle would pass.
		/// </summary>
		public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1) =>
			Sweep(origin, new Vector2(radius, radius), direction, distance, layerMask).OrderBy(h => h.distance).FirstOrDefault();
		/// <summary>
		/// The angle argument is ignored, so the box is never rotated, unlike in Unity.
		/// </summary>
		public static int BoxCastNonAlloc(Vector2 origin, Vector2 size, float angle, Vector2 direction, RaycastHit2D[] results, float distance = float.PositiveInfinity, int layerMask = -1) {
			RaycastHit2D[] hits = Sweep(origin, size / 2, direction, distance, layerMask).OrderBy(h => h.distance).Take(results.Length).ToArray();
			hits.CopyTo(results, 0);
			return hits.Length;
		}

		/// <summary>The object whose collider lies under a screen point, nearest the camera first.</summary>
		internal static GameObject ObjectAtScreen(Vector3 screen) {
			Camera cam = Camera.main;
			if (cam == null) return null;
			Vector3 p = cam.ScreenToWorldPoint(screen);
			bool Inside(Bounds b) => p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y;
			return Colliders().Where(c => c.enabled && Inside(c.bounds)).Select(c => c.gameObject)
				.Concat(Engine.ActiveComponents().OfType<BoxCollider>().Where(c => c.enabled && Inside(c.bounds)).Select(c => c.gameObject))
				.OrderBy(g => g.transform.position.z).FirstOrDefault();
		}
	}
}
