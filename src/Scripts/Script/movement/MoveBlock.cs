/*
 * Moves a block along a looping list of waypoint offsets from its start position, or keeps it
 * still when MOVE_STATE_LIMIT is 0, and in both cases reacts to global game flags. Start fills the
 * waypoint and wait tables, then starts either the move coroutine (once the in-game stop flag
 * clears) or the still coroutine. On each pass, both coroutines check pause and the block-trace
 * skill, which pushes blocks of a matching colour to z 2000 and plays a trace effect. Then, when
 * the block-move flag is set, the block moves; when it is not and the block-clash flag is, the
 * block is clashed once. MoveActionChange picks the next waypoint and the speed for each axis, and
 * Move calls ChangeAction when both axes have arrived.
 */
using UnityEngine;
using System.Collections;
using ex2D;

public class MoveBlock : MonoBehaviour {

	private Vector3 DefaultPos;
	private bool IsBlockMove;
	private bool IsMoveActionChange;
	private bool IsYmoveComplete;
	private bool IsXmoveComplete;
	/// <summary>
	/// Speed per second on each axis for the current leg, signed toward the target, and set to 0
	/// once that axis arrives.
	/// </summary>
	private float mvx, mvy;
	private bool IsWaitEnd;
	public float move_speed = 0;
	/// <summary>
	/// Index of the last waypoint: states run from 0 to MOVE_STATE_LIMIT and wrap, so there are
	/// MOVE_STATE_LIMIT+1 waypoints, and 0 means the block does not move.
	/// </summary>
	public int MOVE_STATE_LIMIT;
	public int move_state;
	private float[] wait_times;
	private float[] move_points_x;
	private float[] move_points_y;
	public float[] set_wait_time;
	public float[] set_move_point_x;
	public float[] set_move_point_y;
	/// <summary>
	/// Current offset from DefaultPos, starting at waypoint 0.
	/// </summary>
	private float vx, vy;
	private exSprite exsp;
	private bool IsClash;
	private float wait_val;
	/// <summary>
	/// zpos is the depth written on each pass, and dump_zpos keeps the default depth to restore
	/// after the trace skill ends.
	/// </summary>
	private float zpos;
	private float dump_zpos;
	private float wait_timer_count; 
	private bool IsWeaponClash;		// 撃破判定用

