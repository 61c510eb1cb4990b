/// <summary>
/// アプリの設定値
/// </summary>
public static class Property
{
	/// <summary>
	/// A compile-time constant, so its value is copied into every caller when they are built.
	/// </summary>
	public const string BundleIdentifier = "jp.brarovik.zennotec";
}
