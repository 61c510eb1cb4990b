/*
 * Serializable plain set of integer player values with no behaviour of its own.
 */
using System;

[Serializable]
public class MyModel : BaseModel<MyModel>
{
	public int id;
	public int worldId;
	public int stageId;
	public int oneShotCount;
	public int action;
	public int maxAction;
	public int money;
	public int refreshInterval;
	public int restRefreshTime;
}
