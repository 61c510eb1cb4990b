/*
 * Scrolls a two-layer background and its line overlays by shifting texture offsets, colours them
 * from a per-mission settings table, and spawns, moves and removes gate, bottom and clear-run
 * effects. Start runs Init once and then starts the BGMove coroutine. Unless GameBase reports a
 * pause, each pass of that coroutine advances the background and line offsets and reacts to the
 * gate-create, gate-break and clear-run flags held by the GameBase singleton. Every lookup into
 * BGSettings goes through getBgSettingID, which falls back to entry 0 when the mission's BG id is
 * out of range. Spawned effects are kept in fields so later frames can move or destroy them.
 */
using UnityEngine;
using System.Collections;

/***********************************************
 * 木星背景のスクロール用
 * 
 * drawingのBGのみで使用できるように変更
 * **********************************************/
public class BG2_Scroll : MonoBehaviour {
	/// <summary>
	/// Read-only bundle for one background pattern: background tint, line tint, whether to load the
	/// shared texture, the number suffix of the bottom effect prefabs, and a mist type that isBG2EF
	/// tests for being above zero.
	/// </summary>
	private struct BGSetting{
		private Color bgColor;
		private Color lineColor;
		private bool isTexChange;
		private int effectColor;
		private int BG2EFType;

		public BGSetting(Color _bg, Color _line, bool _texChange, int _effectColor ,int _BG2EFType){
			bgColor=_bg;
			lineColor=_line;
			isTexChange=_texChange;
			effectColor = _effectColor;
			BG2EFType = _BG2EFType;
		}

		public Color getbgColor(){
			return bgColor;
		}
		
		public Color getlineColor(){
			return lineColor;
		}
		
		public bool getisTexChange(){
			return isTexChange;
		}
		
		public int geteffectColor(){
			return effectColor;
		}

		public int getBG2EFType() {
			return BG2EFType;
		}
	}

	/// <summary>
	/// Tints indexed by texColorNames; BGSettings picks its entries through that enum, so the order
	/// here must match the enum order.
	/// </summary>
	private static Color[] texColors = {
		     new Color(1.0f, 1.0f, 1.0f, 1.0f)//白
			,new Color(0.1f, 0.1f, 0.2f, 1.0f)//黒
			,new Color(1.0f, 1.0f, 1.0f, 1.0f)//銀
			,new Color(1.0f, 0.14f, 0.18f, 1.0f)//赤
			,new Color(0.67f, 0.40f, 1.0f, 1.0f)//紫
			,new Color(1.0f, 0.75f, 0.15f, 1.0f)//金
			,new Color(1.0f, 0.61f, 0.50f, 1.0f)//銅
			,new Color(0.50f, 1.0f, 0.50f, 1.0f)//模様：薄緑
			,new Color(0.73f, 0.73f, 0.54f, 1.0f)//模様：薄金
			,new Color(1.0f, 0.72f, 0.93f, 1.0f)//模様：薄ピンク
			,new Color(0.80f, 0.57f, 1.0f, 1.0f)//模様：薄紫
		};

	// BG全パターン
	// Color:背景,ライン
	// bool:TexChange
	// 気体表現 0:無し、1:出す,2:建物周りだけ
	private static BGSetting[] BGSettings={
		 new BGSetting(texColors[(int)texColorNames.default_blue], Color.red, false, 1, 1)
		,new BGSetting(texColors[(int)texColorNames.default_black], Color.cyan, false, 3, 1)
		,new BGSetting(texColors[(int)texColorNames.tx2_silver], Color.cyan, true, 2, 1)
		,new BGSetting(texColors[(int)texColorNames.tx2_red], Color.red, true, 1, 1)
		,new BGSetting(texColors[(int)texColorNames.tx2_purple], Color.green, true, 3, 0)
		,new BGSetting(texColors[(int)texColorNames.tx2_gold], Color.red, true, 1, 1)
		,new BGSetting(texColors[(int)texColorNames.tx2_bronze], Color.red, true, 1, 1)
		,new BGSetting(texColors[(int)texColorNames.tx2_lightGreen], Color.cyan, true, 2, 0)
		,new BGSetting(texColors[(int)texColorNames.tx2_lighGold], Color.cyan, true, 2, 0)
		,new BGSetting(texColors[(int)texColorNames.tx2_lightPink], Color.red, true, 1, 1)
		,new BGSetting(texColors[(int)texColorNames.tx2_lightPurple], Color.red , true, 1, 1)
	};
	
