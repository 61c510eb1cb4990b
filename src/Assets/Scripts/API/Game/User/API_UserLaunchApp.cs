/*
 * Reports an app launch to the server over a secure request, posting the install referrer values
 * and a tracking UUID. Connect registers no handlers of its own. Start parses the referrer the
 * same way API_UserCreate does, before calling base.Start().
 */
using UnityEngine;
using System;
using System.Collections;

//広告IDの収集用コード
public class API_UserLaunchApp : APIRequestBase<EmptyModel>
{
    private string mRefererA;
    private string mRefererP;
    private string mRefererC;
    private string mTrackingUUID;

    public API_UserLaunchApp() 
    {
    }

    public static API_UserLaunchApp Connect() {
        return new GameObject("API_UserLaunchApp").AddComponent<API_UserLaunchApp>();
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

                if (posting[0] == "a") {
                    mRefererA = posting[1];
                }

                if (posting[0] == "c") {
                    mRefererC = posting[1];
                }

                if (posting[0] == "p") {
                    mRefererP = posting[1];
                }
            }
        }

        mTrackingUUID = Native.GetTrackingUUID();

        base.Start();
    }

    protected override string getAPI()
    {
        return "/user/launchapp";
    }

    protected override bool isSecure()
    {
        return true;
    }

    protected override Hashtable getPostParams()
    {
        // Keys absent from a non-empty referrer leave their fields null; only the tracking UUID is
        // replaced with an empty string when it is null.
        return HTTP.MakePostParams(
            "a", mRefererA,
            "p", mRefererP,
            "c", mRefererC,
            "trackingUUID", ((mTrackingUUID != null) ? mTrackingUUID : string.Empty)
        );
    }
}
