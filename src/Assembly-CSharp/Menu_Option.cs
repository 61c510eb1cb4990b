/*
 * An options menu that shows paired on/off button objects for sound effects, music, stopper,
 * safety, Facebook and Google sign-in, and a language switch. OnOpened sets each pair from save
 * data or from the sign-in services. OnButtonPressed dispatches on the button name. Sound and
 * language change local state at once, while stopper, safety, Facebook, Google and account go
 * through a server call or sign-in flow and update their pair in a callback. The alert,
 * familyAlert and advanceRegist fields hold whichever popup is open, and OnButtonPressed checks
 * them before handling any other press.
 */
using UnityEngine;

public class Menu_Option : MenuBase
{
	/// <summary>
	/// Each setting is shown by two objects, one for on and one for off, and one of each pair is
	/// kept active; the Toggle_Safety case reads which safety object is active to decide which way
	/// to switch.
	/// </summary>
	public GameObject ButtonStopper;

	public GameObject ButtonStopperOff;

	public GameObject ButtonSE;

	public GameObject ButtonSEOff;

	public GameObject ButtonBGM;

	public GameObject ButtonBGMOff;

	public GameObject ButtonFacebook;

	public GameObject ButtonFacebookOff;

	public GameObject ButtonGoogle;

	public GameObject ButtonGoogleOff;

	public GameObject ButtonSafety;

	public GameObject ButtonSafetyOff;

	public GameObject Line2;

	public GameObject Line3;

	public TextMesh Language;

	public GameObject Scale;

	public GameObject GooglePlus;

	public AdvanceRegist AdvanceRegistPrefab;

	public TextMesh Regist;

	/// <summary>
	/// Popup references; Unity's bool conversion on them is false once the object is destroyed, so
	/// each one counts as open until then.
	/// </summary>
	public FamilyAlert familyAlert;

	public Alert alert;

	public AdvanceRegist advanceRegist;

