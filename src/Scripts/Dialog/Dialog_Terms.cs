/*
 * Presents a terms dialog whose confirm button stays disabled until a checkbox is ticked, while a
 * faint pulsing highlight marks the unticked box. Open packs the caller's callback into an
 * OpenArgs payload that OnOpened unpacks, so the dialog must be opened through Open. Each closing
 * button sets the base onClose action before starting the close animation: confirm reports the
 * agree state, back reports false, and the terms link and account-login button close without
 * invoking the callback.
 */
using System.Collections;
using UnityEngine;

public class Dialog_Terms : DialogBase
{	
	private System.Action<bool, bool> mOnClose;
	private bool mAgree;

    private class OpenArgs
    {
		public System.Action<bool, bool> onClose;
    }

	/// <summary>
	/// TOS画面でIDを登録ボタンが押されたか
	/// </summary>
	public static bool advanceRegistFlag = false;

	public static void Open(System.Action<bool, bool> onClose)
    {
		Singleton<DialogManager>.Instance.Open<Dialog_Terms>(
            new OpenArgs
            {
				onClose = onClose,
            }, null);
	}
	
	public AdvanceRegist AdvanceRegistPrefab;
    public override void OnOpened()
    {
        base.OnOpened();

        OpenArgs args = payloadObject as OpenArgs;
		mOnClose = args.onClose;
		// Every open starts with the box unticked and, below, the confirm button disabled.
		mAgree = false;

		// 承認ボタンOFF
		if(refCheckButton != null)
		{
			refCheckButton.Disable();
		}
		if(refCheckBoxAddtive != null)
		{
			base.StartCoroutine(CheckBoxAddtiveStart());
		}
	}

	public EX2D_Button refCheckButton;
	public exSprite refCheckBoxAddtive;
	private IEnumerator CheckBoxAddtiveStart()
	{
		float maxAlpha = 0.15f;
		Color nowC = Color.white;
		nowC.a = 0.0f;
		refCheckBoxAddtive.color = nowC;

		// Only alpha matters because the colour is white: the rise rate is 0.15 × 4 = 0.6 per
		// second, reaching the 0.15 cap in 0.25 s.
		Color deltaC = (new Color(nowC.r, nowC.b, nowC.g, maxAlpha) - nowC) * 4.0f;

		// Holds the pulse back until the dialog accepts input.
		while( !ControllerEnabled )
		{
			yield return null;
		}

		while(!mAgree)
		{
			yield return null;
			nowC.a += deltaC.a * Time.deltaTime;

			if(nowC.a < 0.0f)
			{
				nowC.a  = 0.0f;
				deltaC  = (new Color(1.0f, 1.0f, 1.0f, maxAlpha) - nowC ) * 4.0f;
			}
			else if ( nowC.a > maxAlpha )
			{
				nowC.a = maxAlpha;
				// After the cap, alpha falls at 0.15 × 0.9 = 0.135 per second, about 1.1 s back to
				// zero, so each pulse is a quick brighten and a slow fade.
				deltaC = (new Color(1.0f, 1.0f, 1.0f, 0.0f) - nowC) * 0.9f;
			}

			refCheckBoxAddtive.color = nowC;
		}

		// Leaves the highlight invisible once the user has agreed.
		nowC.a = 0.0f;
		refCheckBoxAddtive.color = nowC;
	}

    public override void OnButtonPressed(EX2D_Button iButton)
    {
        // 承認ボタンが押された場合
        if (iButton.name == "btn_ok")
		{
			if(refCheckBoxAddtive != null)
			{
				refCheckBoxAddtive.color = new Color(1.0f, 1.0f, 1.0f, 0);
			}

            onClose = delegate
            {
				if (mOnClose != null)
				{
					// The second argument is false on both paths that invoke the callback.
					mOnClose(mAgree, false);
				}
			};

			CloseAnimation( gameSoundBase.seID.BTN_OK );
        }
        // 利用規約ボタンが押された場合
        else if (iButton.name == "label_terms")
		{
			// 利用規約メニューへ
			onClose = delegate {
				Singleton<MenuManager>.Instance.Open<Menu_Terms>(null);
			};

            CloseAnimation( gameSoundBase.seID.BTN_OK );
        }
		else if(iButton.name == "TermsCheckBox")
		{
			// Each press flips agreement; the CheckMark child sprite, the confirm button and the
			// pulse all follow the new value.
			mAgree = !mAgree;
			exSprite[] sprArray = iButton.GetComponentsInChildren<exSprite>();

			Singleton<gameSoundBase>.Instance.PlaySE( gameSoundBase.seID.CANCEL, 9999, false );

			foreach(exSprite checkBox in sprArray)
			{
				if(checkBox.gameObject.name == "CheckMark")
				{
					if( mAgree == true )
					{
						refCheckButton.Enable(); 
						base.StopCoroutine("CheckBoxAddtiveStart");
						if(refCheckBoxAddtive != null)
						{
							refCheckBoxAddtive.color = new Color(1.0f, 1.0f, 1.0f, 0);
						}

						Animation anim = checkBox.GetComponent<Animation>();
						anim.Play();
					}
					else	
					{	
						if(refCheckBoxAddtive != null)
						{
							base.StartCoroutine(CheckBoxAddtiveStart());
						}
						refCheckButton.Disable();
						checkBox.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
					}

					checkBox.enabled = mAgree;
					checkBox.Commit();
				}
			}
		}
		else if ( iButton.name == BackKeyName )
        {
			if(refCheckBoxAddtive != null)
			{
				refCheckBoxAddtive.color = new Color(1.0f, 1.0f, 1.0f, 0);
			}
			onClose = delegate
			{
				if (mOnClose != null)
				{
					mOnClose(false, false);
				}
			};
			CloseAnimation(gameSoundBase.seID.CANCEL);
        }
		else if ( iButton.name == "btn_account_login" )
        {
			if(refCheckBoxAddtive != null)
			{
				refCheckBoxAddtive.color = new Color(1.0f, 1.0f, 1.0f, 0);
			}

			onClose = delegate{
				advanceRegistFlag = true;
				AdvanceRegist advanceRegist = ((AdvanceRegist)(Object.Instantiate(AdvanceRegistPrefab)));
				advanceRegist.Default = RegistPanelNames.Login;
				advanceRegist.transform.position = Vector3.back * 132f;
			};

			CloseAnimation( gameSoundBase.seID.BTN_OK );
        }
    }

	private void OnDestroy()
	{
		mOnClose = null;
	}
}
