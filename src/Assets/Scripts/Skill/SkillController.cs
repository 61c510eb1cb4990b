/*
 * Runs the equipped skill through its whole cycle. setSkillParam loads the skill from the
 * equipment model or from the debug values and chooses its motion flags and timings. Init then
 * starts two per-frame coroutines: one keeps the button's enabled state up to date and one draws
 * the cooldown gauge. A press runs SkillAction, then the SkillMotion wind-up, then SkillAttach,
 * which starts the skill component through SkillSelect; InSkillWaitTimer waits out the active
 * time, and SkillRecoverStart ends the skill through SkillFinish. Recovery comes from RecoverTimer
 * in time-limited stages or from skillWaitRecoverBullet calls in shot-limited ones, and IsSkillOK
 * gates the next press.
 */
using System.Collections;
using UnityEngine;

public class SkillController : Singleton <SkillController>
{

    private bool IsBlockTrace;

    public bool getIsBlockTrace(){
		return IsBlockTrace;
	}

	public void setIsBlockTrace( bool _isTrace ){
		IsBlockTrace = _isTrace;				
	}

    /// <summary>
    /// setSkillParam casts the equipment model's type straight to this enum, so member order must
    /// match those numbers. NOSKILL, NORMAL_NOSKILL and OUT_GAME make Init hide the skill button
    /// instead of starting timers.
    /// </summary>
    public enum SkillType
    {
        NOSKILL,            /*未入力*/
		NORMAL_NOSKILL,     /*スキルなし*/		
		POWER_LATESHOT,     /*パワーラテショット*/
        BLOCK_SHOT,         /*ブロックショット*/
        BLAST_SHOT,         /*ブラストショット*/
        BEAT_RAY,           /*ビートレイ*/
        H_RAY,              /*Hレイ*/
        V_RAY,              /*Vレイ*/
        FLASH,              /*フラッシュ*/
        TRACE,              /*トレース*/
        ITEM,               /*アイテム*/
		OUT_GAME,			/*取得なし*/
        CROSS_BRADE         /*クロスブレード*/
    };

    /// <summary>
    /// These values index the five-slot IsBlockBreakerParam array. setBlockBreakParam never sets
    /// BREAKER_NONE, slot 0, to true.
    /// </summary>
    public enum BreakerParam{
        BREAKER_NONE,				/*指定なし*/
        BREAKER_BLUE,               /*トレ使用必要目量(青)*/
        BREAKER_YELLOW,             /*トレ使用必要目量(黄)*/
        BREAKER_RED,                /*トレ使用必要目量(赤)*/
        BREAKER_GREEN               /*トレ使用必要目量(緑)*/
    };    

    public enum BLOCKSHOT_EFTYPE
    {
        DEFAULT,
        ALIEN,
        GHOST,
        FIRE,
        MUSCLE,
        SOCCER,
        ICE,
        WIND,
        FISH,
        BEE,
        HOMERUN,
    };

    public enum FLASHACTION_EFTYPE
    {
        DEFAULT,
        LADY,
        CANDY,
        SAMURAI
    };

    public enum TRACEACTION_EFTYPE
    {
        DEFAULT,
        YELLOW = 10,
        RED = 20,
        GREEN = 30
    };

    public enum LATESHOT_EFTYPE
    {
        DEFAULT,
        POWER_A,
        POWER_B,
        POWER_C
    };

    public enum ITEMACTION_EFTYPE
    {
        DEFAULT,
        BAT,
        NIGHTACTION,
        MACHRACER,
        IR_LASER,
        SLOW_BOMB
    };

    /// <summary>
    /// Used in place of the equipment values when GameBase reports debug mode. With V_RAY, 3000
    /// gives a 3.0 s cooldown, and effect 10 gives 0.3*(10-9) = 0.3 s of active time.
    /// </summary>
    SkillType debug_skillID = SkillType.V_RAY;
	int debug_skillParam = 3000;
	int debug_effectParam = 10;

    public GameObject SkillButtonObj;
    public GameObject SkillBackObj;

    public GameObject SkillButtonTimerObj;
    public exSprite exspBack;
    public exSprite exspTimer;
    public exSprite exspCover;

    public GameObject ItemButtonObj;

