/*
 * Loads user settings from /usersetting/my, with the UserSetting cache checked first. When a model
 * is cached, Start returns it and destroys its host without a request. Otherwise connectCallback,
 * attached before the caller's handler, stores the server result, so later calls are served from
 * the cache.
 */
using UnityEngine;

public class API_UserSettingMy : APIRequestBase<UserSettingModel>
{
	const string CACHE_KEY = "UserSetting";

	public static API_UserSettingMy Connect(System.Action<UserSettingModel> onCompleted, System.Action<string> onError, System.Action<float> onProgressChanged = null)
	{
		API_UserSettingMy api = new GameObject("API_UserSettingMy").AddComponent<API_UserSettingMy>();
		api.mOnCompleted += api.connectCallback;
		api.mOnCompleted += onCompleted;
		api.mOnProgressChanged += onProgressChanged;
		api.mOnError += onError;
		return api;
	}

	protected override void Start()
	{
		if (Singleton<ModelCacheManager>.GetInstance().Exists<UserSettingModel>(CACHE_KEY))
		{
			// Removed so the cached model is not stored again on the cache path.
			this.mOnCompleted -= connectCallback;
			var model = Singleton<ModelCacheManager>.GetInstance().Get<UserSettingModel>(CACHE_KEY);
			invokeCompleted(model);
			Debug.Log(string.Format("[{0}] Cache:\n\t{1}", GetType().Name, model.Serialize()));
			GameObject.Destroy(this.gameObject);
			return;
		}
		base.Start();
	}

	protected override string getAPI()
	{
		return "/usersetting/my";
	}

	void connectCallback(UserSettingModel result)
	{
		Singleton<ModelCacheManager>.GetInstance().Set(CACHE_KEY, result);
	}
}
