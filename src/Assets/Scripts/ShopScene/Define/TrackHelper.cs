/// <summary>
/// 解析サービスへのトラッキング（端末側のトラッカーに送る）
/// </summary>
public static class TrackHelper
{
	public static void Track(string category, string label)
	{
		// The path has the form "/category/label", so "Shop" and "Buy" give "/Shop/Buy"; a null
		// part becomes empty.
		Native.TrackPageView("/" + category + "/" + label);
	}

	public static void TrackMilestone(Milestone milestone)
	{
		Native.TrackPageView("/Milestone/" + milestone);
	}
}
