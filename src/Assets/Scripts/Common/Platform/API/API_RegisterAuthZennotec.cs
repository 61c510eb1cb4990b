/*
 * Signs in with an email and password over a secure request, also sending the device's unique id.
 * On success it stores type ZENNOTEC, with the email as the account, in the shared "Register"
 * cache entry.
 */
using System.Collections;
using UnityEngine;

public class API_RegisterAuthZennotec : APIRequestBase<EmptyModel>
{
	const string CACHE_KEY = "Register";

	string mEmail;
	string mPassword;

	public static API_RegisterAuthZennotec Connect(string email, string password, System.Action<EmptyModel> onCompleted, System.Action<string> onError, System.Action<float> onProgressChanged = null)
	{
		API_RegisterAuthZennotec api_register_auth_zennotec = new GameObject("API_RegisterAuthZennotec").AddComponent<API_RegisterAuthZennotec>();
		api_register_auth_zennotec.mEmail = email;
		api_register_auth_zennotec.mPassword = password;
		api_register_auth_zennotec.mOnCompleted += api_register_auth_zennotec.connectCallback;
		api_register_auth_zennotec.mOnCompleted += onCompleted;
		api_register_auth_zennotec.mOnProgressChanged += onProgressChanged;
		api_register_auth_zennotec.mOnError += onError;
		return api_register_auth_zennotec;
	}

	protected override string getAPI()
	{
		return "/register/auth-zennotec";
	}
    protected override bool isSecure()
    {
        return true;
    }

	protected override Hashtable getPostParams()
	{
		return HTTP.MakePostParams("email", this.mEmail, "password", this.mPassword, "uniqueId", Native.GetUniqueDeviceId());
	}

	/// <summary>
	/// The email goes into model.account, so code that reads the cached RegisterModel finds it in
	/// the same field the Google requests fill with their account name. isSetPassword is forced
	/// true because a password was sent with the request.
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
		model.type = (int)REGISTER_TYPE.ZENNOTEC;
		model.account = mEmail;
		model.isSetPassword = true;
		Singleton<ModelCacheManager>.GetInstance().Set(CACHE_KEY, model);
	}
}
