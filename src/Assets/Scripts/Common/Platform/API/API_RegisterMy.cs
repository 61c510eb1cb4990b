/*
 * Fetches the player's registration record from /register/my and keeps it in the shared
 * ModelCacheManager under the key Register. When a RegisterModel is already cached, Start answers
 * from the cache and destroys its GameObject without sending anything. Otherwise the request runs,
 * and connectCallback stores the result before the caller's handler sees it. DeleteRegisterCache
 * removes the entry, so the next Connect fetches again.
 */
using UnityEngine;

public class API_RegisterMy : APIRequestBase<RegisterModel>
{
	const string CACHE_KEY = "Register";
	public static API_RegisterMy Connect(System.Action<RegisterModel> onCompleted, System.Action<string> onError, System.Action<float> onProgressChanged = null)
	{
		API_RegisterMy api_register_my = new GameObject("API_RegisterMy").AddComponent<API_RegisterMy>();
		// Added before the caller's handler, so the cache is already filled when onCompleted runs.
		api_register_my.mOnCompleted += api_register_my.connectCallback;
		api_register_my.mOnCompleted += onCompleted;
		api_register_my.mOnProgressChanged += onProgressChanged;
		api_register_my.mOnError += onError;
		return api_register_my;
	}

	protected override void Start()
	{
        if (Singleton<ModelCacheManager>.GetInstance().Exists<RegisterModel>(CACHE_KEY))
		{
			// Removed on the cache path so the cached model is not written back into the cache.
			this.mOnCompleted -= connectCallback;
			var model = Singleton<ModelCacheManager>.GetInstance().Get<RegisterModel>(CACHE_KEY);
			invokeCompleted(model);
			Debug.Log(string.Format("[{0}] Cache:\n\t{1}", GetType().Name, model.Serialize()));
			GameObject.Destroy(this.gameObject);
			return;
		}
		base.Start();
	}

	protected override string getAPI()
	{
		return "/register/my";
	}

    void connectCallback(RegisterModel result)
    {
        Singleton<ModelCacheManager>.GetInstance().Set(CACHE_KEY, result);

        // Each known register type only logs the model, and any other value does nothing; the
        // cache write above happens for every type.
        switch ((REGISTER_TYPE)result.type)
        {
            // ゲスト
            case REGISTER_TYPE.GUEST:
                Debug.Log(result.Serialize());
                break;
            // Facebook
            case REGISTER_TYPE.FACEBOOK:
                Debug.Log(result.Serialize());
                break;
            case REGISTER_TYPE.ZENNOTEC:
                Debug.Log(result.Serialize());
                break;
            // Google
            case REGISTER_TYPE.GOOGLE:
                Debug.Log(result.Serialize());
                break;
            default:
                break;
        }
    }

	/// <summary>
	/// Removal only runs when an entry exists, so calling this with nothing cached has no effect.
	/// </summary>
	public static void DeleteRegisterCache()
	{
		if(Singleton<ModelCacheManager>.GetInstance().Exists<RegisterModel>(CACHE_KEY))
		{
			Singleton<ModelCacheManager>.GetInstance().Remove(CACHE_KEY);
		}
	}
}
