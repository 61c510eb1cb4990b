using Setting;

/// <summary>
/// アイテムセットの列挙子
/// </summary>
public enum ItemSetId
{

	/// <summary>
	/// プレゼント
	/// </summary>
	PRESENT					= 2
}
