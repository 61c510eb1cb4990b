/*
 * Keeps comic prefabs keyed by object name and opens one by its comic class name, so each prefab
 * must be named after its ComicBase subclass. The instance is placed under this manager, given the
 * GUI camera and the close callback, then opened with the payload.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ComicManager : Singleton<ComicManager>
{
	[SerializeField] public Camera m_GUICamera;
	[SerializeField] private GameObject[] m_MenuPrefabs;

	private Dictionary<string, GameObject> mCommicPrefabDict;

	protected override void Initialize()
	{
		base.Initialize();
		mCommicPrefabDict = new Dictionary<string, GameObject>();
		for (int i = 0, length = m_MenuPrefabs.Length; i < length; ++i)
		{
			// Dictionary.Add throws if two prefabs share a name.
			mCommicPrefabDict.Add(m_MenuPrefabs[i].name, m_MenuPrefabs[i]);
		}
	}
	
	public ComicBase Open<T>(Action onClose) where T : ComicBase
	{
		return this.Open<T>(null, onClose);
	}
	
	public ComicBase Open<T>(object payload, Action onClose) where T : ComicBase
	{
		var innerName = typeof(T).Name;
		if (!mCommicPrefabDict.ContainsKey(innerName))
		{
			Debug.LogError("Prefab not found: " + innerName);
			return null;
		}
		
		if (m_GUICamera == null)
		{
			m_GUICamera = GameObject.Find("GUICamera").GetComponent<Camera>();
		}

		GameObject prefab = mCommicPrefabDict[innerName];
		var obj = PrefabHelper.Instantiate(prefab, gameObject);
		var controller = obj.GetComponent<ComicBase>();

		controller.GUICamera = m_GUICamera;
		controller.onClose = onClose;
		controller.Open(payload);
		return controller;
	}
}
