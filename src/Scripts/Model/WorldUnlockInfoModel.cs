/*
 * Serializable unlock info whose account list starts empty rather than null; the other fields are
 * plain ints.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class WorldUnlockInfoModel : BaseModel<WorldUnlockInfoModel>
{
	public int id;
	public List<string> unlockFacebookAccounts;
	public int maxStar;
	public int myStar;
	
	public WorldUnlockInfoModel()
	{
		unlockFacebookAccounts = new List<string>();
	}
}
