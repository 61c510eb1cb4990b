/*
 * Fetches the mission list from the server on open and lays out event and normal missions as a
 * scrolling list with two cells per row. It keeps a wrapper for each mission so a tapped cell can
 * be matched back to its mission by name. Input stays disabled until the fetch finishes. Tapping a
 * cell closes this menu and then opens Menu_RequestEnergy when energy is empty, or otherwise
 * Menu_MissionInfo, whose cancel reopens the list with the original close callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Menu_MissionList : MenuBase {
	[SerializeField] private GameObject m_CellMissionPrefab;
	[SerializeField] private GameObject m_CellEventPrefab;
		
	private EX2D_ScrollView_Helper mScrollView;
	
	private List<MissionModelWrapper> mMissionList;

	public static void Open(MissionModelWrapper defaultMission, System.Action onClose) {
		MenuManager.Instance.Open<Menu_MissionList>(defaultMission, onClose);
	}
		
	public static void Open(System.Action onClose) {
		MenuManager.Instance.Open<Menu_MissionList>(null, onClose);
	}
	
	public override void OnOpened() {
		base.OnOpened();
		
		mScrollView = gameObject.GetComponentInChildren<EX2D_ScrollView_Helper>();
		
		ControllerEnabled = false;
		
		beginConnectingAnimation();
		
		// Cells are built before mMissionList is filled, and input is re-enabled only after both
		// are done.
		API_MissionList.Connect(result => {
			createList(result.missions, result.eventMissions, true);
			
			// 保持しておく
			mMissionList = new List<MissionModelWrapper>();
			
			mMissionList.AddRange(result.missions.Select(model => new MissionModelWrapper(model)));
			mMissionList.AddRange(result.eventMissions.Select(model => new MissionModelWrapper(model)));
			
			endConnectingAnimation();
			ControllerEnabled = true;
		}, (error) => {
			endConnectingAnimation();
			Dialog_NetworkError.Open(error, () => {
				ControllerEnabled = true;
			});
		});
	}

	private void createList(IEnumerable<MissionModel> missionList, IEnumerable<EventMissionModel> eventList, bool animate) {
		mScrollView.Clear(true, false);
			
		var itemList = new List<BaseModel>();
			
		// Event missions are listed ahead of normal ones.
		itemList.AddRange(eventList.Select((EventMissionModel model) => (BaseModel)model));
		itemList.AddRange(missionList.Select((MissionModel model) => (BaseModel)model));
			
		int slideIdx = 0;
		int selectNum = 0;
		foreach (var item in itemList) {
				System.Action callAfter = null;
				GameObject go = null;
				if (item is MissionModel) {
					go = Instantiate(m_CellMissionPrefab) as GameObject;
					// The cell's name is the mission's CellId; taps later find the mission by
					// comparing the two.
					go.name = new MissionModelWrapper(item as MissionModel).CellId;
					go.GetComponent<Cell_Mission>().Setup(item as MissionModel);
				} else if (item is EventMissionModel) {
					go = Instantiate(m_CellEventPrefab) as GameObject;
					go.name = new MissionModelWrapper(item as EventMissionModel).CellId;
					go.GetComponent<Cell_Mission>().Setup(item as EventMissionModel);
					
					// Event cells hand their particle start to the slide-in, or run it at once
					// when not animating.
					callAfter = () => {
						go.GetComponent<UIAnim_EventMission>().StartParticleSystem();
					};
				}

				foreach (EX2D_Button button in go.GetComponentsInChildren<EX2D_Button>()) {
					button.CallBackClass = this;
				}
				
				GameObject parent = null;
				// Even indices open a new row object placed at y 100, and odd ones join the last
				// row at y -100; five items give rows of two, two and one.
				if ((slideIdx % 2) != 0) {
					go.transform.localPosition = new Vector3(0, -100, 0);
					parent = mScrollView.GetItem(mScrollView.ItemCount - 1);
				} else {
					go.transform.localPosition = new Vector3(0, 100, 0);
					
					parent = new GameObject("parent");
					mScrollView.AddItem(parent);
					// selectNum counts rows, so both cells of a row get the same slide-in delay of
					// selectNum * 3.
					selectNum++;
				}

				parent.transform.AddChild(go.transform);
				if (animate) {
					UIAnim_ListSlideIn.In(go, 900f, selectNum * 3, callAfter);
				} else {
					//!< アニメーションせず、リストの項目を表示する場合
					if (callAfter != null) {
						callAfter();
					}
					callAfter = null;
				}
				slideIdx++;
		}
	}

	/// <summary>
	/// Drags scroll the list and are reported as handled.
	/// </summary>
	protected override bool OnTouchMoved(Vector3 inputPosition, Vector3 deltaPosition) {
			mScrollView.ScrollView.Scroll(inputPosition, deltaPosition);
			return true;
		}

	public override void OnButtonPressed(EX2D_Button iButton) {
			switch(iButton.name) {
			case "btn_close":
				gameSoundBase.Instance.PlaySE (gameSoundBase.seID.CANCEL);
				ControllerEnabled = false;
				foreach (UIAnim_ListSlideIn anim in gameObject.GetComponentsInChildren<UIAnim_ListSlideIn>()) {
					anim.Allstop();
				}
				StartFadeOut(() => Close(false));
				break;
			case BackKeyName:
				gameSoundBase.Instance.PlaySE (gameSoundBase.seID.CANCEL);
				ControllerEnabled = false;
				
				foreach (UIAnim_ListSlideIn anim in gameObject.GetComponentsInChildren<UIAnim_ListSlideIn>()) {
					anim.Allstop();
				}
				
				StartFadeOut(() => Close(false));
				break;
			default:
				// Taps that land while the list is scrolling are ignored.
				if (mScrollView.ScrollView.IsScrolling()) {
					return;
				}
				
				var cell = iButton.gameObject.GetComponent<Cell_Mission>();
				if (cell != null) {
					gameSoundBase.Instance.PlaySE (gameSoundBase.seID.BTN_OK);
					
					// The callback given to Open is saved before onClose is replaced, so it can be
					// passed on to the next menu.
					System.Action closeDelegate = onClose;
					if (EnergyManager.Instance.IsEmpty) {
						gameSoundBase.Instance.PlaySE (gameSoundBase.seID.CANCEL);
						
						onClose = () => {
							MenuManager.Instance.Open<Menu_RequestEnergy>(closeDelegate);
						};
					} else {
						gameSoundBase.Instance.PlaySE (gameSoundBase.seID.BTN_START);
						
						// FirstOrDefault returns null when no cached wrapper has this CellId.
						var mission =  mMissionList.FirstOrDefault(model => model.CellId == cell.gameObject.name);
						
						onClose = () => {
							// Cancelling the info menu reopens this list, passing the mission and
							// the saved close callback.
							Menu_MissionInfo.Open(mission, () => {
								Open(mission, closeDelegate);
							});
						};
					}
					
					ControllerEnabled = false;
					foreach (UIAnim_ListSlideIn anim in gameObject.GetComponentsInChildren<UIAnim_ListSlideIn>()) {
						anim.Allstop();
					}
					StartFadeOut(() => Close(false));
				}
				break;
			}
		}
}
