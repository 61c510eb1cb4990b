/// <summary>
/// ゲーム中のアイテムスロット番号 (GameBase.getItemSlot / setItemSlot)
/// </summary>
public enum WeaponType
{
	SLOW_BOMB    = 1,
	HINT_LASER   = 2,
	YELLOW_BREAK = 3,
	RED_BREAK    = 4,
	GREEN_BREAK  = 5,
}
