/*
 * Fetches unlock information for a world and stores the result in ModelCacheManager under a key
 * built from the world id. Unlike API_WorldList, Start is not overridden here, so this class never
 * answers from the stored entry.
 */
using UnityEngine;
using System;
using System.Collections;

public class API_WorldUnlockInfo : APIRequestBase<WorldUnlockInfoModel>
{
    private int mWorldId;

    public API_WorldUnlockInfo()
    {
    }

    public static API_WorldUnlockInfo Connect(
        int worldId, 
        Action<WorldUnlockInfoModel> onCompleted,
        Action<string> onError,
        Action<float> onProgressChanged = null)
    {
        API_WorldUnlockInfo apiRequest = new GameObject("API_WorldUnlockInfo").AddComponent<API_WorldUnlockInfo>();
        apiRequest.mWorldId = worldId;
        apiRequest.mOnCompleted += apiRequest.connectCallback;
        apiRequest.mOnCompleted += onCompleted;
        apiRequest.mOnProgressChanged += onProgressChanged;
        apiRequest.mOnError += onError;
        return apiRequest;
    }

    protected override string getAPI()
    {
        return "/world/unlock-info";
    }

    protected override Hashtable getPostParams()
    {
        return HTTP.MakePostParams(
            "worldId", mWorldId
        );
    }

    private void connectCallback(WorldUnlockInfoModel result)
    {
        ModelCacheManager model_manager = Singleton<ModelCacheManager>.GetInstance();
        model_manager.Set(cacheKey, result);
    }

    /// <summary>
    /// One entry per world: world 3 gets the fixed prefix followed by "3", so results for different
    /// worlds do not overwrite each other.
    /// </summary>
    private string cacheKey {
        get { return "WorldUnlockIndo" + mWorldId.ToString(); }
    }
}
