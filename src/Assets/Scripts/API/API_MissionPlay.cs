/*
 * Starts a mission play on the server and syncs local state from the reply. Start creates a play
 * token just before the base request, and the body includes the hit log kept under its own
 * PlayerPrefs key. Success saves the token, clears that log and refreshes the cached user and
 * energy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class API_MissionPlay : APIRequestBase<MissionPlayModel>
{
	private const string KEY_MISSION_SHOT_LOG = "MissionShotLogKey";
	
	private int mMissionId;
	private string mToken;
	private int mEquipmentId;
	private string[] mShotLog;
		
	public static API_MissionPlay Connect(int missionId, int equipmentId, Action<MissionPlayModel> onCompleted, Action<string> onError, Action<float> onProgressChanged = null)
	{
		var api = new GameObject("API_MissionPlay").AddComponent<API_MissionPlay>();
		api.mMissionId = missionId;
		api.mEquipmentId = equipmentId;
		// Runs ahead of the caller's handler, so the token, hit log and caches are settled before
		// the caller sees the result.
		api.mOnCompleted += api.connectCallback;
		api.mOnCompleted += onCompleted;
		api.mOnProgressChanged += onProgressChanged;
		api.mOnError += onError;
		return api;
	}

	protected override void Start()
	{
		mToken = StagePlayToken.CreateNewToken();
		base.Start();
	}

	protected override string getAPI()
	{
		return "/mission/play";
	}
	
	protected override Hashtable getPostParams()
	{
		return HTTP.MakePostParams(
			"missionId", mMissionId,
			"token", mToken,
			"equipmentId", mEquipmentId,
			"shotLog", GetShotCount()
		);
	}
	
	private void connectCallback(MissionPlayModel result)
	{
		StagePlayToken.SaveToken(mToken);
		// Cleared only on success, so after an error the stored log stays and is sent again with
		// the next play request.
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
		return PlayerPrefs.GetString(KEY_MISSION_SHOT_LOG, string.Empty);
	}

	/// <summary>Play時の被弾数を保存する.</summary>
	public static void SaveShotCount(int[] shotCounts)
	{
		List<int> list = new List<int>(shotCounts);
		// Only the entries after the first are kept, so {4,1,3} becomes "1:3". The array needs at
		// least one element for RemoveAt.
		list.RemoveAt(0);
		shotCounts = list.ToArray();
		
		string[] strData = Array.ConvertAll(shotCounts, s => s.ToString());
		string data = string.Join(":", strData);
		
		PlayerPrefs.SetString(KEY_MISSION_SHOT_LOG, data);
		PlayerPrefs.Save();
	}

	/// <summary>Play時の被弾数を削除する.</summary>
	public static void DeleteShotCount()
	{
		PlayerPrefs.DeleteKey(KEY_MISSION_SHOT_LOG);
		PlayerPrefs.Save();
	}
}
