/*
 * Shows the "/ban" page in the shared web view below a fixed header. It closes on a "close"
 * message from the page, any button press or a touch move. Closing hides and closes the web view,
 * plays the cancel sound, and fades the menu before calling Close(false), since StartFadeOut has
 * already faded the blur plane.
 */
using UnityEngine;

public class Menu_Ban : MenuBase
{
	private const int pageHeight = 94;  // HACK:webview位置は固定

	public Menu_Ban()
	{
	}

	public override void OnOpened()
	{
		ControllerEnabled = false;

		if (false == Singleton<WebViewManager>.I.IsOpened)
		{
			var ratio = 480f;
			// The header height of 94 in a 480-unit layout is scaled to the screen; for a 1920 px
			// tall screen, 1920 * 94 / 480 = 376 px top margin.
			var webViewTop = Screen.height * pageHeight / ratio;

			Singleton<WebViewManager>.I.Open("/ban", this.CloseWebPage, true);
			Singleton<WebViewManager>.I.SetMargins(0, (int)webViewTop, 0, 0);
			Singleton<WebViewManager>.I.SetVisibility(true);
		}
	}

	private void CloseWebPage(string json)
	{
		// Only the exact message "close" closes the menu; any other message is ignored.
		if (json != "close")
			return;

		if (false == Singleton<WebViewManager>.I.IsOpened)
			return;

		CloseWindow();
	}

	/// <summary>
	/// UIボタン呼出し.
	/// </summary>
	/// <param name="iButton">Button.</param>
	public override void OnButtonPressed(EX2D_Button iButton)
	{
		ControllerEnabled = false;
		CloseWindow();
	}

	public override void OnTouchMoved()
	{
		ControllerEnabled = false;
		CloseWindow();
	}

	void CloseWindow()
	{
		Singleton<WebViewManager>.I.SetVisibility(false);
		Singleton<WebViewManager>.I.Close();

		Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.CANCEL, 9999);

		StartFadeOut(() => Close(false));
	}
}
