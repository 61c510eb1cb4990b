/*
 * Serializable stage-clear result; the constructor creates both achievement lists empty, while my
 * and equipment stay null until assigned.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class StageClearModel : BaseModel<StageClearModel>
{
	public MyModel my;
	public int star;
	public EquipmentModel equipment;
	public List<AchievementModel> worldCompleteAchievements;
	public List<AchievementModel> oneShotAchievements;
		
	public StageClearModel()
	{
		worldCompleteAchievements = new List<AchievementModel>();
		oneShotAchievements = new List<AchievementModel>();
	}
}
