/*
 * Asks the server to accept every present, and copies the returned item list into the cached user
 * model. Connect attaches the component to a new GameObject. It registers connectCallback before
 * the caller's onCompleted, so the cache is updated first.
 */
using UnityEngine;
using ServerAPI;

/// <summary>
/// プレゼント受け取り処理をする。
/// </summary>
public class API_PresentAcceptAll : APIRequestBase<PresentListModel>
{
	//コンストラクタ
	public API_PresentAcceptAll()
	{
	}

	//接続
	public static API_PresentAcceptAll Connect(System.Action<PresentListModel> onCompleted, System.Action<float> onProgressChanged = null, System.Action<string> onError = null)
	{
		API_PresentAcceptAll api = new GameObject ("API_PresentAcceptAll").AddComponent<API_PresentAcceptAll> ();
		api.mOnCompleted += api.connectCallback;
		api.mOnCompleted += onCompleted;
		api.mOnProgressChanged += onProgressChanged;
		api.mOnError += onError;
		return api;
	}

	//APIのURLを取得する。
	protected override string getAPI()
	{
		return "/present/accept-all";
	}

	//結果コールバック(UserモデルのitemsのみpresentListから値を入力するため)
	private void connectCallback( PresentListModel result )
	{
		UserModel user_model = ModelCacheHelper.GetUser();
		if (user_model == null)
			return;

		// An empty item list keeps the cached items rather than clearing them.
		if (result.items.Count > 0)
			user_model.items = result.items;

		ModelCacheHelper.SetUser(user_model);
	}
}
