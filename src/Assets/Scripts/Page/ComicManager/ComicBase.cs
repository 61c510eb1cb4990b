/*
 * Shows a comic page and steps through its animations. Open resets the step index and, when there
 * are animations, adds an invisible full-screen button. Each press on it plays the next animation,
 * and the press after the last one closes the controller. Subclasses finish through ComicClose,
 * which runs onClose and destroys the object, and can run their own teardown in Destroyed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ComicBase : EX2D_GUIController
{
	public Action onClose;

	private readonly string nextButtonName = "NextButton";
	private int nextAnimIndex = 0;
	/// <summary>
	/// Played one per press in list order: with three entries, presses one to three play indexes 0,
	/// 1 and 2, and the fourth press closes.
	/// </summary>
	public List<Animation> nextAnimList = new List<Animation>();

	public virtual void Open(object payload)
	{
		Open("None", payload);

		nextAnimIndex = 0;
		
		if(nextAnimList.Count == 0)
		{
			//ボタンなし
			return;
		}

		CreateNextButton();
	}
	
	public override void OnOpened()
	{
		base.OnOpened();
	}

	private void CreateNextButton()
	{
		//ボタン作成
		GameObject nextButton = new GameObject(nextButtonName);
		nextButton.SetLayerRecursively(Layer.GUI);
		EX2D_Button e2b = nextButton.AddComponent<EX2D_Button>();
		e2b.CallBackClass = this;			
		BoxCollider collider = nextButton.AddComponent<BoxCollider>();
		collider.size = new Vector3(2000f, 1000f, -1);
		nextButton.transform.parent = transform;
		nextButton.transform.localPosition = Vector3.zero;
		nextButton = null;
	}

	public override void OnButtonPressed (EX2D_Button iButton)
	{
		if (iButton.name != nextButtonName)
		{
			return ;
		}

		if (nextAnimList.Count <= nextAnimIndex)
		{
			ControllerEnabled = false;
			Close("None");
			return;
		}

		if (nextAnimList[nextAnimIndex] == null)
		{
			return ;
		}

		nextAnimList[nextAnimIndex].Play();
		
		nextAnimIndex ++;

	}

	protected void ComicClose()
	{
		if(onClose != null)
		{
			onClose();
		}
		
		Destroy(gameObject);
	}

	protected Camera MenuCamera
	{
		get { return Singleton<MenuManager>.Instance.m_GUICamera; }
	}

	private void OnDestroy()
	{
		onClose = null;
		Destroyed();
	}

	protected virtual void Destroyed()
	{
	}

}
