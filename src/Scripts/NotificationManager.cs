/*
 * Lets screens subscribe to Facebook connection changes; a notify call passes the new state to
 * every subscriber and does nothing when none are attached.
 */
using System;

/// <summary>
/// 画面をまたぐ状態変化の通知
/// </summary>
public class NotificationManager : Singleton<NotificationManager>
{
	public event Action<bool> OnFacebookConnectionStateChanged;

	public void NotifyFacebookConnectionStateChanged(bool connected)
	{
		if (OnFacebookConnectionStateChanged != null)
		{
			OnFacebookConnectionStateChanged(connected);
		}
	}
}
