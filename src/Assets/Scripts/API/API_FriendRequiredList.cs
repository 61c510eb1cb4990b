/*
 * Fetches the friend requests addressed to the player from a fixed endpoint with no post fields,
 * and passes the parsed list straight to the caller without caching it.
 */
using System;
using UnityEngine;

public class API_FriendRequiredList : APIRequestBase<FacebookRequiredListModel>
{
	public static API_FriendRequiredList Connect(Action<FacebookRequiredListModel> onCompleted, Action<string> onError, Action<float> onProgressChanged = null)
	{
		var api = new GameObject("API_FriendRequiredList").AddComponent<API_FriendRequiredList>();
		api.mOnCompleted += onCompleted;
		api.mOnProgressChanged += onProgressChanged;
		api.mOnError += onError;
		return api;
	}
	
	protected override string getAPI()
	{
		return "/friend/required-list";
	}
}
