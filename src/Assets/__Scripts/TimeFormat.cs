/// <summary>
/// タイムのスコア表示（ミリ秒 → 秒.1桁）
/// </summary>
public static class TimeFormat
{
	public static string ToString(int value)
	{
		return StageModel.LimitType.TIME.GetScoreString(value);
	}
}
