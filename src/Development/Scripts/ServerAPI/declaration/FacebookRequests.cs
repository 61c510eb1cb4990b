/// <summary>
/// Numbers the Facebook request kinds 1 to 5, and a static class holds two constant key strings.
/// </summary>
public enum FacebookRequests
{
	INVITE			= 1,
	REQUEST_LIFE	= 2,
	SEND_LIFE		= 3,
	REQUEST_UNLOCK	= 4,
	SEND_UNLOCK		= 5,
};

public static class FacebookRequestsTag
{
	public const string TYPE	= "type";
	public const string WORLD_ID	= "world_id";
}
