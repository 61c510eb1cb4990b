/*
 * Fades a dialog's border sprite in on Awake and out on FadeOut, each over 0.1 seconds with linear
 * easing. Both tweens start from the current alpha and drive FadeUpdaate.
 */
using UnityEngine;

/// <summary>
/// ダイアログ背景の演出
/// </summary>
public class UIAnim_DialogBG : MonoBehaviour {

	exSpriteBorder	m_border;

	// Use this for initialization
	void Awake () {
		// ボーダーを取得
		m_border = this.gameObject.GetComponent<exSpriteBorder>();

		iTween.ValueTo( this.gameObject, iTween.Hash(
							"from",		m_border.color.a,
							"to",		1,
							"time",		0.1f,
							"onupdate",	"FadeUpdaate",
							"easeType", iTween.EaseType.linear
			)	);
	}
	
	// 背景を透明にさせるアルファ値を指定
	private void FadeUpdaate( float changeValue){

		// Color is a struct, so it is copied, changed and assigned back before Commit.
		Color c = m_border.color;
		c.a = changeValue;
		m_border.color = c;
		m_border.Commit();
	}

	/// <summary>
	/// 背景透明化アニメーション
	/// </summary>
	public void FadeOut(){
		iTween.ValueTo( this.gameObject, iTween.Hash(
			"from",		m_border.color.a,
			"to",		0,
			"time",		0.1f,
			"onupdate",	"FadeUpdaate",
			"easeType", iTween.EaseType.linear
			)	);
	}
}
