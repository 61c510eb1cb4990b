/*
 * Age-limit notice for a purchase. The limit type from the payload selects which of three panels
 * is shown. Each button picks which of the stored onOK or onNG callbacks becomes onClose before
 * the close animation starts, so the chosen callback runs from OnClosed once the dialog has slid
 * out. Open passes null as onClose, leaving the choice to the buttons.
 */
using System;
using UnityEngine;

/// <summary>
/// ダイアログ 確認項目のチェック
/// </summary>
public class Dialog_AuthPurchase : DialogBase
{
	private class OpenArgs
	{
		public UserAgeCheckModel.AgeLimitType limitType;
		public Action onOK;
		public Action onNG;
	}
	
	[SerializeField] private Transform m_UIStopper;
	[SerializeField] private Transform m_UILimit;
	[SerializeField] private Transform m_UIAge;
	
	private Action mOnOK;
	private Action mOnNG;

	public static void Open( UserAgeCheckModel.AgeLimitType limitType, Action onOK, Action onNG )
	{
		DialogManager.GetInstance().Open<Dialog_AuthPurchase>(new OpenArgs{limitType = limitType, onOK = onOK, onNG = onNG}, null);
	}
	
	public override void OnOpened()
	{
		base.OnOpened();
		
		var args = payloadObject as OpenArgs;
		mOnOK = args.onOK;
		mOnNG = args.onNG;

		// All three panels start hidden, so a limit type outside these cases shows none of them.
		m_UIStopper.gameObject.SetActive(false);
		m_UILimit.gameObject.SetActive(false);
		m_UIAge.gameObject.SetActive(false);

		switch (args.limitType)
		{
		case UserAgeCheckModel.AgeLimitType.UNDER_THIRTEEN:
			m_UIAge.gameObject.SetActive(true);
			break;
		case UserAgeCheckModel.AgeLimitType.UNDER_TWENTY:
			m_UILimit.gameObject.SetActive(true);
			break;
		case UserAgeCheckModel.AgeLimitType.STOPPER:
			m_UIStopper.gameObject.SetActive(true);
			break;
		}
	}
	
	public override void OnButtonPressed (EX2D_Button iButton)
	{
		switch (iButton.name)
		{
		// ok
		case "btn_ok":
			onClose = this.mOnNG;
			CloseAnimation(gameSoundBase.seID.BTN_OK);
			break;
		// no
		case "btn_no":
			onClose = this.mOnOK;
			CloseAnimation(gameSoundBase.seID.BTN_OK);
			break;

		// The back key takes the onNG path with the cancel sound.
		case DialogBase.BackKeyName:
			onClose = this.mOnNG;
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