	// Use this for initialization
	void Start () {
		DefaultPos = gameObject.transform.position;
		// Entries the set_ arrays do not supply stay 0, which means the start position with no
		// wait.
		move_points_x = new float [MOVE_STATE_LIMIT+1];
		move_points_y = new float [MOVE_STATE_LIMIT+1];
		wait_times = new float [MOVE_STATE_LIMIT+1];

		if(set_wait_time.Length > 0){
			for(int i=0; i<set_wait_time.Length; i++){
				wait_times[i] = set_wait_time[i];
			}
		}
		if(set_move_point_x.Length > 0){
			for(int i=0; i<set_move_point_x.Length; i++){
				// Waypoints are scaled by the object's scale, so they become offsets from
				// DefaultPos.
				move_points_x[i] = set_move_point_x[i] * gameObject.transform.localScale.x;
			}
		}
		if(set_move_point_y.Length > 0){
			for(int i=0; i<set_move_point_y.Length; i++){
				move_points_y[i] = set_move_point_y[i] * gameObject.transform.localScale.y;
			}
		}
		vx = move_points_x[0];
		vy = move_points_y[0];
		if(gameObject.GetComponent<BoxCollider>()){
			BoxCollider bc = gameObject.GetComponent<BoxCollider>();
			Vector3 bcv = bc.size;
			bc.size = new Vector3(bcv.x,bcv.y,128f);
		}
		
		// ChangeAction works out the first leg, from move_state to the next point, before Move
		// runs.
		if(MOVE_STATE_LIMIT != 0){
			IsBlockMove = true;
			ChangeAction();
			StartCoroutine("MoveWaiting");
		}else{
			NoMoveAction();
		}

		gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, GameBase.GetInstance().getBlockDefaultPositionZ());
	}

	private IEnumerator MoveWaiting(){
		while(GameBase.GetInstance().getIsInGameStop()){
			yield return new WaitForSeconds (0);
		}

		GoMove();
	}

	private void GoMove(){
		// Stopping both coroutines by name first keeps at most one Move instance running.
		StopCoroutine("MoveWaiting");
		StopCoroutine("Move");
		StartCoroutine("Move");
	}

	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Returns 0 when no BlockInfo is attached.
	/// </summary>
	private int getBlockType(){
		if(IsBlockInfo()){
			return gameObject.GetComponent<BlockInfo>().getBlockType();
		}
		return 0;
	}

	private void NoMoveAction(){
		IsBlockMove = false;
		StopCoroutine("NoMove");
		StartCoroutine("NoMove");
	}

	/// <summary>
	/// Returns 1 when an active breaker colour matches this block's type, else 0, since a block has
	/// only one type. Callers check that BlockInfo exists before calling.
	/// </summary>
	private int checkIsTraceColor(){
		int esc_count = 0;
		if(SkillController.GetInstance().getIsBlockBreakerParam()[(int)SkillController.BreakerParam.BREAKER_YELLOW] && (gameObject.GetComponent<BlockInfo>().getBlockType() == (int)GameBase.BlockType.NORMAL_TARGET_YELLOW)){
			esc_count+=1;
		}
		if(SkillController.GetInstance().getIsBlockBreakerParam()[(int)SkillController.BreakerParam.BREAKER_RED] && (gameObject.GetComponent<BlockInfo>().getBlockType() == (int)GameBase.BlockType.NORMAL_TARGET_RED)){
			esc_count+=1;
		}
		if(SkillController.GetInstance().getIsBlockBreakerParam()[(int)SkillController.BreakerParam.BREAKER_GREEN] && (gameObject.GetComponent<BlockInfo>().getBlockType() == (int)GameBase.BlockType.NORMAL_TARGET_GREEN)){
			esc_count+=1;
		}
		if(SkillController.GetInstance().getIsBlockBreakerParam()[(int)SkillController.BreakerParam.BREAKER_BLUE] && (gameObject.GetComponent<BlockInfo>().getBlockType() == (int)GameBase.BlockType.NORMAL_TARGET_BLUE)){
			esc_count+=1;
		}
		return esc_count;
	}

	private IEnumerator NoMove(){
		zpos = GameBase.GetInstance().getBlockDefaultPositionZ();
		dump_zpos = zpos;

		BlockInfo iBI = gameObject.GetComponent<BlockInfo>();
		SkillController iSC = SkillController.GetInstance();
		bool IsTraceEffectEnable = false;

		// NoMoveAction leaves IsBlockMove false and nothing here sets it, so this loop runs for
		// the object's whole lifetime.
		while(!IsBlockMove){
			if(!GameBase.GetInstance().getIsGamePause()){
				//ブロック大量破壊スキルアイテムチェック用（ブロック持っていると時だけにしたい時）----------
				if((iBI != null) && !GameBase.GetInstance().getIsBlockClash() && !IsClash){
					if(iSC.getIsBlockTrace()){
							if(checkIsTraceColor() >= 1){
								// Moving the block to z 2000 marks it as traced, and the check
								// below uses that depth to play the effect once.
								gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 2000);
							}
					}else{
						// Leaving the trace plays the effect again at the current transform and
						// rearms the flag.
						if(IsTraceEffectEnable){
							iSC.TraceEffect(gameObject.transform);
							IsTraceEffectEnable = false;
						}
						gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, dump_zpos);
					}
				}
				//-------------------------------------------------------------------------------------------------
				//GameBaseゲームスタート送信用フラグまで満たしたかどうかの判定
				//GameBaseゲームスタート送信用フラグをまだ送信していない場合
				if(!IsBlockMove){
					//ここまで来ると後はGameBaseゲームスタート送信用フラグの値次第で動くかどうかが決まる
					if(GameBase.GetInstance().getIsBlockMove()){
						//GameBaseゲームスタート送信用フラグの値が真だった場合
							if(gameObject.transform.position.z >= 2000 && !IsTraceEffectEnable){
								iSC.TraceEffect(gameObject.transform);
								IsTraceEffectEnable = true;
							}
					}else{
						//GameBaseゲームスタート送信用フラグの値が真ではなかった場合
						//GameBaseゲームスタート送信用フラグの値がクラッシュフラグだった場合
						if(GameBase.GetInstance().getIsBlockClash() && !IsClash && getBlockType() != (int)GameBase.BlockType.OBSTACLE_NOCOLID){
							//ゲーム崩壊攻撃を受けたという事にする
							IsClash = true;
							// IsClash makes this happen once, and OBSTACLE_NOCOLID blocks are
							// exempt.
							ClashBlock();
						}
					}
				}
			}

			yield return new WaitForSeconds (0);
		}
	}

	private void ChangeAction(){
		//最初から待機状態へ
		IsWaitEnd = false;
		MoveActionChange();
		IsBlockMove = false;
	}

	private IEnumerator Move(){
		IsMoveActionChange = true;
		zpos = GameBase.GetInstance().getBlockDefaultPositionZ();
		dump_zpos = zpos;

		BlockInfo iBI = gameObject.GetComponent<BlockInfo>();
		SkillController iSC = SkillController.GetInstance();
		bool IsTraceEffectEnable = false;

		// ChangeAction sets IsBlockMove back to false, so the loop keeps running across legs.
		while(!IsBlockMove){
			if(!GameBase.GetInstance().getIsGamePause()){
				//ブロック大量破壊スキルアイテムチェック用（ブロック持っていると時だけにしたい時）----------
				if( (iBI != null) && !GameBase.GetInstance().getIsBlockClash() && !IsClash){
					if(SkillController.GetInstance().getIsBlockTrace()){
						if(checkIsTraceColor() >= 1){
							zpos = 2000;
						}
					}else{
						zpos = dump_zpos;
						if(IsTraceEffectEnable){
							iSC.TraceEffect(gameObject.transform);
							IsTraceEffectEnable = false;
						}
					}
				}
				//-------------------------------------------------------------------------------------------------

				//まだGameBaseゲームスタート送信用フラグを送っていない場合
				if(!IsBlockMove){
					//GameBaseゲームスタート送信用フラグを送っていない場合にこの判定を行う
					//ゲームスタート送信用フラグが真の場合
					if(GameBase.GetInstance().getIsBlockMove()){

						//待機時間の分だけ常にカウント
						if(wait_val > 0f){
							// wait_val is the wait of the waypoint just left, so with 0 the leg
							// starts at once. IsWaitEnd stays true until the next ChangeAction.
							wait_timer_count += Time.deltaTime;	
						}else{
							//ここでウェイトの終了判定も行う
							IsWaitEnd = true;	
							wait_timer_count = 0f;
						}
						//待機時間の分だけカウントした場合はウェイトを終了させる
						if(wait_timer_count >= wait_val){
							wait_timer_count = 0f;
							IsWaitEnd = true;
						}
						
						//ウェイトが終わったら動かす
						if(IsWaitEnd){
//X軸移動
							//X軸移動完了していない場合
							if(!IsXmoveComplete){
								//移動値が一定以上の値だった場合
								if(mvx > 0){
									//目標移動座標を追い抜いていた場合
									if(vx >= move_points_x[move_state]){
										//目標座標の値で切る
										vx = move_points_x[move_state];
										// The clamp runs before this pass's step, so a step that
										// crosses the target is shown for one pass and snapped
										// back on the next.
										mvx = 0;
										IsXmoveComplete = true;
									}
								}else{
									// A zero speed lands here and completes on the first test,
									// because vx already equals the target.
									if(vx <= move_points_x[move_state]){
										vx = move_points_x[move_state];
										mvx = 0;
										IsXmoveComplete = true;
									}
								}
							}
//Y軸移動
							//Y軸移動完了していない場合
							if(!IsYmoveComplete){
								//移動値が一定以上の値だった場合
								if(mvy > 0){
									//目標移動座標を追い抜いていた場合
									if(vy >= move_points_y[move_state]){
										//目標座標の値で切る
										vy = move_points_y[move_state];
										mvy = 0;
										IsYmoveComplete = true;
									}
								}else{
									if(vy <= move_points_y[move_state]){
										vy = move_points_y[move_state];
										mvy = 0;
										IsYmoveComplete = true;
									}
								}
							}
//移動座標の計算
							float td  = Time.deltaTime;
							// Example: mvx 128 and a 0.016 s frame move vx by about 2.05 units.
							vx += mvx*td;			//ループ用
							vy += mvy*td;			//ループ用
						}

							if(zpos >= 2000 && !IsTraceEffectEnable){
								iSC.TraceEffect(gameObject.transform);
								IsTraceEffectEnable = true;
							}

						// The position is DefaultPos plus the offset, with the trace depth in z.
						// It is written during the wait too.
						gameObject.transform.position = new Vector3(vx+DefaultPos.x, vy+DefaultPos.y, zpos);
						
						//Y軸、X軸両方の移動処理が完了した場合
						if(IsYmoveComplete && IsXmoveComplete){
							//次の状態へ
							ChangeAction();
						}
					}else{
						if(GameBase.GetInstance().getIsBlockClash() && !IsClash && getBlockType() != (int)GameBase.BlockType.OBSTACLE_NOCOLID){
							IsClash = true;
							ClashBlock();
						}
					}
				}
			}

			// The pass interval comes from GameBase's slow wait, while the step size still uses
			// Time.deltaTime.
			yield return new WaitForSeconds (GameBase.GetInstance().getSlowWait());
		}
	}

	private bool IsBlockInfo(){
		if(gameObject.GetComponent<BlockInfo>()){
			return true;
		}else{
			return false;
		}
	}

	public bool getIsWeaponClash(){
		return IsWeaponClash;
	}

	//他のブロックとのフィールド内衝突処理
	public void WeaponClash(){
		// IsWeaponClash is shared with SkillShotClash, so only the first hit from either path
		// starts a BlockInfo animation. Without BlockInfo, only the flag is set.
		if(!IsWeaponClash)
		{
			IsWeaponClash = true;
			
			if(IsBlockInfo()){
				//ここで消去アニメーションを再生させる
				gameObject.GetComponent<BlockInfo>().WeaponClashBlock();

			}
		}
	}

	//他スキルとのフィールド内衝突処理
	public void SkillShotClash(){
		if(!IsWeaponClash)
		{
			IsWeaponClash = true;
			
			if(IsBlockInfo()){
				//ここで消去アニメーションを再生させる
				gameObject.GetComponent<BlockInfo>().SkillEffectClashBlock();

			}
		}
	}

	private void ClashBlock(){
		// Sends the current position, including any trace depth.
		if(IsBlockInfo()){
			//消去判定を受けた後のパーティクル再生座標情報を送る
			gameObject.GetComponent<BlockInfo>().ClashBlock(gameObject.transform.position);
		}
	}
	
	/// <summary>
	/// Sets up the leg from the current waypoint to the next one. The wait is that of the point
	/// being left, and move_state advances and wraps to 0 after MOVE_STATE_LIMIT.
	/// </summary>
	private void MoveActionChange(){
		IsXmoveComplete = false;
		IsYmoveComplete = false;
		float distance = 0f;
		float valX = 0f;

		distance = 0f;
		float valY = 0f;
		float oldX = move_points_x[move_state];
		float oldY = move_points_y[move_state];
		wait_val = wait_times[move_state];
		move_state += 1;

		if(move_state > MOVE_STATE_LIMIT){
			move_state = 0;
		}

		// Every sign branch reduces to target minus old, so the speed is distance*move_speed and
		// each leg takes about 1/move_speed seconds. Example: from 0 to 64 with move_speed 2 gives
		// mvx 128, arriving in 0.5 s, and from 64 to -32 gives a distance of 96 and mvx -192.
		if(oldX < move_points_x[move_state]){
			//正から正へ行く場合
			if(oldX >= 0 && move_points_x[move_state] >= 0){
				distance = move_points_x[move_state] - oldX;
			//負から負へ行く場合
			}else if(oldX < 0 && move_points_x[move_state] < 0){
				distance = -oldX - -move_points_x[move_state];
			//負から正へ行く場合
			}else if(oldX < 0 && move_points_x[move_state] >= 0){
				distance =	(move_points_x[move_state] + -oldX);
			} else {
				distance = 0;
			}
			valX = distance*move_speed;
		}else if(oldX > move_points_x[move_state]){
			//正から正へ行く場合
			if(oldX >= 0 && move_points_x[move_state] >= 0){
				distance = (oldX - move_points_x[move_state]);
			//負から負へ行く場合
			}else if(oldX < 0 && move_points_x[move_state] < 0){
				distance = (-move_points_x[move_state] - -oldX);
			//正から負へ行く場合
			}else if(oldX >= 0 && move_points_x[move_state] < 0){
				distance =	(-move_points_x[move_state] + oldX);
			} else {
				distance = 0;
			}
			valX = -(distance*move_speed);
		}else{

		}

		// Equal points leave valX at 0.
		mvx = valX;

		// Same rule as X, so both axes arrive at about the same time.
		if(oldY < move_points_y[move_state]){
			//正から正へ行く場合
			if(oldY >= 0 && move_points_y[move_state] >= 0){
				distance = move_points_y[move_state] - oldY;
			//負から負へ行く場合
			}else if(oldY < 0 && move_points_y[move_state] < 0){
				distance = -oldY - -move_points_y[move_state];
			//負から正へ行く場合
			}else if(oldY < 0 && move_points_y[move_state] >= 0){
				distance =	(move_points_y[move_state] + -oldY);
			}else{
				distance = 0;
			}
			valY = distance*move_speed;
		}else if(oldY > move_points_y[move_state]){
			//正から正へ行く場合
			if(oldY >= 0 && move_points_y[move_state] >= 0){
				distance = (oldY - move_points_y[move_state]);
			//負から負へ行く場合
			}else if(oldY < 0 && move_points_y[move_state] < 0){
				distance = (-move_points_y[move_state] - -oldY);
			//正から負へ行く場合
			}else if(oldY >= 0 && move_points_y[move_state] < 0){
				distance =	(-move_points_y[move_state] + oldY);
			} else {
				distance = 0;
			}
			valY = -(distance*move_speed);
		}else{

		}

		mvy = valY;
	}
}
