/*
 * Shrinks and shifts the stage information screen's right-hand panel and moves its two arrows
 * inward for a larger display. ResizeRight runs the background, score, star, money, mission and
 * start-button steps in a fixed order, and ResizeLeft moves the arrows. Each step returns early on
 * a null reference, so a missing object skips only its own part. Most steps add to the current
 * scale, size or position instead of setting it, so running a step twice applies its shift twice.
 */
using UnityEngine;
using System.Collections.Generic;

// stageinfo ステージ情報画面のサイズ変更クラス
public class StageInfo_iPad : ResizeForiPad {

	public Transform              refRightBG;				// 右の背景
	public exSpriteBorder         refRightScoreBG;			// 右のスコア情報背景
	public exSpriteBorder         refRightStarBG;			// 右の星獲得情報背景
	public Transform              refStartButton;			// スタートボタン
	public GameObject             refScoreLabel;			// スコアラベルたち
	public GameObject             refClearCondition;		// クリア条件
    public GameObject             refClearConditionIcon;		// クリア条件のアイコン
	public GameObject             refBestScore;				// ステージスコア
	public List<exSprite>         refStarSprite;			// 星スプライト
	public List<exSprite>         refStarBGSprite;			// 星背景スプライト
	public Transform              refRightArrow;
	public Transform              refLeftArrow;
	public GameObject             refLabelMoney;			// プレイするのに必要なお金の額：TextMesh
	public GameObject             refLabelUsedMoney;		// プレイするのに必要なお金の額：TextMesh

	public List<GameObject> missionRightMenus;              // ミッションメニューの右側メニュー群

	protected override void Initialize(){

	}
		
	/// <summary>
	/// 右側サイズ変更
	/// </summary>
	private void ResizeRight(){
		// Each step checks its own references, so their order does not change the result.
		SetBG();
		SetScore();
		SetStar();
		SetLabelMoney();
		SetMissionUI();
		ResizeStartButton();
	}

	/// <summary>
	/// 右側の背景セット
	/// </summary>
	private void SetBG(){
		if( refRightBG == null) return;

		Vector3 newScale = refRightBG.localScale;
		// Only x and y are set, and to a fixed 0.75, so z is kept and repeated calls give the same
		// result.
		newScale.x = newScale.y = 0.75f;
		refRightBG.localScale = newScale;
	}

	/// <summary>
	/// スコア情報のサイズ
	/// </summary>
	private void SetScore(){
		SetRightInfoBG( refRightScoreBG );
		SetLabel( refScoreLabel );
		SetLabel( refClearCondition );
        SetLabel(refClearConditionIcon);
	}

	/// <summary>
	/// 星情報を設定
	/// </summary>
	private void SetStar(){
		SetRightInfoBG( refRightStarBG );
		SetLabel( refBestScore );
		SetStarSprite( refStarSprite );
		SetStarSprite( refStarBGSprite);
	}

	/// <summary>
	/// 右の情報背景を設定する
	/// </summary>
	private void SetRightInfoBG( exSpriteBorder border){
		if( border == null)		return;

		// The width is fixed at 600, and Commit is called afterward so the border takes the new
		// size.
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
			// Every TextMesh found under the object loses one unit of character size per call, for
			// example 5 becomes 4.
			tex.characterSize -= 1;
		}
		// 位置を調整
		Vector3 pos = argGOs.transform.localPosition;
		// Moving the parent by (50, 3) also carries its child texts along.
		pos.x += 50;
		pos.y += 3;
		argGOs.transform.localPosition = pos;
	}

	private void SetLabelMoney(){

		// お金
		if( refLabelMoney == null)		return;
		foreach( TextMesh tex in refLabelMoney.GetComponentsInChildren<TextMesh>()){
			tex.characterSize -= 1;

			// なぜだか左や右にオブジェクトが行っていたのでは直し中央にしてみる
			var pos = tex.transform.localPosition;
			// Halving x pulls each text toward its parent's center, for example x 40 becomes 20,
			// while y is forced to 0.
			pos.x *= 0.5f;
			pos.y = 0.0f;
			tex.transform.localPosition = pos;
			
		}

		// 持っているお金
		if( refLabelUsedMoney == null)		return;
		foreach( TextMesh tex in refLabelUsedMoney.GetComponentsInChildren<TextMesh>()){
			tex.characterSize -= 1;
			
			// なぜだか左や右にオブジェクトが行っていたのでは直し中央にしてみる
			var pos = tex.transform.localPosition;
			pos.x *= 0.5f;
			pos.y = 0.0f;
			tex.transform.localPosition = pos;
		}
		
	}

	private void SetStarSprite( List<exSprite> sprites){
		int no = 0;
		foreach( exSprite sprite in sprites){
			// スケール
			var scale = sprite.scale;
			scale.x -= 0.125f;scale.y -= 0.125f;
			sprite.scale = scale;

			var pos = sprite.gameObject.transform.localPosition;
			// Each later sprite is shifted less: with three stars the x offsets are 35, 30 and 25.
			// Each scale also drops by 0.125, for example 1.0 becomes 0.875.
			float addpos = 35 - (no * 5);
			pos.x += addpos;
			pos.y += 3;
			sprite.gameObject.transform.localPosition = pos;

			no ++;
		} 
	}

	/// <summary>
	/// ミッション関係UIの設定
	/// </summary>
	private void SetMissionUI(){
		// 右推奨ミッションUIの設定
		foreach( var menu in missionRightMenus ){
			// Each mission menu gets the same one-unit text shrink and (50, 3) shift as the score
			// labels.
			SetLabel(menu);
		}
	}

	/// <summary>
	/// 開始ボタンのサイズ変更
	/// </summary>
	private void ResizeStartButton(){
		if(refStartButton == null)		return;

		var pos = refStartButton.transform.localPosition;
		// x is set to a fixed 330, while y is only raised by 10.
		pos.x = 330;
		pos.y += 10;
		refStartButton.transform.localPosition = pos;

		var tex = refStartButton.GetComponentsInChildren<TextMesh>();
		foreach( TextMesh t in tex){
			t.characterSize -= 1;
			// All texts shrink, but only those named "label" are also moved by (-20, -20).
			if( t.name != "label")	continue;
			var tpos = t.transform.localPosition;
			tpos.x -= 20;
			tpos.y -= 20;
			t.transform.localPosition = tpos;
		}
	}

	/// <summary>
	/// 左側サイズ変更
	/// </summary>
	private void ResizeLeft(){

		MoveArrow();
	}

	/// <summary>
	/// 左側のオブジェクトの位置を変える
	/// </summary>
	private void MoveArrow(){
		// The arrows move toward each other by 30 each; if the left one is null, the right one is
		// left untouched too.
		float arrowpos = 30.0f;

		if( refLeftArrow == null) return;
		Vector3 pos = refLeftArrow.localPosition;
		pos.x += arrowpos;
		refLeftArrow.localPosition = pos;

		if( refRightArrow == null)	return ;
		pos = refRightArrow.localPosition;
		pos.x -= arrowpos;
		refRightArrow.localPosition = pos;

	}
}
