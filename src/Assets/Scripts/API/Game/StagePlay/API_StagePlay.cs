/*
 * Requests a stage play from the server, posting the stage id, the equipment id, a new token and
 * the shot log kept in PlayerPrefs. Connect builds a GameObject for the request and adds
 * connectCallback ahead of the caller's handler. On success, the token is saved and the stored log
 * is deleted. The cached user's my data and the energy timer are also updated, all before the
 * caller sees the result. SaveShotCount must run before the request for a log to be sent.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class API_StagePlay : APIRequestBase<StagePlayModel>
{
    // Unity標準の機能のPlayerPrefsにしている
    // PlayerPrefsの処理がゲーム側で組まれていて
    // バックアップにも対応する修正が入れられそうなのはここだったから
    private const string KEY_SHOT_LOG = "ShotLogKey";

    private int mStageId;

    private string mToken;

    private int mEquipmentId;
    private string[] mShotLog;

    public API_StagePlay()
    {
    }

    public static API_StagePlay Connect(
        int stageId, int equipmentId,
        Action<StagePlayModel> onCompleted,
        Action<string> onError,
        Action<float> onProgressChanged = null)
    {
        API_StagePlay apiRequest = new GameObject("API_StagePlay").AddComponent<API_StagePlay>();
        apiRequest.mStageId = stageId;
        apiRequest.mEquipmentId = equipmentId;
        apiRequest.mOnCompleted += apiRequest.connectCallback;
        apiRequest.mOnCompleted += onCompleted;
        apiRequest.mOnProgressChanged += onProgressChanged;
        apiRequest.mOnError += onError;
        return apiRequest;
    }

    protected override void Start()
    {
        // A new token is made for each request, and it is persisted through SaveToken only once
        // the server answers with success.
        mToken = StagePlayToken.CreateNewToken();
        base.Start();
    }

    protected override string getAPI()
    {
        return "/stage/play";
    }

    protected override Hashtable getPostParams()
    {
        return HTTP.MakePostParams(
            "stageId", mStageId,
            "token", mToken,
            "equipmentId", mEquipmentId,
            "shotLog", GetShotCount()
        );
    }

    private void connectCallback(StagePlayModel result)
    {
        StagePlayToken.SaveToken(mToken);
        // The log is cleared only after success, so after a failed request it stays in PlayerPrefs
        // for a later one.
        DeleteShotCount();
        UserModel userModel = ModelCacheHelper.GetUser();
        userModel.my = result.my;
        ModelCacheHelper.SetUser(userModel);

        // Start Energy Recovery
        EnergyManager.GetInstance().Reset(
          result.my.action,
          result.my.maxAction,
          result.my.restRefreshTime,
          result.my.refreshInterval);
    }

    public static string GetShotCount()
    {
        // Returns the colon-joined string written by SaveShotCount, or an empty string when
        // nothing is stored.
        return PlayerPrefs.GetString(KEY_SHOT_LOG, string.Empty);
    }

    public static void SaveShotCount(int[] shotCounts)
    {
        List<int> list = new List<int>(shotCounts);
        // The first element is dropped before joining: for {5, 3, 7} the saved string is "3:7". An
        // empty array throws here.
        list.RemoveAt(0);
        shotCounts = list.ToArray();

        string[] strShotCounts = Array.ConvertAll(shotCounts, s => s.ToString());
        string saveStr = string.Join(":", strShotCounts);

        PlayerPrefs.SetString(KEY_SHOT_LOG, saveStr);
        // Save writes to disk at once instead of waiting for the application to quit.
        PlayerPrefs.Save();
    }

    public static void DeleteShotCount()
    {
        PlayerPrefs.DeleteKey(KEY_SHOT_LOG);
        PlayerPrefs.Save();
    }
}
