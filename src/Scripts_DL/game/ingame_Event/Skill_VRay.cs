/*
 * Fires the lightning-spear skill as a series of straight laser traces computed with physics
 * raycasts. VRayInit takes the beat count from the SkillController's effect parameter and starts
 * the BeatShot coroutine, which calls VRayShot once per beat. Each shot picks a start point above
 * the stage. LaserShotRayCast then recurses segment by segment, breaking blocks, turning at
 * reflector blocks and recording what to draw. Once the trace ends, LaserShotViewStart spawns
 * trail and hit effects and plays a sound. It then either treats a goal hit as a room clear or
 * clears IsVRayShot so the next beat may fire.
 */
using UnityEngine;
using System.Collections;

public class Skill_VRay : MonoBehaviour
{
    bool IsIdle = false;

    /// <summary>
    /// Depth at which rays are cast and segment lengths are measured; trails and hit effects use
    /// effect_position_Z instead.
    /// </summary>
    float position_Z = -200f;
    float effect_position_Z = -400f;

    /// <summary>
    /// Trail objects for the trace being shown, reallocated with one slot per drawn segment plus
    /// one every time a trace is displayed.
    /// </summary>
    GameObject[] LaserShotObj;
    GameObject HitEffectObj;
    GameObject[] RefrectionHitEffectObj;
    GameObject FirstShotStartPosObj;

    /****************************************************************************************************************/
    // レーザー予告　描画データ変数
    float[] hit_x;
    /// <summary>
    /// Together with hit_x, these per-raycast arrays are indexed by shot_counter starting at 1, so
    /// slot 0 stays unused. They are reallocated with 32 slots at the start of each trace.
    /// </summary>
    float[] hit_y;
    float[] shot_x;
    float[] shot_y;
    float[] shot_rad_x;
    float[] shot_rad_y;
    /// <summary>
    /// Unlike its neighbours, shot_distance is indexed by drawn segment number and holds each
    /// segment's length from its start to its hit point.
    /// </summary>
    float[] shot_distance;
    bool[] IsWeaponClash;
    /// <summary>
    /// True for a raycast that ended on a reflector; the next raycast then turns and restarts from
    /// that block's centre.
    /// </summary>
    bool[] IsRefrection;
    string[] hitObjName;
    int[] hit_block_type;
    GameObject[] HitObj;

    /// <summary>
    /// Raycasts made in the current trace. LaserShot resets it to 0, and each LaserShotRayCast call
    /// adds 1 before using it as an index.
    /// </summary>
    int shot_counter;
    /// <summary>
    /// Set from outside through setIsRoomClear; while true, a goal hit no longer stops the beat or
    /// calls the room-clear action.
    /// </summary>
    bool IsRoomClear;
    /// <summary>
    /// Nothing in this class sets it back to false.
    /// </summary>
    bool IsAllRoomClear;// 全ルームをクリアしたときtrue

    /****************************************************************************************************************/

    /****************************************************************************************************************/
    // レーザー予告の最終パラメータ
    bool IsWeaponBlockClash;
    /// <summary>
    /// Reflections taken in the current trace. It is capped at 9, after which a reflector ends the
    /// trace like a wall.
    /// </summary>
    int RefrectionCount;
    Vector3 skillActionPos;
    int skillCount;
    /// <summary>
    /// Beats fired so far by BeatShot, compared with skillCount and reset to 0 when the beat
    /// sequence ends.
    /// </summary>
    int beat_end;
    bool shot_end;
    Vector3 shot_point;
    /// <summary>
    /// Number of drawn segments. The LaserView arrays are indexed from 0, and each LaserViewAdd
    /// closes the segment at this index and opens the next.
    /// </summary>
    int LaserViewCount;
    float[] LaserViewHit_x;
    float[] LaserViewHit_y;
    float[] LaserViewShot_x;
    float[] LaserViewShot_y;
    float[] LaserViewRad_x;
    float[] LaserViewRad_y;
    bool[] LaserViewIsRefrection;

