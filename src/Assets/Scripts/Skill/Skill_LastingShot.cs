/*
 * Keeps a guide laser drawn while the character waits. HintLaserCheck polls every LaserWait
 * seconds and, when the room is not clear, the character is idle and blocks may move, traces a
 * path with Physics.Raycast from the character's shot point. LaserShotRayCast follows the path
 * segment by segment, bending at cross blocks and passing item blocks when the matching item slot
 * is set, and records visible segments through LaserViewAdd. LaserShotView then draws the segments
 * and hit effects, and clears the room once when a segment ends on block type 99. The per-trace
 * arrays are replaced with new 32-slot arrays at the start of every trace.
 */
using UnityEngine;
using System.Collections;

public class Skill_LastingShot : MonoBehaviour {

	private GameObject Human;
	private GameObject[] LaserShotObj;
	private GameObject HitEffectObj;
	private GameObject FirstShotStartPosObj;

	/// <summary>
	/// Per-raycast data, indexed by shot_counter. The counter starts at 1 in each trace, so index 0
	/// stays unused.
	/// </summary>
	private float[] hit_x;
	private float[] hit_y;
	private float[] shot_x;
	private float[] shot_y;
	private float[] shot_rad_x;
	private float[] shot_rad_y;
	private float[] shot_distance;
	/// <summary>
	/// Depth used for rays and laser segments; hit and shot effects use effect_position_Z instead.
	/// </summary>
	private float position_Z = -200;
	private float effect_position_Z = -400;

	/// <summary>
	/// Seconds between traces in HintLaserCheck.
	/// </summary>
	float LaserWait = 0.05f;
	
	private bool[] IsWeaponClash;
	private bool[] IsRefrection;
	private string[] hitObjName;
	private int[] hit_block_type;
	private GameObject[] HitObj;

	/// <summary>
	/// Counts raycasts in the current trace; RefrectionCount counts cross-block bends and is capped
	/// at 9.
	/// </summary>
	int shot_counter = 0;
	private bool IsWeaponBlockClash = false;

	private int RefrectionCount = 0;

	private bool getIsRoomClear(){
		return Singleton<CharacterAction>.GetInstance ().getIsRoomClear ();
	}

	private void setIsRoomClear(bool _isRoomClear){
		Singleton<CharacterAction>.GetInstance ().setIsRoomClear (_isRoomClear);
	}

	private GameObject ShotPointEffectObj;
	public void EnableShotPointEffect(bool _enable){
		// Does nothing when no object is set.
		if(ShotPointEffectObj) ShotPointEffectObj.SetActive (_enable);
	}

	void Update(){
	}

	// Use this for initialization
	void Start () {
	}

	bool HintLaserStart = false;

	/// <summary>
	/// Visible segments are indexed from 0 by LaserViewCount. Each segment starts at the previous
	/// segment's hit point, and LaserViewHitShotCount maps it back to its raycast index.
	/// </summary>
	private int LaserViewCount = 0;
	private float[] LaserViewHit_x;
	private float[] LaserViewHit_y;
	private float[] LaserViewShot_x;
	private float[] LaserViewShot_y;
	private float[] LaserViewRad_x;
	private float[] LaserViewRad_y;
	private bool[] LaserViewIsRefrection;
	private int[] LaserViewHitShotCount;

	public void LastingShot(){
		Singleton<CharacterAction>.GetInstance().Play_Idle();
		Singleton<gameSoundBase>.GetInstance().PlaySE(gameSoundBase.seID.BULLETWARP , 9999, false);
		// Stopping and then starting keeps only one polling loop running.
		StopCoroutine ("HintLaserCheck");
		StartCoroutine ("HintLaserCheck");
	}

	IEnumerator HintLaserCheck(){
		HintLaserStart = true;
		while(HintLaserStart){
			// The wait comes before the check, so the first trace appears LaserWait seconds after
			// the call.
			yield return new WaitForSeconds(LaserWait);
			if(!getIsRoomClear() && Singleton<CharacterAction>.GetInstance ().getIsIdle () && Singleton<GameBase>.GetInstance().getIsBlockMove()){
				shot_counter = 0;
				RefrectionCount = 0;
				LaserViewCount = 0;
				IsWeaponBlockClash = false;
				LaserShot();
			}
		}
	}

