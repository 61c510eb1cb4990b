/*
 * Creates an email-and-password account on the server, sending the email, password, confirmation
 * value and a secret question with its answer. On success it records the email as a ZENNOTEC
 * account with a password in the shared "Register" cache entry. It sends no device id and does not
 * override isSecure.
 */
using System.Collections;
using UnityEngine;

public class API_RegisterCreateZennotecAccount : APIRequestBase<EmptyModel>
{
	const string CACHE_KEY = "Register";

	string mEmail;
	string mPassword;
	string mConfirmPassword;
	SECRET_QUESTION_TYPE mSecretQuestionType;
	string mSecretQuestionAnswer;

	public static API_RegisterCreateZennotecAccount Connect(string email, string password,string confirmPassword,SECRET_QUESTION_TYPE secretQuestionType,string secretQuestionAnswer, System.Action<EmptyModel> onCompleted, System.Action<string> onError, System.Action<float> onProgressChanged = null)
	{
		API_RegisterCreateZennotecAccount api_register_create_zennotec_account = new GameObject("API_RegisterCreateZennotecAccount").AddComponent<API_RegisterCreateZennotecAccount>();
		api_register_create_zennotec_account.mEmail = email;
		api_register_create_zennotec_account.mPassword = password;
		api_register_create_zennotec_account.mConfirmPassword = confirmPassword;
		api_register_create_zennotec_account.mSecretQuestionType = secretQuestionType;
		api_register_create_zennotec_account.mSecretQuestionAnswer = secretQuestionAnswer;
		api_register_create_zennotec_account.mOnCompleted += api_register_create_zennotec_account.connectCallback;
		api_register_create_zennotec_account.mOnCompleted += onCompleted;
		api_register_create_zennotec_account.mOnProgressChanged += onProgressChanged;
		api_register_create_zennotec_account.mOnError += onError;
		return api_register_create_zennotec_account;
	}

	protected override string getAPI()
	{
		return "/register/create-zennotec-account";
	}

	protected override Hashtable getPostParams()
	{
		// The question type is cast to int before posting, so the enum's numeric value goes into
		// the parameters. The password and confirmPassword are sent as given and are not compared
		// here.
		return HTTP.MakePostParams("email", this.mEmail, "password", this.mPassword, "confirmPassword", this.mConfirmPassword,
            "secretQuestionType", (int)this.mSecretQuestionType,"secretQuestionAnswer", this.mSecretQuestionAnswer);
	}

	/// <summary>
	/// Reuses the cached RegisterModel or creates one, so the entry exists after a successful
	/// create even on a first registration.
	/// </summary>
	void connectCallback(EmptyModel result)
	{
		RegisterModel model;
		if(Singleton<ModelCacheManager>.GetInstance().Exists<RegisterModel>(CACHE_KEY))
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
