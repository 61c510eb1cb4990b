/*
 * Birth-month dialog driven by three states. AUTH shows the intro panel, BIRTH shows year and
 * month fields whose update button is enabled only when both values are valid, and AUTH_OK shows
 * the result after the server accepts the date. The callbacks arrive as OpenArgs in the payload.
 * onComplete becomes onClose only on reaching AUTH_OK, so closing from AUTH runs no callback.
 * Network errors are passed to the caller and leave the dialog on BIRTH.
 */
using System;
using UnityEngine;

/// <summary>
/// ダイアログ 生年月日入力
/// </summary>
public class Dialog_AuthAge : DialogBase
{
	private class OpenArgs
	{
		public Action onComplete;
		public Action<string> onNetworkError;
	}

	enum State
	{
		AUTH,
		BIRTH,
		AUTH_OK,
	}

	[SerializeField] private Transform m_UIAuth;
	[SerializeField] private Transform m_UIBirth;
	[SerializeField] private Transform m_UIAuthOK;

	[SerializeField] private EX2D_Button m_ButtonUpdateBirth;
	[SerializeField] private EX2D_Label m_LabelYear;
	[SerializeField] private EX2D_Label m_LabelMonth;

	private State mState;
	private int mBirthYear;
	private int mBirthMonth;
	private Action mOnComplete;
	private Action<string> mOnNetworkError;

	public static void Open(Action onComplete, Action<string> onNetworkError)
	{
		DialogManager.GetInstance().Open<Dialog_AuthAge>(new OpenArgs{onComplete = onComplete, onNetworkError = onNetworkError}, null);
	}
	
	public override void OnOpened()
	{
		base.OnOpened();
		
		var args = payloadObject as OpenArgs;
		mOnComplete = args.onComplete;
		mOnNetworkError = args.onNetworkError;

		// 年月のクリア
		m_LabelYear.text = string.Empty;
		m_LabelMonth.text = string.Empty;
		mBirthYear = 0;
		mBirthMonth = 0;
		
		// 生年月日の入力フォームを閉じる
		m_UIAuth.gameObject.SetActive(true);
		m_UIBirth.gameObject.SetActive(false);
		m_UIAuthOK.gameObject.SetActive(false);
		mState = State.AUTH;
		
		// base.OnOpened has already started the slide-in, and its completion turns input back on,
		// so this only blocks presses while the dialog moves.
		ControllerEnabled = false;
	}
	