    /// <summary>
    /// For each drawn segment, the shot_counter of the raycast that ended it, used to find the
    /// struck object in HitObj.
    /// </summary>
    int[] LaserViewHitShotCount;
    /****************************************************************************************************************/

	bool IsVRayShot = false;

    public bool getIsIdle() { return this.IsIdle; }
    /// <summary>
    /// The default argument is false, so calling setIsRoomClear() with no value clears the flag.
    /// </summary>
    public void setIsRoomClear(bool _isRoomClear = false) { this.IsRoomClear = _isRoomClear; }
    public bool getIsRoomClear() { return this.IsRoomClear; }
    public bool getIsAllRoomClear() { return this.IsAllRoomClear; }

    /***************************************************************************/
    // Update is called once per frame
    void Update()
    {
    }

    // Use this for initialization
    void Start()
    {
    }

    /***************************************************************************/
    // 攻撃開始
    public void VRayInit()
    {
        Debug.Log(" VRayInit ");
        // The beat count must be fixed before BeatShot starts, since the coroutine compares
        // against it every frame.
        setSkillCount();

        // Stopping by name first makes a second VRayInit restart the beat sequence instead of
        // running two at once.
        StopCoroutine("BeatShot");
        StartCoroutine("BeatShot");
    }

    /****************************************************************************************************************/
    // ルーム終了時の光槍
    /****************************************************************************************************************/
    public void RoomClearInit()
    {
        StartCoroutine("RoomClear");
    }

    void VRayShot()
    {
        Debug.Log("-----VRayShot----- : ");
        Debug.Log("skillCount : " + skillCount);
        Debug.Log("beat_end : " + beat_end);

        Vector3 humanPos = Singleton<SkillController>.GetInstance().getHumanObjTransform().position;
        // 雷気
        if (Singleton<SkillController>.GetInstance().getEffectParam() < 10)
        {
            // Effect parameters below 10 use the thunder effect, starting from a random x between
            // -320 and 320 at height 400. Parameters of 10 and above use the knight effect from x
            // 0.
            skillActionPos = new Vector3(Random.Range(-320f, 320f), 400f, 0f );
            Singleton<SkillController>.GetInstance().ThunderEffectAction(skillActionPos.x, skillActionPos.y);
        }
        // 騎士
        else
        {
            skillActionPos = new Vector3(0f, 400f, 0f);
            Singleton<SkillController>.GetInstance().KnightEffectAction(skillActionPos.x, skillActionPos.y);
        }

        Singleton<CharacterAction>.GetInstance().Play_Idle();

        // LaserShot may refuse to fire, in which case it clears IsVRayShot so the beat can still
        // move on.
        LaserShot(skillActionPos);
        
    }

    int getSkillCount() { return skillCount; }
    void setSkillCount()
    {
        // The default of 1 covers effect parameters 0, 1, 10 and anything outside 0 to 10. From 2
        // to 9 the count equals the parameter, so a parameter of 5 fires five beats.
        skillCount = 1;

        if (Singleton<SkillController>.GetInstance().getEffectParam() == 0){ skillCount = 1; }
        else if (Singleton<SkillController>.GetInstance().getEffectParam() == 1){ skillCount = 1; } //1
        else if (Singleton<SkillController>.GetInstance().getEffectParam() == 2){ skillCount = 2; } //2
        else if (Singleton<SkillController>.GetInstance().getEffectParam() == 3){ skillCount = 3; } //3
        else if (Singleton<SkillController>.GetInstance().getEffectParam() == 4){ skillCount = 4; } //4
        else if (Singleton<SkillController>.GetInstance().getEffectParam() == 5){ skillCount = 5; } //5
        else if (Singleton<SkillController>.GetInstance().getEffectParam() == 6){ skillCount = 6; } //6
        else if (Singleton<SkillController>.GetInstance().getEffectParam() == 7){ skillCount = 7; } //7
        else if (Singleton<SkillController>.GetInstance().getEffectParam() == 8){ skillCount = 8; } //8
        else if (Singleton<SkillController>.GetInstance().getEffectParam() == 9){ skillCount = 9; } //9
        else if (Singleton<SkillController>.GetInstance().getEffectParam() == 10){ skillCount = 1; }
        else{}
    }

