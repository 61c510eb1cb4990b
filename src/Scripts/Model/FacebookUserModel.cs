/*
 * Serializable data holding a user id, a Facebook account string and a stage id.
 */
using System;

[Serializable]
public class FacebookUserModel : BaseModel<FacebookUserModel>
{
	public int userId;
	public string facebookAccount;
	public int stageId;
}
