/*
 * Keeps tutorial progress in PlayerPrefs as strings: the current step, per-stage star counts,
 * per-stage "score,oneShot" pairs, and money. Every save writes to disk at once with
 * PlayerPrefs.Save. Loaders parse with int.TryParse, which sets its result to 0 on failure, so a
 * missing or malformed value reads back as 0, not -1.
 */
using UnityEngine;

public static class TutorialSaveData
{
	static string tutorialSaveKeyName = "TutorialSave";
	static string tutorialStageInfoKeyName = "TutorialStarCountSave";
	static string tutorialStageScoreKeyName = "TutorialScoreSave";
	static string tutorialMoneyKeyName = "TutorialMoneySave";

	//セーブする
	public static bool TutorialSave(Tutorial.TutorialStep step)
	{
		int currentStepNum = i_TutorialData;

		int nextStepNum = (int)step;
		//今の状況がから、しようとするステップが以下のステップなら実行しない
		if(currentStepNum >= nextStepNum)
		{
			return false;
		}

		PlayerPrefs.SetString(tutorialSaveKeyName,nextStepNum.ToString());
		PlayerPrefs.Save();
		return true;
	}

	public static Tutorial.TutorialStep TutorialData
	{
		get
		{
			// A missing key gives an empty string, which parses to step 0.
			string str = PlayerPrefs.GetString(tutorialSaveKeyName);
			int stepNum = -1;
			int.TryParse(str,out stepNum);
			return (Tutorial.TutorialStep)stepNum;
		}
	}

	/// <summary>
	/// min0のマジナンバー検知装置。default
	/// </summary>
	public static void InitTutorialStep()
	{
		// Writes step 0 directly, skipping TutorialSave's forward-only check, so it can reset
		// progress.
		PlayerPrefs.SetString(tutorialSaveKeyName,"0");
		PlayerPrefs.Save();
	}

	/// <summary>
	/// チュートリアルデータをマジナンバー変換
	/// </summary>
	/// <value>The I tutorial data.</value>
	public static int i_TutorialData
	{
		get
		{
			return (int)TutorialData;
		}
	}

	//ステージ毎のスターカウントを保存&読み込む処理
	/// <summary>
	/// ステージ毎のスターカウントを保存
	/// </summary>
	public static void SaveTutorialStageStarCount(int stageID,int starCount)
	{
		// For example, stage 2 uses the key "TutorialStarCountSave2:".
		string key = tutorialStageInfoKeyName + stageID.ToString() + ":";

		PlayerPrefs.SetString(key,starCount.ToString());
		PlayerPrefs.Save();
	}

	/// <summary>
	/// ステージ毎のスターカウントを読み込む処理
	/// </summary>
	public static int LoadTutorialStageStarCount(int stageID)
	{
		string key = tutorialStageInfoKeyName + stageID.ToString() + ":";
		string str = PlayerPrefs.GetString(key);

		// Values written by SaveTutorialStageStarCount are bare numbers, so this removes nothing
		// from them.
		str = str.Replace(key,string.Empty);
		int starCount = -1;
		int.TryParse(str,out starCount);

		return starCount;
	}

	//ステージ毎のスコアを保存と読み込む処理
	public static void SaveTutorialStageScore(int stageID, int score, int oneShotCount)
	{
		string key = tutorialStageScoreKeyName + stageID.ToString() + ":";
		// For example, score 12000 with oneShot 3 is stored as "12000,3".
		string save = score.ToString() + "," + oneShotCount.ToString();   // コンマ区切りでスコアとワンショットを保存

		PlayerPrefs.SetString(key, save);
		PlayerPrefs.Save();
	}

	public static int LoadTutorialStageScore(int stageID)
	{
		string key = tutorialStageScoreKeyName + stageID.ToString() + ":";
		string str = PlayerPrefs.GetString(key);

		str = str.Replace(key, string.Empty);
		// Keeps only the text before the first comma, so "12000,3" becomes "12000". With no comma,
		// the whole string is kept.
		int n = str.IndexOf(',');
		if (n >= 0)
		{
			str = str.Substring(0, n);
		}
		Debug.LogWarning("Score:"+ str);
		int value = -1;
		int.TryParse(str, out value);

		return value;

	}

	//ワンショットを読み込みデータリターン
	public static int LoadTutorialStageOneShot(int stageID)
	{
		string key = tutorialStageScoreKeyName + stageID.ToString() + ":";
		string str = PlayerPrefs.GetString(key);

		str = str.Replace(key, string.Empty);
		// IndexOf returns -1 when there is no comma, so Substring(0) keeps the whole string.
		// "12000,3" becomes "3", and an empty value parses to 0.
		int n = str.IndexOf(',');
		str = str.Substring(n + 1);
		Debug.LogWarning("OneShot:" + str);
		int value = -1;
		int.TryParse(str, out value);

		return value;

	}

	//チュートリアルにおけるお金を保存&読み込む処理
	public static void SaveTutorialMoney(int tutorialMoney)
	{
		PlayerPrefs.SetString(tutorialMoneyKeyName,tutorialMoney.ToString());
		PlayerPrefs.Save();
	}

	public static int LoadTutorialMoney()
	{
		string str = PlayerPrefs.GetString(tutorialMoneyKeyName);

		str = str.Replace(tutorialMoneyKeyName,string.Empty);
		int money = -1;
		int.TryParse(str,out money);

		return money;
	}

}
