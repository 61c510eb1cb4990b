/*
 * Sends an achievement id as a POST parameter to the upload endpoint; Connect builds each request
 * on a new GameObject and hooks the caller's callbacks before returning it.
 */
#pragma warning disable 0168
using UnityEngine;
using System.Collections;
using System;
using System.Security.Cryptography;

public class API_AchievementUpload : APIRequestBase<EmptyModel>
{
	int mAchievementId;

	public API_AchievementUpload()
	{
	}

	public static API_AchievementUpload Connect( int achievementId, System.Action<EmptyModel> onCompleted, System.Action<string> onError, System.Action<float> onProgressChanged = null )
	{
		var t = new GameObject( "API_AchievementUpload" ).AddComponent<API_AchievementUpload>();
		
		t.mAchievementId = achievementId;

		t.mOnCompleted += onCompleted;
		// onProgressChanged defaults to null, and adding a null delegate leaves mOnProgressChanged
		// unchanged.
		t.mOnProgressChanged += onProgressChanged;
		t.mOnError += onError;

		return t;
	}

	protected override string getAPI()
	{
		return "/achievement/upload";
	}
	protected override Hashtable getPostParams()
	{
		return HTTP.MakePostParams(
			"achievementId", mAchievementId
		);
	}
}
