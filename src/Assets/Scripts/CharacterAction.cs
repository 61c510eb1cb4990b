/*
 * Drives the player character in a laser puzzle: it spawns the character, runs it onto and off the
 * screen, fires a laser that bounces off reflector blocks, and triggers room clears. A shot goes
 * LaserShot or PowerShot, then LaserShotRayCast, which calls itself once per raycast step, then
 * ShotStart, then the LaserShotViewStart coroutine, which spawns the visuals and either clears the
 * room or uses up a bullet. Two sets of arrays carry the path between these steps. The per-step
 * arrays are indexed by shot_counter from 1, and the per-segment LaserView arrays by
 * LaserViewCount from 0. CharactorActionInit must have created Human and FirstShotStartPosObj
 * before any shot or animation call. Room clears go through RoomClearInit to the RoomClear
 * coroutine, which resets item slots and moves on with NextCheck.
 */
using UnityEngine;
using System.Collections;

public class CharacterAction : Singleton<CharacterAction> {
	const string SUIT_TEX_DIR = "Prefabs/Game/Human/_tex/suit";

	/// <summary>
	/// Character instance created by CharactorActionInit; most effects and laser objects are
	/// parented to its transform.
	/// </summary>
	private GameObject Human;
	private bool IsIdle;
	/// <summary>
	/// Reallocated on every shot by LaserShotViewStart with LaserViewCount + 1 entries, one per
	/// visible segment.
	/// </summary>
	private GameObject[] LaserShotObj;
	private GameObject HitEffectObj;
	private GameObject[] RefrectionHitEffectObj;
	/// <summary>
	/// Muzzle object taken from the character's animation component; its position is where the
	/// first ray of every shot starts.
	/// </summary>
	private GameObject FirstShotStartPosObj;

	/// <summary>
	/// Z plane for rays and laser trails; effects use effect_position_Z so that they sit on a
	/// separate plane, and one-shot variants move a further 200 along z.
	/// </summary>
	private float position_Z = -200;
	private float effect_position_Z = -400;

	/// <summary>
	/// Per-raycast-step arrays indexed by shot_counter; LaserShotRayCast reallocates them with 32
	/// slots on the first step of each shot, so index 0 stays at its default.
	/// </summary>
	private float[] hit_x;
	private float[] hit_y;
	private float[] shot_x;
	private float[] shot_y;
	private float[] shot_rad_x;
	private float[] shot_rad_y;
	private float[] shot_distance;
	private bool[] IsWeaponClash;
	private bool[] IsRefrection;
	private string[] hitObjName;
	private int[] hit_block_type;
	private GameObject[] HitObj;
	/// <summary>
	/// Raycast step of the current shot; it counts from 1 and each recursive LaserShotRayCast call
	/// adds one.
	/// </summary>
	private int shot_counter;

	private bool IsRoomClear;
	private bool IsAllRoomClear;
	private bool IsWeaponBlockClash;

	/// <summary>
	/// Bounces taken in the current shot; capped at 9 in LaserShotRayCast.
	/// </summary>
	private int RefrectionCount;

	private GameObject ShotPointEffectObj;

	private bool IsAnimation;

	/// <summary>
	/// True while a PowerShot is resolving; it stops LaserShotViewStart from taking a bullet for
	/// that shot.
	/// </summary>
	private bool isHray;

	/// <summary>
	/// True for 0.7 s after a normal shot (LaserShotWait); LaserShot ignores input meanwhile.
	/// </summary>
	private bool IsShotWait;
	/// <summary>
	/// Set when the purple target is hit with the room's first shot; it selects the one-shot
	/// effects and the slower block-breaker start.
	/// </summary>
	private bool IsOneShot;

	/// <summary>
	/// Visible segments recorded so far; a new segment starts only after a reflector, so this is
	/// bounces plus one when the laser ends on a recorded block.
	/// </summary>
	private int LaserViewCount;
	private float[] LaserViewHit_x;
	private float[] LaserViewHit_y;
	private float[] LaserViewShot_x;
	private float[] LaserViewShot_y;
	private float[] LaserViewRad_x;
	private float[] LaserViewRad_y;
	private bool[] LaserViewIsRefrection;

	/// <summary>
	/// Maps each visible segment to the raycast step that ended it, so per-step data such as HitObj
	/// and hit_block_type can be looked up per segment.
	/// </summary>
	private int[] LaserViewHitShotCount;

	private bool useSlowBombFlag;
	private bool IsSlowMotionMode;

	public GameObject getHumanObj() {
		return this.Human;
	}

	// Idle状態かどうか
	public bool getIsIdle(){
		return IsIdle;
	}

	// 部屋クリアをセット
	public void setIsRoomClear(bool _isRoomClear = false){
		IsRoomClear = _isRoomClear;
	}

	// 部屋クリアを返す
	public bool getIsRoomClear(){
		return IsRoomClear;
	}

	// 全部屋クリアを返す
	public bool getIsAllRoomClear(){
		return IsAllRoomClear;
	}

	/// <summary>
	/// 射撃位置エフェクトのON/OFF
	/// </summary>
	public void EnableShotPointEffect(bool _enable){
		if (ShotPointEffectObj) {
			ShotPointEffectObj.SetActive(_enable);
		}
	}

	/// <summary>
	/// 射撃エフェクトの位置を取得する
	/// </summary>
	public Transform getShotPointTransform(){
		// Unlike EnableShotPointEffect there is no null check here, so this needs
		// CharactorActionInit to have set the effect object.
		return ShotPointEffectObj.transform;
	}

	// Update is called once per frame
	void Update () {
	}// Update


	// Use this for initialization
	void Start () {

	}// Start

