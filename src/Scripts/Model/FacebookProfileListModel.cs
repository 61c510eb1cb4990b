/*
 * Builds one FacebookProfileModel for each FacebookUserData, keeping the input order, and stores
 * them in profiles. Both enumerators return that list's enumerator, so the model itself can be
 * used in foreach.
 */
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class FacebookProfileListModel : BaseModel<FacebookProfileListModel>, IEnumerable<FacebookProfileModel>
{
	public List<FacebookProfileModel> profiles;

	public FacebookProfileListModel(IEnumerable<FacebookUserData> users)
	{
		profiles = new List<FacebookProfileModel>();
		foreach (FacebookUserData user in users)
		{
			profiles.Add(new FacebookProfileModel(user));
		}
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return profiles.GetEnumerator();
	}

	public IEnumerator<FacebookProfileModel> GetEnumerator()
	{
		return profiles.GetEnumerator();
	}
}
