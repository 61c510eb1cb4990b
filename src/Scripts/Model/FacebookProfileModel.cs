/*
 * Profile strings; the parameterless constructor leaves every field null, and the other copies a
 * FacebookUserData's fields, turning its uid into a string.
 */
using System;

[Serializable]
public class FacebookProfileModel : BaseModel<FacebookProfileModel>
{
	public string uid;
	public string first_name;
	public string last_name;
	public string name;

	public FacebookProfileModel()
	{
	}

	public FacebookProfileModel(FacebookUserData user)
	{
		uid = user.uid.ToString();
		first_name = user.first_name;
		last_name = user.last_name;
		name = user.name;
	}
}