	// enum : Textureをenum型でぐるぐるーんと回して返すため、昇順にして下さい
	public enum texColorNames {
			/// <summary>
			/// EOF equals the count of real entries (11) and has no slot in texColors or
			/// BGSettings.
			/// </summary>
			default_blue
			,default_black
			,tx2_silver
			,tx2_red
			,tx2_purple
			,tx2_gold
			,tx2_bronze
			,tx2_lightGreen
			,tx2_lighGold
			,tx2_lightPink
			,tx2_lightPurple
			,EOF
	}
	
	/// <summary>
	/// Init appends a number to this prefix, giving "Prefabs/Game/bg2/_tex_1", which it loads
	/// through Resources.Load.
	/// </summary>
	private const string TEXTURE_DIR = "Prefabs/Game/bg2/_tex_";

	public GameObject BGTopObj;
	public GameObject BGBottomObj;
	public GameObject BGLineTopObj;
	public GameObject BGLineBottomObj;

	private Vector2 BGTop_texOffset ;
	private Vector2 BGBottom_texOffset;
	private Vector2 BGLineTop_texOffset;
	private Vector2 BGLineBottom_texOffset;

	// スクロール止める時は(0,0)
	private float BG_XaddVal = 0.06f;		// マイナスが移動方向
	/// <summary>
	/// At 0.5 units per second Yadd climbs from 0 to 1.0 in two seconds and then resets to 0.
	/// </summary>
	private float BGLineYaddVal = 0.5f;	// 背景ライン

	/// <summary>
	/// Accumulated offsets: Xadd drives the background layers and Yadd the line layers, each
	/// applied with opposite signs to the top and bottom objects.
	/// </summary>
	private float Xadd ;
	private float Yadd ;

	private float BGTop_XAdd;
	private float BGBottom_XAdd;
	private float BGLineTop_YAdd;
	private float BGLineBottom_YAdd;

	/// <summary>
	/// Multiplier on BG_XaddVal while the clear run is active: 0.06 × 24 = 1.44 offset units per
	/// second instead of 0.06.
	/// </summary>
	private float dash_rate = 24f;

	public GameObject BottomEF;

	public GameObject BG2TopEF;
	public GameObject BG2BottomEF;

	/// <summary>
	/// IsAnimation keeps BGMove looping; IsOutEffect and IsOutEffectMove step the clear-run effect
	/// sequence handled in BGMove.
	/// </summary>
	private bool IsAnimation;
	private bool IsOutEffect;
	private bool IsOutEffectMove;

	/// <summary>
	/// Handles to spawned effects, kept so BGMove can move or destroy them on later frames.
	/// </summary>
	private GameObject BottomOutEffect;
	private GameObject BottomEffect;
	private GameObject GateEffect;

	public GameObject GateDefaultObj;

	void Start () {
		// Init runs before the coroutine starts, so colours and offsets are in place before the
		// first scroll step.
		Init();
		StartCoroutine("BGMove");
	}
	void Update () {
	}

	// Bottomエフェクトの色を取得
	private string getBottomEffectName() {
		// An effectColor below 1 falls back to suffix 1; setting 1 (effectColor 3) gives
		// "/bg2EF_pBottom_3", which callers prefix with "Prefabs/Game/bg2".
		string effectName = string.Empty;

		if(BGSettings[getBgSettingID()].geteffectColor()>=1) {
			effectName = "/bg2EF_pBottom_" + BGSettings[getBgSettingID()].geteffectColor().ToString();
		}else{
			effectName = "/bg2EF_pBottom_1";
		}

		return effectName;
	}

	// BottomOutエフェクトの色を取得
	private string getBottomOutEffectName() {
		// Same rule as getBottomEffectName, e.g. "/bg2EF_pBottomOut_2" for setting 2 (effectColor
		// 2).
		string effectName = string.Empty;
		
		if(BGSettings[getBgSettingID()].geteffectColor()>=1) {
			effectName = "/bg2EF_pBottomOut_" + BGSettings[getBgSettingID()].geteffectColor().ToString();
		}else{
			effectName = "/bg2EF_pBottomOut_1";
		}
		
		return effectName;
	}

