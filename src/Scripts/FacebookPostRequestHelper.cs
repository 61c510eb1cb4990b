/*
 * Sends Facebook app requests of five kinds. Each public method builds a JSON payload whose type
 * field names the kind, adds world_id for unlock requests, encrypts it with AES.EncryptSharedKey
 * and pairs it with a localized title and message; postRequest sends it through
 * FacebookService.PostAppRequest while the connecting animation runs and passes the service's bool
 * to onComplete.
 */
using System;

public static class FacebookPostRequestHelper
{
	private static void beginConnectingAnimation() {
		Singleton<ConnectingAnimation>.GetInstance().StartAnimation();
	}

	private static void endConnectingAnimation() {
		Singleton<ConnectingAnimation>.GetInstance().EndAnimation();
	}

	public static void PostInvite( string[] uids, Action<bool> onComplete )
	{
		string data = new JSONOutStream()
			.Content( "type", FacebookRequests.INVITE )
			.Serialize();
		postRequest( uids, textList[ Message.Common_msg.FACEBOOK_REQ_TITLE_INVITE ], textList[ Message.Common_msg.FACEBOOK_REQ_MSG_INVITE ], AES.EncryptSharedKey(data), onComplete );
	}

	public static void PostRequestEnergy( string[] uids, Action<bool> onComplete )
	{
		string data = new JSONOutStream()
			.Content( "type", FacebookRequests.REQUEST_LIFE )
			.Serialize();
		// Energy and unlock requests share the FACEBOOK_REQ_TITLE_REQUEST title and differ only in
		// message key and payload.
		postRequest( uids, textList[ Message.Common_msg.FACEBOOK_REQ_TITLE_REQUEST ], textList[ Message.Common_msg.FACEBOOK_REQ_MSG_ENERGY_REQUEST ], AES.EncryptSharedKey(data), onComplete );
	}

	public static void PostSendEnergy( string uid, Action<bool> onComplete )
	{
		string data = new JSONOutStream()
			.Content( "type", FacebookRequests.SEND_LIFE )
			.Serialize();
		// The single-recipient send methods wrap uid in a one-element array for the shared
		// postRequest.
		postRequest( new string[]{uid}, textList[ Message.Common_msg.FACEBOOK_REQ_TITLE_ENERGY_SEND ], textList[ Message.Common_msg.FACEBOOK_REQ_MSG_ENERGY_SEND ], AES.EncryptSharedKey(data), onComplete );
	}

	public static void PostRequestUnlock( string[] uids, int worldId, Action<bool> onComplete )
	{
		// worldId is cast to float before being written as world_id.
		string data = new JSONOutStream()
			.Content( "type", FacebookRequests.REQUEST_UNLOCK )
				.Content( "world_id", (float)worldId )
			.Serialize();
		postRequest( uids, textList[ Message.Common_msg.FACEBOOK_REQ_TITLE_REQUEST ], textList[ Message.Common_msg.FACEBOOK_REQ_MSG_UNLOCK_REQUEST ], AES.EncryptSharedKey(data), onComplete );
	}

	public static void PostSendUnlock( string uid, int worldId, Action<bool> onComplete )
	{
		string data = new JSONOutStream()
			.Content( "type", FacebookRequests.SEND_UNLOCK )
				.Content( "world_id", (float)worldId )
			.Serialize();
		postRequest( new string[]{uid}, textList[ Message.Common_msg.FACEBOOK_REQ_TITLE_UNLOCK_SEND ], textList[ Message.Common_msg.FACEBOOK_REQ_MSG_UNLOCK_SEND ], AES.EncryptSharedKey(data), onComplete );
	}

	private static void postRequest( string[] uids, string title, string message, string data, Action<bool> onComplete )
	{
		beginConnectingAnimation();

		Singleton<FacebookService>.GetInstance().PostAppRequest( uids, title, message, data, (complete) => {
			// The animation is ended before onComplete runs, whatever the result.
			endConnectingAnimation();

			if( onComplete != null ) {
				onComplete( complete );
			}
		});
	}

	/// <summary>
	/// Fetches the singleton on each access and is indexed by message key.
	/// </summary>
	private static LocalizedTextManager textList { get { return Singleton<LocalizedTextManager>.GetInstance(); } }
}
