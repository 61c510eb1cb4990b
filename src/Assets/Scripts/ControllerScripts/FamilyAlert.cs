/*
 * Password dialog built from the InputAlert prefab, in one of two modes set by Show: checking the
 * existing password (CheckInput panel) or setting a new one with a confirmation entry (NewInput
 * panel). Tapping a field stores the typed text and enables the send button only when that mode's
 * input is complete. Send calls the server API for the active panel; on success m_NextDialogFlag
 * is set and the slide-out ends in CloseObject, which calls callback(true) and destroys the
 * dialog. Closing with btn_close or a failed request does not call callback.
 */
using System;
using UnityEngine;

public class FamilyAlert : EX2D_GUIController
{
	public GameObject			NewInput;
	public GameObject			CheckInput;
	public string				password1;
	public string				cpassword1;
	public string				password2;
	public	GameObject			m_AnimationRootObj;
	public	Action<bool>		callback;
	public	EX2D_Button			mButtonSend;
	private bool				m_NextDialogFlag;

	public static FamilyAlert Show( string message, Action<bool> callback )
	{
		GameObject go = Instantiate( Resources.Load( "Prefabs/InputAlert" ) ) as GameObject;
		FamilyAlert a = go.GetComponent<FamilyAlert>();
		
		a.ControllerEnabled = true;
		a.NewInput.SetActive( false );
		a.CheckInput.SetActive( true );
		a.callback = callback;
		
		return a;
	}

	public static FamilyAlert Show( string message, bool isnew, Action<bool> callback )
	{
		GameObject go = Instantiate( Resources.Load( "Prefabs/InputAlert" ) ) as GameObject;
		FamilyAlert a = go.GetComponent<FamilyAlert>();
		
		a.ControllerEnabled = true;
		// With isnew false both panels are hidden, so btn_send matches neither branch.
		a.NewInput.SetActive( isnew );
		a.CheckInput.SetActive( false );
		a.callback = callback;

		return a;
	}

	/// <summary>
	/// Awake runs inside Instantiate, before Show sets the mode, so send starts disabled in both
	/// modes.
	/// </summary>
	void Awake() {
		mButtonSend.Disable();
		SlideIn();
	}

	void OnDestroy() {
		callback = null;
	}

	public void SlideIn() {
		if( m_AnimationRootObj == null ) {
			return;
		}
		// Input stays off until iTween sends EndSlideIn by name to this GameObject after the 0.2 s
		// move from local x 800 to 0; renaming EndSlideIn would leave input disabled.
		ControllerEnabled = false;
		m_AnimationRootObj.transform.SetLocalX( 800 );
		iTween.MoveTo	(m_AnimationRootObj
		                 ,iTween.Hash(  "x"            		,0
		               ,"islocal"        	,true
		               ,"time"           	,0.2f
		               ,"oncomplete"     	,"EndSlideIn"
		               ,"oncompletetarget"	,this.gameObject
		               ,"easetype"			,iTween.EaseType.easeInOutQuad));
	}

	public void EndSlideIn() {
		ControllerEnabled = true;
	}

	protected virtual void CloseAnimation()
	{
		// Input is blocked through the 0.1 s delay and the 0.1 s move to x -800, after which
		// iTween sends CloseObject by name.
		ControllerEnabled = false;
		iTween.MoveTo	(m_AnimationRootObj
		                 ,iTween.Hash(  "x",-800
		              ,"islocal"			,true
		              ,"time"				,0.1f
		              ,"delay"				,0.1f
		              ,"oncomplete"			,"CloseObject"
		              ,"oncompletetarget"	,this.gameObject
		              ,"easetype"			,iTween.EaseType.easeInQuad));
	}

	void CloseObject() {
		if( m_NextDialogFlag ) {
			if( callback != null ) {
				callback( true );
			}
		}
		Destroy( this.gameObject );
	}

