/*
 * Shows the stage result screen. Open packs the stage, score, star count, previous rank, money
 * held before play and any newly earned equipment into a payload, and OnOpened copies that payload
 * into fields. OnOpened then fills the score labels, new-record marker, stage type icon and money
 * digits, and starts the star coroutine. Controller input is switched off during setup and turned
 * back on by the title-bar and star animations. Each exit button closes the menu with an onClose
 * callback that either reloads the world scene or opens Menu_StageInfo for a retry or the next
 * stage. With a Facebook connection, the friend ranking is fetched, and a new first place can
 * offer a wall post.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Menu_Result : MenuBase
{
	/// <summary>
	/// Carries the arguments of Open through MenuManager as the payload object, which OnOpened
	/// reads back.
	/// </summary>
	private class OpenArgs
	{
		public StageModel stageInfo;

		public int score;

		public int star;

		public int previewRank;

		public int iMoney;

		public EquipmentModel newEquipment;
	}

	[Serializable]
	public class MoneyCountAnim
	{
		public GameObject m_PrefabMoney;

		public Transform m_CurrentStartPos;

		public Transform m_AddStartPos;

		public Transform m_TotalPos;

		private string textString = "result_number_{0}";

		/// <summary>
		/// The gained amount is the cached user's money minus haveMoney. For example, haveMoney 120
		/// and user money 150 give rows of 120, 30 and 150. Nothing is drawn when there is no
		/// cached user.
		/// </summary>
		public void SetMoney(int haveMoney)
		{
			UserModel user = ModelCacheHelper.GetUser();
			if (user == null)
			{
				return;
			}
			int money = user.my.money;
			CreateCurrentMoney(haveMoney);
			CreateAddMoney(money - haveMoney);
			CreateTotalMoney(money);
			StartAnimation();
		}

		private void CreateCurrentMoney(int haveMoney)
		{
			CreateMoneyObject(m_CurrentStartPos, haveMoney);
		}

		private void CreateAddMoney(int addMoney)
		{
			CreateMoneyObject(m_AddStartPos, addMoney);
		}

		private void CreateTotalMoney(int totalMoney)
		{
			CreateMoneyObject(m_TotalPos, totalMoney);
		}

		/// <summary>
		/// Digits are laid out right to left, least significant first. For 305 the loop runs three
		/// times and places 5, 0 and 3 at x = 0, -32 and -64. A money of 0 gives one "0" digit.
		/// </summary>
		private void CreateMoneyObject(Transform parent, int money)
		{
			int length = money.ToString().Length;
			int rest = money;
			for (int i = 0; i < length; i++)
			{
				exSprite digitSprite = CreateGameObject(parent, i);
				int digit = rest % 10;
				rest /= 10;
				digitSprite.SetSprite(digitSprite.atlas, digitSprite.atlas.GetIndexByName(string.Format(textString, digit)));
				digitSprite.Commit();
			}
		}

		private exSprite CreateGameObject(Transform parent, float index)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(m_PrefabMoney) as GameObject;
			gameObject.transform.parent = parent;
			// Each further digit index moves the sprite 32 units left of the parent's origin.
			gameObject.transform.localPosition = new Vector3(-32f * index, 0f, -1f);
			return gameObject.GetComponent<exSprite>();
		}

		private void StartAnimation()
		{
			m_CurrentStartPos.GetComponent<UIAnim_ResultMoney>().StartScaleAnimation();
			m_AddStartPos.GetComponent<UIAnim_ResultMoney>().StartScaleAnimation();
			m_TotalPos.GetComponent<UIAnim_ResultMoney>().StartScaleAnimation();
		}
	}

	[SerializeField]
	private EX2D_Label m_LabelScore;

	[SerializeField]
	private EX2D_Label m_LabelBestScore;

	[SerializeField]
	private Transform m_UINewRecord;

	[SerializeField]
	private Transform m_UIFBOffline;

	[SerializeField]
	private GameObject[] m_UIStars;

	[SerializeField]
	private Transform m_ButtonNext;

	[SerializeField]
	private Transform m_ButtonRetry;

	[SerializeField]
	private exSprite m_StageTypeIcon;

	[SerializeField]
	private UI_StageRanking m_ListRanking;

	[SerializeField]
	private MoneyCountAnim m_Money;

	[SerializeField]
	private List<EX2D_Label> m_BestScoreLabels;

	[SerializeField]
	private GameObject m_PrefabStarEffect;

	[SerializeField]
	private GameObject m_KamcordButton;

	[SerializeField]
	private GameObject m_Jewels;

	private StageModel mStageInfo;

	private int mScore;

	private int mStar;

	private int mPreviewRank;

	private int mHaveMoney;

	private EquipmentModel mNewEquipment;

	public static void Open(StageModel stageInfo, int score, int star, int previewRank, int money, EquipmentModel newEquipment)
	{
		Singleton<MenuManager>.GetInstance().Open<Menu_Result>(new OpenArgs
		{
			stageInfo = stageInfo,
			score = score,
			star = star,
			previewRank = previewRank,
			iMoney = money,
			newEquipment = newEquipment
		}, null);
	}

	public override void OnOpened()
	{
		base.OnOpened();
		OpenArgs openArgs = payloadObject as OpenArgs;
		mStageInfo = openArgs.stageInfo;
		mScore = openArgs.score;
		mStar = openArgs.star;
		mPreviewRank = openArgs.previewRank;
		mHaveMoney = openArgs.iMoney;
		mNewEquipment = openArgs.newEquipment;
		// The stage model holds the stars stored before this play, so zero stars counts as a first
		// clear. A first clear hides Retry and keeps Next; otherwise Next is hidden.
		if (mStageInfo.star == 0)
		{
			m_ButtonRetry.gameObject.SetActive(false);
		}
		else
		{
			m_ButtonNext.gameObject.SetActive(false);
		}
		// Only a strictly greater score counts as a record. When it does, the separate best-score
		// labels are switched off.
		bool newRecord = mScore > mStageInfo.score;
		m_UINewRecord.gameObject.SetActive(newRecord);
		if (newRecord)
		{
			foreach (EX2D_Label labelScore in m_BestScoreLabels)
			{
				labelScore.enabled = false;
			}
		}
		string bestScoreLabel = "BEST SCORE: ";
		int bestScore = Mathf.Max(mScore, mStageInfo.score);
		// Only the TIME and SHOT limit types write the labels; any other type leaves them as they
		// were.
		switch ((StageModel.LimitType)mStageInfo.limitType)
		{
		case StageModel.LimitType.TIME:
			m_LabelScore.text = TimeFormat.ToString(mScore);
			m_LabelBestScore.text = bestScoreLabel + TimeFormat.ToString(bestScore);
			break;
		case StageModel.LimitType.SHOT:
			m_LabelScore.text = mScore.ToString();
			m_LabelBestScore.text = bestScoreLabel + bestScore.ToString();
			break;
		}
		StartCoroutine(SetStarCount());
		// Every limit type other than TIME gets the shot icon.
		string indexName = ((mStageInfo.limitType != (int)StageModel.LimitType.TIME) ? "gameUI_icon_shot" : "gameUI_icon_time");
		m_StageTypeIcon.SetSprite(m_StageTypeIcon.atlas, m_StageTypeIcon.atlas.GetIndexByName(indexName));
		m_StageTypeIcon.Commit();
		if (API_UserConnectFacebook.IsConnected)
		{
			getFriendStageRanking();
		}
		// This connecting animation is ended by InstantiateStar. Input stays off until
		// OnTitleBarAnimComp or the star coroutines turn it back on.
		Singleton<ConnectingAnimation>.Instance.StartAnimation();
		ControllerEnabled = false;
		GetComponentInChildren<UIAnimBase>().enabled = true;
		m_Money.SetMoney(mHaveMoney);
		Destroy(m_KamcordButton);
		Vector3 localPosition = m_Jewels.transform.localPosition;
		localPosition.y = 90f;
		m_Jewels.transform.localPosition = localPosition;
	}

	public override void OnTitleBarAnimComp()
	{
		base.OnTitleBarAnimComp();
		ControllerEnabled = true;
	}

	/// <summary>
	/// Returns an action that fades in and then reloads the world at the given stage.
	/// Menu_StageInfo receives it as its cancel action.
	/// </summary>
	private static Action fadeToWorldDelegate(int lastPlayedStageId, EquipmentModel newEquipment)
	{
		return delegate
		{
			Singleton<CommonFade>.Instance.FadeIn(delegate
			{
				SceneWorld.CleanLoad(lastPlayedStageId, newEquipment);
			});
		};
	}

	public override void OnButtonPressed(EX2D_Button iButton)
	{
		// These values are read when the button is pressed, so the close callback uses them and
		// not later field values.
		int lastPlayedStageId = mStageInfo.id;
		bool firstClear = mStageInfo.star == 0;
		EquipmentModel newEquipment = mNewEquipment;
		Action fadeToWorld = fadeToWorldDelegate(mStageInfo.id, mNewEquipment);
		switch (iButton.name)
		{
		case BackKeyName:
		case "btn_close":
		case "btn_world":
			ControllerEnabled = false;
			Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.CANCEL);
			Singleton<CommonFade>.Instance.FadeIn(delegate
			{
				onClose = delegate
				{
					// A first clear reloads the world with the GOTO_NEXT effect; otherwise no
					// effect is used.
					SceneWorld.CleanLoad(firstClear ? World_Main.OpenEffect.GOTO_NEXT : World_Main.OpenEffect.NONE, lastPlayedStageId, newEquipment);
				};
				Close();
			});
			break;
		case "btn_retry":
			ControllerEnabled = false;
			Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.BTN_OK);
			// Retry reopens the same stage's info, and cancelling it returns to the world at this
			// stage.
			OpenStageInfo(fadeToWorld, mStageInfo.id);
			break;
		case "btn_next":
			PushedNextButton(iButton);
			break;
		case "btn_fb":
			Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.BTN_OK);
			if (API_UserConnectFacebook.IsConnected)
			{
				getFriendStageRanking();
			}
			else
			{
				FacebookConnectHelper.ConnectFacebook(getFriendStageRanking);
			}
			break;
		}
	}

	/// <summary>
	/// New equipment, or clearing the last stage of the user's current world, sends the player to
	/// the world with GOTO_AND_OPEN_NEXT. Otherwise the next stage's info opens, and cancelling it
	/// returns to the world at id + 1.
	/// </summary>
	private void PushedNextButton(EX2D_Button iButton)
	{
		int nextStageId = mStageInfo.id + 1;
		Action backToWorld = fadeToWorldDelegate(nextStageId, mNewEquipment);
		Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.BTN_START);
		if (mNewEquipment != null)
		{
			ControllerEnabled = false;
			Singleton<CommonFade>.Instance.FadeIn(GotoWorldGetSuits);
			return;
		}
		WorldModel worldModel = ModelCacheHelper.GetWorldList().StageToWorld(mStageInfo.id);
		MyModel my = ModelCacheHelper.GetUser().my;
		if (worldModel.id == my.worldId && worldModel.lastStageId == mStageInfo.id)
		{
			ControllerEnabled = false;
			Singleton<CommonFade>.Instance.FadeIn(delegate
			{
				GotoWorldGetSuits();
			});
		}
		else
		{
			OpenStageInfo(backToWorld, nextStageId);
		}
	}

	/// <summary>
	/// Loads the world at the current stage id, not the next one, and lets the GOTO_AND_OPEN_NEXT
	/// effect move forward.
	/// </summary>
	private void GotoWorldGetSuits()
	{
		onClose = delegate
		{
			SceneWorld.CleanLoad(World_Main.OpenEffect.GOTO_AND_OPEN_NEXT, mStageInfo.id, mNewEquipment);
		};
		Close();
	}

	private void OpenStageInfo(Action backToWorld, int stageID)
	{
		ControllerEnabled = false;
		StartCoroutine(WaitOpeningStageInfo(backToWorld, stageID));
	}

	/// <summary>
	/// Waits one frame, then closes with an onClose that opens Menu_StageInfo for the given stage.
	/// </summary>
	private IEnumerator WaitOpeningStageInfo(Action backToWorld, int stageID)
	{
		yield return null;
		onClose = delegate
		{
			Menu_StageInfo.Open(stageID, backToWorld);
		};
		Close();
	}

	private void getFriendStageRanking()
	{
		API_FriendStageRanking.Connect(mStageInfo.id, onFriendStageRanking, Dialog_NetworkError.CreateErrorHandler());
	}

	/// <summary>
	/// The offline panel is hidden and the list filled first. With one entry or none, nothing more
	/// happens. For example, previewRank 2 and a looked-up rank of 1 lead to postToWall.
	/// </summary>
	private void onFriendStageRanking(StageRankingListModel result)
	{
		m_UIFBOffline.gameObject.SetActive(false);
		m_ListRanking.Init(mStageInfo, result);
		if (result.Count <= 1)
		{
			return;
		}
		FacebookProfileModel facebookProfileModel = ModelCacheHelper.LoadFacebookMyProfile();
		StageRankingModel stageRankingModel = result[facebookProfileModel.uid];
		if (stageRankingModel != null && mPreviewRank != 1 && stageRankingModel.rank == 1)
		{
			postToWall();
		}
	}

	/// <summary>
	/// Input stays off until the confirm dialog is answered and, when the player accepts, until the
	/// post callback runs.
	/// </summary>
	private void postToWall()
	{
		ControllerEnabled = false;
		FacebookPostToWallHelper.ConfirmPostRank1(mStageInfo.id, delegate(bool isOK)
		{
			if (isOK)
			{
				FacebookPostToWallHelper.PostRank1(mStageInfo.id, delegate
				{
					ControllerEnabled = true;
				});
			}
			else
			{
				ControllerEnabled = true;
			}
		});
	}

	protected override bool OnTouchMoved(Vector3 inputPosition, Vector3 deltaPosition)
	{
		m_ListRanking.Scroll(inputPosition, deltaPosition);
		return true;
	}

	/// <summary>
	/// Waits 0.175 seconds per star without spawning anything, so a spawnNum of 3 takes about 0.525
	/// seconds and 0 finishes at once. It then runs Review on a first clear, sets animEnd to 1 and
	/// turns input back on.
	/// </summary>
	private IEnumerator InstantiateStar(int spawnNum)
	{
		Singleton<ConnectingAnimation>.Instance.EndAnimation();
		float timer = 0f;
		for (int i = 0; i < spawnNum; i++)
		{
			while (timer < 0.175f)
			{
				timer += Time.deltaTime;
				yield return null;
			}
			timer = 0f;
		}
		if (mStageInfo.star == 0)
		{
			Review();
		}
		animEnd = 1;
		ControllerEnabled = true;
	}

	private void Review()
	{
		// Only stages 3 and 21 trigger this, and only while the "Review" preference is not 1.
		if (mStageInfo.id == 3 || mStageInfo.id == 21)
		{
			if (PlayerPrefs.GetInt("Review") == 1)
			{
				return;
			}
			Native.goReview();
		}
	}

	public void StartStar()
	{
		StartCoroutine(InstantiateStar(mStar));
	}

	/// <summary>
	/// For example, 75.5 seconds gives 75 total seconds, so 1 minute, 15 seconds and 50 hundredths,
	/// which formats as "01:15:50".
	/// </summary>
	private static string timeString(float timeSec)
	{
		int totalSeconds = Mathf.FloorToInt(timeSec);
		int minutes = totalSeconds / 60;
		int seconds = totalSeconds % 60;
		int hundredths = Mathf.FloorToInt((timeSec - totalSeconds) * 100f);
		return $"{minutes:D2}:{seconds:D2}:{hundredths:D2}";
	}

	/// <summary>
	/// Hides every star object, then every 0.25 seconds places one effect at the next star's
	/// position. mStar must not exceed m_UIStars.Length, or the index goes out of range.
	/// </summary>
	private IEnumerator SetStarCount()
	{
		ControllerEnabled = false;
		foreach (GameObject tmpStar in m_UIStars)
		{
			tmpStar.SetActive(false);
		}
		float timer = 0f;
		for (int i = 0; i < mStar; i++)
		{
			while (timer < 0.25f)
			{
				yield return null;
				timer += Time.deltaTime;
			}
			timer = 0f;
			GameObject starEffect = Instantiate(m_PrefabStarEffect) as GameObject;
			starEffect.transform.parent = m_UIStars[i].transform.parent;
			starEffect.transform.localPosition = m_UIStars[i].transform.localPosition;
			Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.VALUESTAR);
		}
		ControllerEnabled = true;
	}
}
