/*
 * Shows one mission before play: its title, clear condition and reward, plus a suit picker. The
 * start button is enabled only while the player's money covers the chosen suit's cost. Open packs
 * the mission and a cancel callback into one payload that OnOpened unpacks. Starting loads the
 * chosen suit's atlas, then calls the play API that matches the mission type, then fades and loads
 * the game scene with the mission, suit and atlas once the menu has closed. Cancelling fades out
 * and, after closing, runs the cancel callback.
 */
using UnityEngine;
using System.Linq;

public class Menu_MissionInfo : MenuBase,UI_SuitsSelect.IIconProvider {
	/// <summary>
	/// Groups both Open arguments, since the menu manager is handed a single payload object.
	/// </summary>
	private class OpenArgs {
		public MissionModelWrapper mission;
		public System.Action onCancel;
	}

	[SerializeField] private exSprite m_SpriteClearCondition;
	[SerializeField] private EX2D_Label m_LabelClearCondition;
	[SerializeField] private EX2D_Label m_LabelPrize;
	[SerializeField] private exSprite m_SpritePrize;
	[SerializeField] private exSprite m_TexturePrize;
	[SerializeField] private EX2D_Button m_StartButton;

	private MissionModelWrapper mMission;
	private System.Action mOnCancel;
	private UI_SuitsSelect mSuitsSelect; //!< 衣装選択UI

	public static void Open(MissionModelWrapper mission, System.Action onCancel) {
		MenuManager.Instance.Open<Menu_MissionInfo>(new OpenArgs() {
			mission = mission,
			onCancel = onCancel
		}, null);
	}

	public override void OnOpened() {
		base.OnOpened();
		
		OpenArgs args = payloadObject as OpenArgs;
		
		mMission = args.mission;
		mOnCancel = args.onCancel;
		
		m_TexturePrize.enabled = false;
		
		var titleBar = gameObject.GetComponentInChildren<UI_TitleBar_Instantiate>();
		titleBar.titleText = mMission.name;
		
		setClearCondition(mMission.limitType, mMission.limitValue);
		setPrize(mMission.rewardType, mMission.rewardId, mMission.rewardCount, mMission.rewardName);
		

		mSuitsSelect = gameObject.GetComponent<UI_SuitsSelect> ();
		// The picker gets this menu as its icon provider and the user's equipments, as an array,
		// as its choices.
		mSuitsSelect.Init (this, ModelCacheHelper.GetUser ().equipments.ToArray ());
		SetStartButton ();
	}

		// ミッションクリア条件テキストの生成
		private void setClearCondition(int limitType, int limitValue) {
			StageModel.LimitType type = (StageModel.LimitType) limitType;
			
			// The limit type supplies both the format and the value shown in it, derived from the
			// raw limit value.
			m_LabelClearCondition.text = string.Format(type.GetConditionalFormat(), type.GetActualLimitValue(limitValue));
			exAtlas atlas = m_SpriteClearCondition.atlas;
			m_SpriteClearCondition.SetSprite(atlas, atlas.GetIndexByName( type.GetConditionalSprite()), false);
			m_SpriteClearCondition.Commit();
		}

		// 報酬種類・IDから取得品のアイコンをセット
		private void setPrize(int prizeType, int prizeId, int prizeCount, string prizeName = "") {
			switch((MissionModel.RewardType) prizeType) {
				case MissionModel.RewardType.ITEM:
					ItemId id = (ItemId)prizeId;
					m_SpritePrize.SetSprite(m_SpritePrize.atlas, m_SpritePrize.atlas.GetIndexByName(id.ToSpriteName()), false);
					m_SpritePrize.color = new Color(1f, 1f, 1f, 1f);
					m_SpritePrize.Commit();
					break;
				case MissionModel.RewardType.GEM:
					m_SpritePrize.SetSprite(m_SpritePrize.atlas, m_SpritePrize.atlas.GetIndexByName("icon_jewel_small"), false);
					m_SpritePrize.color = new Color(1f, 1f, 1f, 1f);
					m_SpritePrize.Commit();
					break;
				case MissionModel.RewardType.SUITS:
					m_SpritePrize.enabled = false;
					m_TexturePrize.enabled = false;
					RequestIcon(prizeId, (Texture2D tex) => {
						// The icon may arrive after the menu is gone; Unity's null check on a
						// destroyed component skips the update.
						if (m_TexturePrize != null) {
							m_TexturePrize.enabled = true;
							m_TexturePrize.color = new Color(1f, 1f, 1f, 1f);
							m_TexturePrize.Commit();
							
							m_TexturePrize.renderer.material.SetTexture("_MainTex", tex);
						}
					});
					m_LabelPrize.gameObject.SetActive(true);
					m_LabelPrize.text = prizeName;
					return; //!< 衣装なら、名前を表示して終わらせる
			}

			if (prizeCount < 2) { //!< 枚数が1枚以下のものはテキストを非表示にしておく
				m_LabelPrize.gameObject.SetActive(false);
			} else {
				m_LabelPrize.gameObject.SetActive(true);
				// For example, a count of 3 shows "x 3".
				m_LabelPrize.text = string.Format("x {0}", prizeCount);
			}
		}

