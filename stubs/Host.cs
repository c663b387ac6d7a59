// The host's side of the engine stand-in (not Unity API): loads a scene, runs frames of a fixed
// step, passes the player's pointer in, and lists what the screen shows. Used by the example and
// the tests only.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Host {
		public const float step = 0.02f;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(Object obj, double at)> destroyQueue = new List<(Object, double)>();
		internal static List<(double at, Action act)> timers = new List<(double, Action)>();
		internal static double time;
		internal static int frame;
		internal static bool loading;
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		public static bool online = true;
		public static string prefsPath = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "player.prefs";
		public static List<string> printed = new List<string>();
		public static List<string> errors = new List<string>();

		// A new, empty world: objects made from here on are the scene, woken by Ready().
		public static void Reset(int seed) {
			objects.Clear(); destroyQueue.Clear(); timers.Clear(); touching.Clear(); printed.Clear(); errors.Clear();
			time = 0; frame = 0; loading = true;
			Time.timeScale = 1; Time.deltaTime = 0;
			Input.held = Input.down = Input.up = false;
			Random.rng = new System.Random(seed);
			PlayerPrefs.Reload();
			Social.localUser = new Social.LocalUser();
			Advertisements.Advertisement.Reset();
		}

		public static void Ready() {
			loading = false;
			foreach (GameObject g in objects.Where(o => o.activeInHierarchy).ToList()) Wake(g);
		}

		// Marks an object as a prefab: an asset that never runs, only cloned.
		public static GameObject Prefab(GameObject g) { g.asset = true; return g; }
		public static GameObject UI(string name) { return new GameObject(name, true); }
		public static GameObject Get(string name) { return objects.FirstOrDefault(o => o.name == name && !o.asset); }

		public static void Print(string line) { printed.Add(line); Console.WriteLine(line); }
		internal static void Error(Exception e) { errors.Add(e.ToString()); Console.Error.WriteLine(e); }
		internal static void After(float seconds, Action act) { timers.Add((time + seconds, act)); }

		static void Wake(GameObject g) {
			foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList()) mb.Wake();
		}

		static IEnumerable<GameObject> Tree(GameObject g) {
			yield return g;
			foreach (Transform t in g.transform.children.ToList())
				foreach (GameObject c in Tree(t.gameObject)) yield return c;
		}

		internal static void ActiveChanged(GameObject g, bool active) {
			if (loading) return;
			foreach (GameObject o in Tree(g).Where(o => o.activeSelf || o == g))
				foreach (MonoBehaviour mb in o.components.OfType<MonoBehaviour>().ToList()) {
					if (active) {
						if (!mb.awake) mb.Wake();
						else if (mb.enabled) mb.Call("OnEnable", null);
					} else {
						mb.StopAllCoroutines();
						if (mb.awake && mb.enabled) mb.Call("OnDisable", null);
					}
				}
		}

		// Instantiate: the whole hierarchy with its components, references inside it pointing at
		// the clone; scripts keep their public fields, engine components all their state.
		internal static GameObject Clone(GameObject src) {
			var map = new Dictionary<Object, Object>();
			var pairs = new List<(Component from, Component to)>();
			GameObject root = CloneTree(src, null, map, pairs);
			root.name = src.name + "(Clone)";
			foreach (var (from, to) in pairs) {
				for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
					bool engine = t.Assembly == typeof(Host).Assembly;
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (engine || f.IsPublic) f.SetValue(to, Map(f.GetValue(from), map));
				}
				if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
				if (to is Animation a) a.Cloned();
				if (to is UI.Button button) button.Cloned();
			}
			if (!loading && root.activeInHierarchy) foreach (GameObject g in Tree(root).Where(o => o.activeInHierarchy)) Wake(g);
			return root;
		}

		static GameObject CloneTree(GameObject s, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs) {
			GameObject g = new GameObject(s.name, s.transform is RectTransform) { tag = s.tag, layer = s.layer };
			if (!s.activeSelf) g.SetActive(false);
			map[s] = g;
			map[s.transform] = g.transform;
			g.transform.localPosition = s.transform.localPosition;
			g.transform.localScale = s.transform.localScale;
			g.transform.angle = s.transform.angle;
			if (s.transform is RectTransform rs) ((RectTransform)g.transform).sizeDelta = rs.sizeDelta;
			g.transform.parent = parent;
			foreach (Component c in s.components.Where(c => !(c is Transform))) {
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = g;
				g.components.Add(n);
				map[c] = n;
				pairs.Add((c, n));
			}
			foreach (Transform t in s.transform.children) CloneTree(t.gameObject, g.transform, map, pairs);
			return g;
		}

		static object Map(object v, Dictionary<Object, Object> map) {
			if (v is Object o && map.TryGetValue(o, out Object m)) return m;
			if (v is Array a) {
				Array c = (Array)a.Clone();
				for (int i = 0; i < c.Length; i++) c.SetValue(Map(c.GetValue(i), map), i);
				return c;
			}
			return v;
		}

		internal static IEnumerable<Collider2D> Colliders() {
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled);
		}

		static bool Related(Transform a, Transform b) {
			for (Transform t = a; t != null; t = t._parent) if (t == b) return true;
			for (Transform t = b; t != null; t = t._parent) if (t == a) return true;
			return false;
		}

		/// <summary>
		/// Unlike Unity, which sends trigger messages only when one collider is a trigger and one
		/// of the pair has a Rigidbody2D, this stub reports every overlapping pair of enabled
		/// colliders. It also never sends OnTriggerStay2D, which Unity does.
		/// </summary>
		static void Triggers() {
			List<Collider2D> cs = Colliders().ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < cs.Count; i++)
				for (int j = i + 1; j < cs.Count; j++)
					if (cs[i].gameObject != cs[j].gameObject && cs[i].Overlaps(cs[j]) && !Related(cs[i].transform, cs[j].transform))
						now.Add(cs[i].id < cs[j].id ? (cs[i], cs[j]) : (cs[j], cs[i]));
			foreach (var p in now.Where(p => !touching.Contains(p)).ToList()) Send(p, "OnTriggerEnter2D");
			foreach (var p in touching.Where(p => !now.Contains(p)).ToList()) Send(p, "OnTriggerExit2D");
			touching = now;
		}

		static void Send((Collider2D a, Collider2D b) p, string message) {
			foreach (var (self, other) in new[] { (p.a, p.b), (p.b, p.a) })
				if (self != null && other != null)
					foreach (MonoBehaviour mb in self.gameObject.components.OfType<MonoBehaviour>().ToList()) mb.Call(message, new object[] { other });
		}

		/// <summary>
		/// Destroying here calls neither OnDisable nor OnDestroy on the scripts, unlike Unity,
		/// which calls both.
		/// </summary>
		static void DestroyNow(Object o) {
			if (o == null) return;
			if (o is GameObject g) {
				foreach (GameObject d in Tree(g).ToList()) {
					foreach (MonoBehaviour mb in d.components.OfType<MonoBehaviour>()) mb.StopAllCoroutines();
					foreach (Component c in d.components) c.destroyed = true;
					d.destroyed = true;
					objects.Remove(d);
				}
				g.transform.parent = null;
			} else if (o is Component c) {
				if (c is MonoBehaviour mb) mb.StopAllCoroutines();
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
		}

		// Calls Start on the behaviours that have not started, before the physics step sees them.
		static List<MonoBehaviour> Starts() {
			List<MonoBehaviour> live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour mb in live)
				if (!mb.destroyed && !mb.started && mb.enabled && mb.gameObject.activeInHierarchy) { mb.started = true; mb.Call("Start", null); }
			return live;
		}

		// One frame: Start, physics triggers, Start of what they made, Update, coroutines, engine
		// components, timers, and the destroys that are due at its end.
		public static void Step() {
			frame++;
			// Every frame lasts the fixed step times Time.timeScale, unlike Unity, where deltaTime
			// follows real frame time.
			Time.deltaTime = step * Time.timeScale;
			time += Time.deltaTime;
			Starts();
			Triggers();
			List<MonoBehaviour> live = Starts();
			// Only Update is called; there is no FixedUpdate or LateUpdate, both of which Unity
			// calls each frame.
			foreach (MonoBehaviour mb in live)
				if (!mb.destroyed && mb.started && mb.enabled && mb.gameObject.activeInHierarchy) mb.Call("Update", null);
			foreach (MonoBehaviour mb in live)
				foreach (Coroutine c in mb.coroutines.ToList())
					if (!c.done && mb.Ready(c)) mb.Advance(c);
			foreach (GameObject o in objects.Where(o => o.activeInHierarchy).ToList())
				foreach (Component c in o.components.Where(c => !(c is MonoBehaviour)).ToList()) c.Tick(Time.deltaTime, step);
			foreach (var t in timers.Where(t => t.at <= time).ToList()) { timers.Remove(t); t.act(); }
			foreach (var d in destroyQueue.Where(d => d.at <= time).ToList()) { destroyQueue.Remove(d); DestroyNow(d.obj); }
			Input.down = Input.up = false;
		}

		public static void Run(float seconds) {
			for (int i = (int)Math.Round(seconds / step); i > 0; i--) Step();
		}

		static void Pointer(Vector2 world) {
			Camera cam = Camera.main;
			Input.mousePosition = cam == null ? (Vector3)world : cam.WorldToScreenPoint(world);
		}
		public static void Press(Vector2 world) { Pointer(world); Input.held = Input.down = true; Step(); }
		public static void Move(Vector2 world) { Pointer(world); Step(); }
		public static void Release(Vector2 world) { Pointer(world); Input.held = false; Input.up = true; Step(); }
		public static void Tap(Vector2 world) { Press(world); Release(world); }
		public static void Drag(Vector2 from, Vector2 to) {
			Press(from);
			for (int i = 1; i <= 5; i++) Move(Vector3.Lerp(from, to, i / 5f));
			Release(to);
		}

		// Taps the active object of that name (or whose UI text is that name): a button's
		// onClick, else a press and release at its collider.
		public static bool Tap(string name) {
			GameObject g = GameObject.Find(name) ?? objects.FirstOrDefault(o => o.activeInHierarchy && o.GetComponent<UI.Text>() != null && o.GetComponent<UI.Text>().text == name);
			if (g == null) return false;
			UI.Button b = g.GetComponent<UI.Button>();
			if (b != null) { b.onClick.Invoke(); Step(); return true; }
			Collider2D c = g.collider2D;
			Vector3 p = g.transform.position;
			if (c is BoxCollider2D box) { box.Box(out Vector2 min, out Vector2 max); p = new Vector3((min.x + max.x) / 2, (min.y + max.y) / 2, 0); }
			Tap(p);
			return true;
		}

		// What the screen shows: each active object of some size with an enabled renderer, a
		// text, a button or playing particles; then each playing audio source.
		public static List<string> Show() {
			var lines = new List<string>();
			foreach (GameObject g in objects.Where(o => o.activeInHierarchy && o.transform.lossyScale.x != 0 && o.transform.lossyScale.y != 0)) {
				string what = null;
				SpriteRenderer sr = g.GetComponent<SpriteRenderer>();
				TextMesh tm = g.GetComponent<TextMesh>();
				ParticleSystem ps = g.GetComponent<ParticleSystem>();
				if (sr != null && sr.enabled) what = "sprite " + (sr.sprite == null ? "-" : sr.sprite.name) + " " + sr.color;
				else if (tm != null && (g.renderer == null || g.renderer.enabled)) what = "text \"" + tm.text + "\" " + tm.color;
				else if (g.GetComponent<UI.Text>() != null) what = "text \"" + g.GetComponent<UI.Text>().text + "\"";
				else if (g.GetComponent<UI.Button>() != null) what = "button";
				else if (ps != null && ps.isPlaying) what = "particles";
				if (what != null) lines.Add(g.name + " " + (Vector2)g.transform.position + " " + what);
			}
			foreach (GameObject g in objects.Where(o => o.activeInHierarchy))
				foreach (AudioSource s in g.components.OfType<AudioSource>().Where(s => s.enabled && s.isPlaying))
					lines.Add(g.name + " " + (Vector2)g.transform.position + " audio " + s.clip.name + " volume " + s.volume.ToString("0.00") + (s.mute ? " muted" : " unmuted"));
			return lines;
		}
	}
}
