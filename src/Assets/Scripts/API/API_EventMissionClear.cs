/*
 * Reports an event-mission clear to the server and applies the reply to the cached user. Connect
 * builds a host GameObject, stores the shot data and registers connectCallback ahead of the
 * caller's handler, so the cache is updated before the caller sees the result. Start reads the
 * stage play token and fails the request if there is none. On success the player data, items and
 * equipment are merged, energy is reset, and the token and stored shot count are deleted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class API_EventMissionClear : APIRequestBase<EventMissionClearModel>
{
	private string mToken;
	private int mOneShotCount;
	private string[] mShotLog;

	public static API_EventMissionClear Connect(int oneShotCount, int[] shotLog, Action<EventMissionClearModel> onCompleted, Action<string> onError, Action<float> onProgressChanged = null)
	{
		var api = new GameObject("API_EventMissionClear").AddComponent<API_EventMissionClear>();
		api.mOneShotCount = oneShotCount;
		// The shot log is kept as strings so it can be colon-joined when posted; for example
		// {3,0,7} is sent as "3:0:7".
		api.mShotLog = Array.ConvertAll(shotLog, s => s.ToString());
		api.mOnCompleted += api.connectCallback;
		api.mOnCompleted += onCompleted;
		api.mOnProgressChanged += onProgressChanged;
		api.mOnError += onError;
		return api;
	}

	protected override void Start()
	{
		mToken = StagePlayToken.GetCurrentToken();
		
		if (string.IsNullOrEmpty(mToken))
		{
			Debug.LogError("EventMissionPlayToken is Empty.");
			invokeError("EventMissionPlayToken is Empty.");
			Destroy(gameObject);
			return;
		}

		base.Start();
	}

	protected override string getAPI()
	{
		return "/event-mission/clear";
	}
	
	protected override Hashtable getPostParams()
	{
		return HTTP.MakePostParams(
			"token", mToken,
			"oneShotCount", mOneShotCount,
			"shotLog", string.Join(":", mShotLog)
		);
	}

	protected override bool withEncrypt()
	{
		return false;
	}
	
	private void connectCallback(EventMissionClearModel result)
	{
		UserModel user = ModelCacheHelper.GetUser();
		if (user == null)
		{
			return;
		}
		user.my = result.my;
		if (result.items.Count > 0)
		{
			user.items = result.items;
		}
		
		if (result.equipments.Count > 0)
		{
			List<EquipmentModel> newEquipments = new List<EquipmentModel>(result.equipments);
			newEquipments.RemoveAll(a => user.equipments.Find(b => b.id == a.id) != null);
			if (newEquipments.Count > 0)
			{
				UI_SuitsSelect.LastEquipment = newEquipments[0].id;
			}
			user.equipments = result.equipments;
		}
		ModelCacheHelper.SetUser(user);
		
		EnergyManager manager = Singleton<EnergyManager>.GetInstance();
		manager.Reset(result.my.action, result.my.maxAction, result.my.restRefreshTime, result.my.refreshInterval);
		
		StagePlayToken.DeleteToken();
		API_EventMissionPlay.DeleteShotCount();
	}
}
