/*
 * Asks the server whether the player may buy a given product under the age-based purchase limits
 * and passes the verdict to the caller. The product id is the only post field, and the reply's
 * type field is read as a UserAgeCheckModel.AgeLimitType value.
 */
using System;
using System.Collections;
using UnityEngine;

public class API_UserAgeCheckPurchaseLimit : APIRequestBase<UserAgeCheckModel>
{
	private const string CACHE_KEY = "UserAgeMy";
	
	private string mProductId;
	
	public static API_UserAgeCheckPurchaseLimit Connect(string productId, Action<UserAgeCheckModel> onCompleted, Action<string> onError, Action<float> onProgressChanged = null)
	{
		var api = new GameObject("API_UserAgeCheckPurchaseLimit").AddComponent<API_UserAgeCheckPurchaseLimit>();
		api.mProductId = productId;
		api.mOnCompleted += api.connectCallback;
		api.mOnCompleted += onCompleted;
		api.mOnProgressChanged += onProgressChanged;
		api.mOnError += onError;
		return api;
	}

	protected override string getAPI()
	{
		return "/userage/check-purchase-limit";
	}
	
	protected override Hashtable getPostParams()
	{
		return HTTP.MakePostParams(
			"productId", mProductId
		);
	}
	
	private void connectCallback(UserAgeCheckModel result)
	{
		// The int type is cast to the enum, so a value outside the four named cases matches none
		// of them and leaves the switch.
		switch ((UserAgeCheckModel.AgeLimitType)result.type)
		{
		case UserAgeCheckModel.AgeLimitType.NONE:
			break;
		case UserAgeCheckModel.AgeLimitType.UNDER_THIRTEEN:
			break;
		case UserAgeCheckModel.AgeLimitType.UNDER_TWENTY:
			break;
		case UserAgeCheckModel.AgeLimitType.STOPPER:
			break;
		}
	}
}
