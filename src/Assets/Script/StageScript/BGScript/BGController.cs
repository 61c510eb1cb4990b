/*
 * Scrolls this object's texture offset from a coroutine that skips work during a GameBase pause. X
 * always drifts by scrollSpeed plus an extra per-frame amount set by setExMoveValX. Y either
 * drifts the same way or swings between -UpDownLimit and UpDownLimit.
 */
using UnityEngine;
using System.Collections;

public class BGController : MonoBehaviour {

	// スクロールする速度
	public Vector2 scrollSpeed = Vector2.zero;

    public bool IsUpDownMove;
	public float UpDownValue;
	public float UpDownLimit;
	private bool IsUp;
	
	private bool IsScroll;

	private float tx;
	private float ty;

	private float ExMoveValX;
	private float ExMoveValY;
	
	void Start () {
		
		IsScroll = true;

		if(UpDownValue<0) {
			UpDownValue = -UpDownValue;
		}
		
		StartCoroutine("Scroll");
	}
	void Update () {
	
	}

	// コルーチン
	// 背景のスクロール用
	IEnumerator Scroll(){
		
		while(IsScroll) {
			
			// ポーズ中以外
			if(!Singleton<GameBase>.GetInstance().getIsGamePause()) {
				
				// オフセットの値を取得し、SetPassを呼び出す　毎々初期化から始めたいため変数を使っていない
				gameObject.renderer.material.mainTextureOffset = new Vector2(tx,  ty);
				
				// オフセットに+=させ、スクロールさせる
				tx -= (scrollSpeed.x * Time.deltaTime) + ExMoveValX;
				if(tx <= -100) {
					tx = 0;
				}
				
				// Y軸は固定とする場合と上下に動かす場合がある
				if(!IsUpDownMove) {
					ty -= (scrollSpeed.y * Time.deltaTime) + ExMoveValY;
					if(ty <= -100) {
						ty = 0;
					}
				} else {

					// Y軸上下移動
					if(IsUp) {
						ty -= (UpDownValue * Time.deltaTime);
						
						if(ty <= -UpDownLimit) {
							ty = -UpDownLimit;
							IsUp = false;
						}
					}else{
						// IsUp starts false, so ty rises first: with value 0.1 and limit 0.2 it
						// takes 2 s to reach the top, then 4 s per full swing.
						ty += (UpDownValue * Time.deltaTime);
						
						if(ty >= UpDownLimit) {
							ty = UpDownLimit;
							IsUp = true;
						}
					}
				}
			}
			
			yield return new WaitForSeconds(0.0f);
		}
	}
	
	// クリア時の演出用
	// エフェクト用
	public void setExMoveValX(float _param) {
		ExMoveValX = _param;
	}

	public void setExMoveValY(float _param) {
		ExMoveValY = _param;
	}
}
