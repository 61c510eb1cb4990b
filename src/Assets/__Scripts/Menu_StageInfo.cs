/*
 * Shows a stage's details before play and starts the game. OnOpened reads the stage id payload,
 * turns input off and requests the stage info; onSuccessStageInfo fills in the clear condition,
 * best score and stars, then turns input back on. UI_SuitsSelect chooses a suit, and the start
 * button is enabled only when the user's money covers that suit's cost. Start loads the suit
 * atlas, calls API_StagePlay, then fades and closes with an onClose that loads the game scene.
 * While the tutorial step is before OnTitle, buttons go to the tutorial handler instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Menu_StageInfo : MenuBase, UI_SuitsSelect.IIconProvider
{
	public List<exSprite> stars = new List<exSprite>();

	[SerializeField]
	private exSprite m_SpriteClearCondition;

	[SerializeField]
	private EX2D_Label m_LabelClearCondition;

	[SerializeField]
	private EX2D_Label m_LabelBestScore;

	[SerializeField]
	private GameObject m_FBOffline;

	[SerializeField]
	private UI_StageRanking m_ListRanking;

	[SerializeField]
	private EX2D_Button m_StartButton;

	private UI_SuitsSelect mSuitsSelect;

	private int mStageId;

	/// <summary>
	/// The user's own rank from the friend ranking. It stays 0 if no ranking arrives or the user is
	/// not in it.
	/// </summary>
	private int mCurrentRank;

	private StageModel mStageModel;

	private int mHaveMoney;

	/// <summary>
	/// The money left after paying the selected suit's cost, set when Start is pressed and passed
	/// to the game scene.
	/// </summary>
	private int m_SendMoney;

	private UI_TitleBar_Instantiate mTitleBar;

	public UIAnimBase animBackGround;

	public StageModel StageModeParam
	{
		get
		{
			return mStageModel;
		}
	}

	public static void Open(int stageId, Action onCancel)
	{
		// The stage id is the payload, and onCancel goes to MenuManager as the second argument.
		Singleton<MenuManager>.GetInstance().Open<Menu_StageInfo>(stageId, onCancel);
	}

	public override void OnOpened()
	{
		base.OnOpened();
		mStageId = (int)payloadObject;
		mTitleBar = GetComponentInChildren<UI_TitleBar_Instantiate>();
		mTitleBar.titleText = Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.STAGE] + " " + mStageId;
		animBackGround = GetComponentInChildren<UIAnimBase>();
		mHaveMoney = ModelCacheHelper.GetUser().my.money;
		foreach (exSprite star in stars)
		{
			star.enabled = false;
		}
		m_SpriteClearCondition.enabled = false;
		Singleton<ConnectingAnimation>.Instance.StartAnimation();
		// If the request fails, the menu closes and the connecting animation ends.
		API_StageInfo.Connect(mStageId, onSuccessStageInfo, Dialog_NetworkError.CreateErrorHandler(delegate
		{
			Close();
			Singleton<ConnectingAnimation>.Instance.EndAnimation();
		}));
		ControllerEnabled = false;
		mSuitsSelect = gameObject.GetComponent<UI_SuitsSelect>();
		// This menu serves as the icon provider, and the selector is given the user's equipment
		// list.
		mSuitsSelect.Init(this, ModelCacheHelper.GetUser().equipments.ToArray());
		SetStartButton();
	}

	private void setClearCondition(int limitType, int limitValue)
	{
		StageModel.LimitType type = (StageModel.LimitType)limitType;
		m_LabelClearCondition.text = string.Format(type.GetConditionalFormat(), type.GetActualLimitValue(limitValue));
		m_SpriteClearCondition.enabled = true;
		exAtlas atlas = m_SpriteClearCondition.atlas;
		m_SpriteClearCondition.SetSprite(atlas, atlas.GetIndexByName(type.GetConditionalSprite()));
		m_SpriteClearCondition.Commit();
	}

	private void setBestScore(int limitType, int scoreValue)
	{
		string text = "BEST SCORE: " + ((StageModel.LimitType)limitType).GetScoreString(scoreValue);
		EX2D_Label[] labels = m_LabelBestScore.gameObject.GetComponentsInChildren<EX2D_Label>();
		foreach (EX2D_Label label in labels)
		{
			label.text = text;
		}
	}

	public void RequestIcon(int suitsId, Action<Texture2D> callback)
	{
		SuitsTextureLoader.LoadIcon(suitsId, 5f, callback);
	}

	private void onSuccessStageInfo(StageModel result)
	{
		mStageModel = result;
		setClearCondition(mStageModel.limitType, mStageModel.limitValue);
		setBestScore(mStageModel.limitType, mStageModel.score);
		DrawStar();
		Singleton<CommonFade>.Instance.FadeOut();
		Singleton<ConnectingAnimation>.Instance.EndAnimation();
		animBackGround.enabled = true;
		if (API_UserConnectFacebook.IsConnected)
		{
			getFriendStageRanking();
		}
		ControllerEnabled = true;
	}

	public override void OnTitleBarAnimComp()
	{
		base.OnTitleBarAnimComp();
	}

	private void DrawStar()
	{
		// Shows the first stars sprites matching the stage's star count; a count above stars.Count
		// would go out of range.
		for (int i = 0; i < mStageModel.star; i++)
		{
			stars[i].enabled = true;
		}
	}

	/// <summary>
	/// Fades out and checks animEnd every frame until it is nonzero, then turns input back on and
	/// ends the connecting animation.
	/// </summary>
	private IEnumerator WaittingAnimation()
	{
		Singleton<CommonFade>.Instance.FadeOut();
		while (animEnd == 0)
		{
			yield return null;
		}
		ControllerEnabled = true;
		Singleton<ConnectingAnimation>.Instance.EndAnimation();
	}

	public override void OnButtonPressed(EX2D_Button iButton)
	{
		if (TutorialSaveData.TutorialData < Tutorial.TutorialStep.OnTitle)
		{
			PushTutorialButton(iButton);
			return;
		}
		// The suit selector handles its own buttons first; the start button is refreshed because
		// the selected cost may have changed.
		if (mSuitsSelect.OnButtonPressed(iButton))
		{
			SetStartButton();
			return;
		}
		switch (iButton.name)
		{
		case BackKeyName:
		case "btn_close":
			ControllerEnabled = false;
			PushCloseButton();
			break;
		case "btn_start":
			ControllerEnabled = false;
			Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.BTN_START);
			Singleton<ConnectingAnimation>.Instance.StartAnimation();
			// For example, 500 money and a suit costing 120 send 380.
			m_SendMoney = mHaveMoney - mSuitsSelect.SelectedSuits.cost;
			transitionToGame();
			break;
		case "btn_fb":
			Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.BTN_OK);
			if (API_UserConnectFacebook.IsConnected)
			{
				getFriendStageRanking();
				break;
			}
			ControllerEnabled = false;
			FacebookConnectHelper.ConnectFacebook(getFriendStageRanking);
			break;
		}
	}

	/// <summary>
	/// Runs three steps in order: load the atlas, call StagePlay, then fade and close. A failure in
	/// either of the first two ends the connecting animation and shows an error dialog, and closing
	/// that dialog turns input back on.
	/// </summary>
	private void transitionToGame()
	{
		Action<string> onError = delegate(string error)
		{
			endConnectingAnimation();
			Dialog_NetworkError.Open(error, delegate
			{
				ControllerEnabled = true;
			});
		};
		ControllerEnabled = false;
		beginConnectingAnimation();
		SuitsTextureLoader.LoadAtlas(mSuitsSelect.SelectedSuits.id, 5f, delegate(Texture2D atlas)
		{
			API_StagePlay.Connect(mStageId, mSuitsSelect.SelectedSuits.id, delegate(StagePlayModel result)
			{
				Singleton<CommonFade>.Instance.FadeIn(delegate
				{
					onClose = delegate
					{
						SceneGame.CleanLoad(mStageModel, mSuitsSelect.SelectedSuits, atlas, result.boostValue, mCurrentRank, m_SendMoney);
					};
					Close();
				});
			}, onError);
		}, onError);
	}

	public void PushCloseButton()
	{
		Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.CANCEL);
		StartFadeOut(delegate
		{
			Close(false);
		});
	}

	private void getFriendStageRanking()
	{
		if (m_FBOffline != null)
		{
			m_FBOffline.SetActive(false);
		}
		API_FriendStageRanking.Connect(mStageId, onFriendStageRanking, Dialog_NetworkError.CreateErrorHandler());
	}

	/// <summary>
	/// Input comes back on here, and the player's own rank is kept for the game scene.
	/// </summary>
	private void onFriendStageRanking(StageRankingListModel result)
	{
		m_ListRanking.Init(mStageModel, result);
		ControllerEnabled = true;
		FacebookProfileModel facebookProfileModel = ModelCacheHelper.LoadFacebookMyProfile();
		StageRankingModel stageRankingModel = result[facebookProfileModel.uid];
		if (stageRankingModel != null)
		{
			mCurrentRank = stageRankingModel.rank;
		}
	}

	protected override bool OnTouchMoved(Vector3 inputPosition, Vector3 deltaPosition)
	{
		m_ListRanking.Scroll(inputPosition, deltaPosition);
		return true;
	}

	/// <summary>
	/// The parameterless overload closes the menu the same way as the close button.
	/// </summary>
	public override void OnTouchMoved()
	{
		PushCloseButton();
	}

	/// <summary>
	/// Start fades in and then advances the tutorial. A "nextSuits" button turns off its own
	/// collider so it cannot be pressed again, then moves the tutorial arrow on.
	/// </summary>
	public void PushTutorialButton(EX2D_Button button)
	{
		if (button.name.Contains("btn_start"))
		{
			Singleton<gameSoundBase>.GetInstance().PlaySE(gameSoundBase.seID.BTN_START);
			Singleton<CommonFade>.Instance.FadeIn(TutorialStart, 0f);
		}
		else if (button.name.Contains("nextSuits"))
		{
			button.gameObject.GetComponentInChildren<BoxCollider>().enabled = false;
			GetComponent<Tutorial_StageInfo>().PushArrow();
		}
	}

	private void TutorialStart()
	{
		Singleton<TutorialManager>.Instance.TutorialNextStep();
		Close(false);
	}

	private void SetStartButton()
	{
		// The start button is disabled while held money is below the selected suit's cost; equal
		// money still allows starting.
		if (mHaveMoney < mSuitsSelect.SelectedSuits.cost)
		{
			m_StartButton.Disable();
		}
		else
		{
			m_StartButton.Enable();
		}
	}
}
