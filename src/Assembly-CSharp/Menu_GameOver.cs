/*
 * Game-over result menu. The static Open passes the stage id and the money earned as payload, and
 * OnOpened fills the reward label and turns on a particle effect after a short delay. Retry fades
 * the menu and, once it has closed, either asks for energy or opens the stage info menu. The world
 * button or the back key fades the screen and reloads the world at the stage. Both paths set
 * onClose before closing, so MenuBase.OnClosed runs the follow-up.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// OkCancelダイアログ
/// </summary>
public class Menu_GameOver : MenuBase {

    [SerializeField]
    UnityEngine.GameObject m_RefParticleSystem = null;
    [SerializeField]
    private EX2D_Label m_LabelGetMoney = null;

    public EX2D_Button retryButton;

    private int mStageId;

    class OpenArgs
    {
        public int mStageId;
        public int mGetMoney;
    }

    public static void Open(int stageId,int getMoney) 
    {
        Singleton<MenuManager>.Instance.Open<Menu_GameOver>(new OpenArgs() { mStageId = stageId, mGetMoney = getMoney }, null);
    }

    public override void OnOpened()
    {
        base.OnOpened();
        
        var openArgs = payloadObject as OpenArgs;
        mStageId = openArgs.mStageId;
        ControllerEnabled = false;
        {
            string labelGetMoneyWord = Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.MONEY];
            // The label is built in two steps: with 120 money, "<MONEY text> x{0}" becomes "<MONEY
            // text> x120", which then fills {0} in the MISSIONRESULT_REWARD_NUM text.
            string labelGetMoney = labelGetMoneyWord + " x{0}";
            string formatText    = string.Format(labelGetMoney, openArgs.mGetMoney);    
            string defaultText   = Singleton<LocalizedTextManager>.Instance[Message.Common_msg.MISSIONRESULT_REWARD_NUM];
            m_LabelGetMoney.text = string.Format(defaultText, formatText);
        }
        StartCoroutine(StartParticleSystem());
	}

    private IEnumerator StartParticleSystem() 
    {
        // The particle object is turned on 0.25 s after opening.
        yield return new WaitForSeconds(0.25f);
        m_RefParticleSystem.SetActive(true);
    }

	/// <summary>
	/// ボタンが押されたら
	/// </summary>
	/// <param name="iButton">Button.</param>
	public  override void OnButtonPressed(EX2D_Button iButton) 
	{
		// The base handler runs first for every button, before the name-specific handling below.
		base.OnButtonPressed(iButton);
        switch(iButton.name) {
            case "btn_retry":
				retry ();
                break;
        	case "btn_world":
            case BackKeyName:
           		gameover ();
                break;
        }
	}

	private void retry()
	{
		Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.BTN_OK, 9999);

		ControllerEnabled = false;
		Singleton<ConnectingAnimation>.Instance.StartAnimation();
		onClose = new System.Action(() => 
		{
			// Energy is checked when the menu has finished closing, not when retry is pressed.
			if ( Singleton<EnergyManager>.Instance.IsEmpty )
			{
				Singleton<MenuManager>.Instance.Open<Menu_RequestEnergy>(new System.Action(
					CloseRequestEnergy));
			}
			else
			{
            	OpenMenuStageInfo();
			}
		});

        StartFadeOut(() =>{ Close(false); });
    }

    private void CloseRequestEnergy()
    {
        // If energy is still empty after the request menu closes, the player goes back to the
        // world through a fade; otherwise the stage info menu opens.
        if(Singleton<EnergyManager>.Instance.IsEmpty)
        {
			Singleton<CommonFade>.Instance.FadeIn( () => SceneWorld.CleanLoad(mStageId, null), 1);
            return;
        }

        OpenMenuStageInfo();
    }

    private void OpenMenuStageInfo()
    {
		// When the stage info menu closes, the world for this stage reloads after a fade.
		Menu_StageInfo.Open(mStageId, 
			() => 
		{
			Singleton<CommonFade>.Instance.FadeIn( () => SceneWorld.CleanLoad(mStageId, null), 1);
        });
    }
    
    private void gameover()
    {		
		Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.CANCEL, 9999);

        ControllerEnabled = false;
        onClose = new System.Action(() => 
        {
            SceneWorld.CleanLoad(mStageId, null);
        });
        // Close is handed to CommonFade as its callback, so the reload in onClose waits until the
        // fade invokes it.
        Singleton<CommonFade>.Instance.FadeIn(Close,1);
    }
}
