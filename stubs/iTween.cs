// Stand-in for the iTween plug-in: Hash, MoveTo, ScaleTo and ValueTo with the keys and ease types
// the scripts pass, moving, scaling or sending "onupdate" values frame by frame on game time.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeOutExpo, easeOutBack, easeInBack, easeInOutBack }

	string kind;
	Hashtable args;
	Vector3 from, to;
	float value_from, value_to, duration, elapsed;
	bool local;

	public static Hashtable Hash(params object[] args) {
		Hashtable h = new Hashtable();
		// An odd trailing argument is silently dropped here, whereas iTween's Hash logs an error
		// and returns null when given an odd count.
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "value", args); }

	static void Launch(GameObject target, string kind, Hashtable args) {
		// A new move or scale takes over from the one already running on the object.
		foreach (iTween old in target.components.OfType<iTween>().ToList()) if (old.kind == kind && kind != "value") old.End();
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
		// Only time, islocal, x, y, scale, from, to, easetype and onupdate are read; keys that
		// iTween honours, such as delay, oncomplete or looptype, have no effect here.
		t.duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1;
		t.local = args.ContainsKey("islocal") && (bool)args["islocal"];
		Transform tr = target.transform;
		if (kind == "move") {
			t.from = t.local ? tr.localPosition : tr.position;
			t.to = new Vector3(args.ContainsKey("x") ? Convert.ToSingle(args["x"]) : t.from.x, args.ContainsKey("y") ? Convert.ToSingle(args["y"]) : t.from.y, t.from.z);
		} else if (kind == "scale") {
			t.from = tr.localScale;
			t.to = (Vector3)args["scale"];
		} else {
			t.value_from = Convert.ToSingle(args["from"]);
			t.value_to = Convert.ToSingle(args["to"]);
		}
	}

	void Update() {
		if (destroyed) return;
		elapsed += Time.deltaTime;
		float p = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
		float e = Ease(args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo, p);
		if (kind == "move") {
			Vector3 v = Vector3.Lerp(from, to, e);
			if (local) transform.localPosition = v; else transform.position = v;
		} else if (kind == "scale") {
			transform.localScale = Vector3.Lerp(from, to, e);
		} else {
			gameObject.SendMessage((string)args["onupdate"], value_from + (value_to - value_from) * e);
		}
		if (p >= 1) End();
	}

	void End() {
		gameObject.components.Remove(this);
		destroyed = true;
	}

	static float Ease(EaseType type, float t) {
		const float s = 1.70158f;
		switch (type) {
			case EaseType.easeOutExpo: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
			case EaseType.easeOutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
			case EaseType.easeInBack: return t * t * ((s + 1) * t - s);
			case EaseType.easeInOutBack:
				float s2 = s * 1.525f;
				t *= 2;
				if (t < 1) return 0.5f * (t * t * ((s2 + 1) * t - s2));
				t -= 2;
				return 0.5f * (t * t * ((s2 + 1) * t + s2) + 2);
			default: return t;
		}
	}
}
