/*
 * Fills one mission cell with its name, prize, clear condition and a live countdown, and switches
 * the cell to a danger look when time runs low. Either Setup overload writes the labels, seeds
 * mLifetime from the model's remaining time and restores the timer color captured in Awake; the
 * event overload also configures the first-reveal animation. Update counts mLifetime down each
 * frame and rebuilds the text only when the whole-second value changes. OnApplicationPause
 * subtracts the real time spent paused. updateLifetime formats the time, turns the label to the
 * warning color under one hour, and applies the danger theme once under 30 minutes.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Cell_Mission ミッションセルクラス
/// </summary>
public class Cell_Mission : MonoBehaviour {

	/// <summary>
	/// Danger theme threshold in whole minutes: because the test is time/60 &lt; 30, 1799 seconds
	/// (29 minutes) triggers it and 1800 does not.
	/// </summary>
	private const int redBGMinutes = 30;
	[SerializeField] EX2D_Label m_LabelMissionName;
	[SerializeField] EX2D_Label m_LabelClearCondition;
	[SerializeField] EX2D_Label m_LabelLifetime;
	[SerializeField] EX2D_Label m_LabelPrizeName;
	[SerializeField] EX2D_Label m_LabelPrizeCount;
	[SerializeField] exSprite m_SpriteClearCondition;
	[SerializeField] exSprite m_SpritePrize;
	[SerializeField] exSprite m_TexturePrize;
	[SerializeField] UIAnim_EventMission m_FirstAnim;
	[SerializeField] exSpriteBorder m_SpriteBG;
	[SerializeField] exSpriteBorder m_SpriteFrame;
	[SerializeField] exSpriteBorder m_SpriteBGLine;
	[SerializeField] exSpriteBorder m_SpriteBGTitleLine;
	[SerializeField] exSpriteBorder m_SpriteBGTimeBarLine;
	[SerializeField] exGUIBorder m_refBorderBG;
	[SerializeField] exGUIBorder m_refBorderFrame;
    [SerializeField] exGUIBorder m_refBorderTitleFrame;
    [SerializeField] List<exSprite> m_bgLines;
    private float mLifetime;
	private Color mBasicColor;
	private Color mWarningColor = new Color32( 0xff, 0xeb, 0x00, 0xff );

	private float mPausedTime;
	/// <summary>
	/// Set once the danger theme is applied and never cleared, so the theme is applied at most once
	/// per cell, even across later Setup calls.
	/// </summary>
	private bool checkTimeFlag;
	
	/// <summary>
	/// 開始時に呼ばれる
	/// </summary>
	void Awake()
	{
		// 描画色
		mBasicColor = m_LabelLifetime.color;
	}

	/// <summary>
	/// ミッションのデータを作ります
	/// </summary>
	/// <param name="mission">ミッション</param>
	public void Setup(MissionModel mission)
	{
		m_LabelMissionName.text = mission.name;
		setPrize(mission.rewardType, mission.rewardId, mission.rewardCount);
		setClearCondition(mission.limitType, mission.limitValue);

		// Restoring the basic color here undoes a warning color left from an earlier mission shown
		// in this cell.
		mLifetime = mission.remainingTime;
		m_LabelLifetime.color = mBasicColor;
		updateLifetime();
	}

	/// <summary>
	/// イベントミッションのデータを作ります
	/// </summary>
	/// <param name="mission">ミッション</param>
	public void Setup(EventMissionModel mission)
	{
		m_LabelMissionName.text = mission.name;
		// The next reward and its display name are both chosen from the current clear count.
		RewardModel nextReward = mission.rewards.getNextReward( mission.clearCount );		// 報酬のデータを取得
		string itemName = mission.rewards.GetNextRewardName( mission.clearCount ); // 報酬のアイテム名を取得
		setPrize( nextReward.rewardType, nextReward.rewardId, nextReward.rewardCount, itemName );
		setClearCondition(mission.limitType, mission.limitValue);

		mLifetime = mission.remainingTime;
		m_LabelLifetime.color = mBasicColor;
		updateLifetime();

		// 演出セット
		SetEventEffect( mission );
	}
		
	/// <summary>
	/// 描画時に呼ばれる
	/// </summary>
	void Update()
	{
		// Stops once mLifetime reaches zero; the clamp below makes the last refresh show zero
		// instead of a negative time.
		if(mLifetime <= 0) return;

		int prev = Mathf.FloorToInt( mLifetime );
		mLifetime -= Time.deltaTime;

		if( mLifetime < 0f)		mLifetime = 0f;

		// Example: 61.02 floors to 61; after a 0.03 step, 60.99 floors to 60, so the text is
		// rebuilt once per second, not every frame.
		if( prev != Mathf.FloorToInt(mLifetime) ) {
			updateLifetime();
		}
	}

	/// <summary>
	/// クリア条件を設定します。
	/// </summary>
	/// <param name="limitType">制限種別</param>
	/// <param name="limitValue">制限値</param>
	private void setClearCondition( int limitType, int limitValue )
	{
		StageModel.LimitType type = (StageModel.LimitType)limitType;
		// The limit type supplies both the format string and the value conversion, and the
		// matching icon is then picked from the sprite's own atlas.
		m_LabelClearCondition.text = string.Format(type.GetConditionalFormat(), type.GetActualLimitValue(limitValue));
		m_SpriteClearCondition.SetSprite(m_SpriteClearCondition.atlas, m_SpriteClearCondition.atlas.GetIndexByName(type.GetConditionalSprite()));
		m_SpriteClearCondition.Commit();
	}

	/// <summary>
	/// 報酬を設定します。
	/// </summary>
	/// <param name="prizeType">報酬の種別</param>
	/// <param name="prizeId">報酬のID</param>
	/// <param name="prizeCount">報酬個数</param>
	private void setPrize(int prizeType, int prizeId, int prizeCount, string rewardName="")
	{
		// The texture starts hidden. Item and gem prizes destroy it and show an atlas sprite,
		// while suits destroy the sprite and show the texture only when loading finishes. Any
		// other type leaves the labels as they were.
		m_TexturePrize.enabled = false;
		switch( (MissionModel.RewardType)prizeType )
		{
		case MissionModel.RewardType.ITEM:
			Destroy(m_TexturePrize.gameObject);
			ItemId id = (ItemId)prizeId;
			m_SpritePrize.SetSprite(m_SpritePrize.atlas, m_SpritePrize.atlas.GetIndexByName(id.ToSpriteName()));
			m_SpritePrize.Commit();
			m_LabelPrizeName.text = Singleton<LocalizedTextManager>.GetInstance()[id.ToNameId()];
			m_LabelPrizeCount.text = string.Format("x {0}", prizeCount);
			break;

		case MissionModel.RewardType.GEM:
			Destroy(m_TexturePrize.gameObject);
			m_SpritePrize.SetSprite(m_SpritePrize.atlas, m_SpritePrize.atlas.GetIndexByName("icon_jewel_small"));
			m_SpritePrize.Commit();
			m_LabelPrizeName.text = Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.MONEY];
			m_LabelPrizeCount.text = string.Format("x {0}", prizeCount);
			break;

		case MissionModel.RewardType.SUITS:
			Destroy(m_SpritePrize.gameObject);
			m_LabelPrizeName.text = rewardName;
			m_LabelPrizeCount.enabled = false;
			SuitsTextureLoader.LoadIcon( prizeId, 5.0f, (tex) =>{

				// Unity's null check is false once the object is destroyed, so a load that
				// finishes after the texture is gone does nothing.
				if( m_TexturePrize != null){
					m_TexturePrize.enabled = true;
					m_TexturePrize.renderer.material.SetTexture( "_MainTex", tex );
					m_TexturePrize.Commit();
				}
			}, null, null );
			break;

		default:
			break;
		}
	}

	/// <summary>
	/// 残り時間を更新します。
	/// </summary>
	private void updateLifetime()
	{
		// Example: 93784 seconds gives day 1, hour 2, minute 3 and second 4, shown as the day and
		// hour strings.
		int time = Mathf.FloorToInt(mLifetime);
		int sec = time % 60;
		int min = (time / 60) % 60;
		int hour = (time / 3600) % 24;
		int day = time / 86400;

		string str_day = string.Format(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.DAY], day);
		string str_hour = string.Format(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.HOUR], hour);
		string str_min = string.Format(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.MINUTE], min);
		string str_sec = string.Format(Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.SECOND], sec);

		string str_time = string.Empty;

		// 分秒表示・時分表示・分秒表示を切り替えます。
		if(day > 0){
			str_time = str_day + " " + str_hour;
		} else if(hour > 0){
			str_time = str_hour + " " + str_min;
		} else if(min > 0){
			str_time = str_min + " " + str_sec;				
		} else {
			// Only the largest nonzero unit and the next one are shown; under a minute, seconds
			// alone are shown.
			str_time = str_sec;
		}

		m_LabelLifetime.text = str_time;

		if(time < 3600 && m_LabelLifetime.color != mWarningColor)
		{
			Color color = mWarningColor;
			// The label's current alpha is kept, so only the hue changes to the warning color.
			color.a = m_LabelLifetime.color.a;
			m_LabelLifetime.color = color;
		}

		// Cells without a background sprite skip the danger theme entirely.
		if( m_SpriteBG == null)		return ;
		if( checkTimeFlag ) return ;

		// 分に
		if( time / 60 < redBGMinutes){
			
			m_SpriteBG.SetBorder( m_refBorderBG, m_SpriteBG.atlas, m_SpriteBG.atlas.GetIndexByName( "bg_danger" ) );
			m_SpriteBG.Commit();
			
			m_SpriteFrame.SetBorder( m_refBorderFrame, m_SpriteFrame.atlas, m_SpriteFrame.atlas.GetIndexByName( "bg_danger_frame" ) );
			m_SpriteFrame.Commit();

            foreach (var bgline in m_bgLines)
            {
                bgline.SetSprite(bgline.atlas, bgline.atlas.GetIndexByName("bg_danger_line"));
                bgline.Commit();
            }
			
			m_SpriteBGLine.color = new Color( 1.0f, 0.50980395f, 0.0f, 1.0f );
			m_SpriteBGLine.Commit();
			
			m_LabelMissionName.color = new Color( 1.0f, 1.0f, 0.0f, 1.0f );
			
			m_SpriteBGTitleLine.SetBorder( m_refBorderTitleFrame, m_SpriteBGTitleLine.atlas, m_SpriteBGTitleLine.atlas.GetIndexByName( "bg_event_title" ) );
			m_SpriteBGTitleLine.Commit();
			
			m_SpriteBGTimeBarLine.color = new Color( 0.39215687f, 0.0f, 0.0f, 1.0f );
			m_SpriteBGTimeBarLine.Commit();
			
			// Marks the theme as applied, so later per-second refreshes don't rebuild the borders.
			checkTimeFlag = true;
		}
	}

	/// <summary>
	/// 演出のセットアップ
	/// </summary>
	/// <param name="mission">ミッションモデル</param>
	private void SetEventEffect( EventMissionModel mission ){
		int clearCount = mission.clearCount;		// 現在達成数
		bool isNextReward = mission.rewards.CheckNextReward( clearCount );		// 次報酬獲得可能度

		m_FirstAnim.SetDisp( isNextReward );

		// 画像の読み込み
		MissionModelWrapper missionData = new MissionModelWrapper( mission );
		if( missionData.thumbnail.Length > 0){
			m_FirstAnim.SetThumbnail( missionData.thumbnail );
		}

		int nextCount = mission.rewards.NextRewardCount( clearCount ) ;		// 次ほしょうの回数
		// A negative next count is replaced by clearCount, so the remaining count shown is 0. With
		// clearCount 3 and a next count of 5, the remaining count is 2.
		nextCount = nextCount < 0 ? clearCount : nextCount;
		m_FirstAnim.SetNextRewardCount( nextCount - clearCount );

		RewardModel nextTargetReward = mission.rewards.getNextTargetReward( clearCount );
		string itemName = mission.rewards.GetNextRewardName( clearCount );
		MissionModel.RewardType type = (MissionModel.RewardType)nextTargetReward.rewardType;
		int count = nextTargetReward.rewardCount;
		m_FirstAnim.SetPresentName( itemName, type, count );
	}

	/// <summary>
	/// アプリケーションが終了、復帰したとき
	/// </summary>
	/// <param name="paused"></param>
	void OnApplicationPause( bool paused )
	{
		if(paused) {
			// Real time is used because Update does not run while the app is paused.
			mPausedTime = Time.realtimeSinceStartup;
		}
		else {
			if(0 < mLifetime) {
				float a = Time.realtimeSinceStartup - mPausedTime;
				// Example: with 100 seconds left and 30 seconds paused, 70 remain; the result
				// never goes below 0.
				mLifetime = Mathf.Max(mLifetime - a, 0);
				updateLifetime();
			}
		}
	}
}
