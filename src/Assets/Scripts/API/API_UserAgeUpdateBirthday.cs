/*
 * Sends the player's birth year and month to the server and, on success, marks the age record as
 * set in the cache. The cache key matches the one API_UserAgeMy reads, so later age lookups are
 * served locally.
 */
using System;
using System.Collections;
using UnityEngine;

public class API_UserAgeUpdateBirthday : APIRequestBase<EmptyModel>
{
	private const string CACHE_KEY = "UserAgeMy";
	
	private int mYear;
	private int mMonth;
	
	public static API_UserAgeUpdateBirthday Connect(int year, int month, Action<EmptyModel> onCompleted, Action<string> onError, Action<float> onProgressChanged = null)
	{
		var api = new GameObject("API_UserAgeUpdateBirthday").AddComponent<API_UserAgeUpdateBirthday>();
		api.mYear = year;
		api.mMonth = month;
		api.mOnCompleted += api.connectCallback;
		api.mOnCompleted += onCompleted;
		api.mOnProgressChanged += onProgressChanged;
		api.mOnError += onError;
		return api;
	}

	protected override string getAPI()
	{
		return "/userage/update-birthday";
	}
	
	protected override Hashtable getPostParams()
	{
		return HTTP.MakePostParams(
			"year", mYear,
			"month", mMonth
		);
	}
	
	private void connectCallback(EmptyModel result)
	{
		ModelCacheManager manager = Singleton<ModelCacheManager>.GetInstance();
		// Only isSet is filled in, and the entry replaces any cached record, so every other field
		// keeps whatever a new UserAgeMyModel holds.
		var data = new UserAgeMyModel();
		data.isSet = true;
		manager.Set(CACHE_KEY, data);
	}
}
