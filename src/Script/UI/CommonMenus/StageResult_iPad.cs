/*
 * Shrinks and shifts the stage result screen's right-hand score and star panels, nudges its
 * buttons, and repositions the share buttons and the earned-items group for a larger display.
 * ResizeRight runs the right-side steps, then ResizeLeft, and then scales the video button to half
 * size. As on the stage info screen, label and star moves are added to the current positions. Here
 * labels shift by 40 and star offsets start at 40.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// StageResult_iPad ステージリザルト画面のサイズ変更
/// </summary>
public class StageResult_iPad : ResizeForiPad {

	public Transform refRightBG;
	public exSpriteBorder refRightScoreBG;
	public exSpriteBorder refRightStarBG;
	public GameObject refScoreLabel;							// スコアラベル
	public GameObject refBestScore;								// ベストスコアラベル
	public GameObject refScoreIcon;								// スコアのアイコン
	public GameObject refNewRecordIcon;							// new!のアイコン
	public List<exSprite> refStarSprite;
	public List<exSprite> refStarBGSprite;
    public List<Transform> refRightButtons;
	
	public List<Transform> refFacebookBG = new List<Transform>();						// FBで公開するボタンの背景: 複数
	public exSprite refKamcordButton;							// ビデオ公開ボタン(サイズ縮小する必要があるんで直接引っ張るように)
	public Transform refMoneyObject;							// 手に入ったアイテムの親オブジェクト

	protected override void Initialize(){

	}
	
	/// <summary>
	/// 右側サイズ変更
	/// </summary>
	private void ResizeRight(){
		SetRightBG();
		SetScore();
		SetRightInfoBG( refRightStarBG );
		SetStarSprite( refStarSprite );
		SetStarSprite( refStarBGSprite );
        // Each right-hand button moves by (45, 15) from wherever it currently is.
        foreach (Transform c in refRightButtons)
        {
            Vector3 pos = c.localPosition;
            pos.x += 45;
            pos.y += 15;
            c.localPosition = pos;
        }
		ResizeLeft();
		refKamcordButton.scale = new Vector2( 0.5f,0.5f );
	}

	/// <summary>
	/// 右側の背景セット
	/// </summary>
	private void SetRightBG(){
		if( refRightBG == null) return;

		Vector3 newScale = refRightBG.localScale;
		newScale.x = newScale.y = 0.75f;
		refRightBG.localScale = newScale;
	}

	/// <summary>
	/// スコア情報のサイズ
	/// </summary>
	private void SetScore(){
		SetRightInfoBG( refRightScoreBG );
		SetLabel( refScoreLabel );
		SetLabel( refBestScore);
		SetLabel( refScoreIcon);
		SetLabel( refNewRecordIcon);
		// NEW!マークに関しては倍率の最大化を行う
		if( refNewRecordIcon == null)	return ;
		// SetLabel has already shrunk and moved the icon; its sprite scale is then set to a fixed
		// 0.5 and committed.
		exSprite sprite = refNewRecordIcon.GetComponent<exSprite>();
		sprite.scale = new Vector2( 0.5f,0.5f );
		sprite.Commit();
	}

	/// <summary>
	/// 右の情報背景を設定する
	/// </summary>
	private void SetRightInfoBG( exSpriteBorder border){
		if( border == null)		return;
		
		border.width = 600;
		border.Commit();
	}

	/// <summary>
	/// ラベルのサイズと各位置を調整
	/// </summary>
	/// <param name="argGOs"></param>
	private void SetLabel( GameObject argGOs){
		if( argGOs == null) return;
		
		// サイズを下げる
		foreach( TextMesh tex in argGOs.GetComponentsInChildren<TextMesh>()){
			tex.characterSize -= 1;
		}
		// 位置を調整
		Vector3 pos = argGOs.transform.localPosition;
		pos.x += 40;
		pos.y += 3;
		argGOs.transform.localPosition = pos;
	}

	private void SetStarSprite( List<exSprite> sprites){
		int no = 0;
		foreach( exSprite sprite in sprites){
			var pos = sprite.gameObject.transform.localPosition;
			// Star x offsets fall by 5 per sprite: 40, 35 and 30 for three stars. Unlike the info
			// screen, the scale is not changed.
			float addpos = 40 - (no * 5);
			pos.x += addpos;
			pos.y += 3;
			sprite.gameObject.transform.localPosition = pos;
			
			no ++;
		} 
	}

	/// <summary>
	/// 左側サイズ変更
	/// </summary>
	private void ResizeLeft(){
		// FB公開ボタンに位置変更
		foreach( Transform t in refFacebookBG ){
			Vector3 movePos = t.localPosition;
			// ガイドラインに合わせて座標を指定：20150508
			movePos.x = 419;
			t.localPosition = movePos;
		}

		// 手に入ったアイテムサイズの位置変更
		if( refMoneyObject == null) return;
		Vector3 moneyPos = refMoneyObject.transform.localPosition;
		// The earned-items group is placed at x 50 and scaled uniformly to 0.95. A null group
		// returns before this, after the buttons have already been placed.
		moneyPos.x = 50.0f;
		refMoneyObject.transform.localPosition = moneyPos;
		Vector3 newScale = refMoneyObject.transform.localScale;
		newScale.x = newScale.y = newScale.z = 0.95f;
		refMoneyObject.transform.localScale = newScale;
	}
}
