/*
 * Holds per-stage settings set in the inspector and returns them through getters, some of which
 * replace non-positive values with defaults.
 */
using UnityEngine;

public class StageInfo : MonoBehaviour {

	public int StageBaseID;
	public int StageBasePartsID;
	public int BackGroundID;
	public int BridgeID;

	// ゲームエリアの幅
	public  int RoomCount;
	public  int RoomType;

	public gameSoundBase.bgmID bgmID;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public int getStageBaseID() {
		if (StageBaseID <= 0) {
			StageBaseID = 1;
		}
		return StageBaseID;
	}

	public int getStageBasePartsID() {
		if (StageBasePartsID <= 0) {
			StageBasePartsID = 0;
		}
		return StageBasePartsID;
	}

	public int getBackGroundID() {
		// Getters with a fallback write it back into the field; for example, a BackGroundID of -3
		// becomes 6 and stays 6.
		if (BackGroundID <= 0) {
			BackGroundID = 6;
		}
		return BackGroundID;
	}

	public int getBridgeID() {
		if (BridgeID <= 0) {
			BridgeID = 1;
		}
		return BridgeID;
	}

	public int getRoomCount() {
		return RoomCount;
	}

	public int getRoomType() {
		return RoomType;
	}

	public gameSoundBase.bgmID getBGMID() {
		return bgmID;
	}

}
