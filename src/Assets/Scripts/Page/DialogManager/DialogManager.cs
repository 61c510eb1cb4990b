/*
 * Opens dialog prefabs by class name under this object, one at a time. When a dialog is already
 * showing, the new one is queued on that dialog's onClose and the old one is closed first. The new
 * dialog is therefore built only after the old one's OnClosed has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DialogManager : Singleton<DialogManager>
{
	[SerializeField] public Camera m_GUICamera;
	[SerializeField] private GameObject[] m_DialogPrefabs;

	private Dictionary<string, GameObject> mDialogPrefabDict;

	public void Open<T>(Action onClose) where T : DialogBase
	{
		this.Open<T>(null, onClose);
	}

	public void Open<T>(object payload, Action onClose) where T : DialogBase
	{
		var innerName = typeof(T).Name;

		if (!mDialogPrefabDict.ContainsKey(innerName))
		{
			Debug.LogError("Prefab not found: " + innerName);
			return;
		}

		if (m_GUICamera == null)
		{
			m_GUICamera = GameObject.Find("GUICamera").GetComponent<Camera>();
		}

		var OnDialogOpen = new Action(() =>
		{
			var prefab = mDialogPrefabDict[innerName];
			var obj = PrefabHelper.Instantiate(prefab, gameObject);
			var component = obj.GetComponent<T>();
			
			component.GUICamera = m_GUICamera;
			component.onClose = onClose;
			component.Open(payload);
		});

		// Searches the children of this manager; Unity's GetComponentInChildren skips inactive
		// objects by default.
		var dialog = gameObject.GetComponentInChildren<DialogBase>();
		if(dialog != null)
		{
			dialog.onClose += OnDialogOpen;
			dialog.Close();
		}
		else
		{
			OnDialogOpen();
		}
	}

	protected override void Initialize ()
	{
		mDialogPrefabDict = new Dictionary<string, GameObject>();
		for (int i = 0, length = m_DialogPrefabs.Length; i < length; ++i)
		{
			mDialogPrefabDict.Add(m_DialogPrefabs[i].name, m_DialogPrefabs[i]);
		}
	}

	public bool IsDialog
	{
		// True while any child, dialog or not, sits under the manager.
		get { return transform.childCount > 0; }
	}
	
	public void Kill ()
	{
		foreach (Transform t in transform)
		{
			Destroy(t.gameObject);
		}
	}
}
