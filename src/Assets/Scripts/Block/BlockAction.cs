/*
 * Moves a block through a list of waypoints offset from its parent object. It can add a circular
 * or swinging offset on top, and it reports collisions to a BlockInfo. Start builds scaled
 * waypoint tables from the parent's BlockParent settings and places the block. Static blocks then
 * get the NoMove coroutine; moving blocks get the Move coroutine once the in-game stop clears.
 * Each arrival calls ChangeAction, which picks the next waypoint and per-axis velocities, and Move
 * integrates them until BasicMove reports both axes done. Both coroutines also push matching
 * colored blocks to z 2000 while a trace skill is active and forward clash events from GameBase.
 */
using UnityEngine;
using System.Collections;

public class BlockAction : MonoBehaviour {

	/// <summary>
	/// Index of the last waypoint; the waypoint tables hold MOVE_STATE_LIMIT + 1 entries, and zero
	/// makes the block static.
	/// </summary>
	public int 		MOVE_STATE_LIMIT;
	/// <summary>
	/// Index of the waypoint being approached; its inspector value is also where Start places the
	/// block.
	/// </summary>
	public int		move_state;
	
	private float[]	wait_times;
	private float[]	move_points_x;
	private float[]	move_points_y;

	/// <summary>
	/// Inspector values copied into the private tables in Start; each may hold at most
	/// MOVE_STATE_LIMIT + 1 entries, and entries not given stay 0.
	/// </summary>
	public float[]	set_wait_time;
	public float[]	set_move_point_x;
	public float[]	set_move_point_y;

	private float	vx;
	private float	vy;
	private float	move_speed;
	
    private exSprite exsp;

	private float	default_angle;
	
	public GameObject BlockParentObj;
	
	private bool	IsBlockMove;
    private SphereCollider  spCol;
    private BoxCollider     boxCol;
	//--StateReturn用
		private bool	IsStateReturnMode;//trur=staten--　false=state++ 
	
	//--multiply用
		private bool	isNotdefaultMultiply;
		/// <summary>
		/// Seconds spent moving, summed across all waypoints; reaching the parent's clash frame
		/// wait triggers WeaponClash.
		/// </summary>
		private float	clash_wait;

	/// <summary>
	/// Set by BasicMove when an axis reaches its target; Move calls ChangeAction once both are set.
	/// </summary>
	private bool		IsYmoveComplete;
	private bool		IsXmoveComplete;
	
	/// <summary>
	/// Per-second velocities set by MoveActionChange and zeroed by BasicMove on arrival.
	/// </summary>
	private float		mvx;
	private float		mvy;
	
	
	private float		wait_val;
	private bool		IsWaitEnd;
	
	private float		wait_timer_count;
	
	/// <summary>
	/// Z used while moving; dump_zpos keeps the default so it can be restored after a trace ends.
	/// </summary>
	private float		zpos;
	private float		dump_zpos;
	
	
    //回転関連
	public bool			IsRoling;
	public float		angle;
	private float		rad;
	/// <summary>
	/// Circular offset added to the waypoint position; it keeps its last value once rolling stops.
	/// </summary>
	private float		xr;
	private float		yr;
	public float		rx_size;
	public float		ry_size;
	public bool			IsRolingLeft = true;
	public float		LimitAngle;
	
	public bool			IsHalfRoling;
	/// <summary>
	/// Which half of a half-swing is running: false sweeps toward the far end, true sweeps back.
	/// </summary>
	private bool		harfstep;
	private bool		IsRolingWait;
	private float		rolingWaitLimit;
	private float		rolingWaitVal;
	
	private bool		IsClash;
	private bool		IsWeaponClash;
	public bool 		IsCycleAction;

