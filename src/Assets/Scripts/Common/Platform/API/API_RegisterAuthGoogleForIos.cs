/*
 * Follows the same Google registration flow as the auth-google request, but sends a password in
 * place of an account key, over a secure request together with the device's unique id. On success
 * it writes the shared "Register" cache entry with type GOOGLE rather than a separate type.
 * Because the cached fields match those of the other Google login, the cache alone cannot tell the
 * two paths apart.
 */
using System.Collections;
using UnityEngine;

public class API_RegisterAuthGoogleForIos : APIRequestBase<EmptyModel>
{
	const string CACHE_KEY = "Register";

	string mAccount;
	string mPassword;

	public static API_RegisterAuthGoogleForIos Connect(string account, string password, System.Action<EmptyModel> onCompleted, System.Action<string> onError, System.Action<float> onProgressChanged = null)
	{
		API_RegisterAuthGoogleForIos api_register_auth_google_for_ios = new GameObject("API_RegisterAuthGoogleForIos").AddComponent<API_RegisterAuthGoogleForIos>();
		api_register_auth_google_for_ios.mAccount = account;
		api_register_auth_google_for_ios.mPassword = password;
		api_register_auth_google_for_ios.mOnCompleted += api_register_auth_google_for_ios.connectCallback;
		api_register_auth_google_for_ios.mOnCompleted += onCompleted;
		api_register_auth_google_for_ios.mOnProgressChanged += onProgressChanged;
		api_register_auth_google_for_ios.mOnError += onError;
		return api_register_auth_google_for_ios;
	}

	protected override string getAPI()
	{
		return "/register/auth-google-for-ios";
	}

    protected override bool isSecure()
    {
        return true;
    }

	protected override Hashtable getPostParams()
	{
		return HTTP.MakePostParams("account", this.mAccount, "password", this.mPassword, "uniqueId", Native.GetUniqueDeviceId());
	}

	/// <summary>
	/// Creates the entry if it is missing. The account is taken from the request field, not from
	/// result, and isSetPassword is forced true because a password was sent.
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
