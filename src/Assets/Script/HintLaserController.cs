/*
 * Draws a hint laser that shows where a shot from the player's shot point would travel.
 * HintLaserShot starts a coroutine that runs LaserShot every LaserWait seconds. LaserShot resets
 * the counters and calls LaserShotRayCast, which raycasts, records the segments it hits through
 * LaserViewAdd and recurses after each reflecting block. When the trace ends, LaserShotView spawns
 * one laser object per recorded segment. The shot_* and hit_* arrays are indexed by raycast number
 * starting at 1, the LaserView* arrays by drawn segment starting at 0, and clearing HintLaserStart
 * makes every step return early.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HintLaserController : Singleton<HintLaserController> {


	//レーザービューの数
	private int						LaserViewCount		= 0;


	//ゲームステータス
	private float					LaserWait			= 0.05f ;
	/// <summary>
	/// Fixed z depth for the rays; laser objects are placed at this value plus 1, and effects use
	/// effect_position_Z.
	/// </summary>
	private float					position_Z			= -200f ;
	private float					effect_position_Z	= -400f ;

	GameObject						Human ;
	GameObject[]					LaserShotObj ;
	GameObject						HitEffectObj ;

	/// <summary>
	/// Data for each raycast, indexed by shot_counter; slot 0 stays unused because the first
	/// raycast of a trace is number 1.
	/// </summary>
	float[]							hit_x ;
	float[]							hit_y ;
	float[]							shot_x;
	float[]							shot_y ;
	float[]							shot_rad_x;
	float[]							shot_rad_y;
	float[]							shot_distance;
	bool[]							IsRefrection;
	string[]						hitObjName ;
	int[]							hit_block_type ;

	/// <summary>
	/// The object each raycast hit; after a reflection the next ray starts from this object's
	/// center.
	/// </summary>
	GameObject[]					HitObj ;


	/// <summary>
	/// shot_counter counts the raycasts in the current trace, and RefrectionCount counts
	/// reflections, capped at 9.
	/// </summary>
	int								shot_counter	= 0;
	bool							IsRoomClear		= false;
	int								RefrectionCount = 0;


	GameObject ShotPointEffectObj ;
	GameObject FirstShotStartPosObj ;	//開始位置

	//ゲーム内エフェクト
	float[]							LaserViewHit_x ;
	/// <summary>
	/// Data for each drawn segment; LaserViewHitShotCount maps a segment back to the raycast index
	/// that produced it.
	/// </summary>
	float[]							LaserViewHit_y;
	float[]							LaserViewShot_x;
	float[]							LaserViewShot_y ;
	float[]							LaserViewRad_x;
	float[]							LaserViewRad_y;
	bool[]							LaserViewIsRefrection;
	int[]							LaserViewHitShotCount ;

	/// <summary>
	/// Master flag, checked at the start of each tracing and drawing step.
	/// </summary>
	bool							HintLaserStart	= false ;


	public void EnableShotPointEffect( bool _enable ) {
		if( ShotPointEffectObj ) {
			ShotPointEffectObj.SetActive( _enable ) ;
		}
	}
	void Update() {
	}

	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// ヒントレーザーを開始する
	/// 定間隔で動く
	/// </summary>
	public void HintLaserShot() {

		// Stopping the coroutine by name first means repeated calls still leave only one check
		// loop running.
		StopCoroutine( "HintLaserCheck" ) ;
		StartCoroutine( "HintLaserCheck" ) ;
	}

	IEnumerator HintLaserCheck() {


		HintLaserStart	= true ;
		// Re-traces every LaserWait seconds (0.05), skipping a tick while the room is cleared or
		// blocks are not moving.
		while( HintLaserStart ) {
			yield return new WaitForSeconds( LaserWait ) ;


			if( IsRoomClear == true ) {
				continue ;
			}
			if( Singleton<GameBase>.GetInstance().getIsBlockMove() == false ) {
				continue ;
			}


			LaserShot() ;
		}
	}

	public void HintLaserStop() {
		HintLaserStart	= false ;

		// Clearing the flag also makes any trace still in progress return at its next check.
		StopCoroutine( "HintLaserCheck" ) ;
	}
	void LaserShot() {

		//ヒントレーザーフラグがオフの場合、処理をしない
		if( HintLaserStart == false ) {
			return ;
		}
		// Unity's object truth test: Human and the shot point are looked up again whenever they
		// are unassigned or destroyed.
		if( Human == false ) {
			Human	= Singleton<CharacterAction>.GetInstance().getHumanObj() ;
		}
		if( FirstShotStartPosObj == false ) {
			FirstShotStartPosObj 	= Human.GetComponent<CharacterAnimationBase>().getShotPoint() ;
		}

		//ゲームがポーズ中はシュートしない
		if(Singleton<GameBase>.GetInstance().getIsGamePause()){
			return ;
		}

		// Counters are reset because each trace starts again from raycast 1 and segment 0.
		RefrectionCount			= 0;
		shot_counter			= 0;	//跳ね返り毎にレイキャストの回数も増えていくため、0に戻す
		LaserViewCount			= 0;	//レーザービューの回数も0に戻す

		LaserShotRayCast();
	}

	public void LaserShotRayCast() {

		//ヒントレーザーフラグがオフの場合、処理をしない
		if( HintLaserStart == false ) {
			return ;
		}

		RaycastHit	hit;
		bool		IsContinue		= false ;

		// Each call, including recursive ones, is one more raycast in the same trace.
		shot_counter++; IsContinue	= false;


		//１回目の時
		if(1 == shot_counter){

			//必要なレイキャスト分＋１確保しておく
			hit_x			= new float[32];
			// The arrays are rebuilt with 32 slots on the first raycast of each trace; with at
			// most 9 reflections a trace uses raycasts 1 to 10 and at most 10 segments.
			hit_y			= new float[32];
			shot_x			= new float[32];
			shot_y			= new float[32];
			shot_distance	= new float[32];
			shot_rad_x		= new float[32];
			shot_rad_y		= new float[32];
			HitObj			= new GameObject[32];
			hitObjName		= new string[32];
			hit_block_type	= new int[32];
			IsRefrection	= new bool[32];


			LaserViewShot_x			= new float[32];
			LaserViewShot_y			= new float[32];
			LaserViewHit_x			= new float[32];
			LaserViewHit_y			= new float[32];
			LaserViewRad_x			= new float[32];
			LaserViewRad_y			= new float[32];
			LaserViewHitShotCount	= new int[32];
			LaserViewIsRefrection	= new bool[32];

			// The first ray leaves the shot point heading +x, direction (1,0), and segment 0
			// starts at that point.
			shot_x[ shot_counter ]			= FirstShotStartPosObj.transform.position.x;
			shot_y[ shot_counter ]			= FirstShotStartPosObj.transform.position.y;			//一回目の座標
			hit_x[ shot_counter ]			= 0;
			hit_y[ shot_counter ]			= 0;
			shot_rad_x[ shot_counter ]		= 1;
			shot_rad_y[ shot_counter ]		= 0;


			LaserViewShot_x[ LaserViewCount ]			= shot_x[ shot_counter ];
			LaserViewShot_y[ LaserViewCount ]			= shot_y[ shot_counter ];
			LaserViewHit_x[ LaserViewCount ]			= hit_x[ shot_counter ];
			LaserViewHit_y[ LaserViewCount ]			= hit_y[ shot_counter ];
			LaserViewRad_x[ LaserViewCount ]			= shot_rad_x[ shot_counter ];
			LaserViewRad_y[ LaserViewCount ]			= shot_rad_y[ shot_counter ];
			LaserViewHitShotCount[ LaserViewCount ]		= 0;	//最初の座標
			LaserViewIsRefrection[ LaserViewCount ]		= false;


		}
		else if( IsRefrection[ shot_counter - 1 ] == true ){											//跳ね返りの場合

			//次のヒットオブジェクトで射角を取得する
			setRefrectionRad( hit_block_type[ shot_counter - 1 ], shot_counter ) ;

			//座標をヒットオブジェクトの座標に埋めておく
			shot_x[ shot_counter ]			= HitObj[ shot_counter - 1 ].transform.position.x;
			// After a reflection the ray starts at the center of the reflecting block, not at the
			// hit point, and takes its direction from that block's type.
			shot_y[ shot_counter ]			= HitObj[ shot_counter - 1 ].transform.position.y;
		}
		else{
			shot_x[ shot_counter ]			= shot_x[ shot_counter - 1 ];
			shot_y[ shot_counter ]			= shot_y[ shot_counter - 1 ];			//二回目以降はヒットした座標を埋め込む
			shot_rad_x[ shot_counter ]		= shot_rad_x[ shot_counter - 1 ];
			shot_rad_y[ shot_counter ]		= shot_rad_y[ shot_counter - 1 ];			//同じ座標から前回送った値を埋め込む
		}



		// The ray runs at the fixed depth position_Z, with its direction only in x and y, for up
		// to 2000 units.
		Vector3 origin		= new Vector3( shot_x[ shot_counter ], shot_y[ shot_counter ], position_Z);
		Vector3 dir			= new Vector3( shot_rad_x[ shot_counter ], shot_rad_y[ shot_counter ], 0 );

		if( Physics.Raycast( origin, dir, out hit, 2000 ) ) {

			HitObj[ shot_counter ]						= hit.transform.gameObject ;
			// Every collider the ray can hit is expected to carry a BlockInfo.
			hit_block_type[ shot_counter ]				= hit.transform.gameObject.GetComponent<BlockInfo>().getBlockType();
			hitObjName[ shot_counter ]					= hit.transform.gameObject.name ;

			//ヒットした座標
			hit_x[ shot_counter ]						= hit.point.x ;
			hit_y[ shot_counter ]						= hit.point.y ;



			// Hits on target and item types record a final segment and end the trace, because
			// IsContinue stays false.
			if( hit_block_type[ shot_counter ] == (int)GameBase.BlockType.NORMAL_TARGET_BLUE ||
			    hit_block_type[ shot_counter ] == (int)GameBase.BlockType.SPECIAL_TARGET_PURPLE ) {
				//レーザービュー保存にパラメータを保存する
				LaserViewAdd();
			}
			else if( hit_block_type[ shot_counter ] >= (int)GameBase.BlockType.NORMAL_TARGET_YELLOW &&
			         hit_block_type[ shot_counter ] <= (int)GameBase.BlockType.NORMAL_TARGET_GREEN ) {

				//レーザービュー保存にパラメータを保存する
				LaserViewAdd();
			}
			else if( hit_block_type[ shot_counter ] == (int)GameBase.BlockType.ITEM_WITHTARGET ) {

				//レーザービュー保存にパラメータを保存する
				LaserViewAdd();
			}
			else if( hit_block_type[ shot_counter ] == (int)GameBase.BlockType.ITEM_NONE ) {

				//レーザービュー保存にパラメータを保存する
				LaserViewAdd();
			}
			//跳ね返りブロック
			else if( hit_block_type[ shot_counter ] > (int)GameBase.BlockType.FLOAT_TARGET &&
			         hit_block_type[ shot_counter ] < 1009 ) {

				//ヒント時の跳ね返りは回数を９回にする
				if( RefrectionCount < 9 ) {
					// Reflecting types lie above FLOAT_TARGET and below 1009. Up to 9 reflections
					// are followed; a tenth reflecting hit ends the trace without a segment, as do
					// other types and a ray that hits nothing.
					IsContinue					= true;
					RefrectionCount++;

					IsRefrection[ shot_counter ]	= true;
					// Marks the segment about to be stored, because LaserViewAdd advances
					// LaserViewCount only afterward.
					LaserViewIsRefrection[ LaserViewCount ]    = true;

					//レーザービュー保存にパラメータを保存する
					LaserViewAdd();
				}
			}
		}

		//再度レーザーショットを打つ場合
		if( IsContinue == true ) {
			// Recursion depth is bounded by the reflection cap.
			LaserShotRayCast();
		}
		else {

			//レーザービューの生成を行う
			LaserShotView();
		}
	}

	//レーザービュー保存
	private void LaserViewAdd() {

		//ヒントレーザーフラグがオフの場合、処理をしない
		if( HintLaserStart == false ) {
			return ;
		}

		//今の現在のレーザービュー番目の情報を保存
		LaserViewRad_x[ LaserViewCount ]		= shot_rad_x[ shot_counter ];
		// Example: a ray from (0,0) heading right hits a block of type 1002 at (5,0). Segment 0
		// gets direction (1,0), end point (5,0), length 5 and raycast 1, and segment 1 starts at
		// (5,0).
		LaserViewRad_y[ LaserViewCount ]		= shot_rad_y[ shot_counter ];
		LaserViewHit_x[ LaserViewCount ]		= hit_x[ shot_counter ];
		LaserViewHit_y[ LaserViewCount ]		= hit_y[ shot_counter ];

		//距離
		Vector3		shot						= new Vector3( LaserViewShot_x[ LaserViewCount  ], LaserViewShot_y[ LaserViewCount  ], position_Z ) ;
		Vector3		hit							= new Vector3( LaserViewHit_x[ LaserViewCount  ], LaserViewHit_y[ LaserViewCount  ], position_Z ) ;
		shot_distance[ LaserViewCount ]			= Vector3.Distance( hit, shot );

		//ヒットカウントを推してレーザービューカウントを次に進める
		LaserViewHitShotCount[ LaserViewCount ]	= shot_counter;
		LaserViewCount++;

		//新しい座標を埋め込む
		LaserViewShot_x[ LaserViewCount ]=hit_x[ shot_counter ];
		LaserViewShot_y[ LaserViewCount ]=hit_y[ shot_counter ];
	}


	private void LaserShotInstantiate( int _viewId ) {

		// Each laser object is placed at its segment's end point, parented under Human, and is
		// passed the segment's length.
		LaserShotObj[ _viewId ]	= Singleton<GameBase>.GetInstance().GameBase_Instantiate( "Prefabs/Game/Human/LaserObject", Human.transform,
			LaserViewHit_x[ _viewId  ],
			LaserViewHit_y[ _viewId  ],
			position_Z + 1 ,
			shot_distance[ _viewId ] , 1, 1, "LaserObject" );

		//ショットエフェクト
		LaserShotObj[ _viewId ].GetComponent<ShotEffect>().ShotEffectIn( 0.013f * _viewId );
		// Entry is staggered by 0.013 s per segment, so segment 3 starts at 0.039 s. The rotation
		// uses the negated direction snapped to -1, 0 or 1: (1,0) becomes (-1,0), which
		// getLazerRad turns into 180 degrees.
		LaserShotObj[ _viewId ].transform.Rotate( 0,0,getLazerRad( getRadState( -LaserViewRad_x[ _viewId ] ) , getRadState( -LaserViewRad_y[ _viewId ] ) ) );
		LaserShotObj[ _viewId ].GetComponent<ShotEffect>().ShotEffectOut( 0.05f  );
	}
	private void ShotEffectInstantiate( int _viewId ) {

		Singleton<GameBase>.GetInstance().GameBase_HitEffect( "Prefabs/Game/Human/EffectShot_GunFire", Human.transform,
			LaserViewShot_x[ _viewId ],
			LaserViewShot_y[ _viewId ],
			effect_position_Z,
			1 , 1, 1, "EffectShot_GunFire" );
	}
	private void HitEffectInstantiate_2( int _viewId ) {

		Singleton<GameBase>.GetInstance().GameBase_HitEffect( "Prefabs/Game/Human/EffectShot_Hit_02", HitObj[ LaserViewHitShotCount[ _viewId ]  ].transform,
			LaserViewHit_x[ _viewId ],
			LaserViewHit_y[ _viewId ],
			effect_position_Z,
			1 , 1, 1, "EffectShot_Hit_02" );
	}
	private void HitEffectInstantiate_HintHit( int _viewId ) {

		Singleton<GameBase>.GetInstance().GameBase_HitEffect( "Prefabs/Game/Human/EffectShot_HintHit", Human.transform,
			LaserViewHit_x[ _viewId ],
			LaserViewHit_y[ _viewId ],
			effect_position_Z, 1, 1, 1, "EffectShot_HintHit" );
	}
	private void RefrectEffectInstantiate( int _viewId ) {

		Singleton<GameBase>.GetInstance().GameBase_HitEffect( "Prefabs/Game/Human/EffectShot_RefrectHit", Human.transform,
			HitObj[ LaserViewHitShotCount[ _viewId ] ].transform.position.x,
			HitObj[ LaserViewHitShotCount[ _viewId ] ].transform.position.y,
			effect_position_Z, 1, 1, 1, "EffectShot_RefrectHit" );
	}

	/// <summary>
	/// レーザー配列から順番に生成するレーザービュー
	/// </summary>
	void LaserShotView() {
		if( HintLaserStart == false ) {
			return ;
		}

		// A new array is allocated on every trace, sized one more than the number of segments.
		LaserShotObj = new GameObject[ LaserViewCount + 1 ] ;

		for( int i = 0; i < LaserViewCount; i++ ) {
			LaserShotInstantiate( i ) ;

			if( i > 0 ) {
				if( LaserViewIsRefrection[ i - 1 ] == true ) {
					HitEffectInstantiate_HintHit( i ) ;
				}
				else {
					HitEffectInstantiate_HintHit( i ) ;
				}
			}
			else {
				HitEffectInstantiate_HintHit( i ) ;
			}

			// The loop returns after drawing a segment whose block is a purple special target, so
			// no later segments are drawn.
			if( hit_block_type[ LaserViewHitShotCount[ i ] ] != (int)GameBase.BlockType.ITEM_NONE &&
			    hit_block_type[ LaserViewHitShotCount[i]]   != (int)GameBase.BlockType.ITEM_WITHTARGET){
				if( hit_block_type[ LaserViewHitShotCount[ i ] ] == (int)GameBase.BlockType.SPECIAL_TARGET_PURPLE ) {
					return ;
				}
			}
		}
	}

	//レーザー射角取得（数値）
	//_radは-1〜1の数量になる
	private int getRadState( float _rad ) {
		// Snaps a direction component: values of 1 or more give 1, values of -1 or less give -1,
		// and anything between gives 0.
		if( _rad >= 1 ) {
			return 1 ;
		}
		if( _rad <= -1  ) {
			return -1 ;
		}
		if( _rad < 1 && _rad > -1 ) {
			return 0;
		}
		return 0;
	}

	//レーザー射角取得（レーザー角）
	private float getLazerRad( int _rx, int _ry ) {
		// Maps the eight snapped directions to multiples of 45 degrees, starting from (1,0) = 0;
		// (0,0) and any other pair give 0.
		float _rad = 0 ;

		if( _rx == 0 && _ry == 0 ) {
			_rad	= 0;
		}
		else if( _rx == 1 && _ry == 1 ) {
			_rad	= 45;
		}
		else if( _rx == 0 && _ry == 1 ) {
			_rad	= 90;
		}
		else if( _rx == -1 && _ry == 1 ) {
			_rad	= 135;
		}
		else if( _rx == -1 && _ry == 0 ) {
			_rad	= 180;
		}
		else if( _rx == -1 && _ry == -1 ) {
			_rad	= 225;
		}
		else if( _rx == 0 && _ry == -1 ) {
			_rad	= 270;
		}
		else if( _rx == 1 && _ry == -1 ) {
			_rad	= 315;
		}
		else{
			_rad	= 0;
		}

		return _rad;
	}

	//射角を、射角の情報に合わせて算出する
	private void setRefrectionRad( int _blocktype, int _counter ) {

		// Block types 1001 to 1008 pick eight outgoing directions in turn; any other type falls
		// back to +x.
		switch( _blocktype ) {

		//跳ね返り １
		case 1001:			//→↓
			shot_rad_x[ _counter ]	= 1 ;
			shot_rad_y[ _counter ]	= 1 ;
			break;

			//跳ね返り ２
		case 1002:			//↓
			shot_rad_x[ _counter ]	= 0 ;
			shot_rad_y[ _counter ]	= 1 ;
			break;

			//跳ね返り ３
		case 1003:		//←↓
			shot_rad_x[ _counter ]	= -1;
			shot_rad_y[ _counter ]	= 1 ;
			break;

			//跳ね返り ４
		case 1004:			//←
			shot_rad_x[ _counter ]	= -1;
			shot_rad_y[ _counter ]	= 0 ;
			break;

			//跳ね返り ５
		case 1005:			//←↑
			shot_rad_x[ _counter ]	= -1;
			shot_rad_y[ _counter ]	= -1;
			break;

			//跳ね返り ６
		case 1006:			//↑
			shot_rad_x[ _counter ]	= 0 ;
			shot_rad_y[ _counter ]	= -1;
			break;

			//跳ね返り ７
		case 1007:			//→↑
			shot_rad_x[ _counter ]	= 1 ;
			shot_rad_y[ _counter ]	= -1;
			break;

			//跳ね返り ８
		case 1008:		//→
			shot_rad_x[ _counter ]	= 1 ;
			shot_rad_y[ _counter ]	= 0 ;
			break;

		default:
			shot_rad_x[ _counter ]	= 1;
			shot_rad_y[ _counter ]	= 0;
			break ;
		}
	}
}
