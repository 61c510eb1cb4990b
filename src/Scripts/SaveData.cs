/*
 * Keeps three on/off settings in PlayerPrefs as the ints 1 and 0, and saves PlayerPrefs after
 * every write. BGEnabled and SEEnabled read as on when unset, and Safety reads as off. Setting
 * BGEnabled also applies the change to gameSoundBase: it replays LastBGM or stops the music.
 */
using UnityEngine;

/// <summary>
/// 端末に保存する設定
/// </summary>
public static class SaveData
{
	public static class SystemSaveData
	{
		static string bgEnabledKeyName = "SystemBGEnabled";
		static string seEnabledKeyName = "SystemSEEnabled";
		static string safetyKeyName = "SystemSafety";

		public static bool BGEnabled
		{
			get { return load(bgEnabledKeyName, true); }
			set
			{
				save(bgEnabledKeyName, value);
				// 切り替えをいま鳴っている BGM に反映する
				var sound = Singleton<gameSoundBase>.GetInstance();
				// When there is no sound instance yet, only the stored value changes.
				if (sound == null) return;
				if (value) sound.PlayBGM(sound.LastBGM);
				else sound.StopBGM();
			}
		}

		public static bool SEEnabled
		{
			get { return load(seEnabledKeyName, true); }
			set { save(seEnabledKeyName, value); }
		}

		/// <summary>
		/// 安全パスワードを設定済みか
		/// </summary>
		public static bool Safety
		{
			get { return load(safetyKeyName, false); }
			set { save(safetyKeyName, value); }
		}

		static bool load(string key, bool defaultValue)
		{
			// Any nonzero stored int reads as true.
			return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
		}

		static void save(string key, bool value)
		{
			PlayerPrefs.SetInt(key, value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}
}
