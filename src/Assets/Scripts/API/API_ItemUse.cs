/*
 * Asks the server to use the given items and refreshes the cached item list from the reply.
 * Connect copies the ids and runs connectCallback before the caller's handler. getPostParams joins
 * the ids with commas, for example {"a","b"} becomes "a,b".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class API_ItemUse : APIRequestBase<ItemListModel>
{
	private string[] mItemIds;

	public static API_ItemUse Connect(IEnumerable<string> itemIds, Action<ItemListModel> onCompleted, Action<string> onError, Action<float> onProgressChanged = null)
	{
		var api = new GameObject("API_ItemUse").AddComponent<API_ItemUse>();
		api.mItemIds = itemIds.ToArray();
		api.mOnCompleted += api.connectCallback;
		api.mOnCompleted += onCompleted;
		api.mOnProgressChanged += onProgressChanged;
		api.mOnError += onError;
		return api;
	}

	protected override string getAPI()
	{
		return "/item/use";
	}
	
	protected override Hashtable getPostParams()
	{
		// Stage and room stay 0 when no GameBase instance exists.
		int stage = 0;
		int room = 0;
		if (Singleton<GameBase>.GetInstance() != null)
		{
			stage = Singleton<GameBase>.GetInstance().getNowStage();
			room = Singleton<GameBase>.GetInstance().getNowRoom();
		}
		
		return HTTP.MakePostParams(
			"itemIds", string.Join(",", mItemIds),
			"stageId", stage,
			"roomId", room
			);
	}
	
	private void connectCallback(ItemListModel result)
	{
		UserModel user = ModelCacheHelper.GetUser();
		if (user == null)
		{
			return;
		}
		// An empty reply list leaves the cached items unchanged.
		if (result.items.Count > 0)
		{
			user.items = result.items;
		}
		ModelCacheHelper.SetUser(user);
	}
}
