/*
 * Serializable world list with lookups by world id, by stage id, and by lowest or highest world
 * id.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class WorldListModel : BaseModel<WorldListModel>
{
	public List<WorldModel> worlds;
	
	public WorldListModel()
	{
		worlds = new List<WorldModel>();
	}
	
	public WorldModel this[int worldId]
	{
		get
		{
			return worlds.Find(delegate(WorldModel model) {
				return model.id == worldId;
			});
		}
	}
	
	public WorldModel First
	{
		get
		{
			WorldModel result = null;
			// Scans all worlds instead of trusting list order; null when the list is empty, and
			// the earlier of equal ids wins.
			foreach(WorldModel model in worlds)
			{
				if(result == null)
				{
					result = model;
				}
				else if(model.id < result.id)
				{
					result = model;
				}
			}
			return result;
		}
	}
	
	public WorldModel Last
	{
		get
		{
			WorldModel result = null;
			foreach(WorldModel model in worlds)
			{
				if(result == null)
				{
					result = model;
				}
				else if(model.id > result.id)
				{
					result = model;
				}
			}
			return result;
		}
	}
	
	public WorldModel StageToWorld(int stageId)
	{
		return worlds.Find(delegate(WorldModel model) {
			// Returns the first world whose inclusive stage range holds stageId, or null.
			return model.firstStageId <= stageId && stageId <= model.lastStageId;
		});
	}
	
	public bool Contains(int stageId)
	{
		// Checks only the overall span from the lowest world's first stage to the highest world's
		// last stage.
		return (First.firstStageId <= stageId && stageId <= Last.lastStageId);
	}
}
