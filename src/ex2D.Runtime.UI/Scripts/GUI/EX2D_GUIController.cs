/*
 * Base for screens that share one static input pass. The first controller to update in a frame
 * reads Escape and the first touch. It finds the button under the finger by raycasting through the
 * active screens' cameras, highest depth first. It calls OnButtonTouched when the touch begins and
 * OnButtonPressed when the touch is released over the same button. A static list keeps controllers
 * in opening order, and the last active one receives Escape. Open and Close switch input off while
 * their animation plays. OnOpened switches it back on, so taps during an animation are ignored.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 画面（メニュー・ダイアログ・GUI）の基底クラス
/// タッチをGUIカメラのレイキャストでボタンに届け、バックキーを一番上の画面に届ける
/// </summary>
public class EX2D_GUIController : MonoBehaviour
{
	/// <summary>
	/// バックキーはこの名前のボタンの押下として届く
	/// </summary>
	public const string BackKeyName = "BackKey";

	public Camera GUICamera;
	public object payloadObject;
	public int animEnd;
	public bool BackKeyEnabled;

	protected GameObject dummyBackKeyButton;

	private bool mControllerEnabled = true;
	private Stack<bool> mControllerStates = new Stack<bool>();

	// 開いた順（最後が一番上）
	private static List<EX2D_GUIController> sControllers = new List<EX2D_GUIController>();
	/// <summary>
	/// Frame of the last input pass. When several controllers update in one frame, input is handled
	/// only once.
	/// </summary>
	private static int sInputFrame = -1;
	/// <summary>
	/// These three fields hold the state of the current touch: the button hit when the touch began,
	/// the controller that receives moves, and whether a consumed drag cancelled the press.
	/// </summary>
	private static EX2D_Button sTouchedButton;
	private static EX2D_GUIController sTouchTarget;
	private static bool sDragged;

	public virtual bool ControllerEnabled
	{
		get { return mControllerEnabled; }
		set { mControllerEnabled = value; }
	}

	/// <summary>
	/// Push and Pop nest: each Pop restores the value saved by the matching Push. A Pop with
	/// nothing saved leaves ControllerEnabled unchanged.
	/// </summary>
	public void PushControllerState()
	{
		mControllerStates.Push(ControllerEnabled);
	}

	public void PopControllerState()
	{
		if (mControllerStates.Count > 0) ControllerEnabled = mControllerStates.Pop();
	}

	public void Open(string animationName, object payload)
	{
		payloadObject = payload;
		gameObject.SetActive(true);
		ControllerEnabled = false;
		// Removing and then adding moves a reopened screen to the top instead of listing it twice.
		sControllers.Remove(this);
		sControllers.Add(this);
		PlayOpenAnimation(animationName);
	}

	public void Close(string animationName = "None")
	{
		// The controller stays in the list until OnClosed runs after the animation. Until then the
		// base OnEscape does nothing, because input is off.
		ControllerEnabled = false;
		PlayCloseAnimation(animationName);
	}

	protected virtual void PlayOpenAnimation(string animationName)
	{
		StartCoroutine(playAnimation(animationName, OnOpened));
	}

	protected virtual void PlayCloseAnimation(string animationName)
	{
		StartCoroutine(playAnimation(animationName, OnClosed));
	}

	// "None" ならすぐに、そうでなければアニメーションが終わってから done を呼ぶ
	private IEnumerator playAnimation(string animationName, Action done)
	{
		var anim = GetComponent<Animation>();
		// Play returns false when the clip cannot be played, so in that case done also runs at
		// once.
		if (animationName != "None" && anim != null && anim.Play(animationName))
		{
			while (anim.IsPlaying(animationName)) yield return null;
		}
		done();
	}

	public virtual void OnOpened()
	{
		ControllerEnabled = true;
	}

	public virtual void OnClosed()
	{
		// Only removes the controller from the list. If its GameObject stays active, Update adds
		// it again at the front, below every opened screen.
		sControllers.Remove(this);
	}

	public virtual void OnButtonPressed(EX2D_Button iButton)
	{
	}

	public virtual void OnButtonTouched(EX2D_Button iButton)
	{
	}

	/// <summary>
	/// バックキー：バックキー名のボタンが押されたことにする
	/// </summary>
	public virtual void OnEscape()
	{
		if (!ControllerEnabled) return;
		// Escape reaches subclasses as a press of a child button named BackKeyName. The button is
		// created on first use and reused afterwards.
		if (dummyBackKeyButton == null)
		{
			dummyBackKeyButton = new GameObject(BackKeyName);
			dummyBackKeyButton.AddComponent<EX2D_Button>().CallBackClass = this;
			dummyBackKeyButton.transform.parent = transform;
		}
		OnButtonPressed(dummyBackKeyButton.GetComponent<EX2D_Button>());
	}

	/// <summary>
	/// ドラッグ。true を返すとボタンの押下は取り消される
	/// </summary>
	protected virtual bool OnTouchMoved(Vector3 inputPosition, Vector3 deltaPosition)
	{
		return false;
	}

	protected virtual void VirtualUpdate()
	{
	}

	protected void beginConnectingAnimation()
	{
		ControllerEnabled = false;
		Singleton<ConnectingAnimation>.Instance.StartAnimation();
	}

	protected void endConnectingAnimation()
	{
		Singleton<ConnectingAnimation>.Instance.EndAnimation();
		ControllerEnabled = true;
	}

	void Update()
	{
		// A controller that is not in the list joins at index 0, so opened screens stay above it.
		// This covers a controller that was never opened or has been closed.
		if (!sControllers.Contains(this)) sControllers.Insert(0, this);
		if (sInputFrame != Time.frameCount)
		{
			sInputFrame = Time.frameCount;
			processInput();
		}
		VirtualUpdate();
	}

	private static EX2D_GUIController topmost()
	{
		// Destroyed Unity objects compare equal to null, so they are purged here before the
		// lookup.
		sControllers.RemoveAll(c => c == null);
		// The last active entry wins. The result is null when no listed controller is active.
		return sControllers.LastOrDefault(c => c.gameObject.activeInHierarchy);
	}

	private static void processInput()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			var top = topmost();
			if (top != null) top.OnEscape();
		}
		if (Input.touchCount == 0) return;

		// Only the first touch is followed; other fingers are ignored.
		var touch = Input.GetTouch(0);
		// Stationary and Canceled phases change nothing. After Canceled, the touched button stays
		// recorded until the next Began.
		switch (touch.phase)
		{
		case TouchPhase.Began:
			sTouchedButton = buttonAt(touch.position);
			// A touch on empty space goes to the topmost screen, so that screen can still receive
			// drags.
			sTouchTarget = sTouchedButton != null ? receiver(sTouchedButton) : topmost();
			sDragged = false;
			if (sTouchedButton != null && sTouchTarget != null && sTouchTarget.ControllerEnabled && sTouchedButton.IsEnabled)
			{
				sTouchTarget.OnButtonTouched(sTouchedButton);
			}
			break;
		case TouchPhase.Moved:
			if (sTouchTarget != null && sTouchTarget.ControllerEnabled
				&& sTouchTarget.OnTouchMoved(touch.position, touch.deltaPosition))
			{
				// Once the target consumes any move, the release no longer counts as a press.
				sDragged = true;
			}
			break;
		case TouchPhase.Ended:
			// The record is cleared first, so a second Ended does nothing. A press needs no
			// consumed drag and a release over the very button that was touched.
			var button = sTouchedButton;
			sTouchedButton = null;
			if (button == null || sDragged || buttonAt(touch.position) != button) break;
			// The receiver and both enable flags are checked again at release time, because they
			// may have changed since the touch began.
			var target = receiver(button);
			if (target != null && target.ControllerEnabled && button.IsEnabled)
			{
				target.OnButtonPressed(button);
			}
			break;
		}
	}

	private static EX2D_GUIController receiver(EX2D_Button button)
	{
		// CallBackClass wins. Otherwise GetComponentInParents is searched from the button's
		// GameObject.
		return button.CallBackClass != null ? button.CallBackClass : button.gameObject.GetComponentInParents<EX2D_GUIController>();
	}

	// 画面のカメラを手前から順にレイキャストし、最初に当たったボタンを返す
	private static EX2D_Button buttonAt(Vector2 position)
	{
		// Each active controller gives its GUICamera, or the camera tagged GUICamera when
		// GUICamera is unset. Duplicates are merged and disabled cameras dropped.
		var cameras = sControllers.Where(c => c != null && c.gameObject.activeInHierarchy)
			.Select(c => c.GUICamera != null ? c.GUICamera : defaultCamera())
			.Where(c => c != null && c.enabled).Distinct().OrderByDescending(c => c.depth);
		foreach (var camera in cameras)
		{
			RaycastHit hit;
			// Each camera's culling mask is used as the layer mask. The first camera that hits any
			// collider ends the search, so a hit object without EX2D_Button returns null even if a
			// button lies beneath it.
			if (Physics.Raycast(camera.ScreenPointToRay(position), out hit, Mathf.Infinity, camera.cullingMask))
			{
				return hit.collider.GetComponent<EX2D_Button>();
			}
		}
		return null;
	}

	private static Camera defaultCamera()
	{
		var go = GameObject.FindWithTag("GUICamera");
		return go != null ? go.GetComponent<Camera>() : null;
	}
}
