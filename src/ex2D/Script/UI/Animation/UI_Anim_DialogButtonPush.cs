using UnityEngine;

/// <summary>
/// ボタンを押したとき　ダイアログ背景がボタン名に合わせて文字列を変化させる
/// </summary>
public class UI_Anim_DialogButtonPush : MonoBehaviour {
	
	private DialogBase	dialog;
	
	// Use this for initialization
	void Start () {
		if( dialog != null)   return;
		
		dialog = GetDialogController( transform.parent );
		
	}

    /// <summary>
    /// 親からクラス名検索
    /// </summary>
    /// <param name="p"></param>
    private DialogBase GetDialogController(Transform p) {
        DialogBase component = p.GetComponent<DialogBase>();
        if (component == null) {
            return GetDialogController( p.parent );
        }

        return component;
    }

    /// <summary>
    /// ボタンを押す
    /// </summary>
    public void PushButton(){
		gameSoundBase.GetInstance().PlaySE( gameSoundBase.seID.BUTTON );
		dialog.PushButton( this.gameObject );
	}
}
