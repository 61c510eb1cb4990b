/*
 * Shows the terms page in a web view laid over the menu, offset from the top by a margin scaled to
 * the screen height. Any button press or touch move, or a "close" message from the page, hides and
 * closes the web view, plays a cancel sound and fades the menu out.
 */
using UnityEngine;

public class Menu_Terms : MenuBase 
{
	// WEBページの上部に作るマージン値(ウィンドウ解像度で)
	private const int pageHeight = 94;

				// オーバーライド
	public override void OnOpened()
	{
		this.ControllerEnabled = false;
		
		// Opening is skipped when a web view is already open, so no second page is stacked.
		if (! Singleton<WebViewManager>.I.IsOpened)
		{
			// iPhone5のUnityでの解像度の値をピクセル単位に変換する
			float iPhone5Height = 480.0f;
			// Scales the 94-unit margin from a 480-unit reference height to pixels; a 1136-pixel
			// screen gives 1136 * 94 / 480 ≈ 222.
			float height = Screen.height * pageHeight / iPhone5Height;
			Singleton<WebViewManager>.I.Open("/terms", this.CloseWebPage, true);
			Singleton<WebViewManager>.I.SetMargins	(0, (int)height, 0, 0);
			Singleton<WebViewManager>.I.SetVisibility(true);
		}
	}
	
	private void CloseWebPage(string json)
	{
		// Only the exact "close" message ends the page; other messages are ignored.
		if (json != "close")
		{
			return;
		}
		
		if (! Singleton<WebViewManager>.I.IsOpened)
		{
			return;
		}
		
		this.CloseWindow();
	}

	// ボタンが押された
	public override void OnButtonPressed(EX2D_Button iButton)
	{
		this.ControllerEnabled = false;

		this.CloseWindow();
	}
	
	// オーバーライド
	public override void OnTouchMoved()
	{
		// ここで コントローラーの操作を封じているのと、警告がでるので、Disableに設定
		this.ControllerEnabled = false;
		this.CloseWindow();
	}

	private void CloseWindow()
	{
		// WEB閉じ
		Singleton<WebViewManager>.I.SetVisibility(false);
		Singleton<WebViewManager>.I.Close();
		
		// SE
		Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.CANCEL, 9999, false);
		
		this.StartFadeOut(()=> {this.Close(false);});
	}
}