	/// <summary>
	/// 攻撃用オブジェクトを作る
	/// </summary>
	public void CharactorActionInit() {
		IsOneShot = false;
		IsAllRoomClear = false;

		// Removes any character from an earlier init, so re-initialising does not leave two
		// characters in the scene.
		Destroy(Human);

		// The spawn point is 580 + 600 units left of this object, which is 600 units left of the
		// standing spot (x - 580) that StartRunning walks the character to.
		Human = GameBase.GetInstance().GameBase_Instantiate(
			"Prefabs/Game/Human/CharaX", 
			this.gameObject.transform,
			this.gameObject.transform.position.x - 580 - 600,
			this.gameObject.transform.position.y - 80,
			this.gameObject.transform.position.z,
			1f, 1f, 1f, "Chara"	);
		
		if (Human) {

			var my_atlas = GameBase.GetInstance().getMyAtlas();
			if (my_atlas != null)
			{
				Human.renderer.materials[0].SetTexture("_MainTex", my_atlas);
			}

			// The old muzzle and shot-point objects are destroyed before the new character's
			// objects replace the references.
			Destroy(FirstShotStartPosObj);
			FirstShotStartPosObj = Human.GetComponent<CharacterAnimationBase>().getShotPoint();
			Destroy(ShotPointEffectObj);
			ShotPointEffectObj = Human.GetComponent<CharacterAnimationBase>().getShotPointEffect();

		}

		// Play_Idle uses Human without a check, so this throws if instantiation returned null.
		Play_Idle();

	}

	/// <summary>
	/// ゲームスタート時のキャラ位置を初期化する
	/// </summary>
	public void StartRunningInit() {

		Play_Run();
		// Stopping before starting keeps a single StartRunning instance; a second running copy
		// would move the character twice as fast.
		base.StopCoroutine("StartRunning");
		base.StartCoroutine("StartRunning");

	}

	/// <summary>
	/// ゲームスタートした時に走ってくるアニメーション用コルーチン
	/// </summary>
	private IEnumerator StartRunning() {

		Debug.Log("StartRunning");

		IsAnimation = true;

		while ( IsAnimation ) {

			if ( GameBase.GetInstance().getIsGamePause() == false ) {

				// While the character is left of the standing spot it moves right at 640 units per
				// second, paused frames excepted. From the 600-unit offset that takes about 0.94
				// s, and then the position snaps exactly onto the spot.
				if(Human.transform.position.x <= this.gameObject.transform.position.x - 580){

					Human.transform.position = new Vector3(
						Human.transform.position.x + ( 640 * Time.deltaTime ),
						Human.transform.position.y ,
						Human.transform.position.z
					);

				}else{

					Human.transform.position = new Vector3(
						this.gameObject.transform.position.x - 580,
						Human.transform.position.y,
						Human.transform.position.z
					);

					IsAnimation = false;

					Play_Idle();

					StartRunningFinalize();

				}

			}

			// A zero-second wait resumes the loop on the next frame, so the movement is applied
			// once per frame.
			yield return new WaitForSeconds(0);
			
		}
		
	}// StartRunning

	/// <summary>
	/// ゲームスタート時のキャラ走りアニメーションの後処理
	/// </summary>
	private void StartRunningFinalize() {

		Debug.Log("StartRunningFinalize");

		// The loop has already ended because IsAnimation is false; stopping by name just ends the
		// coroutine at once.
		base.StopCoroutine("StartRunning");

	}// StartRunningFinalize

	/// <summary>
	/// レーザー発射
	/// </summary>
	public void LaserShot() {

		// No shot is taken while time is up, the game is in an in-game stop, or the game is
		// paused.
		if ( GameBase.GetInstance().UIBaseObj.GetComponent<GameUIController>().getLeastTimeBasic() <= 0 ) {

			return;

		}
		if ( GameBase.GetInstance().getIsInGameStop() ) {

			return;

		}
		if ( GameBase.GetInstance().getIsGamePause() ) {

			return;

		}

		// Shots are accepted only while getIsBlockMove is true; otherwise the call does nothing.
		if (GameBase.GetInstance().getIsBlockMove() == false) {

		}else{
			
			if (IsShotWait == false) {
				
				
				isHray = false;
				IsOneShot = false;
				GameBase.GetInstance().setIsMenuItem(false);
				
				// The shot is counted before the raycast, so the one-shot test in LaserShotRayCast
				// sees this shot already included in getShotCountNowRoom.
				GameBase.GetInstance().AddShotCount ();
				if ( GameBase.GetInstance().getLimitType() == (int)StageModel.LimitType.SHOT ) SkillController.GetInstance().skillWaitRecoverBullet();
				
				// The wait starts first. The raycast chain and the view coroutine then run within
				// this same call, before the wait's first yield returns.
				base.StartCoroutine("LaserShotWait");
				
				
				
				
				// These per-shot counters must be reset before LaserShotRayCast, because its
				// shot_counter == 1 branch is what reallocates the arrays.
				shot_counter = 0;
				RefrectionCount = 0;
				LaserViewCount = 0;
				IsWeaponBlockClash = false;
				LaserShotRayCast();
				
				
			}
			
		}
	}

	/// <summary>
	/// ヒットレイのレーザー発射
	/// </summary>
	public void PowerShot()
	{
		// Skips LaserShot's guards, the wait, shot counting and the IsOneShot reset; isHray keeps
		// the bullet count unchanged for this shot.
		isHray = true;
		shot_counter = 0;
		RefrectionCount = 0;
		LaserViewCount = 0;
		IsWeaponBlockClash = false;
		LaserShotRayCast();
	}

	/// <summary>
	/// OneShotか？
	/// </summary>
	public bool getIsOneShot(){
		return IsOneShot;
	}

