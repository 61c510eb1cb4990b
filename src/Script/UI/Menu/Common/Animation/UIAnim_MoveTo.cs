/*
 * Plays an entrance slide. On Awake it records the position set in the scene as the goal, jumps to
 * the configured start x and y while keeping z, and tweens back to the goal after the delay. On
 * completion it snaps to the goal and may notify a callback object.
 */
using UnityEngine;

/// <summary>
/// 座標から座標へ移動させるアニメーション
/// </summary>
public class UIAnim_MoveTo : MonoBehaviour {

	[SerializeField] Vector2			m_StartPoints;
	[SerializeField] float				m_DelayTime;
	[SerializeField] float				m_AnimTime;

	[SerializeField] iTween.EaseType	m_Easing;		// 移動のイージングタイプ

	[SerializeField] GameObject			m_CallBackObject;		// コールバックを広報するオブジェクト
	[SerializeField] string				m_FuncName;				// コールバック時の関数名

	Vector3	m_GoalPoints;


	// Use this for initialization
	void Awake () {

		// This is read before the jump, so the goal is where the object was placed.
		m_GoalPoints = this.transform.localPosition;

		// スタート地点へ移動
		this.transform.localPosition = new Vector3( m_StartPoints.x, m_StartPoints.y, this.transform.localPosition.z );

		// 本来の座標へ移動アニメーション
		iTween.MoveTo( gameObject, iTween.Hash(					new object[]{
										"x",			m_GoalPoints.x,
										"y",			m_GoalPoints.y,
										"islocal",		true,
										"time",			m_AnimTime,
										"delay",		m_DelayTime,
										"oncomplete",	"CompleteHandler",
										"easetype",		m_Easing
		} ) );

	}
	
	private void CompleteHandler(){
		this.transform.localPosition = m_GoalPoints;

		if( m_CallBackObject == null)	return ;
		if( m_FuncName.Length == 0)		return;

		// With DontRequireReceiver, a target that lacks the named method is skipped without an
		// error.
		m_CallBackObject.SendMessage( m_FuncName, this.gameObject, SendMessageOptions.DontRequireReceiver );
	}
}
