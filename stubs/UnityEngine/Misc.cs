// Stand-in for the Unity engine: attributes, Application, Screen, Time, Debug, Gizmos/GUI no-ops, Android bridge, small types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public abstract class PropertyAttribute : Attribute { }

	public enum SystemLanguage { Chinese, Dutch, English, French, German, Italian, Japanese, Korean, Portuguese, Russian, Spanish, Unknown }

	public static class Application
	{
		internal static readonly List<KeyValuePair<string, bool>> pending = new List<KeyValuePair<string, bool>>();

		/// <summary>
		/// Unlike Unity, where isPlaying is false in the editor outside Play mode, this stub always
		/// reports true.
		/// </summary>
		public static bool isPlaying => true;
		public static string loadedLevelName { get; internal set; } = "";
		public static SystemLanguage systemLanguage =>
			Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_LANGUAGE") ?? "", true, out SystemLanguage l) ? l : SystemLanguage.English;
		public static string persistentDataPath
		{
			get { var d = Path.GetFullPath(Environment.GetEnvironmentVariable("UNITY_DATA_DIR") ?? "data"); Directory.CreateDirectory(d); return d; }
		}

		// Processed at the end of the frame through Host.SceneLoader.
		public static void LoadLevel(string name) => pending.Add(new KeyValuePair<string, bool>(name, false));
		public static void LoadLevelAdditive(string name) => pending.Add(new KeyValuePair<string, bool>(name, true));
		/// <summary>
		/// Unlike Unity, which opens the URL in the system browser or handler, this stub only
		/// prints it to the console.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("[Application] OpenURL " + url);

		public static void Quit()
		{
			if (Host.QuitRequested) return;
			Host.QuitRequested = true;
			foreach (var mb in Host.behaviours.ToArray())
				if (!mb.destroyed) Host.Call(mb, "OnApplicationQuit");
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Unlike Unity, which reports the real size of the window or device screen, this stub
		/// gives a fixed 640 by 960.
		/// </summary>
		public static int width => 640;
		public static int height => 960;
	}

	public static class Time
	{
		internal static double now, real;
		public static float deltaTime { get; internal set; }
		public static float time => (float)now;
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup => (float)real;
		public static int frameCount => Host.frame;
	}

	public static class Debug
	{
		public static bool isDebugBuild => true;
		public static void Log(object message) => Write("", message);
		public static void Log(object message, Object context) => Write("", message);
		public static void LogWarning(object message) => Write("[Warning] ", message);
		public static void LogWarning(object message, Object context) => Write("[Warning] ", message);
		public static void LogError(object message) => Write("[Error] ", message);
		public static void LogError(object message, Object context) => Write("[Error] ", message);
		// The stack up to the engine's reflective call.
		public static void LogException(Exception e) =>
			Write("[Error] ", string.Join("\n", e.ToString().Split('\n').TakeWhile(l => !l.Contains("System.Reflection.RuntimeMethodInfo") && !l.Contains("System.RuntimeMethodHandle"))));
		/// <summary>
		/// Unlike Unity, where Break pauses the editor, this stub does nothing.
		/// </summary>
		public static void Break() { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		static void Write(string prefix, object message)
		{
			lock (typeof(Debug)) Console.WriteLine(prefix + (message ?? "Null"));
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public static class GUI
	{
		/// <summary>
		/// Unlike Unity, which draws the button and returns true on the frame it is clicked, this
		/// stub draws nothing and always returns false.
		/// </summary>
		public static bool Button(Rect position, string text) => false;
	}

	public sealed class GUILayoutOption { }
	public static class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options) => false;
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone => true;
	}

	public class TrackedReference { }

	// No Java here: calls answer default values.
	public class AndroidJavaObject : IDisposable
	{
		public T CallStatic<T>(string methodName, params object[] args) => default(T);
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
	}
}
