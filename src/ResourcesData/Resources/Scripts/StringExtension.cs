/// <summary>
/// デバッグ表示用のリッチテキスト
/// </summary>
public static class StringExtension
{
	public static string Bold(this string s)
	{
		return "<b>" + s + "</b>";
	}

	public static string Color(this string s, uint rgb)
	{
		// X6 pads to six uppercase hex digits, so 0xFF8000 gives <color=#FF8000>; values above
		// 0xFFFFFF give more digits.
		return "<color=#" + rgb.ToString("X6") + ">" + s + "</color>";
	}
}