    //座標以外に取得する系
    private int getBlockType() { return GetComponent<BlockInfo>().getBlockType(); }
    private float getParentX() { return BlockParentObj.transform.position.x; }
    private float getParentY() { return BlockParentObj.transform.position.y;}
    private float getParentZ() { return BlockParentObj.transform.position.z;}
    private float getParentExtraScaleRadius() { return BlockParentObj.GetComponent<BlockParent>().getExtraScaleRadius(); }
	private float getParentScaleX() { return BlockParentObj.transform.localScale.x; }
    private float getParentScaleY() { return BlockParentObj.transform.localScale.y; }


	void Awake () {
		
		// With no extra radius above 0.1 from the parent, the radius scales by the mean parent
		// scale, e.g. 0.5 with scales 2 and 4 becomes 0.5 * 3 = 1.5.
		if(gameObject.GetComponent<SphereCollider>()){
            spCol = gameObject.GetComponent<SphereCollider>();
            if (getParentExtraScaleRadius() > 0.1f)
            {
                spCol.radius = getParentExtraScaleRadius();
            }
            else
            {
                spCol.radius = spCol.radius * ((getParentScaleX() + getParentScaleY()) * 0.5f);
            }
        }

        // Item types skip both the box depth change here and the waypoint setup in Start.
        if (getBlockType() != (int)GameBase.BlockType.ITEM_WITHTARGET && getBlockType() != (int)GameBase.BlockType.ITEM_NONE && gameObject.GetComponent<BoxCollider>())
        {
            boxCol = gameObject.GetComponent<BoxCollider>();
            Vector3 dumpSize = boxCol.size;
            boxCol.size = new Vector3(dumpSize.x, dumpSize.y, 128);
        }
        
        exsp = gameObject.GetComponent<exSprite>();
        if (exsp)
        {
            // The sprite stays disabled until the end of Start, after the block has been placed.
            exsp.enabled = false;
            exsp.Commit();
        }
	}
	

	// Use this for initialization
	void Start () {
        if (getBlockType() != (int)GameBase.BlockType.ITEM_WITHTARGET && getBlockType() != (int)GameBase.BlockType.ITEM_NONE)
        {
        move_speed = BlockParentObj.GetComponent<BlockParent>().getMoveSpeed();
		float _multiply = BlockParentObj.GetComponent<BlockParent>().getMultiplyValue();
		bool _isNotDefaultMultiply = BlockParentObj.GetComponent<BlockParent>().getIsNotDefaultMultiply();
		
		move_points_x = new float[MOVE_STATE_LIMIT + 1];
		move_points_y = new float[MOVE_STATE_LIMIT + 1];
		wait_times = new float[MOVE_STATE_LIMIT + 1];
		
		if(set_wait_time.Length>0){
			for(int i = 0; i < set_wait_time.Length; i++){
				wait_times[i] = set_wait_time[i];
			}
		}
		if(set_move_point_x.Length>0){
			for(int i = 0; i < set_move_point_x.Length; i++){
				if(_multiply>0){	//マルチプライ有
					// Waypoint 0 skips the multiplier when the parent flags a non-default
					// multiply; e.g. points {1, 2}, multiply 3 and scale x 2 give {2, 12} instead
					// of {6, 12}.
					if(i == 0 && _isNotDefaultMultiply){
						move_points_x[i] = set_move_point_x[i] * getParentScaleX();
					}else{
						move_points_x[i] = set_move_point_x[i] * _multiply * getParentScaleX();
					}
				}else{		//マルチプライ無
					move_points_x[i] = set_move_point_x[i] * getParentScaleX();
				}
				//横反転
				if(BlockParentObj.GetComponent<BlockParent>().getIsCounterX()){
					move_points_x[i]*=-1.0f;
				}
			}
		}
		if(set_move_point_y.Length>0){
			for(int i = 0; i < set_move_point_y.Length; i++){
				if(_multiply>0){	//マルチプライ有
					if(i == 0 && _isNotDefaultMultiply){
						move_points_y[i] = set_move_point_y[i] * getParentScaleY();
					}else{
						move_points_y[i] = set_move_point_y[i] * _multiply * getParentScaleY();
					}
				}else{		//マルチプライ無
					move_points_y[i] = set_move_point_y[i] * getParentScaleY();
                }
				//縦反転
				if(BlockParentObj.GetComponent<BlockParent>().getIsCounterY()){
					move_points_y[i]*=-1.0f;
				}
			}
		}
		
		// Kept as the reference point for LimitAngle.
		default_angle = angle;

		
		vx = move_points_x[move_state];
		vy = move_points_y[move_state];
		// Setting IsBlockMove true before ChangeAction keeps MoveActionChange from taking its
		// cycle-reset branch on the first step.
		if(MOVE_STATE_LIMIT==0){
			NoMoveAction();
		}else{
			IsBlockMove = true;
			ChangeAction();
			// Computes the initial roll offset so the placement below already includes it.
			RolingMove();
			StopCoroutine("MoveWaiting");
			StartCoroutine("MoveWaiting");
		}
		
		transform.position = new Vector3(vx+getParentX()+xr,vy+getParentY()+yr,GameBase.GetInstance().getBlockDefaultPositionZ());
        }
        if (exsp)
        {
            exsp.enabled = true;
            exsp.Commit();
        }
		
	}
	
