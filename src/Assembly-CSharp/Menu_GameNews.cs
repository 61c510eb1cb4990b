/*
 * Shows the "/news" page in the shared web view below a fixed header, after the base opening and
 * an optional intro animation. A "close" message from the page, any button press or a touch move
 * hides and closes the web view. The menu then closes through MenuBase.Close with the blur
 * fade-out.
 */
using UnityEngine;

public class Menu_GameNews : MenuBase
{
	private const int pageHeight = 94;  // HACK:webview位置は固定
	[SerializeField]
	private UIAnimBase anim;

	public Menu_GameNews()
	{
	}

	public override void OnOpened()
	{
		base.OnOpened();
		if (anim != null) {
			anim.StartAnimation();
		}

		if (false == Singleton<WebViewManager>.I.IsOpened)
		{
			var ratio = 480f;
			// For example, a 1080 px tall screen gives 1080 * 94 / 480 = 211.5, which is truncated
			// to a 211 px top margin.
			var webViewTop = Screen.height * pageHeight / ratio;

			Singleton<WebViewManager>.I.Open("/news", this.CloseWebPage, true);
			Singleton<WebViewManager>.I.SetMargins(0, (int)webViewTop, 0, 0);
			Singleton<WebViewManager>.I.SetVisibility(true);
		}
	}

	private void CloseWebPage(string json)
	{
		if (json != "close")
			return;

		if (false == Singleton<WebViewManager>.I.IsOpened)
			return;

		// A page close and a button press both turn off input and play the cancel sound before
		// closing. A touch move closes silently.
		ControllerEnabled = false;

		Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.CANCEL, 9999);

		CloseWindow();
	}

	/// <summary>
	/// UIボタン呼出し.
	/// </summary>
	/// <param name="iButton">Button.</param>
	public override void OnButtonPressed(EX2D_Button iButton)
	{
		ControllerEnabled = false;
		Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.CANCEL, 9999);
		CloseWindow ();
	}

	public override void OnTouchMoved()
	{
		CloseWindow();
	}

	void CloseWindow()
	{
		Singleton<WebViewManager>.I.SetVisibility(false);
		Singleton<WebViewManager>.I.Close();

		Close();
	}

}
