/*
 * Serializable ranking row with plain fields and no behaviour.
 */
using System;

[Serializable]
public class StageRankingModel : BaseModel<StageRankingModel>
{
	public int userId;
	public string facebookAccount;
	public int stageId;
	public int score;
	public int rank;
}
