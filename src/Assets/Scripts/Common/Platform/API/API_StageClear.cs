/*
 * Reports a cleared stage and folds the server's reply into local state. Connect keeps the score,
 * one-shot count and shot log. Start reads the current play token just before the base request
 * starts, and withEncrypt asks for encryption. On success, connectCallback updates the cached
 * user, energy timers and achievements, then discards the play token and shot count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class API_StageClear : APIRequestBase<StageClearModel>
{
	int mStageId;
	int mScore;
	string mToken;
	int mOneShotCount;
	string[] mShotLog;

	public static API_StageClear Connect(int stageId, int score, int oneShotCount, int[] shotLog, System.Action<StageClearModel> onCompleted, System.Action<string> onError, System.Action<float> onProgressChanged = null)
	{
		API_StageClear api_stage_clear = new GameObject("API_StageClear").AddComponent<API_StageClear>();
		api_stage_clear.mStageId = stageId;
		api_stage_clear.mScore = score;
		api_stage_clear.mOneShotCount = oneShotCount;
		// Each shot value becomes its decimal text, so {2, 15} becomes {"2", "15"}, ready for
		// joining in getPostParams.
		api_stage_clear.mShotLog = System.Array.ConvertAll(shotLog, s => s.ToString());
		api_stage_clear.mOnCompleted += api_stage_clear.connectCallback;
		api_stage_clear.mOnCompleted += onCompleted;
		api_stage_clear.mOnProgressChanged += onProgressChanged;
		api_stage_clear.mOnError += onError;
		return api_stage_clear;
	}

	protected override void Start()
	{
		// Read here rather than in Connect, so the token current when the request starts is the
		// one sent.
		this.mToken = StagePlayToken.GetCurrentToken();
		base.Start();
	}

	protected override string getAPI()
	{
		return "/stage/clear";
	}

	protected override Hashtable getPostParams()
	{
		// mStageId is not part of the body and is used only in connectCallback; the shot log is
		// colon-joined, so {"2", "15"} is sent as "2:15".
		return HTTP.MakePostParams("score", mScore, "token", mToken, "oneShotCount", mOneShotCount, "shotLog", string.Join(":", mShotLog));
	}
    protected override bool withEncrypt()
    {
        return true;      
    }

	void connectCallback(StageClearModel result)
	{
		var user = ModelCacheHelper.GetUser();
		user.my = result.my;
		user.UpdateStar(this.mStageId, result.star);
		// A positive equipment id means the clear granted equipment: it is added to the user and
		// stored as the suit-select default, and the stage's pending reward entry is removed.
		if (result.equipment.id > 0)
		{
			UI_SuitsSelect.LastEquipment = result.equipment.id;
			user.equipments.Add(result.equipment);
			user.stageRewards.Remove(this.mStageId);
		}
		ModelCacheHelper.SetUser(user);
		Singleton<EnergyManager>.GetInstance().Reset(result.my.action, result.my.maxAction, result.my.restRefreshTime, result.my.refreshInterval);
		// The token and shot count are cleared only in this success callback, so they stay in
		// place when the request fails.
		StagePlayToken.DeleteToken();
		API_StagePlay.DeleteShotCount();
		// World-complete and one-shot achievements are merged, and the manager is called only when
		// the merged list is non-empty.
		var achievements = new List<AchievementModel>();
		achievements.AddRange(result.worldCompleteAchievements);
		achievements.AddRange(result.oneShotAchievements);
		if (achievements.Count > 0)
			Singleton<AchievementManager>.GetInstance().UnlockAchievements(achievements);
	}
}
