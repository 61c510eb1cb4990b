using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RewardListModel : BaseModel<RewardListModel>
{
	public List<RewardModel> data;

    public RewardListModel ()
    {
        this.data = new List<RewardModel> ();
    }

    //デフォルトの報酬を返す
    //デフォルトの報酬を条件の0で直接取得している。
    public RewardModel getDefaultRewards ()
    {
        return this.getReward (0);
    }

    //報酬を取得する
    public RewardModel getReward (int clearCount)
    {
        RewardModel resultRewardModel = new RewardModel ();
        foreach (RewardModel tmpreward in this.data) {
            if (tmpreward.clearCount == clearCount) {
                resultRewardModel = tmpreward;
                break;
            }
        }
        return resultRewardModel;
    }

    //次の報酬を取得する
    public RewardModel getNextReward (int clearCount)
    {
        if (this.data == null) {
            return null;
        }
        int nextReward = clearCount + 1;
        RewardModel tmpModel = this.data.Find (delegate (RewardModel tmp) {
            return tmp.clearCount == nextReward;
        }

        );
        if (tmpModel == null && this.data != null) {
            return this.getDefaultRewards ();
        }
        return tmpModel;
    }

    //次の報酬を取得する
    public RewardModel getNextTargetReward (int clearCount)
    {
        if (this.data == null) {
            return null;
        }
        RewardModel tmpModel = this.data.Find (delegate (RewardModel reward) {
            return reward.clearCount > clearCount;
        }

        );
        if (tmpModel == null && this.data != null) {
            return this.getDefaultRewards ();
        }
        return tmpModel;
    }

    //次の報酬のクリア数を取得
    public int NextRewardCount (int clearCount)
    {
        if (this.data == null) {
            return -1;
        }
        RewardModel tmpModel = null;
        tmpModel = this.data.Find (delegate (RewardModel reward) {
            return reward.clearCount > clearCount;
        }

        );
        if (tmpModel == null) {
            return - 1;
        }
        return tmpModel.clearCount;
    }

    public string GetNextRewardName (int clearCount)
    {
        if (this.data == null) {
            return "None";
        }
        RewardModel tmpModel = null;
        tmpModel = this.data.Find (delegate (RewardModel reward) {
            return reward.clearCount > clearCount;
        }

        );
        if (tmpModel == null) {
            return "None";
        }
        return tmpModel.rewardName;
    }

    //次の報酬がnull以外の場合Trueを返す
    public bool CheckNextReward (int clearCount)
    {
        if (this.data == null) {
            return false;
        }
        RewardModel tmpModel = null;
        tmpModel = this.data.Find (delegate (RewardModel reward) {
            return reward.clearCount > clearCount;
        }

        );
        return tmpModel != null;
    }
}
