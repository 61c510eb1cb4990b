/*
 * An energy screen whose header and labels switch between full and not-full, with a countdown
 * refreshed every second while energy is not full. Opening disables input and the buy button, then
 * refreshes the user from the server. On success it subscribes to energy changes and, if energy is
 * empty, loads the product price and enables buy. Invite and request run Facebook connect first
 * when needed, then replace onClose so the next menu opens after this one fades and closes,
 * receiving the original onClose.
 */
using System;
using System.Collections;
using UnityEngine;

public class Menu_RequestEnergy : MenuBase
{
	private string mProductId;

	[SerializeField]
	private EX2D_LocalizedText m_LabelHeader;

	[SerializeField]
	private EX2D_LocalizedText m_LabelNoEnergy;

	[SerializeField]
	private EX2D_LocalizedText m_LabelFullEnergy;

	[SerializeField]
	private EX2D_Button m_ButtonBuy;

	[SerializeField]
	private EX2D_Label m_LabelTime;

	public override void OnOpened()
	{
		base.OnOpened();
		ControllerEnabled = false;
		m_ButtonBuy.Disable();
		ChangeEnergyDisp();
		UserRefreshConnect();
	}

	private void UserRefreshConnect()
	{
		Singleton<ConnectingAnimation>.GetInstance().StartAnimation();
		API_UserRefresh.Connect(onUserRefreshSuccess, Dialog_NetworkError.CreateErrorHandler(delegate
		{
			Singleton<ConnectingAnimation>.GetInstance().EndAnimation();
			StartFadeOut(delegate
			{
				Close(false);
			});
		}));
	}

	public override void OnClosed()
	{
		base.OnClosed();
		EnergyManager instance = Singleton<EnergyManager>.GetInstance();
		if (instance)
		{
			// Removes the handler added in onUserRefreshSuccess and stops the countdown; the bool
			// check on the instance is false if the manager object was destroyed.
			instance.OnEnergyValueChanged -= onEnergyValueChanged;
		}
		StopAllCoroutines();
	}

