// Stand-in for the device's own settings (locale, ids, accounts signed in on the device, store prices):
// read from a JSON file, DEVICE_SETTINGS (default <UNITY_DATA_DIR>/device.json). Missing values take defaults.
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class DeviceSettings
{
	static JObject sRoot;

	public static string FilePath
	{
		get
		{
			string path = Environment.GetEnvironmentVariable("DEVICE_SETTINGS");
			return string.IsNullOrEmpty(path) ? Path.Combine(Application.persistentDataPath, "device.json") : path;
		}
	}

	public static JToken Get(string key)
	{
		if (sRoot == null) Reload();
		return sRoot[key];
	}

	public static string GetString(string key, string defaultValue)
	{
		var value = Get(key);
		return value == null ? defaultValue : (string)value;
	}

	public static void Reload()
	{
		sRoot = File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();
	}
}
