/*
 * Serializable wrapper around a stage list that starts empty rather than null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class StageListModel : BaseModel<StageListModel>
{
	public List<StageModel> stages;
	                             
	public StageListModel()
	{
		stages = new List<StageModel>();
	}
}
