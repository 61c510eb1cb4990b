/*
 * Shares two achievements on the Facebook wall. Each has a Confirm method that only shows a native
 * yes/no alert with localized texts and hands the answer to callback, and a Post method that opens
 * the service's wall post dialog with LINK, NAME, a localized description and a picture. The two
 * are separate, so the caller decides whether to call Post after the answer. Both Post methods
 * keep the connecting animation running until the dialog reports back.
 */
using UnityEngine;
using System;

public static class FacebookPostToWallHelper
{
	private const string PICTURE_WORLD_CLEAR	= "http://game.example/app/otherimg/fb_w{0}.png";
	private const string PICTURE_RANK1			= "http://game.example/app/otherimg/512.png";

	public static void ConfirmPostWorldClear( int worldId, Action<bool> callback )
	{
		// worldId fills {0} of the CONFIRM_POST_WORLD_CLEAR text.
		Native.ShowYesNoAlert( String.Format( Singleton<LocalizedTextManager>.GetInstance()[ Message.Common_msg.CONFIRM_POST_WORLD_CLEAR ], worldId )
		                      , Singleton<LocalizedTextManager>.GetInstance()[ Message.Common_msg.CONFIRM_POST_SHARE ]
		                      , Singleton<LocalizedTextManager>.GetInstance()[ Message.Common_msg.OPTION_BTN_OK ]
		                      , Singleton<LocalizedTextManager>.GetInstance()[ Message.Common_msg.OPTION_BTN_CANCEL ]
		                      , callback );
	}

	public static void ConfirmPostRank1( int stageId, Action<bool> callback )
	{
		Native.ShowYesNoAlert( String.Format( Singleton<LocalizedTextManager>.GetInstance()[ Message.Common_msg.CONFIRM_POST_RANK1 ], stageId )
		                      , Singleton<LocalizedTextManager>.GetInstance()[ Message.Common_msg.CONFIRM_POST_SHARE ]
		                      , Singleton<LocalizedTextManager>.GetInstance()[ Message.Common_msg.OPTION_BTN_OK ]
		                      , Singleton<LocalizedTextManager>.GetInstance()[ Message.Common_msg.OPTION_BTN_CANCEL ]
		                      , callback );
	}

	public static void PostWorldClear( int worldId, Action<bool> callback )
	{
		beginConnectingAnimation();

		// The description gets worldId as {0} and worldId+1 as {1}, e.g. world 3 gives 3 and 4;
		// the picture path gets worldId in place of its {0}.
		Singleton<FacebookService>.GetInstance().PostToWallWithDialog(
			LINK, NAME, null ,String.Format( Singleton<LocalizedTextManager>.GetInstance()[ Message.Common_msg.FACEBOOK_POST_WORLD_CLEAR ], worldId, worldId+1 )
			,String.Format( PICTURE_WORLD_CLEAR, worldId )
			, (posted) => {
				endConnectingAnimation();
				if( callback != null ) {
					callback( posted );
				}
			});
	}

	public static void PostRank1( int stageId, Action<bool> callback )
	{
		beginConnectingAnimation();

		// Rank 1 posts use one fixed picture for every stage; only the description carries
		// stageId.
		Singleton<FacebookService>.GetInstance().PostToWallWithDialog(
			LINK, NAME, null ,String.Format( Singleton<LocalizedTextManager>.GetInstance()[ Message.Common_msg.FACEBOOK_POST_RANK1 ], stageId )
			,PICTURE_RANK1
			, (posted) => {
				endConnectingAnimation();
				if( callback != null ) {
					callback( posted );
				}
			});
	}


	private static void beginConnectingAnimation() {
		Singleton<ConnectingAnimation>.GetInstance().StartAnimation();
	}

	private static void endConnectingAnimation() {
		Singleton<ConnectingAnimation>.GetInstance().EndAnimation();
	}

	/// <summary>
	/// Chooses between two links by device language: the base link for Japanese, the en variant for
	/// any other language.
	/// </summary>
	private static string	LINK	{ get { var link = "http://game.example/app/"; if( Application.systemLanguage != SystemLanguage.Japanese ) { link = "http://game.example/app/en"; } return link; } }
	private static string	NAME	{ get { return Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.TITLE]; } }
}
