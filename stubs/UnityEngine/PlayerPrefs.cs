// Stand-in for the Unity engine: PlayerPrefs, kept in a JSON file in the data folder (UNITY_DATA_DIR), written through on every change.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values;  // read at first use; Host.Reset drops it

		static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (System.IO.File.Exists(File))
					foreach (var p in JObject.Parse(System.IO.File.ReadAllText(File)).Properties())
						values[p.Name] = p.Value.Type == JTokenType.Integer ? (object)(int)p.Value
							: p.Value.Type == JTokenType.Float ? (object)(float)p.Value : (string)p.Value;
				return values;
			}
		}

		static void Set(string key, object value) { Values[key] = value; Save(); }
		static T Get<T>(string key, T defaultValue) => Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value ?? "");
		public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
		public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void Save() => System.IO.File.WriteAllText(File, JsonConvert.SerializeObject(Values, Formatting.Indented));
	}
}
