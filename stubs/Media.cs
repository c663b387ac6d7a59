// Stand-in for Unity's drawing, animation, particles, sound, WWW and UnityEngine.UI, as data: what
// the scripts set is kept for the host's screen listing, sound is mixed for AudioListener, and
// WWW reads local files, its mp3 clips decoded by NLayer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public class Renderer : Component {
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingLayerID;
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}

	// A blank placeholder: a name and a size.
	public class Sprite : Object {
		public Bounds bounds;
		/// <summary>
		/// Unity's Sprite has no public constructor and comes from Sprite.Create; here one is made
		/// from a name and a size, centred on zero, with no texture.
		/// </summary>
		public Sprite(string name, float width = 1, float height = 1) { this.name = name; bounds = new Bounds(Vector3.zero, new Vector3(width, height, 0)); }
	}

	public class TextMesh : Component {
		public string text = "";
		public Color color = Color.white;
	}

	public class ParticleSystem : Component {
		public float playbackSpeed = 1;
		public bool loop;
		public Color startColor = Color.white;
		public float duration = 1;
		float elapsed;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; elapsed = 0; }
		public void Stop() { isPlaying = false; }
		internal override void Tick(float dt, float realDt) {
			if (isPlaying && !loop && (elapsed += dt * playbackSpeed) >= duration) isPlaying = false;
		}
	}

	public class AnimationState {
		public string name;
		public float length;
		public float speed = 1;
		public float time;
		internal bool loop;
		internal List<KeyValuePair<float, string>> events = new List<KeyValuePair<float, string>>();
		// What the clip animates, given its object and time (the scene's placeholder curves).
		internal Action<GameObject, float> sample;
	}

	// Clips are made by the scene by name; events are sent with SendMessage as they are passed.
	public class Animation : Behaviour {
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string clip;
		AnimationState playing;

		public AnimationState this[string name] { get { AnimationState s; return states.TryGetValue(name, out s) ? s : null; } }
		public bool isPlaying { get { return playing != null; } }
		public bool Play() { return Play(clip); }
		public bool Play(string name) {
			AnimationState s = name == null ? null : this[name];
			if (s == null) return false;
			playing = s;
			if (s.sample != null) s.sample(gameObject, s.time);
			return true;
		}
		public void Stop() {
			if (playing != null) playing.time = 0;
			playing = null;
		}

		/// <summary>
		/// Unity's AddClip takes an AnimationClip; here a clip is built from a length, a loop flag,
		/// a sample callback and event pairs of a time string and a method name.
		/// </summary>
		public AnimationState AddClip(string name, float length, bool loop = false, Action<GameObject, float> sample = null, params string[] events) {
			AnimationState s = new AnimationState { name = name, length = length, loop = loop, sample = sample };
			for (int i = 0; i + 1 < events.Length; i += 2) s.events.Add(new KeyValuePair<float, string>(float.Parse(events[i], System.Globalization.CultureInfo.InvariantCulture), events[i + 1]));
			states[name] = s;
			if (clip == null) clip = name;
			return s;
		}

		internal void Cloned() {
			states = states.ToDictionary(kv => kv.Key, kv => new AnimationState { name = kv.Value.name, length = kv.Value.length, loop = kv.Value.loop, events = kv.Value.events, sample = kv.Value.sample });
			playing = null;
		}

		// Samples the clip at its new time, then sends the events passed, on every loop.
		internal override void Tick(float dt, float realDt) {
			AnimationState s = playing;
			if (s == null || !enabled) return;
			float from = s.time;
			s.time += dt * s.speed;
			bool wrap = s.loop && s.time >= s.length, end = !s.loop && s.time >= s.length;
			if (wrap) s.time -= s.length;
			if (end) { s.time = s.length; playing = null; }
			if (s.sample != null) s.sample(gameObject, s.time);
			foreach (var e in s.events.ToList())
				if (wrap ? e.Key > from || e.Key <= s.time : s.time > from && (e.Key > from || from == 0 && e.Key == 0) && e.Key <= s.time) gameObject.SendMessage(e.Value);
			if (end) s.time = 0;
		}
	}

	public class AudioClip : Object {
		public int samples, channels, frequency;
		internal float[] data;
		public float length { get { return frequency == 0 ? 0 : (float)samples / frequency; } }
		/// <summary>
		/// No sample data is allocated, so such a clip adds nothing to AudioListener's mix.
		/// </summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
		}
	}

	// Plays in real time, so a paused game (timeScale 0) still hears its music.
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool mute, loop;
		internal double position;
		public bool isPlaying { get; private set; }
		public void Play() { position = 0; isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		internal override void Tick(float dt, float realDt) {
			if (!isPlaying || (position += realDt * pitch) < clip.length) return;
			if (loop && clip.length > 0) position %= clip.length;
			else isPlaying = false;
		}
	}

	public class AudioLowPassFilter : Behaviour { }

	public static class AudioListener {
		// The last samples that the playing, unmuted sources have sent out, mixed.
		public static void GetOutputData(float[] samples, int channel) {
			Array.Clear(samples, 0, samples.Length);
			foreach (GameObject g in Host.objects.Where(o => o.activeInHierarchy).ToList())
				foreach (AudioSource s in g.components.OfType<AudioSource>()) {
					AudioClip c = s.clip;
					if (!s.isPlaying || s.mute || c == null || c.data == null) continue;
					int end = (int)(s.position * c.frequency), ch = Math.Min(channel, c.channels - 1);
					for (int i = 0; i < samples.Length; i++) {
						int k = end - samples.Length + i;
						if (k >= 0 && k < c.samples) samples[i] += c.data[k * c.channels + ch] * s.volume;
					}
				}
		}
	}

	// Reads a local file ("file:///path") at once; yielding it waits one frame.
	public class WWW {
		public readonly string url;
		public string error;
		public byte[] bytes;
		/// <summary>
		/// Always true, because the constructor reads the file; in Unity a download finishes over
		/// later frames.
		/// </summary>
		public bool isDone { get { return true; } }
		public WWW(string url) {
			this.url = url;
			try { bytes = File.ReadAllBytes("/" + (url.StartsWith("file:") ? url.Substring(5) : url).TrimStart('/')); }
			catch (Exception e) { error = e.Message; }
		}
		public void Dispose() { bytes = null; }
		/// <summary>
		/// Both flags are ignored and the bytes are always decoded as mp3.
		/// </summary>
		public AudioClip GetAudioClip(bool threeD, bool stream) {
			if (bytes == null) return null;
			using (var mp3 = new NLayer.MpegFile(new MemoryStream(bytes))) {
				var all = new List<float>();
				float[] buf = new float[8192];
				int n;
				while ((n = mp3.ReadSamples(buf, 0, buf.Length)) > 0) all.AddRange(buf.Take(n));
				return new AudioClip { name = Path.GetFileName(url), channels = mp3.Channels, frequency = mp3.SampleRate, samples = all.Count / mp3.Channels, data = all.ToArray() };
			}
		}
	}

	// Sign-in answers at once; every call prints what it was asked.
	public static class Social {
		public class LocalUser {
			public bool authenticated;
			public void Authenticate(Action<bool> callback) { authenticated = true; Host.Print("Play Games: signed in"); callback(true); }
		}
		public static LocalUser localUser = new LocalUser();
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Host.Print("Play Games: achievement " + achievementID + " " + progress); callback(true); }
		public static void ReportScore(long score, string board, Action<bool> callback) { Host.Print("Play Games: score " + score + " to " + board); callback(true); }
		public static void ShowAchievementsUI() { Host.Print("Play Games: achievements shown"); }
	}
}

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public class UnityEvent {
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void Invoke() { foreach (UnityAction a in calls.ToList()) a(); }
	}
}

namespace UnityEngine.UI {
	public class Button : Behaviour {
		public Events.UnityEvent onClick = new Events.UnityEvent();
		internal void Cloned() { onClick = new Events.UnityEvent(); }
	}
	public class Text : Behaviour {
		public string text = "";
	}
}
