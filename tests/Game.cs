using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scene from a fresh launch, with empty prefs, through the host.
public abstract class Game : System.IDisposable {
	protected Game() {
		Host.prefsPath = Path.Combine(Path.GetTempPath(), "tests.prefs");
		File.Delete(Host.prefsPath);
		MENU.ADS_mode = false;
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

	// No script may have thrown along the way.
	public void Dispose() { Assert.Empty(Host.errors); }
}