	public void LastingShotStop(){
		Debug.Log ("XXXXx LastingShotStop xXXXX");
		// Clearing the flag also makes LaserShot, LaserShotRayCast, LaserViewAdd and LaserShotView
		// return at once.
		HintLaserStart = false;
		StopCoroutine ("HintLaserCheck");
	}





	void LaserShot(){
		if(!HintLaserStart)return;
		// The human and its shot point are looked up on the first trace and kept for later ones.
		if(!Human){
			Human = Singleton<CharacterAction>.GetInstance ().getHumanObj ();
		}
		if(!FirstShotStartPosObj){
			FirstShotStartPosObj = Human.GetComponent<CharacterAnimationBase>().getShotPoint();
		}

		if(Singleton<GameBase>.GetInstance().getIsGamePause())return;
		RefrectionCount = 0;

		shot_counter = 0;
		LaserViewCount = 0;

		LaserShotRayCast();



	}
	/// <summary>
	/// Casts one segment, then either calls itself for the next segment or draws the path collected
	/// so far.
	/// </summary>
	public void LaserShotRayCast(){
		if(!HintLaserStart)return;
		RaycastHit hit;
		bool IsRecast = false;
		shot_counter ++;
		IsRecast = false;
		// The first call of a trace makes new arrays and starts at the shot point, heading along
		// +x with direction (1,0).
		if(shot_counter == 1){
			hit_x 							= new float[32];
			hit_y 							= new float[32];
			shot_x 							= new float[32];
			shot_y 							= new float[32];
			shot_distance 					= new float[32];
			shot_rad_x 						= new float[32];
			shot_rad_y 						= new float[32];
			HitObj 							= new GameObject[32];
			hitObjName						= new string[32];
			hit_block_type					= new int[32];
			IsWeaponClash					= new bool[32];
			IsRefrection					= new bool[32];
			LaserViewShot_x 				= new float[32];
			LaserViewShot_y 				= new float[32];
			LaserViewHit_x 					= new float[32];
			LaserViewHit_y 					= new float[32];
			LaserViewRad_x 					= new float[32];
			LaserViewRad_y 					= new float[32];
			LaserViewHitShotCount 			= new int[32];
			LaserViewIsRefrection 			= new bool[32];
			shot_x[shot_counter] 			= FirstShotStartPosObj.transform.position.x;
			shot_y[shot_counter] 			= FirstShotStartPosObj.transform.position.y;
			hit_x[shot_counter] 			= 0;
			hit_y[shot_counter] 			= 0;
			shot_rad_x[shot_counter] 		= 1;
			shot_rad_y[shot_counter] 		= 0;
			LaserViewShot_x[LaserViewCount] = shot_x[shot_counter];
			LaserViewShot_y[LaserViewCount] = shot_y[shot_counter];
			LaserViewHit_x[LaserViewCount]  = hit_x[shot_counter];
			LaserViewHit_y[LaserViewCount]  = hit_y[shot_counter];
			LaserViewRad_x[LaserViewCount]  = shot_rad_x[shot_counter];
			LaserViewRad_y[LaserViewCount]  = shot_rad_y[shot_counter];
			LaserViewHitShotCount[LaserViewCount] = 0;
			LaserViewIsRefrection[LaserViewCount] = false;
			
		}else{
			// After a cross-block hit, the next ray starts at that block's centre with the
			// direction set by its type. Otherwise it reuses the previous origin and direction.
			if(IsRefrection[shot_counter - 1]){
				setRefrectionRad(hit_block_type[shot_counter - 1] , shot_counter);
				shot_x[shot_counter] 	= HitObj[shot_counter - 1].transform.position.x;
				shot_y[shot_counter] 	= HitObj[shot_counter - 1].transform.position.y;
			}else{
				shot_x[shot_counter]    = shot_x[shot_counter - 1];
				shot_y[shot_counter]    = shot_y[shot_counter - 1];
				shot_rad_x[shot_counter]   = shot_rad_x[shot_counter - 1];
				shot_rad_y[shot_counter]   = shot_rad_y[shot_counter - 1];
			}

		}
		Vector3 tempPos = new Vector3(shot_x[shot_counter] , shot_y[shot_counter] , position_Z);
		Vector3 tempRad = new Vector3(shot_rad_x[shot_counter] , shot_rad_y[shot_counter] , 0);
		// Rays reach up to 2000 units. A miss records nothing and ends the trace by drawing what
		// was collected.
		if (Physics.Raycast (tempPos, tempRad, out hit ,2000)) {
			HitObj[shot_counter] = hit.transform.gameObject;
			// Every object the ray hits must carry a BlockInfo to supply its block type.
			hit_block_type[shot_counter] = hit.transform.gameObject.GetComponent<BlockInfo >().getBlockType();
			hitObjName[shot_counter] = hit.transform.gameObject.name;
			hit_x[shot_counter] = hit.point.x;
			hit_y[shot_counter] = hit.point.y;
			IsWeaponClash[shot_counter] = false;
			

			// Types 0, 99, 9998 and 9999 record the segment and end the trace. LaserShotView
			// treats 99 as the clearing block.
			if(hit_block_type[shot_counter] == 0 || hit_block_type[shot_counter] == 99){	// 0 空白ブロック
				LaserViewAdd();

			}else if(hit_block_type[shot_counter] == 1){	// 1 シールドブロック
				// Types 1, 2 and 3 are checked against item slots 3, 4 and 5 in ItemBlockBreak.
				IsRecast = ItemBlockBreak(3);

			}else if(hit_block_type[shot_counter] == 2){	// 2 ファイヤーブロック
				IsRecast = ItemBlockBreak(4);
				
				
			}else if(hit_block_type[shot_counter] == 3){	// 3 ハンマーブロック
				IsRecast = ItemBlockBreak(5);
				
			}else if(hit_block_type[shot_counter] == 9998){	//9998 ゴールブロック
				LaserViewAdd();
			}else if(hit_block_type[shot_counter] == 9999){	//9999 ヒントブロック
				LaserViewAdd();
				
			}else if(hit_block_type[shot_counter] == 10000){	//10000 魔法陣ブロック
				
			}else if(hit_block_type[shot_counter] > 1000 && hit_block_type[shot_counter] < 1009){//クロスブロック 右クリックから時計回りに1001 ~ 1008
				// Types 1001–1008 bend the ray. Once 9 bends are used, a further cross block
				// records no segment and the trace ends.
				if(RefrectionCount < 9){
					IsRecast = true;
					RefrectionCount ++;
					IsRefrection[shot_counter] = true;
					// The flag is set before LaserViewAdd advances the count, so it marks the
					// segment that ends at this block.
					LaserViewIsRefrection[LaserViewCount] = true;
					LaserViewAdd();

				}

				
			}else{
				
			}
		}
		if(IsRecast){
			LaserShotRayCast();
		}else{
			LaserShotView();
		}
	}
	
