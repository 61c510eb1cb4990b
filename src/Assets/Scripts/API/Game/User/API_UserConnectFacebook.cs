/*
 * Links the cached user to a Facebook account on the server, or reports success at once when the
 * cached user already has that uid. On a real success, connectCallback stores the Facebook
 * profile, replaces the cached user and resets the energy timer. It also calls
 * Native.CreateRegistrationId and clears the API_RegisterMy cache. On error, errorCallback logs
 * out of FacebookService. IsConnected and Disconnect work only on the local cache.
 */
using UnityEngine;
using System;
using System.Collections;

public class API_UserConnectFacebook : APIRequestBase<UserModel>
{
    private FacebookUserData mFacebookUser;

    public API_UserConnectFacebook()
    {
    }

    public static API_UserConnectFacebook Connect(
        FacebookUserData facebookUser,
        Action<UserModel> onCompleted,
        Action<string> onError,
        Action<float> onProgressChanged = null)
    {
        API_UserConnectFacebook apiRequest = new GameObject("API_UserConnectFacebook").AddComponent<API_UserConnectFacebook>();
        apiRequest.mFacebookUser = facebookUser;
        apiRequest.mOnCompleted += apiRequest.connectCallback;
        apiRequest.mOnCompleted += onCompleted;
        apiRequest.mOnProgressChanged += onProgressChanged;
        // Handlers run in the order they were added, so the Facebook logout happens before the
        // caller's onError.
        apiRequest.mOnError += apiRequest.errorCallback;
        apiRequest.mOnError += onError;
        return apiRequest;
    }

    protected override void Start()
    {
        UserModel userModel = ModelCacheHelper.GetUser();
        // Facebook連携対象が連携済み
        if (userModel.facebookUser.facebookAccount == mFacebookUser.uid.ToString()) {
            // The shortcut hands the caller an empty UserModel, so connectCallback is removed to
            // keep that empty model out of the cache.
            mOnCompleted -= connectCallback;
            invokeCompleted(new UserModel());
            // The GameObject made in Connect is destroyed here because this path returns before
            // base.Start().
            UnityEngine.Object.Destroy(this.gameObject);

            return;
        }

        base.Start();
    }

    protected override string getAPI()
    {
        return "/user/connect-facebook";
    }

    protected override Hashtable getPostParams()
    {
        return HTTP.MakePostParams(
            "facebookAccount", mFacebookUser.uid.ToString(),
            "d", Native.GetUniqueDeviceId()
        );
    }

    private void connectCallback(UserModel result)
    {
        ModelCacheHelper.SaveFacebookMyProfile(new FacebookProfileModel(mFacebookUser));
        ModelCacheHelper.SetUser(result);

        MyModel my = result.my;
        EnergyManager.GetInstance().Reset(
          my.action,
          my.maxAction,
          my.restRefreshTime,
          my.refreshInterval);
        Native.CreateRegistrationId();
        API_RegisterMy.DeleteRegisterCache();
    }

    private void errorCallback(string errorMessage)
    {
        Singleton<FacebookService>.I.Logout();
    }

    /// <summary>
    /// ユーザーがFacebook連携済み、かどうかのフラグ
    /// </summary>
    public static bool IsConnected
    {
        // True while a Facebook profile is cached; Disconnect is what removes it.
        get { return ModelCacheHelper.LoadFacebookMyProfile() != null; }
    }

    public static void Disconnect()
    {
        ModelCacheHelper.DeleteFacebookMyProfile();

        UserModel userModel = ModelCacheHelper.GetUser();
        // With no cached user, only the profile is removed.
        if (userModel != null) {
            userModel.facebookUser = new FacebookUserModel();
            ModelCacheHelper.SetUser(userModel);
        }
    }
}