	/// <summary>
	/// レーザー発射のウェイト
	/// </summary>
	private IEnumerator LaserShotWait() {
		
		IsShotWait = true;
		// After 0.7 s, and only if the shot did not clear the room, the character goes back to
		// idle. Under the SHOT limit, when no bullets remain and this was neither the last room
		// nor a one-shot, the continue check runs.
		yield return new WaitForSeconds(0.7f);

		if (getIsRoomClear() == false) {

			Play_Idle();
			
			if (GameBase.GetInstance().getLimitType() == (int)StageModel.LimitType.SHOT) {
				
				if (GameBase.GetInstance().getBulletCount() <= 0) {
					
					if (getIsAllRoomClear() == false) {
						
						if ( getIsOneShot() == false ) {
							GameBase.GetInstance ().ContinueCheck ();
						}
						
					}
					
				}
				
			}

		}
		
		IsShotWait = false;
	}

	/// <summary>
	/// レイキャスト
	/// </summary>
	public void LaserShotRayCast() {

		RaycastHit hit;
		bool _raycast_result = false;
		// The counter is incremented first, so the first step of a shot is index 1.
		shot_counter += 1;
		_raycast_result = false;

		// First step: fresh 32-slot arrays, origin at the muzzle, direction (1, 0) (straight along
		// +x). View segment 0 starts at the muzzle too.
		if (shot_counter == 1) {

			//撃ち始め座標
			hit_x = new float[32];
			hit_y = new float[32];
			//レーザーの角度からレイキャストのレイを飛ばす方向
			shot_x = new float[32];
			shot_y = new float[32];
			//撃ち始め座標との距離
			shot_distance = new float[32];
			//撃ち始め座標とレイキャストでかけた座標を繋げリフレクション用の角度
			shot_rad_x = new float[32];
			shot_rad_y = new float[32];
			//HitObj
			HitObj = new GameObject[32];
			//HitObj Name
			hitObjName = new string[32];
			//HitObj Type
			hit_block_type = new int[32];
			//Hitブロックの攻撃受け判定
			IsWeaponClash = new bool[32];
			//Hitブロックが反射ブロックかどうか
			IsRefrection = new bool[32];


			LaserViewShot_x = new float[32];
			LaserViewShot_y = new float[32];
			LaserViewHit_x = new float[32];
			LaserViewHit_y = new float[32];
			LaserViewRad_x = new float[32];
			LaserViewRad_y = new float[32];
			LaserViewHitShotCount = new int[32];
			LaserViewIsRefrection = new bool[32];

			shot_x[shot_counter] = FirstShotStartPosObj.transform.position.x;
			shot_y[shot_counter] = FirstShotStartPosObj.transform.position.y;

			hit_x[shot_counter] = 0;
			hit_y[shot_counter] = 0;

			shot_rad_x[shot_counter] = 1;
			shot_rad_y[shot_counter] = 0;

			LaserViewShot_x[LaserViewCount] = shot_x[shot_counter];
			LaserViewShot_y[LaserViewCount] = shot_y[shot_counter];
			LaserViewHit_x[LaserViewCount] = hit_x[shot_counter];
			LaserViewHit_y[LaserViewCount] = hit_y[shot_counter];
			LaserViewRad_x[LaserViewCount] = shot_rad_x[shot_counter];
			LaserViewRad_y[LaserViewCount] = shot_rad_y[shot_counter];
			LaserViewHitShotCount[LaserViewCount] = 0;
			LaserViewIsRefrection[LaserViewCount] = false;

		}else{

			// After a reflector, the next ray starts at the reflector's centre, not at the hit
			// point, and its direction comes from the reflector type. After a broken block, the
			// same origin and direction are cast again, so the laser reaches past that block only
			// if the same ray no longer hits it.
			if ( IsRefrection[ shot_counter - 1 ] == true ) {

				setRefrectionRad( hit_block_type[ shot_counter - 1 ], shot_counter );
				shot_x[shot_counter] = HitObj[ shot_counter - 1 ].transform.position.x;
				shot_y[shot_counter] = HitObj[ shot_counter - 1 ].transform.position.y;

			} else {

				shot_x[shot_counter] = shot_x[shot_counter - 1];
				shot_y[shot_counter] = shot_y[shot_counter - 1];

				shot_rad_x[shot_counter] = shot_rad_x[shot_counter - 1];
				shot_rad_y[shot_counter] = shot_rad_y[shot_counter - 1];

			}

		}

		// Ray 座標
		Vector3 RayPos = new Vector3( shot_x[shot_counter], shot_y[shot_counter], position_Z );
		// Ray 角度
		Vector3 RayRad = new Vector3( shot_rad_x[shot_counter], shot_rad_y[shot_counter], 0 );

		// Rays reach 2000 units. A miss adds no segment for this step and ends the chain through
		// ShotStart.
		if (Physics.Raycast(RayPos, RayRad, out hit, 2000)) { 


			HitObj[shot_counter] = hit.transform.gameObject;

			// Every collider the ray can hit is assumed to carry a BlockInfo component.
			hit_block_type[shot_counter] = hit.transform.gameObject.GetComponent<BlockInfo>().getBlockType();

			hitObjName[shot_counter] = hit.transform.gameObject.name;

			hit_x[shot_counter] = hit.point.x;
			hit_y[shot_counter] = hit.point.y;

			IsWeaponClash[shot_counter] = false;

			// Targets and item blocks end the laser; the segment is recorded and _raycast_result
			// stays false.
			if ( hit_block_type[shot_counter] == (int)GameBase.BlockType.NORMAL_TARGET_BLUE ) {

				LaserViewAdd();

			} else if ( hit_block_type[shot_counter] == (int)GameBase.BlockType.SPECIAL_TARGET_PURPLE ) {

				// The purple target counts as a one-shot when at most one shot, including this
				// one, has been taken in the room.
				if ( GameBase.GetInstance().getShotCountNowRoom() <= 1 ) {
					IsOneShot = true;
				}
				LaserViewAdd();

			} else if ( hit_block_type[shot_counter] == (int)GameBase.BlockType.NORMAL_TARGET_YELLOW ) {

				// Coloured blocks let the laser through only when the matching breaker weapon is
				// held; otherwise the laser stops there.
				_raycast_result = ItemBlockBreak((int)WeaponType.YELLOW_BREAK);

			} else if ( hit_block_type[shot_counter] == (int)GameBase.BlockType.NORMAL_TARGET_RED ) {

				_raycast_result = ItemBlockBreak((int)WeaponType.RED_BREAK);

			} else if ( hit_block_type[shot_counter] == (int)GameBase.BlockType.NORMAL_TARGET_GREEN ) {

				_raycast_result = ItemBlockBreak((int)WeaponType.GREEN_BREAK);

			} else if ( hit_block_type[shot_counter] == (int)GameBase.BlockType.ITEM_WITHTARGET ) {

				LaserViewAdd();

			} else if (hit_block_type[shot_counter] == (int)GameBase.BlockType.ITEM_NONE) {

				LaserViewAdd();

			} else if (hit_block_type [shot_counter] == (int)GameBase.BlockType.OBSTACLE_NOCOLID) {

			} else if (hit_block_type [shot_counter] == 20000) {

				// Blocks of type 20000 always let the laser through after EffectBlockBreak.
				_raycast_result = EffectBlockBreak();

			} else if ( hit_block_type[shot_counter] > (int)GameBase.BlockType.FLOAT_TARGET &&  hit_block_type[shot_counter] < 1009 ) {

				if ( RefrectionCount < 9 ) {
					
					RefrectionCount += 1;
					_raycast_result = true;
					IsRefrection[shot_counter] = true;
					// The flag goes on the segment that ends at this reflector, before
					// LaserViewAdd advances LaserViewCount. LaserShotViewStart reads it as [i - 1]
					// to tell that segment i starts at a reflector.
					LaserViewIsRefrection[LaserViewCount] = true;
					LaserViewAdd();

				}
				
			}

		}

		// Each true result uses one more step slot and recurses; the first false result ends the
		// chain and starts the visuals.
		if( _raycast_result == true ){

			LaserShotRayCast();

		}else{

			ShotStart();

		}

	}// LaserShotRayCast

