/*
 * Chains Facebook service calls and game server API calls into user flows through nested
 * callbacks, each step starting only after the previous one succeeded. Every step starts the
 * ConnectingAnimation and ends it on both success and failure, and a failure opens an error dialog
 * (Dialog_FacebookResult for service errors, Dialog_NetworkError for server errors) that is handed
 * onFail instead of calling it directly. ConnectFacebook runs getMe, getUserFriends,
 * connectFacebook and setFriends in that order; LoginFacebook leaves out the friend steps;
 * UpdateFriends repeats only the friend steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using UnityEngine;

public static class FacebookConnectHelper
{
	/// <summary>
	/// Passed to both GetFriends calls in this class.
	/// </summary>
	private const int GET_FRIEDNS_LIMIT = 50;

	private static void beginConnectingAnimation() {
		Singleton<ConnectingAnimation>.GetInstance().StartAnimation();
	}

	private static void endConnectingAnimation() {
		Singleton<ConnectingAnimation>.GetInstance().EndAnimation();
	}

	private static float sDbgTime;

	/// <summary>
	/// Both timing helpers, and the evaluation of their arguments, are removed unless
	/// UNITY_IN_GAME_DEBUGER is defined.
	/// </summary>
	[Conditional("UNITY_IN_GAME_DEBUGER")]
	private static void resetElapsedTime() {
		sDbgTime = Time.realtimeSinceStartup;
	}

	[Conditional("UNITY_IN_GAME_DEBUGER")]
	private static void dumpElapsedTime( string tag = "" ) {
		Debug.Log( tag + (Time.realtimeSinceStartup - sDbgTime).ToString() + " [sec]" );
	}

	public static void ConnectFacebook( Action onComplete, Action onFail = null )
	{
		// fbからユーザデータ取得
		getMe ( (user) => {
			// fbから友達データ取得
			getUserFriends( friends => {
				// fb連動設定
				connectFacebook( user, () => { 
					// fbにアプリのフレンド設定
					setFriends( friends, () => {
						// Reached only after all four steps succeed; if setFriends fails, the
						// server link made by connectFacebook stays in place.
						Singleton<DialogManager>.GetInstance().Open<Dialog_FacebookResult>( onComplete );
						Singleton<NotificationManager>.GetInstance().NotifyFacebookConnectionStateChanged( true );
					}, onFail );
				}, onFail );
			}, onFail );
		}, onFail );
	}

	public static void UpdateFriends( Action onComplete, Action onFail )
	{
		getUserFriends( (friends) => {
			// Refreshes the friend list on the server without calling getMe or connectFacebook.
			setFriends( friends, onComplete, onFail );
		}, onFail );
	}

	public static void LoginFacebook( Action onComplete, Action onFail = null )
	{
		// fbからユーザデータ取得
		getMe ( (user) => {
			// fb連動設定
			connectFacebook( user, () => { 
				// Unlike ConnectFacebook, completion goes straight to onComplete without the
				// result dialog.
				Singleton<NotificationManager>.GetInstance().NotifyFacebookConnectionStateChanged( true );

				if (onComplete != null) {
					onComplete ();
				}
			}, onFail );
		}, onFail );
	}

	private static void getMe( Action<FacebookUserData> onComplete, Action onFail )
	{
		beginConnectingAnimation();

		Singleton<FacebookService>.GetInstance().GetMe ( ( facebookUser, getMeResult ) => {
			if( getMeResult.Success ) {
				Debug.Log ("Facebook login:\n\t"+facebookUser.uid+"\n\t"+facebookUser.first_name+" "+facebookUser.last_name );
				// The animation is ended before onComplete, so the next step's begin call follows
				// this end.
				endConnectingAnimation();
				if( onComplete != null ) {
					onComplete( facebookUser );
				}
			} else {
				Debug.LogError( "Facebook login failed:\n\t"+getMeResult.InnerException.ToString() );
				Singleton<DialogManager>.GetInstance ().Open<Dialog_FacebookResult> (getMeResult.InnerException, onFail);
				endConnectingAnimation();
			}
		});
	}

	private static void getUserFriends( Action<IEnumerable<FacebookUserData>> onComplete, Action onFail )
	{
		beginConnectingAnimation();

		Singleton<FacebookService>.GetInstance().GetFriends ( true, false, 0, GET_FRIEDNS_LIMIT, ( facebookUsers, getFriendsResult ) => {
			if( getFriendsResult.Success ) {
				// Logs each friend's uid and name through the project Debug, so only in debug
				// builds.
				Debug.Log ("Facebook friends:\n\t"+String.Join("\n\t", facebookUsers.Select( u => u.uid.ToString()+" "+u.first_name+" "+u.last_name).ToArray()) );
				endConnectingAnimation();
				if( onComplete != null ) {
					onComplete( facebookUsers );
				}
			} else {
				Debug.LogError( "Facebook friends failed:\n\t"+getFriendsResult.InnerException.ToString() );
				Singleton<DialogManager>.GetInstance().Open<Dialog_FacebookResult>( getFriendsResult.InnerException, onFail );
				endConnectingAnimation();
			}
		});
	}

	private static void connectFacebook( FacebookUserData facebookUser, Action onComplete, Action onFail )
	{
		beginConnectingAnimation();
		API_UserConnectFacebook.Connect( facebookUser, (u) => {
			endConnectingAnimation();
			if( onComplete != null ) {
				onComplete();
			}
		},(error) => {
			// The server error text goes to Dialog_NetworkError with onFail, as in every server
			// step here.
			Dialog_NetworkError.Open( error, onFail);
			endConnectingAnimation();
		});
	}

	private static void setFriends( IEnumerable<FacebookUserData> facebookUsers, Action onComplete, Action onFail )
	{
		beginConnectingAnimation();
		API_FriendSetFacebookIds.Connect( facebookUsers, (u) => {
			endConnectingAnimation();
			if( onComplete != null ) {
				onComplete();
			}
		}, (error) => {
			Dialog_NetworkError.Open( error, onFail);
			endConnectingAnimation();
		});
	}

	public static void LogoutFacebook( Action onComplete, Action onFail = null )
	{
		beginConnectingAnimation();
		// The local service Logout and the disconnected notification happen only after the server
		// confirms; on error the local session is left as it was.
		API_UserDisconnectFacebook.Connect( (result) => {
			// ログアウト
			Singleton<FacebookService>.GetInstance().Logout();

			// Facebook認証失効したことを通知
			Singleton<NotificationManager>.GetInstance().NotifyFacebookConnectionStateChanged( false );

			endConnectingAnimation();
			if( onComplete != null ) {
				onComplete();
			}
		},(error) => {
			Dialog_NetworkError.Open( error, onFail);
			endConnectingAnimation();
		});
	}

	public static void GetNonUserFriends( Action<IEnumerable<FacebookUserData>> onComplete, Action onFail )
	{
		beginConnectingAnimation();

		// Same request as getUserFriends except for the first flag, and the list is not logged.
		Singleton<FacebookService>.GetInstance().GetFriends ( false, false, 0, GET_FRIEDNS_LIMIT, ( facebookUsers, getFriendsResult ) => {
			if( getFriendsResult.Success ) {
				endConnectingAnimation();
				if( onComplete != null ) {
					onComplete( facebookUsers );
				}
			} else {
				Debug.LogError( "Facebook friends failed:\n\t"+getFriendsResult.InnerException.ToString() );
				Singleton<DialogManager>.GetInstance().Open<Dialog_FacebookResult>( getFriendsResult.InnerException, onFail );
				endConnectingAnimation();
			}
		});
	}
}