	private void onUserRefreshSuccess(UserModel result)
	{
		ChangeEnergyDisp();
		// The price is fetched only when energy is empty; otherwise mProductId stays unset and the
		// buy button stays disabled.
		if (Singleton<EnergyManager>.GetInstance().IsEmpty)
		{
			API_PaymentsProductInfo.Connect(new PaymentId[1] { PaymentId.LIFE }, delegate(PaymentsProductListModel products)
			{
				PaymentsProductModel paymentsProductModel = products[PaymentId.LIFE];
				// The button label puts the recover text on the first line and the product price
				// on the second.
				m_ButtonBuy.gameObject.GetComponentInChildren<EX2D_Label>().text = string.Format("{0}\n{1}", Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ITEM_LIFE_FULL_RECOVER], Native.GetProductPrice(paymentsProductModel.productId));
				m_ButtonBuy.Enable();
				mProductId = paymentsProductModel.productId;
			}, Dialog_NetworkError.CreateErrorHandler());
		}
		Singleton<EnergyManager>.GetInstance().OnEnergyValueChanged += onEnergyValueChanged;
		ControllerEnabled = true;
		Singleton<ConnectingAnimation>.GetInstance().EndAnimation();
	}

	private void onEnergyValueChanged(int energy)
	{
		ChangeEnergyDisp();
		// Once energy is no longer empty, the buy button is disabled; this handler never
		// re-enables it.
		if (!Singleton<EnergyManager>.GetInstance().IsEmpty)
		{
			m_ButtonBuy.Disable();
		}
	}

	private void ChangeEnergyDisp()
	{
		if (Singleton<EnergyManager>.GetInstance().IsFull)
		{
			onEnergyFull();
		}
		else
		{
			onEnergyNotFull();
		}
	}

	private void onEnergyFull()
	{
		m_LabelHeader.Id = Message.Common_msg.WORLD_MAX_LIFE;
		m_LabelNoEnergy.gameObject.SetActive(false);
		m_LabelTime.gameObject.SetActive(false);
		m_LabelFullEnergy.gameObject.SetActive(true);
		StopAllCoroutines();
	}

	private void onEnergyNotFull()
	{
		m_LabelHeader.Id = Message.Common_msg.WORLD_NO_MORE_LIFE;
		m_LabelNoEnergy.gameObject.SetActive(true);
		m_LabelTime.gameObject.SetActive(true);
		m_LabelFullEnergy.gameObject.SetActive(false);
		// Existing coroutines are stopped before the countdown starts, so only one countdown runs.
		StopAllCoroutines();
		StartCoroutine(updateRestTime(1f));
	}

	/// <summary>
	/// Each tick shows RecoverRest, waits for the interval, then starts and waits on a nested copy
	/// of itself, so it repeats until StopAllCoroutines is called.
	/// </summary>
	private IEnumerator updateRestTime(float interval)
	{
		setRestTime(Singleton<EnergyManager>.GetInstance().RecoverRest);
		yield return new WaitForSeconds(interval);
		yield return StartCoroutine(updateRestTime(interval));
	}

	public override void OnButtonPressed(EX2D_Button iButton)
	{
		switch (iButton.name)
		{
		case BackKeyName:
		case "btn_close":
			Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.CANCEL, 9999);
			Close();
			break;
		case "Btn_Buy":
			PurchaseHelper.AuthAndPurchase(mProductId, delegate
			{
				// After a purchase, the user is refreshed and the menu then fades out and closes.
				refresh();
			}, null, Dialog_NetworkError.CreateErrorHandler());
			break;
		case "Btn_Invite":
			Native.TrackPageView("/Invite");
			if (API_UserConnectFacebook.IsConnected)
			{
				openInvite();
				break;
			}
			ControllerEnabled = false;
			Dialog_FacebookStart.Open(delegate
			{
				FacebookConnectHelper.ConnectFacebook(delegate
				{
					openInvite();
				});
			});
			break;
		case "Btn_Request":
			if (API_UserConnectFacebook.IsConnected)
			{
				openRequestList();
				break;
			}
			ControllerEnabled = false;
			Dialog_FacebookStart.Open(delegate
			{
				FacebookConnectHelper.ConnectFacebook(delegate
				{
					openRequestList();
				});
			});
			break;
		}
	}

	private void refresh()
	{
		API_UserRefresh.Connect(delegate
		{
			StartFadeOut(delegate
			{
				Close(false);
			});
		}, Dialog_NetworkError.CreateErrorHandler());
	}

	private void openInvite()
	{
		// The current onClose is captured before it is replaced, so Menu_Invite receives it and
		// the chain continues after that menu.
		Action onClose = base.onClose;
		base.onClose = delegate
		{
			Singleton<MenuManager>.GetInstance().Open<Menu_Invite>(onClose);
		};
		StartFadeOut(delegate
		{
			Close(false);
		});
	}

	private void openRequestList()
	{
		Action onClose = base.onClose;
		Singleton<ConnectingAnimation>.Instance.StartAnimation();
		base.onClose = delegate
		{
			Singleton<MenuManager>.GetInstance().Open<Menu_RequestEnergyList>(onClose);
		};
		StartFadeOut(delegate
		{
			Close(false);
		});
	}

	private void setRestTime(float sec)
	{
		// The value is floored, then shown as minutes and seconds: 125.7 becomes 125 and shows
		// "02:05". At 3600 or more the minutes go past 59, so 3600 shows "60:00".
		int totalSeconds = Mathf.FloorToInt(sec);
		int minutes = totalSeconds / 60;
		int seconds = totalSeconds % 60;
		m_LabelTime.text = string.Format("{0:D2}:{1:D2}", minutes, seconds);
	}
}
