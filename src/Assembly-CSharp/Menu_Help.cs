/*
 * Help menu that shows the "/help" page in the shared web view below a fixed header, with an
 * optional intro animation. It closes on a "close" message from the page, any button press or a
 * touch move. Closing hides and closes the web view. It then closes at once when
 * World_Menu_Instance.Inst exists, and otherwise first runs its own fade of all child sprites and
 * text.
 */
using System.Collections.Generic;
using UnityEngine;

public class Menu_Help : MenuBase
{

	private const int pageHeight = 94;  // HACK:webview位置は固定
	[SerializeField]
	private UIAnimBase anim;

	public Menu_Help()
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
			// For example, a 960 px tall screen gives 960 * 94 / 480 = 188 px top margin.
			var webViewTop = Screen.height * pageHeight / ratio;

			Singleton<WebViewManager>.I.Open("/help", this.CloseWebPage, true);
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

		// With no world menu instance, the menu fades itself out before closing instead of closing
		// at once.
		if (World_Menu_Instance.Inst == null)
		{
			StartCoroutine (AllFadeOut ());
			return;
		}
		Close();
	}

	private System.Collections.IEnumerator AllFadeOut()
	{
		ControllerEnabled = false;

		var spritesB = GetComponentsInChildren<exSpriteBorder>();
		var sprites = GetComponentsInChildren<exSprite>();
		var texts = GetComponentsInChildren<TextMesh>();
		// Alpha drops at 2 per second until it is at most 0.05, which takes about 0.475 s (about
		// 29 frames at 60 fps). Every component's alpha is lowered by the same amount each frame
		// without clamping, so one that starts at 1 ends near 0.05.
		float deltaAlpha = -2f;
		float alpha = 1f;
		Color nowColor = Color.white;

		int spriteLen = sprites.Length;
		int spriteBLen = spritesB.Length;
		int textsLen = texts.Length;


		while(alpha > 0.05f)
		{
			alpha += deltaAlpha * Time.deltaTime;
			{
				for( int i = 0; i < spriteLen; i++ ) {
					nowColor = sprites[i].color;
					nowColor.a += deltaAlpha * Time.deltaTime;
					sprites[i].color = nowColor;
					sprites[i].Commit();
				}
			}

			{
				for( int i = 0; i < spriteBLen; i++ ) {
					nowColor = spritesB[i].color;
					nowColor.a += deltaAlpha * Time.deltaTime;
					spritesB[i].color = nowColor;
					spritesB[i].Commit();
				}
			}

			{
				for( int i = 0; i < textsLen; i++ ) {
					nowColor = texts[i].color;
					nowColor.a += deltaAlpha * Time.deltaTime;
					texts[i].color = nowColor;
				}
			}



			yield return null;
		}

		// Input stays off from the start of the fade, so nothing can be pressed before Close runs.
		Close ();
	}
}
