/*
 * Holds a list of ItemModel, created empty rather than left null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ItemListModel : BaseModel<ItemListModel>
{
	public List<ItemModel> items;

	public ItemListModel()
	{
		items = new List<ItemModel>();
	}
}
