/*
 * Writes an activity log entry on the server with four fields: type, param, count and detail.
 * Connect casts the enum arguments to integers, and every callback is optional.
 */
using System;
using System.Collections;
using UnityEngine;

public class API_LogWrite : APIRequestBase<EmptyModel>
{
	private int mType;
	private int mParam;
	private int mCount;
	private string mDetail;
	
	/// <summary>
	/// API実行
	/// </summary>
	public static API_LogWrite Connect(ACTIVITY_TYPE type, ACTIVITY_PARAM param, int count = 0, string detail = "", Action<EmptyModel> onCompleted = null, Action<float> onProgressChanged = null, Action<string> onError = null)
	{
		var api = new GameObject("API_LogWrite").AddComponent<API_LogWrite>();
		api.mType = (int)type;
		api.mParam = (int)param;
		api.mCount = count;
		api.mDetail = detail;
		api.mOnCompleted += onCompleted;
		api.mOnProgressChanged += onProgressChanged;
		api.mOnError += onError;
		return api;
	}

	/// <summary>
	/// 課金時のログを出力
	/// </summary>
	public static API_LogWrite WritePurchaseLog(ACTIVITY_TYPE activityType, string productId)
	{
		int stage = 0;
		int room = 0;
		// The cast to UnityEngine.Object makes this check use Unity's equality, so a destroyed
		// GameBase counts as absent and both values stay 0.
		if ((UnityEngine.Object) Singleton<GameBase>.GetInstance() != null)
		{
			stage = Singleton<GameBase>.GetInstance().getNowStage();
			room = Singleton<GameBase>.GetInstance().getNowRoom();
		}
		
		// The current stage goes into the param field, the room into count and the product id into
		// detail. With stage 3 and room 2, the body carries param 3 and count 2.
		return Connect(activityType, (ACTIVITY_PARAM)stage, room, productId);
	}
	
	protected override string getAPI()
	{
		return "/log/write";
	}
	protected override Hashtable getPostParams()
	{
		return HTTP.MakePostParams(
			"type", mType,
			"param", mParam,
			"count", mCount,
			"detail", mDetail
		);
	}
}
