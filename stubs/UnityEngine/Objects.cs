// Stand-in for the Unity engine's objects: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public class ExecuteInEditMode : Attribute { }

	public class Object {
		internal bool destroyed;
		public virtual string name { get; set; }

		public static bool operator ==(Object a, Object b) {
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
		public override int GetHashCode() => base.GetHashCode();
		/// <summary>
		/// Gives only the name here; Unity's ToString also adds the type in brackets after the
		/// name.
		/// </summary>
		public override string ToString() => name;

		public static void Destroy(Object o, float t = 0) { if (o != null) Engine.QueueDestroy(o, t); }
		public static void DontDestroyOnLoad(Object o) {
			GameObject g = o as GameObject ?? (o as Component)?.gameObject;
			// Marks the whole root as kept even when the object is a child; Unity applies
			// DontDestroyOnLoad only to root objects and to components on them.
			if (g != null) g.transform.root.gameObject.keep = true;
		}
		public static Object Instantiate(Object original) => Engine.Clone(original);
		public static Object FindObjectOfType(Type type) => Engine.ActiveComponents().FirstOrDefault(type.IsInstanceOfType);
		public static Object[] FindObjectsOfType(Type type) => Engine.ActiveComponents().Where(type.IsInstanceOfType).ToArray();
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool activeSelf_ = true, keep, prefab;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			Engine.Register(this);
		}
		public GameObject gameObject => this;
		public Transform transform => (Transform)components[0];
		public bool activeSelf => activeSelf_;
		public bool activeInHierarchy => !destroyed && activeSelf_ && (transform.parent == null ? !prefab : transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) {
			if (value == activeSelf_) return;
			bool was = activeInHierarchy;
			activeSelf_ = value;
			if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Engine.FillSerializable(c);
			if (activeInHierarchy) Engine.Wake(c);
			return c;
		}
		public T GetComponent<T>() where T : class => GetComponent(typeof(T)) as T;
		public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		public Component GetComponent(string type) => components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
		public T GetComponentInChildren<T>() where T : class => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() where T : class => Engine.Tree(this, true).SelectMany(g => g.components).Where(c => !c.destroyed).OfType<T>().ToArray();

		public void SendMessage(string method, object arg = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) {
			// The options argument is ignored here, so nothing reports a message that no component
			// receives, unlike Unity with RequireReceiver.
			foreach (Component c in components.ToArray()) Engine.Send(c, method, arg);
		}
		public void BroadcastMessage(string method, object arg = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) {
			foreach (GameObject g in Engine.Tree(this, true).ToList()) g.SendMessage(method, arg, o);
		}
		public void BroadcastMessage(string method, SendMessageOptions o) => BroadcastMessage(method, null, o);

		public Renderer renderer => GetComponent<Renderer>();
		public Collider2D collider2D => GetComponent<Collider2D>();
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public AudioSource audio => GetComponent<AudioSource>();

		/// <summary>
		/// Matches the whole name only; Unity also reads a name that contains '/' as a path through
		/// the hierarchy.
		/// </summary>
		public static GameObject Find(string name) => Engine.ActiveObjects().FirstOrDefault(g => g.name == name);
		/// <summary>
		/// A tag that is not defined simply finds nothing here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Engine.ActiveObjects().FirstOrDefault(g => g.tag == tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.ActiveObjects().Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public Renderer renderer => gameObject.renderer;
		public Collider2D collider2D => gameObject.collider2D;
		public Rigidbody2D rigidbody2D => gameObject.rigidbody2D;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public AudioSource audio => gameObject.audio;
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public Component GetComponent(string type) => gameObject.GetComponent(type);
		public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() where T : class => gameObject.GetComponentsInChildren<T>();
		public void SendMessage(string m, object arg = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(m, arg, o);
		public void BroadcastMessage(string m, object arg = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) => gameObject.BroadcastMessage(m, arg, o);
		public void BroadcastMessage(string m, SendMessageOptions o) => gameObject.BroadcastMessage(m, null, o);
		internal bool awake, started;
	}

	public class Behaviour : Component {
		internal bool enabled_ = true;
		public bool enabled {
			get => enabled_;
			set {
				if (enabled_ == value) return;
				enabled_ = value;
				if (gameObject.activeInHierarchy && awake) Engine.Send(this, value ? "OnEnable" : "OnDisable", null);
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public void StopAllCoroutines() => Engine.StopCoroutines(this);
	}

	public class Transform : Component, IEnumerable {
		Vector3 localPosition_, localScale_ = Vector3.one;
		Quaternion localRotation_ = Quaternion.identity;
		Transform parent_;
		internal List<Transform> children = new List<Transform>();

		public Transform parent {
			get => parent_;
			set {
				Vector3 p = position; Quaternion r = rotation; Vector3 s = lossyScale;
				parent_?.children.Remove(this);
				parent_ = value;
				value?.children.Add(this);
				Engine.Reparented(gameObject);
				position = p; rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale_ = new Vector3(Div(s.x, ps.x, localScale_.x), Div(s.y, ps.y, localScale_.y), Div(s.z, ps.z, localScale_.z));
			}
		}
		static float Div(float a, float b, float keep) => b == 0 ? keep : a / b;
		public Transform root => parent_ == null ? this : parent_.root;
		public IEnumerator GetEnumerator() => children.Where(c => !c.destroyed).ToList().GetEnumerator();

		public Vector3 localPosition { get => localPosition_; set => localPosition_ = value; }
		public Vector3 localScale { get => localScale_; set => localScale_ = value; }
		public Quaternion localRotation { get => localRotation_; set => localRotation_ = value.Normalized(); }
		public Vector3 lossyScale => parent_ == null ? localScale_ : Vector3.Scale(parent_.lossyScale, localScale_);
		public Quaternion rotation {
			get => parent_ == null ? localRotation_ : parent_.rotation * localRotation_;
			set => localRotation_ = (parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value).Normalized();
		}
		public Vector3 position {
			get => parent_ == null ? localPosition_ : parent_.TransformPoint(localPosition_);
			set {
				if (parent_ == null) { localPosition_ = value; return; }
				Vector3 l = Quaternion.Inverse(parent_.rotation) * (value - parent_.position), s = parent_.lossyScale;
				localPosition_ = new Vector3(Div(l.x, s.x, localPosition_.x), Div(l.y, s.y, localPosition_.y), Div(l.z, s.z, localPosition_.z));
			}
		}
		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
	}
}
