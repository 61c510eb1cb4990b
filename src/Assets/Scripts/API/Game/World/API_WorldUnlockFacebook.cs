/*
 * Asks the server to unlock a world by id. On success, the returned MyModel replaces the cached
 * user's my field before the caller's handler runs. API_WorldUnlockStar does the same against a
 * different endpoint.
 */
using UnityEngine;
using System;
using System.Collections;

public class API_WorldUnlockFacebook : APIRequestBase<MyModel>
{
    private int mWorldId;

    public API_WorldUnlockFacebook()
    {
    }

    public static API_WorldUnlockFacebook Connect(
        int worldId, 
        Action<MyModel> onCompleted,
        Action<string> onError,
        Action<float> onProgressChanged = null)
    {
        API_WorldUnlockFacebook apiRequest = new GameObject("API_WorldUnlockFacebook").AddComponent<API_WorldUnlockFacebook>();
        apiRequest.mWorldId = worldId;
        apiRequest.mOnCompleted += apiRequest.connectCallback;
        apiRequest.mOnCompleted += onCompleted;
        apiRequest.mOnProgressChanged += onProgressChanged;
        apiRequest.mOnError += onError;
        return apiRequest;
    }

    protected override string getAPI()
    {
        return "/world/unlock-facebook";
    }

    protected override Hashtable getPostParams()
    {
        return HTTP.MakePostParams(
            "worldId", mWorldId
        );
    }

    private void connectCallback(MyModel result)
    {
        // Only the my part of the cached user is replaced and the rest is kept; a user must
        // already be cached, or this step fails.
        UserModel userModel = ModelCacheHelper.GetUser();
        userModel.my = result;
        ModelCacheHelper.SetUser(userModel);
    }
}
