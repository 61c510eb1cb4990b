using UnityEngine;

/// <summary>
/// アンロックリクエスト -> ipad用座標に変更 -> この処理不必要に
/// </summary>
public class RequestUnlock_iPad : MonoBehaviour {
	
	public Transform	refCenter;
	public Transform	refLeft;
	public Transform	refRight;
	
	// Use this for initialization
	void Start () {
		// Removes only this component on its first frame; the GameObject and the three references
		// stay.
		Destroy(this);
	}
}
