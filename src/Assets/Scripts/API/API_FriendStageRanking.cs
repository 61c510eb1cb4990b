/*
 * Fetches the friends' ranking for one stage. Connect stores the stage id on a new request
 * GameObject, getPostParams sends it as stageId, and the parsed ranking list goes to the caller
 * without being cached.
 */
using System;
using System.Collections;
using UnityEngine;

public class API_FriendStageRanking : APIRequestBase<StageRankingListModel>
{
	private int mStageId;

	public static API_FriendStageRanking Connect(int stageId, Action<StageRankingListModel> onCompleted, Action<string> onError, Action<float> onProgressChanged = null)
	{
		var api = new GameObject("API_FriendStageRanking").AddComponent<API_FriendStageRanking>();
		api.mStageId = stageId;
		api.mOnCompleted += onCompleted;
		api.mOnProgressChanged += onProgressChanged;
		api.mOnError += onError;
		return api;
	}

	protected override string getAPI()
	{
		return "/friend/stage-ranking";
	}
	protected override Hashtable getPostParams()
	{
		return HTTP.MakePostParams("stageId", mStageId);
	}
}