	// BG定義No取得
	private int getBgSettingID() {
		// Mission BG id from GameBase; -1, or 11 and above, both become 0, so indexing BGSettings
		// stays in range.
		int n = Singleton<GameBase>.GetInstance().getMissionBGID();
		if( n<0 || n>=BGSettings.Length ) {
			n =0;
		}
		return n;
	}

	// 初期化
	private void Init() {
		// エフェクトの不要な奴は消す
		if(!isBG2EF()) {
			// Patterns whose BG2EFType is 0 have their mist particles stopped and their objects
			// hidden from the start.
			BG2EF_Stop();
		}

		// BG定義がある場合は更新
		if(getBgSettingID()>=0 && getBgSettingID()<BGSettings.Length) {
			// テクスチャ変更可能であれば
			if(BGSettings[getBgSettingID()].getisTexChange()) {

				// デフォルトから使われてたテクスチャを取得
				Texture texBase = (Texture)Resources.Load(TEXTURE_DIR + 
					                                      ((int)texColorNames.default_blue+1).ToString());
				// REDバーのテクスチャを背景に被せて色を付ける
				BGTopObj.renderer.materials[0].SetTexture("_MainTex", texBase);
				BGBottomObj.renderer.materials[0].SetTexture("_MainTex", texBase);
			}

			// 背景色・背景ライン色設定
			BGTopObj.renderer.material.color = BGSettings[getBgSettingID()].getbgColor();
			// Tints apply whether or not the texture was swapped; both background layers share one
			// colour and both line layers share the other.
			BGBottomObj.renderer.material.color = BGSettings[getBgSettingID()].getbgColor();
			BGLineTopObj.renderer.material.color = BGSettings[getBgSettingID()].getlineColor();
			BGLineBottomObj.renderer.material.color = BGSettings[getBgSettingID()].getlineColor();

		}else{
			// BG定義がないものの場合(一部文字BG)は無視
		}

		// 背景テクスチャオフセット初期設定
		#region 背景テクスチャのオフセットを初期化
		BGTop_texOffset = new Vector2(0, 0);
		// These vectors are overwritten on the first BG2Move and BGLineMove calls.
		BGBottom_texOffset = new Vector2(0, 0);
		BGLineTop_texOffset = new Vector2(0, 0);
		BGLineBottom_texOffset = new Vector2(0, 0);
		#endregion
		
	}

	// 背景の移動
	private void BG2Move(float _deltaTime) {

		// クリア演出時
		if(Singleton<GameBase>.GetInstance().
			getIsClearRunStart()){
			
			// Both branches add the same step; the sign of BG_XaddVal only decides whether -100 or
			// +100 resets Xadd to 0, which keeps it bounded.
			if( BG_XaddVal!=0 ) {
			
				// ScrollSpdアップする
				if( BG_XaddVal<0 ) {
					Xadd += ( BG_XaddVal * dash_rate* _deltaTime );
					if(Xadd <= -100f) {
						Xadd = 0;
					}
				} else {
					Xadd += ( BG_XaddVal * dash_rate* _deltaTime );
					if(Xadd >= 100f) {
						Xadd = 0;
					}
				}
			}

			// 通常演出時
		} else {
			// At the normal 0.06 per second, Xadd needs about 1667 seconds to reach 100 and reset.
			if( BG_XaddVal!=0 ) {
			
				if( BG_XaddVal<0 ) {
					Xadd += ( BG_XaddVal * _deltaTime );
					if(Xadd <= -100f) {
						Xadd = 0;
					}
				} else {
					Xadd += ( BG_XaddVal * _deltaTime );
					if(Xadd >= 100f) {
						Xadd = 0;
					}
				}
			}
		}


		// Mirrored offsets make the top and bottom layers slide in opposite directions along X.
		BGTop_texOffset = new Vector2(Xadd,  0);
		BGBottom_texOffset = new Vector2(-Xadd,  0);
		
		// 背景のScrollSpeedを代入
		BGTopObj.renderer.material.mainTextureOffset = BGTop_texOffset;
		BGBottomObj.renderer.material.mainTextureOffset = BGBottom_texOffset;
	}

