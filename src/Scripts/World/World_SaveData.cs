/*
 * Stores one flag in PlayerPrefs as text: only the exact string "true" reads as true, a missing
 * key reads as false, and each write is saved immediately.
 */
using UnityEngine;

/// <summary>
/// ワールドマップの保存データ
/// </summary>
public static class World_SaveData
{
	static string worldSuitsKeyName = "WorldSuitsSave";

	//スーツ取得演出を見たかどうか
	public static bool GetworldSuits()
	{
		return PlayerPrefs.GetString(worldSuitsKeyName, "false") == "true";
	}

	public static void worldSuitsSave(string value)
	{
		PlayerPrefs.SetString(worldSuitsKeyName, value);
		PlayerPrefs.Save();
	}
}
