/*
 * Drives the title screen. On open it restarts the button fade animations, hides the announcement
 * button when there is no news or the payload string contains "First", and blocks input until a
 * one-second wait ends the connecting animation, which may then offer a recommended update. Button
 * presses are routed by GameObject name to handlers that disable input, open menus or dialogs, and
 * re-enable input from their close or error callbacks. Starting may first show the news menu,
 * depending on a date and news ID saved in PlayerPrefs. It then moves to the world map through a
 * button fade-out, a helicopter move and a screen fade, updating Facebook friends first when
 * connected but not yet synced.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// タイトル挙動処理.
/// </summary>
public class Title_Main : EX2D_GUIController
{
    #region Inspector

    /// <summary>
    /// Googleプラスアイコン表示
    /// </summary>
    [SerializeField] UI_GooglePlay m_GooglePlayIcon;

    /// <summary>
    /// 開始ボタン参照
    /// </summary>
    [SerializeField] private Transform m_RefStartButton;
    /// <summary>
    /// These constants are matched against the pressed button's GameObject name in OnButtonPressed,
    /// so they must equal the object names in the scene.
    /// </summary>
    private const string m_BtnStart = "Btn_Start";
    
    /// <summary>
    /// オプションボタン参照.
    /// </summary>
    [SerializeField] private Transform m_RefOptionButton;
    private const string m_BtnOption = "Btn_Option";

    /// <summary>
    /// ヘルプボタン参照.
    /// </summary>
    [SerializeField] private Transform m_RefHelpButton;
    private const string m_BtnHelp = "Btn_Help";
    
    /// <summary>
    /// アチーブメントボタン参照.
    /// </summary>
    [SerializeField] private Transform m_RefAchievementButton;
    private const string m_BtnAchievement = "Btn_Achievement";

    /// <summary>
    /// アナウンスボタン参照.
    /// </summary>
    [SerializeField] private Transform m_RefAnnounce;
    private const string m_BtnAnnounce = "Btn_Announce";
    
    #endregion


    /// <summary>
    /// PlayerPrefs keys: the first holds the day the news menu was last shown and the second the
    /// news ID shown then. Both are written together by SaveNewsFlag and read by CheckChangeDate
    /// and CheckNewsID.
    /// </summary>
    private string mNewsFlagKey = "NewsFlagKey";
    private string mNewsIDKey = "NewsIDKey";

    /// <summary>
    /// Both lists are driven together by every fade method. The fade-out plays a clip by name, so
    /// each Animation here needs a clip called "UI_btn_title_fadeout".
    /// </summary>
    public List<Animation> anim = new List<Animation>();
    public List<Animation> animLights = new List<Animation>();

    /// <summary>
    /// Holds the open payload. Contains is called on it when newsID is nonzero, so callers must
    /// pass a non-null string.
    /// </summary>
    string firstTime = string.Empty;

    /// <summary>
    /// オープン.
    /// </summary>
    public override void OnOpened()
    {
        base.OnOpened();

        // The cast requires the payload to be a string; anything else throws here.
        firstTime = (string)this.payloadObject;

        // Stop rewinds the clips, so the fade-in restarts from its beginning even if a clip from
        // an earlier opening is still running.
        stopFadeAnimation();
        playFadeInAnimation();

        // ヘリ
        Singleton<TitleEnvironment>.Instance.TouchTitle(null);

        //出現アニメ
        StartCoroutine(EndConnectiongAnimation());
        // Input stays blocked until EndConnectiongAnimation re-enables it after about one second.
        ControllerEnabled = false;

        //お知らせがない場合
        if (ModelCacheHelper.GetUser().newsID == 0)
        {
            // A newsID of 0 means there is no news, so the announcement button is hidden.
            if (m_RefAnnounce != null)
            {                      
                m_RefAnnounce.gameObject.SetActive(false);
            }
        }
        else
        {
            // With news present, a payload containing "First" also hides the button; any other
            // payload leaves it in its prefab state.
            if (firstTime.Contains("First"))
            {
                if (m_RefAnnounce != null)
                {
                    m_RefAnnounce.gameObject.SetActive(false);
                }
            }
        }

    }

    /// <summary>
    /// 出現アニメが終了するまで待って、Connecingの有効、無効
    /// </summary>
    /// <returns>The connectiong animation.</returns>
    IEnumerator EndConnectiongAnimation()
    {
        // Adds Time.deltaTime each frame until at least one second has passed, about 60 frames at
        // 60 fps; the wait follows Time.timeScale.
        var timer = 0.0f;
        while (timer < 1.0f)
        {
            yield return null;
            timer += Time.deltaTime;
        }
        timer = 0.0f;

        Singleton<ConnectingAnimation>.Instance.EndAnimation();

        // Input is enabled one frame after the connecting animation is told to end.
        yield return null;

        // 入力開始
        ControllerEnabled = true;

        // Dialog_RecommendUpdate (おすすめアップデート)
        UserModel um = ModelCacheHelper.GetUser();
        // Only the exact value "recommend" opens the dialog. Input is blocked again, and both the
        // OK and NG callbacks restore it.
        if (um != null && um.update != null && um.update == "recommend")
        {
            ControllerEnabled = false;
            Dialog_RecommendUpdate.Open(RecommendOK, RecommendNG);
        }

    }

    /// <summary>
    /// おすすめアップデートOK
    /// </summary>
    private void RecommendOK()
    {
        // 入力開始
        ControllerEnabled = true;
        //マーケへ
        string url = "market://details?id=jp.brarovik.zennotec";
        // Input is re-enabled before the store page opens, so the title screen is usable when the
        // app returns.
        Application.OpenURL(url);
    }

    /// <summary>
    /// おすすめアップデートNG
    /// </summary>
    private void RecommendNG()
    {
        ControllerEnabled = true;
    }




    #region << ヘリ、ステージ移行 >>

    /// <summary>
    /// フェード調整
    /// </summary>
    private void stopFadeAnimation()
    {
        foreach (Animation a in anim)
        {
            a.Stop();
        }
        foreach (Animation a in animLights)
        {
            a.Stop();
        }
    }

    /// <summary>
    /// フェードイン
    /// </summary>
    private void playFadeInAnimation()
    {
        foreach (Animation a in anim)
        {
            a.Play();
        }
        foreach (Animation a in animLights)
        {
            a.Play();
        }

        //	Googleプラスボタンアニメ
        m_GooglePlayIcon.In();
    }

    /// <summary>
    /// フェードアウト
    /// </summary>
    private void playFadeOutAnimation()
    {
        // Plays the named fade-out clip on both lists and hides the Google icon. If no
        // UICreateAnnounceButton exists among the children, the early return skips only its Hide.
        foreach (Animation a in anim)
        {
            a.Play("UI_btn_title_fadeout");
        }
        foreach (Animation a in animLights)
        {
            a.Play("UI_btn_title_fadeout");
        }

        m_GooglePlayIcon.Out();

        UICreateAnnounceButton btn = GetComponentInChildren<UICreateAnnounceButton>();
        if (btn == null) return;
        btn.Hide();
    }

    /// <summary>
    /// この画面を開き直す
    /// </summary>
    private void reopenThis()
    {
        // Close leads to OnClosed, which destroys this object; Destroy is deferred to the end of
        // the frame, so the fade and the opening of a fresh Title_Main still run. This method is
        // passed to the friend update in updateFriends.
        Close();
        Singleton<CommonFade>.Instance.FadeOut(null, 1.0f);
        GUIManager.GetInstance().OpenGUI<Title_Main>();
    }

    #endregion

    #region << ボタン処理 >>


    /// <summary>
    /// ボタンが押された時に呼ばれます。.
    /// </summary>
    /// <param name="iButton">I button.</param>
    public override void OnButtonPressed(EX2D_Button iButton)
    {
        // ダイアログが開いてたら押せないようにする
        if (Singleton<DialogManager>.Instance.IsDialog)
            return;

        // Dispatch uses the GameObject name of the pressed button. Unknown names return without
        // sound or state change, and nothing is dispatched while a dialog is open.
        switch (iButton.name)
        {
            case m_BtnOption:
                // User settings are fetched first and registration info inside its success
                // callback, so the option menu opens only after both succeed. Each failure shows
                // the network error dialog and re-enables input.
                Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.BTN_OK,9999);
                ControllerEnabled = false;
                //		オプションボタン
                API_UserSettingMy.Connect(result =>
                {
                    API_RegisterMy.Connect(register =>
                    {
                        var sub = (Menu_Option)Singleton<MenuManager>.GetInstance().Open<Menu_Option>(() =>
                        {
                            ControllerEnabled = true; 
                        });
                        // Each pair is shown exclusively: the stopper buttons follow IsStopperOn
                        // and the safety buttons follow isPasswordSet.
                        sub.ButtonStopper.gameObject.SetActive(result.IsStopperOn());
                        sub.ButtonStopperOff.gameObject.SetActive(result.IsStopperOn() == false);
                        sub.ButtonSafety.gameObject.SetActive(result.isPasswordSet);              
                        sub.ButtonSafetyOff.gameObject.SetActive(result.isPasswordSet == false); 
                        // register.type is compared with REGISTER_TYPE as ints. FACEBOOK hides
                        // Line3 and leaves Regist unchanged, ZENNOTEC and GOOGLE show the
                        // registered label, and any other value shows the registration label.
                        switch (register.type)
                        {
                            //sns
                            case (int)REGISTER_TYPE.FACEBOOK:
                                sub.Line3.SetActive(false);
                                break;
                            //登録済み
                            case (int)REGISTER_TYPE.ZENNOTEC:
                            case (int)REGISTER_TYPE.GOOGLE:
                                sub.Regist.text = Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ADVANCED_REGISTERED];
                                break;
                            default:
                                sub.Regist.text = Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.ADVANCED_REGISTRATION];
                                break;
                        }
                    },Dialog_NetworkError.CreateErrorHandler(() => {
                            ControllerEnabled = true; 
                    }));
                },Dialog_NetworkError.CreateErrorHandler(()=>
                    {
                        ControllerEnabled = true;
                    }
                ));
              
                break;
            // Google+ / achievement
            case m_BtnAchievement:
                PushAchievementButton();
                break;

            case m_BtnStart:

                PushedStartButton();
                break;
            case m_BtnHelp:
                //	ヘルプボタン
                PushHelpButton();
                break;

            //お知らせ
            case m_BtnAnnounce:
                PushAnnounceButton();
                break;
            //android戻りキー
            case BackKeyName:
                // The back key hands off to the native layer's quit-confirmation dialog.
                Native.ProcessKillCommitDialog();
                break;
            default:
                return;
        }
    }
    
    /// <summary>
    /// クローズ
    /// </summary>
    public override void OnClosed()
    {
        base.OnClosed();
        // The whole screen object is destroyed, so each OpenGUI<Title_Main> creates a fresh
        // instance; reopenThis relies on this.
        GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// 開始ボタンを押した
    /// </summary>
    private void PushedStartButton()
    {
        Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.BTN_START,9999);
        ControllerEnabled = false;

        // お知らせがあってまだ仰いでないときはGUIGameNewsを開く
        if (ModelCacheHelper.GetUser().newsID != 0)
        {
            // News is shown first only when it exists, the payload lacks "First", and either a day
            // has passed since it was last shown or the ID differs. SaveNewsFlag runs right after
            // Open, not on close. The close callback returns the helicopter and continues to the
            // world map.
            if (CheckNewsFlag() && firstTime.Contains("First") == false)
            {
                // ヘリ
                Singleton<TitleEnvironment>.Instance.MoveHelicopter();
                // 画面開く
                Singleton<MenuManager>.Instance.Open<Menu_GameNews>(null,
                        () =>
                        {
                            Singleton<TitleEnvironment>.Instance.ReturnMoveHeli();
                            MoveToWorldMap();
                        }
                    );
                SaveNewsFlag();
            }
            else
            {
                MoveToWorldMap();
            }
        }
        else
        {
            MoveToWorldMap();
        }
    }

    /// <summary>
    /// Newsを仰いだかどうか
    /// </summary>
    /// <returns>宣言したなら</returns>
    private bool CheckNewsFlag()
    {
        if (CheckChangeDate() || CheckNewsID())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 最後にNewsを仰いだ日が昨日より前かどうか
    /// </summary>
    /// <returns> 前ならNewsを開いてOK </returns>
    private bool CheckChangeDate()
    {
        // GetString returns an empty string for a missing key, so before any save this check is
        // false and the decision rests on CheckNewsID.
        string dateStr = PlayerPrefs.GetString(mNewsFlagKey);
        if (dateStr == string.Empty)
        {
            return false;
        }
        // The saved day D parses as midnight of D, so adding a day gives midnight of D+1; result
        // is then <= 0 at any time on the next calendar day or later.
        DateTime dt = DateTime.Parse(dateStr);
        //保存された日付に1日を加え…
        dt = dt.AddDays(1);
        int result = DateTime.Compare(dt, DateTime.Now);
        return result <= 0;
    }

    /// <summary>
    /// 前回と違うNewsかどうか
    /// </summary>
    /// <returns> Newsを開いてOK </returns>
    private bool CheckNewsID()
    {
        // GetInt returns 0 when unset. The caller only gets here with a nonzero newsID, so with
        // nothing saved the news counts as new.
        int preId = PlayerPrefs.GetInt(mNewsIDKey);
        return preId != ModelCacheHelper.GetUser().newsID;
    }

    /// <summary>
    /// Newsを仰いだことを保存する
    /// </summary>
    private void SaveNewsFlag()
    {
        // Only the day is stored, so the one-day check in CheckChangeDate works on calendar days,
        // not elapsed hours.
        PlayerPrefs.SetString(mNewsFlagKey, DateTime.Now.ToString("yyyy/MM/dd"));
        PlayerPrefs.SetInt(mNewsIDKey, ModelCacheHelper.GetUser().newsID);
    }

    /// <summary>
    /// World画面へ移動
    /// </summary>
    private void MoveToWorldMap()
    {
        // Facebookコネクトのタイミング.
        if (API_UserConnectFacebook.IsConnected)
        {
            // When connected but not yet synced, the same fade sequence runs, but friends are
            // updated before loading the world. Success calls SceneWorld.CleanLoad and failure
            // reopens this screen.
            if (API_FriendSetFacebookIds.IsSynced)
            {
                //  ワールドアウト
                DefaultWorldMove();
            }
            else
            {
                //  非同期にマップアウトをお願いする
                CommonMove(
                    () =>
                    {
                        Singleton<CommonFade>.Instance.FadeIn(
                            () =>
                            {
                                updateFriends(SceneWorld.CleanLoad);
                            }, 1.0f);
                    }
                );
            }
        }
        else
        {
            // ワールドマップへ移行.
            DefaultWorldMove();
        }

    }

    /// <summary>
    /// Facebook友達更新するがだめだったら再起動
    /// </summary>
    /// <param name="onComplete">成功したらRun</param>
    private void updateFriends(Action onComplete)
    {
        // Forwards onComplete together with reopenThis, so the friend update can either continue
        // to the world or restart the title screen.
        FacebookConnectHelper.UpdateFriends(onComplete, reopenThis);
    }

    /// <summary>
    /// 通常ワールドマップへ移動.
    /// </summary>
    private void DefaultWorldMove()
    {
        // マップアウト
        CommonMove(
            () =>
            {
                Singleton<CommonFade>.Instance.FadeIn(
                    () =>
                    {
                        SceneWorld.CleanLoad();
                    }, 1.0f);
            }
        );

    }

    /// <summary>
    /// マップアウト
    /// </summary>
    /// <param name="act">Act.</param>
    private void CommonMove(Action act)
    {
        // Button fade-out starts first, then the helicopter move starts. act is handed to
        // TouchStartButton, which controls when the screen fade and scene load begin.
        playFadeOutAnimation();
        TitleEnvironment.Instance.TouchStartButton(act);
    }

    /// <summary>
    /// お知らせボタンを押した
    /// </summary>
    private void PushAnnounceButton()
    {
        ControllerEnabled = false;

        Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.BTN_OK,9999);

        // ヘリ
        Singleton<TitleEnvironment>.Instance.MoveHelicopter();

        // Closing the news menu calls PushAnnounceButtonEnd. Saving immediately means the start
        // button skips the news until the next day or until a new ID arrives.
        Singleton<MenuManager>.Instance.Open<Menu_GameNews>(null, PushAnnounceButtonEnd);

        // お知らせを表示したことを記録する
        SaveNewsFlag();
    }

    /// <summary>
    /// お知らせを閉じた時
    /// </summary>
    private void PushAnnounceButtonEnd()
    {
        ControllerEnabled = true;
        Singleton<TitleEnvironment>.Instance.ReturnMoveHeli();
    }
    
    /// <summary>
    /// ヘルプボタンを押した
    /// </summary>
    private void PushHelpButton()
    {
        Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.BTN_OK,9999);

        // 入力を遮断状態に.
        ControllerEnabled = false;

        // ヘリのアニメ
        Singleton<TitleEnvironment>.Instance.MoveHelicopter();

        // The close callback restores input and returns the helicopter, mirroring the
        // MoveHelicopter call above.
        Singleton<MenuManager>.Instance.Open<Menu_Help>(
            () =>
            {
                ControllerEnabled = true;
                Singleton<TitleEnvironment>.Instance.ReturnMoveHeli();
            }
        );
    }
    
    /// <summary>
    /// アチーブメントボタン押した
    /// </summary>
    private void PushAchievementButton()
    {
        Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.BTN_OK,9999);

        // ログインしていたら、Achievementsを表示.
        if (GooglePlusService.GetInstance().IsSignedIn())
        {
            ShowAchievements();
        }
        // ログインしてなかったら、ログインを試みる.
        else
        {
            LoginAchievements();
        }
    }

    /// <summary>
    /// アチーブメント一覧を表示する.
    /// </summary>
    private void ShowAchievements()
    {
        GooglePlusService.GetInstance().ShowAchievements();
    }

    /// <summary>
    /// アチーブメントへログインしようと試みる.
    /// </summary>
    private void LoginAchievements()
    {
        GooglePlusService.GetInstance().Login(
            (bool success) =>
            {
                if (!success) return;

                // ログイン成功.
                ShowAchievements();
            }
        );
    }
    

    #endregion
}
