// Stand-in for the Facebook sign-in service (Facebook SDK): the account, its friends and the app requests
// sent to it come from DeviceSettings "facebook": { "me": {...}, "friends": [{..., "installed": true}],
// "appRequests": [{ "request_id", "sender_uid", "message", "data" }] } (a "data" object is sent as the
// friend's game would send it: AES-encrypted JSON); the ones the game deletes stay deleted in PlayerPrefs.
// Requests and wall posts the game sends are logged. As the SDK does, each call answers on a later frame.
// With no "me" in the settings every call fails, so the error paths run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class FacebookService : Singleton<FacebookService>
{
	const string LOGGED_IN_KEY = "FacebookLoggedIn";
	const string DELETED_REQUESTS_KEY = "FacebookDeletedRequests";

	static JToken settings(string key)
	{
		var facebook = DeviceSettings.Get("facebook");
		return facebook == null ? null : facebook[key];
	}

	static FacebookOperationResult fail(string message)
	{
		Debug.Log("[Facebook] " + message);
		return new FacebookOperationResult { Success = false, InnerException = new Exception(message) };
	}

	static readonly FacebookOperationResult OK = new FacebookOperationResult { Success = true };

	// SDK と同じく、答えは次のフレームで返す
	void later<T>(Action<T> callback, T result)
	{
		StartCoroutine(nextFrame(() => callback(result)));
	}

	void later<T1, T2>(Action<T1, T2> callback, T1 result1, T2 result2)
	{
		StartCoroutine(nextFrame(() => callback(result1, result2)));
	}

	IEnumerator nextFrame(Action answer)
	{
		yield return null;
		answer();
	}

	bool loggedIn
	{
		get { return settings("me") != null && PlayerPrefs.GetInt(LOGGED_IN_KEY, 0) == 1; }
	}

	// ログイン（初回は端末で許可する）して自分の情報を返す
	public void GetMe(Action<FacebookUserData, FacebookOperationResult> callback)
	{
		var me = settings("me");
		if (me == null)
		{
			later(callback, null, fail("no Facebook account on this device"));
			return;
		}
		PlayerPrefs.SetInt(LOGGED_IN_KEY, 1);
		later(callback, me.ToObject<FacebookUserData>(), OK);
	}

	/// <summary>
	/// installed: true ならこのゲームで遊んでいる友達、false ならまだの友達
	/// </summary>
	public void GetFriends(bool installed, bool withMe, int offset, int limit, Action<IEnumerable<FacebookUserData>, FacebookOperationResult> callback)
	{
		if (!loggedIn)
		{
			later(callback, null, fail("not logged in"));
			return;
		}
		var friends = (settings("friends") ?? new JArray())
			.Where(f => (bool?)f["installed"] == installed)
			.Select(f => f.ToObject<FacebookUserData>());
		later(callback, friends.Skip(offset).Take(limit).ToList(), OK);
	}

	public void GetAppRequests(Action<List<FacebookAppRequestData>, FacebookOperationResult> callback)
	{
		if (!loggedIn)
		{
			later(callback, null, fail("not logged in"));
			return;
		}
		string[] deleted = PlayerPrefs.GetString(DELETED_REQUESTS_KEY).Split(',');
		var requests = (settings("appRequests") ?? new JArray())
			.Where(r => !deleted.Contains((string)r["request_id"]))
			.Select(r => new FacebookAppRequestData {
				request_id = (string)r["request_id"],
				sender_uid = (long)r["sender_uid"],
				message = (string)r["message"],
				data = r["data"] is JObject ? AES.EncryptSharedKey(r["data"].ToString(Newtonsoft.Json.Formatting.None)) : (string)r["data"],
			});
		later(callback, requests.ToList(), OK);
	}

	public void DeleteAppRequest(string requestId, Action<bool> callback)
	{
		PlayerPrefs.SetString(DELETED_REQUESTS_KEY, PlayerPrefs.GetString(DELETED_REQUESTS_KEY) + "," + requestId);
		Debug.Log("[Facebook] app request deleted: " + requestId);
		later(callback, loggedIn);
	}

	public void PostAppRequest(string[] uids, string title, string message, string data, Action<bool> callback)
	{
		Debug.Log("[Facebook] app request to " + string.Join(",", uids) + ": " + title + " / " + message);
		later(callback, loggedIn);
	}

	// 投稿ダイアログで本人が投稿するか決める
	public void PostToWallWithDialog(string link, string name, string caption, string description, string picture, Action<bool> callback)
	{
		if (!loggedIn)
		{
			later(callback, false);
			return;
		}
		Host.Ask("Post to your Facebook wall: \"" + description + "\" (yes/no)", answer =>
		{
			bool posted = answer == "yes";
			Debug.Log("[Facebook] wall post " + (posted ? "posted: " + description + " " + link : "cancelled"));
			callback(posted);
		});
	}

	public void Logout()
	{
		PlayerPrefs.SetInt(LOGGED_IN_KEY, 0);
		Debug.Log("[Facebook] logged out");
	}

	public void GetPicture(string uid, Action<Texture2D> callback)
	{
		callback(new Texture2D(50, 50) { name = "facebook-" + uid });
	}
}
