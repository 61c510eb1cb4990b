/*
 * Serializable world entry; firstStageId and lastStageId are read as an inclusive range.
 */
using System;

[Serializable]
public class WorldModel : BaseModel<WorldModel>
{
	public int 	id;
	public int 	firstStageId;
	public int 	lastStageId;
}