    /// <summary>
    /// Time-limit cooldown in seconds. SkillMotion sets it to skillWaitLimit, RecoverTimer counts
    /// it down to zero, and WaitGauge draws it as a share of skillWaitLimit.
    /// </summary>
    float skillWait = 0; 
    float skillWaitLimit = 3.0f;

    /// <summary>
    /// Shot-limit cooldown counted in bullets. SkillMotion sets it to skillWaitBulletLimit, and
    /// each skillWaitRecoverBullet call lowers it by one.
    /// </summary>
    int skillWaitBullet = 0;
    int skillWaitBulletLimit = 3;

    /// <summary>
    /// MotionWait collects wind-up time in SkillMotion, and InSkillWait collects active time in
    /// InSkillWaitTimer; both count only unpaused frames.
    /// </summary>
    float MotionWait;
    float InSkillWait;
    /// <summary>
    /// True while a press may fire the skill. SkillAction clears it, and SkillRecoverFinish,
    /// skillCancel or a skill-type Init sets it again.
    /// </summary>
    bool IsSkillOK;

    bool IsMotionBlack;
    bool IsMotionHumanEffect;

    /// <summary>
    /// The shot gauge counts ten units per bullet. WaitGauge lowers it 0.5 per frame toward
    /// skillWaitBullet*10 and measures it against BulletRecoveryGaugeLimit, which is 30 for three
    /// bullets.
    /// </summary>
    float BulletRecoveryGauge;
    float BulletRecoveryGaugeLimit;

    Transform HUmanObjTransform;
    GameObject blackBoardObj;
    GameObject SkillOnObj;

    /// <summary>
    /// Wind-up length and active length in seconds, both written by setSkillParams.
    /// </summary>
    float SkillMotionLimit;
    float InSkillWaitTimerLimit;


    SkillType skillID;
    int skillParam;
    int effectParam;

    bool IsSkillButtonEnable;

    public GameObject getSkillBackObj(){
        return SkillBackObj;
    }

    public GameObject getSkillControllerObj(){
        return gameObject;
    }

	public SkillType getSkillID(){
		return skillID;
	}

	public int getSkillParam(){
		return skillParam;
	}

	public int getEffectParam(){
		return effectParam;
	}

    void Start()
    {

    }

    void Update()
    {
        
    }

    #region FUNCTION

    /// <summary>
    /// Call only after skillID is set, as setSkillParam does. For skill types it restarts the
    /// timers with cooldowns empty and IsSkillOK true, so the skill can be used at once.
    /// </summary>
    public void Init()
    {
        if (skillID == SkillController.SkillType.NOSKILL || skillID == SkillController.SkillType.NORMAL_NOSKILL || skillID == SkillController.SkillType.OUT_GAME)
            NoSkill();
        else
        {
            // The coroutines were started by name, so only StopCoroutine with the same string
            // halts them. Stopping them first keeps a repeated Init from running two copies side
            // by side.
            StopCoroutine("WaitGauge");
            StopCoroutine("ButtonControll");
            StopCoroutine("SkillMotion");
            StopCoroutine("InSkillWaitTimer");
            StopCoroutine("RecoverTimer");

            IsSkillOK = true;

            skillWait = 0.0f;
            skillWaitBullet = 0;
            BulletRecoveryGaugeLimit = skillWaitBulletLimit * 10.0f;

            StartCoroutine("WaitGauge");
            StartCoroutine("ButtonControll");
            // This runs last because the durations it chooses depend on skillID, skillParam and
            // effectParam, which setSkillParam has already stored.
            setSkillParamInit();
        }
    }

	private void setHumanObjTransform()
	{
		// This reads the human object anew at the start of each SkillMotion rather than caching it
		// once.
		HUmanObjTransform = Singleton<CharacterAction>.GetInstance().getHumanObj().transform;		
	}

	public Transform getHumanObjTransform()
	{
		return HUmanObjTransform;
	}

	public bool getSkillButtonEnable()
	{
		return IsSkillButtonEnable;
	}

