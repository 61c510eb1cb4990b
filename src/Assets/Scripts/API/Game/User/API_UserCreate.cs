/*
 * Creates a user account on the server over a secure request. It sends the device id, an optional
 * Facebook uid, the install referrer values and a tracking UUID. Start parses the referrer before
 * calling base.Start(), so the fields are set by the time getPostParams reads them. On success,
 * connectCallback caches the Facebook profile if one was given, stores the returned user, resets
 * the energy timer and calls Native.CreateRegistrationId.
 */
using UnityEngine;
using System;
using System.Collections;

public class API_UserCreate : APIRequestBase<UserModel>
{
    private FacebookUserData mFacebookUser;

    private string mRefererA;
    private string mRefererP;
    private string mRefererC;
    private string mTrackingUUID;

    public API_UserCreate()
    {
    }

    public static API_UserCreate Connect(
        FacebookUserData facebookUser,
        Action<UserModel> onCompleted,
        Action<string>    onError,
        Action<float>     onProgressChanged = null)
    {
        API_UserCreate apiRequest = new GameObject("API_UserCreate").AddComponent<API_UserCreate>();
        apiRequest.mFacebookUser = facebookUser;
        apiRequest.mOnCompleted += apiRequest.connectCallback;
        apiRequest.mOnCompleted += onCompleted;
        apiRequest.mOnProgressChanged += onProgressChanged;
        apiRequest.mOnError += onError;
        return apiRequest;
    }

    protected override void Start()
    {
        string referer = Native.GetInstallReferrer();

        if (referer == string.Empty) {
            mRefererA = string.Empty;
            mRefererP = string.Empty;
            mRefererC = string.Empty;
        }
        else {
            // "parameter=" の文字列があるなら処理する。
            string[] param = referer.Split('&');
            foreach(var param_value in param) {
                if (!param_value.Contains("=")) {
                    continue;
                }

                Debug.LogError(param_value);    // 念のためログ出力する。

                string[] posting = param_value.Split('=');

                if (posting.Length != 2) {
                    continue;
                }

                // If a key repeats, its last value wins.
                if (posting[0] == "a") {
                    mRefererA = posting[1];
                }

                if (posting[0] == "p") {
                    mRefererP = posting[1];
                }

                if (posting[0] == "c") {
                    mRefererC = posting[1];
                }
            }
        }

        mTrackingUUID = Native.GetTrackingUUID();

        base.Start();
    }

    protected override string getAPI()
    {
        return "/user/create";
    }

    protected override bool isSecure()
    {
        return true;
    }

    private void connectCallback(UserModel result)
    {
        if (mFacebookUser != null) {
            ModelCacheHelper.SaveFacebookMyProfile(new FacebookProfileModel(mFacebookUser));
        }

        ModelCacheHelper.SetUser(result);

        MyModel my = result.my;

        EnergyManager.GetInstance().Reset(
          my.action,
          my.maxAction,
          my.restRefreshTime,
          my.refreshInterval);
        Native.CreateRegistrationId();
    }

    protected override Hashtable getPostParams()
    {
        // Referrer fields not found in a non-empty referrer stay null, while a missing tracking
        // UUID is sent as an empty string.
        return HTTP.MakePostParams(
            "d", Native.GetUniqueDeviceId(),
            "facebookAccount", (mFacebookUser != null) ? mFacebookUser.uid.ToString() : string.Empty,
            "a", mRefererA,
            "p", mRefererP,
            "c", mRefererC,
             "trackingUUID", ((mTrackingUUID != null) ? mTrackingUUID : string.Empty)
        );
    }
}
