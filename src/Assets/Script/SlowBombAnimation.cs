/*
 * Grows the assigned exSprite to 100 by 30, width first and then height, then fades it out and
 * destroys the object. On removal it sets a slow wait of 0.05 on GameBase and, unless IsEffectOnly
 * is set, calls setIsBlockMove(true) and GameBase_TimeCountStop(false).
 */
using UnityEngine;
using System.Collections;

/// <summary>
///スローボムのエフェクト
/// </summary>
public class SlowBombAnimation : MonoBehaviour {

	public exSprite	exsp ;

	private float	XEndScale ;
	private float	x_scale;
	private float	xupval;

	private float	YEndScale;
	private float	y_scale;
	private float	yupval;


	private bool	IsCountAnimation ;

	private float 	alphaColor 		= 1.0f;
	private bool	IsScaleChangeIn	= true;

	public bool		IsEffectOnly;

	// Use this for initialization
	void Start () {
		StartCoroutine("CountAnimation");
	}
	
	// Update is called once per frame
	void Update () {
	}

	private void setParam() {

		XEndScale		= 100 ;
		YEndScale		= 30 ;


		x_scale			= 0.5f ;
		y_scale			= 0.1f ;
		xupval			= 0.1f;
		yupval			= 0.5f;

		alphaColor		= 1.0f;

		exsp.color	= new Color( 1, 1, 1, 0 ) ;
		exsp.scale	= new Vector2( x_scale, y_scale ) ;
		exsp.Commit() ;
	}

	//ドアを開けた枠表示スケール
	private void ScaleChangeIn() {

		// Both xupval and x_scale grow, using the old x_scale: from 0.5 and 0.1, xupval becomes
		// 0.25 and x 0.75, then 0.5375 and about 1.29, so the width speeds up until it is clamped
		// at 100.
		x_scale += xupval += 0.1f + xupval * x_scale ;
		if( x_scale >= XEndScale ) {
			x_scale		= XEndScale ;
			// Height grows only once the width is at its end; yupval rises by 0.1 each step, so y
			// goes 0.1, 0.7, 1.4, 2.2 and on until it is clamped at 30.
			y_scale += yupval += 0.1f ;
			if( y_scale >= YEndScale  ) {
				y_scale		= YEndScale ;
				IsScaleChangeIn	= false ;
			}
		}

		exsp.color	= new Color( 1, 1, 1, alphaColor ) ;
		exsp.scale	= new Vector2( x_scale, y_scale ) ;
		exsp.Commit() ;

	}

	//ドアを開けた枠を消す
	private void ScaleChangeOut() {
	
		alphaColor -= 0.1f;
		if( alphaColor <= 0 ) {
			alphaColor 		= 0 ;
			Singleton<GameBase>.GetInstance().setSlowWait( 0.05f ) ;

			if( IsEffectOnly == false  ) {
				Singleton<GameBase>.GetInstance().setIsBlockMove( true );
				Singleton<GameBase>.GetInstance().GameBase_TimeCountStop( false );
			}
			Destroy( gameObject ) ;
		}
		else{
			exsp.color	= new Color( 1, 1, 1, alphaColor ) ;
			exsp.scale	= new Vector2( x_scale, y_scale ) ;
			exsp.Commit() ;
		}
	}


	//カウントダウン
	private IEnumerator CountAnimation() {

		IsCountAnimation	= true ;

		//パラメータセット
		setParam() ;

		while( IsCountAnimation ) {

			if( IsScaleChangeIn ) {
				//開く演出
				ScaleChangeIn() ;
			}
			else{
				//閉じる演出
				ScaleChangeOut() ;
			}
			yield return new WaitForSeconds( 0 );
		}
	}
}
