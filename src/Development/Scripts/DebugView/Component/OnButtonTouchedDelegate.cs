using UnityEngine;

/**
 * ボタンに対して設定できる以下のイベントの処理を定義
 * OnButtonTouched
 */

// タッチイベントの処理
public delegate void	OnButtonTouchedDelegate( EX2D_Button btn );
