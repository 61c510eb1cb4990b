/*
 * Drives the in-game HUD: a row of room progress lamps, three rank stars along a gauge, a
 * remaining-time or remaining-bullet counter built from digit sprites, the gauge bar, and a jewel
 * counter. GameUI_Init builds the lamps and starts the flashing and jewel count-up coroutines.
 * setIsTimeCountStop(false) starts TimeCounter, which on each tick advances an integer count of
 * tenths through setElapsedtime and checks for time-over. Limits, boosts, rank thresholds and
 * bullet counts are read from the GameBase singleton on each call, and the time and bullet paths
 * share the FilterController alert flags. Coroutines are stopped by name before being started, so
 * a restart replaces a running copy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ゲーム画面UI表示用のクラス
/// </summary>
public class GameUIController : MonoBehaviour {
	/// <summary>
	/// Roomのインジケータ
	/// </summary>
	public GameObject RoomLampObj;
	/// <summary>
	/// Roomのインジケータ生成用
	/// </summary>
	public GameObject RoomLampDefaultObj;

	/// <summary>
	/// ランクゲージの★
	/// </summary>
	public exSprite[] RankObj;
	private GameObject[] Ranks;

	/// <summary>
	/// Room内の進行状況用のランプのスプライト名リスト
	/// </summary>
	public string[] LampNames;

	/// <summary>
	/// Room内でのステータス
	/// </summary>
	private enum LampStatus : int{
		/// <summary>
		/// These values index LampNames, so that array must list the sprite names in this order and
		/// hold at least five entries.
		/// </summary>
		READY = 0,
		LAST_ROOM = 1,
		CLEARED = 2,
		NOW = 3,
		LAST_NOW = 4
	}
	/// <summary>
	/// Holds one lamp object per room, in room order. The setLoomLamp methods index it by room ID,
	/// so they work only after RoomLampInit has filled it.
	/// </summary>
	List<GameObject> RoomLamps =new List<GameObject>();

	/// <summary>
	/// タイマータイプかバレット表示かの切り替え
	/// </summary>
	public exSprite TypeIcon;

	/// <summary>
	/// アイテムの切り替え時のボタン表示
	/// </summary>
	public exSprite ItemButton;

	/// <summary>
	/// ItemButtonのオブジェクトのコライダー設定用のオブジェクト
	/// </summary>
	public GameObject ItemButtonObj;

	/// <summary>
	/// 宝石取得状況表示用のオブジェクト
	/// </summary>
	public GameObject JewelSetObj;

	/// <summary>
	/// 残りのタイムや残りのバレット数設定用のオブジェクトの設定
	/// </summary>
	public GameObject NumbersObj;

	/// <summary>
	/// UIを表示するエリアの背景
	/// </summary>
	public exSpriteBorder UIBG;
	
	/// <summary>
	/// チュートリアル_モードクリア時表示のビジュアル
	/// </summary>
	public GameObject prefabTutorialClear;

	/// <summary>
	/// ゲージの伸び幅変更用
	/// </summary>
	private float gaugeScale = 10f;
	/// <summary>
	/// ゲージの伸びる最大幅
	/// </summary>
	private float gauge_width_limit = 1000f;
	/// <summary>
	/// タイムゲージの設定
	/// </summary>
	public exSpriteBorder timeGauge;

	/// <summary>
	/// 画面を開いた時からの時間
	/// </summary>
	private float Elapsed_time;
	/// <summary>
	/// タイム終了かの判定
	/// </summary>
	private bool IsTimeCountStop;
	/// <summary>
	/// 処理用の時間を計測
	/// </summary>
	private float count_time = 0f;
	/// <summary>
	/// タイム処理を一時停止させる
	/// </summary>
	private bool IsTimeCounterPause = false;
	/// <summary>
	/// アイテムメニューを開いている時の判定
	/// </summary>
	private bool itemMenuOpenFlag = false;
	/// <summary>
	/// 残りのVゲージの移動用変数
	/// </summary>
	private int X_ElapsedTime = 0;

	/// <summary>
	/// 残り時間・残弾数表示用のスプライト
	/// </summary>
	public exSprite zan_font_1;
	/// <summary>
	/// zan_font_1 to zan_font_3 show the hundreds, tens and ones of the remaining time counted in
	/// tenths. In bullet mode zan_font_1 and zan_font_2 show tens and ones instead. zan_font_4 is
	/// shown only in time mode.
	/// </summary>
	public exSprite zan_font_2;
	public exSprite zan_font_3;
	public exSprite zan_font_4;

	/// <summary>
	/// jewel_font_0 to jewel_font_3 show the thousands, hundreds, tens and ones of the jewel count.
	/// Each one carries a JewelText component that setJewelText positions.
	/// </summary>
	public exSprite jewel_font_0;
	public exSprite jewel_font_1;
	public exSprite jewel_font_2;
	public exSprite jewel_font_3;
	/// <summary>
	/// ジュエルテキスト表示更新用
	/// </summary>
	private int jewelCountCountUpper = 0;
	/// <summary>
	/// 取得したジュエルカウント
	/// </summary>
	private int jewelCount;
	/// <summary>
	/// ステージに設置されたジュエルの個数
	/// </summary>
	private int jewelLimit;

	/// <summary>
	/// ルームのライトの取得
	/// </summary>
	/// <returns>ルームのライトの位置</returns>
	public Transform getRoomLampDefaultObj(){
		return RoomLampDefaultObj.transform;
	}

	/// <summary>
	/// Numbers_objのGetすと
	/// </summary>
	/// <returns>Numbers_objのゲームオブジェクト</returns>
	public GameObject getNumbersObj(){
		return NumbersObj;
	}

	/// <summary>
	/// 画面の座標設定
	/// </summary>
	void Start(){
		// The viewport x comes from the SceneGame on the root object, so this UI must sit under
		// that hierarchy; otherwise GetComponent returns null here.
		float _x = gameObject.transform.root.GetComponent<SceneGame> ().getUIviewpotX ();
		//UI背景のビューポートの設定
		UIBG.GetComponent<exViewportPosition> ().x = _x;
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	void Update(){
	}

	/// <summary>
	/// オブジェクト削除
	/// </summary>
	void OnDestroy(){
		// Destroys every lamp made by RoomLampInit and leaves an empty list, then unloads the item
		// button's atlas material.
		foreach(GameObject _lamp in RoomLamps){
			Destroy(_lamp);
		}
		RoomLamps.Clear ();
		RoomLamps = null;
		RoomLamps = new List<GameObject> ();
		RoomLampObj = null;
		Resources.UnloadAsset( ItemButton.atlas.material ); 
	}

	/// <summary>
	/// UIゲームのUI設定
	/// </summary>
	public void GameUI_Init(){
		// Each coroutine is stopped by name before it is started, so calling GameUI_Init again
		// restarts it instead of running a second copy.
		RoomLampInit ();		//ルームランプのゲット
		setTypeIcon ();

		StopCoroutine ("FontFlash");
		StartCoroutine ("FontFlash");
		// In mission mode the jewel display and the rank stars are hidden, and no jewel count-up
		// runs.
		if (Singleton<GameBase>.GetInstance().getIsMission()) {
			JewelSetObj.SetActive(false);
			setRankObjEnable(false);
		} else {
			//ジュエル数表示
			StopCoroutine( "JewelTextCountUp" );
			StartCoroutine( "JewelTextCountUp" );
		}
	}

	/// <summary>
	/// ルームランプの設定
	/// </summary>
	private void RoomLampInit(){
		// Lamps from an earlier init are destroyed before the new ones are made.
		int _limit = Singleton<GameBase>.GetInstance ().getRoomLimit ();
		foreach(GameObject _lamp in RoomLamps){
			Destroy(_lamp);
		}
		RoomLamps.Clear ();
		Transform LampPosition = getRoomLampDefaultObj();
		// Lamps are placed 48 units apart on x, starting from the default object. With a limit of
		// 3, room_0 gets NOW at x, room_1 gets READY at x+48 and room_2 gets LAST_ROOM at x+96.
		// With a limit of 1, the only lamp takes the first-room branch and shows NOW, not
		// LAST_NOW.
		for(int i = 0; i < _limit; i++){
			RoomLamps.Add(Singleton<GameBase>.GetInstance().GameBase_Instantiate_GameObject(RoomLampObj,LampPosition,LampPosition.position.x+48*i,LampPosition.position.y,LampPosition.position.z,1f,1f,1f,"room_"+i.ToString()));
			if( 0 == i){							//最初のルーム
				setLoomLampNow(i);					//他のルームランプと区別するために違うスプライト
			}else if( (_limit-1) <= i ){			//最後のルーム
				setLoomLampLastRoom(i);				//他のルームランプと区別するために違うスプライト
			}else{									//それ以外
				setLoomLampReady(i);				//ルームランプのステータスセット
			}
		}
	}

	//ルーム進行状況用のルームランプを初期状態にする
	public void setLoomLampReady(int _RoomID){
		// Each of these five setters swaps the lamp's sprite for the LampNames entry at the enum
		// value and commits it. _RoomID must be within RoomLamps, or the list indexer throws.
		exSprite target = RoomLamps[_RoomID].GetComponent<exSprite> ();
		target.SetSprite (target.atlas, target.atlas.GetIndexByName (LampNames [(int)LampStatus.READY]),false);
		target.Commit ();
	}
	//ルーム進行状況用のルームランプをラストルームに設定
	public void setLoomLampLastRoom(int _RoomID){
		exSprite target = RoomLamps[_RoomID].GetComponent<exSprite> ();
		target.SetSprite (target.atlas, target.atlas.GetIndexByName (LampNames [(int)LampStatus.LAST_ROOM]), false);
		target.Commit ();
	}
	//ルーム進行状況用のルームランプをクリア済みに設定
	public void setLoomLampCleared(int _RoomID){
		exSprite target = RoomLamps[_RoomID].GetComponent<exSprite> ();
		target.SetSprite (target.atlas, target.atlas.GetIndexByName (LampNames [(int)LampStatus.CLEARED]), false);
		target.Commit ();
	}
	//ルーム進行状況用のルームランプを現在のルームに設定
	public void setLoomLampNow(int _RoomID){
		exSprite target = RoomLamps[_RoomID].GetComponent<exSprite> ();
		target.SetSprite (target.atlas, target.atlas.GetIndexByName (LampNames [(int)LampStatus.NOW]), false);
		target.Commit ();
	}
	//ルーム進行状況用のルームランプを現在のルームかつ最終ルームに設定
	public void setLoomLampLastNow(int _RoomID){
		exSprite target = RoomLamps[_RoomID].GetComponent<exSprite> ();
		target.SetSprite (target.atlas, target.atlas.GetIndexByName (LampNames [(int)LampStatus.LAST_NOW]), false);
		target.Commit ();
	}

	/// <summary>
	/// ★の位置情報のリセット
	/// </summary>
	/// <param name="_mode">モードの判別</param>
	public void setRankObjPosition(int _mode){
		// The TIME and SHOT branches do the same thing. Each star is offset along the gauge by its
		// getRankPer value times gaugeScale, so a value of 50 gives an x offset of 500, and the
		// star is lit. Any other mode leaves the stars untouched. RankObj needs at least three
		// entries.
		if ((int)StageModel.LimitType.TIME == _mode) {																		//タイマーモード
			for (int i = 0; i < 3; i++) {
				var xpos = Singleton<GameBase>.GetInstance ().getRankPer (i + 1) * gaugeScale;
				RankObj [i].offset = new Vector2 (xpos, 0f);
				RankObj [i].SetSprite (RankObj [i].atlas, RankObj [i].atlas.GetIndexByName ("gameUI_star_on"),false);	//初期状態必ず表示
				RankObj [i].Commit ();
			}
		}else if( (int)StageModel.LimitType.SHOT == _mode ){																//バレットモード
			for (int i = 0; i < 3; i++) {
				var xpos = Singleton<GameBase>.GetInstance ().getRankPer (i + 1) * gaugeScale;
				RankObj [i].offset = new Vector2 (xpos, 0f);
				RankObj [i].SetSprite (RankObj [i].atlas, RankObj [i].atlas.GetIndexByName ("gameUI_star_on"),false);	//初期状態必ず表示
				RankObj [i].Commit ();
			}
		}
	}

	/// <summary>
	/// ★のステータス状態をセット
	/// </summary>
	/// <param name="_time">時間</param>
	public void setRankObjStatus(float _time){
		// The two tests are complementary, so every star ends up either off or on. A star is lit
		// while the remaining time is at least its getRankVal threshold. With a threshold of 30, a
		// time of 30.0 keeps it lit and 29.9 turns it off.
		for(int i = 0;i < 3 ;i++){
			//時間切れの星消灯処理
			if (_time < Singleton<GameBase>.GetInstance ().getRankVal (i + 1)) {
				RankObj[i].SetSprite(RankObj[i].atlas,RankObj[i].atlas.GetIndexByName("gameUI_star_off"),false);
				RankObj[i].Commit();
			}
			//時間の経過で星点灯処理
			if (_time >= Singleton<GameBase>.GetInstance ().getRankVal (i + 1)) {
				RankObj[i].SetSprite(RankObj[i].atlas,RankObj[i].atlas.GetIndexByName("gameUI_star_on"),false);
				RankObj[i].Commit();
			}
		}
	}

	/// <summary>
	/// This is the bullet version of setRankObjStatus. Thresholds are rounded up with CeilToInt, so
	/// a getRankVal of 4.2 needs 5 bullets: 4 bullets leave the star off and 5 light it.
	/// </summary>
	public void setRankObjStatusBullet(int _bullet_count){
		//バレット版
		for(int i = 0;i < 3 ;i++){
			//時間切れの星消灯処理
			if (_bullet_count < Mathf.CeilToInt(Singleton<GameBase>.GetInstance ().getRankVal (i+1))) {
				RankObj[i].SetSprite(RankObj[i].atlas,RankObj[i].atlas.GetIndexByName("gameUI_star_off"),false);
				RankObj[i].Commit();
			}
			//時間の経過で星点灯処理
			if (_bullet_count >= Mathf.CeilToInt(Singleton<GameBase>.GetInstance ().getRankVal (i+1))) {
				RankObj[i].SetSprite(RankObj[i].atlas,RankObj[i].atlas.GetIndexByName("gameUI_star_on"),false);
				RankObj[i].Commit();
			}
		}
	}

	/// <summary>
	/// ★の表示の設定
	/// </summary>
	/// <param name="_isEnable">★の表示のオンオフ</param>
	public void setRankObjEnable(bool _isEnable){
		// Only rendering is toggled; sprites and offsets are kept, so re-enabling shows the last
		// state.
		for(int i = 0;i < 3 ;i++){
			RankObj[i].enabled = _isEnable;
			RankObj[i].Commit();
		}
	}

	/// <summary>
	/// 開かれてタイマー作動してから経過時間を返す
	/// </summary>
	/// <returns>開かれてタイマー作動してからの経過時間</returns>
	public float getElapsedTime(){
		return Elapsed_time;
	}

	/// <summary>
	/// タイマー終了状態のセット
	/// </summary>
	/// <param name="_IsStop">タイマーの終了状態を判定</param>
	public void setIsTimeCountStop(bool _IsStop){
		// The flag is stored before the coroutine starts because TimeCounter's loop tests it on
		// entry. Passing false stops any running TimeCounter before starting a fresh one, so only
		// one copy counts time.
		IsTimeCountStop = _IsStop;
		if( _IsStop ){
			StopCoroutine("TimeCounter");
		}else{
			StopCoroutine("TimeCounter");
			StartCoroutine("TimeCounter");
		}
	}

	/// <summary>
	/// タイマー終了状態の取得
	/// </summary>
	/// <returns>タイマー終了状態の値を返す</returns>
	public bool getIsTimeCountStop(){
		return IsTimeCountStop;
	}

	/// <summary>
	/// ゲームベースのポーズ状態の取得
	/// </summary>
	/// <returns>ゲームベースのポーズ状態の値を返す</returns>
	private bool getIsGameBasePause(){
		// Always returns false, so this check in TimeCounter never holds the timer. Pausing goes
		// through setIsTimeCounterPause and the item menu flag.
		return false;
	}

	/// <summary>
	/// タイムオーバーかの判定
	/// </summary>
	private void TimeOverCheck(){
		// Called from TimeCounter on each tick; the stars are refreshed from the remaining seconds
		// first.
		float _Tleast = getLeastTimeBasic ();		//残りのタイム取得
		setRankObjStatus (_Tleast);					//ランクのステータスの取得

		// Each alert fires once per FilterController flag. The first time the clock is at or below
		// 10 s it raises alert 1, and at or below 5 s it raises alert 2. Both use basic alert 0
		// and the same sound call. If the time drops straight below 5 s, both fire on the same
		// tick.
		if (!Singleton<FilterController>.GetInstance ().getIsAlert_1() && _Tleast <= 10f) {			//残り時間が10秒になったら
			Singleton<FilterController>.GetInstance ().setIsAlert_1 (true);
			Singleton<FilterController>.GetInstance ().PlayBasicAlert (0);
			Singleton<gameSoundBase>.GetInstance ().PlaySE (gameSoundBase.seID.SECURITYALERT_02, 9999, false);
		}
		if (!Singleton<FilterController>.GetInstance ().getIsAlert_2() && _Tleast <= 5f) {
			Singleton<FilterController>.GetInstance ().setIsAlert_2 (true);
			Singleton<FilterController>.GetInstance ().PlayBasicAlert (0);
			Singleton<gameSoundBase>.GetInstance ().PlaySE (gameSoundBase.seID.SECURITYALERT_02, 9999, false);
		}

		// Once no time is left, TimeCounter stops advancing the clock and stops resetting
		// count_time. While the pause flags are clear, this ContinueCheck call therefore repeats
		// every frame until setIsTimeCountStop(true) is called.
		if (_Tleast <= 0f) {
			Singleton<GameBase>.GetInstance ().ContinueCheck ();	//コンティニューのチェック
		}
		return;
	}

	/// <summary>
	/// タイマー一時停止
	/// </summary>
	/// <param name="_IsPause">ポーズのセット</param>
	public void setIsTimeCounterPause(bool _IsPause){
		// Only gates TimeCounter's accumulation; it stops neither that coroutine nor FontFlash.
		IsTimeCounterPause = _IsPause;
	}

	/// <summary>
	/// アイテム使用状態のセッター
	/// </summary>
	/// <value>アイテム使用状態</value>
	public bool ItemMenuOpenFlag{
		set{
			// TimeCounter adds no time while this is true.
			itemMenuOpenFlag = value;
		}
	}

	/// <summary>
	/// アイテム使用状態のGetter
	/// </summary>
	/// <returns>アイテム使用状態の値を返す</returns>
	public bool getItemMenuOpenFlag(){
		return itemMenuOpenFlag;
	}

	/// <summary>
	/// 時間経過でタイマー更新(0.1秒間隔で動かしている)
	/// </summary>
	IEnumerator TimeCounter() {
		// Runs about once per frame. Real time builds up in count_time only while neither the
		// pause nor the item menu is active. A tick fires when it reaches 0.1 s plus twice
		// getSlowWait. For example, a slow wait of 0.05 gives one 0.1 s game step per 0.2 s of
		// real time, so the clock runs at half speed.
		while( !IsTimeCountStop ){
			if( !IsTimeCounterPause ){
				if( !itemMenuOpenFlag){
					count_time += Time.deltaTime;
					if( ( 0.100f + ( Singleton<GameBase>.GetInstance().getSlowWait() * 2 ) ) <= count_time && !getIsGameBasePause() ){		//0.100秒間隔
						TimeOverCheck();
						// The clock advances and count_time resets only while time remains. Any
						// overshoot past the threshold is dropped on reset.
						if( 0 < getLeastTimeBasic()){
							setElapsedtime();	//制限時間処理
							count_time = 0f;
						}
					}
				}
			}
			yield return new WaitForSeconds (0f);
		}
	}

	/// <summary>
	/// １ショットのみ制限時間回復
	/// </summary>
	public void OneShotRecoverTime(){
		// Type 1 takes 10 tenths, one second, off the elapsed time and redraws the digits and
		// gauge. The stars are then refreshed from the new remaining time.
		setElapsedtime (1);
		setRankObjStatus(getLeastTimeBasic());
	}

	/// <summary>
	/// １ショットのみバレット回復
	/// </summary>
	public void OneShotRecoverBullet(){
		// Adds one bullet in GameBase and refreshes only the stars from the new count.
		Singleton<GameBase>.GetInstance ().setBulletCount( Singleton<GameBase>.GetInstance ().getBulletCount() + 1 );
		setRankObjStatusBullet ( Singleton<GameBase>.GetInstance ().getBulletCount() );
	}

	/// <summary>
	/// 経過時間のセット
	/// </summary>
	/// <param name="_type">_typeによって結果や処理を変更</param>
	public void setElapsedtime(int _type = 0){
		// X_ElapsedTime counts tenths as an integer, and Elapsed_time is always recomputed from
		// it, so repeated 0.1 s steps build up no float error. Type 0 adds 0.1 s, type 1 removes 1
		// s, 99 resets to zero, and any other value only redraws. Type 1 can push the count below
		// zero, which leaves more than the limit remaining.
		if ( 0 == _type ) {
			X_ElapsedTime++;
			Elapsed_time = X_ElapsedTime / 10f;
		} else if (1 == _type) {
			X_ElapsedTime-=10;
			Elapsed_time = X_ElapsedTime / 10f;
		} else if ( 99 == _type) {
			X_ElapsedTime = 0;
			Elapsed_time = 0;
		} else {
		}

		// The total allowed time is the limit plus the boost.
		float _limit = Singleton<GameBase>.GetInstance ().getLimitValue () + Singleton<GameBase>.GetInstance ().getBoostValue ();		//リミット取得			
		float _leastTime = getLeastTimeBasic ();																					//残り時間取得
		// The digits use getXLeastTime, the remaining time in tenths. A limit of 60, a boost of 0
		// and 125 elapsed tenths give 475, drawn as 4, 7, 5. Once nothing remains, the digits show
		// zero and the gauge collapses to width 0.
		if (getLeastTimeBasic () > 0) {
			if (_leastTime >= 99.9f) {																		//表示が99.9を超えないように
				_leastTime = 99.9f;
			}
			if (_leastTime <= 0f) {
				_leastTime = 0f;
			}
			setZanCount (getXLeastTime (), true);
			timeGauge.width = getTimeGaugeWidth(Elapsed_time,_limit);
		}else{
			setZanCount (0, true);
			timeGauge.width = 0f;
		}
		timeGauge.Commit ();
				
	}

	/// <summary>
	/// 残りの時間のスプライト表示
	/// </summary>
	/// <param name="_count">残りのカウント数</param>
	public void setZanCount(int _count,bool _IsTime){
		// Splits a count into digit sprites named number_0 to number_9. In time mode _count is in
		// tenths, capped at 999. A count of 7 shows 0 and 7 on zan_font_2 and zan_font_3, 47 shows
		// 4 and 7, and 475 adds a 4 on zan_font_1. A hidden zan_font_1 is still set to number_0.
		int one = 0;
		int two = 0;
		int three = 0;

		int _count_basic = _count;

		if( _IsTime ){
			if (_count_basic > 0) {
				if (_count_basic >= 999) {
					_count_basic = 999;
				}
				if (_count_basic < 10) {
					zan_font_1.enabled = false;
					zan_font_2.enabled = true;
					zan_font_3.enabled = true;
					three = _count_basic;
				} else if (_count_basic >= 10 && _count_basic < 100) {
					zan_font_1.enabled = false;
					zan_font_2.enabled = true;
					zan_font_3.enabled = true;
					two = _count_basic / 10;
					three = _count_basic % 10;
				} else if (_count_basic >= 100) {
					zan_font_1.enabled = true;
					zan_font_2.enabled = true;
					zan_font_3.enabled = true;
					one = _count_basic / 100;
					two = (_count_basic / 10) % 10;
					three = _count_basic % 10;
				}
				zan_font_1.SetSprite (zan_font_1.atlas, 
					zan_font_1.atlas.GetIndexByName ("number_" + one.ToString ()), false);
				zan_font_1.Commit ();
				
				zan_font_2.SetSprite (zan_font_2.atlas, 
					zan_font_2.atlas.GetIndexByName ("number_" + two.ToString ()), false);
				zan_font_2.Commit ();
				
				zan_font_3.SetSprite (zan_font_3.atlas, 
					zan_font_3.atlas.GetIndexByName ("number_" + three.ToString ()), false);
				zan_font_3.Commit ();
				
				zan_font_4.enabled = true;
				zan_font_4.Commit ();
			} else {
				zan_font_1.enabled = false;
				zan_font_2.enabled = true;
				zan_font_3.enabled = true;
				
				zan_font_2.SetSprite (zan_font_2.atlas, 
					zan_font_2.atlas.GetIndexByName ("number_" + 0), false);
				zan_font_2.Commit ();
				
				zan_font_3.SetSprite (zan_font_3.atlas, 
					zan_font_3.atlas.GetIndexByName ("number_" + 0), false);
				zan_font_3.Commit ();
			}
		}else{		//バレットレースの時
			// Bullet mode caps the count at 99 and shifts the digits left: tens go on zan_font_1
			// and ones on zan_font_2. So 23 shows 2 and 3, while 7 hides zan_font_1 and shows only
			// 7. zan_font_3 and zan_font_4 are hidden.
			if (_count_basic > 0) {
				if (_count_basic >= 99) {
					_count_basic = 99;
				}
				if (_count_basic < 10) {
					zan_font_1.enabled = false;
					zan_font_2.enabled = true;
					three = _count_basic;
				} else if (_count_basic >= 10 && _count_basic < 100) {
					zan_font_1.enabled = true;
					zan_font_2.enabled = true;
					two = _count_basic / 10;
					three = _count_basic % 10;
				}
				zan_font_1.SetSprite (zan_font_1.atlas, 
				                      zan_font_1.atlas.GetIndexByName ("number_" + two.ToString ()), false);
				zan_font_1.Commit ();
				
				zan_font_2.SetSprite (zan_font_2.atlas, 
				                      zan_font_2.atlas.GetIndexByName ("number_" + three.ToString ()), false);
				zan_font_2.Commit ();

				zan_font_3.enabled = false;
				zan_font_3.Commit ();
				zan_font_4.enabled = false;
				zan_font_4.Commit ();
			} else {
				// With no bullets, a single 0 is shown on zan_font_2.
				zan_font_1.enabled = false;
				zan_font_2.enabled = true;
				zan_font_3.enabled = false;
				
				zan_font_2.SetSprite (zan_font_2.atlas, 
				                      zan_font_2.atlas.GetIndexByName ("number_" + 0), false);
				zan_font_1.Commit ();
				zan_font_2.Commit ();
				zan_font_3.Commit ();
			}
		}

	}

	/// <summary>
	/// 残りのゲージの色を戻す処理
	/// </summary>
	public void TimeColorReset(){
		// Restores all four digits to opaque white, which undoes the red tint that FontFlash
		// applies.
		zan_font_1.color = new Color (1f, 1f, 1f, 1f);
		zan_font_2.color = new Color (1f, 1f, 1f, 1f);
		zan_font_3.color = new Color (1f, 1f, 1f, 1f);
		zan_font_4.color = new Color (1f, 1f, 1f, 1f);
		zan_font_1.Commit ();
		zan_font_2.Commit ();
		zan_font_3.Commit ();
		zan_font_4.Commit ();
	}

	/// <summary>
	/// 残り時間、もしくは残り弾数インジケータの点滅
	/// </summary>
	IEnumerator FontFlash(){
		// The loop ends only when the coroutine is stopped by name, as GameUI_Init and
		// StopZanFlash do.
		bool IsFlashStop = false;
		float flashcolor = 1f;
		bool IscolorvalUp = false;
		while( !IsFlashStop ){
			// In time mode, with 0 to 10 s left, flashcolor bounces between 1 and 0. Its step per
			// frame is (1 - remaining/10) * 0.25, and it sets green and blue, so the digits fade
			// from white to red. At 6 s the step is 0.1, so a full fade takes 10 frames; at 10 s
			// the step is 0 and the colour holds. Above 10 s the colours are left as they were.
			if (Singleton<GameBase>.GetInstance ().getLimitType () == (int)StageModel.LimitType.TIME) {																	//タイム
				if (getLeastTimeBasic () >= 0f) {																					//0秒以上
					if (getLeastTimeBasic () <= 10f) {																				//10秒以下
						if (!IscolorvalUp) {
							flashcolor -= (1f - (getLeastTimeBasic () / 10f)) * 0.25f;												//演算してフォントの色を決定
							if (flashcolor <= 0f) {
								flashcolor = 0f;
								IscolorvalUp = true;
							}
						} else {
							flashcolor += (1f - (getLeastTimeBasic () / 10f)) * 0.25f;												//演算してフォントの色を決定
							if (flashcolor >= 1f) {
								flashcolor = 1f;
								IscolorvalUp = false;
							}
						}
						zan_font_1.color = new Color (1f, flashcolor, flashcolor, 1f);
						zan_font_2.color = new Color (1f, flashcolor, flashcolor, 1f);
						zan_font_3.color = new Color (1f, flashcolor, flashcolor, 1f);
						zan_font_4.color = new Color (1f, flashcolor, flashcolor, 1f);
					}
				} else {
					// A negative remaining time resets the digits to white.
					zan_font_1.color = new Color (1f, 1f, 1f, 1f);
					zan_font_2.color = new Color (1f, 1f, 1f, 1f);
					zan_font_3.color = new Color (1f, 1f, 1f, 1f);
					zan_font_4.color = new Color (1f, 1f, 1f, 1f);
				}
			} else {																											//バレット
				// Bullet mode flashes below 6 bullets with a step of (0.6 - count/10) * 0.5 per
				// frame. Two bullets give 0.2 and zero bullets give 0.3, so fewer bullets flash
				// faster.
				int b_count = Singleton<GameBase>.GetInstance ().getBulletCount ();
				int b_redLine = 6;
				if (b_count >= 0) {
					if (b_count < b_redLine) {																					//6個未満
						if (!IscolorvalUp) {
							flashcolor -= ((b_redLine / 10f) - (b_count / 10f))*0.5f;												//演算してフォントの色を決定
							if (flashcolor <= 0f) {
								flashcolor = 0f;
								IscolorvalUp = true;
							}
						} else {
							flashcolor += ((b_redLine / 10f) - (b_count / 10f))*0.5f;												//演算してフォントの色を決定
							if (flashcolor >= 1f) {
								flashcolor = 1f;
								IscolorvalUp = false;
							}
						}
						zan_font_1.color = new Color (1f, flashcolor, flashcolor, 1f);
						zan_font_2.color = new Color (1f, flashcolor, flashcolor, 1f);
						zan_font_3.color = new Color (1f, flashcolor, flashcolor, 1f);
						zan_font_4.color = new Color (1f, flashcolor, flashcolor, 1f);
					}
				} else {
					zan_font_1.color = new Color (1f, 1f, 1f, 1f);
					zan_font_2.color = new Color (1f, 1f, 1f, 1f);
					zan_font_3.color = new Color (1f, 1f, 1f, 1f);
					zan_font_4.color = new Color (1f, 1f, 1f, 1f);
				}
			}
			// Colours reach the mesh only on Commit, so all four digits are committed every frame.
			zan_font_1.Commit ();
			zan_font_2.Commit ();
			zan_font_3.Commit ();
			zan_font_4.Commit ();
			yield return new WaitForSeconds (0f);
		}
		zan_font_1.color = new Color (1f, 1f, 1f, 1f);
		zan_font_2.color = new Color (1f, 1f, 1f, 1f);
		zan_font_3.color = new Color (1f, 1f, 1f, 1f);
		zan_font_4.color = new Color (1f, 1f, 1f, 1f);
		zan_font_1.Commit ();
		zan_font_2.Commit ();
		zan_font_3.Commit ();
		zan_font_4.Commit ();
	}

	/// <summary>
	/// タイムインジケータの点滅処理の終了
	/// </summary>
	public void StopZanFlash(){
		// Stopping the coroutine can leave the digits mid-fade, so they are reset to white and
		// committed.
		StopCoroutine("FontFlash");
		zan_font_1.color = new Color (1f, 1f, 1f, 1f);
		zan_font_2.color = new Color (1f, 1f, 1f, 1f);
		zan_font_3.color = new Color (1f, 1f, 1f, 1f);
		zan_font_4.color = new Color (1f, 1f, 1f, 1f);
		zan_font_1.Commit ();
		zan_font_2.Commit ();
		zan_font_3.Commit ();
		zan_font_4.Commit ();
	}

	/// <summary>
	/// 時間のゲージを計算で出す
	/// </summary>
	/// <returns>ゲージの伸び</returns>
	/// <param name="_elapsed_time">Elapsed_time.</param>
	/// <param name="_limit_time">Limit time.</param>
	public float getTimeGaugeWidth(float _elapsed_time,float _limit_time){
		// The width is perCulc of remaining over total time, times gaugeScale, clamped between 0
		// and gauge_width_limit. With gaugeScale 10 and a limit of 1000, a perCulc result of 100
		// or more fills the bar.
		float _width = 0f;
		_width = Singleton<GameBase>.GetInstance().perCulc( _limit_time - _elapsed_time, _limit_time ) * gaugeScale;
		if( _width >= gauge_width_limit ){
			_width = gauge_width_limit;
		}
		if( _width <= 0f ){
			_width = 0f;
		}
		return _width;
	}

	/// <summary>
	/// 残りの時間を計算して出す
	/// </summary>
	/// <returns>残りの時間</returns>
	public float getLeastTimeBasic(){
		// Remaining seconds as a float, limit plus boost minus elapsed. It goes negative after
		// time runs out.
		float _timeActual = Singleton<GameBase>.GetInstance().getLimitValue() + Singleton<GameBase>.GetInstance().getBoostValue() - Elapsed_time;
		return _timeActual;
	}

	/// <summary>
	/// 残り時間を計算して出す
	/// </summary>
	/// <returns>残り時間</returns>
	public int getXLeastTime(){
		// The same value in integer tenths: a limit of 60, a boost of 5 and 100 elapsed tenths
		// give 650 - 100 = 550. getLimitValue and getBoostValue are integers here, so no rounding
		// occurs.
		int _timeActual = ( Singleton<GameBase>.GetInstance().getLimitValue() + Singleton<GameBase>.GetInstance().getBoostValue() )*10 - X_ElapsedTime;
		return _timeActual;
	}

	/// <summary>
	/// 制限時間回復処理
	/// </summary>
	/// <param name="_time">書き戻す経過時間</param>
	public void TimeRecovery(int _time){
		//制限時間の増減
		Elapsed_time = Singleton<GameBase>.GetInstance().getLimitValue() + Singleton<GameBase>.GetInstance().getBoostValue() - _time;
		// _time is the remaining time to restore, in whole seconds. With a total of 65 and _time
		// 30, Elapsed_time becomes 35 and X_ElapsedTime 350, which keeps both counters consistent.
		// Stars and digits are redrawn here; the gauge width changes on the next setElapsedtime
		// call.
		X_ElapsedTime = ( Singleton<GameBase>.GetInstance().getLimitValue() + Singleton<GameBase>.GetInstance().getBoostValue() - _time ) * 10;
		//star アイコンのオンオフ調整
		setRankObjStatus(getLeastTimeBasic());
		setZanCount (getXLeastTime (), true);
	}
	
	/// <summary>
	/// 残り時間・残弾数のゲージのスプライト選択時の切り替え
	/// </summary>
	public void setTypeIcon(){
		// Picks the gauge icon from the limit type; only TIME and SHOT have icon names here.
		int _type = Singleton<GameBase>.GetInstance ().getLimitType ();
		string _icon = string.Empty;
		if ((int)StageModel.LimitType.TIME == _type) {
			_icon = "gameUI_icon_time";
		} else if ((int)StageModel.LimitType.SHOT == _type) {
			_icon = "gameUI_icon_shot";
		}

		TypeIcon.SetSprite (TypeIcon.atlas, TypeIcon.atlas.GetIndexByName (_icon), false);
		TypeIcon.Commit ();
	}

	/// <summary>
	/// アイテム使用可能回数を残弾ゲージにセット
	/// </summary>
	public void setBulletCount(){
		// The bullet count is clamped to 0 through 99 for the digits, while the gauge reads the
		// unclamped count from GameBase.
		float _limit = Singleton<GameBase>.GetInstance().getLimitValue();		//リミット取得

		int _count_actual = Singleton<GameBase>.GetInstance().getBulletCount();

		if (_count_actual >= 99) {
			_count_actual = 99;
		}
		if( _count_actual <= 0){
			_count_actual = 0;
		}
		setZanCount (_count_actual , false);
		timeGauge.width = getBulletGaugeWidth(_limit);
		// Bullet alerts share FilterController's two flags with the time alerts. Ten or fewer
		// bullets raise alert 1 with basic alert 0, and five or fewer raise alert 2 with basic
		// alert 1. The sound is skipped while the game is stopped, but the flag is still set, so
		// the sound does not play later.
		if (!Singleton<FilterController>.GetInstance ().getIsAlert_1() && Singleton<GameBase>.GetInstance().getBulletCount() <= 10) {			//残りバレットが10以下になったら
			Singleton<FilterController>.GetInstance ().setIsAlert_1 (true);
			Singleton<FilterController>.GetInstance ().PlayBasicAlert (0);
			if(!Singleton<GameBase>.GetInstance().getIsInGameStop() ){
				Singleton<gameSoundBase>.GetInstance ().PlaySE (gameSoundBase.seID.SECURITYALERT_02, 9999, false);
			}
		}
		if (!Singleton<FilterController>.GetInstance ().getIsAlert_2() && Singleton<GameBase>.GetInstance().getBulletCount() <= 5) {				//残りバレットが5以下になったら
			Singleton<FilterController>.GetInstance ().setIsAlert_2 (true);
			Singleton<FilterController>.GetInstance ().PlayBasicAlert (1);
			if(!Singleton<GameBase>.GetInstance().getIsInGameStop() ){
				Singleton<gameSoundBase>.GetInstance ().PlaySE (gameSoundBase.seID.SECURITYALERT_02, 9999, false);
			}
		}
		timeGauge.Commit ();
	}

	//バレットゲージの伸びの取得
	private float getBulletGaugeWidth(float _limit_value){
		float _width = 0f;
		// Remaining bullets over limit plus boost, times gaugeScale, clamped to 0 through
		// gauge_width_limit. For example, a limit of 20, a boost of 0 and 10 bullets give
		// perCulc(10, 20) times 10.
		_width = Singleton<GameBase>.GetInstance().perCulc( Singleton<GameBase>.GetInstance().getBulletCount(), _limit_value + Singleton<GameBase>.GetInstance().getBoostValue() ) * gaugeScale;
		if( _width >= gauge_width_limit ){
			_width = gauge_width_limit;
		}
		if( _width <= 0f ){
			_width = 0f;
		}
		return _width;
	}

	/// <summary>
	/// アイテムボタン・バレット切り替えボタンの操作状態設定
	/// </summary>
	/// <param name="_IsEnable">_IsEnable.</param>
	public void setItemButtonAlphaChange(bool _IsEnable){
		// Disabling turns the button's collider off, so it takes no touches, and draws it at half
		// alpha.
		if (!_IsEnable) {
			ItemButtonObj.collider.enabled = false;
			ItemButton.color = new Color (1f, 1f, 1f, 0.5f);
		} else {
			ItemButtonObj.collider.enabled = true;
			ItemButton.color = new Color (1f, 1f, 1f, 1f);
		}
	}

	/// <summary>
	/// 上画面に表示するチュートリアルのメッセージを表示
	/// なお、instantiateのタイミングの都合上、コルーチンを使用している。
	/// </summary>
	/// <param name="number">Message.Common_msgでキャストしてください</param>
	public void DispTutorialClearMessage( int number ){
		// A negative message number shows nothing.
		GameObject tutorialClear;
		if( 0 > number ){
			return;
		}
		
		tutorialClear = Instantiate( prefabTutorialClear ) as GameObject;
		//上の座標だけは位置を修正できるように
		tutorialClear.transform.parent = transform;
		tutorialClear.transform.localPosition = prefabTutorialClear.transform.localPosition;
		tutorialClear.GetComponent<Tutorial_Clear>().tutorialMessage = (Message.Common_msg)number;
		StartCoroutine(StartTutorialMessage(tutorialClear.GetComponent<UIAnim_AllFadeIn>()));
	}
	//インスタンス後にPlayする処理を入れないと再生されない対策。
	IEnumerator StartTutorialMessage(UIAnim_AllFadeIn fadeObject){
		// Waits two frames after Instantiate before starting the fade. The null test skips the
		// start if the object was destroyed in the meantime.
		yield return null;
		yield return null;
		if( fadeObject != null ){
			fadeObject.StartAnimation();
		}
		yield break;
	}
	
	/// <summary>
	/// テキスト用のジュエル数Set
	/// </summary>
	/// <param name="_count">カウント</param>
	public void setJewelText(int _count){
		// The count is capped at 9999. Through the JewelText offset limits, the leftmost shown
		// digit sits at offset 0 and each later one 52 further on. For 345, jewel_font_1 shows 3
		// at 0, jewel_font_2 shows 4 at 52 and jewel_font_3 shows 5 at 104, with jewel_font_0
		// hidden. Hidden sprites still get a digit sprite.
		int _one = 0;
		int _two = 0;
		int _three = 0;
		int _four = 0;
		
		if (_count > 0) {
			if (_count >= 9999) {
				_count = 9999;
			}
			if (_count < 10) {
				TextSpriteOff(jewel_font_0);
				TextSpriteOff(jewel_font_1);
				TextSpriteOff(jewel_font_2);
				TextSpriteOn(jewel_font_3,0f);
				_four = _count;
			} else if (_count >= 10 && _count < 100) {
				TextSpriteOff(jewel_font_0);
				TextSpriteOff(jewel_font_1);
				TextSpriteOn(jewel_font_2,0f);
				TextSpriteOn(jewel_font_3,52f);
				_three = _count / 10;
				_four = _count % 10;
			} else if (_count >= 100 && _count < 1000) {
				TextSpriteOff(jewel_font_0);
				TextSpriteOn(jewel_font_1,0f);
				TextSpriteOn(jewel_font_2,52f);
				TextSpriteOn(jewel_font_3,104f);
				_two = _count / 100;
				_three = (_count / 10) % 10;
				_four = _count % 10;
			} else if (_count >= 1000) {
				TextSpriteOn(jewel_font_0,0f);
				TextSpriteOn(jewel_font_1,52f);
				TextSpriteOn(jewel_font_2,104f);
				TextSpriteOn(jewel_font_3,156f);
				_one = _count / 1000;
				_two = (_count / 100) % 10;
				_three = (_count / 10) % 10;
				_four = _count % 10;
			}
			jewel_font_0.SetSprite (jewel_font_0.atlas, 
			                      jewel_font_0.atlas.GetIndexByName ("number_" + _one.ToString ()), false);
			jewel_font_0.Commit ();
			
			jewel_font_1.SetSprite (jewel_font_1.atlas, 
			                      jewel_font_1.atlas.GetIndexByName ("number_" + _two.ToString ()), false);
			jewel_font_1.Commit ();
			
			jewel_font_2.SetSprite (jewel_font_2.atlas, 
			                      jewel_font_2.atlas.GetIndexByName ("number_" + _three.ToString ()), false);
			jewel_font_2.Commit ();

			jewel_font_3.SetSprite (jewel_font_3.atlas, 
			                      jewel_font_3.atlas.GetIndexByName ("number_" + _four.ToString ()), false);
			jewel_font_3.Commit ();
		} else {
			// A count of zero or less shows a single 0 on jewel_font_3.
			TextSpriteOff(jewel_font_0);
			TextSpriteOff(jewel_font_1);
			TextSpriteOff(jewel_font_2);
			TextSpriteOn(jewel_font_3,0f);
			
			jewel_font_0.SetSprite (jewel_font_0.atlas, 
			                      jewel_font_0.atlas.GetIndexByName ("number_" + 0), false);
			jewel_font_0.Commit ();
			
			jewel_font_1.SetSprite (jewel_font_1.atlas, 
			                      jewel_font_1.atlas.GetIndexByName ("number_" + 0), false);
			jewel_font_1.Commit ();
			
			jewel_font_2.SetSprite (jewel_font_2.atlas, 
			                      jewel_font_2.atlas.GetIndexByName ("number_" + 0), false);
			jewel_font_2.Commit ();
			
			jewel_font_3.SetSprite (jewel_font_3.atlas, 
			                      jewel_font_3.atlas.GetIndexByName ("number_" + 0), false);
			jewel_font_3.Commit ();
		}
	}

	/// <summary>
	/// ジュエルテキスト用のスプライト設定値セット(false)
	/// </summary>
	/// <param name="_exsprite">exspriteのオブジェクト設定</param>
	private void TextSpriteOff(exSprite _exsprite){
		// Hidden digits get an offset limit of 0.
		_exsprite.GetComponent<JewelText>().setOffsetLimit (0f);
		_exsprite.enabled = false;
	}

	/// <summary>
	/// ジュエルテキスト用のスプライト設定値セット(true)
	/// </summary>
	/// <param name="_exsprite">exspriteのオブジェクト設定</param>
	/// <param name="_limit">適応数</param>
	private void TextSpriteOn(exSprite _exsprite,float _limit){
		_exsprite.enabled = true;
		_exsprite.GetComponent<JewelText>().setOffsetLimit(_limit);
	}

	/// <summary>
	/// ジュエルテキスト加算表示
	/// </summary>
	IEnumerator JewelTextCountUp(){
		// While the game is not paused, the shown count rises by one per frame toward jewelCount,
		// so gaining 30 jewels counts up over 30 frames. If jewelCount drops below the shown
		// value, the counter is set down to match, but the text is redrawn only on the next
		// increase.
		while (true) {
			if( !Singleton<GameBase>.GetInstance().getIsGamePause() ){					//ゲーム状態がポーズかどうかで切り替え
				if( jewelCountCountUpper < jewelCount ) {				//まだカウントアップ数が足りてない
					++jewelCountCountUpper;
					setJewelText(jewelCountCountUpper);
				}else {													//表示数を取得数に合わせる
					jewelCountCountUpper = jewelCount;
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// 取得したジュエルカウントのゲット
	/// </summary>
	/// <returns>取得したジュエルカウント</returns>
	public int getJewelCount(){
		return jewelCount;
	}
	/// <summary>
	/// 取得したジュエルのカウントのセット
	/// </summary>
	/// <param name="_count">カウント値</param>
	public void setJewelCount(int _count){
		// Only stores the target; JewelTextCountUp moves the display toward it.
		jewelCount = _count;
	}
	/// <summary>
	/// ステージに設置されたジュエルのカウントゲット
	/// </summary>
	/// <returns>ジュエルのカウント</returns>
	public int getJewelLimit(){
		return jewelLimit;
	}
	/// <summary>
	/// ステージに設置されたジュエルのカウントのセット
	/// </summary>
	/// <param name="_limitcount">Limitcount.</param>
	public void setJewelLimit(int _limitcount){
		jewelLimit = _limitcount;
	}

}
