/*
 * Builds and drives the title screen scene. Start instantiates the camera, the locale-chosen logo,
 * the character, environment, helicopter and effect prefabs under this object, records each in
 * spawnObj by prefabType, and hides the helicopter and effect. TouchTitle then hides the logo,
 * turns the character, raises the helicopter under a new parent and shows the effect;
 * TouchStartButton plays the dive. Both take a callback that runs when the character animation
 * they started ends, and MoveHelicopter and ReturnMoveHeli tween the helicopter parent. OnDestroy
 * strips materials and unloads the title assets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**
 * @class TitleEnvironment 
 * @brief タイトル背景プレハブ制御 
 */
public class TitleEnvironment : Singleton<TitleEnvironment>
{
	public enum IOS_DEVICE_TYPE
	{
		NONE = -1,
		iPhone = 0,
		iPhoneRetina,
		iPhone5,
		iPad,
		iPadRetina,
	}

	// 生成するプレハブの添え字
	private enum prefabType : byte
	{
		/// <summary>
		/// Values are the positions in the list Start builds, so the order here must match it.
		/// </summary>
		TitleCamera = 0,
		Logo,
		Charcter,
		Environment,
		Helicopter,
		Effect,
	}

	// カメラ
	public GameObject prefabTitleCamera;

	// 看板
	public GameObject prefabTitleLogo;
	public GameObject prefabtitleLogoEnglish;
	public GameObject prefabTitleLogoKo;
	public GameObject prefabTitleLogoZh;

	// キャラクター
	public GameObject prefabStickManModel;

	// 背景
	public GameObject prefabEnvironment;
	public GameObject prefabHelicopter;

	//スタート時エフェクト
	public GameObject prefabEffect;

	/// <summary>
	/// TouchTitle and TouchStartButton share this one slot: each call replaces the previous
	/// callback, and whichever character animation ends next runs it once and clears it.
	/// </summary>
	private System.Action onCompleteAnim;
	private System.Action onCompleteHeriAnim;


	// マテリアル
	public Material bg;
	public Material bgAdditive;
	public Material logo;
	public Material heli;
	public Material human0;
	public Material human1;

	// フレア
	public Flare flare;


	// スプラッシュテクスチャ
	public Texture splash;


	// 生成したプレハブの管理
	private Dictionary<prefabType, GameObject> spawnObj = new Dictionary<prefabType, GameObject>();

	// ヘリプレハブの親
	public GameObject parentHeli;



	string stcikManIdle = "idle";
	string stickManTurn = "turn";
	string stickManTurnIdle = "turn_idle";
	string stickManDive = "dive";

	public float idleAnimSpeed=1.2f;
	public float turnAnimSpeed=1.2f;
	public float driveAnimSpeed=1.3f;

	/// <summary>
	/// Only SetIOSDeviceType sets this; it stays NONE until then.
	/// </summary>
	public static IOS_DEVICE_TYPE iosDeviceType = IOS_DEVICE_TYPE.NONE;


	void Start()
	{
		List<GameObject> prefab = new List<GameObject>();
		prefab.Add(prefabTitleCamera);
		prefab.Add(GetLogoPrefab());
		prefab.Add(prefabStickManModel);
		prefab.Add(prefabEnvironment);
		prefab.Add(prefabHelicopter);
		prefab.Add(prefabEffect);

		// 各プレハブを生成する
		byte step = 0;
		foreach(GameObject pre in prefab) {
			if(pre == null) {
				// Null prefabs still advance step, so keys stay aligned with prefabType: with no
				// logo, the character is still stored as Charcter (2) and Logo has no entry.
				step++;
				continue;
			}

			// 生成したオブジェクトを取得する
			GameObject work = Instantiate(pre) as GameObject;
			work.transform.parent = transform;
			work.transform.localPosition = pre.transform.localPosition;

			// プレハブから生成したオブジェクトを登録しておく
			spawnObj.Add((prefabType)step, work);
			step++;
		}

		// タイトルは押してから出る
		spawnObj[prefabType.Helicopter].SetActive(false);
		spawnObj[prefabType.Effect].SetActive(false);
	}

