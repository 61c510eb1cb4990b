/*
 * Requests details for one stage. Connect records the stage id and callbacks on a new GameObject
 * host, and getPostParams posts that id under stageId to /stage/info.
 */
using System.Collections;
using UnityEngine;

public class API_StageInfo : APIRequestBase<StageModel>
{
	int mStageId;

	public static API_StageInfo Connect(int stageId, System.Action<StageModel> onCompleted, System.Action<string> onError, System.Action<float> onProgressChanged = null)
	{
		API_StageInfo api_stage_info = new GameObject("API_StageInfo").AddComponent<API_StageInfo>();
		api_stage_info.mStageId = stageId;
		api_stage_info.mOnCompleted += onCompleted;
		api_stage_info.mOnProgressChanged += onProgressChanged;
		api_stage_info.mOnError += onError;
		return api_stage_info;
	}

	protected override string getAPI()
	{
		return "/stage/info";
	}

	protected override Hashtable getPostParams()
	{
		return HTTP.MakePostParams("stageId", this.mStageId);
	}
}
