/*
 * Turns an error string into one of four messages and decides what closing does;
 * CreateErrorHandler wraps Open as an Action<string> for network callbacks. Text that does not
 * parse as a number shows the no-connection message. Code 1004 shows the update message, and its
 * OK opens the store while the dialog stays open. Codes 2001, 2003 and 3004 show the ban message,
 * and OK kills the menus and opens Menu_Ban on close. Any other number shows the code and returns
 * to the Title scene on close.
 */
using System;
using UnityEngine;

public class Dialog_NetworkError : DialogBase
{
    public static Action<string> CreateErrorHandler(Action onContinue = null) {
        // Each returned delegate opens a new dialog for every error string it receives.
        return delegate(string error) {
            Open(error, onContinue);
        };
    }

    public static void Open(string error, System.Action onContinue = null)
    {
        Singleton<DialogManager>.GetInstance ().Open<Dialog_NetworkError>(error, onContinue);
    }

	[SerializeField]
	private EX2D_LocalizedText m_LabelMessage;
	[SerializeField]
	private EX2D_Label m_LabelErrorCode;

	// アプリバージョン古い
	private bool mOldAppVersion;

	// BANユーザー
	private bool mBanUser;

    public override void OnOpened()
    {
        base.OnOpened();
        ControllerEnabled = false;
		mOldAppVersion = false;

		CheckErrorCode(SetPayloadObject());
		ConnectingAnimationInit();
    }

	private string SetPayloadObject()
	{
		string error = payloadObject as string;
		Debug.Log("[Dialog_NetworkError]\n\t" + error);
		return error;
	}

	private void CheckErrorCode(string error)
	{
		int errorCode = 0;
		// For example, "1004" parses to 1004 and selects the update path, while a non-numeric
		// string or null fails TryParse and shows the connection-failure message.
		if(int.TryParse(error, out errorCode))
		{
			if(errorCode == 1004)
			{
				// アプリが新しいバージョンになっています。終了してアプリを更新してください。
				OldAppVersionOpened();
            }
			else if(CheckBanUser(errorCode))
			{
				BanUserOpened();
			}
			else
			{
				CommonErrorOpened(errorCode);
			}
		}
		else
		{
			//通信が繋がりません。データ通信の変更を促すダイアログを出す
			ConnectingErrorOpened();
		}
	}

	/// <summary>
	/// OldAppVersionStopダイアログ設定
	/// </summary>
	private void OldAppVersionOpened()
	{
		// メッセージを書き換える
		this.m_LabelMessage.Id = Message.Common_msg.NETWORK_ERROR_UPDATE;
		// エラーコードは要らない
		m_LabelErrorCode.gameObject.SetActive(false);

		mOldAppVersion = true;
	}

	/// <summary>
	/// BANユーザーのエラーコードか
	/// </summary>
	/// <param name="errorCode">エラーコード</param>
	private bool CheckBanUser(int errorCode)
	{
		return errorCode == 2001 || errorCode == 2003 || errorCode == 3004;
	}

	/// <summary>
	/// BANユーザーダイアログ設定
	/// </summary>
	private void BanUserOpened()
	{
		// メッセージを書き換える
		this.m_LabelMessage.Id = Message.Common_msg.NETWORK_ERROR_BAN_USER;
		// エラーコードは要らない
		m_LabelErrorCode.gameObject.SetActive(false);

		mBanUser = true;
	}

	/// <summary>
	/// CommonErrorダイアログ設定
	/// </summary>
	/// <param name="errorCode">エラーコード</param>
	private void CommonErrorOpened(int errorCode)
	{
		// NOTE: エラー毎になんやらかんやら
		if (errorCode == 1002)
		{
            // Code 1002 also deletes every PlayerPrefs key before the generic fatal message is
            // shown.
            PlayerPrefs.DeleteAll();
		}

		this.m_LabelMessage.Id = Message.Common_msg.NETWORK_ERROR_FATAL;
		// The label shows the localized prefix followed by the number, so code 500 ends with
		// "500".
		this.m_LabelErrorCode.text = Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.NETWORK_ERRORCODE] + errorCode;

        // クローズボタンの時の動作
        onClose = delegate
        {
            // After a fatal code, closing by either OK or back kills all menus and reloads the
            // Title scene.
            Debug.Log("Close:Dialog_NetworkError");

			// メニューキル
			Singleton<MenuManager>.GetInstance().Kill();

            // タイトルに移動
            Singleton<SceneLoader>.GetInstance().CleanLoad("Title");
        };
	}

	/// <summary>
	/// 接続されませんダイアログ設定
	/// </summary>
	private void ConnectingErrorOpened()
	{
		// メッセージを書き換える
		this.m_LabelMessage.Id = Message.Common_msg.NETWORK_FAILURE;
		// エラーコードは要らない
		m_LabelErrorCode.gameObject.SetActive(false);
	}

	// 表示した時にコネクティングをタップできないように
	private void ConnectingAnimationInit()
	{
		if (!Singleton<ConnectingAnimation>.Instance.gameObject.activeSelf)
		{
			return;
		}
		// With the collider disabled, taps cannot reach the connecting overlay while this dialog
		// is up.
		Singleton<ConnectingAnimation>.Instance.GetComponentInChildren<BoxCollider>().enabled = false;
	}

    public override void OnButtonPressed( EX2D_Button iButton )
    {
		if (iButton.name == "btn_ok")
		{
			if (mOldAppVersion)
			{
				Singleton<gameSoundBase>.Instance.PlaySE( gameSoundBase.seID.BTN_OK, 9999, false );
				// The update path never closes the dialog: it re-enables input so OK can open the
				// store again.
				ControllerEnabled = true;
				// アプリ更新
				openAppStore();
			}
			else if (mBanUser)
			{
				// メニューキル
				Singleton<MenuManager>.GetInstance().Kill();

				// BANメニューへ
				onClose = delegate
				{
					// The menus are killed right away, and Menu_Ban is opened from onClose; its
					// callback re-enables this dialog's input.
					Singleton<MenuManager>.Instance.Open<Menu_Ban>(new System.Action(delegate {
						ControllerEnabled = true;
					}));
				};
				CloseAnimation(gameSoundBase.seID.BTN_OK);
			}
			else
			{
				// ダイアログ閉じるアニメーション
				CloseAnimation(gameSoundBase.seID.BTN_OK);
			}
		}
		else if (iButton.name == BackKeyName)
		{
			// ダイアログ閉じるアニメーション
            CloseAnimation(gameSoundBase.seID.CANCEL);
        }
    }

	/// <summary>
	/// アプリストア開く
	/// </summary>
	private static void openAppStore()
	{
		Application.OpenURL(SNSManager.GetMarketURL());
	}
}