	/// <summary>
	/// 人間の撃つポーズ
	/// </summary>
	private void ShotStart() {
		Debug.Log("ShotStart");

		Play_Shot();
		LaserShotView();

	}// ShotStart

	/// <summary>
	/// Rayの角度とHit距離計算
	/// </summary>
	private void LaserViewAdd() {

		// Closes the current segment at this step's hit point and direction, and stores its length
		// from the segment start. For example, a start at (0, 0) and a hit at (300, 400) give a
		// distance of 500.
		LaserViewRad_x[LaserViewCount] = shot_rad_x[shot_counter];
		LaserViewRad_y[LaserViewCount] = shot_rad_y[shot_counter];
		LaserViewHit_x[LaserViewCount] = hit_x[shot_counter];
		LaserViewHit_y[LaserViewCount] = hit_y[shot_counter];
		Vector3 _shot_p = new Vector3( LaserViewShot_x[LaserViewCount], LaserViewShot_y[LaserViewCount], position_Z );
		Vector3 _hit_p = new Vector3( LaserViewHit_x[LaserViewCount], LaserViewHit_y[LaserViewCount], position_Z );
		shot_distance[LaserViewCount] = Vector3.Distance( _hit_p, _shot_p );

		LaserViewHitShotCount[LaserViewCount] = shot_counter;

		// Advancing the count makes the next segment start at this hit point;
		// TrailLaserShotInstantiate instead starts later segments at the reflector's centre.
		LaserViewCount += 1;
		LaserViewShot_x[LaserViewCount] = hit_x[shot_counter];
		LaserViewShot_y[LaserViewCount] = hit_y[shot_counter];

	}

	/// <summary>
	/// 武器ブロック破壊
	/// </summary>
	private bool ItemBlockBreak( int _item_type ) {

		// With the matching weapon held, the block is told it was struck (through whichever of
		// BlockAction and MoveBlock it has) and true continues the ray. Without it, the segment
		// ends at this block and the laser stops.
		if ( GameBase.GetInstance().getItemSlot(_item_type) == true ) {

			IsWeaponClash[shot_counter] = true;
			IsWeaponBlockClash = true;

			if ( HitObj[shot_counter].GetComponent<BlockAction>() ) {

				HitObj[shot_counter].GetComponent<BlockAction>().WeaponClash();

			}
			if ( HitObj[shot_counter].GetComponent<MoveBlock>() ) {
				
				HitObj[shot_counter].GetComponent<MoveBlock>().WeaponClash();
				
			}

			return true;

		}else{

			LaserViewAdd();

			return false;

		}

	}// ItemBlockBreak

	/// <summary>
	/// 効果ブロック破壊する時のメソッド
	/// </summary>
	private bool EffectBlockBreak() {

		// Unlike coloured blocks, effect blocks need no weapon: they are marked struck and always
		// return true.
		IsWeaponClash[shot_counter] = true;
		IsWeaponBlockClash = true;
		

		if ( HitObj[shot_counter].GetComponent<BlockSkillEffect>() ) {

			HitObj[shot_counter].GetComponent<BlockSkillEffect>().WeaponClash();

		}
		return true;

	}// EffectBlockBreak


	/// <summary>
	/// レーザーエフェクトを撃つ
	/// </summary>
	private void LaserShotInstantiate( int _viewId ) {

		// Places a laser object at the segment's hit point, with its x scale set to the segment
		// length.
		LaserShotObj[_viewId] = GameBase.GetInstance().GameBase_Instantiate(
			"Prefabs/Game/Human/LaserObject", 
			Human.transform,
			LaserViewHit_x[_viewId],
			LaserViewHit_y[_viewId],
			position_Z,
			shot_distance[_viewId],
			1f, 1f, "LaserObject"
		);
		
		// フラフラさせるための初回ずらしウェイトを入れる
		LaserShotObj[_viewId].GetComponent<ShotEffect>().ShotEffectIn(0.013f*_viewId);
		
		// The direction is negated, each component is reduced to -1, 0 or 1, and the pair is
		// mapped to an eight-way angle. For example, direction (1, 0) becomes (-1, 0), which gives
		// 180 degrees.
		LaserShotObj[_viewId].transform.Rotate( 0, 0, getLazerRad(getRadState(-LaserViewRad_x[_viewId]),getRadState(-LaserViewRad_y[_viewId])) );
		
		// Each later segment fades 0.1 s after the one before it, starting at 0.2 s, so a bouncing
		// laser fades in order along its path.
		LaserShotObj[_viewId].GetComponent<ShotEffect>().ShotEffectOut(0.1f*_viewId+0.2f);

	}
		
