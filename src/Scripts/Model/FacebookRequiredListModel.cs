/*
 * Holds requiredList, a string list created empty rather than left null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class FacebookRequiredListModel : BaseModel<FacebookRequiredListModel>
{
	public List<string> requiredList;

	public FacebookRequiredListModel()
	{
		requiredList = new List<string>();
	}
}
