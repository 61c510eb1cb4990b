/*
 * Asks the user for a password, checks it with the server and reports the outcome through one of
 * three callbacks given to Open. Open packs the callbacks into an OpenArgs payload, which OnOpened
 * copies into fields; each open starts on the input panel with the submit button disabled. Tapping
 * the password field opens a keyboard, and its result enables submit only for non-empty text;
 * OnButtonPressed hands OK and cancel on to PushButton. A mismatch switches to the incorrect
 * panel, where OK then closes as a failure, and a match closes as complete.
 */
using UnityEngine;

public class Dialog_AuthSafety : DialogBase
{
	[SerializeField]
	private Transform m_UIInput;

	[SerializeField]
	private Transform m_UIIncorrect;

	[SerializeField]
	private EX2D_Button m_ButtonPasswordSubmit;

	private System.Action mOnComplete;
	private System.Action mOnFail;
	private System.Action<string> mOnNetworkError;

	private string mInputPassword = string.Empty;

	public static void Open(System.Action onComplete, System.Action onFail, System.Action<string> onNetworkError)
	{
		Singleton<DialogManager>.GetInstance ().Open<Dialog_AuthSafety>(
			new OpenArgs {
				onComplete = onComplete,
				onFail = onFail,
				onNetworkError = onNetworkError,
			}, null);
	}

	private class OpenArgs {
		public System.Action onComplete;
		public System.Action onFail;
		public System.Action<string> onNetworkError;
	}

	public override void OnOpened()
	{
		base.OnOpened();

		OpenArgs args = payloadObject as OpenArgs;
		// The callbacks are kept in fields because the onClose delegates set later read them from
		// there.
		mOnComplete = args.onComplete;
		mOnFail = args.onFail;
		mOnNetworkError = args.onNetworkError;

		m_UIInput.gameObject.SetActive (true);
		m_UIIncorrect.gameObject.SetActive (false);

		mInputPassword = string.Empty;
		// Submit stays disabled until the keyboard returns non-empty text.
		m_ButtonPasswordSubmit.Disable();
		ControllerEnabled = false;
	}

	public override void OnButtonPressed(EX2D_Button iButton)
	{
		switch (iButton.name)
		{
		case "2_Password" :
			// Input stays blocked while the keyboard is up, and the keyboard callback re-enables
			// it whatever the result.
			ControllerEnabled = false;
			EX2D_TextField textField = iButton.gameObject.GetComponent<EX2D_TextField>();
			textField.Open(delegate(Keyboard.RESULT result, string text) {
				mInputPassword = text;
				if (string.IsNullOrEmpty (mInputPassword))
				{
					m_ButtonPasswordSubmit.Disable();
				}
				// 入力後に値が入っていたらボタンを押せるように
				else
				{
					m_ButtonPasswordSubmit.Enable();
				}
				ControllerEnabled = true;
			});
			break;
		case "btn_ok" :
			Singleton<gameSoundBase>.Instance.PlaySE( gameSoundBase.seID.BTN_OK, 9999, false );
			ControllerEnabled = false;
			PushButton(iButton.gameObject);
		break;
		case "btn_cancel" :
			Singleton<gameSoundBase>.Instance.PlaySE( gameSoundBase.seID.CANCEL, 9999, false );
			ControllerEnabled = false;
			PushButton(iButton.gameObject);
		break;
		case BackKeyName :
			closeCancel();
		break;
		}
	}
	
	/// <summary>
	/// The OK branch depends on which panel is active: on the input panel it submits, and on the
	/// incorrect panel it ends the dialog through the fail path.
	/// </summary>
	public void PushButton( GameObject go )
        {
        		switch (go.name)
        		{
        		case "btn_ok" :
        			if (m_UIInput.gameObject.activeSelf)
        			{
        				sendPassword();
        			}
        			else if (m_UIIncorrect.gameObject.activeSelf)
        			{
        				closeCancel();
        			}
        		break;
        		case "btn_cancel" :
        			closeCancel();
        		break;
        		default :
        			Debug.Log(go.name);
        		break;
        		}
        }

	private void sendPassword()
	{
		ControllerEnabled = false;
		beginConnectingAnimation();
		API_UserSettingCheckPassword.Connect(
			mInputPassword,
			delegate(UserSettingCheckPasswordModel result) {
				ControllerEnabled = true;
				endConnectingAnimation();
				if (!result.isMatch) {
					// NOTE:パスワード不一致
					m_UIInput.gameObject.SetActive (false);
					m_UIIncorrect.gameObject.SetActive (true);
					ControllerEnabled = true;
				} else {
					// NOTE:パスワード一致
					closeComplete();
				}
			},
			delegate(string error) {
				ControllerEnabled = true;
				endConnectingAnimation();
				// A network error leaves the dialog open and hands the message to the caller; with
				// a null handler, nothing further happens.
				if(mOnNetworkError != null){
					mOnNetworkError(error);
				}
			});
	}

	private void closeCancel()
	{
		// onClose is set before CloseAnimation, so the close sequence picks up the fail callback.
		onClose = delegate {
			if (mOnFail != null)
			{
				mOnFail();
			}
		};
		CloseAnimation();
	}

	private void closeComplete()
	{
		onClose = delegate {
			if (mOnComplete != null)
			{
				mOnComplete();
			}
		};
		CloseAnimation();
	}
	
	private void OnDestroy()
	{
		// Clearing the callbacks drops this dialog's references to the caller's delegates once it
		// is destroyed.
		mOnComplete = null;
		mOnFail = null;
		mOnNetworkError = null;
	}
}