    /****************************************************************************************************/
    // レーザー発射準備
    /****************************************************************************************************/
    IEnumerator BeatShot()
    {
        bool IsBeatTimer = true;

        float beat_time = 0f;
        // beat_time only grows while no shot is in progress, so each beat waits at least 0.2
        // seconds of unpaused time after IsVRayShot was last cleared.
        float timespan = 0.2f;


        while (IsBeatTimer)
        {
            // Nothing advances while the game is paused, the in-game stop flag is set, or the
            // menu-item flag is false; the coroutine just waits another frame.
            if (!Singleton<GameBase>.GetInstance().getIsGamePause() && Singleton<GameBase>.GetInstance().getIsMenuItem() && !Singleton<GameBase>.GetInstance().getIsInGameStop())
            {
                // IsVRayShot stays true from the moment a shot fires until LaserShot rejects it,
                // the trace view finishes, or BeatShotEnd runs. This keeps beats from overlapping.
                if (!IsVRayShot)
                {
                    // The time is compared before it is added, so a beat fires on the first frame
                    // after the total reaches 0.2. beat_end counts the beat even if LaserShot then
                    // declines to fire.
                    if (beat_time >= timespan)
                    {
                        IsVRayShot = true;
                        VRayShot();
                        beat_end++;
                        beat_time = 0f;
                    }
                    else
                    {
                        beat_time += Time.deltaTime;
                    }
                }
                
                // This is checked in the same frame as a fire, so with skillCount 3 the loop ends
                // right after the third VRayShot call.
                if (beat_end >= getSkillCount())
                {
                    IsBeatTimer = false;
                    beat_end = 0;
                }
            }
            yield return null;
        }

        IsVRayShot = false;
        beat_time = 0f;
		// BeatShotEnd resets beat_end and stops the coroutine by name, which is also how a goal
		// hit ends the sequence early from LaserShotViewStart.
		BeatShotEnd ();
    }

    public void BeatShotEnd(){
		beat_end = 0;
		IsVRayShot = false;
		StopCoroutine ("BeatShot");
	}

    /****************************************************************************************************/
    // レーザー発射
    /****************************************************************************************************/
    public void LaserShot( Vector3 _pos )
    {
        // Each rejection clears IsVRayShot so BeatShot is not left waiting. The cases are: no time
        // left, in-game stop, pause, or blocks not currently movable.
        if (Singleton<GameBase>.GetInstance().UIBaseObj.GetComponent<GameUIController>().getLeastTimeBasic() <= 0f)
        {
            IsVRayShot = false;
            return;
        }
        if (Singleton<GameBase>.GetInstance().getIsInGameStop())
        {
            IsVRayShot = false;
            return;
        }
        if (Singleton<GameBase>.GetInstance().getIsGamePause())
        {
            IsVRayShot = false;
            return;
        }
        if (!Singleton<GameBase>.GetInstance().getIsBlockMove())
        {
            IsVRayShot = false;
            return;
        }

        // Per-trace state is reset here. Because shot_counter then becomes 1, LaserShotRayCast
        // allocates its arrays on its first call.
        shot_point = _pos;
        shot_counter = 0;
        RefrectionCount = 0;
        LaserViewCount = 0;
        IsWeaponBlockClash = false;

        LaserShotRayCast();
       
    }

