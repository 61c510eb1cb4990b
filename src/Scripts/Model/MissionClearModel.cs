/*
 * A serializable model with a MyModel and an item list that starts empty.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class MissionClearModel : BaseModel<MissionClearModel>
{
	public MyModel my;
	public List<ItemModel> items;

	public MissionClearModel()
	{
		items = new List<ItemModel>();
	}
}
