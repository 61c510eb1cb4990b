/*
 * Once, in Start, sets the exSprite to the one-shot graphic when the stage's limit type is SHOT,
 * and otherwise to the one-second graphic.
 */
using UnityEngine;

/// <summary>
/// １ショット x秒を攻撃方法に合わせて切り替える
/// </summary>
public class OneShotChange : MonoBehaviour {

	public exSprite	exsp ;

	void Start () {

		//制限タイプが２
		if( Singleton<GameBase>.GetInstance().getLimitType() == (int)StageModel.LimitType.SHOT ) {
			exsp.SetSprite( exsp.atlas, exsp.atlas.GetIndexByName( "game_1shotplus" ), false ) ;
		}
		//それ以外
		else{
			exsp.SetSprite( exsp.atlas, exsp.atlas.GetIndexByName( "game_1sec" ), false ) ;
		}
		exsp.Commit() ;
	}
	
	void Update () {
	
	}
}