    /****************************************************************************************************/
    // レーザーの壁での跳ね返り計算
    /****************************************************************************************************/
    public void LaserShotRayCast()
    {
        RaycastHit hit;
        bool isRefrect = false;

        // Incremented before use, so the first raycast writes slot 1 of the 32-slot arrays.
        shot_counter++;
        isRefrect = false;

        // 初期発射データ
        if (shot_counter == 1)
        {
            // 再宣言
            hit_x = new float[32];
            hit_y = new float[32];
            shot_x = new float[32];
            shot_y = new float[32];
            shot_distance = new float[32];
            shot_rad_x = new float[32];
            shot_rad_y = new float[32];
            HitObj = new GameObject[32];
            hitObjName = new string[32];
            hit_block_type = new int[32];
            IsWeaponClash = new bool[32];
            IsRefrection = new bool[32];

            // レーザー表示用データ
            LaserViewShot_x = new float[32];
            LaserViewShot_y = new float[32];
            LaserViewHit_x = new float[32];
            LaserViewHit_y = new float[32];
            LaserViewRad_x = new float[32];
            LaserViewRad_y = new float[32];
            LaserViewHitShotCount = new int[32];
            LaserViewIsRefrection = new bool[32];

            // 初期位置のセット
            shot_x[shot_counter] = shot_point.x;
            shot_y[shot_counter] = shot_point.y;
            hit_x[shot_counter] = 0f;
            hit_y[shot_counter] = 0f;
            shot_rad_x[shot_counter] = 0f;
            shot_rad_y[shot_counter] = -1f;

            // 初期位置のセット（レーザー表示用）
            LaserViewShot_x[LaserViewCount] = shot_x[shot_counter];
            LaserViewShot_y[LaserViewCount] = shot_y[shot_counter];
            LaserViewHit_x[LaserViewCount] = hit_x[shot_counter];
            LaserViewHit_y[LaserViewCount] = hit_y[shot_counter];
            LaserViewRad_x[LaserViewCount] = shot_rad_x[shot_counter];
            LaserViewRad_y[LaserViewCount] = shot_rad_y[shot_counter];
            LaserViewHitShotCount[LaserViewCount] = 0;
            LaserViewIsRefrection[LaserViewCount] = false;

        }
        else
        {
            // 反射後の長さ計算対応 
            if (IsRefrection[shot_counter - 1] == true)
            {
                // After a reflector, the new direction comes from that block's type, and the ray
                // restarts from the block's centre rather than from the contact point.
                setRefrectionRad(hit_block_type[shot_counter - 1],shot_counter);

                shot_x[shot_counter] = HitObj[shot_counter - 1].transform.position.x;
                shot_y[shot_counter] = HitObj[shot_counter - 1].transform.position.y;
            }
            else
            {
                // After a broken block the ray is cast again from the same origin and in the same
                // direction. The drawn segment then continues on instead of ending at that block.
                shot_x[shot_counter] = shot_x[shot_counter - 1];
                shot_y[shot_counter] = shot_y[shot_counter - 1];
                shot_rad_x[shot_counter] = shot_rad_x[shot_counter - 1];
                shot_rad_y[shot_counter] = shot_rad_y[shot_counter - 1];
            }
        }


        // レーザー発射座標とレーザー発射方向・レイを発射する方向
        Vector3 foward = new Vector3(shot_x[shot_counter], shot_y[shot_counter], position_Z);
        // Rays start at z = -200, travel only in the x-y plane, and reach up to 2000 units.
        Vector3 foward_rad = new Vector3(shot_rad_x[shot_counter], shot_rad_y[shot_counter], 0f);

        // 発射
        if (Physics.Raycast(foward, foward_rad, out hit, 2000f))
        {
            // 描画に使うデータを配列に追加
            HitObj[shot_counter] = hit.transform.gameObject;
            // Every collider the ray can strike must carry a BlockInfo, since its type is read
            // without a check.
            hit_block_type[shot_counter] = hit.transform.gameObject.GetComponent<BlockInfo>().getBlockType();
            hitObjName[shot_counter] = hit.transform.gameObject.name;
            hit_x[shot_counter] = hit.point.x;
            hit_y[shot_counter] = hit.point.y;
            IsWeaponClash[shot_counter] = false;

            // Coloured targets and type 20000 break the block and let the ray continue. Goal and
            // item types end the trace with a drawn segment. OBSTACLE_NOCOLID and unlisted types
            // end it without drawing the last stretch.
            if (hit_block_type[shot_counter] == (int)GameBase.BlockType.NORMAL_TARGET_BLUE) // 普通の床
            {
                isRefrect = ItemBlockBreak(3);
            }
            else if (hit_block_type[shot_counter] == (int)GameBase.BlockType.SPECIAL_TARGET_PURPLE) // ゴール
            {
                LaserViewAdd();
            }
            else if (hit_block_type[shot_counter] == (int)GameBase.BlockType.NORMAL_TARGET_YELLOW) // 箱（木）
            {
                isRefrect = ItemBlockBreak(3);
            }
            else if (hit_block_type[shot_counter] == (int)GameBase.BlockType.NORMAL_TARGET_RED) // 箱（金属）
            {
                isRefrect = ItemBlockBreak(4);
            }
            else if (hit_block_type[shot_counter] == (int)GameBase.BlockType.NORMAL_TARGET_GREEN) // ポータル
            {
                isRefrect = ItemBlockBreak(5);
            }
            else if (hit_block_type[shot_counter] == (int)GameBase.BlockType.ITEM_WITHTARGET) // 宝箱
            {
                LaserViewAdd();
            }
            else if (hit_block_type[shot_counter] == (int)GameBase.BlockType.ITEM_NONE) // ゴール
            {
                LaserViewAdd();
            }
            else if (hit_block_type[shot_counter] == (int)GameBase.BlockType.OBSTACLE_NOCOLID) // キャラクタ当たり判定
            {
            }
            else if (hit_block_type[shot_counter] == 20000) // エフェクトブロック当たり判定
            {
                isRefrect = EffectBlockBreak();
            }
            else if (hit_block_type[shot_counter] > 1000 && hit_block_type[shot_counter] < 1009) // ブロック反射
            {

                // A tenth reflector ends the trace without drawing that stretch, since neither
                // LaserViewAdd nor a new raycast happens.
                if (RefrectionCount < 9)
                {
                    RefrectionCount++;
                    isRefrect = true;
                    IsRefrection[shot_counter] = true;

                    // Marks the segment about to be closed as ending at a reflector;
                    // LaserShotViewStart reads this when deciding on hit effects for the next
                    // segment.
                    LaserViewIsRefrection[LaserViewCount] = true;

                    LaserViewAdd();
                }

            }
        }

        // Tracing is recursive, so each continued hit adds one call depth, and only the final call
        // reaches ShotStart.
        if (isRefrect)
        {
            LaserShotRayCast();
        }
        else
        {
            ShotStart();
        }


    }

