using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scene from a fresh launch, with empty prefs, through the host.
public abstract class Game : System.IDisposable {
	protected Game() {
		Host.prefsPath = Path.Combine(Path.GetTempPath(), "tests.prefs");
		File.Delete(Host.prefsPath);
		// A fresh launch: the scripts' statics, none of which has an initializer, start at their defaults.
		foreach (FieldInfo f in typeof(MENU).Assembly.GetTypes().Where(t => typeof(MonoBehaviour).IsAssignableFrom(t)).SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
			if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? System.Activator.CreateInstance(f.FieldType) : null);
		Host.online = true;
	}

	protected static void Launch(int seed = 1) {
		Scene.Build(seed);
		Host.Run(6.5f);
	}
	protected static void Run(float seconds) { Host.Run(seconds); }
	protected static void Tap(string name) { Assert.True(Host.Tap(name), name + " is not shown"); }
	protected static GameObject Get(string name) { return Host.Get(name); }
	protected static bool Shown(string name) { return Host.Show().Any(l => l.StartsWith(name + " ")); }
	protected static bool Printed(string text) { return Host.printed.Any(l => l.Contains(text)); }
	// The two sources of the built-in music.
	protected static AudioSource A => Get("music_a").GetComponent<AudioSource>();
	protected static AudioSource B => Get("music_b").GetComponent<AudioSource>();

	// No script may have thrown along the way.
	public void Dispose() { Assert.Empty(Host.errors); }
}
