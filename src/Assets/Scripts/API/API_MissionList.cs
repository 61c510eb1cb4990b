/*
 * Fetches the mission list from a fixed endpoint with no post fields and hands the parsed model to
 * the caller unchanged.
 */
using System;
using UnityEngine;

public class API_MissionList : APIRequestBase<MissionListModel>
{
	public static API_MissionList Connect(Action<MissionListModel> onCompleted, Action<string> onError, Action<float> onProgressChanged = null)
	{
		var api = new GameObject("API_MissionList").AddComponent<API_MissionList>();
		api.mOnCompleted += onCompleted;
		api.mOnProgressChanged += onProgressChanged;
		api.mOnError += onError;
		return api;
	}
	
	protected override string getAPI()
	{
		return "/mission/list";
	}
}