    /****************************************************************************************************/
    // poolデータ格納完了
    /****************************************************************************************************/
    void ShotStart()
    {
        
        LaserShotView();

    }

    /****************************************************************************************************/
    // レーザー表示用のパラメータを作成
    /****************************************************************************************************/
    void LaserViewAdd()
    {
        // Closes segment LaserViewCount from its recorded start to the current hit. Example: start
        // (100, 400) and hit (100, -50) give a distance of 450, and segment 1 then starts at (100,
        // -50).
        LaserViewRad_x[LaserViewCount] = shot_rad_x[shot_counter];
        LaserViewRad_y[LaserViewCount] = shot_rad_y[shot_counter];
        LaserViewHit_x[LaserViewCount] = hit_x[shot_counter];
        LaserViewHit_y[LaserViewCount] = hit_y[shot_counter];
        Vector3 t1 = new Vector3(LaserViewShot_x[LaserViewCount], LaserViewShot_y[LaserViewCount], position_Z);
        Vector3 t2 = new Vector3(LaserViewHit_x[LaserViewCount], LaserViewHit_y[LaserViewCount], position_Z);
        shot_distance[LaserViewCount] = Vector3.Distance(t2, t1) ;
        LaserViewHitShotCount[LaserViewCount] = shot_counter; // 何個めのLaserShot()で当たったものなのかわかるように

        LaserViewCount++;
        LaserViewShot_x[LaserViewCount] = hit_x[shot_counter];
        LaserViewShot_y[LaserViewCount] = hit_y[shot_counter];
    }

