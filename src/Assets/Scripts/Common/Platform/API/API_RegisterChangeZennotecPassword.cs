/*
 * Posts an account password change with the current, new and confirmation passwords. Connect
 * stores all three on a new GameObject host along with the callbacks, and getPostParams sends them
 * to /register/change-zennotec-password.
 */
using System.Collections;
using UnityEngine;

public class API_RegisterChangeZennotecPassword : APIRequestBase<EmptyModel>
{
	string mPassword;
	string mNewPassword;
	string mConfirmPassword;

	public static API_RegisterChangeZennotecPassword Connect(string password, string newPassword, string confirmPassword, System.Action<EmptyModel> onCompleted, System.Action<string> onError, System.Action<float> onProgressChanged = null)
	{
		API_RegisterChangeZennotecPassword api = new GameObject("API_RegisterChangeZennotecPassword").AddComponent<API_RegisterChangeZennotecPassword>();
		api.mPassword = password;
		api.mNewPassword = newPassword;
		api.mConfirmPassword = confirmPassword;
		api.mOnCompleted += onCompleted;
		api.mOnProgressChanged += onProgressChanged;
		api.mOnError += onError;
		return api;
	}

	protected override string getAPI()
	{
		return "/register/change-zennotec-password";
	}

	protected override Hashtable getPostParams()
	{
		// The new and confirmation passwords are not compared here; all three fields are posted as
		// given.
		return HTTP.MakePostParams("password", this.mPassword, "newPassword", this.mNewPassword, "confirmPassword", this.mConfirmPassword);
	}
}
