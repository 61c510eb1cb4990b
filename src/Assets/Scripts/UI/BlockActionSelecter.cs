/*
 * Spawns the block-shot skill objects that fire from the character and plays their shot animation
 * and sound. BlockShotSelecter is the entry point: it checks the skill type first and otherwise
 * falls back to the effect parameter held by SkillController. Each spawn routine resets
 * SkillObjLimit, reallocates skillObj, triggers CharacterAction.Play_Shot and creates prefabs
 * through BlockShotInstantiate. It then configures each prefab's Skill_BlockAction with its speeds
 * and shot type. BlastShotBlast, CrossBradeBlast and BlockActionFinish are public follow-up calls
 * that spawn burst effects or return the character to idle.
 */
using UnityEngine;

public class BlockActionSelecter : MonoBehaviour {

	/// <summary>
	/// Routines that spawn in a loop fill slots 1..SkillObjLimit, while single or paired spawns use
	/// slots 0 and 1, so the array is always sized SkillObjLimit+1.
	/// </summary>
	GameObject[] skillObj;
	/// <summary>
	/// Each spawn routine overwrites this before allocating skillObj, so the value left by the last
	/// skill persists until the next one.
	/// </summary>
	private int SkillObjLimit = 2;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}


	/// <summary>
	/// Loads the prefab named _name from the skill prefab folder as a child of this object, at the
	/// given x/y, with z fixed at -200 and unit scale.
	/// </summary>
	private GameObject BlockShotInstantiate(Vector3 _position,string _name = "") { 
		return Singleton<GameBase>.GetInstance().GameBase_Instantiate("Prefabs/Game/Skill/" + _name, gameObject.transform,_position.x, _position.y, -200f, 1f,1f,1f,"BlockShot");
	}

	/// <summary>
	/// BLAST_SHOT and CROSS_BRADE are tested before the effect parameter, so either of them wins
	/// whatever effect is set. An effect value matching no branch spawns nothing.
	/// </summary>
	public void BlockShotSelecter(SkillController.SkillType _skillType) {
		int _effectParam = Singleton<SkillController>.GetInstance().getEffectParam();

		if(_skillType == SkillController.SkillType.BLAST_SHOT) {
			BlockShotInit_BlastType();
		}else if(_skillType == SkillController.SkillType.CROSS_BRADE) {
			BlockShotInit_CrossBrade();
		}else if (_effectParam == (int)SkillController.BLOCKSHOT_EFTYPE.ALIEN) {
			BlockShotInit_Alien();
		}else if (_effectParam == (int)SkillController.BLOCKSHOT_EFTYPE.GHOST) {
			BlockShotInit_Ghost();
		}else if (_effectParam == (int)SkillController.BLOCKSHOT_EFTYPE.FIRE) {
			BlockShotInit_Fire();
		}else if (_effectParam == (int)SkillController.BLOCKSHOT_EFTYPE.MUSCLE) {
			BlockShotInit_Muscle();
		}else if (_effectParam == (int)SkillController.BLOCKSHOT_EFTYPE.SOCCER) {
			BlockShotInit_Soccer();
		}else if (_effectParam == (int)SkillController.BLOCKSHOT_EFTYPE.ICE) {
			BlockShotInit_Ice();
		}else if (_effectParam == (int)SkillController.BLOCKSHOT_EFTYPE.WIND) {
			BlockShotInit_Wind();
		}else if (_effectParam == (int)SkillController.BLOCKSHOT_EFTYPE.FISH) {
			BlockShotInit_Fish();
		}else if (_effectParam == (int)SkillController.BLOCKSHOT_EFTYPE.BEE) {
			BlockShotInit_Bee();
		}else if (_effectParam == (int)SkillController.BLOCKSHOT_EFTYPE.HOMERUN) {
			BlockShotInit_Homerun();
		}
	}

	private void BlockShotInit_Alien() {

	}

	/// <summary>
	/// Spawns two ghosts at the character's position raised by 32. They get mirrored second Init
	/// values (8 and -8) and mirrored AddFuwaFuwa amounts (3 and -3), so they move apart
	/// symmetrically.
	/// </summary>
	private void BlockShotInit_Ghost() {
		SkillObjLimit = 2;
		skillObj = new GameObject[SkillObjLimit+1];

		Singleton<CharacterAction>.GetInstance().Play_Shot();

		float human_posy = Singleton<SkillController>.GetInstance().getHumanObjTransform().position.y+32f;
		float human_posx = Singleton<SkillController>.GetInstance().getHumanObjTransform().position.x;

		Vector3 pos = new Vector3(human_posx,human_posy,Singleton<CharacterAction>.GetInstance().getShotPointTransform().position.z);
		
		skillObj[0] = BlockShotInstantiate(pos,"Skill_block_Ghost");
		skillObj[1] = BlockShotInstantiate(pos,"Skill_block_Ghost");
		
		skillObj[0].GetComponent<Skill_BlockAction>().Init(15f,8f,1f,Skill_BlockAction.BlockShotType.NORMAL);
		skillObj[1].GetComponent<Skill_BlockAction>().Init(15f,-8f,1f,Skill_BlockAction.BlockShotType.NORMAL);

		skillObj[0].GetComponent<Skill_BlockAction>().AddFuwaFuwa(3f);
		skillObj[1].GetComponent<Skill_BlockAction>().AddFuwaFuwa(-3f);

		Singleton<gameSoundBase>.GetInstance().PlaySE(gameSoundBase.seID.BTN_SKILL_2,9999,false);
	}

	//初代
	private void BlockShotInit_Fire() {

		SkillObjLimit = 2;
		skillObj = new GameObject[SkillObjLimit+1];
		
		Singleton<CharacterAction>.GetInstance().Play_Shot();

		// Both flames start 400 below the origin, one at x=224 and one at x=-224, each given a
		// second Init value of 15 and no first value.
		float spawn_posy = -400f;
		float spawn_posx = 0f;
		
		for(int ct = 1;ct <= SkillObjLimit;ct++) {
			if(ct == 1) {
				spawn_posx = 224f;
			}
			if(ct == 2) {
				spawn_posx = -224f;
			}
			if(ct == 3) {
				spawn_posx = 0f;
			}

			Vector3 pos = new Vector3(spawn_posx,spawn_posy,Singleton<CharacterAction>.GetInstance().getShotPointTransform().position.z);
			skillObj[ct] = BlockShotInstantiate(pos,"Skill_block_fire");
			skillObj[ct].GetComponent<Skill_BlockAction>().Init(0f,15f,1f,Skill_BlockAction.BlockShotType.NORMAL);
		}
	}

	//初代
	private void BlockShotInit_Muscle() {


	}

	//ギャラクシー
	private void BlockShotInit_Soccer() {
		SkillObjLimit = 1;
		skillObj = new GameObject[SkillObjLimit+1];

		// The ball starts at the character's own position, with no offset.
		float human_posy = Singleton<SkillController>.GetInstance().getHumanObjTransform().position.y;
		float human_posx = Singleton<SkillController>.GetInstance().getHumanObjTransform().position.x;

		// Integer overload of Random.Range, so powX is a whole number from 64 to 95. Gravity is
		// then powX/3, e.g. 72 gives 24.
		float powX = Random.Range(64,96);

		Vector3 pos = new Vector3(human_posx,human_posy,Singleton<CharacterAction>.GetInstance().getShotPointTransform().position.z);

		skillObj[0] = BlockShotInstantiate(pos,"Skill_block_Soccer");
		// The second speed is a random integer from -18 to -1.
		skillObj[0].GetComponent<Skill_BlockAction>().Init(powX,Random.Range(-18,0),1f,Skill_BlockAction.BlockShotType.NORMAL);
		// Unlike the other routines, the shot animation starts only after the object exists.
		Singleton<CharacterAction>.GetInstance().Play_Shot();
		skillObj[0].GetComponent<Skill_BlockAction>().AddGravity(powX/3f);

		Singleton<gameSoundBase>.GetInstance().PlaySE(gameSoundBase.seID.EXPLOTION,9999,false);
	}

	//なし
	private void BlockShotInit_Ice() {

	}

	//パワースト
	private void BlockShotInit_Wind() {
		SkillObjLimit = 2;
		skillObj = new GameObject[SkillObjLimit+1];
		
		Singleton<CharacterAction>.GetInstance().Play_Shot();
	
		// Two gusts start at x=-700, one at y=324 and one at y=-324, both with a first Init value
		// of 192.
		float spawn_posy = 0f;
		float spawn_posx = -700f;
		// Random factor 0.2..0.4 of 224, so 44.8..89.6. For example, 0.25 gives 56: the upper gust
		// gets -56 and the lower +56, which pushes them toward each other.
		float spawn_px = 224f*Random.Range(0.2f,0.4f);
		float wind = 0f;
		
		for(int ct = 1;ct <= SkillObjLimit;ct++) {
			if(ct == 1) {
				spawn_posy = 324f;
				wind = -spawn_px;
			}
			if(ct == 2) {
				spawn_posy = -324f;
				wind = spawn_px;
			}
			
			Vector3 pos = new Vector3(spawn_posx,spawn_posy,Singleton<CharacterAction>.GetInstance().getShotPointTransform().position.z);
			skillObj[ct] = BlockShotInstantiate(pos,"Skill_block_Wind");
			skillObj[ct].GetComponent<Skill_BlockAction>().Init(192f,wind,1f,Skill_BlockAction.BlockShotType.NORMAL);
			
			// Called inside the loop, so the sound is requested once per gust.
			Singleton<gameSoundBase>.GetInstance().PlaySE(gameSoundBase.seID.BONUSSTAGEAPPEAR,9999,false);
		}
	}

	//2代目
	private void BlockShotInit_Fish() {
	}

	//チェイン
	private void BlockShotInit_Bee() {
		SkillObjLimit = 1;
		skillObj = new GameObject[SkillObjLimit+1];
		
		Singleton<CharacterAction>.GetInstance().Play_Shot();
		
		float human_posy = Singleton<SkillController>.GetInstance().getHumanObjTransform().position.y;
		float human_posx = Singleton<SkillController>.GetInstance().getHumanObjTransform().position.x;

		// A whole number from 24 to 63. For example, 40 gives a second Init value of 50 (40*1.25)
		// and gravity of -40/3, about -13.3.
		float powX = Random.Range(24,64);

		Vector3 pos = new Vector3(human_posx,human_posy,Singleton<CharacterAction>.GetInstance().getShotPointTransform().position.z);
		
		// Reuses the soccer prefab but sets BLAST as the shot type.
		skillObj[0] = BlockShotInstantiate(pos,"Skill_block_Soccer");
		skillObj[0].GetComponent<Skill_BlockAction>().Init(powX,powX*1.25f,1f,Skill_BlockAction.BlockShotType.BLAST);
		skillObj[0].GetComponent<Skill_BlockAction>().AddGravity(-(powX/3f));

		Singleton<gameSoundBase>.GetInstance().PlaySE(gameSoundBase.seID.BLOCKDESTRUCTION,9999,false);
	}

	//ホームラン
	private void BlockShotInit_Homerun() {
		SkillObjLimit = 1;
		skillObj = new GameObject[SkillObjLimit+1];
		
		Singleton<CharacterAction>.GetInstance().Play_Shot();
		
		float human_posy = Singleton<SkillController>.GetInstance().getHumanObjTransform().position.y;
		float human_posx = Singleton<SkillController>.GetInstance().getHumanObjTransform().position.x;
		
		// Same setup as the bee shot, but powX ranges from 24 to 95 and the shot type is NORMAL.
		float powX = Random.Range(24,96);
		
		Vector3 pos = new Vector3(human_posx,human_posy,Singleton<CharacterAction>.GetInstance().getShotPointTransform().position.z);
		
		skillObj[0] = BlockShotInstantiate(pos,"Skill_block_Soccer");
		skillObj[0].GetComponent<Skill_BlockAction>().Init(powX,powX*1.25f,1f,Skill_BlockAction.BlockShotType.NORMAL);
		skillObj[0].GetComponent<Skill_BlockAction>().AddGravity(-(powX/3f));

		Singleton<gameSoundBase>.GetInstance().PlaySE(gameSoundBase.seID.CLEAR,9999,false);
	}

	public void BlockShotInit_BlastType() {
		SkillObjLimit = 1;
		skillObj = new GameObject[SkillObjLimit+1];

		// Shows the SkillHuman effect on the character, offset 96 right and 96 up.
		Singleton<SkillController>.GetInstance().SkillEffect(Singleton<SkillController>.GetInstance().getHumanObjTransform(),
		                                                     Singleton<SkillController>.GetInstance().getHumanObjTransform().position.x+96f,
		                                                     Singleton<SkillController>.GetInstance().getHumanObjTransform().position.y+96f,
		                                                     "SkillHuman");
		Singleton<CharacterAction>.GetInstance().Play_Shot();
		
		for(int ct = 1;ct <= SkillObjLimit;ct++) {
			// The blast shot spawns at the character's shot point rather than at the character's
			// position.
			skillObj[ct] = BlockShotInstantiate(Singleton<CharacterAction>.GetInstance().getShotPointTransform().position,"Skill_blastShot");
			skillObj[ct].GetComponent<Skill_BlockAction>().Init(32f,0f,1f,Skill_BlockAction.BlockShotType.BLAST);

		}

		Singleton<gameSoundBase>.GetInstance().PlaySE(gameSoundBase.seID.BTN_SKILL_2,9999,false);
	}

	public void BlastShotBlast(Vector3 _position) {
		// Spawns a stationary burst, Init with zero speeds, at _position. The local skillObj
		// shadows the field, so the stored shots are left untouched.
		GameObject skillObj = BlockShotInstantiate(_position,"Skill_blast");
		skillObj.GetComponent<Skill_BlockAction>().Init(0f,0f,1f,Skill_BlockAction.BlockShotType.NORMAL);
		Singleton<gameSoundBase>.GetInstance().PlaySE(gameSoundBase.seID.EXPLOTION,9999,false);
	}

	//クロスブレード初期化
	public void BlockShotInit_CrossBrade() {
		SkillObjLimit = 1;
		skillObj = new GameObject[SkillObjLimit+1];
		
		Singleton<SkillController>.GetInstance().SkillEffect(Singleton<SkillController>.GetInstance().getHumanObjTransform(),
		                                                     Singleton<SkillController>.GetInstance().getHumanObjTransform().position.x+96f,
		                                                     Singleton<SkillController>.GetInstance().getHumanObjTransform().position.y+96f,
		                                                     "SkillHuman");
		Singleton<CharacterAction>.GetInstance().Play_Shot();

		// Integer overload, so the sideways value is a whole number from -12 to 11, chosen once
		// per cast.
		float sizeW = Random.Range(-12,12);

		for(int ct = 1;ct <= SkillObjLimit;ct++) {
			skillObj[ct] = BlockShotInstantiate(Singleton<CharacterAction>.GetInstance().getShotPointTransform().position,"Skill_CrossBrade");
			skillObj[ct].GetComponent<Skill_BlockAction>().Init(24f,sizeW,1f,Skill_BlockAction.BlockShotType.CROSS_BRADE);		
		}

		Singleton<gameSoundBase>.GetInstance().PlaySE(gameSoundBase.seID.BTN_SKILL_3,9999,false);
	}

	//クロスブレードくだける
	public void CrossBradeBlast(Vector3 _position) {
		// Reuses the Cross Blade prefab at _position as a stationary piece with zero speeds.
		GameObject skillObj = BlockShotInstantiate(_position,"Skill_CrossBrade");
		skillObj.GetComponent<Skill_BlockAction>().Init(0f,0f,1f,Skill_BlockAction.BlockShotType.NORMAL);
		Singleton<gameSoundBase>.GetInstance().PlaySE(gameSoundBase.seID.BTN_SKILL_3,9999,false);
	}

	/// <summary>
	/// Returns the character to idle unless the room is cleared, in which case the current
	/// animation is left as it is.
	/// </summary>
	public void BlockActionFinish() {
		if(!Singleton<CharacterAction>.GetInstance().getIsRoomClear()) {
			Singleton<CharacterAction>.GetInstance().Play_Idle();
		}
	}
}
