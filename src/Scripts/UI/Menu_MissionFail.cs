/*
 * Shows the mission-failed screen, which opens with no payload and leads back to the world scene
 * or on to the mission list. Each exit sets onClose before Close, so the next step starts after
 * this menu has closed. An empty energy check routes through Menu_RequestEnergy, whose close
 * callback checks energy again before picking the list or the world.
 */
using UnityEngine;

public class Menu_MissionFail : MenuBase {
		
		public static void Open() {
			MenuManager.Instance.Open<Menu_MissionFail>(null);
		}
		
		public override void OnButtonPressed(EX2D_Button iButton) {
			switch(iButton.name) {
			case BackKeyName:
			case "btn_world":
				gameSoundBase.Instance.PlaySE (gameSoundBase.seID.CANCEL);
				CommonFade.Instance.FadeIn(() => {
					onClose = () => {
						SceneWorld.CleanLoad();
					};
					
					Close();
				});
				break;
			case "btn_mission":
				PushToMissionList();
				break;
			default:
				break;
			}
		}
		
		private void PushToMissionList() {
			gameSoundBase.Instance.PlaySE (gameSoundBase.seID.BTN_OK);
			
			if (EnergyManager.Instance.IsEmpty) {
				onClose = () => {
					MenuManager.Instance.Open<Menu_RequestEnergy>(CloseRequestEnergy);
				};
				Close();
			} else {
				OpenMissionList();
			}
			
		}
		/// <summary>
		/// If energy is still empty when the request menu closes, the world scene reloads instead
		/// of the list opening.
		/// </summary>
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
		
		private void OpenMissionList(){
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