	/// <summary>
	/// レーザーショットエフェクトを撃つ
	/// </summary>
	private void ShotEffectInstantiate(int _viewId, bool _IsOneShot = false) {
		// The one-shot variant uses another prefab and sits 200 further along z than the normal
		// muzzle flash.
		float shot_effect_posz = effect_position_Z;
		string shot_effect_prefab = "EffectShot_GunFire";
		if(_IsOneShot){
			shot_effect_posz = effect_position_Z - 200;
			shot_effect_prefab = "EffectShot_GunFire2";
		}
		GameBase.GetInstance().GameBase_HitEffect("Prefabs/Game/Human/"+shot_effect_prefab,
		                                            Human.transform,
		                                          LaserViewShot_x[_viewId],
		                                          LaserViewShot_y[_viewId],
		                                          shot_effect_posz,
		                                          1f,
		                                          1f,
		                                          1f,
		                                          shot_effect_prefab
		);

	}// ShotEffectInstantiate

	/// <summary>
	/// ヒットエフェクト 中心
	/// </summary>
	private void HitEffectInstantiate_2( int _viewId ) {
		
		// This hit effect is parented to the hit block rather than the character, at the segment's
		// hit point.
		GameBase.GetInstance().GameBase_HitEffect("Prefabs/Game/Human/EffectShot_Hit_02",
		                                            HitObj[LaserViewHitShotCount[_viewId]].transform,
		                                          LaserViewHit_x[_viewId],
		                                          LaserViewHit_y[_viewId],
		                                          effect_position_Z,
		                                          1f,
		                                          1f,
		                                          1f,
		                                          "EffectShot_Hit_02"
		);

	}// HitEffectInstantiate_2

	/// <summary>
	/// ヒットエフェクト キャラクターから
	/// </summary>
	private void HitEffectInstantiate_1( int _viewId, bool _IsOneShot = false ) {

		float hit_effect_posz = effect_position_Z;
		if(_IsOneShot){
			hit_effect_posz = effect_position_Z - 200;
		}

		GameBase.GetInstance().GameBase_HitEffect("Prefabs/Game/Human/EffectShot_Hit_01",
		                                            Human.transform,
		                                          LaserViewHit_x[_viewId],
		                                          LaserViewHit_y[_viewId],
		                                          hit_effect_posz,
		                                          1f,
		                                          1f,
		                                          1f,
		                                          "EffectShot_Hit_01"
		);
		
	}// HitEffectInstantiate_1

	/// <summary>
	/// 反射ブロックの反射エフェクト
	/// </summary>
	private void RefrectEffectInstantiate( int _viewId ) {
		// Drawn at the reflector's centre, where the bounced ray restarts.
		GameBase.GetInstance().GameBase_HitEffect("Prefabs/Game/Human/EffectShot_RefrectHit",
		                                            Human.transform,
		                                          HitObj[LaserViewHitShotCount[_viewId]].transform.position.x,
		                                          HitObj[LaserViewHitShotCount[_viewId]].transform.position.y,
		                                          effect_position_Z,
		                                          1f,
		                                          1f,
		                                          1f,
		                                          "EffectShot_RefrectHit"
		);
		
	}// RefrectEffectInstantiate

	/// <summary>
	/// ワンショットのサインエフェクト
	/// </summary>
	private void OneShotSignInstantiate() {

		// Shown at the centre of the UI root, not at the laser.
		GameBase.GetInstance().GameBase_HitEffect("Prefabs/Game/Effect/OneShot_Sign2",
		                                            GameBase.GetInstance().UIBaseObj.transform,
		                                          0,
		                                          0,
		                                          effect_position_Z,
		                                          1.0f,
		                                          1.0f,
		                                          1,
		                                          "OneShot_Sign"
		);

	}// OneShotSignInstantiate

	/// <summary>
	/// ワンショットのサインエフェクト プラス
	/// </summary>
	public void OneShotSignPlusInstantiate() {
		
		GameBase.GetInstance().GameBase_HitEffect("Prefabs/Game/Effect/OneShot_SignPlus",
		                                            GameBase.GetInstance().UIBaseObj.transform,
		                                          0,
		                                          0,
		                                          effect_position_Z,
		                                          1.0f,
		                                          1.0f,
		                                          1,
		                                          "OneShot_Sign"
		);
		
	}// OneShotSignPlusInstantiate

	/// <summary>
	/// スローボムエフェクト
	/// </summary>
	public void SlowbombInstantiate( bool IsEffectOnly ) {

		// Picks the prefab variant; both are spawned under the same object name, and the slow-bomb
		// flag is set either way until RoomClear clears it.
		string name = string.Empty;
		if(IsEffectOnly){
			name = "EffectSlowBomb_EFOnly";
		}else{
			name = "EffectSlowBomb";
		}

		GameBase.GetInstance().GameBase_HitEffect("Prefabs/Game/Human/"+name,
		                                            Human.transform,
		                                          0,
		                                          0,
		                                          effect_position_Z,
		                                          1.0f,
		                                          1.0f,
		                                          1,
		                                          "EffectSlowBomb"
		);

		setUseSlowBombFlag(true);

	}

