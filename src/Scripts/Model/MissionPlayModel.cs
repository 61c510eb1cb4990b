/*
 * A serializable model whose only content is a MyModel in the field my.
 */
using System;

[Serializable]
public class MissionPlayModel : BaseModel<MissionPlayModel>
{
	public MyModel my;
}
