/*
 * Fetches the current user again and, on success, overwrites the cached user and resets the energy
 * timer before the caller's handler runs.
 */
using UnityEngine;
using System;

public class API_UserRefresh : APIRequestBase<UserModel>
{
    public API_UserRefresh()
    {
    }

    public static API_UserRefresh Connect(
        Action<UserModel> onCompleted,
        Action<string> onError,
        Action<float> onProgressChanged = null)
    {
        API_UserRefresh apiRequest = new GameObject("API_UserRefresh").AddComponent<API_UserRefresh>();
        apiRequest.mOnCompleted += apiRequest.connectCallback;
        apiRequest.mOnCompleted += onCompleted;
        apiRequest.mOnProgressChanged += onProgressChanged;
        apiRequest.mOnError += onError;
        return apiRequest;
    }

    protected override string getAPI()
    {
        return "/user/refresh";
    }

    /// <summary>
    /// Unlike API_UserLogin, this class does not override isSecure and does not call
    /// Native.CreateRegistrationId.
    /// </summary>
    private void connectCallback(UserModel result)
    {
        ModelCacheHelper.SetUser(result);

        MyModel my = result.my;

        EnergyManager.GetInstance().Reset(
          my.action,
          my.maxAction,
          my.restRefreshTime,
          my.refreshInterval);
    }
}