    /****************************************************************************************************/
    // 弾消滅処理
    /****************************************************************************************************/
    bool ItemBlockBreak(int _item_type)
    {
        IsWeaponClash[shot_counter] = true;
        IsWeaponBlockClash = true;
        
        // A block may carry BlockAction, MoveBlock, both or neither, and each component present is
        // told of the clash.
        if (HitObj[shot_counter].GetComponent<BlockAction>())
        {
            HitObj[shot_counter].GetComponent<BlockAction>().SkillShotClash();
        }
        if (HitObj[shot_counter].GetComponent<MoveBlock>())
        {
            HitObj[shot_counter].GetComponent<MoveBlock>().SkillShotClash();
        }
        // Returning true keeps the trace going past the broken block.
        return true;
    }

    /****************************************************************************************************/
    // 弾消滅処理
    /****************************************************************************************************/
    bool EffectBlockBreak()
    {
        IsWeaponClash[shot_counter] = true;
        IsWeaponBlockClash = true;

        if (HitObj[shot_counter].GetComponent<BlockSkillEffect>())
        {
            // Blocks of type 20000 are told through BlockSkillEffect, if present; the trace
            // continues just as after ItemBlockBreak.
            HitObj[shot_counter].GetComponent<BlockSkillEffect>().WeaponClash();
        }

        return true;
    }

    /****************************************************************************************************/
    // LaserShotの描画用インスタンス生成
    /****************************************************************************************************/
    void LaserShotInstantiate(int _viewId)
    {
        LaserShotObj[_viewId] = Singleton<GameBase>.GetInstance().GameBase_Instantiate("Prefabs/Game/Human/" + "LaserObject", this.gameObject.transform, LaserViewHit_x[_viewId], LaserViewHit_y[_viewId], position_Z, shot_distance[_viewId], 1f, 1f, "LaserObject");

        // パッと出てスーッと消える
        // 順次出現
        LaserShotObj[_viewId].GetComponent<ShotEffect>().ShotEffectIn(.013f * _viewId);
        // The rotation angle comes from CharacterAction, fed with the segment's negated direction
        // components.
        LaserShotObj[_viewId].transform.Rotate(0, 0, Singleton<CharacterAction>.GetInstance().getLazerRad( Singleton<CharacterAction>.GetInstance().getRadState(-LaserViewRad_x[_viewId]), Singleton<CharacterAction>.GetInstance().getRadState(-LaserViewRad_y[_viewId])) );
        // Both timings grow with the segment index: segment 2 passes 0.026 to ShotEffectIn and 0.4
        // here.
        LaserShotObj[_viewId].GetComponent<ShotEffect>().ShotEffectOut(.1f * _viewId + .2f);
    }

    void ShotEffectInstantiate(int _viewId)
    {
        string effectParam = "EffectShot_RefrectHit";
        Singleton<GameBase>.GetInstance().GameBase_HitEffect("Prefabs/Game/Human/" + effectParam, this.gameObject.transform, LaserViewShot_x[_viewId], LaserViewShot_y[_viewId], effect_position_Z, 1f, 1f, 1f, effectParam);
    }

    // 当たった先のブロックを起点にしたヒットエフェクト
    void HitEffectInstantiate_2(int _viewId)
    {
        // LaserViewHitShotCount maps the drawn segment back to its raycast slot, so the effect is
        // parented to the block that was struck.
        Singleton<GameBase>.GetInstance().GameBase_HitEffect("Prefabs/Game/Human/" + "EffectShot_RefrectHit", HitObj[LaserViewHitShotCount[_viewId]].transform, LaserViewHit_x[_viewId], LaserViewHit_y[_viewId], effect_position_Z, 1f, 1f, 1f, "EffectShot_Hit_02");
    }