	// 背景ライン移動
	private void BGLineMove(float _deltaTime) {

		// Same wrap rule as BG2Move, but bounded at ±1.0 and with no clear-run speed-up.
		if( BGLineYaddVal!=0 ) {
			if( BGLineYaddVal<0 ) {
				Yadd += BGLineYaddVal * _deltaTime;
				if(Yadd <= -1.0f) {
					Yadd = 0;
				}
			} else {
				Yadd += BGLineYaddVal * _deltaTime;
				if(Yadd >= 1.0f) {
					Yadd = 0;
				}
			}
		}
		
		// Mirrored Y offsets move the two line layers in opposite directions.
		BGLineTop_texOffset = new Vector2(0,  Yadd);
		BGLineBottom_texOffset = new Vector2(0,  -Yadd);
		
		// BGラインのScrollSpeedを代入
		BGLineTopObj.renderer.material.mainTextureOffset = BGLineTop_texOffset;
		BGLineBottomObj.renderer.material.mainTextureOffset = BGLineBottom_texOffset;
	}

	// ゲート装着
	private void StartEffect_Instantiate() {

		// ゲートエフェクト生成
		GateEffect = Singleton<GameBase>.GetInstance().
			GameBase_Instantiate("Prefabs/Game/bg2/bg2EF_Gate", GateDefaultObj.transform, 
	                      GateDefaultObj.transform.position.x,
			              GateDefaultObj.transform.position.y,
			              GateDefaultObj.transform.position.z,
			              1f, 1f, 1f,
			              "bg2_gate");

		// Bottomエフェクト生成
		BottomEffect = Singleton<GameBase>.GetInstance().
			GameBase_Instantiate( "Prefabs/Game/bg2" + getBottomEffectName(), BottomEF.transform, 
		                      BottomEF.transform.position.x,
		                      BottomEF.transform.position.y,
		                      BottomEF.transform.position.z,
		                      1f, 1f, 1f,
		                      "bg2EF_pBottom");

	}

	// ゲート破壊
	private void BreakEffect_Instantiate() {

		// ゲート破壊エフェクト
		Singleton<GameBase>.GetInstance().GameBase_Instantiate("Prefabs/Game/bg2/bg2EF_Gate_break", 
			GateDefaultObj.transform, 
	        GateDefaultObj.transform.position.x - 48f,
		    GateDefaultObj.transform.position.y,
		    GateDefaultObj.transform.position.z,
		    1f, 1f, 1f,
		    "bg2_gateBreak");

	}

	// クリア時のエフェクト
	private void ClearRunEffect_Instantiate() {

		// BottomOutエフェクトを生成
		BottomOutEffect = Singleton<GameBase>.GetInstance().
			GameBase_Instantiate("Prefabs/Game/bg2" + getBottomOutEffectName(), 
		                      this.gameObject.transform, 
		                      BottomEF.transform.position.x,
		                      BottomEF.transform.position.y + 64f,
		                      BottomEF.transform.position.z,
		                      1f, 1f, 1f,
		                      "bg2_bottom_out");

	}

	/**********************************
	 * コルーチン
	 * 
	 *********************************/

