/*
 * Uploads the player's Facebook friend ids and caches both the server's view of those friends and
 * the matching local profiles. The request joins each uid with commas, and the reply is matched
 * back to the original profiles by uid string. Both caches are then written, and any friend
 * achievements in the reply are unlocked. IsSynced reports whether both caches are present, and
 * Disconnect clears them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class API_FriendSetFacebookIds : APIRequestBase<FacebookUserListModel>
{
	private IEnumerable<FacebookUserData> mFacebookUsers;

	public static API_FriendSetFacebookIds Connect(IEnumerable<FacebookUserData> facebookUsers, Action<FacebookUserListModel> onCompleted, Action<string> onError, Action<float> onProgressChanged = null)
	{
		var api = new GameObject("API_FriendSetFacebookIds").AddComponent<API_FriendSetFacebookIds>();
		// Keeps the caller's sequence itself, because both getPostParams and connectCallback
		// enumerate it later.
		api.mFacebookUsers = facebookUsers;
		api.mOnCompleted += api.connectCallback;
		api.mOnCompleted += onCompleted;
		api.mOnProgressChanged += onProgressChanged;
		api.mOnError += onError;
		return api;
	}
	
	protected override string getAPI()
	{
		return "/friend/set-facebook-ids";
	}
	
	protected override Hashtable getPostParams()
	{
		string[] accounts = mFacebookUsers.Select(u => u.uid.ToString()).ToArray();
		return HTTP.MakePostParams("facebookAccounts", string.Join(",", accounts));
	}
	
	private void connectCallback(FacebookUserListModel result)
	{
		var profiles = new List<FacebookUserData>();
		foreach (FacebookUserModel iUser in result)
		{
			// Server entries with no matching local profile are skipped, so the profile list can
			// be shorter than the reply.
			FacebookUserData data = mFacebookUsers.FirstOrDefault(p => p.uid.ToString() == iUser.facebookAccount);
			if (data != null)
			{
				profiles.Add(data);
			}
		}
		ModelCacheHelper.SetFacebookFriendsProfile(new FacebookProfileListModel(profiles));
		ModelCacheHelper.SetFacebookUsers(result);
		
		List<AchievementModel> unlockAchievements = new List<AchievementModel>();
		unlockAchievements.AddRange(result.facebookFriendAchievements);
		if (unlockAchievements.Count > 0)
		{
			Singleton<AchievementManager>.GetInstance().UnlockAchievements(unlockAchievements);
		}
	}

	public static bool IsSynced
	{
		get { return ModelCacheHelper.GetFacebookFriendsProfile() != null && ModelCacheHelper.GetFacebookUsers() != null; }
	}
	
	public static void Disconnect()
	{
		ModelCacheHelper.DeleteFacebookFriendsProfile();
		ModelCacheHelper.DeleteFacebookUsers();
	}
}
