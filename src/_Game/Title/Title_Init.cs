/*
 * Runs the title screen. On opening it stops the connecting animation, hides tips, restarts the
 * title BGM, spawns the title environment prefab if none exists and sends the launch-tracking
 * call. When there is a cookie, the main button logs in or refreshes the user. Without one, it
 * shows the terms dialog and creates a user if the player agrees. Any success closes this
 * controller and opens Title_Main. Input stays disabled while a request or the terms dialog is
 * pending.
 */
using UnityEngine;

public class Title_Init : EX2D_GUIController
{
	const float movieStart = 30.0f;
	/// <summary>
	/// Reset to zero on opening and on every button press.
	/// </summary>
	private float movieStartTimer = 0.0f;


	public override void OnOpened()
	{
		Singleton<ConnectingAnimation>.Instance.EndAnimation();
		if (Singleton<Tips>.Instance.gameObject.activeSelf) {
			Singleton<Tips>.Instance.gameObject.SetActive(false);
		}

		base.OnOpened();

		Singleton<gameSoundBase>.Instance.StopBGM();
		Singleton<gameSoundBase>.GetInstance().PlayBGM(gameSoundBase.bgmID.TITLE);

		// The prefab is only instantiated when no TitleEnvironment instance exists, and it is
		// placed beside this controller at the parent's origin.
		if ((Singleton<TitleEnvironment>.Instance) == null)
		{
			GameObject go = GameObject.Instantiate(Resources.Load("Prefabs/Title/TitleEnvironment")) as GameObject;
			go.transform.parent = transform.parent;
			go.transform.localPosition = Vector3.zero;
		}

		movieStartTimer = 0.0f;

		// 購入トラッキング
		API_UserLaunchApp.Connect();
	}

	public override void OnButtonPressed(EX2D_Button iButton)
	{
		movieStartTimer = 0.0f;

		if (iButton.name == "Btn")
		{
			Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.BTN_OK, 9999, false);

			if (CookieManager.HasCookie())
			{
				Singleton<ConnectingAnimation>.Instance.StartAnimation();
				// Blocks further presses so a second request cannot start while this one is
				// pending.
				this.ControllerEnabled = false;

				loginOrRefresh(
					// normal
					(UserModel model) =>
					{
						Singleton<ConnectingAnimation>.Instance.EndAnimation();
						gotoTitleMain();
					},
					
					// logged in again
					(UserModel model) =>
					{
						Dialog_Kamcord.videoLegalStr = model.videoLegal;
						Singleton<ConnectingAnimation>.Instance.EndAnimation();
						gotoTitleMain();
					},
					
					// login failed
					() => {LoginOrRefreshFailed();}
					);
			}
			else
			{
				openTerms();
			}
		}
		else if (iButton.name == BackKeyName)
		{
			// Quitting is offered only when no dialog is open under DialogManager.
			if (Singleton<DialogManager>.Instance.transform.childCount == 0)
			{
				Native.ProcessKillCommitDialog();
			}
		}
	}

	private void LoginOrRefreshFailed()
	{
		Singleton<ConnectingAnimation>.Instance.EndAnimation();
		this.ControllerEnabled = true;
	}
	
	private void openTerms()
	{
		this.ControllerEnabled = false;
		
		Dialog_Terms.Open(onTermsClosed);
	}
	
	private void onTermsClosed(bool agree, bool createWithFacebookUser)
	{
		// Input is re-enabled before the request, so the failure callback only has to stop the
		// animation.
		this.ControllerEnabled = true;

		// 初めてタイトルから選択して遷移する
		
		if (agree)
		{
			Singleton<ConnectingAnimation>.Instance.StartAnimation();
			userCreate
			(
				null,
				(UserModel model) =>
				{
					Dialog_Kamcord.videoLegalStr = model.videoLegal;
					Singleton<ConnectingAnimation>.Instance.EndAnimation();
					// "First" tells Title_Main that this is the transition right after user
					// creation.
					gotoTitleMain("First");
				},
				Singleton<ConnectingAnimation>.Instance.EndAnimation
			);
		}
	}

	private void gotoTitleMain (string sendStr = "")
	{
		this.Close("None");

		GUIManager.GetInstance().OpenGUI<Title_Main>("None", sendStr);
	}

	private static void userCreate(FacebookUserData initialFacebookUser, System.Action<UserModel> onSuccess, System.Action onFail)
	{
		// Errors go through the network-error handler built around onFail.
		API_UserCreate.Connect(
			initialFacebookUser,
			onSuccess,
			Dialog_NetworkError.CreateErrorHandler(onFail)
			);
	}
	
	private static void loginOrRefresh(System.Action<UserModel> onSuccess, System.Action<UserModel> onLoginSuccess, System.Action onFail)
	{
		// With a cached user a refresh calls onSuccess; otherwise a full login calls
		// onLoginSuccess.
		if (ModelCacheHelper.GetUser() != null)
		{
			API_UserRefresh.Connect(
				onSuccess,
				Dialog_NetworkError.CreateErrorHandler(onFail)
				);
		}
		else
		{
			API_UserLogin.Connect(
				onLoginSuccess,
				Dialog_NetworkError.CreateErrorHandler(onFail)
				);
		}
	}
	
	private static void loginFacebook(System.Action<FacebookUserData> onSuccess, System.Action onFail)
	{
		Singleton<FacebookService>.GetInstance().GetMe(
			(FacebookUserData facebookUser, FacebookOperationResult result) =>
			{
				if (! result.Success)
				{
					Debug.LogError("Facebook login failed:\n\t" + result.InnerException.ToString());
					Singleton<DialogManager>.GetInstance().Open<Dialog_FacebookResult>(result.InnerException, onFail);
					return;
				}
				
				Debug.Log("Facebook login:\n\t" + facebookUser.uid + "\n\t" + facebookUser.first_name + " " + facebookUser.last_name);
				// A null onSuccess is allowed and simply skipped.
				if (onSuccess != null)
				{
					onSuccess(facebookUser);
				}
			}
		);
	}

	public override void OnClosed()
	{
		base.OnClosed();
		// The whole object is destroyed on close, so this controller is never reused.
		Destroy(this.gameObject);
	}
}