	/// <summary>
	/// The button's three sprites show at half brightness while it is disabled and at full white
	/// while it is enabled. Each call commits the timer sprite.
	/// </summary>
	private void SkillButtonColor()
	{
		if (getSkillButtonEnable() == false) {
            exspBack.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
            exspTimer.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
			exspCover.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);            

            exspTimer.Commit();


		} else {            
            exspBack.color = new Color(1, 1, 1, 1);
			exspTimer.color = new Color(1, 1, 1, 1);
			exspCover.color = new Color(1, 1, 1, 1);

			exspTimer.Commit();
		}
	}

	/// <summary>
	/// Set while a skill break or game over holds the skill shut. It stays set until blocks are
	/// moving again.
	/// </summary>
	bool SkillCancel = false;
	bool IsSkillOn;
	bool IsBtEF;

    public bool getIsSkillCancel(){
		return SkillCancel; 
	}

	/// <summary>
	/// Runs every frame until stopped and decides whether the skill button can be pressed.
	/// </summary>
	IEnumerator ButtonControll()
	{
		bool IsLoop = true;

		while (IsLoop) {
			if ( Singleton<GameBase>.GetInstance().getIsSkillBreak() == true  || Singleton<GameBase>.GetInstance().getIsGameOver() == true ) {
				// The guard makes SkillClearCancel run only on the first frame of a break, so
				// SkillFinish is not repeated every frame.
				if( SkillCancel == false )
					SkillClearCancel();
				SkillCancel = true;
			} else if( SkillCancel == true ){
				if(Singleton<GameBase>.GetInstance().getIsBlockMove() == true )
					SkillCancel = false;
			}

			// The collider is switched off together with the flag, so taps cannot reach the button
			// while blocks are still or the skill is cancelled.
			if (Singleton<GameBase>.GetInstance().getIsBlockMove() == false || SkillCancel == true ) {
				IsSkillButtonEnable = false;
				SkillButtonObj.collider.enabled = false;
			} 
			else 
			{
				IsSkillButtonEnable = true;
				SkillButtonObj.collider.enabled = true;
			}

			SkillButtonColor ();

			yield return null;
		}
	}

	/// <summary>
	/// Redraws the cooldown gauge each frame that is not paused, not stopped, and has GetIsMenuItem
	/// true.
	/// </summary>
	IEnumerator WaitGauge(){
        Debug.Log("WaitGauge");
        bool IsWaitGauge = true;
		while (IsWaitGauge == true)
		{            
            if (Singleton<GameBase>.GetInstance().getIsGamePause() == false && Singleton<GameBase>.GetInstance().getIsMenuItem() ==true && Singleton<GameBase>.GetInstance().getIsInGameStop() ==false ) {

                float per = 1.0f;

                if (Singleton<GameBase>.GetInstance().getLimitType () == (int)StageModel.LimitType.TIME) {
                    // perCulc gives a percentage. For example, skillWait 1.5 of a 3.0 limit gives
                    // 50, and an empty cooldown gives 0.
                    per = perCulc (skillWait, skillWaitLimit);
                } else if (Singleton<GameBase>.GetInstance().getLimitType () == (int)StageModel.LimitType.SHOT) {
                    // The gauge eases down instead of jumping. With a target of 20 and the gauge
                    // at 30, it takes 20 frames of 0.5 each, and the clamp stops it exactly on the
                    // target.
                    if (BulletRecoveryGauge > skillWaitBullet * 10) {
                        Debug.Log("BulletRecoveryGauge : " + BulletRecoveryGauge * 10 );
                        Debug.Log("skillWaitBullet : " + skillWaitBullet * 10 );
                        BulletRecoveryGauge -= 0.5f; 
                        if( BulletRecoveryGauge <= skillWaitBullet * 10 ){
                            BulletRecoveryGauge = skillWaitBullet * 10;
                        }
                        //更新処理
                    }
                    per = perCulc (BulletRecoveryGauge, BulletRecoveryGaugeLimit);
                }

                // Only the vertical scale carries the fill; the width stays at 1.
                exspTimer.scale = new Vector2 (1, per);
                exspTimer.Commit ();
            }

			yield return null;
		}

        SkillRecoverFinish();
	}

	#endregion
    #region MOTION

    public GameObject BlackBoardEnable()
    {        
        return gameObject.GetComponent<Skill_EffectController>().getBlackBoard();
    }

    void BlackBoardDelete()
    {
        Destroy(blackBoardObj);
    }

	#endregion
    #region ACTION

    /// <summary>
    /// Fires only while IsSkillOK is true. Clearing the flag first blocks a second press during the
    /// wind-up.
    /// </summary>
    public void SkillAction()
    {
        Debug.Log("SkillAction");        
        if (IsSkillOK == true)
        {
            IsSkillOK = false;                    		

			Skill_EffectController SEC = this.gameObject.GetComponent<Skill_EffectController>();
			SkillOnObj = SEC.SkillOnEffect();
            Debug.Log("SkillMotionLimit : " + SkillMotionLimit);
			StartCoroutine("SkillMotion", SkillMotionLimit);		//モーションコルーチン起動
		}else if( Singleton<GameBase>.GetInstance().getIsGameDebug() == true ){	//デバッグスキル実行
			IsSkillOK = false;

			Skill_EffectController SEC = this.gameObject.GetComponent<Skill_EffectController>();
			SkillOnObj = SEC.SkillOnEffect();

            Debug.Log("SkillMotionLimit : " + SkillMotionLimit);
			StartCoroutine("SkillMotion", SkillMotionLimit);		//モーションコルーチン起動
			
		}
    }

	
	/// <summary>
	/// The wind-up phase. It plays the sound, adds the black board for skills that set
	/// IsMotionBlack, waits _waitTimeLimit seconds of unpaused time, and then either attaches the
	/// skill or cancels it.
	/// </summary>
	private IEnumerator SkillMotion(float _waitTimeLimit = 0)
    {
        Debug.Log("SkillMotion");

		setHumanObjTransform ();

		bool MotionMove = true;
		///SEが入る。

        Singleton <gameSoundBase>.GetInstance().PlaySE(gameSoundBase.seID.ENERGIARECOVERY,9999);

        if (IsMotionBlack == true){
            blackBoardObj = BlackBoardEnable();    
        }

        Skill_EffectController Scr_SEC = this.gameObject.GetComponent <Skill_EffectController>();
        Scr_SEC.SkillMotionEffect();

        while (MotionMove == true)
		{
            if (Singleton<GameBase>.GetInstance().getIsGamePause() == false && Singleton<GameBase>.GetInstance().getIsMenuItem() ==true && Singleton<GameBase>.GetInstance().getIsInGameStop() ==false ) {
				MotionWait += Time.deltaTime;

				// Clamped to the limit so MotionWait never overshoots; it is reset to zero
				// afterwards.
				if (MotionWait >= _waitTimeLimit) {
                    MotionWait = _waitTimeLimit;
                    MotionMove = false;
                }
			}

			yield return null;
		}

		// A break or game over during the wind-up goes to skillCancel instead, so the skill never
		// starts and no cooldown is charged.
		if (SkillCancel == false) {			
			MotionWait = 0;
            
            // Both cooldowns are filled before the skill starts, so the gauge reads full during
            // the skill whichever limit type the stage uses.
            skillWait = skillWaitLimit;                       

            skillWaitBullet = skillWaitBulletLimit;

            BulletRecoveryGauge = skillWaitBullet * 10.0f;

			InSkillWait = 0.0f;
			SkillAttach ();
		} else {
			skillCancel();
		}
    }

    /// <summary>
    /// Removes the wind-up visuals and makes the skill ready again at once. blackBoardObj is
    /// checked for null because only IsMotionBlack skills create it.
    /// </summary>
    private void skillCancel(){
        StopCoroutine("SkillMotion");
        MotionWait = 0;
        if (blackBoardObj != null)
            Destroy(blackBoardObj.gameObject);
        Destroy(SkillOnObj.gameObject); 
        IsSkillOK = true;

    }

	/// <summary>
	/// The stops come first so a direct call cannot leave the wind-up or an earlier active timer
	/// running next to the new one.
	/// </summary>
	public void SkillAttach()
	{
		Debug.Log("SkillAttach");
		StopCoroutine("SkillMotion");				//モーションコルーチン解除
		StopCoroutine("InSkillWaitTimer");			//技タイマーコルーチン解除

		SkillSelect ();

		StartCoroutine("InSkillWaitTimer");         //技待機タイマーコルーチン起動
	}

    /// <summary>
    /// Counts the active time up to InSkillWaitTimerLimit in unpaused frames, then hands over to
    /// SkillRecoverStart.
    /// </summary>
    private	IEnumerator InSkillWaitTimer()
	{
		Debug.Log("InSkillWaitTimer");
		bool InSkillMove = true;

		while (InSkillMove == true)
		{
            if (Singleton<GameBase>.GetInstance().getIsGamePause() == false && Singleton<GameBase>.GetInstance().getIsMenuItem() ==true && Singleton<GameBase>.GetInstance().getIsInGameStop() ==false ) {
				InSkillWait += Time.deltaTime;
                if (InSkillWait >= InSkillWaitTimerLimit) {
                    InSkillWait = InSkillWaitTimerLimit;
                    InSkillMove = false;
                }
			}

            yield return null;
        }

		SkillRecoverStart ();			
	}

	/// <summary>
	/// SkillFinish ends the skill first. In shot-limited stages nothing else starts here, because
	/// recovery comes only from skillWaitRecoverBullet.
	/// </summary>
	private void SkillRecoverStart()
	{
		Debug.Log ("SkillRecoverStart");

		SkillFinish ();
		
        if (Singleton<GameBase>.GetInstance().getLimitType () == (int)StageModel.LimitType.TIME) {
	        StartCoroutine ("RecoverTimer");	
        }else if( Singleton<GameBase>.GetInstance().getLimitType () == (int)StageModel.LimitType.SHOT){
        }
	}


    /// <summary>
    /// Returns at once when no bullet is owed, so calls outside a cooldown change nothing. From 3
    /// the calls give 2, 1 and 0, and the third call makes the skill ready.
    /// </summary>
    public void skillWaitRecoverBullet()
    {
        if( skillWaitBullet <= 0 ) return;
        skillWaitBullet--;
        if( skillWaitBullet <= 0 ){
            skillWaitBullet = 0;
            SkillRecoverFinish();
        }
    }

	/// <summary>
	/// Counts skillWait down by unpaused frame time to zero, then marks the skill ready.
	/// </summary>
	private IEnumerator RecoverTimer(){
        Debug.Log("RecoverTimer");
        bool IsRecoverTimer = true;
        while (IsRecoverTimer == true)
        {
            if (Singleton<GameBase>.GetInstance().getIsGamePause() == false && Singleton<GameBase>.GetInstance().getIsMenuItem()==true && Singleton<GameBase>.GetInstance().getIsInGameStop() ==false ) {
                skillWait -= Time.deltaTime;
                if (skillWait <= 0) {
                    skillWait = 0;
                    IsRecoverTimer = false;
                }
            }
            yield return null;
        }

        SkillRecoverFinish();
    }

    private void SkillRecoverFinish()
    {
        Debug.Log("SkillRecoverFinish");
        StopCoroutine("RecoverTimer");
        IsSkillOK = true;
    }

    #endregion
    #region SUCULC

    /// <summary>
    /// Returns in_a as a percentage of in_base; 15 of 30 gives 50. Under float rules a zero base
    /// gives infinity or NaN.
    /// </summary>
    private float perCulc(float in_a, float in_base)
    {

        float ret = 0.0f;

        ret = in_a / in_base * 100.0f;

        return ret;
    }

    /// <summary>
    /// Turns skillParam from milliseconds into seconds, so 3000 gives 3.0. Zero or a negative value
    /// gives 0.
    /// </summary>
    private float getSkillWaitTime()
    {
        float ret_time = 0;

        int waitMsec = skillParam;

        if(waitMsec > 0 ){
            ret_time = waitMsec / 1000.0f;
            Debug.Log("ret_time : " + ret_time);
        }

        return ret_time;
    }

    /// <summary>
    /// Stops the running skill's component and removes the black board, matching the component that
    /// SkillSelect started for the same skillID.
    /// </summary>
    private void SkillFinish(){
        Debug.Log ("SkillFinish");

        if (skillID == SkillController.SkillType.NOSKILL || skillID == SkillController.SkillType.NORMAL_NOSKILL) {
            
        }      
        else if(skillID == SkillController.SkillType.POWER_LATESHOT)
        {
            // POWER_LATESHOT plays a shot before stopping, but only when a Skill_LastingShot
            // component is present.
            if(gameObject.GetComponent<Skill_LastingShot>())
            {                
                Singleton<CharacterAction>.GetInstance().Play_Shot();
                gameObject.GetComponent<Skill_LastingShot>().LastingShotStop();
            }
        }
        else if(skillID == SkillController.SkillType.BLOCK_SHOT)
        {
			this.gameObject.GetComponent <BlockActionSelecter>().BlockActionFinish();
            BlackBoardDelete();
            
        }else if(skillID == SkillController.SkillType.BLAST_SHOT)
        {
			this.gameObject.GetComponent <BlockActionSelecter>().BlockActionFinish();
            BlackBoardDelete();
        }else if(skillID == SkillController.SkillType.BEAT_RAY)
        {
            this.gameObject.GetComponent <Skill_HRay>().BeatShotEnd();  
			BlackBoardDelete ();    
        }
        else if(skillID == SkillController.SkillType.H_RAY)
        {            
            BlackBoardDelete();
        }
        else if(skillID == SkillController.SkillType.V_RAY)
        {            
            this.gameObject.GetComponent <Skill_VRay>().BeatShotEnd();  
            BlackBoardDelete();  
        }
        else if(skillID == SkillController.SkillType.FLASH)
        {            
            this.gameObject.GetComponent <Skill_Flash>().FlashShotEnd();
            BlackBoardDelete();  
        }
        else if(skillID == SkillController.SkillType.TRACE)
        {            
            this.gameObject.GetComponent <Skill_Trace>().TraceEnd();
            BlackBoardDelete();  
        }
        else if(skillID == SkillController.SkillType.ITEM)
        {
            BlackBoardDelete();
        }
		else if(skillID == SkillController.SkillType.CROSS_BRADE) 
		{

            
			this.gameObject.GetComponent <BlockActionSelecter>().BlockActionFinish();
            BlackBoardDelete();
		}else if( skillID == SkillType.OUT_GAME ){
		}
    }

	/// <summary>
	/// The cancel path from ButtonControll, used when a break or game over ends the skill.
	/// </summary>
	private void SkillClearCancel()
	{
		Debug.Log ("SkillClearCancel");
		SkillFinish ();
	}

    /// <summary>
    /// Each branch starts active time at 0 and sets the active length and wind-up length. ITEM and
    /// the no-skill types keep whatever durations are already set.
    /// </summary>
    private void setSkillParamInit()
    {
        if (skillID == SkillController.SkillType.NOSKILL || skillID == SkillController.SkillType.NORMAL_NOSKILL){
            
        }
        else if( skillID == SkillController.SkillType.POWER_LATESHOT )
        {           
            setSkillParams(0, getSkillWaitTime() , 0);           
        }
        else if(skillID == SkillController.SkillType.BLOCK_SHOT)
        {            
            setSkillParams(0, 0.8f , 0.3f);            
        }else if(skillID == SkillController.SkillType.BLAST_SHOT)
        {
            setSkillParams(0, 0.8f, 0.3f);            
        }else if(skillID == SkillController.SkillType.BEAT_RAY ){
			setSkillParams(0,4.8f,0);
		}
        else if(skillID == SkillController.SkillType.H_RAY)
        {            
            setSkillParams(0, getSkillWaitTime(), 0);            
        }
        else if(skillID == SkillController.SkillType.V_RAY)
        {
            // Effect values of 10 and above count from 10. Effect 5 gives 1.5 s, while effect 12
            // gives 0.3*3 = 0.9 s.
            if (getEffectParam() < 10) {                                
                setSkillParams(0, 0.3f * getEffectParam() , 0.4f);                
            } else {
                setSkillParams(0, 0.3f * (getEffectParam() -9) , 0.4f);                
            }
        }
        else if(skillID == SkillController.SkillType.FLASH) 
        {            
            // FLASH lasts skillParam beats of the component's beat span.
            setSkillParams(0, gameObject.GetComponent<Skill_Flash>().getBeatSpan() * skillParam, 0.3f);            
        }
        else if(skillID == SkillController.SkillType.TRACE)
        {    
            setSkillParams(0, 2f , 0.3f);
        }
        else if(skillID == SkillController.SkillType.ITEM)
        {            
        }
        else if( skillID == SkillController.SkillType.CROSS_BRADE)
        {
            setSkillParams(0, 0.8f, 0.3f);
        }else if(skillID == SkillController.SkillType.OUT_GAME){
            
        }
    }

    private void SkillSelect(){

        Debug.Log("SkillSelect : " + skillID.ToString());

        if (skillID == SkillController.SkillType.NOSKILL || skillID == SkillController.SkillType.NORMAL_NOSKILL){
            
        }
        else if( skillID == SkillController.SkillType.POWER_LATESHOT )
        {
			gameObject.GetComponent <Skill_LastingShot>().LastingShot();
        }
        else if(skillID == SkillController.SkillType.BLOCK_SHOT)
        {  
			gameObject.GetComponent <BlockActionSelecter> ().BlockShotSelecter (SkillController.SkillType.BLOCK_SHOT);
        }else if(skillID == SkillController.SkillType.BLAST_SHOT)
        {
			gameObject.GetComponent <BlockActionSelecter>().BlockShotSelecter (SkillController.SkillType.BLAST_SHOT);
        }else if(skillID == SkillController.SkillType.BEAT_RAY)
        {
			gameObject.GetComponent <Skill_HRay>().BeatHray();
        }
        else if(skillID == SkillController.SkillType.H_RAY)
        {   
			gameObject.GetComponent <Skill_HRay>().HRay();
        }
        else if(skillID == SkillController.SkillType.V_RAY)
        {            
            gameObject.GetComponent <Skill_VRay>().VRayInit();
        }
        else if(skillID == SkillController.SkillType.FLASH) 
        {            
            gameObject.GetComponent <Skill_Flash>().FlashInit();
        }
        else if(skillID == SkillController.SkillType.TRACE)
        {            
            gameObject.GetComponent <Skill_Trace>().TraceInit();
        }
        else if(skillID == SkillController.SkillType.ITEM)
        {           
        }
        else if( skillID == SkillController.SkillType.CROSS_BRADE)
        {
			gameObject.GetComponent <BlockActionSelecter>().BlockShotSelecter (SkillController.SkillType.CROSS_BRADE);
        }else if(skillID == SkillController.SkillType.OUT_GAME){
            
        }
    }

    private void setSkillParams(float _wait, float waitLimit , float _motionLimit)
    {                
        InSkillWait = _wait;
        InSkillWaitTimerLimit = waitLimit;
        SkillMotionLimit = _motionLimit;
    }

    /// <summary>
    /// Hides the skill button and disables it for types with no skill. The item button moves to the
    /// horizontal middle of the viewport.
    /// </summary>
    private void NoSkill()
    {
        exspBack.enabled = false;
        exspCover.enabled = false;
        exspTimer.enabled = false;
        SkillButtonObj.collider.enabled = false;

        ItemButtonObj.GetComponent<exViewportPosition>().x = 0.5f;
    }

    /// <summary>
    /// Zero or a negative skillParam keeps the current cooldown, which starts at 3.0 s. For
    /// example, 4500 gives 4.5 s.
    /// </summary>
    private void setSkillWaitLimit()
    {
        if (skillParam > 0)
        {
            skillWaitLimit = skillParam / 1000.0f;
        }
    }
    #endregion

	/// <summary>
	/// Must run before Init, which it calls at the end. Outside debug mode the equipment model is
	/// read directly, so it must be passed in.
	/// </summary>
	public void setSkillParam( EquipmentModel _eqm = null )
	{
	    if (Singleton<GameBase>.GetInstance().getIsGameDebug() == true)
	    {
	        skillID = debug_skillID;
	        skillParam = debug_skillParam;
	        effectParam = debug_effectParam;
	    }else
	    {
            skillID = (SkillType)_eqm.type;
            skillParam = _eqm.value;
            effectParam = _eqm.effect;

            Debug.Log("id   : " + _eqm.id);
            Debug.Log("type : " + _eqm.type);
            Debug.Log("value: " + _eqm.value);
            Debug.Log("cost : " + _eqm.cost);
            Debug.Log("name : " + _eqm.name);
            Debug.Log("effect : " + _eqm.effect);

	    }
	    // Only the flags named in a branch are set here. Any flag a branch does not set keeps its
	    // value from an earlier call.
	    if (skillID == SkillController.SkillType.NOSKILL || skillID == SkillController.SkillType.NORMAL_NOSKILL){

	    }else if( skillID == SkillController.SkillType.POWER_LATESHOT )
	    {
			IsMotionBlack = false;
	    }
	    else if(skillID == SkillController.SkillType.BLOCK_SHOT)
	    {           
	        IsMotionHumanEffect = true;
	        IsMotionBlack = true;
	        setSkillWaitLimit();
	    }else if(skillID == SkillController.SkillType.BLAST_SHOT)
	    {
	        IsMotionHumanEffect = true;
	        IsMotionBlack = true;
	        setSkillWaitLimit();
	    }else if(skillID == SkillController.SkillType.BEAT_RAY ){
            IsMotionBlack = true;
        }
	    else if(skillID == SkillController.SkillType.H_RAY)
	    {
            IsMotionBlack = true;
	        setSkillWaitLimit();
	    }
	    else if(skillID == SkillController.SkillType.V_RAY)
	    {
            IsMotionBlack = true;
	        setSkillWaitLimit();            
	    }
	    else if(skillID == SkillController.SkillType.FLASH) 
	    {            
	        IsMotionHumanEffect = true;
	        IsMotionBlack = true;
	    }
	    else if(skillID == SkillController.SkillType.TRACE)
	    {           
	        IsMotionHumanEffect = true;
	        IsMotionBlack = true;
	        setBlockBreakParam();
	    }
	    else if(skillID == SkillController.SkillType.ITEM)
	    {            
	        IsMotionHumanEffect = true;
	        IsMotionBlack = true;
	    }
		else if( skillID == SkillController.SkillType.CROSS_BRADE)
		{
			
		}else if(skillID == SkillController.SkillType.OUT_GAME){
            
        }
			
		Init ();
	}

    //トレースブレーク用

    bool[] IsBlockBreakerParam;

    public bool[] getIsBlockBreakerParam(){
        return IsBlockBreakerParam;
    }
    
    /// <summary>
    /// Reads the last four decimal digits of skillParam as on/off switches, one per colour. For
    /// example, 1010 enables blue and red and leaves yellow and green off, since only a digit of
    /// exactly 1 counts.
    /// </summary>
    private void setBlockBreakParam()
    {
        IsBlockBreakerParam = new bool[5];

        for( int i =0;i<=4;i++ ){
            IsBlockBreakerParam[i] = false;
        }

        int BreakParam = skillParam;
        
        int[] breakerDigits = new int[5];

        // Digits are taken from the ones place upward: ones for green, tens for red, hundreds for
        // yellow, thousands for blue.
        breakerDigits[3] = BreakParam % 10;		BreakParam /= 10;
        breakerDigits[2] = BreakParam % 10;		BreakParam /= 10;
        breakerDigits[1] = BreakParam % 10;		BreakParam /= 10;
        breakerDigits[0] = BreakParam % 10;		BreakParam /= 10;
        
        if (breakerDigits[0] == 1)
        {
            IsBlockBreakerParam[(int)BreakerParam.BREAKER_BLUE] = true;
        }
        if (breakerDigits[1] == 1)
        {
            IsBlockBreakerParam[(int)BreakerParam.BREAKER_YELLOW] = true;
        }
        if (breakerDigits[2] == 1)
        {
            IsBlockBreakerParam[(int)BreakerParam.BREAKER_RED] = true;
        }
        if (breakerDigits[3] == 1)
        {
            IsBlockBreakerParam[(int)BreakerParam.BREAKER_GREEN] = true;
        }                
    }

	/// <summary>
	/// This and the methods below pass straight through to the Skill_EffectController on the same
	/// GameObject.
	/// </summary>
	public void SkillEffect( Transform _t ,float _x,float _y ,string _name){
		Skill_EffectController SEC = this.gameObject.GetComponent<Skill_EffectController>();
		SEC.SkillEffect (_t, _x, _y, _name);
    }
    
	public void FlashShotBlast(Vector3 _position){
		Skill_EffectController SEC = this.gameObject.GetComponent<Skill_EffectController>();
		SEC.FlashShotBlast (_position);
	}

	public void BlastShotBlast(Vector3 _position){
		Skill_EffectController SEC = this.gameObject.GetComponent<Skill_EffectController>();
		SEC.BlastShotBlast (_position);
	}

	public void CrossBradeBlast(Vector3 _position){
		Skill_EffectController SEC = this.gameObject.GetComponent<Skill_EffectController>();
		SEC.CrossBradeBlast (_position);
	}
    public void ThunderEffectAction(float _posX, float _posY)
    {
        Skill_EffectController SEC = this.gameObject.GetComponent<Skill_EffectController>();
        SEC.ThunderEffectAction(_posX,_posY);
    }
	public void KnightEffectAction(float _posX, float _posY)
	{
		Skill_EffectController SEC = this.gameObject.GetComponent<Skill_EffectController>();
		SEC.KnightEffectAction(_posX,_posY);
	}

	public void TraceEffect(Transform _t){
		Skill_EffectController SEC = this.gameObject.GetComponent<Skill_EffectController>();
		SEC.TraceEffect (_t);
	}
}
