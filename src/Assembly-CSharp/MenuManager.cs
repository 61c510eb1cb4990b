/*
 * Creates menu prefabs by type name as children of this object and keeps a stack of
 * controller-enabled states. Initialize keys the serialized prefab array by GameObject name, so
 * Open<T> finds a prefab only when its name equals the class name of T. Open instantiates the
 * prefab, gives it the GUI camera and close callback, and calls MenuBase.Open with the payload.
 * ControllerEnabled pushes its flag to every active child menu, and PushControllerState and
 * PopControllerState save and restore it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 任意のプレハブインスタンスを生成し、表示するクラス
/// そのプレハブのクラスはinspecterで指定する
/// </summary>
public class MenuManager : Singleton<MenuManager> {

    [SerializeField]
    public Camera m_GUICamera;

    [SerializeField]
    private GameObject[] m_MenuPrefabs;
    Dictionary< string, GameObject > mMenuPrefabDict;

    /// <summary>
    /// AndoidのバックキーがあるからTouchGUIコンポーネント単独の利用はまずい
    /// </summary>
    Stack<bool> mControllerStates = new Stack<bool>();

    [SerializeField]
    bool m_ControllerEnabled = true;

    /// <summary>
    /// 型引数に開くプレハブのクラスを指定し、引数に閉じた時のコールバック関数を指示する
    /// </summary>
    /// <param name="onClose">閉じた時のコールバック関数</param>
    public MenuBase Open<T>(Action onClose) where T : MenuBase
    {
        return Open<T>(null, onClose);
    }

    public MenuBase Open<T>(object payload, Action onClose) where T : MenuBase
    {
        // テンプレートの指定済みの型からクラス名取得
        string className = typeof(T).Name;

        GameObject prefab = null;
        // 存在チェック
        if( !mMenuPrefabDict.ContainsKey( className )) {
			Debug.LogError("Prefab not found: " + className );
            return null;
        }

        // The camera is found lazily by the object name "GUICamera" on the first Open that needs
        // it.
        if (m_GUICamera == null)
            m_GUICamera = GameObject.Find("GUICamera").GetComponent<Camera>();

        prefab = mMenuPrefabDict[ className ];


        // プレハブを生成１
        var go = PrefabHelper.Instantiate( prefab, gameObject );
        // The prefab's root must carry a MenuBase component, or the next line throws.
        var comp = go.GetComponent<MenuBase>();
        comp.GUICamera = m_GUICamera;
        comp.onClose = onClose;
        comp.Open(payload);

        return comp;
    }
    
    protected override void Initialize()
    {

        mMenuPrefabDict = new Dictionary<string, GameObject>();
        // 登録したオブジェクトからクラス名をもとに辞書配列を作る
        for( int i = 0, len = m_MenuPrefabs.Length; i < len; i++ ) {
			// Two prefabs with the same name make Add throw ArgumentException.
			mMenuPrefabDict.Add(m_MenuPrefabs[i].name, m_MenuPrefabs[i]);
        }



    }
    public bool ControllerEnabled
    {
    	get
    	{
    		return m_ControllerEnabled;
    	}
    	set
    	{
    		m_ControllerEnabled = value;
    		// GetComponentsInChildren without includeInactive already skips inactive objects. The
    		// activeSelf check then leaves out menus whose own object is turned off.
    		MenuBase[] comps = gameObject.GetComponentsInChildren<MenuBase>();
    		foreach(MenuBase comp in comps)
    		{
    			if(comp.gameObject.activeSelf)
    			{
    				comp.ControllerEnabled = value;
    			}
    		}
    	}
    }
    public void PushControllerState()
    {
    	mControllerStates.Push(ControllerEnabled);
    }
    public void PopControllerState()
    {
    	// Popping an empty stack does nothing and leaves ControllerEnabled unchanged.
    	if(mControllerStates.Count > 0)ControllerEnabled = mControllerStates.Pop();
    }

    public void Kill()
    {
		// Destroys the object of every active child menu. Each one's OnClosed does not run, so its
		// onClose callback is not called.
		MenuBase[] comps = gameObject.GetComponentsInChildren<MenuBase>();
		foreach(MenuBase comp in comps)
		{
			Destroy(comp.gameObject);
		}
    }
}
