/*
 * Sends a new secret question type and answer to the server. No handler of its own is attached, so
 * the local cache does not change and the caller's onCompleted is the only reaction to success.
 * The question type is passed to MakePostParams as the enum value itself.
 */
using System.Collections;
using UnityEngine;

public class API_RegisterChangeSecretQuestion : APIRequestBase<EmptyModel>
{
	SECRET_QUESTION_TYPE mSecretQuestionType;
	string mSecretQuestionAnswer;

	public static API_RegisterChangeSecretQuestion Connect(SECRET_QUESTION_TYPE secretQuestionType, string secretQuestionAnswer, System.Action<EmptyModel> onCompleted, System.Action<string> onError, System.Action<float> onProgressChanged = null)
	{
		API_RegisterChangeSecretQuestion api_register_change_secret_question = new GameObject("API_RegisterChangeSecretQuestion").AddComponent<API_RegisterChangeSecretQuestion>();
		api_register_change_secret_question.mSecretQuestionType = secretQuestionType;
		api_register_change_secret_question.mSecretQuestionAnswer = secretQuestionAnswer;
		api_register_change_secret_question.mOnCompleted += onCompleted;
		api_register_change_secret_question.mOnProgressChanged += onProgressChanged;
		api_register_change_secret_question.mOnError += onError;
		return api_register_change_secret_question;
	}

	protected override string getAPI()
	{
		return "/register/change-secret-question";
	}

	protected override Hashtable getPostParams()
	{
		return HTTP.MakePostParams("secretQuestionType", this.mSecretQuestionType, "secretQuestionAnswer", this.mSecretQuestionAnswer);
	}
}