	/// <summary>
	/// 線形レーザーショットエフェクト
	/// </summary>
	private void TrailLaserShotInstantiate ( int _viewId, bool IsOneShot = false ) {
		
		string laser_obj_name = string.Empty;
		bool _is_end = false;
		float laser_posz = position_Z;
		
		// Only the last segment is flagged as the end for TrailShot.
		if ( _viewId == LaserViewCount - 1 ) {
			_is_end = true;
		}
		
		laser_obj_name = "LaserObject_trail_2";
		if(IsOneShot){
			laser_posz = effect_position_Z;
			laser_obj_name = "LaserObject_trail_3";
		}
		
		// Every segment after the first begins at a reflector, because only reflectors continue a
		// recorded path. So the trail starts at the centre of the block that ended the previous
		// segment, matching where LaserShotRayCast re-cast from.
		if ( _viewId >= 1 ) {
			
			LaserShotObj[_viewId] = GameBase.GetInstance().GameBase_Instantiate(
				"Prefabs/Game/Human/"+laser_obj_name, 
				Human.transform,
				HitObj[LaserViewHitShotCount[_viewId]].transform.position.x,
				HitObj[LaserViewHitShotCount[_viewId]].transform.position.y,
				laser_posz,
				1f,
				1f,
				1f,
				laser_obj_name
			);

			Vector3 _shot_p = new Vector3( HitObj[LaserViewHitShotCount[_viewId-1]].transform.position.x, HitObj[LaserViewHitShotCount[_viewId-1]].transform.position.y, laser_posz );
			Vector3 _hit_p = new Vector3( LaserViewHit_x[_viewId], LaserViewHit_y[_viewId], laser_posz );

			LaserShotObj[_viewId].GetComponent<TrailShot>().SetPositions( _shot_p, _hit_p, _viewId, _is_end );

		}else{
			
			// The first segment uses its own trail prefab and starts at the muzzle; in one-shot
			// mode it shares the one-shot prefab.
			laser_obj_name = "LaserObject_trail";
			if(IsOneShot){
				laser_obj_name = "LaserObject_trail_3";
			}

			LaserShotObj[_viewId] = GameBase.GetInstance().GameBase_Instantiate(
				"Prefabs/Game/Human/"+laser_obj_name, 
				Human.transform,
				LaserViewShot_x[_viewId],
				LaserViewShot_y[_viewId],
				laser_posz,
				1f,
				1f,
				1f,
				laser_obj_name
			);
			
			Vector3 _shot_p = new Vector3( LaserViewShot_x[_viewId], LaserViewShot_y[_viewId], laser_posz );
			Vector3 _hit_p = new Vector3( LaserViewHit_x[_viewId], LaserViewHit_y[_viewId], laser_posz );
			
			LaserShotObj[_viewId].GetComponent<TrailShot>().SetPositions( _shot_p, _hit_p, _viewId, _is_end );
			
		}

	}// TrailLaserShotInstantiate

	/// <summary>
	/// これまで算出した座標の情報を見てレーザー発射を表示する処理を始める
	/// </summary>
	private void LaserShotView() {

		// Restarting by name keeps only one view coroutine.
		base.StopCoroutine("LaserShotViewStart");
		base.StartCoroutine("LaserShotViewStart");

	}// LaserShotView

	/// <summary>
	/// これまで算出した座標の情報を見てレーザー発射を表示する処理
	/// </summary>
	private IEnumerator LaserShotViewStart() {
		
		bool _is_end = false;

		// With no recorded segment (the first ray missed or hit a non-recording block), the loop
		// does nothing and the shot ends as a miss below.
		LaserShotObj = new GameObject[ LaserViewCount + 1 ];
		RefrectionHitEffectObj = new GameObject[ LaserViewCount + 1 ];
		
		for ( int i = 0; i < LaserViewCount; i ++ ) {

			// 線形レーザーエフェクト表示
			TrailLaserShotInstantiate( i, IsOneShot );

			if ( i > 0 ) {

				// Segments that start at a reflector get only their trail; muzzle and hit effects
				// are drawn for segments that do not.
				if ( LaserViewIsRefrection[i-1] == true ) {

				} else {

					// 通常ショットエフェクト表示
					ShotEffectInstantiate( i, IsOneShot );

					// ヒットエフェクト表示2
					HitEffectInstantiate_2( i );
					
					// ヒットエフェクト表示1
					HitEffectInstantiate_1( i, IsOneShot );

				}

			} else {

				// 通常ショットエフェクト表示
				ShotEffectInstantiate( i, IsOneShot );

				// ヒットエフェクト表示2
				HitEffectInstantiate_2( i );
				
				// ヒットエフェクト表示1
				HitEffectInstantiate_1( i, IsOneShot );
			}


			// Taken together, this test is true only when the segment ended at the purple special
			// target, which is the room-clearing hit.
			if ( hit_block_type[LaserViewHitShotCount[i]] != (int)GameBase.BlockType.ITEM_NONE &&
			     hit_block_type[LaserViewHitShotCount[i]] != (int)GameBase.BlockType.ITEM_WITHTARGET &&
			     hit_block_type[LaserViewHitShotCount[i]] == (int)GameBase.BlockType.SPECIAL_TARGET_PURPLE ) {
				//最後のブロックを壊した時のエフェクト

				if ( GameBase.GetInstance().getNowRoom() == GameBase.GetInstance().getRoomLimit() ) {
					IsAllRoomClear = true;
				}

				// An active hint laser is stopped and its slot released once the target is hit.
				if ( GameBase.GetInstance().getItemSlot((int)WeaponType.HINT_LASER) == true ) {
					HintLaserController.GetInstance().HintLaserStop();
					GameBase.GetInstance().setItemSlot((int)WeaponType.HINT_LASER, false);
				}

				if ( IsWeaponBlockClash ) {

					gameSoundBase.GetInstance().PlaySE(gameSoundBase.seID.BLOCKDESTRUCTION, 9999, false);

				}
				
				//レーザー音再生
				gameSoundBase.GetInstance().PlaySE(gameSoundBase.seID.LASERGUN, 9999, false);

				// IsRoomClear stays true until RoomClear finishes, so a second clear cannot start
				// meanwhile.
				if ( getIsRoomClear() == false ) {

					setIsRoomClear(true);

               		GameBase.GetInstance().BlockMoveStop();
					GameBase.GetInstance().setIsBlockClash( true );
					
					if ( HitObj[LaserViewHitShotCount[i]].GetComponent<BlockInfo>() ) {

						// One-shot clears start the block breaker after 0.2 s instead of 0.05 s,
						// record the room as one-shot, and show the sign.
						if ( IsOneShot ) {

							GameBase.GetInstance().BlockBreakerStart(0.2f);

							GameBase.GetInstance().setOneShotCount( GameBase.GetInstance().getNowRoom() );

								OneShotSignInstantiate();

						} else {

							GameBase.GetInstance().BlockBreakerStart(0.05f);

						}

						HitObj[LaserViewHitShotCount[i]].GetComponent<BlockInfo>().WeaponClashBlock();

					}

					HitObj[LaserViewHitShotCount[i]].SetActive( false );

					RoomClearInit();

				}

				// Marks the shot as a clear, so the miss handling below is skipped and no bullet
				// is used up.
				_is_end = true;

			}

		}
		
		// A shot that did not hit the purple target costs one bullet under the SHOT limit (except
		// a hit-ray shot), plays the blocked-laser sound, and turns the menu items back on after
		// LaserShot turned them off.
		if ( _is_end == false ) {

			if ( GameBase.GetInstance().getLimitType() == (int)StageModel.LimitType.SHOT ) {

				if ( isHray == false ) {
				
					GameBase.GetInstance().setBulletCount (GameBase.GetInstance().getBulletCount() - 1 );

				}

			}

			if ( IsWeaponBlockClash ) {

				gameSoundBase.GetInstance().PlaySE(gameSoundBase.seID.BLOCKDESTRUCTION, 9999, false);

			}

			//レーザー音再生
			gameSoundBase.GetInstance().PlaySE(gameSoundBase.seID.BLOCKEDLAZER, 9999, false);

			GameBase.GetInstance().setIsMenuItem(true);

		}
		
		// All the work above happens before this first yield, so it runs inside the StartCoroutine
		// call.
		yield return new WaitForSeconds(0);
		
	}// LaserShotViewStart