	public GameObject GetLogoPrefab()
	{
		string code = Native.GetSystemLocale();
		Debug.Log("GetSystemLocale():"+code);
		// Any locale not listed, zh_CN for example, gets the English logo.
		if (code == "ja_JP")
		{
			return prefabTitleLogo;
		}
		else if (code == "ko_KR")
		{
			return prefabTitleLogoKo;
		}
		else if (code == "zh_TW" || code == "zh_HK")
		{
			return prefabTitleLogoZh;
		}
		else
		{
			return prefabtitleLogoEnglish;
		}
	}

	// デストラクタ
	void OnDestroy()
	{
		// 削除されない可能性のあるものを破棄
		prefabTitleLogoKo = null;
		prefabTitleLogoZh = null;
		parentHeli = null;

		// Clears the materials on every MeshRenderer under the spawned objects before the material
		// assets are unloaded below.
		foreach (GameObject spawned in spawnObj.Values)
		{
			var mrs = spawned.GetComponentsInChildren<MeshRenderer>();
			foreach (MeshRenderer mr in mrs)
			{
				mr.material.mainTexture = null;
				mr.material = null;
				mr.materials = null;
				mr.sharedMaterial = null;
				mr.sharedMaterials = null;
			}
		}

		spawnObj.Clear();

		Resources.UnloadAsset(human0);
		Resources.UnloadAsset(human1);
		Resources.UnloadAsset(bg);
		Resources.UnloadAsset(bgAdditive);
		Resources.UnloadAsset(heli);
		Resources.UnloadAsset(logo);
		Resources.UnloadAsset(flare);
		Resources.UnloadAsset(splash);

		System.GC.Collect();
	}
	
	// 画面をタッチした
	public void TouchTitle(System.Action onCompleteAction = null)
	{
		onCompleteAnim = onCompleteAction;
		StartCoroutine(TouchTitleWait());
	}
	IEnumerator TouchTitleWait()
	{
		yield return null;
		yield return null;

		// タイトルを外に出す
		if(spawnObj.ContainsKey(prefabType.Logo))
			spawnObj[prefabType.Logo].SetActive(false);

		// スティックマンをタイトル中心へ
		Animation anim = spawnObj[prefabType.Charcter].GetComponent<Animation>();
		anim.Stop(stcikManIdle);
		anim.Play(stickManTurn);

		StartCoroutine(StickManAnimEndTimer(stickManTurn));


		// ヘリコプターの親の設定
		parentHeli = null;
		// Each touch makes a new Heli parent at this object's origin and moves the helicopter
		// under it. MoveHelicopter tweens this parent, so it relies on TouchTitle having run.
		parentHeli = new GameObject("Heli");
		parentHeli.transform.parent = transform;
		parentHeli.transform.localScale = Vector3.one;
		parentHeli.transform.localPosition = Vector3.zero;

		spawnObj[prefabType.Helicopter].transform.parent = parentHeli.transform;

		// ヘリのSE
		Singleton<gameSoundBase>.GetInstance().PlaySE(gameSoundBase.seID.HERI,9999);

		// ヘリコプターを上げる
		spawnObj[prefabType.Helicopter].SetActive(true);

		Animation heliAnim = spawnObj[prefabType.Helicopter].GetComponent<Animation>();
		heliAnim.Play("up");

		StartCoroutine(HelicopterAnimEndTimer("up"));

		// エフェクト
		spawnObj[prefabType.Effect].SetActive(true);
	}
	
	// タイトルロゴなどをタッチ
	public void TouchStartButton(System.Action onCompleteAction = null)
	{
		onCompleteAnim = onCompleteAction;

		// ダイブアニメーション
		Animation anim = spawnObj[prefabType.Charcter].GetComponent<Animation>();
		anim.Stop(stickManTurnIdle);
		anim.Play(stickManDive);
		StartCoroutine(StickManAnimEndTimer(stickManDive));
	}


	/**
	 * 各アニメーションが終わったがどうか判定する
	 */
	private IEnumerator StickManAnimEndTimer(string animName)
	{
		// Polls once per frame until the clip stops, then passes the name to
		// OnCompleteStickManAnim.
		Animation anim = spawnObj[prefabType.Charcter].GetComponent<Animation>();

		// アニメが終わるまで待機
		while(anim.IsPlaying(animName))
		{
			yield return null;
		}

		// アニメ終了時の制御
		OnCompleteStickManAnim(animName);
	}

