/*
 * Fills one ranking row with the friend's photo, the score text for the given limit type, and a
 * two-digit rank drawn from numbered sprites.
 */
using UnityEngine;

public class FriendRankingCell : MonoBehaviour
{
	[SerializeField] private EX2D_FacebookPhoto m_FacebookIcon;
	[SerializeField] private EX2D_Label m_LabelTime;
	[SerializeField] private exSprite m_Rank10;
	[SerializeField] private exSprite m_Rank01;
	
	public void Setup (StageRankingModel rank, int limitType)
	{
		m_FacebookIcon.Refresh(rank.facebookAccount);
		m_LabelTime.text = ((StageModel.LimitType)limitType).GetScoreString(rank.score);
		var icon_base = "ranking_number_{0}";
		// Two digit sprites fit ranks up to 99: rank 42 shows 4 and 2, rank 7 hides the tens
		// sprite, and rank 123 shows 99.
		int shown_rank = Mathf.Min(99, rank.rank);
		m_Rank01.SetSprite(m_Rank01.atlas, m_Rank01.atlas.GetIndexByName(string.Format(icon_base, shown_rank % 10)), false);
		m_Rank01.Commit();
		if (shown_rank < 10)
		{
			m_Rank10.enabled = false;
		}
		else
		{
			m_Rank10.SetSprite(m_Rank10.atlas, m_Rank10.atlas.GetIndexByName(string.Format(icon_base, shown_rank / 10)), false);
			m_Rank10.Commit();
		}
	}
}
