/*
 * Sets a password on a Google-registered account, then updates the cached registration record.
 * Connect stores the password and confirmation with the callbacks. On success, connectCallback
 * runs before the caller's handler and edits the RegisterModel held under the same Register key
 * that API_RegisterMy uses.
 */
using System.Collections;
using UnityEngine;

public class API_RegisterSetGooglePassword : APIRequestBase<EmptyModel>
{
	const string CACHE_KEY = "Register";

	string mPassword;
	string mConfirmPassword;

	public static API_RegisterSetGooglePassword Connect(string password, string confirmPassword, System.Action<EmptyModel> onCompleted, System.Action<string> onError, System.Action<float> onProgressChanged = null)
	{
		API_RegisterSetGooglePassword api_register_set_google_password = new GameObject("API_RegisterSetGooglePassword").AddComponent<API_RegisterSetGooglePassword>();
		api_register_set_google_password.mPassword = password;
		api_register_set_google_password.mConfirmPassword = confirmPassword;
		api_register_set_google_password.mOnCompleted += api_register_set_google_password.connectCallback;
		api_register_set_google_password.mOnCompleted += onCompleted;
		api_register_set_google_password.mOnProgressChanged += onProgressChanged;
		api_register_set_google_password.mOnError += onError;
		return api_register_set_google_password;
	}

	protected override string getAPI()
	{
		return "/register/set-google-password";
	}

	protected override Hashtable getPostParams()
	{
		return HTTP.MakePostParams("password", this.mPassword, "confirmPassword", this.mConfirmPassword);
	}

	void connectCallback(EmptyModel result)
	{
		// If no registration is cached nothing changes, and the next API_RegisterMy call fetches
		// fresh data from the server instead.
		if (Singleton<ModelCacheManager>.GetInstance().Exists<RegisterModel>(CACHE_KEY))
		{
			var model = Singleton<ModelCacheManager>.GetInstance().Get<RegisterModel>(CACHE_KEY);
			// Marks the cached record as a Google account with a password set, so readers of the
			// cache see the new state without another request.
			model.type = (int)REGISTER_TYPE.GOOGLE;
			model.isSetPassword = true;
			Singleton<ModelCacheManager>.GetInstance().Set(CACHE_KEY, model);
		}
	}
}
