/*
 * Keeps one instantiated prefab per sound effect and one for the current background track under
 * this singleton's object, and plays them on request. Start calls SetSound, which loads prefabs
 * SE0, SE1 and onward up to the length of SEOBJNAMES and caches each clip. PlaySE plays by seID
 * value and can skip repeats of one ID for half a second. PlayBGM replaces the music object unless
 * the same track is already playing, while StopBGM and PauseBGM act on that object. PlaySE and
 * PlayBGM return early when the saved system settings turn off effects or music.
 */
using UnityEngine;
using System.Collections;
using System;

public class gameSoundBase : Singleton<gameSoundBase>
{
    public const string SOUNDBASE_DIR = "Prefabs/SoundBase/";

    /// <summary>
    /// Indexed by seID value, so the order of the enum must match the numbering of the SE prefabs;
    /// SEOBJNAMES has 43 entries, one for each value from 0 to 42.
    /// </summary>
    private GameObject[] SEObj;
    private AudioClip[] SEObjClip;

    private bool IS_SE_PLAY_READY= false;

    /// <summary>
    /// True for 0.5 seconds after a PlaySE call that asked to wait. During that time, a call whose
    /// _wait_id equals its own seID value is skipped.
    /// </summary>
    private bool se_wait;


    private bool IsBgmPlaying;
    private int nowBGMID;
    /// <summary>
    /// Records the requested track even when music is turned off or the request is remapped.
    /// </summary>
    public bgmID LastBGM;
    private GameObject bgmObj;

    public enum seID
    {
        CANCEL = 0,
        CLEAR,
        EXPLOTION,
        FAILDLAZER,
        ITEM,
        LASERGUN,
        OK,
        SECURITYALERT_01,
        SECURITYALERT_02,
        START,
        GAMEOVER,
        SUCCESS,
        BLOCKDESTRUCTION,
        BLOCKEDLAZER,
        BLOCKREFLECTION,
        BULLETWARP,
        CHARGE,
        TARGETCRYSTAL,
        HINTLASER,
        SLOWBOMB,
        BONUSSTAGEAPPEAR,
        ENERGIARECOVERY,
        STAGEAPPEARANCE,
        STAGECLEAR,
        VALUESTAR,
        WORLDRELEASE,
        BUTTON,
        DISP,
        HERI,
        BTN_OK,
        BTN_START,
        BTN_UI_IN,
        BTN_UI_OUT,
        BTN_SUIT_CHANGE_A,
        BTN_SUIT_CHANGE_B,
        BTN_JEWEL,
        BTN_SUIT_GET,
        BTN_MISSION_GO,
        BTN_OPTION_MENU,
        BTN_SKILL_1,
        BTN_SKILL_2,
        BTN_SKILL_3,
        JNG_START,
    }

    /// <summary>
    /// Values from INGAME_LIMIT (9) up to 999 are remapped by PlayBGM. TITLE and later start at
    /// 1000, so their prefab names run from BGM1000 on.
    /// </summary>
    public enum bgmID
    {
        IINGAME_LABORATORY,
        INGAME,
        INGAME_BOSS,
        INGAME_MIRROR,
        INGAME_REMAINS,
        INGAME_UNDERWATER,
        INGAME_WALLSHINING,
        INGAME_EVENT,
        INGAME_BOSSEVENT,
        INGAME_LIMIT,
        TITLE = 1000,
        MAP,
        RESULT,
        GAMEOVER,
        INGAME_MAP2,
        INGAME_GAMEOVER2,
        INGAME_MISSIONSELECT,
    }

    /****************************************************************************************************/
    // SEIDを戻り値に
    private string[] SEOBJNAMES = new string[] {
        "SE_0", "SE_1", "SE_2", "SE_3", "SE_4", "SE_5", "SE_6", "SE_7", "SE_8", "SE_9", 
        "SE_10", "SE_11", "SE_12", "SE_13", "SE_14", "SE_15","SE_16", "SE_17", "SE_18", "SE_19", 
        "SE_20", "SE_21", "SE_22", "SE_23", "SE_24", "SE_25","SE_26", "SE_27", "SE_28", "SE_29", 
        "SE_30", "SE_31", "SE_32", "SE_33", "SE_34", "SE_35","SE_36", "SE_37", "SE_38", "SE_39", 
        "SE_40", "SE_41", "SE_42"
    };

    public bool getIsSePlayReady() { return IS_SE_PLAY_READY; }
    public void setIsSePlayReady(bool _isReady) { IS_SE_PLAY_READY = _isReady; }


    void Start()
    {
        SetSound();
    }

    void Update()
    {

    }

    /****************************************************************************************************/
    //サウンド用の準備
    /****************************************************************************************************/
    public void Init()
    {

    }

    /****************************************************************************************************/
    // インスタンス生成
    /****************************************************************************************************/
    public GameObject SoundBase_Instantiate(string _dir_str, string _name )
    {
        // The loaded resource must be a GameObject prefab. The instance is parented to this
        // object, placed at the world origin and given unit scale.
        GameObject prefab = (GameObject)Instantiate(Resources.Load(_dir_str));

        prefab.transform.parent = gameObject.transform;
        prefab.transform.position = new Vector3(0f, 0f, 0f);
        prefab.transform.localScale = new Vector3(1f, 1f, 1f);
        prefab.name = _name;

        return prefab;
    }

