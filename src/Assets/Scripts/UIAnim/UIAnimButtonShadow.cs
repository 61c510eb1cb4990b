/*
 * Animates shadow sprites that slide repeatedly from their local origin toward (6, -14, 0). Start
 * dims them to half alpha and hides them. StartAnimation shows them and lets LateUpdate move each
 * one by a third of the goal vector per second.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIAnimButtonShadow : MonoBehaviour {

	public List<exSpriteBorder> 	borders = new List<exSpriteBorder>();

	private Vector3					goalVec;
	private Vector3					deletaVec;

	private Color					deletaAlphaColor;

	private bool					startFlag = false;



	void Start () {
		// 移動ベクトルの設定
		goalVec = new Vector3(6.0f,-14.0f,0.0f);
		deletaVec = (goalVec-Vector3.zero)/3;

		// 表示は最初false
		foreach(var sprite in borders) {
			// 色の設定
			sprite.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
			sprite.Commit();

			sprite.gameObject.SetActive(false);
		}
	}

	void LateUpdate () {
		// アニメ開始
		if(!startFlag)
			return;

		foreach(var sprite in borders) {
			// 座標計算
			Vector3 nextPoint = sprite.transform.localPosition + deletaVec * Time.deltaTime;
			// The goal is about 15.2 units away, so a sprite comes within 1.2 of it after roughly
			// 2.8 s and then jumps back to the origin.
			sprite.transform.localPosition = nextPoint;

			// 描画しないとこれげとつけどだめそ。spriteがsprite3d作ってそれに対しての処理だからね
			sprite.Commit();

			// 目標座標から一定以上近づいたら、勝手にスタート位置に戻してアニメーションGO!
			if((goalVec - nextPoint).magnitude < 1.2f) {
				// 空の設定
				sprite.transform.localPosition = Vector3.zero;
			}
		}
	}

	// アニメーションの開始
	public void StartAnimation()
	{
		startFlag = true;

		// 表示
		foreach(var sprite in borders) {
			sprite.gameObject.SetActive(true);
			sprite.Commit();
		}
	}
}
