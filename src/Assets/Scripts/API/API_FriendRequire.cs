/*
 * Sends a friend request for one Facebook account. Connect attaches the request to a new
 * GameObject and wires the caller's callbacks, the account string is the only post field, and the
 * empty reply updates no local cache.
 */
using System;
using System.Collections;
using UnityEngine;

public class API_FriendRequire : APIRequestBase<EmptyModel>
{
	private string mFacebookAccount;

	public static API_FriendRequire Connect(string facebookAccount, Action<EmptyModel> onCompleted, Action<string> onError, Action<float> onProgressChanged = null)
	{
		var api = new GameObject("API_FriendRequire").AddComponent<API_FriendRequire>();
		api.mFacebookAccount = facebookAccount;
		api.mOnCompleted += onCompleted;
		api.mOnProgressChanged += onProgressChanged;
		api.mOnError += onError;
		return api;
	}

	protected override string getAPI()
	{
		return "/friend/require";
	}
	protected override Hashtable getPostParams()
	{
		return HTTP.MakePostParams("facebookAccount", mFacebookAccount);
	}
}
