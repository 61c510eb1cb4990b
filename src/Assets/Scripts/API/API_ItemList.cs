/*
 * Downloads the item list and stores it in the shared model cache under the key Items before
 * handing it to the caller. Here the error callback is the last, optional parameter.
 */
using System;
using UnityEngine;

public class API_ItemList : APIRequestBase<ItemListModel>
{
	public static API_ItemList Connect(Action<ItemListModel> onCompleted, Action<float> onProgressChanged = null, Action<string> onError = null)
	{
		var api = new GameObject("API_ItemList").AddComponent<API_ItemList>();
		api.mOnCompleted += api.connectCallback;
		api.mOnCompleted += onCompleted;
		api.mOnProgressChanged += onProgressChanged;
		api.mOnError += onError;
		return api;
	}
	
	protected override string getAPI()
	{
		return "/item/list";
	}

	private void connectCallback(ItemListModel result)
	{
		ModelCacheManager manager = Singleton<ModelCacheManager>.GetInstance();
		manager.Set(cacheKey, result);
	}
	
	private string cacheKey
	{
		get { return "Items"; }
	}
}