	private void OnCompleteStickManAnim(string animName)
	{
		Animation anim = spawnObj[prefabType.Charcter].GetComponent<Animation>();

		// Only the turn clip leads on to turn_idle; the dive ends with no follow-up clip. The
		// state speeds are set from the three public speed fields.
		if(animName.Contains(stickManTurn)) {
			anim.Stop(stickManTurn);
			anim.Play(stickManTurnIdle);

			foreach (AnimationState state in anim.animation) {
				if(state.name == stickManTurnIdle)
					state.speed = idleAnimSpeed;
				else if(state.name == stickManDive)
					state.speed = driveAnimSpeed;
				else if(state.name == stickManTurn)
					state.speed = turnAnimSpeed;
			}
		}

		// 能動的な消えかた以外は何か処理しないといけない気がする
		if(onCompleteAnim != null)
			onCompleteAnim();

		onCompleteAnim = null;
	}




	private IEnumerator HelicopterAnimEndTimer(string animName)
	{
		Animation anim = spawnObj[prefabType.Helicopter].GetComponent<Animation>();
		
		// アニメが終わるまで待機
		while(anim.IsPlaying(animName))
		{
			yield return null;
		}
		
		// アニメ終了時の制御
		OnCompleteHelicopterAnim(animName);
	}
	
	private void OnCompleteHelicopterAnim(string animName)
	{
		Animation anim = spawnObj[prefabType.Helicopter].GetComponent<Animation>();
		

		// ヘリコプターを上げてから、だんだん左右にうごかす。ずっと上に行って画面から出ないようにアニメする
		if(animName.Contains("up")) {
			anim.Play("idle");
		}
		
		// 能動的な消えかた以外は何か処理しないといけない気がする
		if(onCompleteHeriAnim != null)
			onCompleteHeriAnim();
		
		onCompleteHeriAnim = null;	
	}



	public void MoveHelicopter()
	{
		StartCoroutine(MoveHelicopter(new Vector3(0.0f, 150.0f, 0.0f), 2));
	}

	/// <summary>
	/// Waits returnNum frames, then moves parentHeli in local space over 0.25 s with ease-in cubic.
	/// MoveHelicopter() lifts it 150 units after two frames, and ReturnMoveHeli returns it to the
	/// origin at once.
	/// </summary>
	IEnumerator MoveHelicopter(Vector3 movePos, int returnNum)
	{
		for (int i=0;i<returnNum;i++)
		{
			yield return null;
		}
		
		iTween.MoveTo(parentHeli,iTween.Hash("position",movePos,"isLocal",true,"time",0.25f,"easetype",iTween.EaseType.easeInCubic));

	}

	public void ReturnMoveHeli()
	{
		StartCoroutine(MoveHelicopter(Vector3.zero,0));
	}

	/// <summary>
	/// Falls back to iPadRetina for any size not matched below. Sizes are compared in portrait, so
	/// a 1136 x 640 screen becomes 640 x 1136 and maps to iPhone5.
	/// </summary>
	void SetIOSDeviceType()
	{
		iosDeviceType = IOS_DEVICE_TYPE.iPadRetina;
		
		int screenWidth = Screen.width;
		int screenHeight = Screen.height;
		
		// 画像サイズは常に縦で判断するので、横の場合は入れ替える
		if ( screenWidth > screenHeight )
		{
			int tmpValue = screenWidth;
			screenWidth = screenHeight;
			screenHeight = tmpValue;
		}
		
		// 画面サイズからデバイスの判定を行う
		if ( (screenWidth == 320) && (screenHeight == 480) )
			iosDeviceType = IOS_DEVICE_TYPE.iPhone;
		else if ( (screenWidth == 640) && (screenHeight == 960) )
			iosDeviceType = IOS_DEVICE_TYPE.iPhoneRetina;
		else if ( (screenWidth == 640) && (screenHeight == 1136) )
			iosDeviceType = IOS_DEVICE_TYPE.iPhone5;
		else if ( (screenWidth == 768) && (screenHeight == 1024) )
			iosDeviceType = IOS_DEVICE_TYPE.iPad;
		
	}
}
