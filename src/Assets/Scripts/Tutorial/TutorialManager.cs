/*
 * Runs the tutorial as a numbered step counter. Initialize loads the saved step, and
 * CheckTutorialStep looks that number up in the step-to-action table built by ExecuteTutorial and
 * runs the matching action. TutorialNextStep increments the counter, saves it and dispatches
 * again. The comic, movie and next-stage actions all finish by calling TutorialNextStep, so the
 * steps chain one after another. Stage steps load the game scene with a stage ID, and world-map
 * steps build the tutorial world map and keep it in worldMapObj. GetStarNum turns a stage score
 * into 1 to 3 stars using per-stage thresholds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// チュートリアルのシステムクラス
/// </summary>
public class TutorialManager : Singleton<TutorialManager>
{
	/// <summary>
	/// Set by OpenNextStage and PollingMap; PollingMap only builds a new map while this is null.
	/// </summary>
	GameObject worldMapObj;

	/// <summary>
	/// 今何のチュートリアルをしているのか
	/// </summary>
	int nowTutorialStep = -1;

	/// <summary>
	/// チュートリアルが今どの段階か
	/// </summary>
	public int NowTutorialStep { get { return nowTutorialStep; } }

	/// <summary>
	/// チュートリアルが今どの段階か
	/// </summary>
	public Tutorial.TutorialStep NowTutorialStepID { get { return (Tutorial.TutorialStep)nowTutorialStep; } }

	static System.Action abn;

	List<LocalStarCount> starCountData = new List<LocalStarCount>();

	/// <summary>
	/// マージしたかどうか
	/// </summary>
	public static bool marge = false;

	protected override void Initialize()
	{
		base.Initialize();
		//今のチュートリアル状況を取得
		nowTutorialStep = TutorialSaveData.i_TutorialData;

		// Creates three threshold entries, indexed 0 to 2, one per tutorial stage: 15000 points
		// for two stars and 30000 for three.
		for(int i = 0;i < 3;i ++)
		{
			starCountData.
				Add(new LocalStarCount(){starTwo = 15000,starThree = 30000});
		}
	}

    public static void CreateTutorialManager()
    {
        // Returns without creating anything when an instance already exists. Otherwise it adds the
        // component to a new object under the MenuManager's parent.
        if (Instance != null)
        {
            return;
        }

        var go = new GameObject("TutorialManager");
        go.transform.parent = Singleton<MenuManager>.Instance.transform.parent;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.AddComponent<TutorialManager>();
    }

	//次のステップへ
	public void TutorialNextStep()
	{
		nowTutorialStep ++;

		// The counter still moves past TutorialEnd, but no save or dispatch happens. For example,
		// calling this at TutorialEnd leaves the counter at TutorialEnd+1 and runs nothing.
		if (nowTutorialStep > (int)Tutorial.TutorialStep.TutorialEnd)
        {
            return;
        }

		//セーブ
		TutorialSaveData.TutorialSave(NowTutorialStepID);
		CheckTutorialStep();
	}

	public void CheckTutorialStep()
	{
		Debug.Log("CheckTutorialStep:" + SceneTutorial.TutorialDebugDisp(NowTutorialStepID.ToString()));
		// ExecuteTutorial is lazy, so entries after the first match are never created. The last
		// entry sets no key, so its key defaults to enum value 0 and it matches step 0.
		var tutorialAction = ExecuteTutorial().FirstOrDefault(arg =>{
			return (int)arg.key == nowTutorialStep;
		});

		// With no entry for the step, only a warning is logged and the step chain stops here.
		if(tutorialAction == null)
		{
			Debug.LogWarning("Tutorial Action: null");

			return;
		}
		tutorialAction.action();
	}

	class TutorialAction
	{
		public Tutorial.TutorialStep key;
		public System.Action action;

	}
	IEnumerable<TutorialAction> ExecuteTutorial()
	{
		yield return new TutorialAction(){key = Tutorial.TutorialStep.TutorialEnd,action = TutorialEnd,};

		yield return new TutorialAction(){key = Tutorial.TutorialStep.ItemDispComic,	action = TutorialFinishComic,};

		yield return new TutorialAction(){key = Tutorial.TutorialStep.CreateUserData,		action = CreateUserData,};

		yield return new TutorialAction(){key = Tutorial.TutorialStep.OnTitle,	action = OnTitle,};

		yield return new TutorialAction(){key = Tutorial.TutorialStep.PlayMovie,	action = PlayMovie,};

		yield return new TutorialAction(){key = Tutorial.TutorialStep.PlayThirdStage,	action = PlayStage,};

		yield return new TutorialAction(){key = Tutorial.TutorialStep.SecondWorldMap,	action = PollingMap,};

		yield return new TutorialAction(){key = Tutorial.TutorialStep.ClearSecondStage,	action = OpenNextStage,};

		yield return new TutorialAction(){key = Tutorial.TutorialStep.PlaySecondStage,	action = PlayStage,};

		yield return new TutorialAction(){key = Tutorial.TutorialStep.FirstWorldMap,		action = PollingMap,};

		yield return new TutorialAction(){key = Tutorial.TutorialStep.ClearFirstStage,	action = OpenNextStage,};

		yield return new TutorialAction(){key = Tutorial.TutorialStep.PlayFirstStage,	action = PlayStage,};

		yield return new TutorialAction(){action = StartComic,};
	}

	/// <summary>
	/// Used by all three play steps. Each helper checks the current step, so only the stage that
	/// matches it is loaded.
	/// </summary>
	void PlayStage()
	{
		FirstStage();
		SecondStage();
		ThirdStage();
	}
	void FirstStage()
	{
		if(NowTutorialStepID != Tutorial.TutorialStep.PlayFirstStage)	return;

        TutorialGameInfo tutorialInfo = new TutorialGameInfo()
        {
            stageID = 1,
        };

        SceneGame.CleanLoad(tutorialInfo);
	}
	void SecondStage()
	{
		if(NowTutorialStepID != Tutorial.TutorialStep.PlaySecondStage)	return;

        TutorialGameInfo tutorialInfo = new TutorialGameInfo()
        {
            stageID = 2,
        };

        SceneGame.CleanLoad(tutorialInfo);
	}

	void ThirdStage()
	{
		if(NowTutorialStepID != Tutorial.TutorialStep.PlayThirdStage)	return;

        TutorialGameInfo tutorialInfo = new TutorialGameInfo()
        {
            stageID = 3,
        };

        SceneGame.CleanLoad(tutorialInfo);
	}

	/// <summary>
	/// ClearStage is read while still on the clear step, and only after the map is built does the
	/// counter advance to the world-map step.
	/// </summary>
	void OpenNextStage()
	{
		Singleton<gameSoundBase>.Instance.PlayBGM(gameSoundBase.bgmID.INGAME_REMAINS);
		worldMapObj = Singleton<TutorialData>.Instance.CreateTutorialWorldMap(ClearStage);

		TutorialNextStep();
	}

	/// <summary>
	/// Covers reaching a world-map step without OpenNextStage, for example after a reload. The map
	/// is built only if none exists.
	/// </summary>
	void PollingMap()
	{
		if(worldMapObj == null)
		{
			Singleton<gameSoundBase>.Instance.PlayBGM(gameSoundBase.bgmID.INGAME_REMAINS);
			worldMapObj = Singleton<TutorialData>.Instance.CreateTutorialWorldMap(ClearStage);
		}
	}

	/// <summary>
	/// Maps the step to the index of the cleared stage. Steps up to FirstWorldMap give 0, steps up
	/// to SecondWorldMap give 1, and any later step gives 2.
	/// </summary>
	int ClearStage
	{
		get
		{
			if(NowTutorialStepID <= Tutorial.TutorialStep.FirstWorldMap)
			{
				return 0;
			}
			else if(NowTutorialStepID <= Tutorial.TutorialStep.SecondWorldMap)
			{
				return 1;
			}
			return 2;
		}
	}

	void PlayMovie()
	{
		// When CommonFade reports IsFade the movie step continues at once; otherwise it fades in
		// over 1 second first.
		if(Singleton<CommonFade>.Instance.IsFade)
		{
			Movie();
			return;
		}
		Singleton<CommonFade>.Instance.FadeIn(Movie,1f);
	}

	void Movie()
	{
        if (!CookieManager.HasCookie())
        {
        }

		TutorialNextStep();
	}

	/// <summary>
	/// Loads the Title scene, after a 1-second fade-in unless IsFade is set. This step does not
	/// advance the counter itself.
	/// </summary>
	void OnTitle()
	{
		if (Singleton<CommonFade>.Instance.IsFade)
		{
			Singleton<SceneLoader>.Instance.CleanLoad("Title");
			return;
		}

		Singleton<CommonFade>.Instance.FadeIn(() => {
			Singleton<SceneLoader>.Instance.CleanLoad("Title");
		},1f);
	}

	void CreateUserData()
	{

	}
		
	/// <summary>
	/// The step advances only when the comic calls TutorialFinishComicEnd on close.
	/// </summary>
	void TutorialFinishComic()
	{
		Singleton<ComicManager>.Instance.Open<Comic_ItemTutorial>(
			TutorialFinishComicEnd
		);
	}

	void TutorialFinishComicEnd()
	{
		Debug.Log("漫画２終了");
		TutorialNextStep();
	}

	void TutorialEnd()
	{
	}

	/// <summary>
	/// Resets the saved star counts for stage IDs 1 to 3 and the tutorial money to 0. It then opens
	/// the opening comic after an immediate fade-out, and EndCommic advances the step.
	/// </summary>
	void StartComic()
	{
		Singleton<gameSoundBase>.Instance.PlayBGM(gameSoundBase.bgmID.INGAME_REMAINS);
		for(var i = 1;i < 4;i ++)
		{
			TutorialSaveData.SaveTutorialStageStarCount(i,0);
		}

		Singleton<CommonFade>.Instance.FadeOut(() =>{
			Singleton<ComicManager>.Instance.Open<Comic_Opening>(EndCommic);
		},0f);

		TutorialSaveData.SaveTutorialMoney(0);
	}

	public void EndCommic()
	{


		TutorialNextStep();
	}

	public void ReturnTutorialWorld()
	{
		Singleton<SceneLoader>.Instance.CleanLoad("Tutorial");
	}

	/// <summary>
	/// stageIndex is 0-based (0 to 2), unlike the 1-based stage IDs. For example, 20000 gives 2
	/// stars, 30000 gives 3 and 14999 gives 1.
	/// </summary>
	public int GetStarNum(int stageIndex,int score)
	{
		if(starCountData[stageIndex].starThree <= score)
		{
			return 3;
		}
		else if(starCountData[stageIndex].starTwo <= score)
		{
			return 2;
		}
		return 1;
	}

	class LocalStarCount
	{
		public int starOne;
		public int starTwo;
		public int starThree;
	}

}
