/*
 * Gets the status model for a user id. It answers from the cached status when the id is the cached
 * user's own and a status is stored. Only the cached user's own status is written back to the
 * cache, so statuses of other users are fetched each time.
 */
using UnityEngine;
using System;
using System.Collections;

public class API_UserStatus : APIRequestBase<UserStatusModel>
{
    private int mId;

    public API_UserStatus()
    {
    }

    public static API_UserStatus Connect(
        int id, 
        Action<UserStatusModel> onCompleted,
        Action<string> onError,
        Action<float> onProgressChanged = null)
    {
        API_UserStatus apiRequest = new GameObject("API_UserStatus").AddComponent<API_UserStatus>();
        apiRequest.mId = id;
        apiRequest.mOnCompleted += apiRequest.connectCallback;
        apiRequest.mOnCompleted += onCompleted;
        apiRequest.mOnProgressChanged += onProgressChanged;
        apiRequest.mOnError += onError;
        return apiRequest;
    }

    protected override void Start()
    {
        UserModel userModel = ModelCacheHelper.GetUser();
        if (userModel.my.id == mId) {
            UserStatusModel saveData = ModelCacheHelper.GetUserStatus();
            if (saveData != null) {
                // The cached value needs no re-saving, so connectCallback is removed before
                // completing.
                mOnCompleted -= connectCallback;
                invokeCompleted(saveData);
                Debug.Log(string.Format( "[{0}] Cache:\n\t{1}", GetType().Name, saveData.Serialize() ) );
                // The GameObject made in Connect is destroyed here because this path returns
                // before base.Start().
                UnityEngine.Object.Destroy(this.gameObject);
                return;
            }
        }

        base.Start();
    }

    protected override string getAPI()
    {
        return "/user/status";
    }

    protected override Hashtable getPostParams()
    {
        return HTTP.MakePostParams(
            "id", mId
        );
    }

    private void connectCallback(UserStatusModel result)
    {
        UserModel userModel = ModelCacheHelper.GetUser();
        // Compares the returned id, not mId, before caching.
        if (userModel.my.id == result.id) {
            ModelCacheHelper.SetUserStatus(result);
        }
    }
}
