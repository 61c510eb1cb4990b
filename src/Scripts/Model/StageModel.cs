/*
 * Serializable stage definition whose raw limitType and limitValue are turned into display text,
 * icon names and numbers by the LimitTypeExtension methods, each switching on TIME or SHOT.
 */
using System;

[Serializable]
public class StageModel : BaseModel<StageModel>
{
	public enum LimitType
	{
		TIME = 1,
		SHOT = 2,
	}
	
	public int id;
	public int worldId;
	public int requiredAction;
	public int roomCount;
	public int limitType;
	public int limitValue;
	public int continueValue;
	public int condition1;
	public int condition2;
	public int condition3;
	public int tutorialRoom;
	public int defaultMoney;
	public int clearMoney;
	public int score;
	public int star;
	
	public int iTimeLimit
	{
		// Integer division truncates: a limitValue of 65500 gives 65.
		get{ return limitValue/1000; }
	}
		
	public LimitType eLimitType
	{
		// A raw value other than 1 or 2 casts to an unnamed LimitType, which every extension below
		// maps to null or 0.
		get{ return (LimitType)limitType; }
	}
}

public static class LimitTypeExtension
{
	public static string GetConditionalFormat(this StageModel.LimitType type)
	{
		switch(type)
		{
		case StageModel.LimitType.TIME:
			return Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.STAGE_FORMAT_CONDITION_TIME];
			
		case StageModel.LimitType.SHOT:
			return Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.STAGE_FORMAT_CONDITION_SHOT];
		}
		return null;
	}
	
	public static int GetActualLimitValue(this StageModel.LimitType type, int limitValue)
	{
		switch(type)
		{
		case StageModel.LimitType.TIME:
			// TIME values are divided by 1000 like iTimeLimit; SHOT values pass through unchanged.
			return limitValue/1000;
			
		case StageModel.LimitType.SHOT:
			return limitValue;
		}
		return 0;
	}
	
	public static string GetConditionalSprite(this StageModel.LimitType type)
	{
		switch(type)
		{
		case StageModel.LimitType.TIME:
			return "gameUI_icon_time";
			
		case StageModel.LimitType.SHOT:
			return "gameUI_icon_shot";
		}
		return null;
	}
	
	public static string GetScoreString(this StageModel.LimitType type, int scoreValue)
	{
		switch(type)
		{
		case StageModel.LimitType.TIME:
			// Shows whole units and one truncated decimal: 12345 gives 12 and (123 % 10) = 3, so
			// "12.3".
			int scoreSecond = scoreValue/1000;
			int scoreStep = (scoreValue/100) % 10;
			return string.Format("{0}.{1}", scoreSecond, scoreStep);
			
		case StageModel.LimitType.SHOT:
			return scoreValue.ToString();
		}
		return null;
	}
}