	public override void OnButtonPressed(EX2D_Button iButton)
	{
		Debug.LogWarning(iButton.name);
		if (iButton.name == "btn_ok")
		{
			ControllerEnabled = false;
			Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.BTN_OK, 9999, false);
			PushButton(iButton.gameObject);
		}
		else switch (iButton.name)
		{
		case "0_form_year":
			var tf = iButton.gameObject.GetComponent<EX2D_TextField>();
			// The keyboard's close callback parses the typed text; the result flag is ignored.
			tf.Open( new Keyboard.OnCloseCompleteDelegate( (result, text) => parseYear(text) ) );
			break;
		case "1_form_month":
			var tf2 = iButton.gameObject.GetComponent<EX2D_TextField>();
			tf2.Open( new Keyboard.OnCloseCompleteDelegate( (result, text) => parseMonth(text) ) );
			break;
			
		case "btn_cancel":
			ControllerEnabled = false;
			Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.CANCEL, 9999, false);
			PushButton(iButton.gameObject);
			break;
		}
		// Back key: from BIRTH it returns to the intro panel and keeps the entered values; from
		// AUTH_OK it closes with the completion callback.
		if (iButton.name == DialogBase.BackKeyName)
		{
			switch (mState)
			{
			case State.AUTH:
				CloseAnimation(gameSoundBase.seID.CANCEL);
				break;
			case State.AUTH_OK:
				this.onClose = this.mOnComplete;
				CloseAnimation(gameSoundBase.seID.CANCEL);
				break;
			case State.BIRTH:
				Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.CANCEL, 9999, false);
				m_UIAuth.gameObject.SetActive(true);
				m_UIBirth.gameObject.SetActive(false);
				mState = State.AUTH;
				ControllerEnabled = true;
				break;
			}
		}
	}

	/// <summary>
	/// Hides the base PushButton with new, so calls made through this class land here. A cancel
	/// press only closes the dialog in AUTH; in the other states it takes the same path as ok.
	/// </summary>
	public new void PushButton(GameObject go)
	{
		// 生年月日以外
		if (go.name == "btn_cancel")
		{
			switch (mState)
			{
			case State.AUTH:	// 生年月日の入力フォームOPEN → (dialog close)
				CloseAnimation();
				return;
			}
		}

		switch (mState)
		{
		case State.AUTH:
			m_UIAuth.gameObject.SetActive(false);
			m_UIBirth.gameObject.SetActive(true);
			// The update button stays off until parseYear and parseMonth both see valid values.
			m_ButtonUpdateBirth.Disable();
			mState = State.BIRTH;
			ControllerEnabled = true;
			break;
		case State.BIRTH:
			updateBirth();
			break;
		case State.AUTH_OK:
			onClose = this.mOnComplete;
			CloseAnimation();
			break;
		}
	}

	#region Methods

	/// <summary>
	/// 誕生年月日の更新
	/// </summary>
	private void updateBirth()
	{
		ControllerEnabled = false;
		beginConnectingAnimation();
		// Input stays off until one of the two callbacks answers; both turn it back on and stop
		// the connecting animation.
		API_UserAgeUpdateBirthday.Connect(mBirthYear, mBirthMonth,
			(result) =>
			{
				ControllerEnabled = true;
				endConnectingAnimation();
				m_UIBirth.gameObject.SetActive(false);
				m_UIAuthOK.gameObject.SetActive(true);
				mState = State.AUTH_OK;
			},
			(error) =>
			{
				ControllerEnabled = true;
				endConnectingAnimation();
				if (mOnNetworkError != null)
				{
					mOnNetworkError(error);
				}
			},
			null);
	}
	
	/// <summary>
	/// 年
	/// </summary>
	/// <param name="text"></param>
	private void parseYear(string text)
	{
		int value = 0;
		if (int.TryParse(text, out value) && isValidYear(value))
		{
			mBirthYear = value;
			m_LabelYear.text = mBirthYear.ToString();
		}
		else
		{
			// Bad input keeps the last valid year: with 1990 stored, typing "abc" or "1850" shows
			// 1990 again. With nothing stored yet (0), the label is cleared.
			m_LabelYear.text = (isValidYear(mBirthYear) ? mBirthYear.ToString() : string.Empty);
		}
		if (isValidYear(mBirthYear) && isValidMonth(mBirthMonth))
		{
			m_ButtonUpdateBirth.Enable();
		}
		else
		{
			m_ButtonUpdateBirth.Disable();
		}
	}
	
	/// <summary>
	/// 月
	/// </summary>
	/// <param name="text"></param>
	private void parseMonth(string text)
	{
		int value = 0;
		if (int.TryParse(text, out value) && isValidMonth(value))
		{
			mBirthMonth = value;
			m_LabelMonth.text = mBirthMonth.ToString();
		}
		else
		{
			// Same rule as the year: typing 13 keeps the last valid month.
			m_LabelMonth.text = (isValidMonth(mBirthMonth) ? mBirthMonth.ToString() : string.Empty);
		}
		if (isValidYear(mBirthYear) && isValidMonth(mBirthMonth))
		{
			m_ButtonUpdateBirth.Enable();
		}
		else
		{
			m_ButtonUpdateBirth.Disable();
		}
	}

	/// <summary>
	/// 年：1900以降
	/// </summary>
	/// <param name="year"></param>
	/// <returns></returns>
	private static bool isValidYear(int year)
	{
		// There is no upper bound, so 3000 passes.
		return 1900 <= year;
	}

	/// <summary>
	/// 月：1〜12
	/// </summary>
	/// <param name="month">Month.</param>
	private static bool isValidMonth(int month)
	{
		return 1 <= month && month <= 12;
	}
	#endregion
	
	private void OnDestroy()
	{
		mOnComplete = null;
		mOnNetworkError = null;
	}
}
