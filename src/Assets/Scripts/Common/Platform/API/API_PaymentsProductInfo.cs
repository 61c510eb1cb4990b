/*
 * Builds a request for product details of chosen payment ids. Connect creates a host GameObject,
 * copies the ids and attaches the completion, progress and error callbacks. The getAPI and
 * getPostParams overrides supply the path and POST body.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class API_PaymentsProductInfo : APIRequestBase<PaymentsProductListModel>
{
	PaymentId[] mIds;

	public static API_PaymentsProductInfo Connect(System.Collections.Generic.IEnumerable<PaymentId> ids, System.Action<PaymentsProductListModel> onCompleted, System.Action<string> onError, System.Action<float> onProgressChanged = null)
	{
		API_PaymentsProductInfo api = new GameObject("API_PaymentsProductInfo").AddComponent<API_PaymentsProductInfo>();
		// The List constructor enumerates the sequence at once, so later changes to the caller's
		// collection do not alter this request.
		api.mIds = new List<PaymentId>(ids).ToArray();
		api.mOnCompleted += onCompleted;
		api.mOnProgressChanged += onProgressChanged;
		api.mOnError += onError;
		return api;
	}

	protected override string getAPI()
	{
		return "/payments/product-info";
	}

	protected override Hashtable getPostParams()
	{
		// Each id is sent as its integer enum value, comma-joined; for example, ids with values 3
		// and 7 become "3,7".
		return HTTP.MakePostParams("ids", string.Join(",", this.mIds.Select(id => ((int)id).ToString()).ToArray()));
	}
}
