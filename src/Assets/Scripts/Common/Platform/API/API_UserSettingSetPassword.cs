/*
 * Sets a user-settings password from a password and its confirmation, then records in the cached
 * UserSetting model that a password now exists. The cache update in connectCallback is attached
 * before the caller's handler, so the handler already sees isPasswordSet as true when a cached
 * model was present.
 */
using System.Collections;
using UnityEngine;

public class API_UserSettingSetPassword : APIRequestBase<EmptyModel>
{
	const string CACHE_KEY = "UserSetting";

	string mPassword;
	string mConfirmPassword;

	public static API_UserSettingSetPassword Connect(string password, string confirmPassword, System.Action<EmptyModel> onCompleted, System.Action<string> onError, System.Action<float> onProgressChanged = null)
	{
		API_UserSettingSetPassword api_user_setting_set_password = new GameObject("API_UserSettingSetPassword").AddComponent<API_UserSettingSetPassword>();
		api_user_setting_set_password.mPassword = password;
		api_user_setting_set_password.mConfirmPassword = confirmPassword;
		api_user_setting_set_password.mOnCompleted += api_user_setting_set_password.connectCallback;
		api_user_setting_set_password.mOnCompleted += onCompleted;
		api_user_setting_set_password.mOnProgressChanged += onProgressChanged;
		api_user_setting_set_password.mOnError += onError;
		return api_user_setting_set_password;
	}

	protected override string getAPI()
	{
		return "/usersetting/set-password";
	}

	protected override Hashtable getPostParams()
	{
		return HTTP.MakePostParams("password", this.mPassword, "confirmPassword", this.mConfirmPassword);
	}

	void connectCallback(EmptyModel result)
	{
		if (Singleton<ModelCacheManager>.GetInstance().Exists<UserSettingModel>(CACHE_KEY))
		{
			var model = Singleton<ModelCacheManager>.GetInstance().Get<UserSettingModel>(CACHE_KEY);
			// With no cached settings nothing is written, and the next /usersetting/my call loads
			// the state from the server.
			model.isPasswordSet = true;
			Singleton<ModelCacheManager>.GetInstance().Set(CACHE_KEY, model);
		}
	}
}