	public override void OnOpened()
	{
		// Points every exSprite under this menu at the GUI camera before the button states are
		// set.
		foreach (exSpriteBase sprite in GetComponentsInChildren<exSpriteBase>())
		{
			sprite.renderCamera = GUICamera;
		}
		ButtonSE.gameObject.SetActive(SaveData.SystemSaveData.SEEnabled);
		ButtonSEOff.gameObject.SetActive(!SaveData.SystemSaveData.SEEnabled);
		ButtonBGM.gameObject.SetActive(SaveData.SystemSaveData.BGEnabled);
		ButtonBGMOff.gameObject.SetActive(!SaveData.SystemSaveData.BGEnabled);
		// Stopper and safety are not read from save data here; both pairs start in the on state,
		// and the stopper pair is later set from the server result.
		ButtonStopper.gameObject.SetActive(true);
		ButtonStopperOff.gameObject.SetActive(false);
		ButtonSafety.gameObject.SetActive(true);
		ButtonSafetyOff.gameObject.SetActive(false);
		// The language button shows the language it would switch to: in Japanese it shows the
		// English label, otherwise the Japanese label. Line2 is visible only while the language is
		// Japanese.
		if (Singleton<LocalizedTextManager>.GetInstance().Language == MessageData.LANGUAGE.JAPAN)
		{
			Language.text = Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ENGLISH];
			Line2.SetActive(true);
		}
		else
		{
			Line2.SetActive(false);
			Language.text = Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.JAPANESE].ToString();
		}
		ButtonFacebook.gameObject.SetActive(API_UserConnectFacebook.IsConnected);
		ButtonFacebookOff.gameObject.SetActive(!API_UserConnectFacebook.IsConnected);
		ButtonGoogle.gameObject.SetActive(Singleton<GooglePlusService>.I.IsSignedIn());
		ButtonGoogleOff.gameObject.SetActive(!Singleton<GooglePlusService>.I.IsSignedIn());
		base.OnOpened();
	}

	public override void OnButtonPressed(EX2D_Button iButton)
	{
		// While a popup is up, any press other than back is used only for that popup: the family
		// alert is destroyed, otherwise the alert is closed, otherwise the press is ignored while
		// a registration panel exists.
		if (iButton.name != BackKeyName)
		{
			if ((bool)familyAlert)
			{
				Object.Destroy(familyAlert.gameObject);
				return;
			}
			if ((bool)alert)
			{
				alert.Close();
				return;
			}
			if ((bool)advanceRegist)
			{
				return;
			}
		}
		switch (iButton.name)
		{
		case "btn_close":
		case BackKeyName:
			// Back and close follow the same priority but destroy the alert object instead of
			// calling Close on it; the menu itself closes only when no popup is open.
			if ((bool)familyAlert)
			{
				Object.Destroy(familyAlert.gameObject);
				break;
			}
			if ((bool)alert)
			{
				Object.Destroy(alert.gameObject);
				break;
			}
			if ((bool)advanceRegist)
			{
				break;
			}
			Close();
			break;
		case "Toggle_Stopper":
			{
				// Input stays disabled until the server answers; both the success path and the
				// network-error path re-enable it. The stopper pair follows result.IsStopperOn()
				// instead of being flipped locally.
				ControllerEnabled = false;
				API_UserSettingUpdate.Connect(delegate(UserSettingModel result)
				{
					if (result.IsStopperOn())
					{
						alert = Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.OPTION_STOPPER_ALERT]);
					}
					else
					{
						alert = Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.OPTION_STOPPER_ALERT_OFF]);
					}
					ButtonStopper.gameObject.SetActive(result.IsStopperOn());
					ButtonStopperOff.gameObject.SetActive(!result.IsStopperOn());
					ControllerEnabled = true;
				}, Dialog_NetworkError.CreateErrorHandler(delegate
				{
					ControllerEnabled = true;
				}));
				break;
			}
		case "Toggle_Safety":
			{
				ControllerEnabled = false;
				// An active on-object means safety is being turned off: a FamilyAlert with an
				// empty message is shown, and the bool passed to its callback picks between the
				// success message and the password-error message.
				if (ButtonSafety.gameObject.activeInHierarchy)
				{
					familyAlert = FamilyAlert.Show(string.Empty, delegate(bool obj)
					{
						if (obj)
						{
							ButtonSafety.gameObject.SetActive(false);
							ButtonSafetyOff.gameObject.SetActive(true);
							SaveData.SystemSaveData.Safety = false;
							alert = Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.SAFETY_OFF]);
						}
						else
						{
							alert = Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.OPTION_SAFETY_PASSERROR]);
						}
						ControllerEnabled = true;
					});
					// Input is re-enabled as soon as the popup is shown, before the user answers;
					// from then on, the familyAlert check at the top of this method blocks other
					// buttons.
					ControllerEnabled = true;
					break;
				}
				// Turning safety on first fetches the user settings, then passes
				// !result.isPasswordSet to FamilyAlert.Show along with the stopper alert text.
				API_UserSettingMy.Connect(delegate(UserSettingModel result)
				{
					familyAlert = FamilyAlert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.OPTION_STOPPER_ALERT], !result.isPasswordSet, delegate(bool obj)
					{
						if (obj)
						{
							ButtonSafety.gameObject.SetActive(true);
							ButtonSafetyOff.gameObject.SetActive(false);
							SaveData.SystemSaveData.Safety = true;
							alert = Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.SAFETY_ON]);
						}
						else
						{
							alert = Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.OPTION_SAFETY_PASSERROR]);
						}
						ControllerEnabled = true;
					});
					ControllerEnabled = true;
				}, Dialog_NetworkError.CreateErrorHandler(delegate
				{
					ControllerEnabled = true;
				}));
				break;
			}
		case "Toggle_SE":
			// Sound effects and music only flip the local save data; no server call is made.
			SaveData.SystemSaveData.SEEnabled = !SaveData.SystemSaveData.SEEnabled;
			ButtonSE.gameObject.SetActive(SaveData.SystemSaveData.SEEnabled);
			ButtonSEOff.gameObject.SetActive(!SaveData.SystemSaveData.SEEnabled);
			break;
		case "Toggle_BGM":
			SaveData.SystemSaveData.BGEnabled = !SaveData.SystemSaveData.BGEnabled;
			ButtonBGM.gameObject.SetActive(SaveData.SystemSaveData.BGEnabled);
			ButtonBGMOff.gameObject.SetActive(!SaveData.SystemSaveData.BGEnabled);
			break;
		case "Toggle_Facebook":
			Debug.Log("Facebook:" + API_UserConnectFacebook.IsConnected);
			// Both directions end with an alert whose callback destroys this menu, fades, and
			// clean-loads the Title scene.
			if (API_UserConnectFacebook.IsConnected)
			{
				FacebookConnectHelper.LogoutFacebook(delegate
				{
					ButtonFacebook.gameObject.SetActive(false);
					ButtonFacebookOff.gameObject.SetActive(true);
					alert = Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.OPTION_FACEBOOK_OFF]);
					alert.Callback = delegate
					{
						Object.Destroy(base.gameObject);
						Singleton<CommonFade>.Instance.FadeIn(delegate
						{
							Singleton<SceneLoader>.GetInstance().CleanLoad("Title");
						}, 1f);
					};
				});
			}
			else
			{
				FacebookConnectHelper.LoginFacebook(delegate
				{
					ButtonFacebook.gameObject.SetActive(true);
					ButtonFacebookOff.gameObject.SetActive(false);
					alert = Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.OPTION_FACEBOOK_ON]);
					alert.Callback = delegate
					{
						Object.Destroy(base.gameObject);
						Singleton<CommonFade>.Instance.FadeIn(delegate
						{
							Singleton<SceneLoader>.GetInstance().CleanLoad("Title");
						}, 1f);
					};
				});
			}
			break;
		case "Toggle_Google":
			if (Singleton<GooglePlusService>.I.IsSignedIn())
			{
				// After logout, the pair is set from a fresh IsSignedIn query rather than by
				// assuming false.
				Singleton<GooglePlusService>.I.Logout();
				ButtonGoogle.gameObject.SetActive(Singleton<GooglePlusService>.I.IsSignedIn());
				ButtonGoogleOff.gameObject.SetActive(!Singleton<GooglePlusService>.I.IsSignedIn());
				alert = Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.OPTION_GOOGLEPLUS_OFF]);
			}
			else
			{
				// Login is asynchronous; the pair follows the reported success, and a confirmation
				// alert is shown only on success.
				Singleton<GooglePlusService>.I.Login(delegate(bool success)
				{
					ButtonGoogle.gameObject.SetActive(success);
					ButtonGoogleOff.gameObject.SetActive(!success);
					if (success)
					{
						alert = Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.OPTION_GOOGLEPLUS_ON]);
					}
				});
			}
			break;
		case "Toggle_Language":
			// Changes the manager's language, then shows the other language's name on the button
			// and sets Line2 the same way OnOpened does.
			if (Singleton<LocalizedTextManager>.GetInstance().Language == MessageData.LANGUAGE.JAPAN)
			{
				Singleton<LocalizedTextManager>.GetInstance().Language = MessageData.LANGUAGE.ENGLISH;
				Language.text = Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.JAPANESE];
				Line2.SetActive(false);
			}
			else
			{
				Singleton<LocalizedTextManager>.GetInstance().Language = MessageData.LANGUAGE.JAPAN;
				Language.text = Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ENGLISH];
				Line2.SetActive(true);
			}
			break;
		case "Toggle_Account":
			// result.type picks the panel the new AdvanceRegist opens on: 0 gives Regist; 3 gives
			// ZennotecRegisted with the account shown; 4 gives GoogleRegisted with the account
			// shown and either the set-password or the change-password button, chosen by
			// isSetPassword. Type 2 and any other value create nothing.
			API_RegisterMy.Connect(delegate(RegisterModel result)
			{
				Debug.Log("Result type:" + result.type);
				switch (result.type)
				{
				case 0:
				{
					AdvanceRegist created = (AdvanceRegist)Object.Instantiate(AdvanceRegistPrefab);
					created.Default = RegistPanelNames.Regist;
					// The panel is parented under this menu and stored in advanceRegist, so the
					// checks at the top of this method ignore other buttons while it exists.
					created.transform.parent = base.transform;
					advanceRegist = created;
					advanceRegist.Option = this;
					break;
				}
				case 3:
				{
					AdvanceRegist created = (AdvanceRegist)Object.Instantiate(AdvanceRegistPrefab);
					created.Default = RegistPanelNames.ZennotecRegisted;
					created.Step7MailAddress.text = result.account;
					created.transform.parent = base.transform;
					advanceRegist = created;
					advanceRegist.Option = this;
					break;
				}
				case 4:
				{
					AdvanceRegist created = (AdvanceRegist)Object.Instantiate(AdvanceRegistPrefab);
					created.Default = RegistPanelNames.GoogleRegisted;
					created.Step12MailAddress.text = result.account;
					created.btn_goto_google_set_password.SetActive(!result.isSetPassword);
					created.btn_goto_google_change_password.SetActive(result.isSetPassword);
					created.transform.parent = base.transform;
					advanceRegist = created;
					advanceRegist.Option = this;
					break;
				}
				case 2:
					break;
				}
			}, Dialog_NetworkError.CreateErrorHandler());
			break;
		}
	}
}