		public void RequestIcon(int suitsId, System.Action<Texture2D> callback) {
			SuitsTextureLoader.LoadIcon (suitsId, 5f, callback, null, null);
		}
		
		private void RequestsEventThumbnailTexture(int id, string url, System.Action<Texture2D> callback) {
			EventTextureLoader.LoadEventThumbnail (id, url, 5f, callback, null, null);
		}

	    public override void OnButtonPressed(EX2D_Button iButton)
	    {
	        // The suit picker handles its own buttons first; a change there can change the
	        // selected suit's cost, so the start button is checked again.
	        if (mSuitsSelect.OnButtonPressed(iButton))
	        {
	            SetStartButton();
	            return;
	        }
	        switch (iButton.name)
	        {
	            case "btn_start":
	                gameSoundBase.Instance.PlaySE(gameSoundBase.seID.BTN_START);
	                transitionToGame();
	                break;
	            case "btn_close":
	            case BackKeyName:
	                gameSoundBase.Instance.PlaySE(gameSoundBase.seID.CANCEL);
	                {
	                    // The cancel callback runs only after the fade-out has finished and the
	                    // menu has closed; a null callback is skipped.
	                    onClose = () =>
	                                             {
	                                                 if (mOnCancel != null)
	                                                 {
	                                                     mOnCancel();
	                                                 }
	                                             };
	                    // Input is disabled and child animations are stopped so nothing reacts or
	                    // moves during the fade.
	                    ControllerEnabled = false;
	                    
	                    foreach (Animation anim in gameObject.GetComponentsInChildren<Animation>())
	                        anim.Stop();
	                    
	                    StartFadeOut(() => Close(false));
	                }
	                break;
	            default:
	                break;
	        }
	    }

		private void transitionToGame() {
			// Any failure in loading the atlas or calling the API stops the connecting animation
			// and shows the error; input comes back only when the dialog is dismissed.
			System.Action<string> onError = (string error) => {
				endConnectingAnimation();
				Dialog_NetworkError.Open(error, () => {
					ControllerEnabled = true;
				});
			};
			
			ControllerEnabled = false;
			beginConnectingAnimation();
			
			// The atlas is loaded before the API call and passed on to the game scene, so the play
			// request is sent only once the suit's texture is available.
			SuitsTextureLoader.LoadAtlas(mSuitsSelect.SelectedSuits.id, 5f, (Texture2D atlas) => {
				if (this.mMission.Type == MissionModelWrapper.MissionType.NORMAL_MISSION) {
					API_MissionPlay.Connect(mMission.id, mSuitsSelect.SelectedSuits.id, (MissionPlayModel result) => {
						// 通常ミッション
						CommonFade.Instance.FadeIn(() => {
							onClose = () => {
								SceneGame.CleanLoad(mMission, mSuitsSelect.SelectedSuits, atlas);
							};
							
							Close();
						});
					}, onError);
				} else if (this.mMission.Type == MissionModelWrapper.MissionType.EVENT_MISSION) {
					// イベントミッション
					API_EventMissionPlay.Connect(mMission.id, mSuitsSelect.SelectedSuits.id, (EventMissionPlayModel result) => {
						CommonFade.Instance.FadeIn(() => {
							onClose = () => {
								SceneGame.CleanLoad(mMission, mSuitsSelect.SelectedSuits, atlas);
							};
							
							Close();
						});
					}, onError);
				}
			}, onError);
		}

        /// <summary>
        /// Releases the reference to the cancel callback when the menu is destroyed.
        /// </summary>
        void OnDestroy()
        {
            mOnCancel = null;
		}
		
		private void SetStartButton(){
			// Equal money and cost enable the button: with 100 money a suit costing 100 can start,
			// and one costing 101 cannot.
			if(ModelCacheHelper.GetUser ().my.money < mSuitsSelect.SelectedSuits.cost){
				m_StartButton.Disable();
			}
			else{
				m_StartButton.Enable();
			}
		}

}
