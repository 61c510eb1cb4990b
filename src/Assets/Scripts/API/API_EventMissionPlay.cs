/*
 * Starts an event mission play on the server and syncs local state from the reply. Start mints a
 * play token just before the base request goes out, and the body carries the hit log stored under
 * one PlayerPrefs key. On success the token is saved, that log is cleared, and the cached user and
 * energy are refreshed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class API_EventMissionPlay : APIRequestBase<EventMissionPlayModel>
{
	private const string KEY_EVENTMISSION_SHOT_LOG = "EventMissionShotLogKey";
	
	private int mEventMissionId;
	private string mToken;
	private int mEquipmentId;
	private string[] mShotLog;
		
	public static API_EventMissionPlay Connect(int eventMissionId, int equipmentId, Action<EventMissionPlayModel> onCompleted, Action<string> onError, Action<float> onProgressChanged = null)
	{
		var api = new GameObject("API_EventMissionPlay").AddComponent<API_EventMissionPlay>();
		api.mEventMissionId = eventMissionId;
		api.mEquipmentId = equipmentId;
		// Added before the caller's handler, so the multicast delegate saves the token and
		// refreshes the caches before the caller sees the result.
		api.mOnCompleted += api.connectCallback;
		api.mOnCompleted += onCompleted;
		api.mOnProgressChanged += onProgressChanged;
		api.mOnError += onError;
		return api;
	}

	protected override void Start()
	{
		// Created here rather than in Connect so that it exists before base.Start sends the body
		// built by getPostParams.
		mToken = StagePlayToken.CreateNewToken();
		base.Start();
	}

	protected override string getAPI()
	{
		return "/event-mission/play";
	}
	
	protected override Hashtable getPostParams()
	{
		return HTTP.MakePostParams(
			"eventMissionId", mEventMissionId,
			"token", mToken,
			"equipmentId", mEquipmentId,
			"shotLog", GetShotCount()
		);
	}
	
	private void connectCallback(EventMissionPlayModel result)
	{
		StagePlayToken.SaveToken(mToken);
		DeleteShotCount();
		
		UserModel user = ModelCacheHelper.GetUser();
		user.my = result.my;
		ModelCacheHelper.SetUser(user);
		
		EnergyManager manager = Singleton<EnergyManager>.GetInstance();
		manager.Reset(result.my.action, result.my.maxAction, result.my.restRefreshTime, result.my.refreshInterval);
	}

	/// <summary>Play時の被弾数を取得する.</summary>
	/// <returns>被弾数.</returns>
	public static string GetShotCount()
	{
		return PlayerPrefs.GetString(KEY_EVENTMISSION_SHOT_LOG, string.Empty);
	}

	/// <summary>Play時の被弾数を保存する.</summary>
	public static void SaveShotCount(int[] shotCounts)
	{
		List<int> list = new List<int>(shotCounts);
		// Drops the first entry, then joins the rest with colons, so {9,2,0,5} is stored as
		// "2:0:5". The array needs at least one element, or RemoveAt throws.
		list.RemoveAt(0);
		shotCounts = list.ToArray();
		
		string[] strData = Array.ConvertAll(shotCounts, s => s.ToString());
		string data = string.Join(":", strData);
		
		PlayerPrefs.SetString(KEY_EVENTMISSION_SHOT_LOG, data);
		PlayerPrefs.Save();
	}

	/// <summary>Play時の被弾数を削除する.</summary>
	public static void DeleteShotCount()
	{
		PlayerPrefs.DeleteKey(KEY_EVENTMISSION_SHOT_LOG);
		PlayerPrefs.Save();
	}
}
