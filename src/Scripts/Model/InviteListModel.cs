/*
 * Holds facebookAccounts, a string list created empty rather than left null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class InviteListModel : BaseModel<InviteListModel>
{
	public List<string> facebookAccounts;

	public InviteListModel()
	{
		facebookAccounts = new List<string>();
	}
}
