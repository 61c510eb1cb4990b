// Stand-in for the game's native device bridge (iOS/Android plug-in): device values come from DeviceSettings,
// questions a person answers on the device go through the host (UnityEngine.Host.Ask), tracking is logged.
using System;
using System.IO;
using UnityEngine;

public static class Native
{
	public static string GetSystemLocale()
	{
		return DeviceSettings.GetString("locale", "en_US");
	}

	// 設定に無ければ端末で一度だけ作り、データフォルダに残す
	public static string GetUniqueDeviceId()
	{
		string id = DeviceSettings.GetString("deviceId", null);
		if (id != null) return id;
		string path = Path.Combine(Application.persistentDataPath, "device-id");
		if (!File.Exists(path))
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(path, Guid.NewGuid().ToString("N"));
		}
		return File.ReadAllText(path);
	}

	public static string GetInstallReferrer()
	{
		return DeviceSettings.GetString("installReferrer", string.Empty);
	}

	public static string GetTrackingUUID()
	{
		return GetUniqueDeviceId();
	}

	public static int GetNativeVersionCode()
	{
		return (int)(DeviceSettings.Get("versionCode") ?? 1);
	}

	// プッシュ通知の登録IDを取得し、取れたらサーバーに送る
	public static void CreateRegistrationId()
	{
		string token = "push-" + GetUniqueDeviceId();
		Debug.Log("[Native] push registration id: " + token);
		API_PushnotificationDevicePost.Connect(token);
	}

	public static void SetSidToken(string token)
	{
		Debug.Log("[Native] sid token: " + token);
	}

	public static string GetProductPrice(string productId)
	{
		return Store.GetPrice(productId);
	}

	public static void TrackPageView(string page)
	{
		Debug.Log("[Native] track: " + page);
	}

	public static void goReview()
	{
		Application.OpenURL(SNSManager.GetMarketURL());
	}

	public static void ProcessKillCommitDialog()
	{
		Host.Ask("Quit the game? (yes/no)", answer =>
		{
			if (answer == "yes") Application.Quit();
		});
	}

	public static void ShowYesNoAlert(string title, string message, string yes, string no, Action<bool> callback)
	{
		Host.Ask(title + ": " + message + " (" + yes + "/" + no + ")", answer => callback(answer == yes || answer == "yes"));
	}
}
