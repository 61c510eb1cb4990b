/*
 * Registers the device's push token with the server and skips the call when the same token was
 * already sent. The last successfully posted token is kept encrypted in PlayerPrefs. Start
 * decrypts it and, on a match, completes at once without a request.
 */
using System;
using System.Collections;
using UnityEngine;

public class API_PushnotificationDevicePost : APIRequestBase<EmptyModel>
{
	private string mMainToken;
	private string mClientVer;
	private string mDeviceToken;
	
	public static API_PushnotificationDevicePost Connect(string deviceToken, Action<EmptyModel> onCompleted = null, Action<float> onProgressChanged = null, Action<string> onError = null)
	{
		var api = new GameObject("API_PushnotificationDevicePost").AddComponent<API_PushnotificationDevicePost>();
		api.mDeviceToken = deviceToken;
		api.mOnCompleted += api.connectCallback;
		api.mOnCompleted += onCompleted;
		api.mOnProgressChanged += onProgressChanged;
		api.mOnError += onError;
		return api;
	}

	protected override void Start()
	{
		string cache = AES.DecryptSharedKey(PlayerPrefs.GetString(cacheKey), false);
		if (cache == mDeviceToken)
		{
			// Removed first so that a cache hit does not rewrite the stored token. The caller then
			// gets an empty result, and the object is destroyed before base.Start could send
			// anything.
			mOnCompleted -= this.connectCallback;
			var result = new EmptyModel();
			invokeCompleted(result);

			Debug.Log("[API_PushnotificationDevicePost] Cached:\n\t" + cache);
			GameObject.Destroy(gameObject);
			return;
		}
		
		mMainToken = CookieManager.GetMainToken();
		mClientVer = Native.GetNativeVersionCode().ToString();
		
		base.Start();
	}

	protected override string getAPI()
	{
		return "/pushnotification/device/post";
	}

	protected override Hashtable getPostParams()
	{
		return HTTP.MakePostParams(
			"mainToken", mMainToken,
			"clientVer", mClientVer,
			"deviceToken", mDeviceToken
		);
	}

	private void connectCallback(EmptyModel result)
	{
		PlayerPrefs.SetString(cacheKey, AES.EncryptSharedKey(mDeviceToken));
	}

	private string cacheKey
	{
		get { return "DeviceToken"; }
	}
}
