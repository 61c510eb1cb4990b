/*
 * Spawns a title bar from a prefab under this object when StartAnimation is called. It copies this
 * object's layer onto the bar and sets its label text. It can chain a follow-up animation before
 * starting the bar's own animation.
 */
using UnityEngine;

/// <summary>
/// タイトル演出インスタンス化
/// </summary>
public class UI_TitleBar_Instantiate : MonoBehaviour {
	
	public GameObject	prefabBar;			// 表示するタイトルバープレハブ
	public string		titleText = string.Empty;			// テキストはセットしなくても消えないようにしておく
	public UIAnim		refNextAnimObj;		// アニメーションの後に始まるアニメーション

	public bool			m_AnimEndMenuEnable = false;	// 終わったとき　メニュー操作を許可する

	public void StartAnimation(){
		GameObject titlebar = Instantiate( prefabBar ) as GameObject;
		titlebar.SetLayerRecursively( this.gameObject.layer );
		
		titlebar.transform.parent = this.gameObject.transform;
		titlebar.transform.localPosition = Vector3.zero;
		
		EX2D_Label label = titlebar.GetComponentInChildren<EX2D_Label>();
		if( label != null)	label.text = titleText;
	
		// This replaces any next list the prefab already had, leaving only this one entry.
		if( refNextAnimObj != null){
			UIAnim_TitleBar anim = titlebar.GetComponentInChildren<UIAnim_TitleBar>();
			anim.next = new System.Collections.Generic.List<UIAnim>();
			anim.next.Add( refNextAnimObj );
		}

		// ウインドウ透けないように
		EX2D_Button button = titlebar.GetComponentInChildren<EX2D_Button>();
		button.CallBackClass = this.gameObject.GetComponentInParents<EX2D_GUIController>();


		titlebar.GetComponentInChildren<UIAnim_TitleBar>().StartAnimation();


		// This runs right after the bar's StartAnimation call returns.
		if( m_AnimEndMenuEnable){
			MenuBase m = this.gameObject.GetComponentInParents<MenuBase>();
			m.ControllerEnabled = true;
		}
	}
}
