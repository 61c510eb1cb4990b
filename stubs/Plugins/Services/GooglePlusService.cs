// Stand-in for Google Play Games sign-in and achievements: the Google accounts on the device come from
// DeviceSettings "google": { "accounts": [{ "name", "key" }] }; signing in takes the first one.
// Achievements unlocked and shown are logged.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GooglePlusService : Singleton<GooglePlusService>
{
	const string SIGNED_IN_KEY = "GooglePlusSignedIn";

	public List<GoogleAccount> GetGoogleAccounts()
	{
		var google = DeviceSettings.Get("google");
		var accounts = google == null ? null : google["accounts"];
		return accounts == null ? new List<GoogleAccount>() : accounts.Select(a => a.ToObject<GoogleAccount>()).ToList();
	}

	public bool IsSignedIn()
	{
		return PlayerPrefs.GetInt(SIGNED_IN_KEY, 0) == 1;
	}

	public void Login(Action<bool> callback)
	{
		bool success = GetGoogleAccounts().Count > 0;
		PlayerPrefs.SetInt(SIGNED_IN_KEY, success ? 1 : 0);
		Debug.Log("[GooglePlay] sign-in " + (success ? "succeeded" : "failed: no Google account on this device"));
		callback(success);
	}

	public void Logout()
	{
		PlayerPrefs.SetInt(SIGNED_IN_KEY, 0);
		Debug.Log("[GooglePlay] signed out");
	}

	public void UnlockAchievement(int id)
	{
		var unlocked = PlayerPrefs.GetString("GooglePlayAchievements", string.Empty);
		PlayerPrefs.SetString("GooglePlayAchievements", unlocked + id + ",");
		Debug.Log("[GooglePlay] achievement unlocked: " + id);
	}

	public void ShowAchievements()
	{
		Debug.Log("[GooglePlay] achievements: " + PlayerPrefs.GetString("GooglePlayAchievements", string.Empty).TrimEnd(','));
	}
}
