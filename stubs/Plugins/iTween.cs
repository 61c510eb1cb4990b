// Stands in for iTween (Pixelplacement): Hashtable-driven tweens of position, scale, rotation and float values over game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, spring, easeInQuad, easeInOutQuad, easeInCubic, easeInOutCubic, easeInCirc, easeOutCirc, easeInOutCirc, easeInExpo, easeOutExpo, easeInOutExpo }
	public enum LoopType { none, loop, pingPong }

	public float time = 1f;   // seconds for one run; changing it while running changes the speed

	static readonly List<iTween> live = new List<iTween>();
	string kind;
	Hashtable args;
	float delay, percent;
	bool started, paused, reverse, done, isLocal;
	EaseType ease;
	LoopType loop;
	Vector3 from3, to3;
	Vector3[] path;
	float fromF, toF;

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move"); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale"); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate"); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value"); }

	public static void Stop(GameObject target) { foreach (var t in On(target)) t.Kill(); }
	public static void Pause() { Pause(null); }
	public static void Pause(GameObject target) { foreach (var t in On(target)) t.paused = true; }
	public static void Resume() { Resume(null); }
	public static void Resume(GameObject target) { foreach (var t in On(target)) t.paused = false; }

	// The running tweens on target (all of them for null).
	static List<iTween> On(GameObject target)
	{
		live.RemoveAll(t => t == null);
		return live.Where(t => (object)target == null || t.gameObject == target).ToList();
	}

	static void Launch(GameObject target, Hashtable a, string kind)
	{
		a = new Hashtable(a, StringComparer.OrdinalIgnoreCase);
		// A new move, scale or rotation replaces the one of its kind already running on the object; value tweens run side by side.
		var tw = target.AddComponent<iTween>();
		if (kind != "value") foreach (var t in On(target)) if (t.kind == kind) t.Kill();
		tw.kind = kind;
		tw.args = a;
		// Only keys read in this class take effect; iTween also honours keys such as speed and
		// ignoretimescale, which are ignored here.
		tw.time = a.Contains("time") ? F(a["time"]) : 1f;
		tw.delay = a.Contains("delay") ? F(a["delay"]) : 0f;
		// An ease name this enum lacks, such as easeOutQuad or easeOutBounce, makes Enum.Parse
		// throw here, while iTween accepts it.
		tw.ease = (EaseType)Enumerated(typeof(EaseType), a["easetype"], (int)EaseType.easeOutExpo);
		tw.loop = (LoopType)Enumerated(typeof(LoopType), a["looptype"], (int)LoopType.none);
		tw.isLocal = a["islocal"] is bool && (bool)a["islocal"];
		live.Add(tw);
	}

	static float F(object v) { return Convert.ToSingle(v); }
	static int Enumerated(Type type, object v, int otherwise)
	{
		if (v is string) return (int)Enum.Parse(type, (string)v, true);
		return v != null ? Convert.ToInt32(v) : otherwise;
	}

	void Update()
	{
		if (paused || done) return;
		if (args == null) { Kill(); return; }   // a copy made by Instantiate: its tween is not copied
		float dt = Time.deltaTime;
		if (delay > 0f) { if ((delay -= dt) > 0f) return; dt = -delay; }   // the part of the frame after the delay
		if (!started) Begin();
		percent += time > 0f ? dt / time : 1f;
		if (percent < 1f) { Apply(reverse ? 1f - percent : percent); return; }
		if (loop == LoopType.none)
		{
			Apply(1f);
			Kill();
			// oncomplete is sent with no argument, unlike iTween, which passes the
			// oncompleteparams value.
			Send("oncomplete", "oncompletetarget", null);
			return;
		}
		Apply(reverse ? 0f : 1f);
		percent = 0f;
		if (loop == LoopType.pingPong) reverse = !reverse;
	}

	// Start values are taken when the tween starts moving (after its delay).
	void Begin()
	{
		started = true;
		var tr = transform;
		switch (kind)
		{
		case "move":
			from3 = isLocal ? tr.localPosition : tr.position;
			var nodes = args["path"] as IList;
			if (nodes != null && nodes.Count > 0)
			{
				var pts = nodes.Cast<object>().Select(o => (Vector3)o).ToList();
				if (pts[0] != from3) pts.Insert(0, from3);   // move onto the path from where the object is
				path = pts.ToArray();
			}
			else to3 = Goal(args["position"], from3);
			break;
		case "scale": from3 = tr.localScale; to3 = Goal(args["scale"], from3); break;
		case "rotate": from3 = isLocal ? tr.localRotation.eulerAngles : tr.eulerAngles; to3 = Goal(args["rotation"], from3); break;
		default: fromF = F(args["from"]); toF = F(args["to"]); break;
		}
	}

	// The end value: a Vector3, or a Transform's value of the same kind, with "x", "y", "z" overriding single axes.
	Vector3 Goal(object v, Vector3 current)
	{
		var t = v as Transform;
		Vector3 r = v is Vector3 ? (Vector3)v : t == null ? current
			: kind == "scale" ? t.localScale : kind == "rotate" ? (isLocal ? t.localRotation.eulerAngles : t.eulerAngles)
			: isLocal ? t.localPosition : t.position;
		if (args.Contains("x")) r.x = F(args["x"]);
		if (args.Contains("y")) r.y = F(args["y"]);
		if (args.Contains("z")) r.z = F(args["z"]);
		return r;
	}

	void Apply(float p)
	{
		float e = Ease(ease, p);
		var tr = transform;
		Vector3 v = from3 + (to3 - from3) * e;
		switch (kind)
		{
		case "move":
			if (path != null) v = Vectrosity.Spline.Point(path, e * (path.Length - 1), false);
			if (isLocal) tr.localPosition = v; else tr.position = v;
			break;
		case "scale": tr.localScale = v; break;
		case "rotate": if (isLocal) tr.localRotation = Quaternion.Euler(v); else tr.eulerAngles = v; break;
		default:
			Send("onupdate", "onupdatetarget", fromF + (toF - fromF) * e);
			return;
		}
		Send("onupdate", "onupdatetarget", null);
	}

	void Send(string key, string targetKey, object value)
	{
		var method = args[key] as string;
		var go = args[targetKey] as GameObject ?? gameObject;
		if (!string.IsNullOrEmpty(method) && go != null) go.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
	}

	void Kill()
	{
		done = true;
		live.Remove(this);
		Destroy(this);
	}

	void OnDestroy() { live.Remove(this); }

	static float Ease(EaseType type, float t)
	{
		switch (type)
		{
		case EaseType.spring: return 1f - (1f - t) * (1f - t) * (float)Math.Cos(t * 3f * Math.PI);   // overshoots, then settles
		case EaseType.easeInQuad: return t * t;
		case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
		case EaseType.easeInCubic: return t * t * t;
		case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
		case EaseType.easeInCirc: return 1f - Sqrt(1f - t * t);
		case EaseType.easeOutCirc: return Sqrt(1f - (1f - t) * (1f - t));
		case EaseType.easeInOutCirc: return t < 0.5f ? (1f - Sqrt(1f - 4f * t * t)) / 2f : (1f + Sqrt(1f - 4f * (1f - t) * (1f - t))) / 2f;
		case EaseType.easeInExpo: return t <= 0f ? 0f : Pow2(10f * (t - 1f));
		case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Pow2(-10f * t);
		case EaseType.easeInOutExpo: return t <= 0f ? 0f : t >= 1f ? 1f : t < 0.5f ? Pow2(20f * t - 10f) / 2f : 1f - Pow2(10f - 20f * t) / 2f;
		default: return t;
		}
	}
	static float Sqrt(float x) { return (float)Math.Sqrt(Math.Max(0f, x)); }
	static float Pow2(float x) { return (float)Math.Pow(2, x); }
}
