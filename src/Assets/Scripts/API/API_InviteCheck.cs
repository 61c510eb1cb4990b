/*
 * Asks the server about invitation status for a set of Facebook accounts. Both Connect overloads
 * reduce their input to a string array, and the profile overload takes each uid as text.
 * getPostParams sends the ids comma-joined, so accounts 11 and 22 go out as "11,22".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class API_InviteCheck : APIRequestBase<InviteListModel>
{
	private string[] mFacebookAccounts;

	public static API_InviteCheck Connect(IEnumerable<string> facebookAccounts, Action<InviteListModel> onCompleted, Action<string> onError, Action<float> onProgressChanged = null)
	{
		var api = new GameObject("API_InviteCheck").AddComponent<API_InviteCheck>();
		// Copied into an array at once, so later changes to the caller's sequence do not alter the
		// request body.
		api.mFacebookAccounts = facebookAccounts.ToArray();
		api.mOnCompleted += onCompleted;
		api.mOnProgressChanged += onProgressChanged;
		api.mOnError += onError;
		return api;
	}

	public static API_InviteCheck Connect(IEnumerable<FacebookUserData> facebookUsers, Action<InviteListModel> onCompleted, Action<string> onError, Action<float> onProgressChanged = null)
	{
		return Connect(facebookUsers.Select(u => u.uid.ToString()), onCompleted, onError, onProgressChanged);
	}
	
	protected override string getAPI()
	{
		return "/invite/check";
	}
	
	protected override Hashtable getPostParams()
	{
		return HTTP.MakePostParams(
			"facebookAccounts", string.Join(",", mFacebookAccounts)
		);
	}

	private void connectCallback(InviteListModel result)
	{
		ModelCacheManager manager = Singleton<ModelCacheManager>.GetInstance();
		manager.Set(cacheKey, result);
	}

	private string cacheKey
	{
		get { return "InviteCheck"; }
	}
}
