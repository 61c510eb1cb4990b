/*
 * Serializable result holding a single isChecked flag for the Facebook-connect check.
 */
using System;

[Serializable]
public class UserConnectFacebookCheckModel : BaseModel<UserConnectFacebookCheckModel>
{
	public bool isChecked; 
}
