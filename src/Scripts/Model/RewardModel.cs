/*
 * Serializable plain record of reward fields with no behaviour.
 */
using System;

[Serializable]
public class RewardModel : BaseModel<RewardModel>
{
    public int clearCount;
    public int rewardType;
    public string rewardName;
    public int rewardId;
    public int rewardCount;
}
