using UnityEngine;

/**
 * ポップアップに対して設定できる以下のイベントの処理を定義
 * OnCloseCallBack
 */

// 閉じる際のイベント処理
public delegate void OnCloseCallBackDelegate();
