/*
 * Gives each block a type and turns that type into a crash effect. The effect is a prefab path
 * built from the type, spawned through GameBase at the block's position, after which the block is
 * hidden. There are three ways to break a block. ClashBlock waits until the breaker position
 * reaches the given x. WeaponClashBlock breaks it at once. SkillEffectClashBlock uses a shared
 * skill effect and then destroys the object.
 */
using UnityEngine;
using System.Collections;

public class BlockInfo : MonoBehaviour {

	public GameBase.BlockType BLOCK_TYPE = new GameBase.BlockType();
	
	
	//クラッシュエフェクトOBJ
	GameObject ClashEffectObj;
	
	public int  getBlockType()
	{
		return (int)BLOCK_TYPE;
	}
	
	/// <summary>
	/// Builds "Prefabs/Game/Human/" plus a name. The skill flag is checked before the block type,
	/// and unlisted types fall back to blue; for example NORMAL_TARGET_RED gives
	/// "Prefabs/Game/Human/ClashEffect_02_red". OBSTACLE_NOCOLID returns empty, which makes both
	/// callers skip spawning. The skill and purple branches also play a sound, so calling this
	/// method is not free of side effects.
	/// </summary>
	string getClashEffectName(bool _IsSkill = false)
	{
		string rtn = string.Empty;
		string obj_name = string.Empty;
		string	obj_path = "Prefabs/Game/Human/";
		if(_IsSkill){
			obj_name = "ClashEffect_100_skillshot";
			gameSoundBase.GetInstance().PlaySE(gameSoundBase.seID.ITEM , 9999);
		}else if(getBlockType() == (int)GameBase.BlockType.NORMAL_TARGET_BLUE)
		{
			obj_name = "ClashEffect_00_blue";
		}else if(getBlockType() == (int)GameBase.BlockType.NORMAL_TARGET_YELLOW)
		{
			obj_name = "ClashEffect_01_yellow";
		}else if(getBlockType() == (int)GameBase.BlockType.NORMAL_TARGET_RED)
		{
			obj_name = "ClashEffect_02_red";
		}else if(getBlockType() == (int)GameBase.BlockType.NORMAL_TARGET_GREEN)
		{
			obj_name = "ClashEffect_03_green";
		}else if(getBlockType() == (int)GameBase.BlockType.SPECIAL_TARGET_PURPLE)
		{
			//人攻撃クラッシュ演出の分岐
			if(CharacterAction.GetInstance().getIsOneShot()){
				obj_name = "ClashEffect_11_targetOS";
				gameSoundBase.GetInstance().PlaySE(gameSoundBase.seID.TARGETCRYSTAL , 9999);
			}else{
				obj_name = "ClashEffect_10_targetN";
				gameSoundBase.GetInstance().PlaySE(gameSoundBase.seID.TARGETCRYSTAL , 9999);
			}
		}else if(getBlockType() == (int)GameBase.BlockType.OBSTACLE_NOCOLID){
			rtn = string.Empty;
			return rtn;
		}else{
			obj_name = "ClashEffect_00_blue";
		}
		
		rtn = obj_path+obj_name;
		return rtn;
	}
	
	void ClashEffect()
	{
		string obj_path = getClashEffectName();
		if(obj_path!=string.Empty){
			// The effect is parented to the room's default transform and placed 500 units lower on
			// z than the block.
			ClashEffectObj = GameBase.GetInstance().GameBase_HitEffect(obj_path, GameBase.GetInstance().getRoomDefaultTransform(),gameObject.transform.position.x , gameObject.transform.position.y , gameObject.transform.position.z - 500,1,1,1,"effect");
		}
	}
	
	void SkillEffectClashEffect()
	{
		string obj_path = getClashEffectName(true);
		if(obj_path!=string.Empty){
			ClashEffectObj = GameBase.GetInstance().GameBase_HitEffect(obj_path, GameBase.GetInstance().getRoomDefaultTransform(),gameObject.transform.position.x , gameObject.transform.position.y , gameObject.transform.position.z - 500,1,1,1,"effect");
		}
		// Only the skill path destroys the object, 0.3 seconds later; the other paths just
		// deactivate it.
		gameObject.SetActive(false);
		Destroy(gameObject, 0.3f);
	}
	
	public void ClashBlock(Vector3 _pos){
		StartCoroutine("ClashBlockAction", _pos);
	}
	
	/// <summary>
	/// After a fixed 0.1 second delay, this polls GameBase's breaker value every frame and has no
	/// timeout. The block breaks once _pos.x is at or below that value.
	/// </summary>
	IEnumerator ClashBlockAction(Vector3 _pos){
		yield return new WaitForSeconds(0.1f);
		bool IsBlockClashOK = false;
		
		
		while(!IsBlockClashOK){
			if((_pos.x) <= GameBase.GetInstance().getBlockBreaker()){
				IsBlockClashOK = true;
			}
			yield return new WaitForSeconds(0);
		}
		ClashEffect();
		gameObject.SetActive(false);
		
	}
	
	public void WeaponClashBlock(){
		ClashEffect();
		gameObject.SetActive(false);
	}
	
	public void SkillEffectClashBlock(){
		SkillEffectClashEffect();
	}
	
	void Start () {
		// Covers ten consecutive enum values, FLOAT_TARGET through FLOAT_TARGET+9, all of which
		// switch to the "game_block_u" sprite in their existing atlas.
		if(getBlockType() >= (int)GameBase.BlockType.FLOAT_TARGET && getBlockType() <= (int)GameBase.BlockType.FLOAT_TARGET+9){
			exSprite exsp = gameObject.GetComponent<exSprite>();
			exsp.SetSprite(exsp.atlas, exsp.atlas.GetIndexByName("game_block_u"),false);
			exsp.Commit();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
