/*
 * Gives the rest of the game one place to store and fetch each kind of cached model, each under a
 * fixed string key in the shared ModelCacheManager instance. The user, user status, Facebook user
 * list, friends' profiles and world list live only in memory and read back null until set. The
 * user setting and the own Facebook profile are also written to PlayerPrefs through setAndSave and
 * come back through getOrLoad. Every Delete method also removes the key from PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ModelCacheHelper
{
	/// <summary>
	/// Each constant is the dictionary key in ModelCacheManager and, for saved entries, also the
	/// PlayerPrefs key, so renaming one leaves data already saved under the old name unreachable.
	/// </summary>
	private const string KEY_USER						= "user";
	private const string KEY_USER_SETTING				= "usersetting";
	private const string KEY_USER_STATUS				= "UserStatus";
	private const string KEY_FACEBOOK_USERS				= "FacebookUsers";
	private const string KEY_FACEBOOK_MY_PROFILE		= "FacebookMyProfile";
	private const string KEY_FACEBOOK_FRIENDS_PROFILE	= "FacebookFriendsProfile";
	private const string KEY_WORLD_LIST					= "WorldList";
	private const string KEY_STAGE						= "Stage";
	private const string KEY_STAGE_RANKING_LIST			= "StageRankingList";
	
	/// <summary>
	/// Set must come before Save because Save reads the model back out of the in-memory dictionary;
	/// saving first would store the previous value or nothing.
	/// </summary>
	private static void setAndSave(string key, BaseModel model)
	{
		ModelCacheManager mng = Singleton<ModelCacheManager>.GetInstance();
		mng.Set(key, model);
		mng.Save(key);
	}
	
	/// <summary>
	/// Reads storage only when memory holds no T under the key, so an in-memory copy always wins;
	/// returns null when neither memory nor PlayerPrefs has it.
	/// </summary>
	private static T getOrLoad<T>(string key) where T : BaseModel<T>, new()
	{
		ModelCacheManager mng = Singleton<ModelCacheManager>.GetInstance();
		if(mng.Exists<T>(key) == false)
			mng.Load<T>(key);
		return mng.Get<T>(key);
	}
	
	public static void SetUser(UserModel model)
	{
		ModelCacheManager mng = Singleton<ModelCacheManager>.GetInstance();
		mng.Set(KEY_USER, model);
		// Replacing the user discards the cached user status, both in memory and under its
		// PlayerPrefs key, so set the status after the user.
		DeleteUserStatus();		
	}
	
	public static UserModel GetUser()
	{
		ModelCacheManager mng = Singleton<ModelCacheManager>.GetInstance();
		return mng.Get<UserModel>(KEY_USER);
	}
		
	public static void SaveUserSetting(UserSettingModel model)
	{
		setAndSave(KEY_USER_SETTING, model);
	}
	
	public static UserSettingModel LogUserSetting()
	{
		return getOrLoad<UserSettingModel>(KEY_USER_SETTING);
	}
	
	public static void SetUserStatus(UserStatusModel model)
	{
		ModelCacheManager mng = Singleton<ModelCacheManager>.GetInstance();
		mng.Set(KEY_USER_STATUS, model);
	}
	
	public static UserStatusModel GetUserStatus()
	{
		return Singleton<ModelCacheManager>.GetInstance().Get<UserStatusModel>(KEY_USER_STATUS);
	}
	
	public static void DeleteUserStatus()
	{
		Singleton<ModelCacheManager>.GetInstance().Remove(KEY_USER_STATUS);
	}
		
	public static void SetFacebookUsers(FacebookUserListModel model) {
		Singleton<ModelCacheManager>.GetInstance().Set(KEY_FACEBOOK_USERS, model);
	}
	
	public static FacebookUserListModel GetFacebookUsers()
	{
		return Singleton<ModelCacheManager>.GetInstance().Get<FacebookUserListModel>(KEY_FACEBOOK_USERS);
	}
	
	public static void DeleteFacebookUsers()
	{
		Singleton<ModelCacheManager>.GetInstance().Remove(KEY_FACEBOOK_USERS);
	}
	
	public static void SaveFacebookMyProfile(FacebookProfileModel model)
	{
		setAndSave(KEY_FACEBOOK_MY_PROFILE, model);
	}
	
	public static FacebookProfileModel LoadFacebookMyProfile()
	{
		return getOrLoad<FacebookProfileModel>(KEY_FACEBOOK_MY_PROFILE);
	}
	
	public static void DeleteFacebookMyProfile()
	{
		Singleton<ModelCacheManager>.GetInstance().Remove(KEY_FACEBOOK_MY_PROFILE);
	}
	
	public static void SetFacebookFriendsProfile(FacebookProfileListModel model)
	{
		Singleton<ModelCacheManager>.GetInstance().Set(KEY_FACEBOOK_FRIENDS_PROFILE, model);
	}

	public static FacebookProfileListModel GetFacebookFriendsProfile()
	{
		return Singleton<ModelCacheManager>.GetInstance().Get<FacebookProfileListModel>(KEY_FACEBOOK_FRIENDS_PROFILE);
	}

	public static void DeleteFacebookFriendsProfile()
	{
		Singleton<ModelCacheManager>.GetInstance().Remove(KEY_FACEBOOK_FRIENDS_PROFILE);
	}
	
	public static void SetWorldList(WorldListModel model)
	{
		Singleton<ModelCacheManager>.GetInstance().Set(KEY_WORLD_LIST, model);
	}
	
	public static WorldListModel GetWorldList()
	{
		return Singleton<ModelCacheManager>.GetInstance().Get<WorldListModel>(KEY_WORLD_LIST);
	}
}
