// Stand-in for the Unity engine: the player loop and the host's API (frames, scenes, input, prompts).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class Host
	{
		public static float FrameTime = 1f / 30f;
		public static Action<string, bool> SceneLoader;
		public static bool QuitRequested;

		internal static int frame;
		internal static int suspend;
		static bool inEndOfFrame;  // > 0 while a tree is being built: no Awake/OnEnable yet
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		internal static readonly List<Animation> animations = new List<Animation>();
		static HashSet<long> overlaps = new HashSet<long>();
		static readonly List<KeyValuePair<string, Action<string>>> prompts = new List<KeyValuePair<string, Action<string>>>();

		internal class Invocation { public MonoBehaviour owner; public string method; public double due; }

		public static IEnumerable<GameObject> Roots => objects.Where(o => !o.destroyed && o.transform.parent == null).ToList();
		public static TouchScreenKeyboard Keyboard => TouchScreenKeyboard.visible ? TouchScreenKeyboard.current : null;
		public static IList<string> Prompts => prompts.Select(p => p.Key).ToList();

		public static void Reset()
		{
			foreach (var go in objects)
			{
				go.destroyed = true;
				foreach (var c in go.components) c.destroyed = true;
			}
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); animations.Clear();
			overlaps.Clear(); prompts.Clear(); Application.pending.Clear();
			frame = 0; suspend = 0; QuitRequested = false;
			Time.now = Time.real = 0; Time.deltaTime = 0; Time.timeScale = 1;
			Random.rng = new System.Random(0);
			Input.Reset();
			TouchScreenKeyboard.current = null;
			PlayerPrefs.values = null;
			Resources.cache.Clear();
			Application.loadedLevelName = "";
		}

		public static void Run(float seconds)
		{
			int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
			for (int i = 0; i < n && !QuitRequested; i++) Step();
		}

		public static void Step()
		{
			frame++;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.now += Time.deltaTime;
			Time.real += FrameTime;
			Input.NextFrame();

			var snapshot = behaviours.ToArray();
			foreach (var b in snapshot)
				if (b.isLive && !b.started) { b.started = true; Call(b, "Start"); }
			foreach (var b in snapshot)
				if (b.isLive && b.started) Call(b, "Update");

			foreach (var c in coroutines.ToArray())
				if (!c.done && c.yieldFrame < frame &&
					(c.wait == Coroutine.Wait.NextFrame || c.wait == Coroutine.Wait.Seconds && Time.now >= c.until - 1e-5))
					Advance(c);

			foreach (var inv in invokes.ToArray())
				if (Time.now >= inv.due - 1e-5 && invokes.Remove(inv) && !inv.owner.destroyed && !Call(inv.owner, inv.method))
					Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");

			foreach (var a in animations.ToArray()) a.Tick();

			foreach (var b in behaviours.ToArray())
				if (b.isLive && b.started) Call(b, "LateUpdate");

			inEndOfFrame = true;
			foreach (var c in coroutines.ToArray())
				if (!c.done && c.wait == Coroutine.Wait.EndOfFrame && c.eofFrame <= frame) Advance(c);
			inEndOfFrame = false;

			// Trigger entry is checked here, after LateUpdate, by overlapping world AABBs, with no
			// physics step and no Rigidbody needed; Unity instead reports OnTriggerEnter from its
			// physics update before Update, and only when one of the two colliders has a
			// Rigidbody.
			CheckTriggers();

			for (int guard = 0; guard < 100; guard++)
			{
				var due = destroys.Where(d => d.Value <= Time.now + 1e-5).ToList();
				if (due.Count == 0) break;
				destroys.RemoveAll(due.Contains);
				foreach (var d in due) DestroyNow(d.Key);
			}

			while (Application.pending.Count > 0)
			{
				var load = Application.pending[0];
				Application.pending.RemoveAt(0);
				if (!load.Value)
				{
					foreach (var root in Roots) if (!root.keep) DestroyNow(root);
					Application.loadedLevelName = load.Key;
				}
				if (SceneLoader == null) Debug.LogError("No scene loader for " + load.Key);
				else SceneLoader(load.Key, load.Value);
			}
		}

		public static List<GameObject> CreateFromJson(string json)
		{
			List<GameObject> roots;
			suspend++;
			try { roots = PrefabLoader.Build(JToken.Parse(json), false, "scene"); }
			finally { suspend--; }
			foreach (var r in roots) Refresh(r);
			return roots;
		}

		// Input from the host (finger 0; mouse button 0 mirrors it), applied at the next frame.
		public static void TouchBegin(Vector2 screenPos) => Input.Queue(TouchPhase.Began, screenPos);
		public static void TouchMove(Vector2 screenPos) => Input.Queue(TouchPhase.Moved, screenPos);
		public static void TouchEnd() => Input.Queue(TouchPhase.Ended, Input.touchPos);
		public static void PressKey(KeyCode key) => Input.pendingKeys.Add(key);

		// The open keyboard gets the text and closes; otherwise the oldest prompt gets the answer.
		public static void Type(string text)
		{
			var k = Keyboard;
			if (k != null)
			{
				k.text = text; k.active = false; k.done = true;
				TouchScreenKeyboard.current = null;
			}
			else if (prompts.Count > 0)
			{
				var p = prompts[0];
				prompts.RemoveAt(0);
				p.Value?.Invoke(text);
			}
			else Console.WriteLine("[Host] nothing to type into");
		}

		public static void Ask(string question, Action<string> answer)
		{
			prompts.Add(new KeyValuePair<string, Action<string>>(question, answer));
			Console.WriteLine("[Host] ? " + question);
		}

		// ---- lifecycle ----

		internal static void Refresh(GameObject go)
		{
			if (go.asset || go.destroyed || suspend > 0) return;
			bool active = go.activeInHierarchy;
			foreach (var c in go.components.ToArray())
				if (c is Behaviour b) RefreshBehaviour(b, active);
			foreach (var t in go.transform.children.ToArray()) Refresh(t.gameObject);
		}

		internal static void RefreshBehaviour(Behaviour b, bool active)
		{
			if (b.destroyed || b.go.asset) return;
			var mb = b as MonoBehaviour;
			if (active && !b.awoken)
			{
				b.awoken = true;
				if (mb != null) Call(mb, "Awake");
				if (b.destroyed) return;
				active = b.go.activeInHierarchy;
			}
			bool want = active && b.enabled;
			if (want && !b.live) { b.live = true; b.OnLive(true); if (mb != null) Call(mb, "OnEnable"); }
			else if (!want && b.live) { b.live = false; b.OnLive(false); if (mb != null) Call(mb, "OnDisable"); }
			if (!active && mb != null) StopAll(mb);
		}

		internal static void DestroyNow(Object o)
		{
			if (Object.Dead(o)) return;
			if (o is GameObject go)
			{
				if (go.dying) return;
				if (go.asset) { Debug.LogError("Destroying assets is not permitted: " + go.name); return; }
				go.transform.Attach(null);
				Kill(go);
			}
			else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted.");
			else if (o is Component c) { KillComponent(c); c.go.components.Remove(c); }
			else o.destroyed = true;
		}

		static void Kill(GameObject go)
		{
			go.dying = true;
			foreach (var t in go.transform.children.ToArray()) Kill(t.gameObject);
			foreach (var c in go.components.ToArray()) KillComponent(c);
			go.destroyed = true;
			objects.Remove(go);
		}

		static void KillComponent(Component c)
		{
			if (c.destroyed) return;
			if (c is Behaviour b)
			{
				var mb = b as MonoBehaviour;
				if (b.live) { b.live = false; b.OnLive(false); if (mb != null) Call(mb, "OnDisable"); }
				if (mb != null)
				{
					StopAll(mb);
					if (b.awoken) Call(mb, "OnDestroy");
					behaviours.Remove(mb);
				}
			}
			c.destroyed = true;
		}

		// ---- messages ----

		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		// Methods of that name with 0 or 1 parameter, most derived first, any visibility, up to MonoBehaviour.
		static MethodInfo[] Methods(Type type, string name)
		{
			if (!methods.TryGetValue(type, out var byName)) methods[type] = byName = new Dictionary<string, MethodInfo[]>();
			if (byName.TryGetValue(name, out var ms)) return ms;
			var list = new List<MethodInfo>();
			for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) list.Add(m);
			return byName[name] = list.ToArray();
		}

		internal static MethodInfo FindMethod(Type type, string name) => Methods(type, name).FirstOrDefault();

		// Calls a message method; an IEnumerator result runs as a coroutine. Returns whether a method was found.
		internal static bool Call(MonoBehaviour mb, string name, object arg = null, bool withArg = false)
		{
			var ms = Methods(mb.GetType(), name);
			if (ms.Length == 0) return false;
			var m = ms.FirstOrDefault(x => x.GetParameters().Length == (withArg && arg != null ? 1 : 0)) ?? ms[0];
			var ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				var pt = ps[0].ParameterType;
				args = new[] { arg != null && pt.IsInstanceOfType(arg) ? arg : pt.IsValueType ? Activator.CreateInstance(pt) : null };
			}
			try
			{
				if (m.Invoke(mb, args) is IEnumerator e) mb.Start(e, null);
			}
			catch (TargetInvocationException x) { Debug.LogException(x.InnerException); }
			return true;
		}

		// ---- coroutines ----

		internal static void Advance(Coroutine c)
		{
			if (c.done || c.running) return;
			bool more;
			c.running = true;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			finally { c.running = false; }
			if (c.done) return;
			if (!more) { Stop(c); if (c.parent != null) Advance(c.parent); return; }
			c.yieldFrame = frame;
			c.wait = Coroutine.Wait.NextFrame;
			switch (c.routine.Current)
			{
				case WaitForSeconds w: c.wait = Coroutine.Wait.Seconds; c.until = Time.now + w.seconds; break;
				case WaitForEndOfFrame _: c.wait = Coroutine.Wait.EndOfFrame; c.eofFrame = inEndOfFrame ? frame + 1 : frame; break;
				case Coroutine n: Await(c, n); break;
				case IEnumerator e: Await(c, c.owner.Start(e, null)); break;
			}
		}

		static void Await(Coroutine c, Coroutine child)
		{
			if (child == null || child.done) return;  // resumes next frame
			c.wait = Coroutine.Wait.Child;
			child.parent = c;
		}

		internal static void Stop(Coroutine c) { c.done = true; coroutines.Remove(c); }
		internal static void StopAll(MonoBehaviour mb)
		{
			foreach (var c in coroutines.ToArray()) if (ReferenceEquals(c.owner, mb)) Stop(c);
			invokes.RemoveAll(i => ReferenceEquals(i.owner, mb));
		}

		// ---- triggers: a trigger collider that starts overlapping another collider (world AABBs) ----

		static void CheckTriggers()
		{
			var cols = new List<Collider>();
			foreach (var go in objects)
				if (go.activeInHierarchy)
					foreach (var c in go.components)
						if (c is Collider col && col.enabled && !col.destroyed) cols.Add(col);
			var now = new HashSet<long>();
			var enter = new List<Collider[]>();
			foreach (var t in cols)
			{
				if (!t.isTrigger) continue;
				var tb = t.bounds;
				foreach (var o in cols)
				{
					if (o == (object)t || o.go == (object)t.go || (o.isTrigger && o.id < t.id) || !tb.Intersects(o.bounds)) continue;
					long key = Math.Min(t.id, o.id) * 0x100000000L + Math.Max(t.id, o.id);
					if (now.Add(key) && !overlaps.Contains(key)) enter.Add(new[] { t, o });
				}
			}
			overlaps = now;
			foreach (var pair in enter)
			{
				Trigger(pair[0], pair[1]);
				Trigger(pair[1], pair[0]);
			}
		}

		static void Trigger(Collider self, Collider other)
		{
			if (self.destroyed || !self.go.activeInHierarchy) return;
			foreach (var mb in self.go.components.OfType<MonoBehaviour>().ToArray())
				if (!mb.destroyed) Call(mb, "OnTriggerEnter", other, true);
		}
	}
}