    /****************************************************************************************************/
    // サウンド用のゲームオブジェクトを生成
    /****************************************************************************************************/
    public void SetSound()
    {
        // Arrays are sized from SEOBJNAMES, but prefab paths are built from the index (SE/SE0 to
        // SE/SE42) rather than from those names.
        SEObj = new GameObject[SEOBJNAMES.Length];
        SEObjClip = new AudioClip[SEOBJNAMES.Length];

        for( int i=0; i<SEOBJNAMES.Length; i++)
        {
            SEObj[i] = SoundBase_Instantiate(SOUNDBASE_DIR + "SE/SE" + i, "SE"+i);
            // Uses the legacy audio shortcut, so each SE prefab needs an AudioSource with a clip.
            SEObjClip[i] = SEObj[i].audio.clip;
        }
    }

  
    /****************************************************************************************************/
    // サウンドの呼び出し
    // テスト用
    /****************************************************************************************************/
    public void LoadSound()
    {

    }

    /****************************************************************************************************/
    // SEの重複を阻止
    /****************************************************************************************************/
    IEnumerator SEWaitReset()
    {
        yield return new WaitForSeconds(0.5f);
        se_wait = false;
    }


    /****************************************************************************************************/
    // SEの再生
    /****************************************************************************************************/
    public void PlaySE(seID _seID, int _wait_id = 9999, bool _Iswait = false)
    {
        int seIDValue = (int)_seID;

        if (!SaveData.SystemSaveData.SEEnabled) return;

        Debug.Log(SEDebugDisp("ID: " + _seID.ToString() + "\nName:  " + SEObj[seIDValue].audio.clip.name));

        // _wait_id が同じSEであれば、waitで規定した秒数はSEを鳴らさない
        if (se_wait && _wait_id == seIDValue) { return; }

        // The default _wait_id of 9999 matches no seID value (0 to 42), so calls that keep it are
        // never suppressed.
        SEObj[seIDValue].audio.volume = 1f;
        SEObj[seIDValue].audio.PlayOneShot(SEObjClip[seIDValue]);

        // Only the first waiting call starts the timer. While se_wait is already true, later calls
        // neither restart nor extend the 0.5-second window.
        if (_Iswait && !se_wait)
        {
            se_wait = true;
            StartCoroutine("SEWaitReset");
        }
    }

    private string SEDebugDisp(string dispStr)
    {
        string _dispStr = "{X}";
        // The template holds only the placeholder, so the result equals the input text.
        return _dispStr.Replace("{X}", dispStr);
    }

    public void PlaySE(seID _seID, float pitch, int _wait_id = 9999, bool _Iswait = false)
    {
        int seIDValue = (int)_seID;
        // The pitch stays on that effect's AudioSource for later plays of the same ID. Priority is
        // 255 only during this call and 0 afterwards, and both are set even when effects are
        // turned off.
        SEObj[seIDValue].audio.pitch = pitch;
        SEObj[seIDValue].audio.priority = 255;
        PlaySE(_seID, _wait_id, _Iswait);
        SEObj[seIDValue].audio.priority = 0;
    }

    /****************************************************************************************************/
    // BGM
    /****************************************************************************************************/
    public void VolumeFade()
    {
        StartCoroutine("fadeout");
    }

    IEnumerator fadeout()
    {
        bool IsVolFade = true;
        float Vol = 1f;
        while (IsVolFade)
        {
            yield return new WaitForSeconds(.2f);
        }
    }

    public int getNowBGMID()
    {
        return nowBGMID;
    }

    public void PlayBGM(bgmID _id = 0)
    {   
        LastBGM = _id;

        if (!SaveData.SystemSaveData.BGEnabled) return;

        // Example: INGAME_LIMIT (9) plays the laboratory track from BGM0, while TITLE (1000) loads
        // BGM1000.
        if (_id >= gameSoundBase.bgmID.INGAME_LIMIT && _id < gameSoundBase.bgmID.TITLE)
        {
            _id = gameSoundBase.bgmID.IINGAME_LABORATORY;
        }

        int bgmIDValue = (int)_id;
        
        // プレイ中なら同様のファイル名は、BGMを開始しない
        if (nowBGMID == bgmIDValue && IsBgmPlaying){
            
        }
        else {
            // A different track, or the same one after StopBGM, destroys the old music object and
            // loads a fresh one.
            if (!!bgmObj) { Destroy(bgmObj); }
            bgmObj = SoundBase_Instantiate(SOUNDBASE_DIR + "BGM/BGM" + bgmIDValue, "BGM" + bgmIDValue);
            bgmObj.audio.Play();
            nowBGMID = bgmIDValue;
        }

        // Set even when the same track was already playing, in which case nothing is restarted.
        IsBgmPlaying = true;
        
        Debug.Log(SEDebugDisp("BGM_ID: " + _id.ToString() + "\nName: " + bgmObj.audio.clip.name));
    }

    /****************************************************************************************************/
    // BGMの停止
    /****************************************************************************************************/
    public void StopBGM()
    {
        // The object is kept, but IsBgmPlaying is cleared, so a later PlayBGM call destroys and
        // reloads it even for the same track.
        if (!!bgmObj)
        {
            bgmObj.audio.Stop();
            IsBgmPlaying = false;
        }
    }


    /****************************************************************************************************/
    // BGMの一時停止
    /****************************************************************************************************/
    public void PauseBGM(bool _IsPauseAction)
    {
        if (!bgmObj)
        {
            return;
        }

        // Pausing acts only while the track is actually playing. Resuming needs IsBgmPlaying still
        // true, so music halted by StopBGM is not started again here.
        if (_IsPauseAction)
        {
            if (IsBgmPlaying && bgmObj.audio.isPlaying)
            {
                bgmObj.audio.Pause();
            }
        }
        else
        {
            if (IsBgmPlaying && !bgmObj.audio.isPlaying)
            {
                bgmObj.audio.Play();
            }
        }

    }
}