	/// <summary>
	/// Closes the current segment at this raycast's hit point by storing its direction, hit point
	/// and length and linking it to the raycast index. The next segment then starts at that hit
	/// point. A start of (0,0) and hit of (30,40) gives length 50.
	/// </summary>
	private void LaserViewAdd(){
		if(!HintLaserStart)return;
		LaserViewRad_x[LaserViewCount] = shot_rad_x[shot_counter];
		LaserViewRad_y[LaserViewCount] = shot_rad_y[shot_counter];
		LaserViewHit_x[LaserViewCount] = hit_x[shot_counter];
		LaserViewHit_y[LaserViewCount] = hit_y[shot_counter];
		Vector3 LaserViewShot_transform = new Vector3 (LaserViewShot_x[LaserViewCount] ,LaserViewShot_y[LaserViewCount] ,position_Z);
		Vector3 LaserViewHit_transform = new Vector3 (LaserViewHit_x[LaserViewCount] ,LaserViewHit_y[LaserViewCount] ,position_Z);
		shot_distance[LaserViewCount] = Vector3.Distance(LaserViewHit_transform , LaserViewShot_transform);
		LaserViewHitShotCount[LaserViewCount] = shot_counter;
		LaserViewCount ++;
		LaserViewShot_x[LaserViewCount] = hit_x[shot_counter];
		LaserViewShot_y[LaserViewCount] = hit_y[shot_counter];
	}
	