	/// <summary>
	/// 各部屋のクリア判定 (デバッグ用)
	/// </summary>
	public void DebugRoomClear() {
		
		// Same clearing path as a target hit, without a hit object, one-shot handling or sound.
		if ( getIsRoomClear() == false ) {

			setIsRoomClear(true);
			
			GameBase.GetInstance().BlockMoveStop();
			GameBase.GetInstance().setIsBlockClash( true );
			GameBase.GetInstance().BlockBreakerStart(0.05f);
			
			RoomClearInit();
			
		}
		
	}// DebugRoomClear

	/// <summary>
	/// レーザーの角度　状態取得
	/// </summary>
	public int getRadState( float _rad ) {

		// Reduces a direction component to -1, 0 or 1; for example 1.2 gives 1, 0.5 gives 0, and
		// -1 gives -1. NaN fails every test and reaches the final 0.
		if ( _rad >= 1 ) {

			return 1;

		} else if ( _rad <= -1 ) {

			return -1;

		} else if ( _rad < 1 && _rad > -1 ) {

			return 0;

		}
		return 0;

	}// getRadState

	/// <summary>
	/// レーザーの角度　計算
	/// </summary>
	public float getLazerRad( int _rx, int _ry ) {

		// Eight-way lookup in degrees, counter-clockwise from +x: (1, 1) gives 45 and (0, -1)
		// gives 270. Any pair not in the table gives 0.
		float _rad = 0;
		if ( _rx == 0 && _ry == 0 ) {
			_rad = 0;
		} else if ( _rx == 1 && _ry == 1 ) {
			_rad = 45;
		} else if ( _rx == 0 && _ry == 1 ) {
			_rad = 90;
		} else if ( _rx == -1 && _ry == 1 ) {
			_rad = 135;
		} else if ( _rx == -1 && _ry == 0 ) {
			_rad = 180;
		} else if ( _rx == -1 && _ry == -1 ) {
			_rad = 225;
		} else if ( _rx == 0 && _ry == -1 ) {
			_rad = 270;
		} else if ( _rx == 1 && _ry == -1 ) {
			_rad = 315;
		} else {
			_rad = 0;
		}

		return _rad;

	}// getLazerRad

	/// <summary>
	/// 反射ブロックのRay角度計算
	/// </summary>
	private void setRefrectionRad( int _blocktype, int _counter ) {

		// Reflector types 1001 to 1008 turn the ray counter-clockwise in 45-degree steps: 1001 is
		// (1, 1), 1004 is (-1, 0) and 1008 is (1, 0). Any other type falls back to +x. Diagonals
		// are left unnormalised.
		switch ( _blocktype ) {
		case 1001 :
			shot_rad_x[_counter] = 1;
			shot_rad_y[_counter] = 1;
			break;
		case 1002 :
			shot_rad_x[_counter] = 0;
			shot_rad_y[_counter] = 1;
			break;
		case 1003 :
			shot_rad_x[_counter] = -1;
			shot_rad_y[_counter] = 1;
			break;
		case 1004 :
			shot_rad_x[_counter] = -1;
			shot_rad_y[_counter] = 0;
			break;
		case 1005 :
			shot_rad_x[_counter] = -1;
			shot_rad_y[_counter] = -1;
			break;
		case 1006 :
			shot_rad_x[_counter] = 0;
			shot_rad_y[_counter] = -1;
			break;
		case 1007 :
			shot_rad_x[_counter] = 1;
			shot_rad_y[_counter] = -1;
			break;
		case 1008 :
			shot_rad_x[_counter] = 1;
			shot_rad_y[_counter] = 0;
			break;
		default :
			shot_rad_x[_counter] = 1;
			shot_rad_y[_counter] = 0;
			break;
		}

	}// setRefrectionRad

