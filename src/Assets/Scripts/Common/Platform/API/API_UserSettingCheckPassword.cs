/*
 * Asks the server to check a user-settings password and returns a UserSettingCheckPasswordModel.
 * Connect keeps the password and callbacks on a new GameObject host. Unlike the set and reset
 * requests, nothing here reads or changes the cached UserSetting model.
 */
using System.Collections;
using UnityEngine;

public class API_UserSettingCheckPassword : APIRequestBase<UserSettingCheckPasswordModel>
{
	string mPassword;

	public static API_UserSettingCheckPassword Connect(string password, System.Action<UserSettingCheckPasswordModel> onCompleted, System.Action<string> onError, System.Action<float> onProgressChanged = null)
	{
		API_UserSettingCheckPassword api_user_setting_check_password = new GameObject("API_UserSettingCheckPassword").AddComponent<API_UserSettingCheckPassword>();
		api_user_setting_check_password.mPassword = password;
		api_user_setting_check_password.mOnCompleted += onCompleted;
		api_user_setting_check_password.mOnProgressChanged += onProgressChanged;
		api_user_setting_check_password.mOnError += onError;
		return api_user_setting_check_password;
	}

	protected override string getAPI()
	{
		return "/usersetting/check-password";
	}

	protected override Hashtable getPostParams()
	{
		// The password is posted exactly as passed to Connect.
		return HTTP.MakePostParams("password", this.mPassword);
	}
}
