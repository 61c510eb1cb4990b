/*
 * Asks whether to update: OK sets the onOK callback as onClose, and the no button or back key sets
 * onNG, before the close animation runs. The callbacks arrive through OpenArgs and are cleared on
 * destroy.
 */
using UnityEngine;

public class Dialog_RecommendUpdate : DialogBase
{
	public static void Open(System.Action onOK, System.Action onNG)
	{
		Singleton<DialogManager>.GetInstance ().Open<Dialog_RecommendUpdate>(
			new OpenArgs {
				onOK = onOK,
				onNG = onNG,
			}, null);
	}

	private class OpenArgs {
		public System.Action onOK;
		public System.Action onNG;
	}

	private System.Action mOnOK;
	private System.Action mOnNG;

	public override void OnOpened()
	{
		base.OnOpened();

		OpenArgs args = payloadObject as OpenArgs;
		mOnOK = args.onOK;
		mOnNG = args.onNG;
	}

	public override void OnButtonPressed(EX2D_Button iButton)
	{
		switch (iButton.name)
		{
		case "btn_ok" :
			onClose = mOnOK;
			CloseAnimation(gameSoundBase.seID.BTN_OK);
		break;
		// The back key falls through to the same handling as the no button.
		case BackKeyName :
		case "btn_no" :
			onClose = mOnNG;
			CloseAnimation(gameSoundBase.seID.CANCEL);
		break;
		}
	}

	private void OnDestroy()
	{
		mOnOK = null;
		mOnNG = null;
	}
}
