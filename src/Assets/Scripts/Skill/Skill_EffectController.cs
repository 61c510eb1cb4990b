/*
 * Spawns skill visual effects by loading prefabs from the Prefabs/Game/Skill folder through
 * GameBase_Instantiate. Most effects are placed relative to the SkillController's skill back
 * object or to the human's transform. The SkillController singleton supplies the current skill ID
 * and effect parameter, and SkillMotionEffect, getBlackBoard and TraceEffect use them to choose
 * which prefab to create. Blast calls are passed on to Skill_Flash or BlockActionSelecter
 * components on this same GameObject. Nothing is cached, so every call reads the singletons again
 * and follows whichever skill is active at that moment.
 */
using UnityEngine;

public class Skill_EffectController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Creates the SkillOn prefab as a child of this object, 64 units above the skill back object
	/// in y and 200 below its z. The instance is returned so the caller can keep or remove it.
	/// </summary>
	public GameObject SkillOnEffect(){
		return Singleton<GameBase>.GetInstance ().GameBase_Instantiate ("Prefabs/Game/Skill/SkillOn" , transform.gameObject.transform ,Singleton<SkillController>.GetInstance ().getSkillBackObj ().transform.position.x ,Singleton<SkillController>.GetInstance ().getSkillBackObj ().transform.position.y  + 64 ,Singleton<SkillController>.GetInstance ().getSkillBackObj ().transform.position.z - 200 , 1 ,1 ,1, "");
	}
	/// <summary>
	/// The name is appended to the skill folder path, so _name must match a prefab there. The
	/// caller gives x and y, while z is the back object's z minus 200, as in the other helpers.
	/// </summary>
	public void SkillEffect(Transform _t , float _x , float _y ,string _name){
		Singleton<GameBase>.GetInstance ().GameBase_Instantiate ("Prefabs/Game/Skill/" + _name , _t ,_x ,_y ,Singleton<SkillController>.GetInstance ().getSkillBackObj ().transform.position.z - 200 , 1 ,1 ,1, "");
	}
	/// <summary>
	/// This and the Init/Action helpers below follow one pattern and differ only in the prefab
	/// name. Each is parented to the skill back object, placed at the given x and y, with z 200
	/// below the back object.
	/// </summary>
	public void SkillEffectInit(float _posX , float _posY){
		Singleton<GameBase>.GetInstance ().GameBase_Instantiate ("Prefabs/Game/Skill/SkillHuman" , Singleton<SkillController>.GetInstance ().getSkillBackObj ().transform ,_posX ,_posY ,Singleton<SkillController>.GetInstance ().getSkillBackObj ().transform.position.z - 200 , 1 ,1 ,1, "");
	}
	public void ThunderEffectInit(float _posX , float _posY){
		Singleton<GameBase>.GetInstance ().GameBase_Instantiate ("Prefabs/Game/Skill/SkillThunderInit" , Singleton<SkillController>.GetInstance ().getSkillBackObj ().transform ,_posX ,_posY ,Singleton<SkillController>.GetInstance ().getSkillBackObj ().transform.position.z - 200 , 1 ,1 ,1, "");
	}
	public void ThunderEffectAction(float _posX , float _posY){
		Singleton<GameBase>.GetInstance ().GameBase_Instantiate ("Prefabs/Game/Skill/SkillThunder" , Singleton<SkillController>.GetInstance ().getSkillBackObj ().transform ,_posX ,_posY ,Singleton<SkillController>.GetInstance ().getSkillBackObj ().transform.position.z - 200 , 1 ,1 ,1, "");
	}
	public void KnightEffectAction(float _posX , float _posY){
		Singleton<GameBase>.GetInstance ().GameBase_Instantiate ("Prefabs/Game/Skill/SkillKnight" , Singleton<SkillController>.GetInstance ().getSkillBackObj ().transform ,_posX ,_posY ,Singleton<SkillController>.GetInstance ().getSkillBackObj ().transform.position.z - 200 , 1 ,1 ,1, "");
	}
	public void FireEffectInit(float _posX , float _posY){
		Singleton<GameBase>.GetInstance ().GameBase_Instantiate ("Prefabs/Game/Skill/SkillFireInit" , Singleton<SkillController>.GetInstance ().getSkillBackObj ().transform ,_posX ,_posY ,Singleton<SkillController>.GetInstance ().getSkillBackObj ().transform.position.z - 200 , 1 ,1 ,1, "");
	}
	public void WindEffectInit(float _posX , float _posY){
		Singleton<GameBase>.GetInstance ().GameBase_Instantiate ("Prefabs/Game/Skill/SkillWindInit" , Singleton<SkillController>.GetInstance ().getSkillBackObj ().transform ,_posX ,_posY ,Singleton<SkillController>.GetInstance ().getSkillBackObj ().transform.position.z - 200 , 1 ,1 ,1, "");
	}
	/// <summary>
	/// SkillMotionEffect uses this as its most common start effect, and CrossBradeBlast plays it as
	/// well.
	/// </summary>
	public void SoccerEffectInit(float _posX , float _posY){
		Singleton<GameBase>.GetInstance ().GameBase_Instantiate ("Prefabs/Game/Skill/SkillSoccerInit" , Singleton<SkillController>.GetInstance ().getSkillBackObj ().transform ,_posX ,_posY ,Singleton<SkillController>.GetInstance ().getSkillBackObj ().transform.position.z - 200 , 1 ,1 ,1, "");
	}

	/// <summary>
	/// GetComponent returns null when no Skill_Flash sits on this GameObject, so that component
	/// must be present before this call.
	/// </summary>
	public void FlashShotBlast(Vector3 _position){
		transform.gameObject.GetComponent<Skill_Flash> ().FlashShotBlast (_position);
	}

	/// <summary>
	/// Needs a BlockActionSelecter on this same GameObject.
	/// </summary>
	public void BlastShotBlast(Vector3 _position){
		transform.gameObject.GetComponent<BlockActionSelecter> ().BlastShotBlast (_position);
	}

	/// <summary>
	/// Plays the SoccerInit effect at the blast position before handing the same position to
	/// BlockActionSelecter.
	/// </summary>
	public void CrossBradeBlast(Vector3 _position){
		SoccerEffectInit (_position.x , _position.y);
		transform.gameObject.GetComponent<BlockActionSelecter> ().CrossBradeBlast (_position);
	}

	/// <summary>
	/// Chooses the start effect from the skill type and, for some types, the effect parameter.
	/// Offsets of +32/+96 from the human place SkillHuman or SoccerInit effects, and -16/+16 place
	/// Thunder, Fire, Wind and one Soccer case. Branches left empty spawn nothing.
	/// </summary>
	public void SkillMotionEffect(){
		// The human position is read once, so every branch works from the same snapshot.
		Vector3 _humanPos = Singleton<SkillController>.GetInstance ().getHumanObjTransform ().position;
		SkillController _skillClass = Singleton<SkillController>.GetInstance ();
		int _param = _skillClass.getEffectParam ();
		SkillController.SkillType _type = _skillClass.getSkillID ();

		if(_type == SkillController.SkillType.V_RAY){
			// Parameters below 10 give the thunder start effect and 10 or more give SoccerInit.
			// For a human at (0,0), param 9 yields ThunderInit at (-16,16) and param 10 yields
			// SoccerInit at (32,96).
			if(Singleton<SkillController>.GetInstance().getEffectParam() < 10)ThunderEffectInit(_humanPos.x - 16 , _humanPos.y + 16);
			else SoccerEffectInit(_humanPos.x + 32 , _humanPos.y + 96);
			
		}else if(_type == SkillController.SkillType.BLAST_SHOT){
			SkillEffectInit(_humanPos.x + 32 , _humanPos.y + 96);
		}else if(_type == SkillController.SkillType.BLOCK_SHOT){
			// The parameter is compared with BLOCKSHOT_EFTYPE values cast to int. Several matches
			// have empty bodies and spawn nothing, and a value matching none of them falls through
			// to SkillHuman.
			if(_param == (int)SkillController.BLOCKSHOT_EFTYPE.DEFAULT){//クリスタル
			}else if(_param == (int)SkillController.BLOCKSHOT_EFTYPE.ALIEN){//クリスタル
			}else if(_param == (int)SkillController.BLOCKSHOT_EFTYPE.GHOST){
				SoccerEffectInit(_humanPos.x + 32 , _humanPos.y + 96);//ボール
			}else if(_param == (int)SkillController.BLOCKSHOT_EFTYPE.FIRE){
				FireEffectInit(_humanPos.x -16 , _humanPos.y + 16);
			}else if(_param == (int)SkillController.BLOCKSHOT_EFTYPE.MUSCLE){//クリスタル
			}else if(_param == (int)SkillController.BLOCKSHOT_EFTYPE.SOCCER){
				SoccerEffectInit(_humanPos.x - 16 , _humanPos.y + 16);//ボール
			}else if(_param == (int)SkillController.BLOCKSHOT_EFTYPE.ICE){//クリスタル
			}else if(_param == (int)SkillController.BLOCKSHOT_EFTYPE.WIND){
				WindEffectInit(_humanPos.x - 16 , _humanPos.y + 16);
			}else if(_param == (int)SkillController.BLOCKSHOT_EFTYPE.FISH){//未実装
			}else if(_param == (int)SkillController.BLOCKSHOT_EFTYPE.BEE){//クリスタル
			}else if(_param == (int)SkillController.BLOCKSHOT_EFTYPE.HOMERUN){
				SoccerEffectInit(_humanPos.x + 32 , _humanPos.y + 96);//ボール
			}else{
				SkillEffectInit(_humanPos.x + 32 , _humanPos.y + 96);
			}
		}else if(_type == SkillController.SkillType.FLASH){
			// Parameters 1, 2 and 3 all create the same SoccerInit effect, and any other value
			// creates none.
			if(_param == 1){//クリスタル
				SoccerEffectInit(_humanPos.x + 32 , _humanPos.y + 96);//ボール
			}else if(_param == 2){
				SoccerEffectInit(_humanPos.x + 32 , _humanPos.y + 96);//ボール
			}else if(_param == 3){
				SoccerEffectInit(_humanPos.x + 32 , _humanPos.y + 96);//ボール
			}else{
			}
		}else if(_type == SkillController.SkillType.TRACE){
			// TRACE and CROSS_BRADE always use the same SoccerInit placement, whatever the
			// parameter.
			SoccerEffectInit(_humanPos.x + 32 , _humanPos.y + 96);
		}else if(_type == SkillController.SkillType.CROSS_BRADE){
			SoccerEffectInit(_humanPos.x + 32 , _humanPos.y + 96);
		}else{
		}
	}

	/// <summary>
	/// Creates the SkillBlackBoard at local (0,0) with z -400 under this object and returns it.
	/// Only for TRACE is its exSprite tinted by the trace colour parameter, so other skills keep
	/// the prefab's own colour.
	/// </summary>
	public GameObject getBlackBoard(){
		GameObject _instance;
		SkillController _skillClass = Singleton<SkillController>.GetInstance ();
		int _param = _skillClass.getEffectParam ();
		SkillController.SkillType _type = _skillClass.getSkillID ();
		_instance = Singleton<GameBase>.GetInstance ().GameBase_Instantiate ("Prefabs/Game/Skill/SkillBlackBoard" , transform.gameObject.transform ,0 ,0 ,-400 , 1 ,1 ,1, "");


		if(_type == SkillController.SkillType.TRACE){
			// All three tints use alpha 0.2. An unmatched parameter leaves the colour as
			// instantiated.
			if(_param == (int)SkillController.TRACEACTION_EFTYPE.YELLOW){	_instance.GetComponent<exSprite> ().color = new Color(0.75f,0.75f,0.1f , 0.2f );	}
			else if(_param == (int)SkillController.TRACEACTION_EFTYPE.RED){	_instance.GetComponent<exSprite> ().color = new Color(0.5f,0.1f,0.1f , 0.2f );	}
			else if(_param == (int)SkillController.TRACEACTION_EFTYPE.GREEN){	_instance.GetComponent<exSprite> ().color = new Color(0.1f,0.5f,0.3f , 0.2f );	}
			else{}
			// Commit runs once after the colour branch, whether or not a tint was set.
			_instance.GetComponent<exSprite> ().Commit ();
		}else{
		}

		return _instance;
	}

	/// <summary>
	/// Spawns a coloured trace block at the x and y of the given transform, parented to this
	/// object, with z 400 below this object's z.
	/// </summary>
	public void TraceEffect(Transform _t){
		SkillController _skillClass = Singleton<SkillController>.GetInstance ();
		int _param = _skillClass.getEffectParam ();
		SkillController.SkillType _type = _skillClass.getSkillID ();
		// The yellow variant is the default, so an unmatched parameter still creates
		// SkillTraceBlock_Y.
		string str = "SkillTraceBlock_Y";
		if(_param == (int)SkillController.TRACEACTION_EFTYPE.YELLOW){
			str = "SkillTraceBlock_Y";
		}else if(_param == (int)SkillController.TRACEACTION_EFTYPE.RED){
			str = "SkillTraceBlock_R";
		}else if(_param == (int)SkillController.TRACEACTION_EFTYPE.GREEN){
			str = "SkillTraceBlock_G";
		}else{}
		Singleton<GameBase>.GetInstance ().GameBase_Instantiate ("Prefabs/Game/Skill/" + str , transform.gameObject.transform ,_t.position.x ,_t.position.y ,transform.gameObject.transform.position.z - 400 , 1 ,1 ,1, "");
	}

}
