/*
 * Offers three ways to unlock a world: by stars, by three Facebook friend approvals, or by
 * purchase. A world id at or past the last id in the cached world list gets a wait-for-update
 * dialog instead. Otherwise the world's unlock info and the unlock product's price are loaded in
 * parallel. Star, friend and purchase unlocks go through postToWall and end in closeWithUnlock,
 * which reports true to the caller. Back, close and load failures report false, and so does the
 * friend request list when it closes.
 */
using System;
using System.Linq;
using UnityEngine;

public class Menu_RequestUnlock : MenuBase
{
	private class OpenArgs
	{
		public int worldId;

		public Action<bool> onClose;
	}

	[SerializeField]
	private EX2D_Button m_ButtonBuy;

	[SerializeField]
	private EX2D_Button m_ButtonRequest;

	[SerializeField]
	private EX2D_Button m_ButtonUnlock;

	[SerializeField]
	private EX2D_FacebookPhoto[] m_FacebookIcons;

	[SerializeField]
	private EX2D_Label m_LabelFriends;

	[SerializeField]
	private EX2D_Label m_LabelStars;

	[SerializeField]
	private EX2D_Label m_LabelStarRequired;

	[SerializeField]
	private exSpriteBorder m_BGSprite;

	private string[] mUnlockApprover = new string[0];

	private string mProductId;

	private int mWorldId;

	private Action<bool> mOnClose;

	/// <summary>
	/// The arguments travel as the menu payload and are read back in OnOpened.
	/// </summary>
	public static void Open(int worldId, Action<bool> onClose)
	{
		Singleton<MenuManager>.GetInstance().Open<Menu_RequestUnlock>(new OpenArgs
		{
			worldId = worldId,
			onClose = onClose
		}, null);
	}

	public override void OnOpened()
	{
		base.OnOpened();
		OpenArgs openArgs = payloadObject as OpenArgs;
		mWorldId = openArgs.worldId;
		mOnClose = openArgs.onClose;
		Debug.Log("request unlock world: " + mWorldId);
		ControllerEnabled = false;
		WorldListModel worldList = ModelCacheHelper.GetWorldList();
		// Blur is started only for worlds that can be unlocked; the last-world branch hides the
		// panels instead.
		if (Singleton<CameraImageEffect>.Instance != null && mWorldId < worldList.Last.id)
		{
			Singleton<CameraImageEffect>.Instance.StartBlur();
		}
		if (mWorldId >= worldList.Last.id)
		{
			Singleton<CommonFade>.Instance.FadeOut(FadeEnd);
			transform.Find("Center").gameObject.SetActive(false);
			transform.Find("Left").gameObject.SetActive(false);
			transform.Find("Right").gameObject.SetActive(false);
			m_BGSprite.gameObject.SetActive(false);
			Singleton<DialogManager>.GetInstance().Open<Dialog_WaitForUpdate>(mWorldId, delegate
			{
				closeWithoutUnlock();
			});
		}
		else
		{
			Singleton<ConnectingAnimation>.Instance.StartAnimation();
			API_WorldUnlockInfo.Connect(mWorldId, onConnectionSuccess, Dialog_NetworkError.CreateErrorHandler(closeWithoutUnlock));
			// Buy stays disabled until the price arrives, because mProductId is unset before then.
			m_ButtonBuy.Disable();
			API_PaymentsProductInfo.Connect(new PaymentId[1]
			{
				PaymentId.UNLOCK
			}, delegate(PaymentsProductListModel result)
			{
				PaymentsProductModel paymentsProductModel2 = result[PaymentId.UNLOCK];
				m_ButtonBuy.gameObject.GetComponentInChildren<EX2D_Label>().text = Native.GetProductPrice(paymentsProductModel2.productId);
				m_ButtonBuy.Enable();
				mProductId = paymentsProductModel2.productId;
			}, Dialog_NetworkError.CreateErrorHandler(closeWithoutUnlock));
		}
		TrackHelper.TrackMilestone(Milestone.UnlockOpen);
	}

	/// <summary>
	/// The onClose delegate forwards true to the caller's callback; closeWithoutUnlock below does
	/// the same with false.
	/// </summary>
	private void closeWithUnlock()
	{
		onClose = delegate
		{
			if (mOnClose != null)
			{
				mOnClose(true);
			}
		};
		Close();
	}

	private void closeWithoutUnlock()
	{
		onClose = delegate
		{
			if (mOnClose != null)
			{
				mOnClose(false);
			}
		};
		Close();
	}

