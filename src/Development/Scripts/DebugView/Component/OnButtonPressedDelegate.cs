using UnityEngine;

/**
 * ボタンに対して設定できる以下のイベントの処理を定義
 * OnButtonPressed
 */

// 押下イベントの処理
public delegate void OnButtonPressedDelegate( EX2D_Button btn );
