/*
 * Posts a Facebook account to the connect-facebook-check endpoint and hands the resulting model
 * straight to the caller. Nothing is cached, and no callback of its own is wired.
 */
using System;
using System.Collections;
using UnityEngine;

public class API_UserConnectFacebookCheck : APIRequestBase<UserConnectFacebookCheckModel>
{
    private string mFacebookAccount;

    public API_UserConnectFacebookCheck()
    {
    }

    public static API_UserConnectFacebookCheck Connect(
        string facebookAccount,
        Action<UserConnectFacebookCheckModel> onCompleted,
        Action<float> onProgressChanged = null,
        Action<string> onError = null)
    {
        API_UserConnectFacebookCheck apiRequest = new GameObject("API_UserConnectFacebookCheck").AddComponent<API_UserConnectFacebookCheck>();
        apiRequest.mFacebookAccount = facebookAccount;
        apiRequest.mOnCompleted += onCompleted;
        apiRequest.mOnProgressChanged += onProgressChanged;
        apiRequest.mOnError += onError;
        return apiRequest;
    }

    protected override string getAPI()
    {
        return "/user/connect-facebook-check";
    }

    protected override Hashtable getPostParams()
    {
        return HTTP.MakePostParams(
            "facebookAccount", mFacebookAccount
        );
    }
}
