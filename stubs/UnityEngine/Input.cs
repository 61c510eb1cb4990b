// Stand-in for the Unity engine: Input (one finger, mouse button 0 mirrors it, keys) and TouchScreenKeyboard, fed by Host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None = 0, Escape = 27 }
	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	public struct Touch
	{
		internal int m_FingerId;
		internal Vector2 m_Position, m_Delta;
		internal TouchPhase m_Phase;
		public int fingerId => m_FingerId;
		public Vector2 position => m_Position;
		public Vector2 deltaPosition => m_Delta;
		public TouchPhase phase => m_Phase;
	}

	public static class Input
	{
		static bool queued, down;
		static TouchPhase queuedPhase;
		static Vector2 queuedPos;
		internal static Vector2 touchPos;
		static Touch[] current = new Touch[0];
		static bool mouseUp;
		internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
		static HashSet<KeyCode> keys = new HashSet<KeyCode>();

		internal static void Reset()
		{
			queued = down = mouseUp = false;
			current = new Touch[0];
			touchPos = Vector2.zero;
			pendingKeys.Clear(); keys.Clear();
		}

		internal static void Queue(TouchPhase phase, Vector2 pos) { queued = true; queuedPhase = phase; queuedPos = pos; }

		// Called at the start of each frame: the queued event becomes this frame's state.
		internal static void NextFrame()
		{
			mouseUp = false;
			keys = new HashSet<KeyCode>(pendingKeys);
			pendingKeys.Clear();
			var delta = Vector2.zero;
			TouchPhase phase;
			if (queued)
			{
				queued = false;
				phase = queuedPhase;
				delta = queuedPos - touchPos;
				if (phase == TouchPhase.Began) delta = Vector2.zero;
				touchPos = queuedPos;
				if (phase == TouchPhase.Began) down = true;
				if (phase == TouchPhase.Ended) { if (!down) { current = new Touch[0]; return; } down = false; mouseUp = true; }
			}
			else if (down) phase = TouchPhase.Stationary;
			else { current = new Touch[0]; return; }
			current = new[] { new Touch { m_FingerId = 0, m_Position = touchPos, m_Delta = delta, m_Phase = phase } };
		}

		public static int touchCount => current.Length;
		public static Touch[] touches => (Touch[])current.Clone();
		public static Touch GetTouch(int index) => current[index];
		/// <summary>
		/// Acceleration is a fixed value here, unlike Unity, which reads the device's
		/// accelerometer.
		/// </summary>
		public static Vector3 acceleration => new Vector3(0, 0, -1);
		public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
	}

	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard current;
		public string text { get; set; }
		public bool active { get; set; }
		public bool done { get; internal set; }
		public static bool visible => current != null && current.active;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default,
			bool autocorrection = true, bool multiline = false, bool secure = false)
		{
			// The keyboard type, autocorrection, multiline and secure arguments are ignored in
			// this stub, unlike Unity, which passes them to the device keyboard; here the keyboard
			// only holds its text until Host.Type fills and closes it.
			current = new TouchScreenKeyboard { text = text ?? "", active = true };
			Console.WriteLine("[Host] keyboard open: \"" + current.text + "\"");
			return current;
		}
	}
}
