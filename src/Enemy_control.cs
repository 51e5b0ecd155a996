/*
 * Runs an enemy through the player's own control components. It loads the attack rows for
 * sheet_name, and on each physics step it aims, picks up spawned objects and throws them as the
 * current row's FlightPattern string directs. Rows are split into a standard sheet, a special
 * sheet and one MegaCrash row. now_phase picks the row and now_loop counts throws within it; when
 * the loop limit is reached, SetNextParam charges the gauge and chooses the next row. Awake must
 * run before Start because setup calls the Enemy_function it adds, and forces, gauge and pickup
 * values are written into the shared player_function.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

using static Entity_EnemyList;


public class Enemy_control : MonoBehaviour
{
    /// <summary>
    /// Holds -1 until SetDefaultMoveType assigns an id; SetDefaultEnemyContorol reads -1 as no id
    /// given before Start and then fetches one itself.
    /// </summary>
    private int new_id = -1;
    private int pickup_count = 30;
    [SerializeField] private string sheet_name = "Office_enemy_box_car";
    /// <summary>
    /// Life threshold passed to ScoreInterface.IsEnemyLifeHarf in SetNextParam; it is replaced by
    /// the parameter row's HarfLife when that row loads.
    /// </summary>
    private float harf_float_life = 0.9f;

    /// <summary>
    /// Fallback values used when sheet_name has no enemy parameter row; sample_gauge_max is also
    /// the forced gauge size when auto_min_gauge_max is set.
    /// </summary>
    private float sample_ScrollPower = 15f;
    private float sample_FlapPower = 20f;
    private int sample_gauge_max = 6;
    private float sample_pickup_limit = 0.3f;

    private Entity_EnemyList.Sheet Enemylist_Sheet = new Entity_EnemyList.Sheet();
    /// <summary>
    /// All rows for sheet_name, filled by SetDefaultSheetAndParam and then split into the standard
    /// and special sheets below.
    /// </summary>
    [HideInInspector]
    public Entity_EnemyList.Sheet Enemy_sheet_list { get;private set; }
    private Entity_EnemyParameterList.Param enemyParameter = new Entity_EnemyParameterList.Param();
    /// <summary>
    /// sheet_now points at either sheet_standard or sheet_special, and now_phase indexes into it;
    /// the MegaCrash row is kept apart in param_MegaCrash.
    /// </summary>
    private Entity_EnemyList.Sheet sheet_standard = new Entity_EnemyList.Sheet();
    private Entity_EnemyList.Sheet sheet_special = new Entity_EnemyList.Sheet();
    private Entity_EnemyList.Sheet sheet_now = new Entity_EnemyList.Sheet();
    /// <summary>
    /// Shooting objects per row, indexed by now_phase alongside the standard and special sheets,
    /// plus one MegaCrash entry.
    /// </summary>
    private Enemy_Shooting_list.Sheet shooting_Sheet_list = new Enemy_Shooting_list.Sheet();

    [HideInInspector]
    public float player_direction = 1f;

    /// <summary>
    /// Prefabs spawned as pickups for the current row; GetPickUpNumber maps a pickup slot to an
    /// index in this list.
    /// </summary>
    private List<GameObject> shooting_obj_list = new List<GameObject>();

    private Entity_EnemyList.Param param_MegaCrash;
    /// <summary>
    /// param_pre keeps the row that was current before the last SetParam; param_now is the row that
    /// every per-step method reads.
    /// </summary>
    private Entity_EnemyList.Param param_pre;
    private Entity_EnemyList.Param param_now;

    /// <summary>
    /// now_loop counts throws within the current row and goes back to 0 at now_loop_limit;
    /// now_phase is the row index within sheet_now.
    /// </summary>
    private int now_loop = 0;
    private int now_loop_limit = 0;
    private int now_phase = 0;
    private float time_pickup_limit = 0.3f;             // 生成物を拾う時間
    private float interval_phase_change_time = 1f;      // フェイズ変更のインターバル時間

    [HideInInspector]
    private Vector3 near_distance = Vector3.zero;
    private GameObject near_object = null;

    /// <summary>
    /// A zero x marks the standard case in SetEnemyConfigStandard, where only the collider height
    /// is replaced; any other value replaces the whole size.
    /// </summary>
    private Vector2 box_size_default = new Vector2(0f, 0f);
    private Vector2 box_size_Standard_default = new Vector2(0, 0.3f);
    private Vector2 box_size_drone_default = new Vector2(1f, 1f);

    // プレイヤー関係
    [HideInInspector]
    public player_control player_con;
    [HideInInspector]
    public player_function player_func;
    [HideInInspector]
    public Player_layermask player_lay;
    private DrawArc player_arc;

    [SerializeField]
    private bool auto_MegaCrash = false;
    [SerializeField]
    private bool auto_Special = false;
    [SerializeField]
    private bool auto_min_gauge_max = false;

    [SerializeField]
    private float plus_angle_default = 0f;
    private float plus_angle = 0f;

    Enemy_function enemy_func;

    private GameObject shooting_obj = null;
    [SerializeField]
    public enum NOW_BODY_MODE
    {
        NORMAL,         // 通常
        BODY_ATTACK,    // ボディーアタック
        BODY_ATTACK_READY   // ボディーアタックの構え固定
    }

    /// <summary>
    /// SetPickOrShoot handles PICK and NORMAL alike; only SHOOT sends it to the throwing branch.
    /// </summary>
    public NOW_PICK_MODE pick_mode = NOW_PICK_MODE.PICK; // 敵の挙動制御
    public enum NOW_PICK_MODE
    {
        PICK,
        SHOOT,
        NORMAL,

    }
    public NOW_SHOOT_MODE shoot_mode = NOW_SHOOT_MODE.STANDARD; // 敵の挙動制御
    /// <summary>
    /// Flags that make each time-stop banner play once; see SetCoverTimeStop.
    /// </summary>
    private bool shoot_mode_special_now = false;
    private bool shoot_mode_megacrash_now = false;

    public enum NOW_SHOOT_MODE
    {
        STANDARD,
        SPECIAL,
        MEGACRASH,
    }

    /// <summary>
    /// All three timers count down by the frame time and fire only once they drop below zero, not
    /// when they reach zero.
    /// </summary>
    public float time_pickup = 0f;          // 生成物を補助する時間
    public float interval_time = 0f;        // ホールドして次の投げるラグ
    public float interval_phase_time = 0f;  // フェイズを変更して次の動作へ移行するラグ

    [HideInInspector]
    public Vector3 Original_position = Vector3.zero;
    [HideInInspector]
    public Vector3 spawn_position;
    private BoxCollider2D box_collider;
    public NOW_BODY_MODE body_mode = NOW_BODY_MODE.NORMAL; // 敵の挙動制御

    private Vector3 aim_object_position = new Vector3();
    [SerializeField]
    private float aim_plus_x = 0.1f;
    [SerializeField]
    private float aim_plus_y = 0.1f;

    /// <summary>
    /// aim_x and aim_y hold the last aim correction from SetArcAim; aim_big_one holds the row's
    /// larger force magnitude.
    /// </summary>
    private float aim_x = 0;
    private float aim_y = 0;
    private float aim_big_one = 0;

    /// <summary>
    /// Per-object force vectors built by SetPickUpForceFix, cleared on each pickup.
    /// </summary>
    private List<UnityEngine.Vector2> shooting_arc_list = new List<UnityEngine.Vector2>();
    /// <summary>
    /// Number of objects to collect before switching to SHOOT, computed only while nothing is held.
    /// </summary>
    private int pick_up_Count_limit = 0;
    private int pick_up_Count = 0;

    /// <summary>
    /// Collects the sibling player components and adds Enemy_function, which must exist before
    /// Start because SetDefaultEnemyContorol and FixedUpdate call into enemy_func.
    /// </summary>
    private void Awake()
    {
        player_con = GetComponent<player_control>();
        player_func = GetComponent<player_function>();
        player_func.cooltime_limit = 0f;
        player_lay = GetComponent<Player_layermask>();
        player_arc = GetComponent<DrawArc>();

        spawn_position = gameObject.transform.position;

        gameObject.AddComponent<Enemy_function>();
        enemy_func = GetComponent<Enemy_function>();
        enemy_func.SetDefaultEnemyFunction(player_con, this);
    }

    private void Start()
    {
        SetDefaultEnemyContorol();
    }

    /// <summary>
    /// Once the collider is assigned or standard rows exist, later calls do nothing. The order
    /// matters: rows must load before SetSheetDefault reads them, param_now must be set before
    /// SetLoopLimitReset reads it, and the move type must set box_size_default before
    /// SetEnemyConfigStandard resizes the collider.
    /// </summary>
    public void SetDefaultEnemyContorol()
    {
        if (box_collider == null && sheet_standard.list.Count == 0)
        {
            box_collider = GetComponent<BoxCollider2D>();
            SetDefaultSheetAndParam();
            SetSheetDefault();

            // An id passed to SetDefaultMoveType before Start is kept; otherwise the id comes from
            // PlayerInterface.
            if (new_id == -1)
            {
                SetDefaultMoveType(PlayerInterface.GetEnemyId());
            }

            SetLoopLimitReset();
            SetOriginalPosition();

            enemy_func.SetDefaultMoveDrone();
            SetEnemyConfigStandard();
        }
    }

    private void OnEnable()
    {
        // A null collider means setup has not run yet, as on the enable that comes before the
        // first Start. So only later re-enables, such as after SetEnemyBodyChange deactivates the
        // root, reset animation, jump and positions here.
        if (box_collider != null)
        {
            AudioInterface.SetSoundPickPlayer(AudioInterface.GetAddedAudioSource());

            // ステータスの初期化
            player_con.SetFixedStop();
            player_con.SetJump(0f);
            player_con.SetPlayerAnimatorReset();
            spawn_position = gameObject.transform.position;     // スポーン位置の更新
            SetOriginalPosition();  // 初期位置の更新
        }
    }

    public void SetNearDistance()
    {
        near_distance = ObjectFunctionInterface.GetGameobjectNearestDirection(player_con.playerID, this.gameObject);   // 近い生成物と方向を取得
    }

    public Vector3 GetNearDistance()
    {
        return near_distance;
    }

    public void SetDefaultSheetAndParam()
    {
        // 撃つやつのシートをエンティティから取得
        shooting_Sheet_list = ScoreInterface.GetEnemyShootingSheet(sheet_name);
        // 敵の全パラメータリストをエンティティから取得
        Enemy_sheet_list = ScoreInterface.GetEntityAllEnemyList(sheet_name);
        // Rows are sorted by substrings of AttackType, so a row naming both Standard and Special
        // lands in both sheets, and if several rows mention MegaCrash the last one wins.
        foreach (Entity_EnemyList.Param param in Enemy_sheet_list.list)
        {
            if (param.AttackType.Contains("Standard")) { sheet_standard.list.Add(param); }
            if (param.AttackType.Contains("Special")) { sheet_special.list.Add(param); }
            if (param.AttackType.Contains("MegaCrash")) { param_MegaCrash = param; }
        }

        // 敵全体のパラメータを取得
        enemyParameter = ScoreInterface.GetEntityParamEnemyParameter(sheet_name);
        // Without a parameter row the sample values apply and the Rigidbody gravity scale is left
        // unchanged.
        if ((enemyParameter) != null)
        {
            enemy_func.gravity_scale = enemyParameter.GravityScale; // 落下速度の重力にセット
            GetComponent<Rigidbody2D>().gravityScale = enemyParameter.GravityScale;
            player_con.flap_power = ScoreInterface.GetScoreDefaultEnemySpeed(enemyParameter.FlapPower);   // フラップ値
            player_con.scroll_power = ScoreInterface.GetScoreDefaultEnemySpeed(enemyParameter.ScrollPower);  // スクロール速度にセット
            player_con.SetIntPickUpMax(player_con.GetIntPickUpMaxDefault());                                       // 拾える同時最大数

            player_func.lift_gauge_max = enemyParameter.GaugeMax;                                                 // 最大ゲージにセット
            // Both branches start with the sample pickup time; SetParam later replaces it with the
            // row's own PickupLimit.
            time_pickup_limit = sample_pickup_limit;                                                              // 生成物を拾う時間
            harf_float_life = enemyParameter.HarfLife;
            interval_phase_change_time = ScoreInterface.GetScoreDefaultEnemyTime(enemyParameter.PhaseChangeTime);
            // Applied after the row's gauge size, so it overrides that value.
            if (auto_min_gauge_max)
            {
                player_func.lift_gauge_max = sample_gauge_max;
            }
        }
        else
        {
            player_con.flap_power = sample_FlapPower;                                                           // フラップ値
            player_con.scroll_power = sample_ScrollPower;                                                       // スクロール速度
            player_con.SetIntPickUpMax(player_con.GetIntPickUpMaxDefault());                                    // 拾える同時最大数

            player_func.lift_gauge_max = sample_gauge_max;                                                      // 最大ゲージ
            time_pickup_limit = sample_pickup_limit;                                                            // 生成物を拾う時間
        }

    }
    /// <summary>
    /// Chooses the move type from case-sensitive substrings of sheet_name, checked in order, so a
    /// name containing both "Drone" and "Child" becomes a drone. Drones and children get the (1, 1)
    /// collider; every other sheet is standard with a 0.3 height.
    /// </summary>
    public void SetDefaultMoveType(int new_id_)
    {
        new_id = new_id_;

        if(sheet_name.IndexOf("drone")!= -1 || sheet_name.IndexOf("Crane") != -1 || sheet_name.IndexOf("Drone") != -1 || sheet_name.IndexOf("Oven") != -1)
        {
            box_size_default = box_size_drone_default;
            enemy_func.SetDefaultMoveType("drone");
            player_con.SetEnemyDefault(new_id_, player_control.NOW_PLAY_STYLE.ENEMY_DRONE);
        }
        else if(sheet_name.IndexOf("Child") != -1)
        {
            box_size_default = box_size_drone_default;
            enemy_func.SetDefaultMoveType("child");
            player_con.SetEnemyDefault(new_id_, player_control.NOW_PLAY_STYLE.ENEMY_CHILD);
        }
        else
        {
            box_size_default = box_size_Standard_default;
            enemy_func.SetDefaultMoveType("standard");
            player_con.SetEnemyDefault(new_id_, player_control.NOW_PLAY_STYLE.ENEMY_STANDARD);
        }
    }

    /// <summary>
    /// For standard enemies the collider keeps its width, the height shrinks to box_size_default.y,
    /// and the offset moves down so the bottom stays where a centred box had it. Example: height 1
    /// gives offset y of -(1 - 0.3) * 0.5 = -0.35 and a height of 0.3, so the bottom stays at -0.5.
    /// </summary>
    private void SetEnemyConfigStandard()
    {
        player_lay.SetLinecastEnemySideLine(box_collider);
        if (box_size_default.x == 0f)
        {
            box_collider.offset = new Vector2(0f, -((box_collider.size.y - box_size_default.y)*0.5f));
            box_collider.size = new Vector2(box_collider.size.x, box_size_default.y);
        }
        else
        {
            box_collider.size = box_size_default;
        }
        player_lay.SetLinecastEnemySizeChange(box_collider, box_size_default);
    }

    /// <summary>
    /// Points sheet_now at the standard rows and loads the row and shooting list for now_phase,
    /// wrapping an out-of-range phase to 0. It needs at least one standard row and a shooting entry
    /// at the same index.
    /// </summary>
    public void SetSheetDefault()
    {
        sheet_now = sheet_standard;
        if(now_phase >= sheet_now.list.Count){ now_phase = 0; }
        SetShootingList(shooting_Sheet_list.Standard_Shooting_param_list[now_phase]);
        SetParam(sheet_now.list[now_phase]);   // sheet_standardから
    }
    /// <summary>
    /// Only stores the phase; it takes effect at the next SetSheetDefault, which wraps values past
    /// the end to 0.
    /// </summary>
    public void SetSheetDefaultNumber(int number)
    {
        now_phase = number;
    }

    /// <summary>
    /// Stores the x scale as the facing; MoveObjectShootingAndNext casts it to int for SetShoot, so
    /// a scale of 1 or -1 gives a whole direction.
    /// </summary>
    public void SetDirection()
    {
        player_direction = gameObject.transform.localScale.x;
    }

    public void SetModeReset()
    {
        pick_mode = NOW_PICK_MODE.PICK;    // 持つモードからスタート
        shoot_mode = NOW_SHOOT_MODE.STANDARD;
        body_mode = NOW_BODY_MODE.NORMAL;    // 通常モードからスタート
    }

    /// <summary>
    /// Does not reset now_loop; SetNextLoop does that. The limit comes from FunctionCount for the
    /// time-change patterns and from the row's LoopTime otherwise, so this must run after param_now
    /// changes.
    /// </summary>
    public void SetLoopLimitReset()
    {
        now_loop_limit = GetLoopTimeChangeFunctionCount();
        SetTimeReset();      // 時間の初期化
        SetDirection();      // 方向の初期化
        plus_angle = 0f;
        enemy_func.ResetMovingCheck();
    }

    /// <summary>
    /// Does nothing before the first row is set, since the interval comes from param_now.
    /// </summary>
    public void SetTimeReset()
    {
        if (param_now != null)
        {
            time_pickup = time_pickup_limit;   // この時間が過ぎたら攻撃
            interval_time = param_now.IntervalTime;         // この時間をチャージ中間隔とする
            interval_phase_time = interval_phase_change_time;
        }
    }

    /// <summary>
    /// An empty Spawn_list keeps the previous objects rather than clearing them, so a row without
    /// its own objects reuses the last row's. shooting_obj ends as the last object added.
    /// </summary>
    private void SetShootingList(Enemy_Shooting_list.Param shooting_param)
    {
        if (shooting_param.Spawn_list.Count > 0)
        {
            shooting_obj_list.Clear();
            shooting_obj = null;
            foreach (GameObject obj in shooting_param.Spawn_list)
            {
                shooting_obj = obj;
                shooting_obj_list.Add(shooting_obj);
            }
        }
    }

    /// <summary>
    /// Writes the row's forces straight into player_function, which discards any aim correction or
    /// per-loop increment added to the old values.
    /// </summary>
    private void SetParam(Entity_EnemyList.Param param)
    {
        // パラメータ番号めくり
        param_pre = param_now;
        player_func.currentForceX = param.powerX;    // まず最初に入力する初期値
        player_func.plusForceX = param.PlusX;       // 角度や追加倍率
        player_func.currentForceY = param.powerY;
        player_func.plusForceY = param.PlusY;
        time_pickup_limit = ScoreInterface.GetScoreDefaultEnemyTime(param.PickupLimit);

        param_now = param;
    }

    private void SetNextParam()
    {
        // Every phase change adds one point to the gauge, so MegaCrash becomes possible after
        // about GaugeMax phases.
        // Without a parameter row the sample gauge maximum is in use, so the gauge charges too.
        if(enemyParameter == null || enemyParameter.GaugeMax > 0f)
        {
            player_func.SetGaugePlus(1f);
        }

        // The phase advances on the sheet already in use, before any mode switch; a first switch
        // to the special sheet then resets it to 0 in SetLifeHarfSheet.
        SetNextPhase();
        
        // Without special rows only standard rows are used, and neither special nor MegaCrash can
        // be chosen.
        if(sheet_special.list.Count != 0)
        {
            switch (shoot_mode)
            {
                case NOW_SHOOT_MODE.SPECIAL:
                    {
                        SetNextSpecialParam();
                        break;
                    }
                default:
                    {
                        // The standard row loads first and the life or gauge check may then
                        // replace it, so special takes priority over MegaCrash. Both checks read
                        // the newly loaded standard row. Example: at half life with a full gauge
                        // and a pattern other than "null", special is chosen.
                        SetNextStandardParam();
                        if ((ScoreInterface.IsEnemyLifeHarf(harf_float_life) || auto_Special) && IsSpecialEnable())
                        {
                            SetNextSpecialParam();
                        }
                        else if ((IsMegaCrash() || auto_MegaCrash) && IsMegaCrashEnable())
                        {
                            SetNextMegaCrashParam();
                        }
                        break;
                    }
            }
        }
        else
        {
            SetNextStandardParam();
        }
        // Releases the direction lock that the Straight_aim patterns set in SetArc.
        player_func.SetBoolDirectionOff(false);
        SetOriginalPosition();      // 初期位置の更新
        SetLoopLimitReset();       // ループをリセット
    }

    private void SetOriginalPosition()
    {
        Original_position = gameObject.transform.position;
    }

    /// <summary>
    /// In SPECIAL mode this defers to SetNextSpecialParam. Leaving MEGACRASH clears its banner flag
    /// and empties the gauge, so a new MegaCrash needs the gauge refilled.
    /// </summary>
    private void SetNextStandardParam()
    {
        if (shoot_mode != NOW_SHOOT_MODE.SPECIAL)
        {
            if(shoot_mode == NOW_SHOOT_MODE.MEGACRASH)
            {
                shoot_mode_megacrash_now = false;
                SetEnemyGaugeZero();
            }
            SetShootingList(shooting_Sheet_list.Standard_Shooting_param_list[now_phase]);
            SetParam(sheet_now.list[now_phase]);
            shoot_mode = NOW_SHOOT_MODE.STANDARD;
        }
        else
        {
            SetNextSpecialParam();
        }
    }
    /// <summary>
    /// Uses the stored MegaCrash row and shooting entry; now_phase is not changed here.
    /// </summary>
    private void SetNextMegaCrashParam()
    {
        SetShootingList(shooting_Sheet_list.MegaCrash_Shooting_param);
        SetParam(param_MegaCrash);
        shoot_mode = NOW_SHOOT_MODE.MEGACRASH;

    }
    /// <summary>
    /// The first call switches to the special sheet at phase 0; later calls reuse now_phase. Each
    /// call refills the gauge and recolours its image at 0.7 alpha. SetNextParam's SPECIAL case and
    /// SetNextStandardParam both lead back here, so special mode persists until shoot_mode is set
    /// elsewhere.
    /// </summary>
    public void SetNextSpecialParam()
    {
        if(sheet_now != sheet_special)
        {
            SetLifeHarfSheet();
            shoot_mode = NOW_SHOOT_MODE.SPECIAL;
        }

        SetShootingList(shooting_Sheet_list.Special_Shooting_param_list[now_phase]);
        SetParam(sheet_now.list[now_phase]);
        player_func.power_gauge_image.color = PlayerInterface.GetPlayerColorPlusArufa(PlayerInterface.GetEnemyId(), 0.7f);
        player_func.lift_gauge = player_func.lift_gauge_max;
    }


    /// <summary>
    /// Example with a limit of 3: the first two throws only count, and the third resets now_loop to
    /// 0 and loads the next row. A limit of 0 or less moves on after every throw.
    /// </summary>
    private void SetNextLoop()
    {
        now_loop++;         // カウントを＋
        plus_angle += plus_angle_default;
        if (now_loop >= now_loop_limit)
        {
            now_loop = 0;       // ループ回数をリセット
            SetNextParam();     // パラメータをアップして次のアタックへ
        }
    }

    /// <summary>
    /// Example with three rows: 0, 1, 2, then back to 0.
    /// </summary>
    private void SetNextPhase()
    {
        now_phase++;         // カウントを＋
        if (now_phase >= sheet_now.list.Count)
        {
            now_phase = 0;       // 中身が消えてたら戻す
        }
    }

    private void SetLifeHarfSheet()
    {
        sheet_now = sheet_special;
        now_phase = 0;
    }

    /// <summary>
    /// Movement runs on each physics step even outside battle. Aiming and actions run only during a
    /// battle or tutorial, and only after the phase interval has fallen below zero. Inside
    /// FixedUpdate, Time.deltaTime returns the fixed step, so these timers count physics time.
    /// </summary>
    private void FixedUpdate()
    {

        enemy_func.SetEnemyMovingUpdate(param_now);

        if (ScoreInterface.IsBattlePlayingNow() || PlayerInterface.IsTutorialNow())
        {
            // フェイズ移行前のインターバルが終わっていたら攻撃

            if (interval_phase_time < 0f)
            {
                SetArc();

                SetMoving();
            }
            else
            {
                interval_phase_time -= Time.deltaTime;
                enemy_func.SetEnemyMovingPhaseChange(param_now);
            }
        }

    }

    private void SetEnemyGaugeZero()
    {
        player_func.SetGaugeZero();
    }

    /// <summary>
    /// After a body-attack throw, plays the sound, returns to NORMAL and deactivates the whole root
    /// object; OnEnable resets state if the object is enabled again.
    /// </summary>
    private void SetEnemyBodyChange()
    {
        if (IsBodyAttack())
        {
            AudioInterface.SetSoundPlayer(AudioInterface.GetAddedAudioSource(), "Shoot", AudioInterface.GetFloatBulletPitchLsize());   // 構え音
            body_mode = NOW_BODY_MODE.NORMAL;
            player_con.SetPlayerAnimatorReset();
            player_con.gameObject.transform.root.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Used by the "null" pattern, which never picks or throws: it waits IntervalTime with
    /// pick_mode NORMAL, then moves to the next row.
    /// </summary>
    private void SetNullTime()
    {
        if (interval_time < 0f)
        {
            // クールタイムが過ぎたら次のパラメータ
            SetNextParam();
        }
        else
        {
            interval_time -= Time.deltaTime;
            pick_mode = NOW_PICK_MODE.NORMAL;
        }
    }

    /// <summary>
    /// Timers advance only while the animator reports flat. SHOOT waits IntervalTime before
    /// throwing; the other modes wait the pickup time before collecting one more object.
    /// </summary>
    private void SetPickOrShoot()
    {

        if (player_con.GetBoolAnimatorIsFlat())
        {
            if(pick_mode == NOW_PICK_MODE.SHOOT)
            {
                if (interval_time < 0f)
                {
                    MoveObjectShootingAndNext();
                }
                else
                {
                    interval_time -= Time.deltaTime;
                }
            }
            else
            {
                if (time_pickup < 0f)
                {
                    // 一定時間が過ぎるまで拾い続けた場合拾ったやつを投げて次に移行する
                    MoveObjectPickUp();
                }
                else
                {
                    time_pickup -= Time.deltaTime;
                }
            }
        }
    }

    private void SetMoving()
    {
        enemy_func.SetEnemyMoving(param_now);

        // "null" here is a pattern name from the row, not a null reference.
        string arc_name = param_now.FlightPattern;
        switch (arc_name)
        {
            case "null":                // 停止
                {
                    SetNullTime();
                    break;
                }
            default:                    // 生成物を拾って投げる
                {
                    SetPickOrShoot();
                    break;
                }
        }
    }

    /// <summary>
    /// Sets the throw direction for held objects. The Arc types pass near_distance.x as is, the
    /// Straight types pass only its sign with 0 counting as -1, and StraightBlaze_fix always passes
    /// 1. The aim types act only while something is held.
    /// </summary>
    private void SetArc()
    {
        string arc_name = param_now.FlightPattern;
        switch (arc_name)
        {
            // 投げるやつ
            case "Arc":                  //  普通の放物線
            case "Arc_up":
            case "Blaze":                // プレイヤーに向けて炎上弾
            case "Forward":
            case "BodyAttack":
            case "Helper":
                player_func.SetUpdateForceDirection(PlayerInterface.GetEnemyId(), near_distance.x);
                break;
            case "Straight":             // 真っ直ぐ
            case "StraightBlaze":        // プレイヤーに向けて炎上弾
            case "StraightForward":
            case "StraightBodyAttack":
                if (near_distance.x > 0)
                {
                    player_func.SetUpdateForceDirection(PlayerInterface.GetEnemyId(), 1f);
                }
                else
                {
                    player_func.SetUpdateForceDirection(PlayerInterface.GetEnemyId(), -1f);
                }
                break;
            case "StraightBlaze_fix":        // プレイヤーに向けて炎上弾
                player_func.SetUpdateForceDirection(PlayerInterface.GetEnemyId(), 1f);
                break;

            case "Arc_aim":             // 角度からAim放物線
            case "Blaze_aim":           // 相手に向けて炎上弾
                {
                    if (player_func.isPickUpNow())
                    {
                        SetArcAim();
                        player_func.SetUpdateForceDirection(PlayerInterface.GetEnemyId(), near_distance.x);
                    }
                    break;
                }
            case "Straight_aim":
            case "Blaze_Straight_aim":  // 火だるまのまままっすぐ飛ばされて進む
                {
                    // The lock lasts for the rest of the row, until SetNextParam releases it.
                    player_func.SetBoolDirectionOff(true);
                    if (player_func.isPickUpNow())
                    {
                        SetArcAim();
                        player_func.SetUpdateForceDirection(PlayerInterface.GetEnemyId(), near_distance.x);
                    }
                    break;
                }
            // そのまま使うやつ
            case "Arc_fix":             // 放物線をaimせずそのまま投げる
            default:
                break;
        }
    }
    private void SetArcAim()
    {
        aim_object_position = ObjectFunctionInterface.GetBattleNearestGameobject(player_con.playerID, this.gameObject).transform.position;
        string arc_name = param_now.FlightPattern;
        switch (arc_name)
        {

            case "Arc_aim":
            case "Blaze_aim":
                {
                    // 角度を計算してaimしてから投げる
                    aim_x = ObjectFunctionInterface.GetFloatAimPositionPlus(aim_object_position, player_arc.GetPointArcHit(aim_object_position), "x");
                    aim_y = ObjectFunctionInterface.GetFloatAimPositionPlus(aim_object_position, player_arc.GetPointArcHit(aim_object_position), "y");

                    // Adds the correction to the current force. SetArc runs every physics step
                    // while an object is held, so the correction builds on the previous value
                    // until SetParam rewrites the base. The Y sum is clamped: with powerY 5 it
                    // stays within -10 to 50.
                    player_func.currentForceX += GetFloatAimX();
                    player_func.currentForceY = Mathf.Clamp(player_func.currentForceY + GetFloatAimY(), -param_now.powerY*2, param_now.powerY * 10f);
                    break;
                }
            case "Straight_aim":
            case "Blaze_Straight_aim":
                {
                    // 自分とターゲットで正規化して投げる
                    aim_big_one = Mathf.Max(Mathf.Abs(param_now.powerX), Mathf.Abs(param_now.powerY));

                    aim_x = ObjectFunctionInterface.GetfloatAimPositionPlusStraight(aim_object_position, gameObject.transform.position, "x");
                    aim_y = ObjectFunctionInterface.GetfloatAimPositionPlusStraight(aim_object_position, gameObject.transform.position, "y");

                    // This scales the direction toward the target by the row's magnitude. Example:
                    // with scale 8 and a direction of (0.6, 0.8), the force is (4.8, 6.4).
                    player_func.currentForceX = (aim_big_one * aim_x);
                    player_func.currentForceY = (aim_big_one * aim_y);
                    break;
                }

            default:
                break;
        }
    }

    /// <summary>
    /// Returns 1 when player_con reports facing right, otherwise -1.
    /// </summary>
    private float GetFloatIsRight()
    {
        return (player_con.IsRight() ? 1 : -1);
    }
    /// <summary>
    /// Example: aim_plus_x 0.1, aim_x 4 and facing left give -0.4; the Y part below ignores facing.
    /// </summary>
    private float GetFloatAimX()
    {
        return aim_plus_x * aim_x * GetFloatIsRight();
    }
    private float GetFloatAimY()
    {
        return aim_plus_y * aim_y;
    }

    /// <summary>
    /// Each call collects at most one object and resets both timers. The limit is fixed while
    /// nothing is held, and SHOOT begins once the held count equals it exactly. Example: a Helper
    /// row whose spawn limit is used up returns 0, nothing is spawned, and 0 equals 0, so the mode
    /// goes straight to SHOOT.
    /// </summary>
    private void MoveObjectPickUp()
    {
        time_pickup = time_pickup_limit;
        interval_time = param_now.IntervalTime;

        if (player_func.pick_object_now_dictionary.Count == 0)
        {
            pick_up_Count_limit = GetPickUpCountLimit();
        }
        SetPickUp();
        SetPickUpForceFix();

        if (pick_up_Count_limit == player_func.pick_object_now_dictionary.Count)
        {
            SetEnemyBodyReady();
            pick_mode = NOW_PICK_MODE.SHOOT;
        }
        else
        {
            pick_mode = NOW_PICK_MODE.PICK;
        }
    }
    /// <summary>
    /// Order of precedence: a nonzero FunctionCount on a counting pattern wins. Next, the
    /// time-change patterns take one object per loop. Then Helper asks for its spawn limit, with
    /// anything below 1 returned as 0. Any other pattern takes one of each shooting object.
    /// </summary>
    private int GetPickUpCountLimit()
    {
        if (IsFunctionCount() && IsUseFunctionCount())
        {
            return GetEnemyFunctionCount();
        }

        if (IsUseTimeChangeCount())
        {
            return 1;
        }

        string arc_name = param_now.FlightPattern;
        switch (arc_name)
        {
            case "Helper":
                {
                    BattlePlayerInterface.SetHelperLimit(new_id, param_now.FunctionCount);
                    int limitPick = BattlePlayerInterface.GetHelperSpawnLimit(new_id);
                    if (limitPick <= 0)
                    {
                        return 0;
                    }
                    return limitPick;
                }
            default:
                return shooting_obj_list.Count;
        }
    }

    /// <summary>
    /// The normal path spawns the object for the next empty slot, one per call, and spawns nothing
    /// once the held count reaches the limit. The time-change path chooses by now_loop: with a
    /// nonzero FunctionCount and three objects, now_loop 4 maps to 4 % 3 = 1. Without
    /// FunctionCount, a now_loop past the last index spawns nothing.
    /// </summary>
    private void SetPickUp()
    {
        if (!IsUseTimeChangeCount())
        {
            for (int count = 0; count < pick_up_Count_limit;  count++)
            {
                if (player_func.pick_object_now_dictionary.Count == count)
                {
                    // 再び作成する
                    BattlePlayerInterface.SetSpawnPickUpObject(PlayerInterface.GetEnemyId(), this.gameObject, shooting_obj_list[GetPickUpNumber(count)], player_func, param_now.FlightPattern);
                    return;
                }
            }
        }
        else
        {
            for (int count = 0; count < shooting_obj_list.Count; count++)
            {
                if (GetPickUpNumber(now_loop) == count)
                {
                    // 再び作成する
                    BattlePlayerInterface.SetSpawnPickUpObject(PlayerInterface.GetEnemyId(), this.gameObject, shooting_obj_list[GetPickUpNumber(count)], player_func, param_now.FlightPattern);
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Scatter trace: a limit of 6 over three objects hits thresholds 2 and 4, so slots 0 and 1 map
    /// to object 0, slots 2 and 3 to object 1, and slots 4 and 5 to object 2. With FunctionCount
    /// set, slots cycle through the list by modulo; otherwise the slot itself is the index.
    /// </summary>
    private int GetPickUpNumber(int number)
    {
        if (IsScatterCount())
        {
            // Each slot gets an even share of the pickup limit. Example: limit 6 over 3 objects
            // gives threshold = 2, and the threshold then doubles each time it is hit.
            int threshold = pick_up_Count_limit / shooting_obj_list.Count;
            int pick_number = 0;

            // 拾う数の半分拾ったら数を増やす
            for (int i = 0; i < pick_up_Count_limit; i++)
            {
                if(i == pick_up_Count_limit -1)
                {
                    break;
                }

                if (i == threshold)
                {
                    if(number >= i)
                    {
                        pick_number++;
                    }
                    threshold += threshold;
                }
            }
            return pick_number;
        }

        if (IsFunctionCount())
        {
            return (number % shooting_obj_list.Count);
        }
        return number;
    }

    /// <summary>
    /// Builds per-object forces after each pickup. Scatter and Fireworks spread across the held
    /// count, with Fireworks rotating by now_loop * PlusY + PlusX (loop 2, PlusY 10 and PlusX 5
    /// give 25). Fireworks_Up steps around a circle by loop and counts backwards when PlusX is
    /// negative (limit 5 at loop 1 uses 4).
    /// </summary>
    private void SetPickUpForceFix()
    {
        shooting_arc_list.Clear();
        string arc_name = param_now.FlightPattern;
        switch (arc_name)
        {
            case "Scatter":
            case "Scatter_on":
            case "Scatter_off":
                {
                    for (int count = 0; count < player_func.pick_object_now_dictionary.Count; count++)
                    {
                        shooting_arc_list.Add(ObjectFunctionInterface.GetForceVector2ScatEnemy(param_now.powerX, param_now.powerY, count, player_func.pick_object_now_dictionary.Count,1f,1f));
                    }
                    player_func.SetPickUpForceFixed(shooting_arc_list);
                    break;
                }
            case "Fireworks":
            case "Fireworks_on":
                {
                    for (int count = 0; count < player_func.pick_object_now_dictionary.Count; count++)
                    {
                        shooting_arc_list.Add(ObjectFunctionInterface.GetForceVector2CircleEnemy(player_func.pick_object_now_dictionary[count] , count, player_func.pick_object_now_dictionary.Count, (now_loop * param_now.PlusY + param_now.PlusX)));
                    }
                    player_func.SetPickUpForceFixed(shooting_arc_list);
                    break;
                }
            case "Fireworks_Up":
                {
                    int now_loop_up = now_loop;
                    if (param_now.PlusX < 0) { now_loop_up = now_loop_limit - now_loop; }
                    for (int count = 0; count < player_func.pick_object_now_dictionary.Count; count++)
                    {
                        shooting_arc_list.Add(ObjectFunctionInterface.GetForceVector2CircleEnemy(player_func.pick_object_now_dictionary[count], now_loop_up, now_loop_limit, param_now.PlusY));
                    }
                    player_func.SetPickUpForceFixed(shooting_arc_list);

                    break;
                }
            case "Arc_up":
            case "Blaze":
            case "StraightBlaze":
            case "StraightBlaze_fix":
                {
                    // Skipping loop 0 keeps the first throw at the row's base force; later pickups
                    // add PlusX and PlusY again each time, so the force grows until SetParam
                    // resets it.
                    if (now_loop != 0)
                    {
                        player_func.currentForceX += param_now.PlusX;
                        player_func.currentForceY += param_now.PlusY;
                    }
                    break;
                }
            case "Arc_fix":
                {
                    for (int count = 0; count < player_func.pick_object_now_dictionary.Count; count++)
                    {
                        // Each further object adds the aim step once more: powerX 4 with
                        // aim_plus_x 0.1 gives 4.0, 4.1 and 4.2 for three objects.
                        shooting_arc_list.Add(new Vector2(param_now.powerX + (aim_plus_x* count), param_now.powerY + (aim_plus_y * count)));
                    }
                    player_func.SetPickUpForceFixed(shooting_arc_list);
                    break;
                }

        }
    }

    private bool IsBodyAttack()
    {
        string arc_name = param_now.FlightPattern;
        switch (arc_name)
        {
            case "BodyAttack":
            case "StraightBodyAttack":
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// True only for a body-attack pattern while something is held; MoveObjectShootingAndNext then
    /// throws the held object itself instead of calling SetShoot.
    /// </summary>
    private bool IsBodyAttackPicked()
    {
        if (!IsBodyAttack()) { return false; }
        if (!player_func.isPickUpNow()) { return false; }

        return true;
    }

    /// <summary>
    /// Enters BODY_ATTACK only from NORMAL, so a body that is already attacking or held ready is
    /// not switched again.
    /// </summary>
    private void SetEnemyBodyReady()
    {
        if (param_now != null)
        {
            if (body_mode == NOW_BODY_MODE.NORMAL)
            {
                if (IsBodyAttack())
                {
                    body_mode = NOW_BODY_MODE.BODY_ATTACK;
                    player_con.SetEnemyBodyAttack();
                }
            }
        }
    }

    /// <summary>
    /// Time-change patterns and held body attacks re-aim and throw through player_function; other
    /// patterns call SetShoot with the stored facing. The timers are reset after SetNextLoop
    /// because that call may load a new row, whose IntervalTime and pickup limit must apply to the
    /// next cycle.
    /// </summary>
    public void MoveObjectShootingAndNext()
    {
        if (IsUseTimeChangeCount() || IsBodyAttackPicked())
        {
            SetArc();
            player_func.SetShootingObject();
            SetEnemyBodyChange();
        }
        else
        {
            player_con.SetShoot((int)player_direction);
        }
        SetCoverTimeStop();

        pick_mode = NOW_PICK_MODE.PICK;

        SetNextLoop();
        pick_up_Count = 0;

        // 拾う時間リセット
        time_pickup = time_pickup_limit;
        interval_time = param_now.IntervalTime;
    }

    /// <summary>
    /// The MegaCrash banner shows once per MegaCrash, since leaving that mode clears its flag; the
    /// Special flag is only ever set, so that banner shows at most once per component.
    /// </summary>
    private void SetCoverTimeStop()
    {
        if (!shoot_mode_megacrash_now && shoot_mode == NOW_SHOOT_MODE.MEGACRASH)
        {
            player_func.SetTimeStopEffect(TextInterface.GetBattleSceneTextName("MegaCrash"));
            shoot_mode_megacrash_now = true;
        }
        else
        {
            if (!shoot_mode_special_now && shoot_mode == NOW_SHOOT_MODE.SPECIAL)
            {
                player_func.SetTimeStopEffect(TextInterface.GetBattleSceneTextName("Special"));
                shoot_mode_special_now = true;
            }
        }
    }
    /// <summary>
    /// Children never use special; other move types follow the MegaCrash rule, which rejects the
    /// "null" pattern.
    /// </summary>
    private bool IsSpecialEnable()
    {
        switch (enemy_func.move_type)
        {
            case Enemy_function.NOW_MOVE_TYPE.CHILD:
                {
                    return false;
                }
            default:
                {
                    return IsMegaCrashEnable();
                }
        }
    }
    /// <summary>
    /// Children allow MegaCrash only when the current row's Move is "Enable_Mega".
    /// </summary>
    private bool IsMegaCrashEnable()
    {
        switch (enemy_func.move_type)
        {
            case Enemy_function.NOW_MOVE_TYPE.CHILD:
                {
                    string move = param_now.Move;
                    switch (move)
                    {
                        case "Enable_Mega":
                            {
                                return true;
                            }
                        default:
                            return false ;
                    }
                }
            default:
                {
                    string move_name = param_now.FlightPattern;
                    switch (move_name)
                    {
                        case "null":
                            {
                                return false;
                            }
                        default:
                            {
                                return true;
                            }

                    }
                }
        }
    }

    private bool IsMegaCrash()
    {
        if (!player_func.isGaugeMax()) { return false; }
        return true;
    }
    /// <summary>
    /// Any nonzero FunctionCount, negative ones included, counts as set.
    /// </summary>
    private bool IsFunctionCount()
    {
        if (param_now.FunctionCount == 0) { return false; }
        return true;
    }
    private bool IsScatterCount()
    {
        string arc_name = param_now.FlightPattern;
        switch (arc_name)
        {
            case "Scatter":
                {
                    return true;
                }
            default:
                return false;
        }
    }

    private bool IsUseFunctionCount()
    {
        string arc_name = param_now.FlightPattern;
        switch (arc_name)
        {
            case "Scatter":
            case "Scatter_off":
            case "Fireworks":
            case "Forward":
            case "StraightForward":
                {
                    return true;
                }
            default:
                return false;
        }
    }

    /// <summary>
    /// Patterns whose loop count comes from FunctionCount and that pick one object per loop;
    /// MoveObjectShootingAndNext also throws these directly.
    /// </summary>
    private bool IsUseTimeChangeCount()
    {
        string arc_name = param_now.FlightPattern;
        switch (arc_name)
        {
            case "Fireworks_Up":
            case "Blaze":
            case "Blaze_aim":
            case "Blaze_Straight_aim":
            case "StraightBlaze":
            case "StraightBlaze_fix":
                {
                    return true;
                }
            default:
                return false;
        }
    }

    /// <summary>
    /// Decides now_loop_limit; it reads param_now, so a row must already be loaded.
    /// </summary>
    private int GetLoopTimeChangeFunctionCount()
    {
        if (IsUseTimeChangeCount())
        {
            return GetEnemyFunctionCount();
        }
        return param_now.LoopTime;
    }
    /// <summary>
    /// Uses the number of objects held right now, so the result can change between calls within one
    /// row.
    /// </summary>
    private int GetEnemyFunctionCount()
    {
        return ObjectFunctionInterface.GetPickUpNumberFromEnemy(player_func.pick_object_now_dictionary.Count, param_now.FunctionCount);
    }
}
