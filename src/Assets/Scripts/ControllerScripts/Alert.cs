/*
 * Shows a modal alert. Show loads a prefab, hooks up the GUI camera and the localized font, sets
 * the message unless the input variant was chosen, and slides the panel in. Buttons are turned off
 * while the panel moves. SlideIn and CloseAnimation move the animation root by 800 local units
 * with iTween, which calls EndSlideIn or Close by name on this object when done. Close destroys
 * the object and then calls Callback.
 */
using System;
using UnityEngine;

public class Alert : EX2D_GUIController
{
	public TextMesh				Message;
	public Action				Callback;
	public GameObject			m_AnimationRootObj;

	public static Alert Show( string message, bool input = false )
	{
		// With input true the InputAlert prefab is used and the message argument is ignored.
		GameObject go = Instantiate( Resources.Load( input ? "Prefabs/InputAlert" : "Prefabs/Alert" ) ) as GameObject;
		Alert a = go.GetComponent<Alert>();

		a.ControllerEnabled = true;
		a.GUICamera = GameObject.FindGameObjectWithTag( "GUICamera" ).GetComponent<Camera>();

		FontInfomation fontInfo = Singleton<LocalizedTextManager>.GetInstance().GetFontInfomation();
		a.Message.font = fontInfo.FontFile;
		a.Message.renderer.sharedMaterial = fontInfo.FontFile.material;
		a.Message.lineSpacing = fontInfo.LineSpace;

		if( input == false ) {
			a.Message.text = message;
		}

		a.SlideIn();

		return a;
	}

	public void SlideIn()
    {
        if( m_AnimationRootObj == null )
            return;

        // Stays off until EndSlideIn, so button presses are ignored while the panel moves.
        ControllerEnabled = false;
		m_AnimationRootObj.transform.SetLocalX( 800 );
		// Starts off-screen at x=800 and moves to x=0 over 0.2 seconds.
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
        Debug.Log ("Slide-In");
    }

	public override void OnButtonPressed( EX2D_Button iButton )
	{
		Debug.Log(iButton.name);
		switch(iButton.name)
		{
			// The back key and the close button both leave through the closing animation.
			case BackKeyName:
			case "btn_close":
				CloseAnimation();
				break;
			case "Password1":
				Debug.Log("P1");
				EX2D_TextField password1 = iButton.gameObject.GetComponent<EX2D_TextField>();
				// The entered text and result are ignored.
				password1.Open( (result, text) =>
				               {
					return;
				});
				break;
			case "Password2":
				Debug.Log("P2");
				EX2D_TextField password2 = iButton.gameObject.GetComponent<EX2D_TextField>();
				password2.Open( (result, text) =>
				               {
					return;
				});
				break;
			case "Password3":
				Debug.Log("P3");
				EX2D_TextField password3 = iButton.gameObject.GetComponent<EX2D_TextField>();
				password3.Open( (result, text) =>
				               {
					return;
				});
				break;
		}
	}

	protected virtual void CloseAnimation()
	{
		ControllerEnabled = false;
		// With no animation root there is nothing to move, so the alert closes at once.
		if( m_AnimationRootObj == null ) {
			Close();
			return;
		}
		// Waits 0.1 seconds, moves to x=-800 in 0.1 seconds, then calls Close by name.
		iTween.MoveTo	(m_AnimationRootObj
		                 ,iTween.Hash(  "x",-800
		                              ,"islocal"			,true
		                              ,"time"				,0.1f
		                              ,"delay"				,0.1f
		                              ,"oncomplete"			,"Close"
		                              ,"oncompletetarget"	,this.gameObject
		                              ,"easetype"			,iTween.EaseType.easeInQuad));
	}		

	public void Close()
	{
		Destroy(this.gameObject);
		// Unity defers Destroy to the end of the frame, so Callback still runs on a live object.
		if( Callback != null ) {
			Callback();
		}
	}
}
