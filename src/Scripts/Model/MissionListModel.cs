/*
 * Holds normal and event missions as two lists, both created empty; MissionModelWrapper turns
 * either kind into one shape.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class MissionListModel : BaseModel<MissionListModel>
{
	public List<MissionModel> missions;
	public List<EventMissionModel> eventMissions;

	public MissionListModel()
	{
		missions = new List<MissionModel>();
		eventMissions = new List<EventMissionModel>();
	}
}
