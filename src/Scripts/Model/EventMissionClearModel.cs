/*
 * Holds a MyModel and item and equipment lists; the constructor creates both lists empty, so a new
 * instance does not have them null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class EventMissionClearModel : BaseModel<EventMissionClearModel>
{
	public MyModel my;
	public List<ItemModel> items;
	public List<EquipmentModel> equipments;

	public EventMissionClearModel()
	{
		items = new List<ItemModel>();
		equipments = new List<EquipmentModel>();
	}
}
