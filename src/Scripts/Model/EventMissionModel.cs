/*
 * An event mission's fields; the constructor creates an empty RewardListModel, which
 * MissionModelWrapper asks for the reward due after clearCount clears.
 */
using System;

[Serializable]
public class EventMissionModel : BaseModel<EventMissionModel>
{
	public int id;
	public string name;
	public int limitType;
	public int limitValue;
	public int clearCount;
	public RewardListModel rewards;
	public string thumbnail;
	public int remainingTime;

	public EventMissionModel()
	{
		rewards = new RewardListModel();
	}
}
