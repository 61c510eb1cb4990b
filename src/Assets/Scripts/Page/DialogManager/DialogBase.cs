/*
 * Base for modal dialogs. On open it saves and disables input on the current GUIManager and the
 * MenuManager, slides the dialog in, and turns its own input back on when the slide ends. Closing
 * runs the other way: CloseAnimation fades the background and slides out, and its completion calls
 * Close. OnClosed then restores the saved controller states, runs onClose and destroys the dialog.
 */
using UnityEngine;
using System;

public class DialogBase : EX2D_GUIController
{
	public Action onClose;

	/// <summary>
	/// Kept from OnOpened so that OnClosed pops the state on the same instance that was pushed.
	/// </summary>
	private GUIManager mCurrentGUIManager;

	[SerializeField] protected GameObject m_AnimationRootObj;

	/// <summary> Open </summary>
	public void Open(object payload)
	{
		base.Open("None", payload);
	}

	/// <summary> Close </summary>
	public void Close()
	{
		base.Close("None");
	}

	/// <summary> Open完了 </summary>
	public override void OnOpened()
	{
		mCurrentGUIManager = GUIManager.GetInstance();
		if (mCurrentGUIManager != null)
		{
			mCurrentGUIManager.PushControllerState();
			mCurrentGUIManager.ControllerEnabled = false;
		}
		
		MenuManager.GetInstance().PushControllerState();
		MenuManager.GetInstance().ControllerEnabled = false;

		SlideIn();
		
		base.OnOpened();
	}

	/// <summary> Close完了 </summary>
	public override void OnClosed()
	{
		base.OnClosed();
		if (mCurrentGUIManager != null)
		{
			mCurrentGUIManager.PopControllerState();
		}

		MenuManager.GetInstance().PopControllerState();
		
		if(onClose != null)
		{
			onClose();
		}

		Destroy(gameObject);
	}

	// Destory
	private void OnDestroy()
	{
		onClose = null;
	}

	#region button event from templates

	public virtual void PushButton(GameObject go)
	{		
	}

	public virtual void PaymentsSuccess (string productId)
	{
	}

	#endregion

	/// <summary> Dialog 表示アニメーション </summary>
	private void SlideIn()
	{
		if(m_AnimationRootObj == null){
			return;
		}

		m_AnimationRootObj.transform.SetLocalX(800f);
		// iTween calls the oncomplete method by name on the target object, so renaming EndSlideIn
		// or CompleteHandler breaks the chain. With no animation root the slide is skipped and
		// EndSlideIn is never called.
		iTween.MoveTo(m_AnimationRootObj, iTween.Hash("x", 0, "islocal", true, "time", 0.2f, "oncomplete", "EndSlideIn", "oncompletetarget", gameObject, "easetype", iTween.EaseType.easeInOutQuad));
	}

	/// <summary> Dialog 表示アニメーション終了 </summary>
	private void EndSlideIn()
	{
		ControllerEnabled = true;
	}

	/// <summary> Dialog 消去アニメーション </summary>
	protected virtual void CloseAnimation()
	{
		ControllerEnabled = false;
		var uiDialogBG = this.gameObject.GetComponentInChildren<UIAnim_DialogBG>();
		uiDialogBG.FadeOut();
		iTween.MoveTo(m_AnimationRootObj, iTween.Hash("x", -800f, "islocal", true, "time", 0.1f, "delay", 0.1f, "oncomplete", "CompleteHandler", "oncompletetarget", gameObject, "easetype", iTween.EaseType.easeInQuad));
	}

	/// <summary> Dialog 消去アニメーション </summary>
	protected virtual void CloseAnimation(gameSoundBase.seID seID)
	{
		Singleton<gameSoundBase>.Instance.PlaySE(seID, 9999, false);
		CloseAnimation();
	}

	/// <summary> Dialog 消去アニメーション完了 </summary>
	private void CompleteHandler()
	{
		Close();
	}
}
