/*
 * Delays a shot effect's appearance and removal: ShotEffectIn hides the sprite and shows it again
 * after the given wait, and ShotEffectOut destroys the object after its wait plus DestroyTime.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ショットのエフェクト
/// </summary>
public class ShotEffect : MonoBehaviour {

	public float		DestroyTime ;			//消える時間

	/// <summary>
	/// Start
	/// </summary>
	void Start(){

	}

	/// <summary>
	/// 毎フレームの更新
	/// </summary>
	void Update() {
	}

	public void ShotEffectIn( float _WaitTime ) {
		gameObject.GetComponent<exSprite>().enabled = false ;
		gameObject.GetComponent<exSprite>().Commit() ;

		StartCoroutine( "InWaitCheck", _WaitTime ) ;
	}
	private IEnumerator InWaitCheck( float _WaitTime ) {
		yield return new WaitForSeconds( _WaitTime ) ;

		gameObject.GetComponent<exSprite>().enabled = true ;
		gameObject.GetComponent<exSprite>().Commit() ;
	}

	public void ShotEffectOut( float _WaitTime ) {
		StartCoroutine( "OutWaitCheck", _WaitTime ) ;
	}
	private IEnumerator OutWaitCheck( float _WaitTime ) {
		yield return new WaitForSeconds( _WaitTime ) ;

		// Removal is two waits back to back, so ShotEffectOut(0.5) with DestroyTime 1 destroys the
		// object 1.5 seconds after the call.
		StartCoroutine("OutCheck") ;
	}
	//消える機能
	private IEnumerator OutCheck() {
		yield return new WaitForSeconds( DestroyTime ) ;
		Destroy( gameObject );
	}
}