    // 右足起点
    void HitEffectInstantiate_1(int _viewId)
    {
        // Same point as HitEffectInstantiate_2, but parented to this object instead of the struck
        // block.
        Singleton<GameBase>.GetInstance().GameBase_HitEffect("Prefabs/Game/Human/" + "EffectShot_RefrectHit", this.gameObject.transform, LaserViewHit_x[_viewId], LaserViewHit_y[_viewId], effect_position_Z, 1f, 1f, 1f, "EffectShot_Hit_01");
    }

    void RefrectEffectInstantiate(int _viewId)
    {
        // Placed at the struck block's centre instead of the contact point.
        Singleton<GameBase>.GetInstance().GameBase_HitEffect("Prefabs/Game/Human/" + "EffectShot_RefrectHit", this.gameObject.transform, HitObj[LaserViewHitShotCount[_viewId]].transform.position.x, HitObj[LaserViewHitShotCount[_viewId]].transform.position.y, effect_position_Z, 1f, 1f, 1f, "EffectShot_RefrectHit");
    }

    // 剣技エフェクト
    // int _viewId = 繰り返し中のカウント
    void TrailLaserShotInstantiate(int _viewId)
    {
        string effectParam = "";
        bool isEndEffect = false;
        float effectPosition_Z = position_Z;

        // 終端エフェクトならtrue
        if (_viewId == LaserViewCount - 1)
        {
            // The last drawn segment is flagged to TrailShot as the end of the chain.
            isEndEffect = true;
        }

        // effectPosition_Z always ends up as effect_position_Z (-400), whatever it was set to
        // above.
        effectPosition_Z = effect_position_Z;
        effectParam = "LaserObject_trail_Thunder";

        if (_viewId >= 1)
        {
            // Later segments start from the centre of the block that ended the previous segment.
            // This matches where LaserShotRayCast restarts the ray after a reflection.
            LaserShotObj[_viewId] = Singleton<GameBase>.GetInstance().GameBase_Instantiate("Prefabs/Game/Human/" + effectParam, this.gameObject.transform, HitObj[LaserViewHitShotCount[_viewId]].transform.position.x, HitObj[LaserViewHitShotCount[_viewId]].transform.position.y, effectPosition_Z, 1f, 1f, 1f, effectParam);
            Vector3 t1 = new Vector3(HitObj[LaserViewHitShotCount[_viewId - 1]].transform.position.x, HitObj[LaserViewHitShotCount[_viewId - 1]].transform.position.y, effectPosition_Z);
            Vector3 t2 = new Vector3(LaserViewHit_x[_viewId] , LaserViewHit_y[_viewId], effectPosition_Z);
            LaserShotObj[_viewId].GetComponent<TrailShot>().SetPositions(t1, t2, _viewId, isEndEffect);
        }
        else
        {
            // Segment 0 starts at the original shot point chosen in VRayShot.
            LaserShotObj[_viewId] = Singleton<GameBase>.GetInstance().GameBase_Instantiate("Prefabs/Game/Human/" + effectParam, this.gameObject.transform, LaserViewShot_x[_viewId], LaserViewShot_y[_viewId], effectPosition_Z, 1f, 1f, 1f, effectParam);
            Vector3 t1 = new Vector3(LaserViewShot_x[_viewId], LaserViewShot_y[_viewId], effectPosition_Z);
            Vector3 t2 = new Vector3(LaserViewHit_x[_viewId], LaserViewHit_y[_viewId], effectPosition_Z);
            LaserShotObj[_viewId].GetComponent<TrailShot>().SetPositions(t1, t2, _viewId, isEndEffect);
        }
        
    }

    /****************************************************************************************************/
    // LaserShotの表示
    /****************************************************************************************************/
    void LaserShotView()
    {
        StopCoroutine("LaserShotViewStart");
        StartCoroutine("LaserShotViewStart");
    }

