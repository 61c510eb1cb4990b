/*
 * Logs the user in through a secure request that has no post parameters of its own. On success,
 * connectCallback replaces the cached user, resets the energy timer from the returned my data and
 * calls Native.CreateRegistrationId, all before the caller's handler runs.
 */
using UnityEngine;
using System;

public class API_UserLogin : APIRequestBase<UserModel>
{
    public API_UserLogin()
    {
    }

    public static API_UserLogin Connect(
        Action<UserModel> onCompleted,
        Action<string> onError,
        Action<float> onProgressChanged = null)
    {
        API_UserLogin apiRequest = new GameObject("API_UserLogin").AddComponent<API_UserLogin>();
        // Added first so that the cache is already updated when the caller's onCompleted reads it.
        apiRequest.mOnCompleted += apiRequest.connectCallback;
        apiRequest.mOnCompleted += onCompleted;
        apiRequest.mOnProgressChanged += onProgressChanged;
        apiRequest.mOnError += onError;
        return apiRequest;
    }

    protected override string getAPI()
    {
        return "/user/login";
    }

    protected override bool isSecure()
    {
        return true;
    }

    private void connectCallback(UserModel result)
    {
        ModelCacheHelper.SetUser(result);

        MyModel my = result.my;

        EnergyManager.GetInstance().Reset(
          my.action,
          my.maxAction,
          my.restRefreshTime,
          my.refreshInterval);
        Native.CreateRegistrationId();
    }
}
