/*
 * Keeps stage play tokens encrypted in PlayerPrefs in two slots, a pending retry token and a
 * current token. CreateNewToken clears the current slot. It then reuses an existing retry token or
 * creates a GUID and stores it as the retry token. SaveToken moves a token into the current slot
 * and drops the retry token.
 */
using UnityEngine;

public static class StagePlayToken
{
	static readonly string KEY_TOKEN = "Token";
	static readonly string KEY_RETRY_TOKEN = "RetryToken";

	public static string CreateNewToken()
	{
		deleteToken(KEY_TOKEN);
		// The retry token survives until SaveToken runs, so repeated calls return the same value.
		if (existsToken(KEY_RETRY_TOKEN))
		{
			Debug.Log("[StagePlayToken] Exists retry token");
			return loadToken(KEY_RETRY_TOKEN);
		}

		string token = System.Guid.NewGuid().ToString();
		saveToken(KEY_RETRY_TOKEN, token);
		Debug.Log("[StagePlayToken] Create new token");

		return token;
	}

	public static string GetCurrentToken()
	{
		return loadToken(KEY_TOKEN);
	}

	public static void SaveToken(string token)
	{
		deleteToken(KEY_RETRY_TOKEN);
		saveToken(KEY_TOKEN, token);
	}

	public static void DeleteToken()
	{
		deleteToken(KEY_TOKEN);
	}

	static void saveToken(string key, string token)
	{
		string enc_token = AES.EncryptSharedKey(token);
		PlayerPrefs.SetString(key, enc_token);
		PlayerPrefs.Save();
	}

	static string loadToken(string key)
	{
		if (PlayerPrefs.HasKey(key) == true)
		{
			string enc_token = PlayerPrefs.GetString(key, string.Empty);
			// Returns null for a missing key or an empty stored string.
			if (string.IsNullOrEmpty(enc_token) == false)
			{
				return AES.DecryptSharedKey(enc_token, false);
			}
			return null;
		}
		return null;
	}

	static bool existsToken(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	static void deleteToken(string key)
	{
		PlayerPrefs.DeleteKey(key);
		PlayerPrefs.Save();
	}
}
