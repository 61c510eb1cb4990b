/*
 * Requests the present list with no post parameters and no local handling, so the parsed
 * PresentListModel goes straight to the caller's onCompleted. A null onProgressChanged is harmless
 * because adding null to a delegate leaves it unchanged.
 */
using UnityEngine;

public class API_PresentList : APIRequestBase<PresentListModel>
{
	public static API_PresentList Connect(System.Action<PresentListModel> onCompleted, System.Action<string> onError, System.Action<float> onProgressChanged = null)
	{
		API_PresentList api_present_list = new GameObject("API_PresentList").AddComponent<API_PresentList>();
		api_present_list.mOnCompleted += onCompleted;
		api_present_list.mOnProgressChanged += onProgressChanged;
		api_present_list.mOnError += onError;
		return api_present_list;
	}

	protected override string getAPI()
	{
		return "/present/list";
	}
}
