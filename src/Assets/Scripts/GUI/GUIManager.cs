/*
 * Opens screens by finding the prefab named after a GUI controller class, instantiating it under
 * this object and handing it the GUI camera and the open animation and payload. The start screen
 * opens one frame after the scene starts. ControllerEnabled is pushed down to every controller
 * under this object, and PushControllerState and PopControllerState save and restore it as a
 * stack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// シーンの画面（Title_Init, Title_Main, World_Main ...）を開く
/// 画面のプレハブはinspectorで指定する
/// </summary>
public class GUIManager : Singleton<GUIManager>
{
	public Camera m_GUICamera;

	[SerializeField] private GameObject[] m_GUIPrefabs;

	/// <summary>
	/// シーン開始時に開く画面
	/// </summary>
	[SerializeField] private string m_StartGUI;

	private Stack<bool> mControllerStates = new Stack<bool>();
	private bool mControllerEnabled = true;

	// シーンの各オブジェクトの Start が済んでから開く
	IEnumerator Start()
	{
		// Waits one frame before opening the start screen.
		yield return null;
		if (!string.IsNullOrEmpty(m_StartGUI))
		{
			open(m_StartGUI, "None", null);
		}
	}

	public void OpenGUI<T>(string animationName = "None", object payload = null) where T : EX2D_GUIController
	{
		open(typeof(T).Name, animationName, payload);
	}

	private void open(string className, string animationName, object payload)
	{
		// The prefab name must equal the class name, so OpenGUI<World_Menu> needs a prefab called
		// "World_Menu"; the first match in the array wins.
		var prefab = System.Array.Find(m_GUIPrefabs, p => p.name == className);
		if (prefab == null)
		{
			Debug.LogError("Prefab not found: " + className);
			return;
		}
		if (m_GUICamera == null)
		{
			// When no camera is set in the inspector, one is looked up by the "GUICamera" tag and
			// kept for later calls.
			m_GUICamera = GameObject.FindWithTag("GUICamera").GetComponent<Camera>();
		}

		var controller = PrefabHelper.Instantiate(prefab, gameObject).GetComponent<EX2D_GUIController>();
		controller.GUICamera = m_GUICamera;
		controller.Open(animationName, payload);
	}

	public bool ControllerEnabled
	{
		get { return mControllerEnabled; }
		set
		{
			mControllerEnabled = value;
			// Only reaches controllers that exist now; a screen opened later does not get the
			// value through this setter.
			foreach (var controller in GetComponentsInChildren<EX2D_GUIController>())
			{
				controller.ControllerEnabled = value;
			}
		}
	}

	public void PushControllerState()
	{
		mControllerStates.Push(ControllerEnabled);
	}

	public void PopControllerState()
	{
		// Popping an empty stack leaves the current value unchanged.
		if (mControllerStates.Count > 0) ControllerEnabled = mControllerStates.Pop();
	}
}
