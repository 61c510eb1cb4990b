/*
 * Tells the server to drop the Facebook link and, on success, clears the local Facebook state
 * before the caller's handler runs.
 */
using UnityEngine;
using System;

public class API_UserDisconnectFacebook : APIRequestBase<EmptyModel>
{
    public API_UserDisconnectFacebook()
    {
    }

    public static API_UserDisconnectFacebook Connect(
        Action<EmptyModel> onCompleted,
        Action<string> onError,
        Action<float> onProgressChanged = null)
    {
        API_UserDisconnectFacebook apiRequest = new GameObject("API_UserDisconnectFacebook").AddComponent<API_UserDisconnectFacebook>();
        apiRequest.mOnCompleted += apiRequest.connectCallback;
        apiRequest.mOnCompleted += onCompleted;
        apiRequest.mOnProgressChanged += onProgressChanged;
        apiRequest.mOnError += onError;
        return apiRequest;
    }

    protected override string getAPI()
    {
        return "/user/disconnect-facebook";
    }
    
    private void connectCallback(EmptyModel result)
    {
        // Both local clears run only after the server confirms. API_UserConnectFacebook.Disconnect
        // removes the cached profile and blanks the user's Facebook data.
        API_UserConnectFacebook.Disconnect();

        API_FriendSetFacebookIds.Disconnect();
    }
}
