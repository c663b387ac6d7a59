// Stand-in for the Unity engine's core (UnityEngine): objects, components, behaviours with their
// messages and coroutines, transforms, values, time, input, camera and 2D trigger physics. Only
// what the game's scripts call; the host's side (frames, taps, the screen) is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		static int count;
		internal readonly int id = ++count;
		internal bool destroyed;
		string _name;
		public virtual string name { get { return _name; } set { _name = value; } }

		public static bool operator ==(Object a, Object b) {
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public static implicit operator bool(Object o) { return o != null; }

		public static Object Instantiate(Object original) {
			return Host.Clone(original is Component c ? c.gameObject : (GameObject)original);
		}
		/// <summary>
		/// The rotation argument is ignored; Unity applies it to the clone.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject g = Host.Clone((GameObject)original);
			g.transform.position = position;
			return g;
		}
		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { if (obj != null) Host.destroyQueue.Add((obj, Host.time + t)); }
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool asset;
		bool active = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool ui) {
			this.name = name;
			transform = ui ? new RectTransform() : new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Host.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && !asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) {
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) Host.ActiveChanged(this, !was);
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour mb && activeInHierarchy && !Host.loading) mb.Wake();
			return c;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		/// <summary>
		/// A message that no behaviour answers is dropped silently, while Unity's default,
		/// RequireReceiver, logs an error.
		/// </summary>
		public void SendMessage(string methodName, object value) {
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
				mb.Call(methodName, value == null ? null : new[] { value });
		}

		/// <summary>
		/// Only the plain name is compared, so a path with slashes, which Unity's Find accepts,
		/// matches nothing unless an object has that exact name.
		/// </summary>
		public static GameObject Find(string name) {
			return Host.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Host.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Renderer renderer { get { return gameObject.renderer; } }
		public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }
		public Animation animation { get { return gameObject.animation; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Collider2D collider2D { get { return gameObject.collider2D; } }
		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
		// Per-frame work of the engine's own components (animation, particles, sound).
		internal virtual void Tick(float dt, float realDt) { }
	}

	public class Behaviour : Component {
		bool _enabled = true;
		public bool enabled {
			get { return _enabled; }
			set {
				if (_enabled == value) return;
				_enabled = value;
				if (this is MonoBehaviour mb && mb.awake && gameObject.activeInHierarchy) mb.Call(value ? "OnEnable" : "OnDisable", null);
			}
		}
	}

	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

	public class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }

	public class Coroutine {
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal string name;
		internal object wait;
		internal double until;
		internal int frame;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awake, started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo Method(Type t, string name) {
			if (!methods.TryGetValue((t, name), out MethodInfo m)) {
				for (Type k = t; m == null && k != null && k != typeof(MonoBehaviour); k = k.BaseType)
					m = k.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				methods[(t, name)] = m;
			}
			return m;
		}

		// Calls a message by name as Unity does, private ones too; a coroutine method is started.
		internal object Call(string name, object[] args) {
			MethodInfo m = Method(GetType(), name);
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 0) args = null;
			else if (args != null && ps[0].ParameterType.IsPrimitive) args = new[] { Convert.ChangeType(args[0], ps[0].ParameterType) };
			try {
				object r = m.Invoke(this, args);
				if (r is IEnumerator e) return StartCoroutine(e);
				return r;
			} catch (TargetInvocationException ex) {
				Host.Error(ex.InnerException);
				return null;
			}
		}

		internal void Wake() {
			if (awake) return;
			awake = true;
			Call("Awake", null);
			if (enabled) Call("OnEnable", null);
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Run(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value) {
			MethodInfo m = Method(GetType(), methodName);
			object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
			return Run((IEnumerator)m.Invoke(this, args), methodName);
		}
		public void StopCoroutine(string methodName) {
			foreach (Coroutine c in coroutines.Where(c => c.name == methodName).ToList()) { c.done = true; coroutines.Remove(c); }
		}
		public void StopAllCoroutines() {
			foreach (Coroutine c in coroutines) c.done = true;
			coroutines.Clear();
		}

		Coroutine Run(IEnumerator routine, string name) {
			Coroutine c = new Coroutine { name = name };
			// On an inactive object the coroutine is returned already done without running, where
			// Unity logs an error instead.
			if (!gameObject.activeInHierarchy) { c.done = true; return c; }
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		// Runs the coroutine to its next yield and records what it waits for.
		internal void Advance(Coroutine c) {
			while (!c.done) {
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); } catch (Exception ex) { Host.Error(ex); more = false; c.stack.Clear(); }
				if (!more) {
					if (c.stack.Count > 0) c.stack.Pop();
					if (c.stack.Count == 0) { c.done = true; coroutines.Remove(c); }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator inner) { c.stack.Push(inner); continue; }
				c.wait = y;
				c.frame = Host.frame;
				c.until = y is WaitForSeconds w ? Host.time + w.seconds : 0;
				return;
			}
		}

		internal bool Ready(Coroutine c) {
			if (c.frame == Host.frame) return false;
			if (c.wait is WaitForSeconds) return Host.time >= c.until - 1e-6;
			if (c.wait is Coroutine other) return other.done;
			if (c.wait is WWW www) return www.isDone;
			return true;
		}
	}

	public class Transform : Component, IEnumerable {
		internal Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		internal float angle;

		public Transform parent {
			get { return _parent; }
			set {
				if (_parent != null) _parent.children.Remove(this);
				_parent = value;
				if (value != null) value.children.Add(this);
			}
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public void SetSiblingIndex(int index) {
			if (_parent == null) return;
			_parent.children.Remove(this);
			_parent.children.Insert(Math.Min(index, _parent.children.Count), this);
		}
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		internal float worldAngle { get { return angle + (_parent == null ? 0 : _parent.worldAngle); } }
		public Vector3 lossyScale {
			get { Vector3 p = _parent == null ? Vector3.one : _parent.lossyScale; return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z); }
		}
		public Vector3 position {
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}
		internal Vector3 TransformPoint(Vector3 p) {
			Vector3 s = lossyScale;
			return position + Rotate(new Vector3(p.x * s.x, p.y * s.y, p.z * s.z), worldAngle);
		}
		internal Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 s = lossyScale, d = Rotate(p - position, -worldAngle);
			return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
		}
		static Vector3 Rotate(Vector3 v, float deg) {
			double r = deg * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
			return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
		}

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }
		public void Translate(Vector3 t, Space relativeTo) {
			if (relativeTo == Space.World) position = position + t;
			else localPosition += Rotate(t, angle);
		}
		/// <summary>
		/// Only the z part of the axis is used, as one 2D angle in degrees, and relativeTo is
		/// ignored; Unity rotates in 3D in the given space.
		/// </summary>
		public void Rotate(Vector3 axis, float angle, Space relativeTo) { this.angle += axis.z * angle; }
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta;
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = value; } }
	}

	public enum Space { World, Self }

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public override string ToString() { return string.Format("({0:0.00}, {1:0.00})", x, y); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0) { }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
		public override string ToString() { return string.Format("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z); }
	}

	public struct Quaternion { public static Quaternion identity { get { return new Quaternion(); } } }

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color operator *(Color c, float d) { return new Color(c.r * d, c.g * d, c.b * d, c.a * d); }
		public override string ToString() { return string.Format("RGBA({0:0.00}, {1:0.00}, {2:0.00}, {3:0.00})", r, g, b, a); }
	}

	public struct Bounds {
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
	}

	public struct LayerMask {
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	public static class Mathf {
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
	}

	public static class Random {
		internal static System.Random rng = new System.Random();
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}

	public static class Time {
		public static float deltaTime;
		public static float timeScale = 1;
		public static float time { get { return (float)Host.time; } }
	}

	public static class Input {
		public static Vector3 mousePosition;
		internal static bool held, down, up;
		/// <summary>
		/// Only button 0 is tracked; buttons 1 and 2, which Unity also reports, always give false
		/// here.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
	}

	public static class Screen {
		/// <summary>
		/// Fixed portrait values, changeable by the host, where Unity reports the real display
		/// size.
		/// </summary>
		public static int width = 1080, height = 1920;
		public static int sleepTimeout;
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5;
		public static Camera main {
			get { GameObject g = Host.objects.FirstOrDefault(o => o.tag == "MainCamera" && o.activeInHierarchy); return g == null ? null : g.GetComponent<Camera>(); }
		}
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			float h = orthographicSize * 2, w = h * Screen.width / Screen.height;
			Vector3 c = transform.position;
			// Orthographic only, and the camera's rotation is ignored; p.z passes through
			// unchanged, while Unity takes it as a distance in front of the camera.
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * w, c.y + (p.y / Screen.height - 0.5f) * h, p.z);
		}
		internal Vector3 WorldToScreenPoint(Vector3 p) {
			float h = orthographicSize * 2, w = h * Screen.width / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / w + 0.5f) * Screen.width, ((p.y - c.y) / h + 0.5f) * Screen.height, 0);
		}
	}

	public class Collider2D : Behaviour {
		internal virtual bool Contains(Vector2 p) { return false; }
		internal virtual bool Overlaps(Collider2D o) { return false; }
	}

	// A box from the object's position and scale; rotation is ignored.
	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);
		public Vector2 center;
		internal void Box(out Vector2 min, out Vector2 max) {
			Vector3 s = transform.lossyScale, p = transform.position;
			float hw = Math.Abs(size.x * s.x) / 2, hh = Math.Abs(size.y * s.y) / 2;
			Vector2 c = new Vector2(p.x + center.x * Math.Abs(s.x), p.y + center.y * Math.Abs(s.y));
			min = new Vector2(c.x - hw, c.y - hh);
			max = new Vector2(c.x + hw, c.y + hh);
		}
		internal override bool Contains(Vector2 p) {
			Box(out Vector2 a, out Vector2 b);
			return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y;
		}
		internal override bool Overlaps(Collider2D other) {
			if (!(other is BoxCollider2D o)) return false;
			Box(out Vector2 a, out Vector2 b);
			o.Box(out Vector2 c, out Vector2 d);
			return a.x < d.x && c.x < b.x && a.y < d.y && c.y < b.y;
		}
	}

	public static class Physics2D {
		public static Collider2D OverlapPoint(Vector2 point, int layerMask) {
			return Host.Colliders().LastOrDefault(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.Contains(point));
		}
	}

	public static class Debug {
		/// <summary>
		/// A null message throws here, where Unity logs "Null".
		/// </summary>
		public static void Log(object message) { Host.Print(message.ToString()); }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application {
		public static NetworkReachability internetReachability {
			get { return Host.online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}
		/// <summary>
		/// Only prints the address; no browser is opened.
		/// </summary>
		public static void OpenURL(string url) { Host.Print("OpenURL " + url); }
	}

	// Kept in a file between runs; Host.prefsPath sets where.
	public static class PlayerPrefs {
		static Dictionary<string, int> values;
		static Dictionary<string, int> Values() {
			if (values == null) {
				values = new Dictionary<string, int>();
				if (System.IO.File.Exists(Host.prefsPath))
					foreach (string line in System.IO.File.ReadAllLines(Host.prefsPath)) {
						string[] kv = line.Split('=');
						if (kv.Length == 2 && int.TryParse(kv[1], out int v)) values[kv[0]] = v;
					}
			}
			return values;
		}
		internal static void Reload() { values = null; }
		public static int GetInt(string key, int defaultValue = 0) { return Values().TryGetValue(key, out int v) ? v : defaultValue; }
		/// <summary>
		/// Each SetInt rewrites the whole file at once, while Unity keeps changes in memory until
		/// PlayerPrefs.Save or quit.
		/// </summary>
		public static void SetInt(string key, int value) {
			Values()[key] = value;
			System.IO.File.WriteAllLines(Host.prefsPath, values.Select(kv => kv.Key + "=" + kv.Value));
		}
	}
}