	/// <summary>
	/// Snaps the block to the current waypoint, discarding any partial travel.
	/// </summary>
	void StartInit(){
		vx = move_points_x[move_state];
		vy = move_points_y[move_state];
		transform.position = new Vector3(vx+getParentX()+xr,vy+getParentY()+yr,GameBase.GetInstance().getBlockDefaultPositionZ());
	}
	
	/// <summary>
	/// Holds off Move until GameBase leaves its in-game stop, checking again on each resume.
	/// </summary>
	IEnumerator MoveWaiting(){
		while(GameBase.GetInstance().getIsInGameStop()){
			yield return new WaitForSeconds(0.0f);
		}
		GoMove();
	}
	
	/// <summary>
	/// Stopping before starting keeps a single Move coroutine running.
	/// </summary>
	void GoMove(){
		StopCoroutine("MoveWaiting");
		StopCoroutine("Move");
		StartCoroutine("Move");
	}
	
	void NoMoveAction(){
		IsBlockMove = false;
		StopCoroutine("NoMove");
		StartCoroutine("NoMove");
	}
	
	/// <summary>
	/// Clearing IsBlockMove last is what lets the Move loop keep running after Start set it true.
	/// </summary>
	void ChangeAction(){
		IsWaitEnd = false;
		MoveActionChange();
		IsBlockMove = false;
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	
	/// <summary>
	/// Runs while IsBlockMove stays false. While GameBase allows block movement, it waits wait_val
	/// seconds at the reached waypoint, then travels toward the next one; otherwise it reports a
	/// clash once.
	/// </summary>
	IEnumerator Move(){
		zpos = GameBase.GetInstance().getBlockDefaultPositionZ();
		dump_zpos = zpos;
        BlockInfo iBI = gameObject.GetComponent<BlockInfo>();
        SkillController iSC = SkillController.GetInstance();
        bool IsTraceEffectEnable = false;
		while(!IsBlockMove){
			if(!GameBase.GetInstance().getIsGamePause()){	
                // A block whose color matches an active breaker goes to z 2000. When the trace
                // skill ends, the default z returns and TraceEffect is called again if it had
                // fired.
                if(iBI && !GameBase.GetInstance().getIsBlockClash() && !IsClash){
					if(iSC.getIsBlockTrace()){
						if(checkIsTraceColor()>=1){
							zpos = 2000;
						}
					}else{
						zpos = dump_zpos;
                        if (IsTraceEffectEnable)
                        {
                            iSC.TraceEffect(transform);
                            IsTraceEffectEnable = false;
                        }
					}
                }
            
			if(GameBase.GetInstance().getIsBlockMove()){
				// A zero wait ends at once; otherwise e.g. wait_val 1.5 needs 1.5 s of summed
				// delta time. IsWaitEnd stays true until ChangeAction clears it.
				if(wait_val > 0 ){
					wait_timer_count += Time.deltaTime;
				}else{
					IsWaitEnd = true;
					wait_timer_count = 0;
				}
				
				if(wait_timer_count>= wait_val){
					wait_timer_count = 0;
					IsWaitEnd = true;
				}
				
				if(IsWaitEnd){
					// WeaponClash guards itself, so this reaches BlockInfo only the first time the
					// sum passes the limit.
					if(BlockParentObj.GetComponent<BlockParent>().getClashFrameWait() > 0){
						clash_wait+=Time.deltaTime;
						if(clash_wait >= BlockParentObj.GetComponent<BlockParent>().getClashFrameWait()){
							WeaponClash();
						}
					}
					
					float td =Time.deltaTime;
					// BasicMove checks the position from the previous step before this step's
					// velocity is added, so arrival is detected and snapped on the frame after the
					// target is crossed.
					BasicMove();
					RolingMove();
					vx+= mvx*td;
					vy+= mvy*td;
				}
				if(zpos >= 2000 && !IsTraceEffectEnable)
				{
                    iSC.TraceEffect(transform);
                    IsTraceEffectEnable = true;
                }
                transform.position = new Vector3(vx+getParentX()+xr,vy+getParentY()+yr,zpos);
				if(IsYmoveComplete && IsXmoveComplete){
					ChangeAction();
				}
			}else{
				// IsClash limits the clash report to once; OBSTACLE_NOCOLID blocks never report
				// from here.
				if(GameBase.GetInstance().getIsBlockClash() && !IsClash && getBlockType() != (int)GameBase.BlockType.OBSTACLE_NOCOLID){
					IsClash = true;
					ClashBlock();
				}
			}
			}
			// Pacing comes from GameBase's slow wait, while distance per step still uses
			// Time.deltaTime.
			yield return new WaitForSeconds(GameBase.GetInstance().getSlowWait());
		}
	}
	/// <summary>
	/// Counts the active breaker colors matching this block's type; a block has one type, so the
	/// result is 0 or 1.
	/// </summary>
	int checkIsTraceColor(){
		int rtn = 0;
		if(SkillController.GetInstance().getIsBlockBreakerParam()[(int)SkillController.BreakerParam.BREAKER_YELLOW] && gameObject.GetComponent<BlockInfo>().getBlockType()==(int)GameBase.BlockType.NORMAL_TARGET_YELLOW){
			rtn+=1;
		}
		if(SkillController.GetInstance().getIsBlockBreakerParam()[(int)SkillController.BreakerParam.BREAKER_RED] && gameObject.GetComponent<BlockInfo>().getBlockType()==(int)GameBase.BlockType.NORMAL_TARGET_RED){
			rtn+=1;
		}
		if(SkillController.GetInstance().getIsBlockBreakerParam()[(int)SkillController.BreakerParam.BREAKER_GREEN] && gameObject.GetComponent<BlockInfo>().getBlockType()==(int)GameBase.BlockType.NORMAL_TARGET_GREEN){
			rtn+=1;
		}
		if(SkillController.GetInstance().getIsBlockBreakerParam()[(int)SkillController.BreakerParam.BREAKER_BLUE] && gameObject.GetComponent<BlockInfo>().getBlockType()==(int)GameBase.BlockType.NORMAL_TARGET_BLUE){
			rtn+=1;
		}
		return rtn;
	}
	
	/// <summary>
	/// Static counterpart of Move: it changes only z for the trace and reports a clash once, and
	/// unlike Move it does not exclude OBSTACLE_NOCOLID.
	/// </summary>
	IEnumerator NoMove(){
		// A local that hides the zpos field; only dump_zpos is shared with Move.
		float zpos =GameBase.GetInstance().getBlockDefaultPositionZ();
		dump_zpos = zpos;
        BlockInfo iBI = gameObject.GetComponent<BlockInfo>();
        SkillController iSC = SkillController.GetInstance();
        bool IsTraceEffectEnable = false;
		while(!IsBlockMove){
			if(!GameBase.GetInstance().getIsGamePause()){	
                if (iBI && !GameBase.GetInstance().getIsBlockClash() && !IsClash)
                {
					if(iSC.getIsBlockTrace()){
						if(checkIsTraceColor()>=1){
							transform.position = new Vector3(transform.position.x,transform.position.y,2000);
						}
					}else{
                        if (IsTraceEffectEnable)
                        {
                            iSC.TraceEffect(transform);
                            IsTraceEffectEnable = false;
                        }
						transform.position = new Vector3(transform.position.x,transform.position.y,dump_zpos);
					}
							
					
				}
				if(GameBase.GetInstance().getIsBlockMove()){
					if(transform.position.z >= 2000 && !IsTraceEffectEnable)
					{
                        iSC.TraceEffect(transform);
                        IsTraceEffectEnable = true;
                    }
				}else{
					if(GameBase.GetInstance().getIsBlockClash() && !IsClash){
						IsClash = true;
						ClashBlock();
					}
				}
			}
			yield return new WaitForSeconds(0.0f);
		}
	}
		/// <summary>
		/// Direction comes from the sign of the velocity; a zero velocity takes the &lt;= branch,
		/// so an axis with no travel completes on its first check.
		/// </summary>
		private void BasicMove(){
			if(!IsXmoveComplete){
				if(mvx > 0){
					if(vx >= move_points_x[move_state]){
						vx = move_points_x[move_state];
						mvx = 0;
						IsXmoveComplete = true;
					}
				}else{
					if(vx <= move_points_x[move_state]){
						vx = move_points_x[move_state];
						mvx = 0;
						IsXmoveComplete = true;
					}
				}
			}
			
			if(!IsYmoveComplete){
				if(mvy > 0){
					if(vy >= move_points_y[move_state]){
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
		}
		
		
	//回転系
	
		private void RolingMove(){
			// The offset uses the angle before this step's change. Angle moves 180 * move_speed
			// degrees per second, e.g. move_speed 0.5 gives 90 degrees per second and a full turn
			// in 4 s.
			if(IsRoling && !IsRolingWait){
				rad = Mathf.Deg2Rad * angle;
				xr = rx_size*getParentScaleX()* Mathf.Cos(rad);
				yr = ry_size*getParentScaleY()* Mathf.Sin(rad);
				if(IsRolingLeft){
					if(IsHalfRoling){
						HalfRoling();
					}else{
						angle +=180*move_speed * Time.deltaTime;
						// A positive LimitAngle stops rolling after sweeping that many degrees
						// from default_angle; otherwise angle wraps into 0 to 360.
						if(LimitAngle>0){
							if(angle>=(default_angle+LimitAngle)){
								IsRoling = false;
							}
						}else{
							if(angle >= 360){
								angle = angle-360;
							}
						}
					}
				}else{
					if(IsHalfRoling){
						HalfRoling2();
					}else{
						angle -=180*move_speed * Time.deltaTime;
						if(LimitAngle>0){
							if(angle<=(default_angle-LimitAngle)){
								IsRoling = false;
							}
						}else{
							if(angle <= 0){
								angle = angle+360;
							}
						}
					}
				}
			}
		}
		
		
		
		/// <summary>
		/// Swings angle between 180 and 360 degrees, clamping to 180.1 and 359.9 at the turns, and
		/// pauses there through RolingWait when rolingWaitLimit is positive.
		/// </summary>
		private void HalfRoling2(){
			if(!harfstep){
				if(angle <= 0){
					angle =359.9f;
				}
				angle -=180*move_speed * Time.deltaTime;
				if(angle <= 180){
					angle = 180.1f;
					harfstep = true;
					if(rolingWaitLimit>0){
						IsRolingWait = true;
						StopCoroutine("RolingWait");
						StartCoroutine("RolingWait");
					}
				}
			}else{
				angle +=180*move_speed * Time.deltaTime;
				if(angle >=360){
					angle = 359.9f;
					harfstep = false;
					if(rolingWaitLimit>0){
						IsRolingWait = true;
						StopCoroutine("RolingWait");
						StartCoroutine("RolingWait");
					}
				}
			}			
		}
		
	
		/// <summary>
		/// Same swing on the 0 to 180 side, turning at 179.9 and 0.1.
		/// </summary>
		private void HalfRoling(){
			if(!harfstep){
				angle +=180*move_speed * Time.deltaTime;
				if(angle >= 180){
					angle = 179.9f;
					harfstep = true;
					if(rolingWaitLimit>0){
						IsRolingWait = true;
						StopCoroutine("RolingWait");
						StartCoroutine("RolingWait");
					}
				}
			}else{
				angle -=180*move_speed * Time.deltaTime;
				if(angle <= 0){
					angle= 0.1f;
					harfstep = false;
					if(rolingWaitLimit>0){
						IsRolingWait = true;
						StopCoroutine("RolingWait");
						StartCoroutine("RolingWait");
					}
				}
			}			
	}
	
	
		/// <summary>
		/// Counts pause time only while the game is unpaused and blocks may move. It then clears
		/// IsRolingWait so RolingMove resumes, and resets rolingWaitVal for the next pause.
		/// </summary>
		IEnumerator RolingWait(){
			bool RolingWaitStart = true;
			while(RolingWaitStart){
				if(!GameBase.GetInstance().getIsGamePause()){
					if(GameBase.GetInstance().getIsBlockMove()){
						if(rolingWaitLimit>0){
							rolingWaitVal+= Time.deltaTime;
							if(rolingWaitVal >= rolingWaitLimit){
								rolingWaitVal = 0;
								RolingWaitStart = false;
								IsRolingWait = false;
							}
						}
					}
				}
				yield return new WaitForSeconds(0.0f);
			}
		}
		
		public bool getIsWeaponClash(){
			return IsWeaponClash;
		}
		
		
		/// <summary>
		/// Weapon and skill hits share IsWeaponClash, so only the first of either reaches
		/// BlockInfo; the parent's BlockInfo is preferred over this object's.
		/// </summary>
		public void WeaponClash(){
			if(!IsWeaponClash){
				IsWeaponClash = true;
				if(BlockParentObj.GetComponent<BlockInfo>()){
					BlockParentObj.GetComponent<BlockInfo>().WeaponClashBlock();				
				}else if(GetComponent<BlockInfo>())
				{
					GetComponent<BlockInfo>().WeaponClashBlock();				
				}
			}
		}
		//**CheckSkillBlock**--
		public void SkillShotClash(){
			if(!IsWeaponClash){
				IsWeaponClash = true;
				if(BlockParentObj.GetComponent<BlockInfo>()){
					BlockParentObj.GetComponent<BlockInfo>().SkillEffectClashBlock();				
				}else if(GetComponent<BlockInfo>())
				{
					GetComponent<BlockInfo>().SkillEffectClashBlock();				
				}
			}
		}
		/// <summary>
		/// Has no guard of its own; the callers check IsClash first.
		/// </summary>
		private void ClashBlock(){
			if(BlockParentObj.GetComponent<BlockInfo>()){
				BlockParentObj.GetComponent<BlockInfo>().ClashBlock(gameObject.transform.position);				
			}else if(GetComponent<BlockInfo>())
			{
				GetComponent<BlockInfo>().ClashBlock(gameObject.transform.position);				
			}
		}
	
	/// <summary>
	/// Called on arrival with move_state still at the reached waypoint. It reads that point's
	/// position and wait, steps move_state, and sets velocities so each axis covers its distance in
	/// 1 / move_speed seconds. E.g. x from -2 to 3 with move_speed 0.5 gives mvx = 2.5 and 2 s of
	/// travel.
	/// </summary>
	private void MoveActionChange(){
		IsXmoveComplete = false;
		IsYmoveComplete = false;
		float	movelength = 0;
		float	_x = move_points_x[move_state];
		
		float	_mx = 0;
		
		float	movelengthY = 0;
		float	_y = move_points_y[move_state];
		float	_my = 0;
		
		// The parent's start wait is added whenever waypoint 0 is the one just reached, including
		// the first call from Start.
		wait_val = wait_times[move_state];
		if(move_state== 0){
			wait_val += BlockParentObj.GetComponent<BlockParent>().getStartFrameWait();
		}
		
		
		// With the parent's state return on, the order ping-pongs and each end waypoint is
		// targeted twice in a row: with MOVE_STATE_LIMIT 2 the targets go 1, 2, 2, 1, 0, 0, 1.
		// Without it, the index wraps from MOVE_STATE_LIMIT to 0.
		if(IsStateReturnMode){
			move_state--;
			if(move_state < 0){
				if(BlockParentObj.GetComponent<BlockParent>().getIsStateReturn()){
					move_state++;
					IsStateReturnMode = false;
				}else{
					move_state = MOVE_STATE_LIMIT;
					IsStateReturnMode = true;
				}
			}
		}else{
			move_state++;
			if(move_state > MOVE_STATE_LIMIT){
				if(BlockParentObj.GetComponent<BlockParent>().getIsStateReturn()){
					move_state--;
					IsStateReturnMode = true;	//変なことするかもしれん
				}else{
					move_state=0;	
					IsStateReturnMode = false;	//変なことするかもしれん

				}
			}
		}
		
		// When cycling back to 0 during play, the block jumps to waypoint 0 instead of travelling;
		// both velocities are already 0, so the next BasicMove completes both axes.
		if(!IsBlockMove && !GameBase.GetInstance().getIsGamePause() && GameBase.GetInstance().getIsBlockMove() && IsCycleAction){
			if(move_state == 0){
				StartInit();//移動してない時に呼び出されるとバグるかもしれんスルー
				return;
			}
		}
		
		
		// Each sign case works out to the absolute distance between _x and the target.
		if(_x < move_points_x[move_state]){
			if(_x >= 0  && move_points_x[move_state] >= 0 ){
				movelength = move_points_x[move_state] - _x;
				}else if( _x < 0  && move_points_x[move_state] < 0 ){
				movelength = -_x - -move_points_x[move_state]; 
				}else if( _x < 0 && move_points_x[move_state] >= 0  ){
				movelength = move_points_x[move_state] + -_x; 
				}else{
				movelength = 0;
				}
			_mx = movelength * move_speed;
		}else if(_x > move_points_x[move_state]){
			if(_x >= 0  && move_points_x[move_state] >= 0 ){
				movelength = _x - move_points_x[move_state];
				}else if( _x < 0  && move_points_x[move_state] < 0 ){
				movelength = -move_points_x[move_state] - -_x;
				}else if( _x >= 0 && move_points_x[move_state] < 0 ){
				movelength = -move_points_x[move_state] + _x; 
				}else{
				movelength = 0;
				}
			_mx = -(movelength * move_speed);
		}
		mvx = _mx;
		
		
		if(_y < move_points_y[move_state]){
			if(_y >= 0  && move_points_y[move_state] >= 0 ){
				movelengthY = move_points_y[move_state] - _y;
				}else if( _y < 0  && move_points_y[move_state] < 0 ){
				movelengthY = -_y - -move_points_y[move_state]; 
				}else if( _y < 0 && move_points_y[move_state] >= 0  ){
				movelengthY = move_points_y[move_state] + -_y; 
				}else{
				movelengthY = 0;
				}
			_my = movelengthY * move_speed;
		}else if(_y > move_points_y[move_state]){
			if(_y >= 0  && move_points_y[move_state] >= 0 ){
				movelengthY = _y - move_points_y[move_state];
				}else if( _y < 0  && move_points_y[move_state] < 0 ){
				movelengthY = -move_points_y[move_state] - -_y;
				}else if( _y >= 0 && move_points_y[move_state] < 0 ){
				movelengthY = -move_points_y[move_state] + _y; 
				}else{
				movelengthY = 0;
				}
			_my = -(movelengthY * move_speed);
		}
		mvy = _my;
	}
	

}