    /****************************************************************************************************/
    //  データをもとにLaserShotの生成順に作成
    /****************************************************************************************************/
    IEnumerator LaserShotViewStart()
    {
        bool Isend = false;

        // Allocates one extra slot. With zero segments the loop body never runs, and only the
        // sound and flag reset below happen.
        LaserShotObj = new GameObject[LaserViewCount + 1];
        RefrectionHitEffectObj = new GameObject[LaserViewCount + 1];

        for (int i = 0; i < LaserViewCount; i++)
        {
            TrailLaserShotInstantiate(i);
            

            if (i > 0)
            { // 1本目が当たったのが跳ね返りのとき
                if (LaserViewIsRefrection[i - 1] == true)
                {

                }
                else
                {
                    HitEffectInstantiate_2(i);
                    HitEffectInstantiate_1(i);
                }
            }
            else
            {
                HitEffectInstantiate_2(i);
                HitEffectInstantiate_1(i);
            }
            // ルーム移動
            if (hit_block_type[LaserViewHitShotCount[i]] == (int)GameBase.BlockType.SPECIAL_TARGET_PURPLE)
            {
                // Reaching the goal in the room whose number equals the room limit marks all rooms
                // as cleared.
                if (Singleton<GameBase>.GetInstance().getNowRoom() == Singleton<GameBase>.GetInstance().getRoomLimit())
                {
                    IsAllRoomClear = true;
                }
                if (Singleton<SkillController>.GetInstance().getEffectParam() < 10)
                {
                    // 雷気
                    Singleton<gameSoundBase>.GetInstance().PlaySE(gameSoundBase.seID.BLOCKDESTRUCTION, 9999, false);
                }
                else
                {
                    Singleton<gameSoundBase>.GetInstance().PlaySE(gameSoundBase.seID.BTN_SKILL_3, 9999, false);
                }
                // While IsRoomClear is false, a goal hit stops the beat through BeatShotEnd and
                // triggers CharacterAction's room-clear call.
                if (!getIsRoomClear())
                {
                    BeatShotEnd();
                    Singleton<CharacterAction>.GetInstance().DebugRoomClear();
                }

                // Isend skips the sound below, so a goal hit plays only the sound above.
                Isend = true;
            }
        }

        // ルーム移動後はSEなし
        if (!Isend)
        {
            if (Singleton<SkillController>.GetInstance().getEffectParam() < 10)
            {
                // 雷気
                Singleton<gameSoundBase>.GetInstance().PlaySE(gameSoundBase.seID.BLOCKDESTRUCTION, 9999, false);
            }
            else
            {
                Singleton<gameSoundBase>.GetInstance().PlaySE(gameSoundBase.seID.BTN_SKILL_3, 9999, false);
            }
            // Clearing the flag here lets BeatShot begin its next 0.2-second wait.
            IsVRayShot = false;
        }

        yield return new WaitForSeconds(0.00f);
    }

    /****************************************************************************************************/
    // ブロックの反射角度計算
    /****************************************************************************************************/
    void setRefrectionRad(int _blocktype, int _counter)
    {
        // Types 1001 to 1008 step counter-clockwise through eight directions, starting up-right:
        // 1002 is up, 1004 left, 1006 down and 1008 right. Any other value goes right.
        switch (_blocktype)
        {
            case 1001:
                shot_rad_x[_counter] = 1f;
                shot_rad_y[_counter] = 1f;
                break;
            case 1002:
                shot_rad_x[_counter] = 0f;
                shot_rad_y[_counter] = 1f;
                break;
            case 1003:
                shot_rad_x[_counter] = -1f;
                shot_rad_y[_counter] = 1f;
                break;
            case 1004:
                shot_rad_x[_counter] = -1f;
                shot_rad_y[_counter] = 0f;
                break;
            case 1005:
                shot_rad_x[_counter] = -1f;
                shot_rad_y[_counter] = -1f;
                break;
            case 1006:
                shot_rad_x[_counter] = 0f;
                shot_rad_y[_counter] = -1f;
                break;
            case 1007:
                shot_rad_x[_counter] = 1f;
                shot_rad_y[_counter] = -1f;
                break;
            case 1008:
                shot_rad_x[_counter] = 1f;
                shot_rad_y[_counter] = 0f;
                break;
            default:
                shot_rad_x[_counter] = 1f;
                shot_rad_y[_counter] = 0f;
                break;
        }
    }
}
