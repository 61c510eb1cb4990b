using UnityEngine;

/**
 * ボタンに対して設定できる以下のイベントの処理を定義
 * OnButtonLongPressed
 */

// 長押しイベントの処理
public delegate void OnButtonLongPressedDelegate( EX2D_Button btn );
