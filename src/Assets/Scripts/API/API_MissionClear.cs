/*
 * Reports a mission clear to the server and applies the reply to the cached user. Connect stores
 * the shot count and the shot log as strings, and chains connectCallback before the caller's
 * handler. Start refuses to send without a stage play token. Once the request succeeds, the player
 * data and items are stored, energy is reset from the reply, and the token and the mission's
 * stored shot count are cleared.
 */
using System;
using System.Collections;
using UnityEngine;

public class API_MissionClear : APIRequestBase<MissionClearModel>
{
	private string mToken;
	private int mOneShotCount;
	private string[] mShotLog;

	public static API_MissionClear Connect(int oneShotCount, int[] shotLog, Action<MissionClearModel> onCompleted, Action<string> onError, Action<float> onProgressChanged = null)
	{
		var api = new GameObject("API_MissionClear").AddComponent<API_MissionClear>();
		api.mOneShotCount = oneShotCount;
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
		
		// With no token the object destroys itself and base.Start is never reached, so no request
		// is sent.
		if (string.IsNullOrEmpty(mToken))
		{
			Debug.LogError("MissionPlayToken is Empty.");
			invokeError("MissionPlayToken is Empty.");
			Destroy(gameObject);
			return;
		}

		base.Start();
	}

	protected override string getAPI()
	{
		return "/mission/clear";
	}
	
	protected override Hashtable getPostParams()
	{
		// The shot log is colon-joined, for example {3,0,7} becomes "3:0:7".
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
	
	private void connectCallback(MissionClearModel result)
	{
		UserModel user = ModelCacheHelper.GetUser();
		if (user == null)
		{
			return;
		}
		user.my = result.my;
		// An empty item list keeps the cached items.
		if (result.items.Count > 0)
		{
			user.items = result.items;
		}
		ModelCacheHelper.SetUser(user);
		
		EnergyManager manager = Singleton<EnergyManager>.GetInstance();
		manager.Reset(result.my.action, result.my.maxAction, result.my.restRefreshTime, result.my.refreshInterval);
		
		StagePlayToken.DeleteToken();
		API_MissionPlay.DeleteShotCount();
	}
}