	/// <summary>
	/// 人間が逃げるアニメーション開始
	/// </summary>
	public void FloorClearAction() {

		// Restarting by name keeps a single exit-run coroutine.
		base.StopCoroutine("HumanRun");
		base.StartCoroutine("HumanRun");
		
	}// FloorClearAction

	/// <summary>
	/// 人間が逃げるアニメーション
	/// </summary>
	private IEnumerator HumanRun() {
		
		bool IsRunStop = false;
		float addpos_x = 0;
		float upspd = 0f;
		float addpos_y = 0;
		// The start position is captured once, and all movement is an offset from it.
		Vector3 human_pos = Human.gameObject.transform.position;

		Play_ClearRun();

		while(IsRunStop == false){
			if(IsRunStop == false){

				// Speed grows by 30 per second and is capped at 32 units per frame; the offset
				// grows by that speed every frame, so distance per second depends on frame rate.
				// At 60 fps the cap is reached after about 1.07 s.
				upspd += 30 * Time.deltaTime;
				if(upspd >= 32){
					upspd = 32;
				}

				addpos_x += upspd;

				// The run ends exactly 1600 units right of the start.
				if(addpos_x >= 1600){
					IsRunStop = true;
					addpos_x = 1600;
				}
				
				Human.gameObject.transform.position = new Vector3(
					human_pos.x + addpos_x,
					human_pos.y + addpos_y,
					human_pos.z
				);

			}
			yield return new WaitForSeconds(0);
		}
		
	}// HumanRun

	/// <summary>
	/// Set by SlowbombInstantiate and cleared by RoomClear; read through UseSlowBomb.
	/// </summary>
	public void setUseSlowBombFlag(bool _isUseSlowBombFlag)
	{
		useSlowBombFlag = _isUseSlowBombFlag;
	}

	public bool UseSlowBomb
	{
		get
		{
			return useSlowBombFlag;
		}
	}

	/// <summary>
	/// 各部屋のクリア判定
	/// </summary>
	public void RoomClearInit() {

		// No stop-before-start here; the IsRoomClear guard in the callers is what keeps RoomClear
		// from being started twice.
		base.StartCoroutine("RoomClear");

	}// RoomClearInit

	/// <summary>
	/// 各部屋のクリア判定
	/// </summary>
	private IEnumerator RoomClear() {

		// Does nothing unless a clear was flagged. It saves the room's shot count, starts the gate
		// break, then after 0.6 s releases item slots 1 to 5 and the slow bomb, and moves on with
		// NextCheck.
		if ( getIsRoomClear() ) {

			API_StagePlay.SaveShotCount(GameBase.GetInstance().getShotCountOneRoom());

			GameBase.GetInstance().setIsBG2GateBreakAction(true);
	
			yield return new WaitForSeconds(0.6f);

			for ( int i = 1; i <= 5; i ++ ) {

				if ( GameBase.GetInstance().getItemSlot(i) == true ) {
					GameBase.GetInstance().setItemSlot(i, false);
				}

			}

			setUseSlowBombFlag(false);
			GameBase.GetInstance().NextCheck();
			// Reset last so that new clears stay blocked until the next room is under way.
			setIsRoomClear(false);

		}

	}// RoomClear



	/// <summary>
	/// Only stored and returned here.
	/// </summary>
	public void setIsSlowMotionMode(bool _is_slow)
	{
		IsSlowMotionMode = _is_slow;
	}
	
	public bool getIsSlowMotionMode()
	{
		return IsSlowMotionMode;
	}


	/// <summary>
	/// 使用可能ウェポン設定
	/// </summary>
	public void WeaponEnable(int _slot_id, bool _IsEnable) {

		// Only the three breaker weapons change the character's look; other slot ids are ignored.
		if(_slot_id == (int)WeaponType.YELLOW_BREAK) {
			Human.GetComponent<CharacterAnimationBase>().setYellowBreak(_IsEnable);
		}else if(_slot_id == (int)WeaponType.RED_BREAK) {
			Human.GetComponent<CharacterAnimationBase>().setRedBreak(_IsEnable);
		}else if(_slot_id == (int)WeaponType.GREEN_BREAK) {
			Human.GetComponent<CharacterAnimationBase>().setGreenBreak(_IsEnable);
		}else{


		}

	}


	/// <summary>
	/// Idleアニメーションを再生
	/// </summary>
	public void Play_Idle() {
		// Animation indices: 0 idle, 1 shot, 2 run, 3 sliding, 4 clear run. The shot-point effect
		// is visible only in idle.
		IsIdle = true;
		Human.GetComponent<CharacterAnimationBase>().Play(0);
		EnableShotPointEffect(true);
	}// Play_Idle

	/// <summary>
	/// 走るアニメーションを再生
	/// </summary>
	public void Play_Run() {
		IsIdle = false;
		Human.GetComponent<CharacterAnimationBase>().Play(2);
		EnableShotPointEffect(false);
	}// Play_Run

	/// <summary>
	/// 射撃アニメーションを再生
	/// </summary>
	public void Play_Shot() {
		IsIdle = false;
		Human.GetComponent<CharacterAnimationBase>().Play(1);
		EnableShotPointEffect(false);
	}// Play_Shot

	/// <summary>
	/// スライディングアニメーションを再生
	/// </summary>
	public void Play_Sliding() {
		IsIdle = false;
		Human.GetComponent<CharacterAnimationBase>().Play(3);
		EnableShotPointEffect(false);
	}// Play_Sliding

	/// <summary>
	/// 走るアニメーションを再生
	/// </summary>
	public void Play_ClearRun() {
		IsIdle = false;
		Human.GetComponent<CharacterAnimationBase>().Play(4);
		EnableShotPointEffect(false);
	}// Play_ClearRun
	
}
