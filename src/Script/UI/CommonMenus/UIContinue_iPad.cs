using UnityEngine;

/// <summary>
/// コンテニュー画面
/// </summary>
public class UIContinue_iPad : MonoBehaviour {

	public Transform	rerItemDisp;		// 親オブジェクト
	
	// Use this for initialization
	void Awake () {
		Destroy( this );
	}
}
