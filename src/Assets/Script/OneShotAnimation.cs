/*
 * Shows a notice on the assigned exSprite in two phases: it shrinks from a wide, thin shape to
 * unit scale while fading in, then slides left, flattens and fades out until the object destroys
 * itself. CountAnimation runs one phase step per pass and holds while the game is paused before
 * the room limit is reached.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// １部屋で終わったお知らせ
/// </summary>
public class OneShotAnimation : MonoBehaviour {

	public exSprite	exsp ;

	private float	XEndScale ;
	private float	x_scale;
	private float	xupval;

	private float	YEndScale;
	private float	y_scale;
	private float	yupval;

	private float	offsetX;


	private bool	IsCountAnimation ;

	private float 	alphaColor 		= 1.0f;
	private bool	IsScaleChangeIn	= true;

	// Use this for initialization
	void Start () {
		StartCoroutine("CountAnimation");
	}

	/// <summary>
	/// The sprite starts invisible, but alphaColor starts at 0.5, so the first step already shows
	/// it at 0.525.
	/// </summary>
	private void setParam() {

		XEndScale		= 1.00f;
		YEndScale		= 1.00f;


		x_scale			= 32;
		y_scale			= 0.02f;
		xupval			=  6.5f;
		yupval			=  0.25f;

		alphaColor		= 0.5f;

		exsp.color	= new Color( 1, 1, 1, 0 ) ;
		exsp.scale	= new Vector2( x_scale, y_scale ) ;
		exsp.Commit() ;
	}

	//ドアを開けた枠表示スケール
	private void ScaleChangeIn() {

		x_scale -= xupval;
		y_scale -= yupval;

		// x goes 32, 25.5, 19, 12.5, 6, then clamps to 1; y is already below 1 and clamps on the
		// first step.
		if( y_scale <= YEndScale ) {
			y_scale	= YEndScale ;
		}
		if( x_scale <= XEndScale ) {
			x_scale	= XEndScale ;
		}

		alphaColor		+= 0.025f ;
		if( alphaColor >= 1 ) {
			alphaColor		= 1 ;
			y_scale			= YEndScale  ;
			x_scale			= XEndScale ;
			IsScaleChangeIn	= false ;
		}
		exsp.color	= new Color( 1, 1, 1, alphaColor ) ;
		exsp.scale	= new Vector2( x_scale, y_scale ) ;
		exsp.Commit() ;

	}

	//ドアを開けた枠を消す
	private void ScaleChangeOut() {
		// The offset moves 480 further left per step, and alpha falling 0.1 per step ends the
		// phase after about ten steps.
		offsetX -= 480;
		y_scale -=  0.25f  ;
		x_scale +=  2.6f ;
		if(y_scale <= 0 ) {
			y_scale 		= 0 ;
		}
		if(x_scale >= 8 ) {
			x_scale 		= 8 ;
		}

		alphaColor -= 0.1f;
		if( alphaColor <= 0 ) {
			alphaColor 		= 0 ;
			Destroy( gameObject ) ;
		}
		else{
			exsp.color	= new Color( 1, 1, 1, alphaColor ) ;
			exsp.scale	= new Vector2( x_scale, y_scale ) ;
			exsp.offset	= new Vector2( offsetX, 0 );
			exsp.Commit() ;
		}
	}

	//カウントダウン
	private IEnumerator CountAnimation() {

		IsCountAnimation	= true ;

		//パラメータセット
		setParam() ;

		while( IsCountAnimation ) {

			//カウントダウン前はWaitして、ポーズ状況は終了する
			if( Singleton<GameBase>.GetInstance().getNowRoom() < Singleton<GameBase>.GetInstance().getRoomLimit() &&
				Singleton<GameBase>.GetInstance().getIsGamePause() == true ) {
				yield return null ;
				continue ;
			}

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
