/// <summary>
/// 外部サービスのURL
/// </summary>
public static class SNSManager
{
	public static string GetMarketURL()
	{
		// Builds a market: details URI for the package named by Property.BundleIdentifier.
		return "market://details?id=" + Property.BundleIdentifier;
	}
}
