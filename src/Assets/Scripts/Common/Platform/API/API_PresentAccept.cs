/*
 * Sends a present id to the server to accept that present, then copies the returned my and items
 * values onto the cached user so later cache reads see the change. The cache update is subscribed
 * before the caller's onCompleted, so a multicast invocation refreshes the cache first.
 */
using System.Collections;
using UnityEngine;

public class API_PresentAccept : APIRequestBase<PresentAcceptModel>
{
	int mPresentId;

	public static API_PresentAccept Connect(int presentId, System.Action<PresentAcceptModel> onCompleted, System.Action<string> onError, System.Action<float> onProgressChanged = null)
	{
		API_PresentAccept api_present_accept = new GameObject("API_PresentAccept").AddComponent<API_PresentAccept>();
		api_present_accept.mPresentId = presentId;
		api_present_accept.mOnCompleted += api_present_accept.connectCallback;
		api_present_accept.mOnCompleted += onCompleted;
		api_present_accept.mOnProgressChanged += onProgressChanged;
		api_present_accept.mOnError += onError;
		return api_present_accept;
	}

	protected override string getAPI()
	{
		return "/present/accept";
	}

	protected override Hashtable getPostParams()
	{
		return HTTP.MakePostParams("presentId", this.mPresentId);
	}

	/// <summary>
	/// Does nothing when no user is cached. Otherwise it overwrites only my and items and writes
	/// the user back through SetUser.
	/// </summary>
	void connectCallback(PresentAcceptModel result)
	{
		var user = ModelCacheHelper.GetUser();
		if (user == null) return;

		user.my = result.my;
		user.items = result.items;
		ModelCacheHelper.SetUser(user);
	}
}