	public override void OnButtonPressed( EX2D_Button iButton )
	{
		Debug.Log( iButton.name );
		// Cases are the GameObject names of the prefab's buttons, so a renamed button loses its
		// handling.
		switch( iButton.name ) {
		case "btn_close":
			CloseAnimation();
			break;
		case "Password1":
			Debug.Log( "P1" );
			EX2D_TextField password1 = iButton.gameObject.GetComponent<EX2D_TextField>();
			password1.Open( (result, text) => {
				this.password1	= text;
				// Both entries must be exactly four characters, e.g. 1234 and 5678 enable send
				// while 123 keeps it disabled; whether they match is checked by the server.
				if( string.IsNullOrEmpty( this.password1 ) || string.IsNullOrEmpty( this.password2 )
				    || this.password1.Length != 4 || this.password2.Length != 4 ) {
					mButtonSend.Disable();
				} else {
					mButtonSend.Enable();
				}
			});
			break;
		case "Password2":
			Debug.Log( "P2" );
			EX2D_TextField password2 = iButton.gameObject.GetComponent<EX2D_TextField>();
			password2.Open( (result, text) => {
				this.password2	= text;
				if( string.IsNullOrEmpty( this.password1 ) || string.IsNullOrEmpty( this.password2 )
				    || this.password1.Length != 4 || this.password2.Length != 4 ) {
					mButtonSend.Disable();
				} else {
					mButtonSend.Enable();
				}
			});
			break;
		case "CheckPassword1":
			Debug.Log( "P2" );
			EX2D_TextField cpassword1 = iButton.gameObject.GetComponent<EX2D_TextField>();
			cpassword1.Open( (result, text) => {
				this.cpassword1	= text;
				if( string.IsNullOrEmpty( this.cpassword1 ) ) {
					mButtonSend.Disable();
				} else {
					mButtonSend.Enable();
				}
			});
			break;
		case "btn_send":
			if( CheckInput.activeInHierarchy ) {
				// パスワードをサーバに送る
				API_UserSettingResetPassword.Connect( this.cpassword1,(obj) => {
					m_NextDialogFlag = true;
					CloseAnimation();
				},(error) => {
					ErrorCode errorCode;
					if( parseError( error, out errorCode ) ) {
						switch( errorCode ) {
						// A wrong password only shows an alert and keeps the dialog open for
						// another try; other codes, or an error that is not a number, destroy the
						// dialog and open the network error dialog.
						case ErrorCode.ERR_USERSETTING_NOT_MATCH_PASSWORD:
							Alert.Show( Singleton<LocalizedTextManager>.GetInstance()[ Message.Common_msg.OPTION_SAFETY_PASSERROR ], false );
							break;
						default:
							Destroy( this.gameObject );
							Dialog_NetworkError.Open( error, null);
							break;
						}
					} else {
						Destroy( this.gameObject );
						Dialog_NetworkError.Open( error, null);
					}
				}, null);
			} else if( NewInput.activeInHierarchy ) {
				// パスワードをサーバに送る
				API_UserSettingSetPassword.Connect( this.password1, this.password2,(obj) => {
					m_NextDialogFlag = true;
					CloseAnimation();
				},(error) => {
					ErrorCode errorCode;
					if( parseError( error, out errorCode ) ) {
						switch( errorCode ) {
						case ErrorCode.ERR_USERSETTING_NOT_MATCH_CONFIRM_PASSWORD:
							Alert.Show( Singleton<LocalizedTextManager>.GetInstance()[ Message.Common_msg.OPTION_SAFETY_PASSERROR ], false );
							break;
						default:
							Destroy( this.gameObject );
							Dialog_NetworkError.Open( error, null);
							break;
						}
					} else {
						Destroy( this.gameObject );
						Dialog_NetworkError.Open( error, null);
					}
				}, null);
			}
			break;
		}
	}

	/// <summary>
	/// Returns whether error is an integer; otherwise TryParse leaves 0, so errorCode is
	/// (ErrorCode)0 and only the returned flag tells the cases apart.
	/// </summary>
	private static bool parseError( string error, out ErrorCode errorCode )
	{
		int int_val = 0;
		bool result = int.TryParse( error, out int_val );
		errorCode	= (ErrorCode)int_val;

		return result;
	}
}
