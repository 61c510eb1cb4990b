/*
 * A mission's limit, single reward and remaining time as plain fields; rewardType is a plain int,
 * not the nested enum.
 */
using System;

[Serializable]
public class MissionModel : BaseModel<MissionModel>
{
	public enum RewardType
	{
		GEM = 1,
		ITEM = 2,
		SUITS = 3,
	}

	public int id;
	public string name;
	public int limitType;
	public int limitValue;
	public int rewardType;
	public int rewardId;
	public int rewardCount;
	public string rewardName;
	public int remainingTime;
}
