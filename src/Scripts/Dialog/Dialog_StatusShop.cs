/*
 * A variant of the item shop that also shows the product description and closes with
 * CloseAnimation, where the base class calls Close. The end button and back key take the NG path,
 * and purchase takes the OK path.
 */
using UnityEngine;

public class Dialog_StatusShop : Dialog_ItemShop
{
	public EX2D_Label itemDiscription;

    public override void OnOpened()
    {
        base.OnOpened();

		if (itemDiscription == null) {
			return;
		}

		OpenArgs args = payloadObject as OpenArgs;

		PaymentId itemIdMode = (PaymentId)args.itemInfo.id;
		string discriptionText = Singleton<LocalizedTextManager>.GetInstance()[itemIdMode.ToDescriptionId()];
		// Newlines are replaced with spaces, so the description shows on one line.
		itemDiscription.text = discriptionText.Replace("\n", " ");
		ControllerEnabled = false;
    }

    public override void OnButtonPressed(EX2D_Button iButton)
    {
		if (iButton.name == "btn_end" || iButton.name == BackKeyName)
		{
			onClose = mOnNG;
			CloseAnimation(gameSoundBase.seID.CANCEL);
		}
		else if (iButton.name == "btn_Purchase")
		{
			onClose = mOnOK;
			CloseAnimation(gameSoundBase.seID.BUTTON);
		}
	}
}
