/*
 * Fades in a backdrop sprite, then starts its content. Start makes this object's exSpriteBorder
 * transparent, starts the fade, finds the title bar among the parent's children unless
 * offTitleMenu is set, and may start the camera blur. Once alpha reaches alphaValue,
 * OnCompleteFadeIn starts each nextAnim entry, the title bar and, if prefabGrid is set, a grid
 * background under this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**
 * @class UIAnimBase 
 * @brief アニメーションのひとつのベース(1フレーム目に表示するよ)
 */
public class UIAnimBase : MonoBehaviour
{
	public EX2D_GUIController		ex2DController;			
	private exSpriteBorder			sprite;
	public List<UIAnim>					nextAnim;
	UI_TitleBar_Instantiate titleMenu;
	public float 		alphaValue = 1.0f;
	public float 		fadeTime = 0.25f;
	public GameObject prefabGrid;
	public bool offTitleMenu = false;
	public bool notBlurStart = false;

	void Start()
	{
		sprite = GetComponent<exSpriteBorder>();
		sprite.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		sprite.Commit();
		// The fade waits one frame before its first step, so titleMenu is found below before
		// OnCompleteFadeIn can use it.
		StartCoroutine(StartFade());

		if(!offTitleMenu)
			titleMenu = transform.parent.GetComponentInChildren<UI_TitleBar_Instantiate>();

		// バトル画面じゃなかったらぼかしを入れる
		if(!offTitleMenu && Singleton<CameraImageEffect>.Instance != null && !notBlurStart)
			Singleton<CameraImageEffect>.Instance.StartBlur();
	}

	//
	// フェードイン
	//

	// フェードインスタート
	private IEnumerator StartFade()
	{
		// だんだんとなめらかにフェードを表示させる
		float deltaAlpha = alphaValue / fadeTime;
		// The rate is alpha per second: with alphaValue 1 and fadeTime 0.25 it is 4, so the fade
		// lasts about 0.25 s. The last step is not clamped and can end slightly above alphaValue.
		Color nowColor = sprite.color;
		while(nowColor.a < alphaValue)
		{
			// スキップできないように1フレーム待つ
			yield return null;
			nowColor.a += deltaAlpha * Time.deltaTime;
			sprite.color = nowColor;
			sprite.Commit();
		}

		// フェイドイン完了
		OnCompleteFadeIn();
	}

	// フェードイン完了
	protected virtual void OnCompleteFadeIn()
	{
		// UIアニメの開始
		foreach(var anim in nextAnim)
		{
			if(anim != null)
				anim.StartAnimation();
		}

		// タイトルメニューが存在してたら実行する
		if(titleMenu != null)
			titleMenu.StartAnimation();

		// グリッドの背景が有効なら開始する
		if(prefabGrid != null)
			StartGridBG();

	}

	/**
	 * @brief ダイアログにはアニメーション開始のメソッドがない時がある
	 */
	public void StartAnimation()
	{
		foreach(var anim in nextAnim)
			if(anim != null)
				anim.StartAnimation();
	}

	// グリッド背景のスタート
	public void StartGridBG()
	{
		// 生成したオブジェクトを取得する
		GameObject work = Instantiate(prefabGrid) as GameObject;
		work.transform.parent = transform;
		work.transform.localPosition = Vector3.zero;
	}
	
	
	//
	// フェードアウト
	//
	
	// フェードアウト完了
	protected virtual void OnCompleteFadeOut()
	{
		if(ex2DController != null)
			ex2DController.OnClosed();
	}
}
