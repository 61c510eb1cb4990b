/*
 * Shows the result screen for a cleared mission. OnOpened reads the MissionModelWrapper handed to
 * Open as the payload and fills in the clear message and the reward line, and the buttons then
 * lead to the world scene or the mission list. Every exit sets onClose before calling Close, so
 * the next scene or menu starts only after this menu has closed. When energy is empty, the
 * mission-list exit goes through Menu_RequestEnergy, whose close callback CloseRequestEnergy
 * checks energy again before choosing the list or the world.
 */
using UnityEngine;
public class Menu_MissionClear : MenuBase {

		private MissionModelWrapper mMissionInfo;

		[SerializeField] private EX2D_Label m_labelMissionClear;
		[SerializeField] private EX2D_Label m_labelGetReward;
		[SerializeField] private exSprite m_SpritePrize;
		[SerializeField] private exSprite m_TexturePrize;
		[SerializeField] private GameObject m_KamcordButton;
		
		/// <summary>
		/// Clear number shown for event missions; OnOpened sets it to the stored clear count plus
		/// one, so a mission cleared twice before shows 3.
		/// </summary>
		private int m_ClearNum = 1;
	public static void Open(MissionModelWrapper missionInfo) {
			MenuManager.Instance.Open<Menu_MissionClear>(missionInfo, null);
	}
	
	public override void OnOpened() {
			
		base.OnOpened();
			
		mMissionInfo = payloadObject as MissionModelWrapper;
			
		m_ClearNum = mMissionInfo.clearCount + 1;
		m_TexturePrize.enabled = false;
			
		SetMissionClear ();
		SetRewardTexture ();
		
		Destroy (m_KamcordButton);
		
		if(!Kamcord.IsEnabled()){
			Destroy (m_KamcordButton);
		}
		
	}

	private void SetMissionClear(){
			
		string message = string.Empty;
		
		// Normal missions get a fixed clear text and event missions a format filled with the clear
		// number; any other type leaves the message empty.
		if (mMissionInfo.Type == MissionModelWrapper.MissionType.NORMAL_MISSION) {
				message = LocalizedTextManager.Instance [Message.Common_msg.MISSIONRESULT_CLEAR];
			}
		else if (mMissionInfo.Type == MissionModelWrapper.MissionType.EVENT_MISSION) {
				string text = LocalizedTextManager.Instance [Message.Common_msg.RESEULT_CLEAR_NUM];
				
				message = string.Format (text, m_ClearNum);
			}
		
		// GetComponentsInChildren includes the label itself, so the root label and every label
		// under it get the same text.
		foreach (EX2D_Label label in m_labelMissionClear.GetComponentsInChildren<EX2D_Label>()) {
				label.text = message;
			}
	}

	private void SetRewardTexture(){

		setPrize (mMissionInfo.rewardType, mMissionInfo.rewardId, mMissionInfo.rewardCount);

		}

		
		// 報酬種類・IDから取得品のアイコンをセット
		private void setPrize(int prizeType, int prizeId, int prizeCount) {
		string getRewardWord = LocalizedTextManager.Instance[Message.Common_msg.MISSIONRESULT_REWARD_NUM];
		
		string itemName = string.Empty;
		switch ((MissionModel.RewardType)prizeType) {
			case MissionModel.RewardType.ITEM:
				ItemId itemId = (ItemId) prizeId;
				m_SpritePrize.SetSprite(m_SpritePrize.atlas, m_SpritePrize.atlas.GetIndexByName(itemId.ToSpriteName()), false);
				m_SpritePrize.color = new Color(1f, 1f, 1f, 1f);
				m_SpritePrize.Commit();
				
				itemName = LocalizedTextManager.Instance[itemId.ToNameId()];
				break;
			case MissionModel.RewardType.GEM:
				m_SpritePrize.SetSprite(m_SpritePrize.atlas, m_SpritePrize.atlas.GetIndexByName("icon_jewel_small"), false);
				m_SpritePrize.color = new Color(1f, 1f, 1f, 1f);
				m_SpritePrize.Commit();
				
				itemName = LocalizedTextManager.Instance[Message.Common_msg.MONEY];
				break;
			case MissionModel.RewardType.SUITS:
				getRewardWord = LocalizedTextManager.Instance[Message.Common_msg.EVENT_REWARD_SUITS];
				m_SpritePrize.enabled = false;
				m_TexturePrize.enabled = true;
				// Suits always count as one, so the count check below passes and the reward name
				// then replaces the "x1" text.
				prizeCount = 1;
				
				itemName = mMissionInfo.rewardName;
				RequestIcon(prizeId, (Texture2D tex) => {
					m_TexturePrize.color = new Color(1f, 1f, 1f, 1f);
					m_TexturePrize.Commit();
					
					m_TexturePrize.renderer.material.SetTexture("_MainTex", tex);
				});
				break;
		}
		
		// For example, an item named Key with count 3 gives "Key x3", which is then placed into
		// getRewardWord. A reward type outside the switch leaves the name empty and the sprite
		// unchanged.
		string prizeFormat = itemName + " x{0}";
		
		// A count below one clears the reward label and returns before the outer format is
		// applied.
		if (prizeCount < 1) {
				m_labelGetReward.text = string.Empty;
				return;
			} else {
				prizeFormat = string.Format (prizeFormat, prizeCount);
			}
		
		if ((MissionModel.RewardType)prizeType == MissionModel.RewardType.SUITS) {
				prizeFormat = mMissionInfo.rewardName;
			}
		
		m_labelGetReward.text = string.Format(getRewardWord, prizeFormat);
		}

		
		public void RequestIcon(int suitsId, System.Action<Texture2D> callback) {
			SuitsTextureLoader.LoadIcon (suitsId, 5f, callback, null, null);
		}
		
		
		public override void OnButtonPressed(EX2D_Button iButton) {
			switch(iButton.name) {
			case BackKeyName:
			case "btn_close":
			case "btn_world":
				GoToWorld();
				break;
			case "btn_mission":
				GoToMissionList();
				break;
			default:
				break;
			}
		}
		
		private void GoToWorld() {
		gameSoundBase.Instance.PlaySE (gameSoundBase.seID.CANCEL);
	
		// onClose is set inside the fade callback, so the world scene reloads only once the fade
		// has finished and the menu has closed.
		CommonFade.Instance.FadeIn(() => {
			onClose = () => {
				SceneWorld.CleanLoad();
			};
			
			Close();
		});
		}
		
		private void GoToMissionList() {
		gameSoundBase.Instance.PlaySE (gameSoundBase.seID.BTN_OK);
		if (EnergyManager.Instance.IsEmpty) {
				onClose = () => {
					MenuManager.Instance.Open<Menu_RequestEnergy>(CloseRequestEnergy);
				};
				Close();
			} else {
				System.Action onCloseMissionList = () => {
					CommonFade.Instance.FadeIn(() => {
						SceneWorld.CleanLoad();
					});
				};
				onClose = () => {
					Menu_MissionList.Open(onCloseMissionList);
				};
				
				Close();
			}
		
		}
		
		
		private void CloseRequestEnergy(){
		
		if (EnergyManager.Instance.IsEmpty) {
				CommonFade.Instance.FadeIn(() => {
					SceneWorld.CleanLoad();
				});
				return;
			}
		System.Action onCloseMissionList = () => {
			CommonFade.Instance.FadeIn(() => {
				SceneWorld.CleanLoad();
			});
		};
		
		Menu_MissionList.Open(onCloseMissionList);
		}
}
