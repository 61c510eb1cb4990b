/*
 * A serializable pair of an item id and its count.
 */
using System;

[Serializable]
public class ItemModel : BaseModel<ItemModel>
{
	public int id;
	public int count;
}
