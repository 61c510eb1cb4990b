/*
 * Declares the local notification IDs; the only member is 1, so 0 is unnamed.
 */
using UnityEngine;

/**
 * ローカル通知のID用Enumの定義
 */
public enum LocalNotificationId {
	LIFE_FULL_RECOVER = 1	// ライフの全回復
}
