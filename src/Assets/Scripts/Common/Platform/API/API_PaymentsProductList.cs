/*
 * Requests the payments product list with no body parameters. Connect creates a GameObject host
 * and attaches the completion, progress and error callbacks, and getAPI supplies the path.
 */
using UnityEngine;

public class API_PaymentsProductList : APIRequestBase<PaymentsProductListModel>
{
	public static API_PaymentsProductList Connect(System.Action<PaymentsProductListModel> onCompleted, System.Action<string> onError, System.Action<float> onProgressChanged = null)
	{
		API_PaymentsProductList api = new GameObject("API_PaymentsProductList").AddComponent<API_PaymentsProductList>();
		api.mOnCompleted += onCompleted;
		api.mOnProgressChanged += onProgressChanged;
		api.mOnError += onError;
		return api;
	}

	protected override string getAPI()
	{
		return "/payments/product-list";
	}
}
