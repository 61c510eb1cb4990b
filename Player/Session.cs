// The start: one run of the game driven by commands (tap, swipe, back, type, wait, screen, quit); used by Program and by tests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public class Session
{
	readonly string scenes;

	public Session(string scenesDir)
	{
		scenes = scenesDir;
		Host.SceneLoader = LoadScene;
	}

	void LoadScene(string name, bool additive)
	{
		var file = Path.Combine(scenes, SceneTable.FileFor(name) + ".json");
		if (File.Exists(file)) Host.CreateFromJson(File.ReadAllText(file));
		else UnityEngine.Debug.LogError("No scene file for " + name + ": " + file);
	}

	public void Start()
	{
		Host.Reset();
		Host.SceneLoader = LoadScene;
		Application.LoadLevel("Title");
		Host.Run(2f);
	}

	// Active objects in hierarchy order, with their paths.
	static IEnumerable<KeyValuePair<string, GameObject>> Objects()
	{
		var stack = new Stack<KeyValuePair<string, GameObject>>(Host.Roots.Reverse().Select(r => new KeyValuePair<string, GameObject>(r.name, r)));
		while (stack.Count > 0)
		{
			var e = stack.Pop();
			if (!e.Value.activeInHierarchy) continue;
			yield return e;
			foreach (var t in e.Value.transform.Cast<Transform>().Reverse())
				stack.Push(new KeyValuePair<string, GameObject>(e.Key + "/" + t.name, t.gameObject));
		}
	}

	static Collider Button(GameObject go) => go.GetComponents<Collider>().FirstOrDefault(c => c.enabled);

	static Camera CameraFor(GameObject go) =>
		Camera.allCameras.Where(c => (c.cullingMask & (1 << go.layer)) != 0).OrderByDescending(c => c.depth).FirstOrDefault();

	// The screen point of NAME (a name or a path suffix "Parent/NAME"): the topmost camera's, then the nearest.
	bool Find(string verb, string name, out Vector2 point)
	{
		point = Vector2.zero;
		var hits = Objects()
			.Where(e => (e.Key == name || e.Key.EndsWith("/" + name)) && Button(e.Value) != null)
			.Select(e => new { path = e.Key, cam = CameraFor(e.Value), center = Button(e.Value).bounds.center })
			.Where(h => h.cam != null)
			.OrderByDescending(h => h.cam.depth).ThenBy(h => h.cam.WorldToScreenPoint(h.center).z)
			.ToList();
		if (hits.Count == 0) { Console.WriteLine("no such button: " + name); return false; }
		point = hits[0].cam.WorldToScreenPoint(hits[0].center);
		Console.WriteLine("[Player] " + verb + " " + hits[0].path + (hits.Count > 1 ? " (of " + hits.Count + ")" : ""));
		return true;
	}

	public bool Tap(string name)
	{
		if (!Find("tap", name, out var p)) return false;
		Host.TouchBegin(p); Host.Step();
		Host.TouchEnd(); Host.Step();
		Host.Run(1f);
		return true;
	}

	public bool Swipe(string name, float dx, float dy)
	{
		if (!Find("swipe", name, out var p)) return false;
		Host.TouchBegin(p); Host.Step();
		for (int i = 1; i <= 5; i++) { Host.TouchMove(p + new Vector2(dx, dy) * (i / 5f)); Host.Step(); }
		Host.TouchEnd(); Host.Step();
		Host.Run(1f);
		return true;
	}

	public void Back() { Host.PressKey(KeyCode.Escape); Host.Step(); Host.Run(1f); }
	public void Type(string text) { Host.Type(text); Host.Run(1f); }
	public void Wait(float seconds) => Host.Run(seconds);

	// Per camera (by depth): the active objects it sees that show a text or are buttons (EX2D_Button with an enabled collider).
	public string Screen()
	{
		var sb = new StringBuilder();
		var all = Objects().ToList();
		foreach (var cam in Camera.allCameras)
		{
			sb.AppendLine("[" + cam.name + "]");
			foreach (var e in all)
			{
				if ((cam.cullingMask & (1 << e.Value.layer)) == 0) continue;
				var mesh = e.Value.GetComponent<TextMesh>();
				var text = mesh != null && mesh.color.a > 0.01f ? mesh.text : null;
				var button = Button(e.Value) != null ? e.Value.GetComponent<EX2D_Button>() : null;
				if (string.IsNullOrEmpty(text) && button == null) continue;
				sb.Append("  " + e.Key);
				if (!string.IsNullOrEmpty(text)) sb.Append(" \"" + text.Replace("\n", "\\n") + "\"");
				if (button != null) sb.Append(button.IsEnabled ? " (button)" : " (button, disabled)");
				sb.AppendLine();
			}
		}
		if (Host.Keyboard != null) sb.AppendLine("[keyboard] \"" + Host.Keyboard.text + "\"");
		foreach (var q in Host.Prompts) sb.AppendLine("[prompt] " + q);
		return sb.ToString();
	}

	// Runs one command line; false when the run should end (quit).
	public bool Execute(string line)
	{
		line = line.Trim();
		int sp = line.IndexOf(' ');
		string cmd = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
		switch (cmd)
		{
			case "": break;
			case "tap": Tap(arg); break;
			case "swipe":
				var parts = arg.Split(' ');
				if (parts.Length < 3 || !float.TryParse(parts[parts.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out float dx)
					|| !float.TryParse(parts[parts.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out float dy))
					Console.WriteLine("usage: swipe NAME DX DY");
				else Swipe(string.Join(" ", parts.Take(parts.Length - 2)), dx, dy);
				break;
			case "back": Back(); break;
			case "type": Type(arg); break;
			case "wait":
				if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float s)) Wait(s);
				else Console.WriteLine("usage: wait SECONDS");
				break;
			case "screen": Console.Write(Screen()); break;
			case "quit": return false;
			default: Console.WriteLine("unknown command: " + cmd + " (tap, swipe, back, type, wait, screen, quit)"); break;
		}
		return !Host.QuitRequested;
	}
}
