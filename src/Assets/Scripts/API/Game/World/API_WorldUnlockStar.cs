/*
 * Sends a world id to the unlock-star endpoint. On success, the returned MyModel replaces the
 * cached user's my data before the caller's handler runs.
 */
using UnityEngine;
using System;
using System.Collections;

public class API_WorldUnlockStar : APIRequestBase<MyModel>
{
    private int mWorldId;

    public API_WorldUnlockStar()
    {
    }

    public static API_WorldUnlockStar Connect(int worldId, Action<MyModel> onCompleted, Action<string> onError, Action<float> onProgressChanged = null)
    {
        API_WorldUnlockStar apiRequest = new GameObject("API_WorldUnlockStar").AddComponent<API_WorldUnlockStar>();
        apiRequest.mWorldId = worldId;
        apiRequest.mOnCompleted += apiRequest.connectCallback;
        apiRequest.mOnCompleted += onCompleted;
        apiRequest.mOnProgressChanged += onProgressChanged;
        apiRequest.mOnError += onError;
        return apiRequest;
    }

    protected override string getAPI()
    {
        return "/world/unlock-star";
    }

    protected override Hashtable getPostParams()
    {
        return HTTP.MakePostParams(
            "worldId", mWorldId
        );
    }

    private void connectCallback(MyModel result)
    {
        // Reads, changes and writes back the whole cached user. A missing cached user would fail
        // here, so a user must be cached before this completes.
        UserModel userModel = ModelCacheHelper.GetUser();
        userModel.my = result;
        ModelCacheHelper.SetUser(userModel);
    }
}
