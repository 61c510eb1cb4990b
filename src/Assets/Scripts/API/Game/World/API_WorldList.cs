/*
 * Returns the world list from the cache when one is stored, and otherwise fetches it from the
 * server and saves it to the cache. Once a list is cached, this class does not fetch again, since
 * nothing here clears the cache.
 */
using UnityEngine;
using System;

public class API_WorldList : APIRequestBase<WorldListModel>
{
    public API_WorldList() 
    {
    }

    public static API_WorldList Connect(
        Action<WorldListModel> onCompleted,
        Action<string> onError,
        Action<float> onProgressChanged = null)
    {
        API_WorldList apiRequest = new GameObject("API_WorldList").AddComponent<API_WorldList>();
        apiRequest.mOnCompleted += apiRequest.connectCallback;
        apiRequest.mOnCompleted += onCompleted;
        apiRequest.mOnProgressChanged += onProgressChanged;
        apiRequest.mOnError += onError;
        return apiRequest;
    }

    protected override void Start()
    {
        WorldListModel saveData = ModelCacheHelper.GetWorldList();
        if (saveData != null) {
            // Removed so the cached list is not written back into the cache.
            mOnCompleted -= connectCallback;
            invokeCompleted(saveData);
            Debug.Log("[API_WorldList] Cached:\n\t" + saveData.Serialize());

            // キャッシュの方は受け取り側で破棄されないため、自分で破棄する。
            UnityEngine.Object.Destroy(this.gameObject);
            return;
        }

        // Only reached when no list is cached.
        base.Start();
    }

    protected override string getAPI()
    {
        return "/world/list";
    }

    private void connectCallback(WorldListModel result)
    {
        ModelCacheHelper.SetWorldList(result);
    }
}
