/*
 * Sets the X scroll boost of both layers' BGControllers to the inspector speeds when the clear run
 * starts, and back to zero when it stops.
 */
using UnityEngine;

public class BGbase : MonoBehaviour {
	public GameObject BG1Obj;
	public GameObject BG2Obj;

	public Vector2 ClearScrollSpeed_BG1 ;
	public Vector2 ClearScrollSpeed_BG2 ;

	// クリア時のみ
	// 演出用
	public void ClearRunStart() {

		// クリア演出が開始された場合BGスクロールスピード変更
		BG2Obj.GetComponent<BGController>().setExMoveValX(ClearScrollSpeed_BG2.x);
		BG1Obj.GetComponent<BGController>().setExMoveValX(ClearScrollSpeed_BG1.x);
	}
	
	// クリア時のみ
	public void ClearRunStop() {
		// クリア演出が終了した場合BGスクロールスピード変更
		BG2Obj.GetComponent<BGController>().setExMoveValX(0f);
		BG1Obj.GetComponent<BGController>().setExMoveValX(0f);
	}
}
