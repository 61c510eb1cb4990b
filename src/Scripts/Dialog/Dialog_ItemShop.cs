/*
 * Purchase confirmation for a payment product. OnOpened fills in the localized name, the sprite
 * and the native store price from the PaymentsProductModel in the OpenArgs payload. Open shows
 * this dialog, while OpenStatusShop opens the Dialog_StatusShop subclass with the same arguments,
 * so the subclass reads the same OpenArgs and callbacks. Purchase sets the OK callback as onClose,
 * the end button and back key set the NG callback, and all three call Close rather than
 * CloseAnimation.
 */
using UnityEngine;
using Ionic.Zlib;

public class Dialog_ItemShop : DialogBase
{
	public exSprite itemSprite;
	public TextMesh itemName;
	public TextMesh itemPurchase;

	private PaymentsProductModel itemPriceInfo;

	protected System.Action mOnOK;
	protected System.Action mOnNG;

	protected class OpenArgs {
		public PaymentsProductModel itemInfo;
		public System.Action onOK;
		public System.Action onNG;
	}

	public static void Open(PaymentsProductModel itemInfo, System.Action onOK, System.Action onNG)
	{
		Singleton<DialogManager>.GetInstance ().Open<Dialog_ItemShop>(
			new OpenArgs {
				itemInfo = itemInfo,
				onOK = onOK,
				onNG = onNG,
			}, null);
	}

	public static void OpenStatusShop(PaymentsProductModel itemInfo, System.Action onOK, System.Action onNG)
	{
		Singleton<DialogManager>.GetInstance ().Open<Dialog_StatusShop>(
			new OpenArgs {
				itemInfo = itemInfo,
				onOK = onOK,
				onNG = onNG,
			}, null);
	}

	public override void OnOpened()
	{
		base.OnOpened();

		OpenArgs args = payloadObject as OpenArgs;
		mOnOK = args.onOK;
		mOnNG = args.onNG;
		
		itemPriceInfo = args.itemInfo;

		// The price is appended to whatever text the label already holds in the prefab.
		itemPurchase.text = itemPurchase.text + Native.GetProductPrice(itemPriceInfo.productId);

		// The product's numeric id is cast to PaymentId to look up both the name key and the
		// sprite name.
		PaymentId itemIdMode = (PaymentId)itemPriceInfo.id;
		itemName.text = Singleton<LocalizedTextManager>.GetInstance()[itemIdMode.ToNameId()];
		itemSprite.SetSprite(itemSprite.atlas,
					 			 itemSprite.atlas.GetIndexByName(itemIdMode.ToSpriteName()),
					 			 false);
		itemSprite.Commit();
	}

    public override void OnButtonPressed(EX2D_Button iButton)
    {
		ControllerEnabled = false;
		if (iButton.name == "btn_end")
		{
        	onClose = mOnNG;
			Close();
		}
		else if (iButton.name == "btn_Purchase")
		{
			onClose = mOnOK;
			Close();
		}
		else if (iButton.name == BackKeyName)
		{
			onClose = mOnNG;
			Close();
		}

    }

	private void OnDestroy()
	{
		mOnOK = null;
		mOnNG = null;
	}
}
