/*
 * Wraps a serializable list of stage rankings so callers can run foreach over it, look up an entry
 * by its facebookAccount string, and get a count.
 */
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class StageRankingListModel : BaseModel<StageRankingListModel>, IEnumerable<StageRankingModel>
{
	public List<StageRankingModel> rankings;
	
	public StageRankingListModel()
	{
		rankings = new List<StageRankingModel>();
	}
	
	IEnumerator IEnumerable.GetEnumerator()
	{
		return rankings.GetEnumerator();
	}
	
	public IEnumerator<StageRankingModel> GetEnumerator()
	{
		return rankings.GetEnumerator();
	}
	
	public StageRankingModel this[string facebookAccount]
	{
		get
		{
			// Gives the first entry whose account matches, or null when none does.
			return rankings.Find(delegate(StageRankingModel model) {
				return model.facebookAccount == facebookAccount;
			});
		}
	}
	
	public int Count
	{
		// A null list reports 0 rather than throwing.
		get { return (rankings != null ? rankings.Count : 0); }
	}
}
