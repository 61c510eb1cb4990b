/// <summary>
/// Copies either a MissionModel or an EventMissionModel into one flat set of fields, recording the
/// kind in Type. For a normal mission clearCount stays 0 and thumbnail is empty; for an event
/// mission the reward fields come from the reward due next.
/// </summary>
public class MissionModelWrapper
{
	public enum MissionType
	{
		NORMAL_MISSION,
		EVENT_MISSION,
	}

	public MissionType Type;
	public string CellId;
	public int id;
	public string name;
	public int limitType;
	public int limitValue;
	public int clearCount;
	public int rewardType;
	public int rewardId;
	public int rewardCount;
	public string rewardName;
	public string thumbnail;

	public MissionModelWrapper(MissionModel model)
	{
		Type = MissionType.NORMAL_MISSION;
		// Prefixing by kind keeps the two id spaces apart: mission 7 gives mission_7, while event
		// mission 7 gives event_7.
		CellId = "mission_" + model.id;
		id = model.id;
		name = model.name;
		limitType = model.limitType;
		limitValue = model.limitValue;
		rewardType = model.rewardType;
		rewardId = model.rewardId;
		rewardCount = model.rewardCount;
		rewardName = model.rewardName;
		thumbnail = string.Empty;
	}

	// 報酬は次のクリアで得られるもの
	public MissionModelWrapper(EventMissionModel model)
	{
		Type = MissionType.EVENT_MISSION;
		CellId = "event_" + model.id;
		id = model.id;
		name = model.name;
		limitType = model.limitType;
		limitValue = model.limitValue;
		clearCount = model.clearCount;
		// When getNextReward returns null, a new RewardModel is read instead, so the copies below
		// do not dereference null.
		RewardModel reward = model.rewards.getNextReward(model.clearCount) ?? new RewardModel();
		rewardType = reward.rewardType;
		rewardId = reward.rewardId;
		rewardCount = reward.rewardCount;
		rewardName = reward.rewardName;
		thumbnail = model.thumbnail ?? string.Empty;
	}
}
