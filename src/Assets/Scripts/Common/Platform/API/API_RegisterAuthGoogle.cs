/*
 * Registers a Google account with the server over a secure request, sending the account, its key
 * and this device's unique id. On success it records the registration in the RegisterModel cached
 * under "Register". That entry is shared with the other register requests, so any field this class
 * does not set keeps what an earlier request left there.
 */
using System.Collections;
using UnityEngine;

public class API_RegisterAuthGoogle : APIRequestBase<EmptyModel>
{
	const string CACHE_KEY = "Register";

	string mAccount;
	string mAccountKey;

	public static API_RegisterAuthGoogle Connect(string account, string accountKey, System.Action<EmptyModel> onCompleted, System.Action<string> onError, System.Action<float> onProgressChanged = null)
	{
		API_RegisterAuthGoogle api_register_auth_google = new GameObject("API_RegisterAuthGoogle").AddComponent<API_RegisterAuthGoogle>();
		api_register_auth_google.mAccount = account;
		api_register_auth_google.mAccountKey = accountKey;
		api_register_auth_google.mOnCompleted += api_register_auth_google.connectCallback;
		api_register_auth_google.mOnCompleted += onCompleted;
		api_register_auth_google.mOnProgressChanged += onProgressChanged;
		api_register_auth_google.mOnError += onError;
		return api_register_auth_google;
	}

	protected override string getAPI()
	{
		return "/register/auth-google";
	}
    protected override bool isSecure()
    {
        return true;
    }	
    
	protected override Hashtable getPostParams()
	{
		return HTTP.MakePostParams("account", this.mAccount, "accountKey", this.mAccountKey, "uniqueId", Native.GetUniqueDeviceId());
	}

	/// <summary>
	/// Reuses the cached RegisterModel when one exists, updating it in place rather than replacing
	/// it. It then marks the entry as a Google account with a password set. The account comes from
	/// the request field, not from result.
	/// </summary>
	void connectCallback(EmptyModel result)
	{
		RegisterModel model;
		if (Singleton<ModelCacheManager>.GetInstance().Exists<RegisterModel>(CACHE_KEY))
		{
			model = Singleton<ModelCacheManager>.GetInstance().Get<RegisterModel>(CACHE_KEY);
		}
		else
		{
			model = new RegisterModel();
		}
		model.type = (int)REGISTER_TYPE.GOOGLE;
		model.account = mAccount;
		model.isSetPassword = true;
		Singleton<ModelCacheManager>.GetInstance().Set(CACHE_KEY, model);
	}
}
