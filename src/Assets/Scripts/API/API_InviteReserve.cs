/*
 * Registers invitations for a set of Facebook accounts and gets back an empty body. Connect turns
 * the account ids into an array, with the profile overload converting each uid to text first, and
 * they are sent as one comma-joined field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class API_InviteReserve : APIRequestBase<EmptyModel>
{
	private string[] mFacebookAccounts;

	public static API_InviteReserve Connect(IEnumerable<string> facebookAccounts, Action<EmptyModel> onCompleted, Action<string> onError, Action<float> onProgressChanged = null)
	{
		var api = new GameObject("API_InviteReserve").AddComponent<API_InviteReserve>();
		api.mFacebookAccounts = facebookAccounts.ToArray();
		api.mOnCompleted += onCompleted;
		api.mOnProgressChanged += onProgressChanged;
		api.mOnError += onError;
		return api;
	}

	public static API_InviteReserve Connect(IEnumerable<FacebookUserData> facebookUsers, Action<EmptyModel> onCompleted, Action<string> onError, Action<float> onProgressChanged = null)
	{
		// Forwards the optional callbacks unchanged, so both overloads wire the same handlers in
		// the same order.
		return Connect(facebookUsers.Select(u => u.uid.ToString()), onCompleted, onError, onProgressChanged);
	}
	
	protected override string getAPI()
	{
		return "/invite/reserve";
	}
	
	protected override Hashtable getPostParams()
	{
		return HTTP.MakePostParams(
			"facebookAccounts", string.Join(",", mFacebookAccounts)
		);
	}
}
