/*
 * Runs one play of a stage or mission. GameStart picks the stage prefab and the limit, builds room
 * 1 and waits for the character to go idle; RoomStart then lets blocks move and time or shots
 * count. A room clear comes in through NextCheck, which either swaps in the next room (directly,
 * or through the clear effect calling GameBase_FloorClear) or, on the last room, runs StageClear
 * and reports score, one-shot count and per-room shots to SceneGame.GameClear. When the limit runs
 * out, ContinueCheck opens the continue menu, which either refills the limit and resumes or hands
 * over to SceneGame.GameOver. The pause, stop, block and item flags are exposed through getters
 * and setters for the rest of the game.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ゲーム本体の進行管理（ステージ・部屋・制限・ショット・ランク・アイテム・各種フラグ）
/// SceneGame が GameStart で開始し、CharacterAction などが状態を読み書きする
/// </summary>
public class GameBase : Singleton<GameBase> {

	// BlockInfo.BLOCK_TYPE の値（CharacterAction の判定値と同じ）
	public enum BlockType {
		NORMAL_TARGET_BLUE		= 0,
		NORMAL_TARGET_YELLOW	= 1,
		NORMAL_TARGET_RED		= 2,
		NORMAL_TARGET_GREEN		= 3,
		SPECIAL_TARGET_PURPLE	= 99,		// ターゲット（壊すと部屋クリア）
		FLOAT_TARGET			= 1000,		// +1～+8 は反射ブロック
		ITEM_WITHTARGET			= 9998,
		ITEM_NONE				= 9999,
		OBSTACLE_NOCOLID		= 10000,
	}

	/// <summary>
	/// The stage number is appended to this path, e.g. "Prefabs/Game/Stage/Stage3".
	/// </summary>
	const string STAGE_DIR = "Prefabs/Game/Stage/Stage";
	/// <summary>
	/// Mission ids wrap over prefabs 1 to 9: mission 10 uses Stage1.
	/// </summary>
	const int STAGE_PREFAB_COUNT = 9;		// ミッションはこの中のステージを使う
	const float BLOCK_POSITION_Z = -200f;	// レーザーの高さ
	/// <summary>
	/// The breaker goes from x = -2000 up to +2000 at 3200 per second, which takes 1.25 s once its
	/// wait is over.
	/// </summary>
	const float BREAKER_START = -2000f;
	const float BREAKER_SPEED = 3200f;
	/// <summary>
	/// Missions refill by these fixed amounts on continue; stages use their own continueValue.
	/// </summary>
	const int MISSION_CONTINUE_TIME = 10, MISSION_CONTINUE_SHOT = 3;

	public GameObject UIBaseObj;

	[SerializeField] Transform m_RoomRoot;
	[SerializeField] ClearEffectController m_ClearEffect;
	[SerializeField] BGbase m_BG;
	[SerializeField] StageBase m_StageBase;

	private StageModel mStage;
	private MissionModelWrapper mMission;
	private Texture2D mAtlas;
	private GameObject mStageAsset;
	private GameObject mRoomObj;

	private int mNowRoom;
	private int mRoomLimit;
	private int mLimitType;
	private int mLimitValue;
	private int mBoostValue;
	private int mBulletCount;
	/// <summary>
	/// Indexed by room number from 1; GameStart resizes it to mRoomLimit + 1, so index 0 is never
	/// used.
	/// </summary>
	private int[] mShotCount = new int[1];
	private bool[] mOneShot = new bool[1];
	/// <summary>
	/// Slots 1 to 5 are in use; getItemSlot and setItemSlot reject slot 0.
	/// </summary>
	private bool[] mItemSlot = new bool[6];
	private float mSlowWait;
	private float mBlockBreaker = BREAKER_START;

	private bool mIsGamePause;
	private bool mIsGameOver;
	private bool mIsClear;
	/// <summary>
	/// Starts true, so resuming the timer is refused until the first RoomStart goes through
	/// PlayResume.
	/// </summary>
	private bool mIsInGameStop = true;
	private bool mIsBlockMove;
	private bool mIsBlockClash;
	private bool mIsMenuItem;
	private bool mIsSkillBreak;
	private bool mIsClearRunStart;
	private bool mIsBG2GateBreakAction;
	private bool mIsBG2GateCreateAction;
	private bool mItemMenuOpen;

	/// <summary>
	/// Looked up on every access; null when UIBaseObj is not set.
	/// </summary>
	private GameUIController UI { get { return UIBaseObj != null ? UIBaseObj.GetComponent<GameUIController>() : null; } }

	#region 開始

	/// <summary>
	/// ステージ（stage）またはミッション（mission）を始める
	/// </summary>
	public void GameStart(StageModel stage, MissionModelWrapper mission, EquipmentModel equipment, Texture2D atlas, int boostValue) {
		mStage = stage;
		mMission = mission;
		mAtlas = atlas;
		mBoostValue = boostValue;
		// Either stage or mission must be non-null; when both are given, stage wins.
		mLimitType = stage != null ? stage.limitType : mission.limitType;
		// The raw limit goes through the limit type's GetActualLimitValue before use.
		mLimitValue = ((StageModel.LimitType)mLimitType).GetActualLimitValue(stage != null ? stage.limitValue : mission.limitValue);

		// Example: mission 10 gives (10 - 1) % 9 + 1 = 1, and mission 9 gives 9.
		int prefabId = stage != null ? stage.id : (mission.id - 1) % STAGE_PREFAB_COUNT + 1;
		mStageAsset = Resources.Load(STAGE_DIR + prefabId) as GameObject;
		StageInfo info = mStageAsset != null ? mStageAsset.GetComponent<StageInfo>() : null;
		// Stages bring their own room count; missions read it from the prefab's StageInfo and fall
		// back to 1 when there is none.
		mRoomLimit = stage != null ? stage.roomCount : (info != null ? info.getRoomCount() : 1);
		// Sized one larger so room numbers 1 to mRoomLimit index the arrays directly.
		mShotCount = new int[mRoomLimit + 1];
		mOneShot = new bool[mRoomLimit + 1];
		// Shot play starts with limit plus boost, e.g. 10 + 2 = 12 shots; time play leaves the
		// bullet count at 0.
		mBulletCount = mLimitType == (int)StageModel.LimitType.SHOT ? mLimitValue + mBoostValue : 0;

		mNowRoom = 1;
		mRoomObj = createRoom(mNowRoom);

		if (m_StageBase != null) m_StageBase.Init();
		if (info != null) Singleton<gameSoundBase>.GetInstance().PlayBGM(info.getBGMID());

		// UI
		UI.GameUI_Init();
		UI.setRankObjPosition(mLimitType);
		if (mLimitType == (int)StageModel.LimitType.TIME) {
			UI.setElapsedtime(99);
			UI.setRankObjStatus(UI.getLeastTimeBasic());
		} else {
			UI.setBulletCount();
			UI.setRankObjStatusBullet(mBulletCount);
		}
		// The stage's clear money is added to the jewel limit only while the stage has no star
		// yet.
		if (mStage != null) UI.setJewelLimit(mStage.defaultMoney + (mStage.star == 0 ? mStage.clearMoney : 0));
		setIsMenuItem(false);

		Singleton<SkillController>.GetInstance().setSkillParam(equipment);

		// キャラクターが走ってきてから開始
		Singleton<CharacterAction>.GetInstance().CharactorActionInit();
		Singleton<CharacterAction>.GetInstance().StartRunningInit();
		// WaitStart runs RoomStart once CharacterAction reports idle, not at once.
		StartCoroutine("WaitStart");
	}

	private IEnumerator WaitStart() {
		// Waits one frame before the first idle check.
		yield return null;
		while (!Singleton<CharacterAction>.GetInstance().getIsIdle()) {
			yield return null;
		}
		RoomStart();
	}

	// 部屋のプレイ開始
	private void RoomStart() {
		Debug.Log("[GameBase] room " + mNowRoom + "/" + mRoomLimit + " start");
		mIsBlockClash = false;
		mIsBG2GateCreateAction = true;
		// Resets the breaker and stops any running one, so a breaker from the previous room does
		// not carry over.
		mBlockBreaker = BREAKER_START;
		StopCoroutine("BlockBreaker");
		// Same resume step that OnContinue uses after a continue.
		PlayResume();
	}

	// ブロックが動き、ショットと時間が進む状態へ
	private void PlayResume() {
		// mIsInGameStop is cleared before GameBase_TimeCountStop(false), which refuses to resume
		// while it is set.
		mIsInGameStop = false;
		mIsBlockMove = true;
		setIsMenuItem(true);
		GameBase_TimeCountStop(false);
	}

	// 部屋のプレハブ（ステージプレハブの子 Room{n}、CopyRoom なら別ステージの部屋）
	private GameObject createRoom(int room) {
		Transform src = mStageAsset != null ? mStageAsset.transform.Find("Room" + room) : null;
		CopyRoom copy = src != null ? src.GetComponent<CopyRoom>() : null;
		// A CopyRoom redirects to room getCopyRoom() of stage getCopyStage(); only one level of
		// redirection is followed.
		if (copy != null) {
			GameObject other = Resources.Load(STAGE_DIR + copy.getCopyStage()) as GameObject;
			src = other != null ? other.transform.Find("Room" + copy.getCopyRoom()) : null;
		}
		if (src == null) {
			Debug.LogError("GameBase: no room " + room + " in " + (mStageAsset != null ? mStageAsset.name : "(no stage)"));
			// A missing room yields an empty placeholder object, so mRoomObj still holds an
			// object.
			return new GameObject("Room" + room);
		}
		// Placed at the room root's world position with unit scale and named "Room{n}".
		GameObject obj = GameBase_Instantiate_GameObject(src.gameObject, m_RoomRoot,
			m_RoomRoot.position.x, m_RoomRoot.position.y, m_RoomRoot.position.z, 1f, 1f, 1f, "Room" + room);
		obj.SetActive(true);
		return obj;
	}

	#endregion

	#region ステージ・部屋

	public int getNowStage() { return mStage != null ? mStage.id : 0; }
	public int getNowRoom() { return mNowRoom; }
	public int getRoomLimit() { return mRoomLimit; }
	public Transform getRoomDefaultTransform() { return mRoomObj != null ? mRoomObj.transform : m_RoomRoot; }
	public float getBlockDefaultPositionZ() { return BLOCK_POSITION_Z; }

	public bool getIsMission() { return mMission != null; }
	public int getMissionBGID() { return mMission != null ? mMission.id : 0; }
	public bool getIsGameDebug() { return false; }

	public int getStageBaseID() {
		StageInfo info = mStageAsset != null ? mStageAsset.GetComponent<StageInfo>() : null;
		return info != null ? info.getStageBaseID() : 1;
	}

	public int getStageBasePartsID() {
		StageInfo info = mStageAsset != null ? mStageAsset.GetComponent<StageInfo>() : null;
		return info != null ? info.getStageBasePartsID() : 0;
	}

	/// <summary>
	/// 部屋クリア後（CharacterAction.RoomClear から）：次の部屋へ、最後の部屋ならステージクリア
	/// </summary>
	public void NextCheck() {
		// Ignored after game over or clear, so a late room clear cannot restart play.
		if (mIsGameOver || mIsClear) return;
		Debug.Log("[GameBase] room " + mNowRoom + " clear, shots " + mShotCount[mNowRoom] + (mOneShot[mNowRoom] ? " (one shot)" : "") + ", left " + getLeftText());
		mIsInGameStop = true;
		GameBase_TimeCountStop(true);
		// Lamps count from 0, so room n marks lamp n - 1.
		UI.setLoomLampCleared(mNowRoom - 1);
		// Jewels grow with the rooms done, with integer division: limit 30 after room 2 of 3 gives
		// 30 * 2 / 3 = 20.
		if (mStage != null) UI.setJewelCount(UI.getJewelLimit() * mNowRoom / mRoomLimit);

		if (mNowRoom >= mRoomLimit) {
			StageClear();
		} else if (m_ClearEffect != null) {
			m_ClearEffect.FadeOutStart();		// 白くなったところで GameBase_FloorClear
		} else {
			GameBase_FloorClear();
		}
	}

	/// <summary>
	/// 部屋の入れ替え（ClearEffectController のホワイトアウト中）
	/// </summary>
	public void GameBase_FloorClear() {
		// Nothing to swap on the last room; NextCheck sends that case to StageClear.
		if (mNowRoom >= mRoomLimit) return;
		Destroy(mRoomObj);
		mNowRoom++;
		mRoomObj = createRoom(mNowRoom);
		// The last room gets its own lamp state; earlier rooms get the plain "now" state.
		if (mNowRoom == mRoomLimit) {
			UI.setLoomLampLastNow(mNowRoom - 1);
		} else {
			UI.setLoomLampNow(mNowRoom - 1);
		}
		RoomStart();
	}

	public void CloseTutorialItemUI() {
		if (UIBaseObj == null) return;
		foreach (Tutorial_Clear t in UIBaseObj.GetComponentsInChildren<Tutorial_Clear>()) {
			Destroy(t.gameObject);
		}
	}

	// 最後の部屋をクリア：キャラが走り去ってから結果へ
	private void StageClear() {
		mIsClear = true;
		mIsClearRunStart = true;
		mIsBlockMove = false;
		setIsMenuItem(false);
		Singleton<CharacterAction>.GetInstance().FloorClearAction();
		if (m_BG != null) m_BG.ClearRunStart();
		StartCoroutine("ClearRun");
	}

	private IEnumerator ClearRun() {
		yield return new WaitForSeconds(1.5f);
		int oneShotCount = 0;
		// Index 0 stays false, so the count covers real rooms only.
		foreach (bool b in mOneShot) {
			if (b) oneShotCount++;
		}
		int[] shotLog = new int[mRoomLimit];
		// Drops the unused index 0: mShotCount [0, 2, 1, 3] becomes shotLog [2, 1, 3].
		System.Array.Copy(mShotCount, 1, shotLog, 0, mRoomLimit);
		Debug.Log("[GameBase] stage clear, score " + getScore());
		SceneGame scene = gameObject.GetComponentInParents<SceneGame>();
		if (scene != null) scene.GameClear(getScore(), oneShotCount, shotLog);
	}

	private string getLeftText() {
		return mLimitType == (int)StageModel.LimitType.TIME ? UI.getLeastTimeBasic().ToString("0.0") + " s" : mBulletCount + " shots";
	}

	// スコア：クリア時に残った制限（タイムはミリ秒、ショットは弾数）
	private int getScore() {
		if (mLimitType == (int)StageModel.LimitType.TIME) {
			// A negative remainder counts as 0; the time remainder is multiplied by 100, so 12
			// gives 1200.
			return Mathf.Max(0, UI.getXLeastTime()) * 100;
		}
		return Mathf.Max(0, mBulletCount);
	}

	#endregion

	#region 制限

	public int getLimitType() { return mLimitType; }
	public int getLimitValue() { return mLimitValue; }
	public int getBoostValue() { return mBoostValue; }
	public int getBulletCount() { return mBulletCount; }

	public void setBulletCount(int count) {
		mBulletCount = count;
		Debug.Log("[GameBase] shots left " + count);
		// The count is stored even when there is no UI to update.
		if (UI == null) return;
		UI.setBulletCount();
		UI.setRankObjStatusBullet(mBulletCount);
	}

	/// <summary>
	/// 時間の計測を止める・再開する（タイム制のみ）
	/// </summary>
	public void GameBase_TimeCountStop(bool stop) {
		if (mLimitType != (int)StageModel.LimitType.TIME || UI == null) return;
		// Stopping always goes through; resuming is refused after game over or clear, or while
		// play is stopped.
		if (!stop && (mIsGameOver || mIsClear || mIsInGameStop)) return;
		UI.setIsTimeCountStop(stop);
	}

	/// <summary>
	/// 制限（時間・弾数）が尽きた：コンティニューを勧め、断られたらゲームオーバー
	/// </summary>
	public void ContinueCheck() {
		if (mIsGameOver || mIsClear || Singleton<CharacterAction>.GetInstance().getIsRoomClear()) return;	// 間に合った部屋クリアが先
		Debug.Log("[GameBase] limit over");
		// Setting this first makes any further call return early while the continue menu is open.
		mIsGameOver = true;
		mIsInGameStop = true;
		mIsBlockMove = false;
		setIsMenuItem(false);
		UI.setIsTimeCountStop(true);
		Menu_Continue.Open(mLimitType, OnContinue, OnGameOver);
	}

	private void OnContinue() {
		int value;
		if (mStage != null) {
			// Stages convert their continueValue the same way as the starting limit.
			value = ((StageModel.LimitType)mLimitType).GetActualLimitValue(mStage.continueValue);
		} else {
			value = mLimitType == (int)StageModel.LimitType.TIME ? MISSION_CONTINUE_TIME : MISSION_CONTINUE_SHOT;
		}
		// Cleared before PlayResume, because GameBase_TimeCountStop(false) refuses to resume while
		// game over is set.
		mIsGameOver = false;
		Singleton<FilterController>.GetInstance().ResetAllFilter();
		if (mLimitType == (int)StageModel.LimitType.TIME) {
			UI.TimeRecovery(value);
		} else {
			setBulletCount(value);
		}
		PlayResume();
	}

	private void OnGameOver() {
		SceneGame scene = gameObject.GetComponentInParents<SceneGame>();
		if (scene != null) scene.GameOver();
	}

	#endregion

	#region ショット・ランク

	public void AddShotCount() {
		// Counts against the current room; after GameStart, mNowRoom stays within 1 to mRoomLimit.
		mShotCount[mNowRoom]++;
	}

	public int getShotCountNowRoom() { return mShotCount[mNowRoom]; }
	public int[] getShotCountOneRoom() { return mShotCount; }

	/// <summary>
	/// 1ショットで部屋をクリアした：ボーナス（タイム制は1秒、ショット制は1発）
	/// </summary>
	public void setOneShotCount(int room) {
		// Each room's bonus is given at most once, and room numbers out of range are ignored.
		if (room < 1 || room > mRoomLimit || mOneShot[room]) return;
		mOneShot[room] = true;
		if (mLimitType == (int)StageModel.LimitType.TIME) {
			UI.OneShotRecoverTime();
		} else {
			UI.OneShotRecoverBullet();
		}
		Singleton<CharacterAction>.GetInstance().OneShotSignPlusInstantiate();
	}

	/// <summary>
	/// ★rank（1～3）の条件値（タイム制は残り秒、ショット制は残り弾数）
	/// </summary>
	public float getRankVal(int rank) {
		if (mStage == null || rank < 1 || rank > 3) return 0f;
		int condition = rank == 1 ? mStage.condition1 : rank == 2 ? mStage.condition2 : mStage.condition3;
		// Time conditions are in milliseconds, so 45000 gives 45 s; shot conditions are used as
		// they are.
		return mLimitType == (int)StageModel.LimitType.TIME ? condition / 1000f : condition;
	}

	// ★rank の条件値の、制限全体に対する割合（％）
	public float getRankPer(int rank) {
		// Example: a 5-shot condition against a limit of 10 with boost 0 gives 50%.
		return perCulc(getRankVal(rank), mLimitValue + mBoostValue);
	}

	public float perCulc(float value, float max) {
		// A max of zero or less gives 0 rather than a division by zero.
		if (max <= 0f) return 0f;
		return value / max * 100f;
	}

	#endregion

	#region ポーズ・フラグ

	// ポーズ（ポーズ画面・アイテム画面）。解除でアイテムボタンも戻す
	public void GamePause(bool pause) {
		mIsGamePause = pause;
		// The item button comes back only when play is running: not stopped, and blocks moving.
		if (!pause && !mIsInGameStop && mIsBlockMove) setIsMenuItem(true);
		if (UI != null) UI.setIsTimeCounterPause(pause);
		if (Singleton<FilterController>.GetInstance() != null) Singleton<FilterController>.GetInstance().PauseCutFilter(pause);
	}

	public bool getIsGamePause() { return mIsGamePause; }
	public bool getIsGameOver() { return mIsGameOver; }
	public bool getIsInGameStop() { return mIsInGameStop; }
	public bool getIsClearRunStart() { return mIsClearRunStart; }
	public bool getIsSkillBreak() { return mIsSkillBreak; }

	public bool getIsBlockMove() { return mIsBlockMove; }
	public void setIsBlockMove(bool value) { mIsBlockMove = value; }

	public bool getIsBlockClash() { return mIsBlockClash; }
	public void setIsBlockClash(bool value) { mIsBlockClash = value; }

	// アイテムメニューを開ける（ショットの合間）
	public bool getIsMenuItem() { return mIsMenuItem; }
	public void setIsMenuItem(bool value) {
		mIsMenuItem = value;
		if (UI != null) UI.setItemButtonAlphaChange(value);
	}

	public bool SetItemMenuOpenFlag {
		get { return mItemMenuOpen; }
		set {
			mItemMenuOpen = value;
			if (UI != null) UI.ItemMenuOpenFlag = value;
		}
	}

	// 部屋クリアでブロックの動きを止め、使用中のスキルを打ち切らせる（少しの間だけ立てる）
	public void BlockMoveStop() {
		mIsBlockMove = false;
		// Restarting the coroutine keeps mIsSkillBreak true until 0.1 s after the latest call.
		StopCoroutine("SkillBreak");
		StartCoroutine("SkillBreak");
	}

	private IEnumerator SkillBreak() {
		mIsSkillBreak = true;
		yield return new WaitForSeconds(0.1f);
		mIsSkillBreak = false;
	}

	/// <summary>
	/// wait 秒後、左から右へブロックを壊していく（BlockInfo が x と比べる）
	/// </summary>
	public void BlockBreakerStart(float wait) {
		// Any breaker already running is stopped, and the new one starts again from -2000 after
		// its wait.
		StopCoroutine("BlockBreaker");
		StartCoroutine("BlockBreaker", wait);
	}

	private IEnumerator BlockBreaker(float wait) {
		mBlockBreaker = BREAKER_START;
		yield return new WaitForSeconds(wait);
		// Stops once x reaches +2000 and then keeps that value until the next reset.
		while (mBlockBreaker < -BREAKER_START) {
			mBlockBreaker += BREAKER_SPEED * Time.deltaTime;
			yield return null;
		}
	}

	public float getBlockBreaker() { return mBlockBreaker; }

	public bool getIsBG2GateBreakAction() { return mIsBG2GateBreakAction; }
	public void setIsBG2GateBreakAction(bool value) { mIsBG2GateBreakAction = value; }
	public bool getIsBG2GateCreateAction() { return mIsBG2GateCreateAction; }
	public void setIsBG2GateCreateAction(bool value) { mIsBG2GateCreateAction = value; }

	#endregion

	#region アイテム

	public bool getItemSlot(int slot) {
		// Valid slots are 1 to 5; any other number reads as off.
		return slot >= 1 && slot < mItemSlot.Length && mItemSlot[slot];
	}

	/// <summary>
	/// アイテムスロットのオン・オフ（次のショットから効く）
	/// 1 スロー、2 ヒントレーザー、3～5 黄・赤・緑ブロックを壊せる
	/// </summary>
	public void setItemSlot(int slot, bool value) {
		// Setting a slot to the value it already has does nothing, so the side effects below run
		// only on a change.
		if (slot < 1 || slot >= mItemSlot.Length || mItemSlot[slot] == value) return;
		mItemSlot[slot] = value;
		// Slots other than slow bomb and hint laser go to CharacterAction.WeaponEnable with their
		// slot number.
		switch ((WeaponType)slot) {
		case WeaponType.SLOW_BOMB:
			if (value) {
				Singleton<CharacterAction>.GetInstance().SlowbombInstantiate(true);	// 終わりで setSlowWait
			} else {
				setSlowWait(0f);
				Singleton<CharacterAction>.GetInstance().setUseSlowBombFlag(false);
			}
			break;
		case WeaponType.HINT_LASER:
			if (value) {
				Singleton<HintLaserController>.GetInstance().HintLaserShot();
			} else {
				Singleton<HintLaserController>.GetInstance().HintLaserStop();
			}
			break;
		default:
			Singleton<CharacterAction>.GetInstance().WeaponEnable(slot, value);
			break;
		}
	}

	public float getSlowWait() { return mSlowWait; }
	public void setSlowWait(float wait) { mSlowWait = wait; }

	public void HintLaserInit() {
		setItemSlot((int)WeaponType.HINT_LASER, true);
	}

	// イベントのスローボム：止めてから演出、終わりで再開（SlowBombAnimation）
	public void SlowBombInit() {
		// Writes the slot directly instead of calling setItemSlot, so that method's SLOW_BOMB
		// branch does not run here.
		mItemSlot[(int)WeaponType.SLOW_BOMB] = true;
		mIsBlockMove = false;
		GameBase_TimeCountStop(true);
		Singleton<CharacterAction>.GetInstance().SlowbombInstantiate(false);
	}

	#endregion

	#region 生成

	public GameObject GameBase_Instantiate(string path, Transform parent, float x, float y, float z, float scaleX, float scaleY, float scaleZ, string name) {
		GameObject prefab = Resources.Load(path) as GameObject;
		if (prefab == null) {
			Debug.LogError("GameBase: no prefab " + path);
			// Returns null when the prefab is missing, and the caller has to handle that.
			return null;
		}
		return GameBase_Instantiate_GameObject(prefab, parent, x, y, z, scaleX, scaleY, scaleZ, name);
	}

	public GameObject GameBase_HitEffect(string path, Transform parent, float x, float y, float z, float scaleX, float scaleY, float scaleZ, string name) {
		return GameBase_Instantiate(path, parent, x, y, z, scaleX, scaleY, scaleZ, name);
	}

	// 親の下にワールド座標 (x, y, z)・ローカルスケールで生成
	public GameObject GameBase_Instantiate_GameObject(GameObject original, Transform parent, float x, float y, float z, float scaleX, float scaleY, float scaleZ, string name) {
		GameObject obj = Instantiate(original) as GameObject;
		obj.transform.parent = parent;
		// Position is set after parenting, so it is the exact world position whatever the parent's
		// transform; the scale is local.
		obj.transform.position = new Vector3(x, y, z);
		obj.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
		if (!string.IsNullOrEmpty(name)) obj.name = name;
		return obj;
	}

	public GameObject getCharacterDefault() { return Singleton<CharacterAction>.GetInstance().gameObject; }
	public Texture2D getMyAtlas() { return mAtlas; }

	#endregion
}
