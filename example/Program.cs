// The start: builds the scene and plays the host's part, reading the player's commands from
// standard input: wait S, tap NAME, tap X Y, drag X1 Y1 X2 Y2, show.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

Scene.Build(Environment.TickCount);
string line;
while ((line = Console.ReadLine()) != null) {
	string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (w.Length == 0) continue;
	float[] n = w.Skip(1).Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
	switch (w[0]) {
		case "wait" when n.Length == 1 && !float.IsNaN(n[0]):
			Host.Run(n[0]);
			break;
		case "tap" when n.Length == 2 && !n.Any(float.IsNaN):
			Host.Tap(new Vector2(n[0], n[1]));
			break;
		case "tap" when w.Length > 1:
			if (!Host.Tap(string.Join(" ", w.Skip(1)))) Console.WriteLine("nothing named " + string.Join(" ", w.Skip(1)) + " is shown");
			break;
		case "drag" when n.Length == 4 && !n.Any(float.IsNaN):
			Host.Drag(new Vector2(n[0], n[1]), new Vector2(n[2], n[3]));
			break;
		case "show":
			foreach (string s in Host.Show()) Console.WriteLine(s);
			break;
		default:
			Console.WriteLine("commands: wait S | tap NAME | tap X Y | drag X1 Y1 X2 Y2 | show");
			break;
	}
}
