/*
 * Drives an account-link dialog that slides in, shows one panel at a time and routes every button
 * press through OnButtonPressed. Start builds one selectable button per Google account reported by
 * GooglePlusService, then shows the Default panel. Text-field buttons store keyboard input in
 * public string fields, and commit buttons check those fields, send the matching API_Register* or
 * Facebook request and slide the dialog out. Registration and password results go to Option.alert,
 * while input errors and login results use this class's own alert field, which also blocks further
 * presses. Successful logins and registrations end by loading the Title scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class AdvanceRegist : EX2D_GUIController
{

	public const int WELLCOME = 0;

	public const int ZENNOTECREGIST = 8;
	public const int ZENNOTEC_LOGIN = 8;
	public const int ZENNOTECPASSWORD = 2;
	public const int ZENNOTECQUESTION = 3;

	public const int GOOGLEREGIST = 5;

	/// <summary>
	/// Owning options menu. Its alert receives results of requests that are still running after
	/// this dialog has slid out, and a successful Google registration destroys its GameObject as
	/// well.
	/// </summary>
	public Menu_Option Option;

	//Menu内の各パネル一覧
	public RegistPanel[] Panels;

	/// <summary>
	/// Panel that Start activates. It needs an entry in Panels, because GetPanel returns null for
	/// unknown names and Start dereferences the result.
	/// </summary>
	public RegistPanelNames Default = RegistPanelNames.Wellcome;

	/// <summary>
	/// Objects that ClaseAll hides. CloseAll works differently: it hides every direct child of this
	/// transform.
	/// </summary>
	public GameObject[] Steps;

	//秘密の質問一覧
	public GameObject Step3QuestionList;

	//説明文
	public TextMesh Step1Message;

	//step2
	public string Step2MailAddress;
	/// <summary>
	/// Before ZennotecRegistStep2 opens, both entries must be at least six characters long and
	/// equal.
	/// </summary>
	public string Step2Password1;
	public string Step2Password2;
	//step3
	public SECRET_QUESTION_TYPE Step3Question;
	/// <summary>
	/// Shows the localized text of the question chosen by the Step3Question1 to Step3Question4
	/// buttons.
	/// </summary>
	public TextMesh Step3QuestionText;
	/// <summary>
	/// Must be non-empty before btn_zennotec_regist_comit sends the registration.
	/// </summary>
	public string Step3Answer;
	//step4
	public string Step4Password;
	public string Step4Answer;
	public TextMesh Step4MailAddress;

	public TextMesh Step7MailAddress;
	/// <summary>
	/// Start clones this once per Google account. OnButtonPressed recognises the clones because
	/// their names start with "GmailAccount".
	/// </summary>
	public GmailAccount GmailAccountPrefab;
	public GameObject Step3Questions;
	public GameObject Step6GoogleAccounts;
	/// <summary>
	/// Placeholder shown until an account is picked for registration. Picking one hides it and
	/// shows Step6GoogleAccount with the account name.
	/// </summary>
	public TextMesh Step6GoogleAccountTemp;
	public TextMesh Step6GoogleAccount;

	/// <summary>
	/// Login counterpart of the Step6 pair. It is swapped out when an account is picked while the
	/// GoogleLogin panel is active.
	/// </summary>
	public TextMesh GoogleLoginAccountTemp;
	public TextMesh GoogleLoginAccount;

	public int Current = 0;

	/// <summary>
	/// Current password for btn_sukima_change_password_comit. It and both new entries must be at
	/// least six characters long.
	/// </summary>
	public string Step8Password;
	public string Step8Password1;
	public string Step8Password2;
	public string GoogleChangePassword;
	public string GoogleChangePassword1;
	public string GoogleChangePassword2;
	public string GoogleSetPassword1;
	public string GoogleSetPassword2;

	public string txt_zennotec_login_mail;
	public string txt_zennotec_login_password;
	public string txt_google_login_mail_ios;
	public string txt_google_login_password_ios;

	public TextMesh Step12MailAddress;
	public GameObject btn_goto_google_set_password;
	public GameObject btn_goto_google_change_password;
	public GameObject btn_goto_google_regist;
	public GameObject btn_goto_zennotec_regist;

	public Alert alert;

	/// <summary>
	/// The getter reports true whatever was assigned. The setter still forwards the value to the
	/// base controller, which is what SlideIn and CloseAnimation change.
	/// </summary>
	public override bool ControllerEnabled {
		get {
			return true;
		}
		set {
			base.ControllerEnabled = value;
		}
	}
	
	/// <summary>
	/// Account picked for Google registration. It stays null until a GmailAccount button is
	/// pressed, and btn_google_regist_commit does nothing while it is null.
	/// </summary>
	GmailAccount gmailAccount;    
	/// <summary>
	/// Account picked for Google login. It is kept apart from gmailAccount, so the login and
	/// registration selections never overwrite each other.
	/// </summary>
	GmailAccount gmailAccountLogin;  
	/// <summary>
	/// Hides every object in Steps, then the caller activates the one panel it needs.
	/// </summary>
	public void ClaseAll(){
		foreach(GameObject o in Steps){
			o.SetActive(false);
		}
	}

	/// <summary>
	/// Runs on every destroy path (close tween, OnEscape, or Google registration success) and
	/// clears the flag on Dialog_Terms.
	/// </summary>
	void OnDestroy(){
		Dialog_Terms.advanceRegistFlag = false;
	}
	
	/// <summary>
	/// Order matters here. Steps are hidden and account buttons are built first, then the Default
	/// panel is shown and the slide-in starts.
	/// </summary>
	void Start ()
	{
		ControllerEnabled = true;
		GUICamera = GameObject.FindGameObjectWithTag ("GUICamera").GetComponent<Camera> ();
		ClaseAll();
		List<GoogleAccount> Accounts = Singleton<GooglePlusService>.I.GetGoogleAccounts ();

		// Iterates over a one-element array, so the account buttons are placed under
		// Step6GoogleAccounts only. The GoogleLogin selection uses these same buttons.
		foreach(var parent in new Transform[]{
			this.Step6GoogleAccounts.transform}){
			int count = 0;
			foreach (var account in Accounts) {
				Debug.Log (account.name);
				var instance = (GmailAccount)Instantiate (this.GmailAccountPrefab);
				instance.Account = account;
				// Routing the clone's button back to this controller makes account picks arrive in
				// OnButtonPressed.
				instance.GetComponent<EX2D_Button>().CallBackClass = this;
				instance.Text.text =account.name;
				instance.transform.parent = parent.transform;
				// Entries stack downward 40 units apart. With three accounts, y is 40, 0 and -40.
				instance.transform.localPosition=new Vector3(0,40+-40*count++,-10);
			}
		}

		GetPanel (this.Default).gameObject.SetActive (true);
		SlideIn();
	}
	/// <summary>
	/// Starts 800 units to the right and moves to x = 0 in 0.2 s. Input stays disabled through the
	/// base setter until EndSlideIn runs.
	/// </summary>
	public void SlideIn(){
		ControllerEnabled = false;
		this.transform.SetLocalX (800);
		iTween.MoveTo (this.gameObject,iTween.Hash(
			"x",  0,
			"islocal"  , true,
			"time"   , 0.2f,
			"oncomplete", "EndSlideIn",
			"oncompletetarget", gameObject,
			"easetype", iTween.EaseType.easeInOutQuad
			) );         
	}
	public void EndSlideIn() {
		ControllerEnabled = true; 
	}

	/// <summary>
	/// Dispatches on the pressed object's name. A name can match the GmailAccount prefix check and
	/// also a switch case, and unmatched names do nothing.
	/// </summary>
	public override void OnButtonPressed(EX2D_Button iButton) {
		Debug.Log(iButton.name);
		 
		base.OnButtonPressed (iButton);
		// While an alert is held, every press is ignored. OnEscape destroys the alert's
		// GameObject, and Unity's null comparison then treats the field as null, so input resumes.
		if (alert!=null) {
			return;		 
		}
		// Every press closes both drop-down lists first. The Step3Question and Step6GoogleAccount
		// cases open their list again.
		Step3Questions.SetActive(false);
		Step6GoogleAccounts.SetActive(false);
		
		if(iButton.name.StartsWith("GmailAccount")){
			// The GoogleLogin panel's visibility decides which slot receives the pick. Any other
			// visible panel fills the registration slot.
			if(GetPanel(RegistPanelNames.GoogleLogin).activeInHierarchy){
				gmailAccountLogin = iButton.GetComponent<GmailAccount>();
				GoogleLoginAccount.text =gmailAccountLogin.Account.name;
				GoogleLoginAccount.gameObject.SetActive(true);
				GoogleLoginAccountTemp.gameObject.SetActive(false);
			}else{
				gmailAccount = iButton.GetComponent<GmailAccount>();
				Step6GoogleAccount.text =gmailAccount.Account.name;
				Step6GoogleAccount.gameObject.SetActive(true);
				Step6GoogleAccountTemp.gameObject.SetActive(false);
			}
		 
		}
		switch (iButton.name) {
			// Hides the pressed object itself, not a panel looked up through GetPanel.
			case "ClosePanel":
				iButton.gameObject.SetActive(false);
			break;
			case "btn_goto_login":
				// Hides all direct children before activating the target, so only one panel is
				// visible.
				this.CloseAll();
				GetPanel(RegistPanelNames.Login).SetActive(true);
			break;
			case "btn_goto_regist":
				this.CloseAll();
				GetPanel(RegistPanelNames.Regist).SetActive(true);
			break;
			case "btn_goto_sukimalogin":
				this.CloseAll();
				GetPanel(RegistPanelNames.ZennotecLogin).SetActive(true);
			break;
			case "btn_goto_googlelogin":
				this.CloseAll();
				GetPanel(RegistPanelNames.GoogleLogin).SetActive(true);
			break;
			case "btn_goto_sukima_change_password":
				this.CloseAll();
				GetPanel(RegistPanelNames.ZennotecChangePassword).SetActive(true);
			break;
			case "btn_goto_facebookLogin":
				//facebook
				Singleton<FacebookService>.I.GetMe((user, result) => {
					if (result.Success) {
						API_UserCreate.Connect(
							user,
							responseData => { 
								alert = Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.OPTION_FACEBOOK_ON], false); 
								// When the alert is dismissed, the dialog slides out and the scene
								// fades to a clean load of Title.
								alert.Callback = () => {
									CloseAnimation();
									Singleton<CommonFade >.Instance.FadeIn(()=>Singleton<SceneLoader>.GetInstance().CleanLoad("Title"));
								};
								// This runs right after the alert is created, before the user
								// dismisses it.
								Dialog_Kamcord.videoLegalStr = responseData.videoLegal;
							},
							onError => { },
							onConnect => { }
						);
					}
				});
		 
			break;
		    case "btn_goto_google_regist":
			ClaseAll();
			GetPanel(RegistPanelNames.GoogleRegist).SetActive(true);
			break;
			case "btn_goto_zennotec_regist":
				ClaseAll();
				GetPanel(RegistPanelNames.ZennotecRegistStep1).SetActive(true);
			break;
			case "btn_goto_zennotec_regist_step2":
				// Checks run in order: mail format, then length, then equality. For example,
				// "abc123" and "abc124" pass the length check but stop at the comparison.
				if(!CheckMail(Step2MailAddress)){
					alert = Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ADVANCED_ERROR_INVALID_MAIL], false);	
					return;
				}
				if(Step2Password1.Length<6 || Step2Password2.Length<6){
					alert = Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ADVANCED_ERROR_PASSWORD], false);	
					return;
				}
				if(Step2Password1!=Step2Password2){
					alert = Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ADVANCED_ERROR_PASSWORD_COMPARE], false);
					return;
				}
				ClaseAll();
				GetPanel(RegistPanelNames.ZennotecRegistStep2).SetActive(true);
			break;
			case "btn_zennotec_regist_comit":
				if(string.IsNullOrEmpty(Step3Answer)){
					alert = Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ADVANCED_ERROR_SECRET_A], false);
					return;
				}
				ClaseAll();
				// The result handlers write to Option.alert because CloseAnimation below destroys
				// this dialog about 0.2 s later, while the request may still be pending.
				API_RegisterCreateZennotecAccount.Connect(
					Step2MailAddress,
					Step2Password1,
					Step2Password2,
					Step3Question,
					Step3Answer,
					(res)=>{
					Debug.Log("Message Complete.");
					Option.alert = Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ADVANCED_OK], false);
					Option.alert.Callback = () => {
						CloseAnimation();
						Singleton<CommonFade >.Instance.FadeIn(()=>Singleton<SceneLoader>.GetInstance().CleanLoad("Title"));
					};
					},
					error=>{
						Option.alert =Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ADVANCED_ERROR], false);
					});
				// Slides out at once without waiting for the server's reply.
				CloseAnimation();
			break;
			case "btn_sukima_change_password_comit":
				// All three fields need six or more characters. Only the two new entries must
				// match each other.
				if(Step8Password.Length<6 || Step8Password1.Length<6 || Step8Password2.Length<6){
					alert = Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ADVANCED_ERROR_PASSWORD], false);
					return;
				}
				if(Step8Password1!=Step8Password2){
					alert = Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ADVANCED_ERROR_PASSWORD_COMPARE], false);
					return;
				}
				ClaseAll();
				API_RegisterChangeZennotecPassword.Connect (
					Step8Password,
					Step8Password1,
					Step8Password2,
					(result) => {
						Option.alert =Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ADVANCED_PASSWORD_CHANGE_SUCCESS], false);
					},
					error=>{
						Option.alert =Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ADVANCED_PASSWORD_CHANGE_FAILED], false);
					}
				);	
				CloseAnimation();
			break;
		
			case "btn_goto_google_change_password":
			this.CloseAll();
			GetPanel(RegistPanelNames.GoogleChangePassword).SetActive(true);
			break;
			case "btn_goto_google_set_password":
				ClaseAll();
				GetPanel(RegistPanelNames.GoogleSetPassword).SetActive(true);
			break;
			case "btn_google_login_comit":
				// With no account picked, no request is sent, but the dialog still slides out
				// below.
				if(this.gmailAccountLogin!=null){
					API_RegisterAuthGoogle.Connect(
						this.gmailAccountLogin.Account.name,
						this.gmailAccountLogin.Account.key,
						(result) => {
							alert = Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ADVANCED_LOGIN_OK], false);
							// Kills the dialog manager and loads Title directly, without the
							// CommonFade used by the registration flows.
							alert.Callback =()=>{
									Singleton<DialogManager>.GetInstance().Kill();
									Singleton<SceneLoader>.GetInstance().CleanLoad("Title");
							};
						},
						error=>{
								 alert =Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ADVANCED_LOGIN_ERROR], false);
						});
					}
				CloseAnimation();
			break;
			// iOS Google login takes a typed mail and password instead of an account picked from
			// GooglePlusService.
			case "txt_google_login_mail_ios":
				EX2D_TextField text_google_login_addr = iButton.gameObject.GetComponent<EX2D_TextField>();
				text_google_login_addr.Open(delegate(Keyboard.RESULT result, string text) {
					txt_google_login_mail_ios = text;
				});
			break;
			case "txt_google_login_password_ios":
				EX2D_TextField text_google_login_password = iButton.gameObject.GetComponent<EX2D_TextField>();
				text_google_login_password.Open(delegate(Keyboard.RESULT result, string text) {
					txt_google_login_password_ios = text;
				});
			break;
			case "btn_google_login_comit_ios":
				if(!CheckMail(txt_google_login_mail_ios)){
					alert = Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ADVANCED_ERROR_INVALID_MAIL], false);	
					return;
				}
				// A password shorter than six characters shows ADVANCED_ERROR_INVALID_PASSWORD
				// here, not the ADVANCED_ERROR_PASSWORD text used by the registration checks.
				if(txt_google_login_password_ios.Length<6){
					alert = Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ADVANCED_ERROR_INVALID_PASSWORD], false);	
					return;
				}
				API_RegisterAuthGoogleForIos.Connect(
					txt_google_login_mail_ios,
					txt_google_login_password_ios,
					(result) => {
						alert = Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ADVANCED_LOGIN_OK], false);
						alert.Callback =()=>{
								Singleton<DialogManager>.GetInstance().Kill();
								Singleton<SceneLoader>.GetInstance().CleanLoad("Title");
						};
					},
					error=>{
							 alert =Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ADVANCED_LOGIN_ERROR], false);
					});
				CloseAnimation();
		break;
			
			// Text-field pattern repeated below: open the keyboard, and the callback copies the
			// text into the matching field whatever RESULT value comes back.
			case "Step2MailAddress":
				EX2D_TextField text_Step2MailAddress = iButton.gameObject.GetComponent<EX2D_TextField>();
				text_Step2MailAddress.Open(delegate(Keyboard.RESULT result, string text) {
					Step2MailAddress = text;
				});
			break;
			case "Step2Password1":
				EX2D_TextField text_Step2Password1 = iButton.gameObject.GetComponent<EX2D_TextField>();
				text_Step2Password1.Open(delegate(Keyboard.RESULT result, string text) {
					Step2Password1 = text;
				});
			break;
			case "Step2Password2":
				EX2D_TextField text_Step2Password2 = iButton.gameObject.GetComponent<EX2D_TextField>();
				text_Step2Password2.Open(delegate(Keyboard.RESULT result, string text) {
					Step2Password2 = text;
				});
			break;
			// Shows the question list. Choosing an entry hides it again, and so does any other
			// press through the reset at the top.
			case "Step3Question":
				Step3Questions.SetActive(true);
			break;
			// Each of the four cases stores the enum value sent to the server and shows the
			// matching localized question.
			case "Step3Question1":		 
				this.Step3Question = SECRET_QUESTION_TYPE.MOTHER;
				this.Step3Questions.SetActive(false);
				this.Step3QuestionText.text = Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ADVANCED_SECRET_Q1];
			break;
			case "Step3Question2":
				this.Step3Question = SECRET_QUESTION_TYPE.CLOSE_FRIEND;
				this.Step3Questions.SetActive(false);
				this.Step3QuestionText.text = Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ADVANCED_SECRET_Q2];
			break;
			case "Step3Question3":
				this.Step3Question = SECRET_QUESTION_TYPE.ELEMENTARY_SCHOOL_TEACHER;
				this.Step3Questions.SetActive(false);
				this.Step3QuestionText.text = Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ADVANCED_SECRET_Q3];
			break;
			case "Step3Question4":
				this.Step3Question = SECRET_QUESTION_TYPE.NUMBER_PLATE_OF_CAR;
				this.Step3Questions.SetActive(false);
				this.Step3QuestionText.text = Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ADVANCED_SECRET_Q4];
			break;
			case "Step3Answer":
				EX2D_TextField text_Step3Answer = iButton.gameObject.GetComponent<EX2D_TextField>();
				text_Step3Answer.Open(delegate(Keyboard.RESULT result, string text) {
					Step3Answer = text;
				});
			break;
			case "Step4Password":
				EX2D_TextField text_Step4Password = iButton.gameObject.GetComponent<EX2D_TextField>();
				text_Step4Password.Open(delegate(Keyboard.RESULT result, string text) {
					Step4Password = text;
				});
			break;
			case "Step4Answer":
				EX2D_TextField text_Step4Answer = iButton.gameObject.GetComponent<EX2D_TextField>();
				text_Step4Answer.Open(delegate(Keyboard.RESULT result, string text) {
					Step4Answer = text;
				});
			break;
			// Opens the list of account buttons built in Start.
			case "Step6GoogleAccount":
			Step6GoogleAccounts.SetActive(true);
			break;
			case "btn_google_regist_commit":
				// Unlike the other commits, this keeps the dialog open while the request runs and
				// slides it out only on error.
				if(this.gmailAccount!=null){
					API_RegisterCreateGoogleAccount.Connect(
						this.gmailAccount.Account.name,
						this.gmailAccount.Account.key,
						(result) => {
							Option.alert = Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ADVANCED_GOOGLE_RG_SUCCESS], false);
							Option.alert.Callback =()=>{
								// On success both this dialog and the options menu are destroyed
								// before the fade to Title.
								GameObject.Destroy(base.gameObject);
								GameObject.Destroy(Option.gameObject);
								Singleton<CommonFade >.Instance.FadeIn(()=>Singleton<SceneLoader>.GetInstance().CleanLoad("Title"));
							};
						},
						error=>{
									 Option.alert =Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ADVANCED_GOOGLE_RG_FAILED], false);
								 CloseAnimation();
						});
				}
			break;
			// Returns without acting, so the dialog stays open.
			case "btn_ok":
					return;
		 
			// The back key and the close button both use the animated close. OnEscape, by
			// contrast, destroys the dialog at once.
			case EX2D_GUIController.BackKeyName:
			case "btn_close":
				CloseAnimation();
			break;
		
		case "Step8Password":
				EX2D_TextField text_Step8Password = iButton.gameObject.GetComponent<EX2D_TextField>();
				text_Step8Password.Open(delegate(Keyboard.RESULT result, string text) {
					Step8Password = text;
				});
			break;
			case "Step8Password1":
				EX2D_TextField text_Step8Password1 = iButton.gameObject.GetComponent<EX2D_TextField>();
				text_Step8Password1.Open(delegate(Keyboard.RESULT result, string text) {
					Step8Password1 = text;
				});
			break;
			case "Step8Password2":
				EX2D_TextField text_Step8Password2 = iButton.gameObject.GetComponent<EX2D_TextField>();
				text_Step8Password2.Open(delegate(Keyboard.RESULT result, string text) {
					Step8Password2 = text;
				});
			break;
			case "txt_zennotec_login_mail":
				EX2D_TextField text_Login_mail = iButton.gameObject.GetComponent<EX2D_TextField>();
				text_Login_mail.Open(delegate(Keyboard.RESULT result, string text) {
					txt_zennotec_login_mail = text;
				});
			break;
			case "txt_zennotec_login_password":
				EX2D_TextField text_Login_password = iButton.gameObject.GetComponent<EX2D_TextField>();
				text_Login_password.Open(delegate(Keyboard.RESULT result, string text) {
					txt_zennotec_login_password = text;
				});
			break;
			case "GoogleChangePassword":
				EX2D_TextField GoogleChangePass = iButton.gameObject.GetComponent<EX2D_TextField>();
				GoogleChangePass.Open(delegate(Keyboard.RESULT result, string text) {
					GoogleChangePassword = text;
				});
			break;
			case "GoogleChangePassword1":
				EX2D_TextField GoogleChangePass1 = iButton.gameObject.GetComponent<EX2D_TextField>();
				GoogleChangePass1.Open(delegate(Keyboard.RESULT result, string text) {
					GoogleChangePassword1 = text;
				});
			break;
			case "GoogleChangePassword2":
				EX2D_TextField GoogleChangePass2 = iButton.gameObject.GetComponent<EX2D_TextField>();
				GoogleChangePass2.Open(delegate(Keyboard.RESULT result, string text) {
					GoogleChangePassword2 = text;
				});
			break;
			case "GoogleSetPassword1":
				EX2D_TextField GoogleSetPass1 = iButton.gameObject.GetComponent<EX2D_TextField>();
				GoogleSetPass1.Open(delegate(Keyboard.RESULT result, string text) {
					GoogleSetPassword1 = text;
				});
			break;
			case "GoogleSetPassword2":
				EX2D_TextField GoogleSetPass2 = iButton.gameObject.GetComponent<EX2D_TextField>();
				GoogleSetPass2.Open(delegate(Keyboard.RESULT result, string text) {
					GoogleSetPassword2 = text;
				});
			break;
			case "btn_google_change_password_comit":
				// The current password and both new entries need six or more characters, and the
				// new two must be equal.
				if(GoogleChangePassword.Length<6 || GoogleChangePassword1.Length<6 || GoogleChangePassword2.Length<6){
					alert = Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ADVANCED_ERROR_PASSWORD], false);
					return;
				}
				if(GoogleChangePassword1!=GoogleChangePassword2){
					alert = Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ADVANCED_ERROR_PASSWORD_COMPARE], false);
					return;
				}
				API_RegisterChangeGooglePassword.Connect (
					GoogleChangePassword,
					GoogleChangePassword1,
					GoogleChangePassword2,
					(result) => {
						Option.alert =Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ADVANCED_PASSWORD_CHANGE_SUCCESS], false);
					},
					error=>{
						Option.alert =Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ADVANCED_PASSWORD_CHANGE_FAILED], false);
					}
				);
				CloseAnimation();
			break;
			case "btn_google_set_password_comit":
				// Only two entries here, both at least six characters and equal. No current
				// password is asked for.
				if(GoogleSetPassword1.Length<6  || GoogleSetPassword2.Length<6){
					alert = Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ADVANCED_ERROR_PASSWORD], false);
					return;
				}
				if(GoogleSetPassword1!=GoogleSetPassword2){
					alert = Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ADVANCED_ERROR_PASSWORD_COMPARE], false);
					return;
				}
				API_RegisterSetGooglePassword.Connect (
					
					GoogleSetPassword1,
					GoogleSetPassword2,
					(result) => {
						Option.alert =Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ADVANCED_PASSWORD_GOOGLE_SUCCESS], false);
					},
					error=>{
						Option.alert =Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ADVANCED_PASSWORD_GOOGLE_FAILED], false);
					}
				);	
				CloseAnimation();
			break;
			case "btn_zennotec_login_comit":
				// Same checks as the iOS Google login: mail format first, then a password of at
				// least six characters.
				if(!CheckMail(txt_zennotec_login_mail)){
					alert = Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ADVANCED_ERROR_INVALID_MAIL], false);	
					return;
				}
				if(txt_zennotec_login_password.Length<6){
					alert = Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ADVANCED_ERROR_INVALID_PASSWORD], false);	
					return;
				}
				API_RegisterAuthZennotec.Connect(
					txt_zennotec_login_mail,
					txt_zennotec_login_password,
					(result) => {
						Debug.Log("Sukima login complete");
						alert = Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ADVANCED_LOGIN_OK], false);
						alert.Callback =()=>{
							Singleton<DialogManager>.GetInstance().Kill();
							Singleton<SceneLoader>.GetInstance().CleanLoad("Title");
						};
					},
					error=>{
						Debug.Log("Sukima login error");
						alert =Alert.Show(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ADVANCED_LOGIN_ERROR], false);
					});
				CloseAnimation();
			break;
		}
	}

 

	/// <summary>
	/// Hides every direct child of this transform, which can include objects that are not listed in
	/// Steps.
	/// </summary>
	public void CloseAll() {
		foreach(Transform panelTransform in transform){
			panelTransform.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Linear search in which the first entry with a matching Name wins. A missing name logs the
	/// name and returns null, and the callers then call SetActive on that null.
	/// </summary>
	public GameObject GetPanel(RegistPanelNames panelName) {
		foreach(var panel in Panels){
			if(panel.Name == panelName){
				return panel.Panel;
			}
		}
		Debug.Log(panelName);
		return null;
	}
	public bool CheckMail(string emailString){ 
	    return Regex.IsMatch(emailString, @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", RegexOptions.IgnoreCase);
	}

	/// <summary>
	/// If an alert is open, only the alert is removed. Otherwise the dialog is destroyed
	/// immediately with no slide-out.
	/// </summary>
	public override void OnEscape() {
		if (alert != null) {
			Destroy(alert.gameObject);
			return;
		}
		Destroy(gameObject);
	}

	/// <summary>
	/// Input is disabled first, so presses are ignored during the exit tween.
	/// </summary>
	protected virtual void CloseAnimation() {
		ControllerEnabled = false;
		if (gameObject == null) {
			return;
		}
		// Waits 0.1 s, then moves to x = -800 in 0.1 s. CloseSlideIn destroys the dialog about 0.2
		// s after the call.
		iTween.MoveTo (this.gameObject,iTween.Hash(
			"x",  -800f,
			"islocal"  , true,
			"time"   , 0.1f,
			"delay"   , 0.1f,
			"oncomplete", "CloseSlideIn",
			"oncompletetarget", gameObject,
			"easetype", iTween.EaseType.easeInQuad
			) );
	}

	/// <summary>
	/// Final step of CloseAnimation. Destroying the object triggers OnDestroy.
	/// </summary>
	void CloseSlideIn() {
		if (gameObject != null) {
			Destroy(gameObject);
		}
	}
	
}

/// <summary>
/// Serializable so the Panels array can be filled in the Unity inspector, pairing each
/// RegistPanelNames value with its panel object.
/// </summary>
[System.Serializable]
public class RegistPanel
{
	public RegistPanelNames Name;
	public UnityEngine.GameObject Panel;
}
