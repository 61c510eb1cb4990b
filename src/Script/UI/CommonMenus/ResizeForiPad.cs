using UnityEngine;

/// <summary>
/// リサイズベースクラス
/// </summary>
public class ResizeForiPad : MonoBehaviour {

	protected EX2D_ScrollView_Helper scrolHelper;


	// Use this for initialization
	void Start () {
		Destroy( this );
	}

	/// <summary>
	/// 初期設定
	/// </summary>
	protected virtual void Initialize(){
		scrolHelper = this.gameObject.GetComponentInChildren<EX2D_ScrollView_Helper>();
	}

	/// <summary>
	/// タブランキングの背景サイズ変更
	/// </summary>
	/// <param name="window"></param>
	/// <param name="y"></param>
	/// <param name="x"></param>
	protected void ResizeRankingWindow(GameObject window, float y = 0.52f, float x = 0.58f){

		PanelViewport panelViewport = window.GetComponent<PanelViewport>();
		if( panelViewport == null){
			panelViewport = window.AddComponent<PanelViewport>();
		}

		// ビューポート変更
		panelViewport.Viewport = new Vector2( x, y );
		
		// 大きさ変更
		window.transform.localScale = new Vector3( 0.99f, 0.99f, 1.0f );

	}

	/// <summary>
	/// GUIのクリップを再設定
	/// Scaleが１で無い場合にパネルの位置を変更すると表示が乱れる
	/// </summary>
	public void ResetGUIClip(){
	}
}
