/*
 * Serializable model carrying one achievement id, read by AchievementManager.
 */
using System;

[Serializable]
public class AchievementModel : BaseModel<AchievementModel>
{
	public int id;
}
