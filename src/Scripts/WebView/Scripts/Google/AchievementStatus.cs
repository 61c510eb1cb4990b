/// <summary>
/// Holds one achievement's ID and status code; STATUS_OK is zero.
/// </summary>
public class AchievementStatus
{
	public const int STATUS_OK = 0;
	public string ID;
	public int Status;
}
