/*
 * Slides this object's exSprite to the right by raising its X offset 8 per unpaused frame until it
 * reaches the limit from setOffsetLimit, then keeps it there.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 通貨の記述
/// </summary>
public class JewelText : MonoBehaviour {

	//X位置の調整
	private float	MovePointOffsetX;

	//オフセットの制限となるX位置
	private float	OffsetLimit ;

	// Use this for initialization
	void Start () {
		StartCoroutine( "Move" ) ;
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Init() {
		
	}

	public float getMovePointOffsetX() {
		return MovePointOffsetX ;
	}

	public void setOffsetLimit( float _offsetlimit ) {
		OffsetLimit	= _offsetlimit ;
	}

	//移動のスクリプト
	IEnumerator Move() {

		bool IsMove	= true ;

		while( IsMove ) {

			if( Singleton<GameBase>.GetInstance().getIsGamePause() == false ) {

				// OffsetLimit starts at 0, so nothing moves until a positive limit is set; with 20
				// the offset goes 0, 8, 16, then 24 clamped to 20.
				if( MovePointOffsetX < OffsetLimit ) {
					MovePointOffsetX	+= 8.0f ;

					if( MovePointOffsetX > OffsetLimit ) {
						MovePointOffsetX	= OffsetLimit ;
					}

					exSprite	exsp = gameObject.GetComponent<exSprite>();
					exsp.offset		= new Vector2(getMovePointOffsetX(), 0 )  ;
					gameObject.GetComponent<exSprite>().Commit();
				}
			}
			yield return null ;
		}
	}
}
