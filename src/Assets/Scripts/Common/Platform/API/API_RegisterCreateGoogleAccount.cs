/*
 * Creates a Google account on the server from an account name and key, and on success records it
 * in the shared "Register" cache entry as type GOOGLE. Unlike the auth-google request, it sends no
 * device id and does not override isSecure.
 */
using System.Collections;
using UnityEngine;

public class API_RegisterCreateGoogleAccount : APIRequestBase<EmptyModel>
{
	const string CACHE_KEY = "Register";

	string mAccount;
	string mAccountKey;

	public static API_RegisterCreateGoogleAccount Connect(string account, string accountKey, System.Action<EmptyModel> onCompleted, System.Action<string> onError, System.Action<float> onProgressChanged = null)
	{
		API_RegisterCreateGoogleAccount api_register_create_google_account = new GameObject("API_RegisterCreateGoogleAccount").AddComponent<API_RegisterCreateGoogleAccount>();
		api_register_create_google_account.mAccount = account;
		api_register_create_google_account.mAccountKey = accountKey;
		api_register_create_google_account.mOnCompleted += api_register_create_google_account.connectCallback;
		api_register_create_google_account.mOnCompleted += onCompleted;
		api_register_create_google_account.mOnProgressChanged += onProgressChanged;
		api_register_create_google_account.mOnError += onError;
		return api_register_create_google_account;
	}

	protected override string getAPI()
	{
		return "/register/create-google-account";
	}

	protected override Hashtable getPostParams()
	{
		return HTTP.MakePostParams("account", this.mAccount, "accountKey", this.mAccountKey);
	}

	/// <summary>
	/// Reuses or creates the cached entry, then sets only type and account. isSetPassword is not
	/// touched, so on a reused entry any value left by an earlier request remains.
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
		Singleton<ModelCacheManager>.GetInstance().Set(CACHE_KEY, model);
	}
}