	private void LaserShotInstantiate(int _viewId){
		// The segment is placed at its hit point, with its length passed where other calls pass 1.
		// Its fade-in is delayed by 0.013 seconds per index, so segments appear in path order.
		LaserShotObj[_viewId] 		= Singleton<GameBase>.GetInstance().GameBase_Instantiate ("Prefabs/Game/Human/LaserObject_SkillLateLaser" , Human.transform ,LaserViewHit_x[_viewId]  ,LaserViewHit_y[_viewId],  position_Z + 1 ,shot_distance[_viewId] ,1 ,1, "LaserObject");
		LaserShotObj [_viewId].GetComponent<ShotEffect> ().ShotEffectIn (0.013f * _viewId);
		// The negated direction parts go through getRadState and then getLazerRad on
		// CharacterAction to get the z rotation.
		LaserShotObj[_viewId].transform.Rotate (0, 0, getLazerRad (getRadState (-LaserViewRad_x [_viewId] ), getRadState (-LaserViewRad_y [_viewId] )));
		LaserShotObj[_viewId].GetComponent<ShotEffect>().ShotEffectOut(0.05f);

	}
	private void ShotEffectInstantiate(int _viewId){
		Singleton<GameBase> .GetInstance ().GameBase_HitEffect("Prefabs/Game/Human/EffectShot_RefrectHit", Human.transform ,LaserViewShot_x[_viewId] , LaserViewShot_y[_viewId] ,effect_position_Z , 1 ,1 ,1, "EffectShot_GunFire");
	}
	
	private void HitEffectInstantiate_2(int _viewId){
		Singleton<GameBase> .GetInstance ().GameBase_HitEffect("Prefabs/Game/Human/EffectShot_RefrectHit", HitObj[LaserViewHitShotCount[_viewId]].transform ,LaserViewHit_x[_viewId] , LaserViewHit_y[_viewId] ,effect_position_Z , 1 ,1 ,1, "EffectShot_Hit_02");
	}
	
	private void HitEffectInstantiate_HintHit(int _viewId){
		Singleton<GameBase> .GetInstance ().GameBase_HitEffect("Prefabs/Game/Human/EffectShot_RefrectHit",Human.transform ,LaserViewHit_x[_viewId] , LaserViewHit_y[_viewId] ,effect_position_Z , 1 ,1 ,1, "EffectShot_HintHit");
	}
	
	private void RefrectEffectInstantiate(int _viewId){
		Singleton<GameBase> .GetInstance ().GameBase_HitEffect("Prefabs/Game/Human/EffectShot_RefrectHit", Human.transform ,HitObj[LaserViewHitShotCount[_viewId]].transform.position.x , HitObj[LaserViewHitShotCount[_viewId]].transform.position.y ,effect_position_Z , 1 ,1 ,1, "EffectShot_RefrectHit");
	}
	
	/// <summary>
	/// Draws each recorded segment, and the first also gets a shot effect at its start. Each
	/// segment end gets a reflect effect at the block centre for cross blocks, or a hit effect at
	/// the hit point otherwise.
	/// </summary>
	private void LaserShotView(){
		if(!HintLaserStart)return;
		LaserShotObj = new GameObject[LaserViewCount + 1];

		
		//エフェクト生成
		for(int i = 0 ; i < LaserViewCount ; i++){
			LaserShotInstantiate(i);
			if(i > 0){
				if(LaserViewIsRefrection[i]){
					RefrectEffectInstantiate(i);
				}else{
					HitEffectInstantiate_2(i);
				}
				
			}else{
				ShotEffectInstantiate(i);
				if(LaserViewIsRefrection[i]){
					RefrectEffectInstantiate(i);
				}else{
					HitEffectInstantiate_2(i);
				}
			}




			// Only a segment ending on type 99 triggers the clear. The method returns at the first
			// such segment, so any later segments are not drawn.
			if(hit_block_type[LaserViewHitShotCount[i]] != 9999 && hit_block_type[LaserViewHitShotCount[i]] != 9998){	// ヒントブロックかゴールの接触判定をとる
				if(hit_block_type[LaserViewHitShotCount[i]] == 99){


					// The destruction sound only plays if an item block was broken earlier in this
					// trace.
					if(IsWeaponBlockClash) Singleton<gameSoundBase>.GetInstance().PlaySE(gameSoundBase.seID.BLOCKDESTRUCTION , 9999, false);
					Singleton<gameSoundBase>.GetInstance().PlaySE(gameSoundBase.seID.LASERGUN , 9999, false);
					
					if(!getIsRoomClear()){//２回以上の接触を防ぐ
						
						// The clear flag is set before blocks stop and the target breaks, so both
						// this check and HintLaserCheck block a second clear.
						setIsRoomClear(true);

						
						Singleton<GameBase>.GetInstance().BlockMoveStop();
						Singleton<GameBase>.GetInstance().setIsBlockClash (true);

						//最後の壊すブロック
						if(HitObj [LaserViewHitShotCount [i]].GetComponent<BlockInfo> ()){
							Singleton<GameBase>.GetInstance().BlockBreakerStart(0.05f);
							HitObj [LaserViewHitShotCount [i]].GetComponent<BlockInfo> ().WeaponClashBlock ();
						}
						// The hit object is hidden whether or not it has a BlockInfo.
						HitObj[LaserViewHitShotCount[i]].SetActive(false);
						RoomClear();
					}
					return;
				}
				

			}
		}
	}
	private int getRadState(float _rad){//判定の境界線で角度判定をマジカ
		return Singleton<CharacterAction>.GetInstance().getRadState(_rad);
	}
	
