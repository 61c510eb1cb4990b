/*
 * Root of the game scene. The static CleanLoad overloads pack stage, mission or tutorial data into
 * an object array for SceneLoader, and Open unpacks that array by position. Open either starts the
 * tutorial dummy game or instantiates the GameBase prefab and calls GameStart. When play ends,
 * GameBase calls GameClear or GameOver here, which report to the server or open the matching menu.
 */
using UnityEngine;
using System;

/// <summary>
/// ゲームのシーンのルート
/// ステージ・ミッション・チュートリアルを開き、終わったら結果の画面を出す
/// </summary>
public class SceneGame : MonoBehaviour
{
	const string GAME_PREFAB = "Prefabs/Game/GameBase";
	const string TUTORIAL_PREFAB = "Prefabs/Game/TutorialDummyGame";

	// HUD を映すカメラ
	[SerializeField] Camera m_UICamera;

	private StageModel mStageInfo;
	private MissionModelWrapper mMissionInfo;
	private int mRank;
	private int mMoney;

	public static void CleanLoad(StageModel stage, EquipmentModel equipment, Texture2D atlas, int boostValue, int rank, int money)
	{
		Singleton<SceneLoader>.GetInstance().CleanLoad("Game", new object[] { stage, equipment, atlas, boostValue, rank, money });
	}

	public static void CleanLoad(MissionModelWrapper mission, EquipmentModel equipment, Texture2D atlas)
	{
		Singleton<SceneLoader>.GetInstance().CleanLoad("Game", new object[] { mission, equipment, atlas });
	}

	public static void CleanLoad(TutorialGameInfo tutorialInfo)
	{
		Singleton<SceneLoader>.GetInstance().CleanLoad("Game", new object[] { tutorialInfo });
	}

	private void Open(object[] parameters)
	{
		// Sets the time scale back to 1 before anything is created.
		Time.timeScale = 1f;
		// The first element picks the mode (tutorial, stage or mission), and the array layout has
		// to match the CleanLoad overload that built it.
		var tutorial = parameters[0] as TutorialGameInfo;
		if (tutorial != null)
		{
			var dummy = PrefabHelper.Instantiate(Resources.Load(TUTORIAL_PREFAB) as GameObject, gameObject);
			dummy.GetComponent<TutorialDummyGame>().InitDummyData(tutorial.stageID);
			return;
		}

		mStageInfo = parameters[0] as StageModel;
		mMissionInfo = parameters[0] as MissionModelWrapper;
		int boostValue = 0;
		if (mStageInfo != null)
		{
			// Only stage arrays have indices 3 to 5; a mission array has 3 elements, so its boost
			// stays 0.
			boostValue = (int)parameters[3];
			mRank = (int)parameters[4];
			mMoney = (int)parameters[5];
		}

		var game = PrefabHelper.Instantiate(Resources.Load(GAME_PREFAB) as GameObject, gameObject);
		game.GetComponentInChildren<GameUIManager>().GUICamera = m_UICamera;
		// Elements 1 and 2 hold equipment and atlas for both stage and mission arrays.
		game.GetComponent<GameBase>().GameStart(mStageInfo, mMissionInfo, parameters[1] as EquipmentModel, parameters[2] as Texture2D, boostValue);
		Singleton<CommonFade>.GetInstance().FadeOut(null, 0.5f);
	}

	/// <summary>
	/// ポーズ画面を開き、閉じたら onResume
	/// </summary>
	public void FloorPause(int boostValue, Action onResume)
	{
		// A mission takes precedence over the stage info.
		if (mMissionInfo != null)
		{
			Menu_Pause.Open(mMissionInfo, boostValue, onResume);
		}
		else
		{
			Menu_Pause.Open(mStageInfo, boostValue, onResume);
		}
	}

	public MissionModelWrapper getMissionInfo()
	{
		return mMissionInfo;
	}

	// HUD 背景の横のビューポート位置（中央）
	public float getUIviewpotX()
	{
		return 0.5f;
	}

	/// <summary>
	/// 全部屋クリア：サーバーに送って結果画面へ
	/// </summary>
	public void GameClear(int score, int oneShotCount, int[] shotLog)
	{
		Singleton<ConnectingAnimation>.GetInstance().StartAnimation();
		// On a network error the handler calls GameClear again with the same score and logs.
		Action<string> onError = Dialog_NetworkError.CreateErrorHandler(() => GameClear(score, oneShotCount, shotLog));
		if (mStageInfo != null)
		{
			API_StageClear.Connect(mStageInfo.id, score, oneShotCount, shotLog, result =>
			{
				Singleton<ConnectingAnimation>.GetInstance().EndAnimation();
				// Equipment with id 0 or less counts as no new equipment.
				var newEquipment = result.equipment != null && result.equipment.id > 0 ? result.equipment : null;
				Menu_Result.Open(mStageInfo, score, result.star, mRank, mMoney, newEquipment);
			}, onError);
		}
		else if (mMissionInfo.Type == MissionModelWrapper.MissionType.EVENT_MISSION)
		{
			API_EventMissionClear.Connect(oneShotCount, shotLog, result => onMissionClear(), onError);
		}
		else
		{
			API_MissionClear.Connect(oneShotCount, shotLog, result => onMissionClear(), onError);
		}
	}

	private void onMissionClear()
	{
		Singleton<ConnectingAnimation>.GetInstance().EndAnimation();
		Menu_MissionClear.Open(mMissionInfo);
	}

	/// <summary>
	/// コンティニューしなかった：ゲームオーバー画面へ
	/// </summary>
	public void GameOver()
	{
		if (mMissionInfo != null)
		{
			Menu_MissionFail.Open();
		}
		else
		{
			// With no mission, mStageInfo has to be set.
			Menu_GameOver.Open(mStageInfo.id, 0);
		}
	}
}