	// 背景とラインのスライド用
	IEnumerator BGMove(){
		// IsAnimation is only ever set here, so the loop runs for as long as Unity keeps the
		// coroutine alive.
		IsAnimation = true;
		while(IsAnimation) {
			
			// ポーズ中以外
			if(!Singleton<GameBase>.GetInstance().getIsGamePause()) {
				// While paused nothing advances, flag handling included, so flags raised during a
				// pause are acted on once it ends.
				float deltaT = 0.0f;					// スクロール用
				deltaT = Time.deltaTime;
				
				BG2Move(deltaT);						// 背景
				BGLineMove(deltaT);						// ライン

				// ゲート生成エフェクト＆破壊演出制御
				// ゲート装着エフェクトフラグがON
				if (Singleton<GameBase>.GetInstance().getIsBG2GateCreateAction()) {
					// Clearing the flag first means each request runs StartEffect_Instantiate
					// once, spawning one gate effect at GateDefaultObj and one bottom effect at
					// BottomEF, stored in GateEffect and BottomEffect.
					Singleton<GameBase>.GetInstance().setIsBG2GateCreateAction(false);
					// ゲートを装着する演出を追加
					StartEffect_Instantiate();
				}

				// ゲート破壊エフェクトフラグがON
				if(Singleton<GameBase>.GetInstance().getIsBG2GateBreakAction()) {
					// The request is consumed even when there is no gate; otherwise the break
					// effect spawns 48 units left of the gate anchor and the stored gate effect is
					// destroyed.
					Singleton<GameBase>.GetInstance().setIsBG2GateBreakAction(false);

					// Unity's object truth test, so a gate effect that was already destroyed
					// counts as absent.
					if(GateEffect) {
						// ゲートを破壊する演出を追加
						BreakEffect_Instantiate();

						// ドッキングエフェクトを削除
						Destroy(GateEffect);
					}
				}
				
				// クリア時のスクロール速度アップ
				if(Singleton<GameBase>.GetInstance().getIsClearRunStart()){
					// On the first clear frame with IsOutEffect armed, the out effect spawns
					// parented to this object, 64 units above BottomEF. The next frame destroys
					// the bottom effect once, and later frames slide the out effect left.
					// IsOutEffect starts false and is armed only by a non-clear frame, so a clear
					// run that begins before any normal frame spawns no out effect.
					if (IsOutEffect) {
						IsOutEffect = false;
						IsOutEffectMove = true;

						// BottomOutエフェクトの生成(色は要設定)
						ClearRunEffect_Instantiate();

					} else {
						if(IsOutEffectMove) {
							IsOutEffectMove = false;

							// 出現中のエフェクトをけす
							Destroy(BottomEffect);
						}

						// The slide runs at 400 units per second; at 60 fps that is about 6.7
						// units per frame.
						if(BottomOutEffect) {
							Vector3 pos = BottomOutEffect.transform.position;
							BottomOutEffect.transform.position = new Vector3(pos.x-400f*deltaT, // X軸
					                                                 pos.y, // Y軸
					                                                 pos.z);// z軸

						}
					}

					// ゲートエフェクト使用時はキル
					if(isBG2EF()) {
					    // Mist stays stopped and hidden through the clear run; the else branch
					    // starts it again once the run ends.
					    BG2EF_Stop();
				    }
				}else {
					// Leaving the clear run re-arms the sequence and removes the out effect, so
					// the next clear run can spawn a fresh one.
					if (!IsOutEffect) {
						IsOutEffect = true;
						// BottomOutエフェクトを削除
						Destroy(BottomOutEffect);

					}

					// ゲートエフェクト使用時
					if(isBG2EF()) {
					    // Called every frame, but BG2EF_Play only starts systems that are not
					    // already playing.
					    BG2EF_Play();
				    }
				}
			}
			
			// A zero wait still resumes on a later frame, so the loop steps about once per frame.
			yield return new WaitForSeconds(0.0f);
		}
		
	}

	// BG2使用のエフェクト使うかチェック
	private bool isBG2EF() {
		
		// BG定義がある場合(ボス専用ではない)は
		if(BGSettings[getBgSettingID()].getBG2EFType()>0) {
			// The table holds only 0 and 1 here, and any positive type turns the mist on.
			return true;
		}

		return false;
	}

	// BG使用のエフェクトをPlay()(エフェクト再生)
	// BG2の時はEFオブジェクト(ゲートミスト用)
	private void BG2EF_Play() {
		// BG2ではSetActiveも使う
		BG2TopEF.SetActive(true);
		// Objects are activated before their particles play, and BG2EF_Stop deactivates them only
		// after stopping.
		BG2BottomEF.SetActive(true);

		// 再生
		if(!BG2TopEF.renderer.particleSystem.isPlaying) {
			// The isPlaying check keeps the per-frame calls from restarting particles that are
			// already running.
			BG2TopEF.renderer.particleSystem.Play();
		}
		if(!BG2BottomEF.renderer.particleSystem.isPlaying) {
			BG2BottomEF.renderer.particleSystem.Play();
		}
	}
	
	// BG使用のエフェクトをStop()
	// BG2の時はEFオブジェクト(ゲートミスト用)
	private void BG2EF_Stop() {
		// 再生中であれば
		if(BG2TopEF.renderer.particleSystem.isPlaying) {
			BG2TopEF.renderer.particleSystem.Stop();
		}
		if(BG2BottomEF.renderer.particleSystem.isPlaying) {
			BG2BottomEF.renderer.particleSystem.Stop();
		}

		// BG2ではSetActiveも使う
		BG2TopEF.SetActive(false);
		BG2BottomEF.SetActive(false);
	}
}
