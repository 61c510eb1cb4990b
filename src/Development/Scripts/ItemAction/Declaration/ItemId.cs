/// <summary>
/// Item IDs in three numeric ranges, where each FREE_ value is its base plus 1000, e.g. FREE_SLOW
/// 1001.
/// </summary>
public enum ItemId
{
	SLOW   = 1,
	LASER  = 2,
	YELLOW = 3,
	RED    = 4,
	GREEN  = 5,

	STONE_3   = 101,
	BATTERY_3 = 102,
	
	FREE_SLOW   = 1001,
	FREE_LASER  = 1002,
	FREE_YELLOW = 1003,
	FREE_RED    = 1004,
	FREE_GREEN  = 1005
};
