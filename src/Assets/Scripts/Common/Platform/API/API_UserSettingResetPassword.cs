/*
 * Resets the user-settings password on the server and mirrors that in the cached UserSetting
 * model. Connect posts the given password and attaches connectCallback ahead of the caller's
 * handler, so the cache is updated first on success.
 */
using System.Collections;
using UnityEngine;

public class API_UserSettingResetPassword : APIRequestBase<EmptyModel>
{
	const string CACHE_KEY = "UserSetting";

	string mPassword;

	public static API_UserSettingResetPassword Connect(string password, System.Action<EmptyModel> onCompleted, System.Action<string> onError, System.Action<float> onProgressChanged = null)
	{
		API_UserSettingResetPassword api_user_setting_reset_password = new GameObject("API_UserSettingResetPassword").AddComponent<API_UserSettingResetPassword>();
		api_user_setting_reset_password.mPassword = password;
		api_user_setting_reset_password.mOnCompleted += api_user_setting_reset_password.connectCallback;
		api_user_setting_reset_password.mOnCompleted += onCompleted;
		api_user_setting_reset_password.mOnProgressChanged += onProgressChanged;
		api_user_setting_reset_password.mOnError += onError;
		return api_user_setting_reset_password;
	}

	protected override string getAPI()
	{
		return "/usersetting/reset-password";
	}

	protected override Hashtable getPostParams()
	{
		return HTTP.MakePostParams("password", this.mPassword);
	}

	/// <summary>
	/// Runs only on success, so a failed request leaves isPasswordSet unchanged.
	/// </summary>
	void connectCallback(EmptyModel result)
	{
		if (Singleton<ModelCacheManager>.GetInstance().Exists<UserSettingModel>(CACHE_KEY))
		{
			var model = Singleton<ModelCacheManager>.GetInstance().Get<UserSettingModel>(CACHE_KEY);
			// Only an existing cache entry is edited; with no cached settings, the flag is loaded
			// from the server on the next /usersetting/my call.
			model.isPasswordSet = false;
			Singleton<ModelCacheManager>.GetInstance().Set(CACHE_KEY, model);
		}
	}
}
