/// <summary>
/// Writes FacebookRequests values to JSON streams as their enum names and reads them back by name.
/// </summary>
public static class FacebookRequestsExtension
{
	public static JSONOutStream Content( this JSONOutStream oStream, string tag, FacebookRequests type ) { return oStream.Content( tag, type.ToString() ); }
	public static JSONInStream	Content( this JSONInStream iStream, string tag, out FacebookRequests type )
	{
		string typeStr = string.Empty;
		iStream.Content( tag, out typeStr );
		// INVITE is the fallback when the stored string is empty or not a defined name; the name
		// match is case-sensitive.
		type = FacebookRequests.INVITE;
		if( System.Enum.IsDefined( typeof(FacebookRequests), typeStr ) ) {
			type = (FacebookRequests)System.Enum.Parse( typeof(FacebookRequests), typeStr );
		}
		return iStream;
	}
}
