/*
 * Builds the tutorial world map from stagePoints: a road, checkpoint holders, stage buttons, a
 * player icon and a present. OnOpened reads a TutorialStageData payload, builds everything, snaps
 * the map root to the cleared stage and fades out, running initAction when the fade ends. Init
 * marks the cleared stage, waits, moves the root to the next stage, unlocks it and enables input,
 * then walks the player icon there. Indices into stagePoints, stageTargets and checkPoints are
 * 0-based, while button names and stage IDs are 1-based.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialWorld_Main : EX2D_GUIController
{
	/// <summary>
	/// チュートリアルステージ用データクラス
	/// </summary>
	/// 
	public class TutorialStageData : UnityEngine.Object
	{
		//今のステージ
		internal int clearStage;
		//次のステージ
		internal int nextStage;

		private TutorialStageData(){}

		/// <summary>
		/// For example, clearedStage 1 gives nextStage 2.
		/// </summary>
		public TutorialStageData(int clearedStage)
		{
			clearStage = clearedStage;
			nextStage = clearStage + 1;
		}
	}
	
    TutorialStageData stageData;

    public GameObject prefabIcon;

    Transform playerIcon;

    Action initAction;

    public GameObject prefabPresents;

	/// <summary>
	/// Filled in stagePoints order, so entry i is the button for stage ID i+1.
	/// </summary>
	private List<StageButton> stageTargets = new List<StageButton>();

	private List<World_IconLayout> checkPoints = new List<World_IconLayout>();

	/// <summary>
	/// One position per stage. RootMovePoint negates these to move the map root.
	/// </summary>
	public List<Vector3> stagePoints = new List<Vector3>();

    public override void OnOpened()
    {
        base.OnOpened();

        // InitParameter must run first because every later step reads stageData.
        // CreateTutorialWorld sets initAction before FadeInit hands it to the fade.
        InitParameter();

        CreateTutorialWorld();

        SetInitCamera();

        FadeInit();
    }

	private void InitParameter()
	{
		// The payload must be a TutorialStageData; any other value leaves stageData null, and the
		// later reads of clearStage throw.
		stageData = payloadObject as TutorialStageData;

		// Input stays off until NextTargetUnlock turns it back on.
		ControllerEnabled = false;
	}

	void SetInitCamera()
	{
		int clearStage = stageData.clearStage;

		TutorialMapCamera mapCamera = this.GetComponent<TutorialMapCamera>();

		mapCamera.SetStageTutorialCamera(RootMovePoint(clearStage));
	}

	/// <summary>
	/// Runs when the fade ends, either directly or after the present dialog. The clear effect and
	/// ChangeTarget run as parallel coroutines.
	/// </summary>
	void Init()
	{
        int clearStage = stageData.clearStage;
        stageTargets[clearStage].SetCleared();

        Singleton<gameSoundBase>.GetInstance().PlaySE(gameSoundBase.seID.STAGECLEAR, 9999, false);

        StartCoroutine(stageTargets[clearStage].SetClearedWithEffect());

        StartCoroutine(ChangeTarget());
	}

	IEnumerator ChangeTarget()
	{
		float timer = 0f;
		// Adds up frame time until 1.35 seconds pass, then tweens the root. NextTargetUnlock runs
		// when the root arrives.
		while ( timer < 1.35f )
		{
			yield return null;
			timer += Time.deltaTime;
		}

        int next = stageData.nextStage;
        TutorialMapCamera mapCamera = this.GetComponent<TutorialMapCamera>();
        mapCamera.SetStageTutorialCameraMoving(RootMovePoint(next), NextTargetUnlock);
    }

    void NextTargetUnlock()
    {
        int next = stageData.nextStage;

        Singleton<gameSoundBase>.GetInstance().PlaySE(gameSoundBase.seID.STAGEAPPEARANCE, 9999, false);

        StartCoroutine(stageTargets[next].SetUnlockedWithEffect());
        stageTargets[next].SetUnlocked();
        ControllerEnabled = true;

        StartCoroutine(PlayerIconMoveNextStage());
    }

    IEnumerator PlayerIconMoveNextStage()
    {
        // Waits 1 second, then moves the icon to the next checkpoint over 0.5 seconds.
        float timer = 0f;
        while ( timer < 1f )
        {
            yield return null;
            timer += Time.deltaTime;
        }

        int next = stageData.nextStage;
        yield return StartCoroutine(placeIconOnCheckpointWithAnimation(playerIcon, -1, next, 0.5f) );
    }

    /// <summary>
    /// ルートの移動方向を決める車輪
    /// </summary>
    /// <returns>The point.</returns>
    /// <param name="index">Index.</param>
    Vector3 RootMovePoint(int index)
    {
        // For example, stage point (120, 40, 0) places the root at (-120, -40, 0).
        return stagePoints[index] * -1f;
    }

    void FadeInit()
	{
		Singleton<CommonFade>.Instance.FadeOut(initAction,1f);
	}

	void CreateTutorialWorld()
	{
        GetComponent<World_MapController>().SetScrollRange( 0f, 2f );
        // Checkpoints must exist before CreatePlayerIcon, and stage buttons before CreatePresent,
        // because both later steps index those lists.
        CreateRoad();
		CreateStagePoint();
		CreateStageTarget();
        CreatePlayerIcon();
        CreatePresent();
    }

	/// <summary>
	/// ステージの経路作る
	/// </summary>
	void CreateRoad()
	{
		// Draws no road when there are no stage points.
		if(stagePoints.Count <= 0)	return;

		var line = Singleton<MapFactory>.Instance.CreateRoad(stagePoints.ToArray(), GUICamera);

		line.layer = Layer.Map;
		line.vectorObject.transform.parent = Singleton<MapFactory>.Instance.transform;
		line.vectorObject.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// チェックポイント作る
	/// </summary>
	void CreateStagePoint()
	{
		for (int i = 0; i < stagePoints.Count; i++) {
			GameObject go = Singleton<MapFactory>.Instance.CreateStagePoint (stagePoints [i], true);
			// Checkpoints go at z -10 and buttons at z -20, so the two sit on separate depths.
			SetStagePointsObject (go, -10f);
            checkPoints.Add(go.GetComponent<World_IconLayout>());
		}
	}

	/// <summary>
	/// ステージボタン作る
	/// </summary>
	void CreateStageTarget()
	{
		stageTargets.Clear();
		for (int i = 0; i < stagePoints.Count; i++) {
			GameObject go = Singleton<MapFactory>.Instance.CreateStageButton(stagePoints[i]);
			SetStagePointsObject(go, -20f);

			// PushTarget parses this "Target:n" name back into the 1-based stage number.
			go.name = "Target:" + (i + 1).ToString ();
			go.tag = "StagePoint";

			go.SetLayerRecursively(Layer.Map);

			var button = go.GetComponent<EX2D_Button>();
			button.CallBackClass = this;

			// Uses the same 1-based stage IDs that StartComic resets to 0.
			int starCount = TutorialSaveData.LoadTutorialStageStarCount(i + 1);
			SetTargetButtonParam(go.GetComponent<StageButton>(),i,starCount);
		}
	}

	void SetStagePointsObject(GameObject go,float z)
	{
		go.transform.parent = Singleton<MapFactory>.Instance.transform;

		Vector3 pos = go.transform.localPosition;
		go.transform.localPosition = new Vector3 (pos.x, pos.y, z);
	}

	void SetTargetButtonParam(StageButton button,int index,int score)
	{
		stageTargets.Add(button);
		button.SetStarCount(score);
		button.SetStageId(index + 1);
		// For example, with clearStage 1: button 0 is cleared, button 1 unlocked and button 2
		// locked. Init later turns button 1 to cleared and unlocks button 2.
		if(index < stageData.clearStage)
		{
			button.SetCleared();
			return;
		}
		if(index == stageData.clearStage)
		{
			button.SetUnlocked();
			return;
		}
		button.SetLocked();
	}

	Transform createIcon( bool me )
	{
		GameObject go = Instantiate(prefabIcon) as GameObject;
		go.name = "empty";

		go.SetLayerRecursively(Layer.Map);

		// Routes presses on the icon to this screen's OnButtonPressed.
		EX2D_Button button = go.GetComponent<EX2D_Button>();
		if (button != null) {
			button.CallBackClass = this;
		}

		return go.transform;
	}
	
	void CreatePlayerIcon()
	{
		playerIcon = createIcon( true );
        playerIcon.parent = Singleton<MapFactory>.Instance.transform;

		placeIconOnCheckpoint( playerIcon, -1, stageData.clearStage );
    }

	void placeIconOnCheckpoint( Transform icon, int depth, int stage )
	{
        // Places the icon without animation; Collapse runs straight after the add.
        var holder = checkPoints [stage];
        holder.Add( depth, icon );
        icon.localScale = Vector3.one;
        holder.Collapse();
    }

    IEnumerator placeIconOnCheckpointWithAnimation( Transform icon, int depth, int stage, float time )
    {
        // The icon is added first so GetWorldPositionFor returns its slot. It is then tweened
        // there, and Collapse runs afterwards.
        var holder = checkPoints[ stage ];
        holder.Add( depth, icon );
        icon.localScale = Vector3.one;

        Vector3 targetPos = holder.GetWorldPositionFor( depth );
        yield return StartCoroutine( placeWithAnimation( icon, targetPos, Vector3.zero, time ) );

        holder.Collapse();

        CreateArrow();
    }

    IEnumerator placeWithAnimation( Transform t, Vector3 worldPosition, Vector3 localOffset, float time )
    {
        if ( t == null ) yield break;

        Vector3 pos = worldPosition;
        // Keeps the icon's own z. The target is converted to parent-local space because the tween
        // uses isLocal.
        pos.z = t.position.z;

        if ( t.parent != null )
        {
            pos = t.parent.InverseTransformPoint( pos );
        }

        // 最終的な位置を微調整します。
        pos += localOffset;
		iTween.MoveTo(t.gameObject,iTween.Hash(
			"position",pos,"time",time,
			"isLocal",true,"easetype",iTween.EaseType.linear)
		);

        Singleton<gameSoundBase>.GetInstance().PlaySE(gameSoundBase.seID.DISP, 9999, false);

        // Yields for the tween's duration so callers wait for the move to finish.
        yield return new WaitForSeconds(time);
    }

    void CreateArrow()
    {
    }

    /// <summary>
    /// プレゼント作る
    /// </summary>
    void CreatePresent()
    {
        // Index 1, so the present sits beside the stage ID 2 button, offset left, up and in z.
        int giveStageNum = 1;

        var go = Instantiate( prefabPresents ) as GameObject;
        go.transform.parent = Singleton<MapFactory>.Instance.transform;

        Vector3 pos = stageTargets [giveStageNum].transform.localPosition;
        pos.x -= 40f;
        pos.y += 5f;
        pos.z -= 50f;
        go.transform.localPosition = pos;

        // If clearStage is 1, the present dialog runs before Init. If nextStage is 1, Init runs
        // directly. Otherwise initAction stays null.
        if (giveStageNum == stageData.clearStage)
        {
            initAction = GetPresentsAnimationEnd;
        }
        else if (giveStageNum == stageData.nextStage)
        {
            initAction = Init;
        }
    }

    void GetPresentsAnimationEnd()
    {
		// Shows Dialog_GetSuits for the user's equipment with id 2 and runs Init when it closes.
		Singleton<DialogManager>.Instance.Open<Dialog_GetSuits> (ModelCacheHelper.GetUser().equipments.Find(e => e.id == 2), Init);
    }
		
	public override void OnButtonPressed(EX2D_Button iButton)
	{
		base.OnButtonPressed(iButton);
		PushTarget(iButton);
	}

	void PushTarget(EX2D_Button iButton)
	{
		// Only buttons named "Target:n" are handled.
		if(iButton.name.Contains("Target:"))
		{
			//ボタンにセットした番号
			var name = iButton.name.Replace("Target:",string.Empty);
			int stageNumber = -1;
			int.TryParse(name,out stageNumber);

            Singleton<gameSoundBase>.GetInstance().PlaySE(gameSoundBase.seID.BTN_START, 9999, false);
			// Only the newly unlocked stage opens. For example, nextStage 1 is the "Target:2"
			// button, which gives stageNumber 2.
			if (stageNumber == stageData.nextStage + 1)
			{
				var menu = Singleton<MenuManager>.Instance.Open<Menu_StageInfo>(stageNumber, null) as Menu_StageInfo;
				menu.GetComponent<Tutorial_StageInfo>().SetStageInfo(menu, stageNumber);
			}
		}
    }

	void FadeOut()
	{
		// Advances the tutorial step, then destroys this map screen.
		Singleton<TutorialManager>.Instance.TutorialNextStep();
		Destroy(gameObject);
	}

	void OnDestroy()
	{
		// Drops the fade callback when this screen is destroyed.
		initAction = null;
	}

}
