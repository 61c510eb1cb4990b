using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// World-screen menu. It routes buttons by name and shows a badge counting presents plus app
/// requests.
/// </summary>
public class World_Menu : EX2D_GUIController
{

	[SerializeField]
	UI_GooglePlay			m_GooglePlayIcon;

	[SerializeField]
	Transform				m_AnchorStatus;

	[SerializeField]
	EX2D_Label 				m_StatusNewIcon;

	UIAnim_WorldMenu		btnMenuAction;
	/// <summary>
	/// True between SceneWorld's start and end map effect; ControllerEnabled reports false
	/// meanwhile.
	/// </summary>
	bool mRunningMapEffedt;
	IEnumerable<FacebookAppRequestData> mRequests;
	IEnumerable<PresentModel> mPresents;
	int m_StatusPresentsNum;
	int m_StatusRequestsNum;
	/// <summary>
	/// Re-enables the menu button collider that Btn_Home disables.
	/// </summary>
	void OnEnable(){
		if (btnMenuAction != null) {
			btnMenuAction.GetComponent<BoxCollider> ().enabled = true;
		}
	}
	
    void Start()
	{
		if (GUICamera == null)
		{
			GUICamera = GUIManager.GetInstance().m_GUICamera;
		}

		// The back key goes through a hidden button named BackKeyName, so it takes the same path
		// as the menu toggle.
		dummyBackKeyButton = new GameObject(BackKeyName);
		EX2D_Button btn = dummyBackKeyButton.AddComponent<EX2D_Button>();
		btn.CallBackClass = this;
		dummyBackKeyButton.transform.parent = this.gameObject.transform;
		
		SceneWorld scene = gameObject.GetComponentInParents<SceneWorld>();
		scene.OnStartMapEffect += onStartMapEffect;
		scene.OnEndMapEffect += onEndMapEffect;
		Singleton<NotificationManager>.GetInstance().OnFacebookConnectionStateChanged += onFacebookConnectionStateChanged;
		
		m_StatusPresentsNum = m_StatusRequestsNum = 0;
		m_StatusNewIcon.transform.parent.gameObject.SetActive(false);

		StartCoroutine(TutorialNextStep());
	}
	
	/// <summary>
	/// The scene or the notification singleton may already be gone during teardown, hence the
	/// checks.
	/// </summary>
	void OnDestroy() {
		var scene = gameObject.GetComponentInParents<SceneWorld>();
		if(scene != null) {
			scene.OnStartMapEffect -= onStartMapEffect;
			scene.OnEndMapEffect -= onEndMapEffect;
		}
		if(Singleton<NotificationManager>.GetInstance() != null) {
			Singleton<NotificationManager>.GetInstance().OnFacebookConnectionStateChanged -= onFacebookConnectionStateChanged;
		}
	}
	
	void onStartMapEffect() {
		mRunningMapEffedt = true;
	}
	
	void onEndMapEffect() {
		mRunningMapEffedt = false;
	}
	
	/// <summary>
	/// App requests need a connection; presents are fetched either way.
	/// </summary>
	void onFacebookConnectionStateChanged(bool connected) {
		if(connected) {
			getAppRequestsCount();
		}
		getPresentsCount();
	}
	
	public override void OnOpened()
	{
		base.OnOpened();
		
		if(API_UserConnectFacebook.IsConnected) {
			// Facebookに繋がってる
			getAppRequestsCount();
		}
		getPresentsCount();
	}
	
