// Stand-in for the Unity engine's player loop: the running scene, messages, coroutines, cloning,
// scene loading and frame stepping. Engine is the host-facing entry used by play/ and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public class WaitForEndOfFrame : YieldInstruction { }
	public class WaitForFixedUpdate : YieldInstruction { }

	public class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;
	}

	public static class Engine {
		static List<GameObject> roots = new List<GameObject>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static List<string> sceneOrder = new List<string>();
		static Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		static List<GameObject> building;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static string pendingLoad;
		static float fixedTime;
		internal static bool quitting;
		internal static int loadedLevel;
		internal static string loadedLevelName;

		public static void RegisterScene(string name, Action builder) { if (!scenes.ContainsKey(name)) sceneOrder.Add(name); scenes[name] = builder; }
		public static void RegisterPrefab(string name, Object prefab) { prefabs[name] = prefab; }
		internal static Object Prefab(string name) => prefabs.TryGetValue(name, out Object o) ? o : null;
		internal static int SceneIndex(string name) => sceneOrder.IndexOf(name);
		internal static string SceneName(int index) => sceneOrder[index];

		/// <summary>Marks a built object as a prefab: outside the scene, never run.</summary>
		public static T MakePrefab<T>(T obj) where T : Object {
			GameObject g = obj as GameObject ?? (obj as Component).gameObject;
			g.prefab = true; roots.Remove(g);
			return obj;
		}

		/// <summary>Forgets every object and all state, silently (for tests).</summary>
		public static void Reset() {
			foreach (GameObject g in roots.SelectMany(r => Tree(r, false)).ToList()) { g.destroyed = true; g.components.ForEach(c => c.destroyed = true); }
			roots.Clear(); coroutines.Clear(); destroyQueue.Clear(); prefabs.Clear();
			pendingLoad = null; building = null; quitting = false; fixedTime = 0; additiveLoads.Clear();
			// Screen.dpi goes back to 160 here, so DpToPixel's factor is 160 / 160 = 1 and styles
			// keep their sizes; on a device Unity reports the real dpi.
			Time.Reset(); Input.Reset(); GUI.Reset(); Physics2D.Reset(); Screen.width = 960; Screen.height = 640; Screen.dpi = 160;
		}

		// ---- objects ----
		internal static void Register(GameObject g) { roots.Add(g); building?.Add(g); }
		internal static void Reparented(GameObject g) {
			if (g.transform.parent == null) { if (!roots.Contains(g) && !g.prefab) roots.Add(g); }
			else { roots.Remove(g); g.prefab = false; }
		}
		internal static IEnumerable<GameObject> Tree(GameObject g, bool activeOnly) {
			if (g.destroyed || activeOnly && !g.activeSelf) yield break;
			yield return g;
			foreach (Transform c in g.transform.children.ToList()) foreach (GameObject d in Tree(c.gameObject, activeOnly)) yield return d;
		}
		internal static IEnumerable<GameObject> ActiveObjects() => roots.ToList().SelectMany(r => Tree(r, true));
		internal static IEnumerable<Component> ActiveComponents() => ActiveObjects().SelectMany(g => g.components.ToList()).Where(c => !c.destroyed && (!(c is Behaviour b) || b.enabled_));

		internal static void Wake(Component c) {
			if (building != null || c.awake || c.destroyed) return;
			c.awake = true;
			Send(c, "Awake", null);
			if (!c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled_)) Send(c, "OnEnable", null);
		}
		internal static void ActiveChanged(GameObject g, bool nowActive) {
			foreach (GameObject o in g.transform.children.SelectMany(c => Tree(c.gameObject, true)).Prepend(g).ToList())
				foreach (Component c in o.components.ToList()) {
					if (nowActive) { if (!c.awake) Wake(c); else if (!(c is Behaviour b) || b.enabled_) Send(c, "OnEnable", null); }
					else {
						if (c.awake && (!(c is Behaviour b) || b.enabled_)) Send(c, "OnDisable", null);
						if (c is MonoBehaviour m) StopCoroutines(m);
					}
				}
		}
		internal static void QueueDestroy(Object o, float t) { destroyQueue.Add((o, Time.time + t)); }
		internal static void DestroyNow(Object o) {
			if (o.destroyed) return;
			if (o is GameObject g) {
				foreach (GameObject d in Tree(g, false).Reverse().ToList()) {
					bool act = d.activeInHierarchy;
					foreach (Component c in d.components.ToList()) Kill(c, act);
					d.destroyed = true;
				}
				g.transform.parent?.children.Remove(g.transform);
				roots.Remove(g);
			} else if (o is Component c) { Kill(c, c.gameObject.activeInHierarchy); c.gameObject.components.Remove(c); }
			else o.destroyed = true;
		}
		static void Kill(Component c, bool active) {
			if (c.destroyed) return;
			if (c.awake && active && (!(c is Behaviour b) || b.enabled_)) Send(c, "OnDisable", null);
			if (c.awake) Send(c, "OnDestroy", null);
			if (c is MonoBehaviour m) StopCoroutines(m);
			c.destroyed = true;
		}

		// ---- messages ----
		static MethodInfo Method(Type t, string name) {
			if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
			for (Type k = t; k != null && m == null; k = k.BaseType)
				m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[(t, name)] = m;
		}
		internal static void Send(Component c, string name, object arg) {
			MethodInfo m = Method(c.GetType(), name);
			if (m == null || c.destroyed) return;
			object r;
			try {
				r = m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null);
			} catch (TargetInvocationException e) {
				Console.WriteLine("[error] " + c.GetType().Name + "." + name + ": " + e.InnerException);
				return;
			}
			// Any message that returns an IEnumerator starts a coroutine here, Update included;
			// Unity does this only for messages such as Start.
			if (r is IEnumerator e2 && c is MonoBehaviour mb) StartCoroutine(mb, e2);
		}
		static void Broadcast(string name, Func<Component, bool> filter = null, object arg = null) {
			foreach (Component c in ActiveComponents().ToList())
				if (!c.destroyed && c.gameObject.activeInHierarchy && (filter == null || filter(c))) Send(c, name, arg);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Resume(co);
			return co;
		}
		internal static void StopCoroutines(MonoBehaviour m) { foreach (Coroutine c in coroutines.Where(c => c.owner == (object)m)) c.done = true; }
		static void Resume(Coroutine co) {
			if (co.done) return;
			bool more;
			try { more = co.routine.MoveNext(); } catch (Exception e) { Console.WriteLine("[error] coroutine of " + co.owner.GetType().Name + ": " + e); more = false; }
			if (!more) { co.done = true; return; }
			co.wait = co.routine.Current;
			co.frame = Time.frameCount;
			if (co.wait is WaitForSeconds w) co.until = Time.time + w.seconds;
		}
		static void RunCoroutines(Func<Coroutine, bool> ready) {
			foreach (Coroutine co in coroutines.ToList()) {
				if (co.done) continue;
				if ((object)co.owner == null || co.owner.destroyed) { co.done = true; continue; }
				if (ready(co)) Resume(co);
			}
			coroutines.RemoveAll(c => c.done);
		}
		static bool Normal(Coroutine co) => co.wait switch {
			WaitForSeconds _ => Time.time >= co.until - 1e-5f,
			WaitForEndOfFrame _ => false,
			WaitForFixedUpdate _ => false,
			Coroutine inner => inner.done,
			WWW www => www.isDone && Time.frameCount > co.frame,
			_ => Time.frameCount > co.frame
		};

		// ---- cloning ----
		internal static Object Clone(Object original) {
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<GameObject> made = new List<GameObject>();
			GameObject copy = CloneTree(src, null, map, made);
			copy.name = src.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> p in map) if (p.Key is Component c) CopyFields(c, (Component)p.Value, map);
			foreach (GameObject g in made) foreach (Component c in g.components) FillSerializable(c);
			if (copy.activeInHierarchy) foreach (GameObject g in Tree(copy, true).ToList()) foreach (Component c in g.components.ToList()) Wake(c);
			return original is GameObject ? copy : map[original];
		}
		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<GameObject> made) {
			List<GameObject> saved = building; building = null;
			GameObject g = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeSelf_ = src.activeSelf_ };
			building = saved; building?.Add(g);
			if (parent != null) { roots.Remove(g); g.transform.parent = parent; }
			made.Add(g);
			map[src] = g; map[src.transform] = g.transform;
			g.transform.localPosition = src.transform.localPosition; g.transform.localRotation = src.transform.localRotation; g.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components.Skip(1).Where(c => !c.destroyed)) {
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = g; g.components.Add(n); map[c] = n;
				if (c is Behaviour b) ((Behaviour)n).enabled_ = b.enabled_;
			}
			foreach (Transform ch in src.transform.children.Where(c => !c.destroyed)) CloneTree(ch.gameObject, g.transform, map, made);
			return g;
		}
		static readonly Assembly stubs = typeof(Engine).Assembly;
		static IEnumerable<FieldInfo> Fields(Type t) {
			// Only public, writable fields not marked NonSerialized are copied (plus any field of
			// the stub types), so a private field marked SerializeField in a game script is not
			// copied, though Unity's Instantiate copies it.
			for (Type k = t; k != typeof(Component) && k != typeof(Behaviour) && k != typeof(MonoBehaviour) && k != typeof(Transform) && k != null; k = k.BaseType)
				foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && (f.IsPublic || k.Assembly == stubs) && !f.IsNotSerialized) yield return f;
		}
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
			foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
		}
		static object CopyValue(object v, Dictionary<Object, Object> map) {
			switch (v) {
				case null: return null;
				case Object o: return map.TryGetValue(o, out Object m) ? m : o;
				case string _: return v;
				case Array a:
					Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
					return na;
				case IList l when v.GetType().IsGenericType:
					IList nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (object e in l) nl.Add(CopyValue(e, map));
					return nl;
			}
			Type t = v.GetType();
			if (t.IsClass && t.IsSerializable && !(v is Delegate)) {
				object n = Activator.CreateInstance(t, true);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) f.SetValue(n, CopyValue(f.GetValue(v), map));
				return n;
			}
			// Other values, such as instances of classes not marked Serializable, are shared with
			// the original; Unity does not copy such unserialized fields.
			return v;
		}
		/// <summary>Null public fields of serializable types get empty values, as Unity's serializer gives.</summary>
		internal static void FillSerializable(object o, int depth = 0) {
			if (depth > 3 || o.GetType().Assembly == stubs && o is Component) return;
			foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
				if (f.IsInitOnly || f.GetValue(o) != null) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(o, "");
				else if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(t));
				else if (t.IsClass && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null) {
					object n = Activator.CreateInstance(t); f.SetValue(o, n); FillSerializable(n, depth + 1);
				}
			}
		}

		// ---- scenes ----
		/// <summary>Runs a scene builder; the new objects then get Awake and OnEnable before any Start.</summary>
		public static void Build(Action builder) {
			List<GameObject> made = building = new List<GameObject>();
			try { builder(); } finally { building = null; }
			foreach (GameObject g in made.Where(g => g.activeInHierarchy).ToList())
				foreach (Component c in g.components.ToList()) if (g.activeInHierarchy) Wake(c);
		}
		internal static void RequestLoad(string name) { pendingLoad = name; }
		public static void LoadNow(string name, bool additive = false) {
			if (!additive) {
				foreach (GameObject g in roots.Where(r => !r.keep).ToList()) DestroyNow(g);
				loadedLevel = SceneIndex(name); loadedLevelName = name;
			}
			Console.WriteLine("[scene] " + name);
			if (scenes.TryGetValue(name, out Action b)) Build(b);
		}

		// ---- frames ----
		/// <summary>Runs one frame of 1/60 s of game time.</summary>
		public static void Step() {
			// Every frame is exactly 1/60 s scaled by timeScale, so timeScale 0.5 gives deltaTime
			// 1/120; in Unity deltaTime follows the real frame time.
			Time.frameCount++;
			Time.deltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;
			float frameDelta = Time.deltaTime;
			Starts();
			fixedTime += frameDelta;
			while (fixedTime >= Time.fixedDeltaTime - 1e-6f) {
				fixedTime -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				Physics2D.Step();
				RunCoroutines(co => co.wait is WaitForFixedUpdate);
			}
			Time.deltaTime = frameDelta;
			Input.Dispatch();
			Starts();
			Broadcast("Update", c => c is MonoBehaviour m && m.started);
			RunCoroutines(Normal);
			Broadcast("LateUpdate", c => c is MonoBehaviour m && m.started);
			Renderer.CheckVisibility();
			GUI.Frame(() => Broadcast("OnGUI", c => c is MonoBehaviour m && m.started));
			RunCoroutines(co => co.wait is WaitForEndOfFrame);
			foreach ((Object o, float at) d in destroyQueue.Where(d => d.at <= Time.time + 1e-5f).ToList()) { destroyQueue.Remove(d); DestroyNow(d.o); }
			Input.Advance();
			if (pendingLoad != null) { string n = pendingLoad; pendingLoad = null; LoadNow(n); }
			if (additiveLoads.Count > 0) { List<string> l = additiveLoads.ToList(); additiveLoads.Clear(); foreach (string n in l) LoadNow(n, true); }
		}
		/// <summary>Start, before the first physics step or Update of a newly active script.</summary>
		static void Starts() {
			foreach (Component c in ActiveComponents().ToList())
				if (c is MonoBehaviour m && !m.started && !m.destroyed && m.gameObject.activeInHierarchy && m.enabled_) { m.started = true; Send(m, "Start", null); }
		}
		internal static List<string> additiveLoads = new List<string>();
		public static void Run(float seconds) { for (int n = (int)Math.Round(seconds * 60); n > 0 && !quitting; n--) Step(); }

		/// <summary>Quits as the player does: OnApplicationQuit to all, then PlayerPrefs are written.</summary>
		public static void Quit() {
			Broadcast("OnApplicationQuit");
			PlayerPrefs.Save();
			quitting = true;
		}
		public static bool HasQuit => quitting;
		public static void Pause(bool paused) => Broadcast("OnApplicationPause", null, paused);
		public static IEnumerable<GameObject> Objects => ActiveObjects();
	}
}
