using UnityEngine;

public class Dialog_PurchaseResult : DialogBase 
{
	//課金結果ダイアログ

    public override void OnButtonPressed(EX2D_Button iButton)
    {
		// Any button closes this dialog with the OK sound.
		CloseAnimation( gameSoundBase.seID.BTN_OK );
    }
}