    public override void OnButtonPressed(EX2D_Button iButton)
    {
		switch(iButton.name) {
		case "Btn_Request":
			// SE
			Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.BTN_OK, 9999);
			Singleton<MenuManager>.GetInstance().Open<Menu_RequestEnergy>(null);
			break;
		case "btn_menu":
			Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.BTN_OK, 9999);
			btnMenuAction = iButton.GetComponent<UIAnim_WorldMenu>();
			btnMenuAction.OnPressedButton();
			if (btnMenuAction.IsVisible) {
				m_GooglePlayIcon.In ();
			} else {
				m_GooglePlayIcon.Out ();
			}
			break;
		case "Btn_Home":
			// SE
			Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.BTN_OK, 9999);
			// The collider is disabled so the button can't fire again during the fade; OnEnable
			// turns it back on.
			btnMenuAction.GetComponent<BoxCollider> ().enabled = false;
			Singleton<CommonFade>.Instance.FadeIn(GoTitle,1);
			btnMenuAction.OnPressedButton();
			break;
		case "Btn_BGM":
			// SE
			Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.BTN_OK, 9999);
			iButton.GetComponent<Toggle_SpriteBGM>().Toggle();
			break;
		case "Btn_SE":
			// SE
			Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.BTN_OK, 9999);
			iButton.GetComponent<Toggle_SpriteBGM>().Toggle();
			break;

		case "Btn_Achievement":
			if(Singleton<GooglePlusService>.GetInstance().IsSignedIn()) {
				Singleton<GooglePlusService>.GetInstance().ShowAchievements();
			}
			else {
				Singleton<GooglePlusService>.GetInstance().Login((bool success)=> {
					if(success) {
						Singleton<GooglePlusService>.GetInstance().ShowAchievements();
					}
				});
			}
			break;

		case "Btn_Help":
			// SE
			Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.BTN_OK, 9999);
			btnMenuAction.OnPressedButton();
			Singleton<MenuManager>.Instance.Open<Menu_Help>(null);
			break;
		case BackKeyName:
			// SE
			Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.BTN_OK, 9999);
			if(btnMenuAction == null)
			{
				// The dummy button is a child of this object, so parent.parent is this object's
				// parent.
				btnMenuAction = iButton.transform.parent.parent.GetComponentInChildren<UIAnim_WorldMenu>();
			}
			btnMenuAction.OnPressedButton();
			if (btnMenuAction.IsVisible) {
				m_GooglePlayIcon.In ();
			} else {
				m_GooglePlayIcon.Out ();
			}
			break;
		case "Btn_Status":
			// Controls stay off until the status menu closes or the network error is handled.
			ControllerEnabled = false;
			UserModel user = ModelCacheHelper.GetUser();
			// SE
			Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.BTN_OK, 9999);
			// 演出を出して待つ
			Singleton<ConnectingAnimation>.Instance.StartAnimation();
			API_UserStatus.Connect(
				user.my.id,
				(UserStatusModel result) =>
				{
					Singleton<ConnectingAnimation>.Instance.EndAnimation();
					Singleton<MenuManager>.Instance.Open<Menu_Status>(new Menu_Status.StatusMessageData(mPresents,mRequests,this,result, string.Empty), () =>
					{
						ControllerEnabled = true;
					});
				},
				Dialog_NetworkError.CreateErrorHandler(() =>
				{
					ControllerEnabled = true;
				}));
			break;
			
			case "btn_mission":
				Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.BTN_OK, 9999);
				ControllerEnabled = false;
				Menu_MissionList.Open(() =>
           		{
              	 	ControllerEnabled = true;
           		});
				break;
		default:
			Debug.LogWarning("EX2D_Button [" + iButton.name + "] is not processed");
			break;
		}
    }
	void GoTitle(){
		Singleton<SceneLoader>.GetInstance().CleanLoad("Title");
	}
	void getAppRequestsCount()
	{
		Singleton<FacebookService>.GetInstance().GetAppRequests((list, result) =>
		{
			if (result.Success)
			{
				onGetAppRequests(list);
			}
		});
	}
	
	void onGetAppRequests(List<FacebookAppRequestData> requests)
	{
		// Each reply stores its own count and adds the other's last known count. The badge is
		// capped at 99 with a "+"; for example, 80 requests and 30 presents show "99+".
		if(requests.Count + m_StatusPresentsNum > 0)
		{
			m_StatusRequestsNum = requests.Count;
			m_StatusNewIcon.transform.parent.gameObject.SetActive(true);
			int shownCount = Mathf.Min(99,m_StatusRequestsNum+m_StatusPresentsNum);
			m_StatusNewIcon.text = shownCount.ToString("0") + (m_StatusRequestsNum+m_StatusPresentsNum > 99 ? "+" : string.Empty);
		}
		else
		{
			m_StatusRequestsNum = 0;
			m_StatusNewIcon.transform.parent.gameObject.SetActive(false);
		}
		mRequests = requests;
	}
	
	/// <summary>
	/// Clears the request count and hides the badge, then recounts from the list the status menu
	/// passed in.
	/// </summary>
	public void onGetAppRequestsFromStatus(List<FacebookAppRequestData> requests)
	{
		m_StatusRequestsNum = 0;
		m_StatusNewIcon.transform.parent.gameObject.SetActive(false);
		onGetAppRequests(requests);
	}
	
	void getPresentsCount()
	{
		API_PresentList.Connect((PresentListModel result) =>
		{
			onGetPresents(result.presents);
		}, null);
	}
	
	void onGetPresents(List<PresentModel> presents)
	{
		if (presents.Count + m_StatusRequestsNum > 0)
		{
			m_StatusPresentsNum = presents.Count;
			m_StatusNewIcon.transform.parent.gameObject.SetActive(true);
			int shownCount = Mathf.Min(99,m_StatusRequestsNum+m_StatusPresentsNum);
			m_StatusNewIcon.text = shownCount.ToString("0") + (m_StatusRequestsNum+m_StatusPresentsNum > 99 ? "+" : string.Empty);
		}
		else
		{
			m_StatusPresentsNum = 0;
			m_StatusNewIcon.transform.parent.gameObject.SetActive(false);
		}
		mPresents = presents;
	}
	
	public void onGetPresentsFromStatus(List<PresentModel> presents)
	{
		m_StatusPresentsNum = 0;
		m_StatusNewIcon.transform.parent.gameObject.SetActive(false);
		onGetPresents(presents);
	}
	
	/// <summary>
	/// Assignments still use the base setter; reads are also false while a map effect runs.
	/// </summary>
	public override bool ControllerEnabled {
		get {
			return base.ControllerEnabled && !mRunningMapEffedt;
		}
	}
	
	IEnumerator TutorialNextStep()
	{
		// Creates the manager if needed, then waits frame by frame until its instance exists.
		if(Singleton<TutorialManager>.Instance == null)
		{
			TutorialManager.CreateTutorialManager();
		}
		
		yield return null;
		
		while(Singleton<TutorialManager>.Instance == null)
		{
			yield return null;
		}
		
		if(TutorialSaveData.TutorialData < Tutorial.TutorialStep.OnTitle)
		{
			float timer = 0f;
			// The GUI is disabled again every frame for 2s, then the screen fades to the tutorial
			// world and the checks below are skipped.
			while(timer < 2f)	// マップのフェードアウトが終わってから（その間マップもメニューも触らせない）
			{
				GUIManager.GetInstance().ControllerEnabled = false;
				yield return null;
				timer += Time.deltaTime;
			}
			Singleton<CommonFade>.Instance.FadeIn(Singleton<TutorialManager>.Instance.ReturnTutorialWorld, 0f);
			yield break;
		}
		// The step is read again before each check, so a call that advances it can let a later
		// check match in the same pass.
		if(TutorialSaveData.TutorialData == Tutorial.TutorialStep.ItemDispComic)
		{
			Singleton<TutorialManager>.Instance.CheckTutorialStep();
		}
		if(TutorialSaveData.TutorialData == Tutorial.TutorialStep.OnTitle)
		{
			Singleton<TutorialManager>.Instance.TutorialNextStep();
		}
		
		if(TutorialSaveData.TutorialData == Tutorial.TutorialStep.CreateUserData)
		{
			Singleton<TutorialManager>.Instance.TutorialNextStep();
		}
	}
}
