/*
 * A pause menu opened through one of two static Open overloads, each packing a stage or a mission
 * together with a boost into OpenArgs as the payload. OnOpened builds the clear-condition text and
 * keeps the stage and mission for later. Close, back and restart only close the menu. The world
 * button fades out and sets a close action that loads the world scene.
 */
using System;
using UnityEngine;

public class Menu_Pause : MenuBase
{
	private class OpenArgs
	{
		public StageModel stageInfo;

		public MissionModelWrapper missionInfo;

		public int boostValue;

		/// <summary>
		/// The boosted limit is limitValue plus boostValue, passed through GetActualLimitValue and
		/// formatted with the limit type's format string. For example, a limit of 20 with a boost
		/// of 5 sends 25. A stage takes precedence over a mission, and with neither set the result
		/// is empty.
		/// </summary>
		public string GetCleartext()
		{
			if (stageInfo != null)
			{
				int actualLimitValue = LimitTypeExtension.GetActualLimitValue(stageInfo.eLimitType, stageInfo.limitValue + boostValue);
				return string.Format(LimitTypeExtension.GetConditionalFormat(stageInfo.eLimitType), actualLimitValue);
			}
			if (missionInfo != null)
			{
				StageModel.LimitType limitType = (StageModel.LimitType)missionInfo.limitType;
				int actualLimitValue = LimitTypeExtension.GetActualLimitValue(limitType, missionInfo.limitValue + boostValue);
				return string.Format(LimitTypeExtension.GetConditionalFormat(limitType), actualLimitValue);
			}
			return string.Empty;
		}
	}

	public EX2D_Label m_ClearLabel;

	private StageModel mStageInfo;

	private MissionModelWrapper mMissionInfo;

	private bool m_PushToWorldButton;

	public static void Open(StageModel stageInfo, int boostValue, Action onResume)
	{
		Singleton<MenuManager>.Instance.Open<Menu_Pause>(new OpenArgs
		{
			stageInfo = stageInfo,
			boostValue = boostValue
		}, onResume);
	}

	public static void Open(MissionModelWrapper missionInfo, int boostValue, Action onResume)
	{
		Singleton<MenuManager>.Instance.Open<Menu_Pause>(new OpenArgs
		{
			missionInfo = missionInfo,
			boostValue = boostValue
		}, onResume);
	}

	public override void OnOpened()
	{
		base.OnOpened();
		OpenArgs openArgs = payloadObject as OpenArgs;
		m_ClearLabel.text = openArgs.GetCleartext();
		mStageInfo = openArgs.stageInfo;
		mMissionInfo = openArgs.missionInfo;
	}

	public override void OnButtonPressed(EX2D_Button iButton)
	{
		Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.CANCEL, 9999);
		switch (iButton.name)
		{
		case "btn_close":
		case BackKeyName:
		case "btn_restart":
			Close();
			break;
		case "btn_world":
			m_PushToWorldButton = true;
			// Restores the normal time scale before the fade toward the world scene starts.
			Time.timeScale = 1f;
			Singleton<CommonFade>.Instance.FadeIn(GoWorld, 1f);
			break;
		}
	}

	public void GoWorld()
	{
		// The scene load is deferred to the close callback. A mission returns to world 0, and a
		// stage returns to the world given by its id; with neither set, nothing is loaded.
		onClose = delegate
		{
			if (mMissionInfo != null)
			{
				SceneWorld.CleanLoad(0);
			}
			else if (mStageInfo != null)
			{
				SceneWorld.CleanLoad(mStageInfo.id);
			}
		};
		Close();
	}

	protected override void Destroyed()
	{
		base.Destroyed();
	}
}
