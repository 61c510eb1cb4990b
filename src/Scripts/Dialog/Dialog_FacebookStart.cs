/*
 * A yes/no prompt: Open stores an OK callback and an optional NG callback, and the pressed button
 * decides which one becomes onClose before the close animation runs. The back key is handled the
 * same way as the NG button.
 */
using UnityEngine;

public class Dialog_FacebookStart : DialogBase
{
	public static void Open(System.Action onOKPressed, System.Action onNGPressed = null)
	{
		Singleton<DialogManager>.GetInstance ().Open<Dialog_FacebookStart>(
			new OpenArgs {
				onOKPressed = onOKPressed,
				onNGPressed = onNGPressed,
			}, null);
	}

	private class OpenArgs {
		public System.Action onOKPressed;
		public System.Action onNGPressed;
	}

	private System.Action mOnOKPressed;
	private System.Action mOnNGPressed;

	public override void OnOpened()
	{
		base.OnOpened();

		OpenArgs args = payloadObject as OpenArgs;
		mOnOKPressed = args.onOKPressed;
		mOnNGPressed = args.onNGPressed;

		ControllerEnabled = false;
	}

	public override void OnButtonPressed(EX2D_Button iButton)
	{
		if (iButton.name == "btn_ok")
		{
			onClose = mOnOKPressed;
			CloseAnimation( gameSoundBase.seID.BTN_OK );
		}
		else if (iButton.name == "btn_ng" || iButton.name == BackKeyName)
		{
			// onNGPressed defaults to null, so NG can close the dialog without any callback.
			onClose = mOnNGPressed;
			CloseAnimation( gameSoundBase.seID.CANCEL );
		}
	}

	private void OnDestroy()
	{
		mOnOKPressed = null;
		mOnNGPressed = null;
	}
}
