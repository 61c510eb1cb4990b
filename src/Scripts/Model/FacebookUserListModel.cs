/*
 * Holds users and facebookFriendAchievements, both empty lists after construction. Enumeration
 * walks users. GetFacebookUser returns the first user whose facebookAccount equals the given
 * string, or null when none matches; a null argument matches a user whose account is null.
 */
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class FacebookUserListModel : BaseModel<FacebookUserListModel>, IEnumerable<FacebookUserModel>
{
	public List<FacebookUserModel> users;
	public List<AchievementModel> facebookFriendAchievements;

	public FacebookUserListModel()
	{
		users = new List<FacebookUserModel>();
		facebookFriendAchievements = new List<AchievementModel>();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return users.GetEnumerator();
	}

	public IEnumerator<FacebookUserModel> GetEnumerator()
	{
		return users.GetEnumerator();
	}

	public FacebookUserModel GetFacebookUser(string facebookAccount)
	{
		return users.Find(delegate(FacebookUserModel model) {
			return model.facebookAccount == facebookAccount;
		});
	}
}
