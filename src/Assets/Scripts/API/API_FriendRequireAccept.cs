/*
 * Accepts a pending friend request for a Facebook account and applies the returned player state
 * locally. The reply replaces the cached user's my field and resets the energy manager from its
 * action, cap and refresh timing.
 */
using System;
using System.Collections;
using UnityEngine;

public class API_FriendRequireAccept : APIRequestBase<MyModel>
{
	private string mFacebookAccount;

	public static API_FriendRequireAccept Connect(string facebookAccount, Action<MyModel> onCompleted, Action<string> onError, Action<float> onProgressChanged = null)
	{
		var api = new GameObject("API_FriendRequireAccept").AddComponent<API_FriendRequireAccept>();
		api.mFacebookAccount = facebookAccount;
		// Subscribed first, so the cached user and energy are updated before the caller's handler
		// runs.
		api.mOnCompleted += api.connectCallback;
		api.mOnCompleted += onCompleted;
		api.mOnProgressChanged += onProgressChanged;
		api.mOnError += onError;
		return api;
	}
	
	protected override string getAPI()
	{
		return "/friend/require-accept";
	}
	protected override Hashtable getPostParams()
	{
		return HTTP.MakePostParams("facebookAccount", mFacebookAccount);
	}
	
	private void connectCallback(MyModel result)
	{
		UserModel user = ModelCacheHelper.GetUser();
		user.my = result;
		ModelCacheHelper.SetUser(user);
		
		EnergyManager manager = Singleton<EnergyManager>.GetInstance();
		manager.Reset(result.action, result.maxAction, result.restRefreshTime, result.refreshInterval);
	}
}
