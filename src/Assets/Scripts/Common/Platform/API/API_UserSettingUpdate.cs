/*
 * Toggles the stopper setting. Start reads the cached UserSetting model to pick the opposite of
 * its current value before the base request begins. The value is posted to /usersetting/update,
 * and connectCallback replaces the cache with the settings the server returns.
 */
using System.Collections;
using UnityEngine;

public class API_UserSettingUpdate : APIRequestBase<UserSettingModel>
{
	const string CACHE_KEY = "UserSetting";

	public string mStopper;

	public static API_UserSettingUpdate Connect(System.Action<UserSettingModel> onCompleted, System.Action<string> onError, System.Action<float> onProgressChanged = null)
	{
		API_UserSettingUpdate api_usersetting_update = new GameObject("API_UserSettingUpdate").AddComponent<API_UserSettingUpdate>();
		api_usersetting_update.mOnCompleted += api_usersetting_update.connectCallback;
		api_usersetting_update.mOnCompleted += onCompleted;
		api_usersetting_update.mOnProgressChanged += onProgressChanged;
		api_usersetting_update.mOnError += onError;
		return api_usersetting_update;
	}

	protected override void Start()
	{
		if (Singleton<ModelCacheManager>.GetInstance().Exists<UserSettingModel>(CACHE_KEY))
		{
			var model = Singleton<ModelCacheManager>.GetInstance().Get<UserSettingModel>(CACHE_KEY);
			// Sends the opposite of the cached state: if the cached stopper is on, "off" is sent;
			// otherwise "on".
			this.mStopper = model.IsStopperOn() ? "off" : "on";
		}
		else
		{
			// With no cached settings the current state is unknown, and "on" is sent.
			this.mStopper = "on";
		}
		base.Start();
	}

	protected override string getAPI()
	{
		return "/usersetting/update";
	}

	protected override Hashtable getPostParams()
	{
		return HTTP.MakePostParams("stopper", this.mStopper);
	}

	void connectCallback(UserSettingModel result)
	{
		// The whole returned model replaces the cache, so the next toggle starts from the server's
		// state.
		Singleton<ModelCacheManager>.GetInstance().Set(CACHE_KEY, result);
	}
}
