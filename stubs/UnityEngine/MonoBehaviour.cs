// Stand-in for the Unity engine: MonoBehaviour, coroutines, Invoke and yield instructions.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { NextFrame, Seconds, EndOfFrame, Child }
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal bool done;
		internal Wait wait;
		internal double until;
		internal int yieldFrame, eofFrame;
		internal bool running;
		internal Coroutine parent;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Start(routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Host.FindMethod(GetType(), methodName);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			var args = m.GetParameters().Length == 1 ? new[] { value } : null;
			IEnumerator e;
			try { e = (IEnumerator)m.Invoke(this, args); }
			catch (TargetInvocationException x) { Debug.LogException(x.InnerException); return null; }
			return Start(e, methodName);
		}

		internal Coroutine Start(IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (!go.activeInHierarchy || destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = this, routine = routine, method = method };
			Host.coroutines.Add(c);
			Host.Advance(c);
			return c;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (var c in Host.coroutines.ToArray())
				if (c.owner == (object)this && c.method == methodName) Host.Stop(c);
		}
		public void StopAllCoroutines() => Host.StopAll(this);

		public void Invoke(string methodName, float time) => Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, due = Time.now + time });
	}
}
