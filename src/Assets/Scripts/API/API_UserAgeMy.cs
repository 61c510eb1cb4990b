/*
 * Fetches the player's age record once and then serves it from the shared model cache under
 * UserAgeMy. When the record is cached, Start unsubscribes the caching callback, fires the
 * completion and destroys the object without calling base.Start. Otherwise the request goes out
 * and connectCallback fills the cache.
 */
using System;
using UnityEngine;

public class API_UserAgeMy : APIRequestBase<UserAgeMyModel>
{
	private const string CACHE_KEY = "UserAgeMy";
	
	public static API_UserAgeMy Connect(Action<UserAgeMyModel> onCompleted, Action<string> onError, Action<float> onProgressChanged = null)
	{
		var api = new GameObject("API_UserAgeMy").AddComponent<API_UserAgeMy>();
		api.mOnCompleted += api.connectCallback;
		api.mOnCompleted += onCompleted;
		api.mOnProgressChanged += onProgressChanged;
		api.mOnError += onError;
		return api;
	}
	
	protected override void Start()
	{
		ModelCacheManager manager = Singleton<ModelCacheManager>.GetInstance();
		if (manager.Exists<UserAgeMyModel>(CACHE_KEY))
		{
			mOnCompleted -= this.connectCallback;
			UserAgeMyModel result = manager.Get<UserAgeMyModel>(CACHE_KEY);
			invokeCompleted(result);

			Debug.Log("[API_UserAgeMy] Cached:\n\t" + result.Serialize());
			GameObject.Destroy(gameObject);
			return;
		}
		
		base.Start();
	}

	protected override string getAPI()
	{
		return "/userage/my";
	}

	private void connectCallback(UserAgeMyModel result)
	{
		ModelCacheManager manager = Singleton<ModelCacheManager>.GetInstance();
		manager.Set(CACHE_KEY, result);
	}
}