	private float getLazerRad(int _rx , int _ry){//レーザーオブジェクトの角度をいじる
		return Singleton<CharacterAction>.GetInstance().getLazerRad(_rx , _ry);
	}
	
	/// <summary>
	/// Sets the next ray's direction by type: for example 1002 gives (0,1) and 1006 gives (0,-1).
	/// Unknown types fall back to (1,0), the same as 1008.
	/// </summary>
	private void setRefrectionRad(int _blocktype,  int _counter){//右クリックから時計回りでｘ ｙ　１ ０ -１
		switch(_blocktype){//クロスブロック 右クリックから時計回りに1001 ~ 1008
		case 1001:
			shot_rad_x[_counter] 	= 1;
			shot_rad_y[_counter] 	= 1;
			break;
		case 1002:
			shot_rad_x[_counter] 	= 0;
			shot_rad_y[_counter] 	= 1;
			break;
		case 1003:
			shot_rad_x[_counter]	= -1;
			shot_rad_y[_counter] 	= 1;
			break;
		case 1004:
			shot_rad_x[_counter] 	= -1;
			shot_rad_y[_counter] 	= 0;
			break;
		case 1005:
			shot_rad_x[_counter] 	= -1;
			shot_rad_y[_counter] 	= -1;
			break;
		case 1006:
			shot_rad_x[_counter] 	= 0;
			shot_rad_y[_counter] 	= -1;
			break;
		case 1007:
			shot_rad_x[_counter] 	= 1;
			shot_rad_y[_counter] 	= -1;
			break;
		case 1008:
			shot_rad_x[_counter] 	= 1;
			shot_rad_y[_counter] 	= 0;
			break;
		default:
			shot_rad_x[_counter] 	= 1;
			shot_rad_y[_counter] 	= 0;
			break;
		}
	}
	
	private void RoomClear(){
		Singleton<CharacterAction>.GetInstance().RoomClearInit();
	}

	/// <summary>
	/// If the item slot is set, the hit block gets WeaponClash on its BlockAction and/or MoveBlock,
	/// and the ray is cast again. Otherwise the segment is recorded and the trace stops at this
	/// block.
	/// </summary>
	bool ItemBlockBreak(int _item_type){
		if(Singleton<GameBase> .GetInstance ().getItemSlot (_item_type)){
			IsWeaponClash [shot_counter] = true;
			IsWeaponBlockClash = true;
			if(HitObj [shot_counter].GetComponent<BlockAction> ()){//武器破壊判定　ほとんどのブロック
				HitObj [shot_counter].GetComponent<BlockAction> ().WeaponClash ();
				
			}
			
			if(HitObj [shot_counter].GetComponent<MoveBlock> ()){//武器破壊判定　移動するブロックはMoveBlock依存
				HitObj [shot_counter].GetComponent<MoveBlock> ().WeaponClash ();
				
			}
			return true;
		}else{
			LaserViewAdd();
			return false;
		}
	}
}