	private void onConnectionSuccess(WorldUnlockInfoModel result)
	{
		// m_FacebookIcons needs at least as many slots as there are approving accounts. Three
		// approvals swap the request button for the unlock button. The label shows how many
		// approvals are still missing: one approver gives 2.
		mUnlockApprover = result.unlockFacebookAccounts.ToArray();
		for (int i = 0; i < result.unlockFacebookAccounts.Count; i++)
		{
			m_FacebookIcons[i].Refresh(result.unlockFacebookAccounts[i]);
		}
		InitStarUI(result);
		if (result.unlockFacebookAccounts.Count >= 3)
		{
			m_ButtonRequest.gameObject.SetActive(false);
			m_ButtonUnlock.gameObject.SetActive(true);
		}
		else
		{
			m_ButtonRequest.gameObject.SetActive(true);
			m_ButtonUnlock.gameObject.SetActive(false);
		}
		m_LabelFriends.text = string.Format(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.FACEBOOK_REQ_MSG_LOCK], 3 - result.unlockFacebookAccounts.Count);
		// Controls disabled in OnOpened come back here, once the unlock info is shown.
		ControllerEnabled = true;
		Singleton<ConnectingAnimation>.Instance.EndAnimation();
		GetComponentInChildren<UI_TitleBar_Instantiate>().StartAnimation();
		Singleton<CommonFade>.Instance.FadeOut(FadeEnd);
	}

	private void InitStarUI(WorldUnlockInfoModel result)
	{
		// Example: 12 of 30 stars gives "12/30" and 18 needed, so "(s)" becomes "s". With 1
		// needed, "(s)" is dropped. With none needed the unlock message is shown and the star
		// button stays enabled.
		m_LabelStars.text = result.myStar.ToString() + "/" + result.maxStar;
		int starsNeeded = result.maxStar - result.myStar;
		string text = Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.WORLD_STAR_REQ];
		text = ((starsNeeded <= 1) ? text.Replace("(s)", string.Empty) : text.Replace("(s)", "s"));
		m_LabelStarRequired.text = ((starsNeeded > 0) ? string.Format(text, starsNeeded) : Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.WORLD_STAR_UNLOCK]);
		if (result.myStar < result.maxStar)
		{
			EX2D_Button[] buttons = gameObject.GetComponentsInChildren<EX2D_Button>();
			EX2D_Button starButton = buttons.FirstOrDefault((EX2D_Button n) => n.name == "btn_star");
			starButton.Disable();
		}
	}

	private void FadeEnd()
	{
	}

	public override void OnButtonPressed(EX2D_Button iButton)
	{
		switch (iButton.name)
		{
		case BackKeyName:
		case "btn_close":
			Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.CANCEL, 9999);
			closeWithoutUnlock();
			break;
		default:
			Debug.Log(iButton.name);
			break;
		// Success refreshes the user before posting and closing; cancel only re-enables controls.
		case "btn_buy":
			Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.OK, 9999);
			ControllerEnabled = false;
			PurchaseHelper.AuthAndPurchase(mProductId, delegate
			{
				refresh();
			}, delegate
			{
				Debug.Log("cancel");
				ControllerEnabled = true;
			}, Dialog_NetworkError.CreateErrorHandler());
			break;
		case "btn_friend":
			Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.OK, 9999);
			ControllerEnabled = false;
			// Without a Facebook connection the player is first asked to connect, and the list
			// opens after connecting.
			if (API_UserConnectFacebook.IsConnected)
			{
				openRequestList();
			}
			else
			{
				Dialog_FacebookStart.Open(delegate
				{
					FacebookConnectHelper.ConnectFacebook(delegate
					{
						openRequestList();
					});
				});
			}
			break;
		case "btn_friend_unlock":
			Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.OK, 9999);
			ControllerEnabled = false;
			API_WorldUnlockFacebook.Connect(mWorldId, delegate
			{
				postToWall(closeWithUnlock);
			}, Dialog_NetworkError.CreateErrorHandler());
			break;
		case "btn_star":
			Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.OK, 9999);
			ControllerEnabled = false;
			API_WorldUnlockStar.Connect(mWorldId, delegate
			{
				postToWall(closeWithUnlock);
			}, Dialog_NetworkError.CreateErrorHandler());
			break;
		}
	}

	private void refresh()
	{
		API_UserRefresh.Connect(delegate
		{
			postToWall(closeWithUnlock);
		}, Dialog_NetworkError.CreateErrorHandler());
	}

	private void openRequestList()
	{
		// A local copy, so the list's close callback still reaches the caller after OnDestroy
		// clears mOnClose. This menu's own onClose opens the list, so the list comes up after the
		// fade-out and close.
		Action<bool> onCloseTmp = mOnClose;
		onClose = delegate
		{
			Menu_RequestUnlockList.Open(mWorldId, mUnlockApprover, delegate
			{
				if (onCloseTmp != null)
				{
					onCloseTmp(false);
				}
			});
		};
		Singleton<ConnectingAnimation>.Instance.StartAnimation();
		StartFadeOut(delegate
		{
			Close(false);
		});
	}

	/// <summary>
	/// Runs callback at once when Facebook isn't connected. Otherwise it asks whether to post the
	/// world clear, posts only if confirmed, and in both cases re-enables controls before running
	/// callback.
	/// </summary>
	private void postToWall(Action callback)
	{
		if (!API_UserConnectFacebook.IsConnected)
		{
			if (callback != null)
			{
				callback();
			}
		}
		else
		{
			ControllerEnabled = false;
			FacebookPostToWallHelper.ConfirmPostWorldClear(mWorldId, delegate(bool isOK)
			{
				if (isOK)
				{
					FacebookPostToWallHelper.PostWorldClear(mWorldId, delegate
					{
						ControllerEnabled = true;
						if (callback != null)
						{
							callback();
						}
					});
				}
				else
				{
					ControllerEnabled = true;
					if (callback != null)
					{
						callback();
					}
				}
			});
		}
	}

	/// <summary>
	/// Clears the caller's callback when the menu object is destroyed; openRequestList copies it
	/// beforehand.
	/// </summary>
	private void OnDestroy()
	{
		mOnClose = null;
	}
}
