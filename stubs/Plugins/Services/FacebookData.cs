// Stand-in for the Facebook SDK plug-in's data types, part of the Facebook sign-in stand-in (FacebookService):
// the user, app request and operation result that FacebookService hands to its callbacks.
using System;

public class FacebookUserData
{
	public long uid;
	public string first_name;
	public string last_name;
	public string name;
}

public class FacebookAppRequestData
{
	public string request_id;
	public long sender_uid;
	public string message;
	public string data;
}

public class FacebookOperationResult
{
	public bool Success;
	public Exception InnerException;
}
