/*
 * Lets a block react once to a weapon-clash skill effect, passing the hit to a BlockInfo component
 * on the same object when one exists.
 */
using UnityEngine;

public class BlockSkillEffect : MonoBehaviour {
	
	private Vector3 DefaultPos;
	private bool IsBlockMove;
	private bool IsMoveActionChange;
	private bool IsWaitEnd;
	private bool IsClash;
	private bool IsWeaponClash;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	private int getBlockType() {
		if(IsBlockInfo()) {
			return gameObject.GetComponent<BlockInfo>().getBlockType();
		}
		return 0;
	}

	private bool IsBlockInfo() {
		return (gameObject.GetComponent<BlockInfo>())? true : false;
	}

	public bool getIsWeaponClash() {
		return IsWeaponClash;
	}

	/// <summary>
	/// The flag is set even without a BlockInfo, so later calls still do nothing.
	/// </summary>
	public void WeaponClash() {
		if(!IsWeaponClash) {//まだ武器接触してないなら
		 	IsWeaponClash = true;//何回も処理しないようにする

			//ブロック破壊!!
			if(IsBlockInfo()) {
				gameObject.GetComponent<BlockInfo>().SkillEffectClashBlock();
			}
		}
	}
}
