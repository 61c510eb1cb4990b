/*
 * Holds reward entries tagged with a clear count and answers lookups against a player's clear
 * count. getReward needs an exact match, and the entry with count 0 serves as the default
 * fallback. The other lookups take the first entry, in list order, whose count is above the given
 * one. They find the nearest next reward only if the list is sorted by ascending count.
 */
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
        // When no entry matches, a new empty RewardModel is returned instead of null, so callers
        // always get an object.
        RewardModel resultRewardModel = new RewardModel ();
        foreach (RewardModel reward in this.data) {
            if (reward.clearCount == clearCount) {
                resultRewardModel = reward;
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
        // Only the exact next count is sought: for clearCount 4 it looks for 5, and if that is
        // missing it falls back to the count-0 default.
        int nextClearCount = clearCount + 1;
        RewardModel nextReward = this.data.Find (delegate (RewardModel reward) {
            return reward.clearCount == nextClearCount;
        }

        );
        if (nextReward == null && this.data != null) {
            return this.getDefaultRewards ();
        }
        return nextReward;
    }

    //次の報酬を取得する
    public RewardModel getNextTargetReward (int clearCount)
    {
        if (this.data == null) {
            return null;
        }
        // Unlike getNextReward, this takes the first entry above clearCount: with entries 0, 3, 10
        // and clearCount 4 it returns the 10 entry; past the last one it returns the default.
        RewardModel nextReward = this.data.Find (delegate (RewardModel reward) {
            return reward.clearCount > clearCount;
        }

        );
        if (nextReward == null && this.data != null) {
            return this.getDefaultRewards ();
        }
        return nextReward;
    }

    //次の報酬のクリア数を取得
    public int NextRewardCount (int clearCount)
    {
        if (this.data == null) {
            return -1;
        }
        RewardModel nextReward = this.data.Find (delegate (RewardModel reward) {
            return reward.clearCount > clearCount;
        }

        );
        // -1 means no further reward, both for a null list and when every count is at or below
        // clearCount.
        if (nextReward == null) {
            return - 1;
        }
        return nextReward.clearCount;
    }

    public string GetNextRewardName (int clearCount)
    {
        if (this.data == null) {
            return "None";
        }
        RewardModel nextReward = this.data.Find (delegate (RewardModel reward) {
            return reward.clearCount > clearCount;
        }

        );
        if (nextReward == null) {
            // "None" is returned in the same cases where NextRewardCount gives -1.
            return "None";
        }
        return nextReward.rewardName;
    }

    //次の報酬がnull以外の場合Trueを返す
    public bool CheckNextReward (int clearCount)
    {
        if (this.data == null) {
            return false;
        }
        RewardModel nextReward = this.data.Find (delegate (RewardModel reward) {
            return reward.clearCount > clearCount;
        }

        );
        return nextReward != null;
    }
}
