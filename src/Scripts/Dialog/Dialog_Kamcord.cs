/*
 * Fills a dialog label with the static legal text on open, tightens its line spacing, and sets a
 * character size for Chinese or Korean system locales; any button closes it.
 */
using UnityEngine;

public class Dialog_Kamcord : DialogBase
{
	public EX2D_Label labelTxt;

	/// <summary>
	/// Read only in OnOpened, so it must be set before the dialog opens.
	/// </summary>
	public static string videoLegalStr = string.Empty;

    public override void OnOpened()
    {
        base.OnOpened();
		this.labelTxt.text = videoLegalStr;
		this.labelTxt.gameObject.GetComponent<TextMesh>().lineSpacing = 0.9f;

		string locale = Native.GetSystemLocale();
		if(locale.Contains("zh_CN")
		|| locale.Contains("zh_TW")
		|| locale.Contains("zh_HK"))
		{
			// 中国
			this.labelTxt.gameObject.GetComponent<TextMesh>().characterSize = 9f;
		}
		else if(locale.Contains("ko_KR"))
		{
			// 韓国
			this.labelTxt.gameObject.GetComponent<TextMesh>().characterSize = 7f;
		}
    }

    public override void OnButtonPressed( EX2D_Button iButton )
    {
		CloseAnimation( gameSoundBase.seID.BTN_OK );
    }
}
