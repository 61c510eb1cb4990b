/*
 * Covers the camera view with a quad that two animation clips fade, and ties the connecting
 * indicator to it. FadeIn plays the In clip and starts the indicator. FadeOut waits in the Wait
 * coroutine, then plays the Out clip and ends the indicator. SetFade stores one completion
 * callback, and OnCompleteFade runs it once; while it is pending, FadeIn is ignored and FadeOut
 * queues itself as a retry.
 */
using UnityEngine;
using System.Collections;
using System;

public class CommonFade : Singleton<CommonFade>
{
	internal enum FadeType : byte
	{
		Out,
		In,
	}

	public Camera cam;
	public Animation anim;
	readonly string[] animName = {
		"UI_Anim_CommonFadeOut",
		"UI_Anim_CommonFadeIn",
	};
	

	private System.Action onCompleteAction;
	private System.Action onCompletePrevAction;

	/// <summary>
	/// Starts true and is cleared when Wait finishes; only FadeIn sets it again, so a second
	/// FadeOut with no FadeIn in between is dropped.
	/// </summary>
	private bool fadeIn = true;

	void Start()
	{
		var cameraH = cam.orthographicSize * 2;
		var cameraW = cam.orthographicSize * cam.aspect * 2;
	
		// The quad covers the camera view plus a 10-unit margin: orthographicSize 5 and aspect 1.5
		// give a scale of (25, 20, 1).
		transform.localScale = new Vector3(cameraW + 10, cameraH + 10, 1);
		transform.localPosition = new Vector3(0, 0, cam.nearClipPlane + 0.5f);
	}

	public bool IsFade
	{
		get
		{
			return GetComponent<Animation>().isPlaying;
		}
	}
	
	public void FadeOut(System.Action onComplete=null, float onConnectingAnimTime = 1.0f)
	{
		if (fadeIn == false)
		{
			return ;
		}

		if(onCompleteAction != null)
		{
			onCompletePrevAction = () => FadeOut(onComplete, onConnectingAnimTime);
			return ;
		}
		
		SetFade(onComplete);

		StartCoroutine(Wait(onConnectingAnimTime));

		onCompletePrevAction = null;
	}
	
	public void FadeIn(System.Action onComplete=null, float onConnectingAnimTime = 1.0f)
	{
		if(onCompleteAction != null)
		{
			return;
		}

		fadeIn = true;
		
		SetFade(onComplete);

		anim.Play(animName[(int)FadeType.In]);
		
		if(onConnectingAnimTime > 0.1f)
		{
			Singleton<ConnectingAnimation>.Instance.StartAnimation();
		}
	}

	IEnumerator Wait(float onConnectingAnimTime = 1.0f)
	{
		float waitTime = onConnectingAnimTime;
		while (waitTime > 0)
		{	
			waitTime -= Time.deltaTime;
			yield return 0;
		}

		Singleton<UIBlurPlane>.Instance.ResetTexture();

		anim.Play(animName[(int)FadeType.Out]);

		Singleton<ConnectingAnimation>.Instance.EndAnimation();

		fadeIn = false;
	}
	
	public void OnCompleteFade()
	{
		if(onCompleteAction != null)
		{
			onCompleteAction();
			onCompleteAction = null;
		}

		if(onCompletePrevAction != null)
		{
			onCompletePrevAction();
		}
	}
	
	void SetFade(System.Action act)
	{
		cam.enabled = true;
		this.gameObject.SetActive(true);
		onCompleteAction = act;
	}
}
