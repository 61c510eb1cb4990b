/*
 * Runs the flash skill as a timed burst of spawned blocks. FlashInit sizes the instance buffer
 * from the skill parameter, plays the shot animation and starts BeatShot. BeatShot then spawns one
 * block every beat_span seconds of unpaused time until the count reaches that parameter. The
 * effect parameter (1, 2 or 3) picks the random spawn area, the block prefab and, with an _EF
 * suffix, the finish-blast prefab. FlashShotEnd stops the coroutine and sets the character to idle
 * unless the room is already clear.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Skill_Flash : MonoBehaviour {

	/// <summary>
	/// Holds the blocks of the current burst, indexed by skillObjCount.
	/// </summary>
	GameObject[] skillObj;
	int SkillObjLimit;
	int skillObjCount;
	private float beat_span = 0.3f;
	public float getBeatSpan(){	return beat_span;	}
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void FlashInit(){

		// Blocks from an earlier burst are destroyed before the array is replaced. The loop uses
		// the previous limit, because SkillObjLimit is only reassigned below.
		if(skillObjCount > 0){
			for(int i = 0 ;i < SkillObjLimit ;i++){
				Destroy(skillObj[i]);
			}
		}
		SkillObjLimit = Singleton<SkillController>.GetInstance().getSkillParam();

		skillObjCount = 0;
		skillObj = new GameObject[SkillObjLimit + 1];


		Singleton<CharacterAction>.GetInstance ().Play_Shot ();
		// A skill parameter of zero or less starts no coroutine, so no blocks appear.
		if(SkillObjLimit > 0)StartCoroutine("BeatShot");
	}

	private void FlashShot(){
		float xPos = 0;
		float yPos = 0;

		if(Singleton<SkillController>.GetInstance().getEffectParam() == 1){//ダメージブロック
			// Param 1 picks a point within ±300 x and ±200 y, and param 2 within ±400 by ±300.
			// Param 3 picks a small band 108–128 right of and 40–48 above the human. Any other
			// value leaves the point at (0,0).
			xPos = Random.Range(-300f , 300f);
			yPos = Random.Range(-200f , 200f);
		}else if(Singleton<SkillController>.GetInstance().getEffectParam() == 2){//回復ブロック
			xPos = Random.Range(-400f , 400f);
			yPos = Random.Range(-300f , 300f);
		}else if(Singleton<SkillController>.GetInstance().getEffectParam() == 3){//ダメージ＋コイン
			Vector3 _human_position = Singleton<SkillController> .GetInstance ().getHumanObjTransform().position;
			xPos = Random.Range(_human_position.x + 108 , _human_position.x + 128);
			yPos = Random.Range(_human_position.y + 40 , _human_position.y + 48);
		}else{}

		// z is copied from the character's shot point, so the block target shares its depth.
		Vector3 _moveTo_position = new Vector3 (xPos , yPos , Singleton<CharacterAction>.GetInstance().getShotPointTransform().position.z);
		skillObj[skillObjCount] = FlashShotInstantiate (_moveTo_position ,getEffectName());
		skillObj [skillObjCount].GetComponent<Skill_BlockAction> ().Init (0, 0, 1,Skill_BlockAction.BlockShotType.FLASH);
	}

	private GameObject FlashShotInstantiate(Vector3 _position ,string _name = ""){
		return Singleton<GameBase> .GetInstance ().GameBase_Instantiate ("Prefabs/Game/Skill/" + _name , transform.gameObject.transform ,_position.x ,_position.y , -200 , 1 ,1 ,1, "FlashShot");
	}


	IEnumerator BeatShot(){
		Debug.Log ("RecoverTimer");
		bool IsBeatTimer = true;
		float beat_time = 0.0f;
		while(IsBeatTimer){

			// Time only builds up while the game is not paused, the menu-item flag is set and
			// in-game stop is off. A pause therefore delays the next shot instead of skipping it.
			if(!Singleton<GameBase>.GetInstance().getIsGamePause() && Singleton<GameBase> .GetInstance ().getIsMenuItem () && !Singleton<GameBase>.GetInstance().getIsInGameStop()){
				float deltaTime = Time.deltaTime;

				beat_time += deltaTime;
				// With beat_span 0.3 and a limit of 3, shots fire after about 0.3, 0.6 and 0.9
				// seconds of unpaused time. Resetting to 0 drops any frame overshoot.
				if(beat_time >= beat_span)
				{
					beat_time = 0;
					playSE_EffectType ();
					FlashShot();
					skillObjCount ++;
				}

				// The loop ends once the spawn counter reaches the limit.
				if(skillObjCount >= SkillObjLimit)IsBeatTimer = false;
			}
			
			
			
			yield return null;
		}
	}

	public void FlashShotEnd(){
		if(!Singleton<CharacterAction>.GetInstance().getIsRoomClear()){
			Singleton<CharacterAction>.GetInstance().Play_Idle();
		}
		// Stopping by name only affects coroutines started by name, which is how FlashInit starts
		// BeatShot.
		StopCoroutine("BeatShot");
			
	}


	public void FlashShotBlast(Vector3 _position){
		// Spawns the finish (_EF) variant for the current parameter at the exact given position, z
		// included.
		Singleton<GameBase> .GetInstance ().GameBase_Instantiate ("Prefabs/Game/Skill/" + getEffectName(true) , transform.gameObject.transform , _position.x , _position.y , _position.z , 1 ,1 ,1, "");
	}

	/// <summary>
	/// Gives the finish or block prefab name for parameters 1 to 3, and an empty string for any
	/// other value.
	/// </summary>
	private string getEffectName(bool _isFinish = false){
		string str = string.Empty;
		if(Singleton<SkillController>.GetInstance().getEffectParam() == 1){//ダメージブロック
			if(_isFinish){
				str = "Skill_block_Flash1_EF";
			}else{
				str = "Skill_block_Flash1";
			}
		}else if(Singleton<SkillController>.GetInstance().getEffectParam() == 2){//回復ブロック
			if(_isFinish){
				str = "Skill_block_Flash2_EF";
			}else{
				str = "Skill_block_Flash2";
			}
		}else if(Singleton<SkillController>.GetInstance().getEffectParam() == 3){//ダメージ＋コイン
			if(_isFinish){
				str = "Skill_block_Flash3_EF";
			}else{
				str = "Skill_block_Flash3";
			}
		}else{}

		return str;
	}

	//エフェクトタイプによってＳＥを変化させる
	private void playSE_EffectType(){
		// Only parameters 1 and 2 play a sound on each beat, and both use TARGETCRYSTAL.
		if(Singleton<SkillController>.GetInstance().getEffectParam() == 1){//ダメージブロック
			Singleton<gameSoundBase>.GetInstance().PlaySE(gameSoundBase.seID.TARGETCRYSTAL , 9999, false);
		}else if(Singleton<SkillController>.GetInstance().getEffectParam() == 2){//回復ブロック
			Singleton<gameSoundBase>.GetInstance().PlaySE(gameSoundBase.seID.TARGETCRYSTAL , 9999, false);
		}else{}
	}
}
