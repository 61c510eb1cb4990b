/*
 * Posts a world id and a Facebook account to the unlock-approve endpoint. The empty result goes
 * straight to the caller, with no callback or cache update of its own.
 */
using UnityEngine;
using System;
using System.Collections;

public class API_WorldUnlockApprove : APIRequestBase<EmptyModel>
{
    private int mWorldId;
    private string mFacebookAccount;

    public API_WorldUnlockApprove()
    {
    }

    /// <summary>
    /// facebookAccount is passed on to getPostParams without any check.
    /// </summary>
    public static API_WorldUnlockApprove Connect(int worldId, string facebookAccount, Action<EmptyModel> onCompleted, Action<string> onError, Action<float> onProgressChanged = null)
    {
        API_WorldUnlockApprove apiRequest = new GameObject("API_WorldUnlockApprove").AddComponent<API_WorldUnlockApprove>();
        // The values are kept in fields because the post parameters are built later, in
        // getPostParams.
        apiRequest.mWorldId = worldId;
        apiRequest.mFacebookAccount = facebookAccount;
        apiRequest.mOnCompleted += onCompleted;
        apiRequest.mOnProgressChanged += onProgressChanged;
        apiRequest.mOnError += onError;
        return apiRequest;
    }

    protected override string getAPI()
    {
        return "/world/unlock-approve";
    }

    protected override Hashtable getPostParams()
    {
        return HTTP.MakePostParams(
            "worldId", mWorldId,
            "facebookAccount", mFacebookAccount
        );
    }
}
