/*
 * Moves a 2D character each physics step according to object_play_style. The player style reads
 * input through NewControllInterface, resolves wall contact, walks or stops, then jumps, lifts or
 * shoots. The enemy styles only refresh raycast positions and ground hits, and the drone style
 * also keeps its collider a trigger. State carries over between steps. flap_velocity_now and
 * ground_bool are captured at the end of a step, and the next step's jump logic reads them. Awake
 * caches components, so it must run before SetEnemyDefault or SetDefaultContorol.
 * SetKnockBackConfig arms a timer that SetMoving counts down.
 */
using UnityEngine;

public partial class player_control : MonoBehaviour
{
    /// <summary>
    /// Cached in Awake. Used for defaults, pickup timing, lifting and the shot cooldown.
    /// </summary>
    player_function player_Func;

    // 変数設定系
    private float h1, v1;
    /// <summary>
    /// Refreshed by SetCommandVariation only in the player style. Enemies receive h1 through
    /// SetEnemyH1 instead.
    /// </summary>
    private bool jump, shot, lift;
    /// <summary>
    /// Seconds that fire has been held while nothing is lifted. This decides between a tap shot and
    /// a lift.
    /// </summary>
    private float shot_change_lift_time = 0;

    // Player情報いろいろ
    private Rigidbody2D rb2d;
    private Animator animator;
    [SerializeField]
    private GameObject player_core_object;

    //床接地判定変数
    private bool jumped_bool = true;
    private bool ground_bool = true;

    private Player_layermask player_layer;
    private BoxCollider2D boxCollider;

    /// <summary>
    /// These start as true but are recomputed by SetBoolTouchWall before SetMoving in every player
    /// step.
    /// </summary>
    private bool right_walled = true;
    private bool left_walled = true;

    // Forceの値制限
    float forcelimit = 40f;

    Vector2 flap_velocity_now;

    // 方向判定
    float direction = 0f;

    //写真の初期値
    private Vector3 default_scale;

    //ダメージを受けたときの処理変数
    bool knockback_bool = false;

    /// <summary>
    /// Player_layermask must be on the same object, since its linecast points are built from this
    /// object's BoxCollider2D.
    /// </summary>
    private void Awake()
    {
        player_Func = GetComponent<player_function>();
        rb2d = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        boxCollider = GetComponent<BoxCollider2D>();

        player_layer = this.gameObject.GetComponent<Player_layermask>();
        player_layer.SetLinecastPoint(boxCollider);
        player_layer.SetLinecastPlayerSideLine(boxCollider);

        default_scale = this.gameObject.transform.localScale;
    }

    private void Start()
    {
        // player_remodeling is added only in survival mode, and only to objects without
        // Enemy_control whose ID is not an enemy ID.
        if(PlayerInterface.IsPlaySurvivalMode())
        {
            if (GetComponent<Enemy_control>() == null)
            {
                if(!PlayerInterface.IsEnemyId(playerID))
                {
                    gameObject.AddComponent<player_remodeling>();
                }
            }
        }
    }

    //移動用横入力変数取得
    public bool isBoolH1Overzero()
    {
        // Dead zone of 0.5. For example, 0.4 gives false and -0.6 gives true.
        if (h1 > 0.5f || h1 < -0.5f)
        {
            return true;
        }

        return false;
    }

    //ジャンプ中できるかどうかの判定変数
    public bool isBoolJump()
    {
        return jump;
    }

    //射撃可能かどうかの変数
    public bool isBoolShot()
    {
        return shot;
    }

    //持つ可能かどうかの変数
    public bool isBoolLift()
    {
        return lift;
    }

    //右方向を向いているかどうかの判定変数
    public bool IsRight()
    {
        // Facing comes from the sign of localScale.x, which SetFlipX and SetFlipDefault set. A
        // value of 0 or less counts as not right.
        if (GetFlipX() > 0)
        {
            return true;
        }
        return false;
    }

    //画像の方向を取得する
    public float GetFlipX()
    {
        return this.gameObject.transform.localScale.x;
    }

    // 敵のみのデフォルト設定

    public void SetEnemyDefault(int new_id, NOW_PLAY_STYLE enemy_style)
    {
        object_play_style = enemy_style;

        SetDefaultContorol(new_id);

        // The linecast point is recomputed after the style and defaults are applied.
        player_layer.SetLinecastPoint(boxCollider);
    }

    // 敵操作
    public void SetEnemyH1(float hi)
    {
        h1 = hi;
    }

    public void SetEnemyID(int ID)
    {
        playerID = ID;
    }

    public float GetEnemyH1()
    {
        return h1;
    }

    // 共通デフォルト設定
    public void SetDefaultContorol(int ID)
    {
        playerID = ID;
        // The pickup limit is derived from the player number, starting from the default of 8.
        PickUpMax = ObjectFunctionInterface.GetPickUpNumberFromPlayerNumber(playerID, PickUpMaxDefault);
        player_spriteRenderer.color = PlayerInterface.GetPlayerColor(playerID);
        player_Func.SetDefaultFunction(playerID);
    }

    public int GetIntPickUpMaxDefault()
    {
        // Returns the enemy default of 30, not PickUpMaxDefault.
        return PickUpMaxEnemyDefault;
    }

    public bool IsUsingRescueDrone()
    {
        // Only the two standard styles return true. The final return is reached only for values
        // outside the enum.
        switch (object_play_style)
        {
            case NOW_PLAY_STYLE.PLAYER_STANDARD:
            case NOW_PLAY_STYLE.ENEMY_STANDARD:
                return true;

            case NOW_PLAY_STYLE.ENEMY_DRONE:
            case NOW_PLAY_STYLE.ENEMY_CHILD:
                return false;
        }

        return true;
    }

    public int GetIntLiftForceDefault()
    {
        return ForceDefault;
    }

    public int GetIntPickUpMax()
    {
        return PickUpMax;
    }

    public void SetIntPickUpMax(int pickup)
    {
        PickUpMax = pickup;
    }

    //左右の壁に触れているかどうか
    public bool IsTouchTheWall()
    {
        if (left_walled || right_walled)
        {
            return true;
        }

        return false;
    }

    // 毎フレーム処理
    void FixedUpdate()
    {
        switch (object_play_style)
        {
            //常に動けない操作依存しません
            case NOW_PLAY_STYLE.ENEMY_DRONE:
                // コントロールキャラを外しました
                player_layer.SetEnemyPotision();
                player_layer.SetGroundHits(direction);
                boxCollider.isTrigger = true;
                break;

            case NOW_PLAY_STYLE.ENEMY_STANDARD:
                player_layer.SetEnemyPotision();
                player_layer.SetGroundHits(direction);
                player_layer.SetGroundDirection(direction);
                //player_boolにジャンプフラグを入れる
                SetJumpCondition();
                SetOverclip();
                break;

            case NOW_PLAY_STYLE.PLAYER_STANDARD:
                //入力情報
                SetCommandVariation();

                //プレイヤー行動
                SetInhole(h1);
                SetInholePlatform(h1);
                SetBoolTouchWall(h1);

                //ここで移動の処理
                SetMoving();
                player_Func.SetUpdateForceDirection(playerID, h1);

                //Pickup用
                player_layer.SetPlayerPotision();
                player_layer.SetGroundHits(h1);
                SetCommand();
                //player_boolにジャンプフラグを入れる
                SetJumpCondition();
                SetOverclip();
                break;
        }


        // This snapshot is taken after the branch. The next step's SetJumpCondition and
        // SetOverclip compare against it.
        flap_velocity_now = rb2d.velocity;
        ground_bool = player_layer.GetBoolJump();

        // Uses the snapshot, so the cap reacts to this step's velocity.
        SetForceLimit();
        player_Func.SetFixedUpdate();
    }

    // ある条件で進む処理
    void SetMoving()
    {
        // ノックバック状態で横移動不可
        if (!knockback_bool)
        {

            //プレイヤーが押されたボタンによって移動向きをつける
            if (h1 > 0 && !right_walled)
            {
                SetWalkPlus(h1);

            }
            else if (h1 < 0 && !left_walled)
            {
                SetWalkMinus(h1);
            }
            else
            {
                SetStop();
                // On zero input or a blocked direction, x velocity is zeroed only at a wall.
                // Otherwise SetStop leaves the player's x momentum as it is.
                if (left_walled || right_walled)
                {
                    SetFixedStop();
                }
            }
        }
        else
        {
            if (left_walled || right_walled)
            {
                SetFixedStop();
            }
        }
        // The knockback timer advances every player step, after movement.
        SetKnockBack();
    }

    //ノックバック中
    void SetKnockBack()
    {
        // Each expiry with effects left spawns one effect and re-arms the timer. The knockback
        // ends at the first expiry after the count reaches 0. For example, 0.5 s gives effects at
        // 0.1, 0.2, 0.3, 0.4 and 0.5 s, and the knockback ends near 0.6 s. In FixedUpdate,
        // Time.deltaTime returns the fixed step.
        if (knockback_bool)
        {
            knockback_time -= Time.deltaTime;
            if (knockback_time < 0)
            {
                if (knockback_effect_count == 0)
                {
                    knockback_bool = false;
                }
                else
                {
                    BattlePlayerInterface.SetKnockBackEffectFromPlayer(playerID, this.gameObject, knockback_sprite, knockback_attack);
                    knockback_time = knockback_time_limit;
                    knockback_effect_count--;
                }
            }
        }
    }

    /// <summary>
    /// Knockback state filled by SetKnockBackConfig and consumed by SetKnockBack.
    /// </summary>
    float knockback_time = 0;
    float knockback_time_limit;
    int knockback_effect_count = 0;
    Sprite knockback_sprite = null;
    float knockback_attack = 0;



    public void SetKnockBackConfig(Sprite sprite, float attack, string knock_key)
    {
        knockback_sprite = sprite;
        knockback_attack = attack;
        // The effect count is the knockback duration times 10, and each interval is the duration
        // divided by that count; for example 0.5 s gives 5 effects 0.1 s apart. A duration below
        // 0.1 s gives a count of 0: no effect, and the knockback ends after the duration.
        knockback_effect_count = (int)(ObjectFunctionInterface.GetHitObjectKnockBackTime(knock_key) * 10); //フレーム数分のエフェクトを出す
        knockback_time_limit = ObjectFunctionInterface.GetHitObjectKnockBackTime(knock_key) / Mathf.Max(knockback_effect_count, 1);
        knockback_time = knockback_time_limit;
        knockback_bool = true;
    }

    // ノックバックする方向を入れること
    public void SetKnockBackForce(Vector2 force)
    {
        // Velocity is zeroed first so the impulse alone sets the motion. The collider is made
        // solid so the pushed body collides. The vertical part is clamped between flap_power/2 and
        // flap_power*4, which is 10 to 80 at flap_power 20, so with a positive flap_power it
        // always pushes upward.
        Vector2 knockback_vector = new();

        //左右の壁に触れているときに壁の内側に食い込ませない
        if (IsTouchTheWall())
        {
            // At a wall the horizontal part is dropped.
            knockback_vector = new Vector2(0, Mathf.Clamp(force.x, flap_power / 2, flap_power * 4));
        }
        else
        {
            knockback_vector = new Vector2(force.x, Mathf.Clamp(force.x, flap_power / 2, flap_power * 4));
        }

        rb2d.velocity = Vector2.zero;
        boxCollider.isTrigger = false;
        rb2d.AddForce(knockback_vector, ForceMode2D.Impulse);
    }



    //操作系
    private void SetCommandVariation()
    {

        //間接フレームごとに入力を取得可能「interfaceを使用」
        h1 = NewControllInterface.GetH1Axi(playerID);
        v1 = NewControllInterface.GetV1Axi(playerID);



        // Tap versus hold on fire. While fire is held with something lifted, shot is set and the
        // timer reset. With nothing lifted, the timer accumulates until it passes the limit, then
        // lift is set and the method returns. On release, a nonzero timer below the limit fires
        // one shot. A timer of 0 clears shot and lift. So a 0.1 s tap sets shot for one step, and
        // the next released step clears it.
        jump = NewControllInterface.IsGetJump(playerID);


        //撃つ
        if (NewControllInterface.IsGetFire(playerID))
        {
            //直前に掴んでいるのならば射撃フラグを入れる
            //掴んでるものはないが、1フレーム前に掴んでいるとき行っていることを持続させる
            if (player_Func.isLiftUpNow())
            {
                shot = true;
                shot_change_lift_time = 0;
            }
            else
            {
                if (shot_change_lift_time > shot_change_lift_time_limit)
                {
                    lift = true;

                    return;
                }
                else
                {
                    shot_change_lift_time += Time.deltaTime;
                }
            }
        }
        else
        {
            if (shot_change_lift_time != 0)
            {
                if (shot_change_lift_time < shot_change_lift_time_limit)
                {
                    shot = true;
                }
            }
            else
            {
                shot = false;
                lift = false;
            }

            shot_change_lift_time = 0;
        }
    }

    //行動
    private void SetCommand()
    {
        // ジャンプ
        if (jump)
        {
            // Jump is handled before lift or shot in the same step.
            SetJumpCommand();
        }

        // プレイモードあり試合模様
        if (PlayerInterface.IsPlayMatchMode())
        {
            // 持つ
            if (lift)
            {
                SetLift();
            }
            // 撃つ
            else
            if (shot)
            {
                if (!ScoreInterface.GetBoolCountdown())
                {
                    // タイムがまだ進行中ならば打てるように
                    if (IsRight())
                    {
                        SetShoot(1);
                    }
                    else
                    {
                        SetShoot(-1);
                    }
                }
                else
                {
                    player_Func.SetNotCountdown(playerID);
                }
            }
        }
        else
        // ゲーム数が足りないならば常にプレイ可能
        {
            // 持つ
            if (lift)
            {
                SetLift();
            }
            // 撃つ
            else
            if (shot)
            {
                if (IsRight())
                {
                    SetShoot(1);
                }
                else
                {
                    SetShoot(-1);
                }
            }
        }
    }

    // ジャンプボタン004時
    public void SetJumpCommand()
    {
        // A jump needs ground contact from the last step and no ongoing rise.
        if (ground_bool && !jumped_bool)
        {
            SetJump(h1);
        }
    }

    // きちんと連続ジャンプできないバグ修正
    // 床接地判定宣言
    private void SetJumpCondition()
    {
        // ボタンが離されて、尚且つ浮き上がるスピードがなくなった時
        if (jumped_bool && flap_velocity_now.y <= velocity_stand_y)
        {
            jumped_bool = false;
            boxCollider.isTrigger = false;
        }
        else
        {
            // 押し込めたことを宣言する
            if (flap_velocity_now.y > velocity_stand_y)
            {
                jumped_bool = true;
                boxCollider.isTrigger = true;
            }

        }
    }


    //ジャンプコマンド実行
    public void SetJump(float walk_spd)
    {
        // Vertical velocity is zeroed so each jump gives the same rise whatever the fall speed.
        // The impulse changes velocity by flap_power divided by mass.
        rb2d.velocity = new Vector2(flap_velocity_now.x, 0);

        // キー連打じゃんぷ
        boxCollider.isTrigger = true;


        SetJumpAddForce();


        // Set immediately, so repeated presses cannot jump again until SetJumpCondition clears it.
        jumped_bool = true;
    }

    // ジャンプの浮き上がる力加算自由型
    public void SetJumpAddForce()
    {
        rb2d.AddForce(Vector2.up * flap_power, ForceMode2D.Impulse);
    }

    // 移動処理関数

    public void SetWalkPlus(float walk_spd = 1f)
    {
        direction = walk_spd;

        // 表裏判定
        SetFlipDefault();

        // 基本的にすべて機能するが、数は更新増えない納期
        SetPicking();

        animator.SetInteger("walk_x", 1);
        // x velocity equals scroll_power times the input, for example 15 × 0.8 = 12. y velocity is
        // kept.
        rb2d.velocity = new Vector2(scroll_power * direction, rb2d.velocity.y);
    }

    public void SetWalkMinus(float walk_spd = -1f)
    {
        direction = walk_spd;

        // 表裏判定
        SetFlipX();

        // ラジコンにつかむ判定なし
        SetPicking();

        animator.SetInteger("walk_x", -1);
        rb2d.velocity = new Vector2(scroll_power * direction, rb2d.velocity.y);
    }

    public void SetStop()
    {
        direction = 0;
        player_Func.SetStopTime();

        animator.SetInteger("walk_x", 0);
        animator.SetTrigger("default");

        // Enemy standard and drone styles zero their x velocity on stop. The player and child
        // styles keep their momentum.
        switch (object_play_style)
        {
            // 停止処理に速度加算
            case NOW_PLAY_STYLE.ENEMY_STANDARD:
            case NOW_PLAY_STYLE.ENEMY_DRONE:
                SetFixedStop();
                break;

            case NOW_PLAY_STYLE.PLAYER_STANDARD:
            case NOW_PLAY_STYLE.ENEMY_CHILD:
                break;
        }
    }

    public void SetFixedStop()
    {
        rb2d.velocity = new Vector2(0, rb2d.velocity.y);
    }

    // 右反転
    private void SetFlipX()
    {
        // z scale is always set to 1.
        this.gameObject.transform.localScale = new Vector3(-default_scale.x, default_scale.y, 1);
    }

    // 右向き戻し
    private void SetFlipDefault()
    {
        this.gameObject.transform.localScale = new Vector3(default_scale.x, default_scale.y, 1);
    }

    // 行動処理

    // ピックアップ更新 0:　地 : 1:　空
    private void SetPicking()
    {
        // Pickup timing runs only for the player style: running time while grounded, stop time
        // while airborne.
        switch (object_play_style)
        {
            // プレイヤーならば、ピークアップの積み上げ機能
            case NOW_PLAY_STYLE.ENEMY_STANDARD:
            case NOW_PLAY_STYLE.ENEMY_DRONE:
            case NOW_PLAY_STYLE.ENEMY_CHILD:
                break;

            default:
                if (ground_bool)
                {
                    player_Func.SetRunningTime(playerID);
                }
                else
                {
                    player_Func.SetStopTime();
                }
                break;
        }
    }

    //射撃実行関数
    public void SetShoot(int player_x)
    {
        // Shooting only fires animator parameters, and it is skipped during the cooldown.
        if (!player_Func.GetBoolCoolTime())
        {
            animator.SetInteger("shoot_x", player_x);
            animator.SetTrigger("shoot");
        }
    }

    public void SetEnemyBodyAttack()
    {
        // Reads the pick_object_now_dictionary entry under key 0 and passes this object's root.
        player_Func.pick_object_now_dictionary[0].GetComponent<Bullet_function>().SetEnemyBodyAttack(this.transform.root.gameObject);
    }

    //ある条件以下で取る処理
    private void SetLift()
    {
        // Lifting needs no cooldown, an idle or walking animation state, and no object already
        // lifted.
        if (!player_Func.GetBoolCoolTime() && GetBoolAnimatorIsFlat() && !player_Func.GetObjectLiftObject())
        {
            animator.SetTrigger("lift");
            player_Func.SetLifting(playerID, ForceDefault);
            
        }
    }

    //アニメータがデフォルトの状態なのかを判定するためのものです。
    //このゲームでは呼吸のようなモーションのため
    //歩行中は呼吸のアニメーションを再生しない
    //つかむことを実行しない
    public bool GetBoolAnimatorIsFlat()
    {
        // Layer 0 counts as flat in the idle state "player" and the two walking states.
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("player") || animator.GetCurrentAnimatorStateInfo(0).IsName("player_walk_left") || animator.GetCurrentAnimatorStateInfo(0).IsName("player_walk_right"))
        {
            return true;
        }
        return false;
    }

    //左右の壁に触れたかどうか
    private void SetBoolTouchWall(float h)
    {
        // Right is checked first. On a hit the method returns early, so left_walled keeps its
        // earlier value. Both flags are cleared only when neither side touches.
        if (player_layer.GetBoolTouchWallRight(player_Func.GetObjectLiftObject()))
        {
            right_walled = true;
            return;
        }

        if (player_layer.GetBoolTouchWallLeft(player_Func.GetObjectLiftObject()))
        {
            left_walled = true;
            return;
        }

        right_walled = false;
        left_walled = false;
    }

    //プラットフォームに乗れているかどうかの判定
    private void SetInholePlatform(float h)
    {
        player_Func.SetLiftMessage(player_layer.GetObjectLift());
    }

    //地面に接地しているオブジェクトの取得をしてピックアップ内に入れる
    private void SetInhole(float h)
    {
        player_Func.SetPickUpGroundObject(playerID, player_layer.GetInhaleObject());
    }

    private void SetOverclip()
    {
        // Overlapping the ground moves the body up by half the collider height, for example 0.5
        // for a height of 1. Overlapping a ceiling while rising moves it down by the same amount.
        // z is set to 0.
        if (player_layer.IsRaycastObjectOverClip(PickUpInterface.GetGroundPlatformLayerMask()))
        {
            this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y + this.boxCollider.size.y * 0.5f, 0);
        }


        if (flap_velocity_now.y > velocity_stand_y && player_layer.IsRaycastObjectOverClip(PickUpInterface.GetCeilingLayerMask()))
        {
            this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y - this.boxCollider.size.y * 0.5f, 0);
        }
    }

    //Forceの値上限下限値制限
    private void SetForceLimit()
    {
        // If either axis exceeds 40, an impulse of minus the snapshot velocity is applied. At mass
        // 1 this cancels the velocity, so (0,45) becomes (0,0).
        if (Mathf.Abs(flap_velocity_now.y) > forcelimit || Mathf.Abs(flap_velocity_now.x) > forcelimit)
        {
            rb2d.AddForce(-flap_velocity_now, ForceMode2D.Impulse);
        }
    }

    public void SetPlayerAnimatorReset()
    {
        // The animator's transform rotation is restored to identity before the reset trigger
        // fires.
        animator.transform.rotation = Quaternion.identity;
        animator.SetTrigger("reset");
        player_Func.SetPickUpReset();
        animator.ResetTrigger("reset");
    }

    public void SetPlayerMotivationReset()
    {
        // Each call compounds the reduction, so flap_power goes 20, then 14, then 9.8.
        this.flap_power *= 0.7f;
        this.scroll_power *= 0.7f;

        player_Func.SetPlayerMotivationResetMode();
        player_core_object.SetActive(false);
    }

    public void SetPlayerCoreSizeDown()
    {
        // Scales x and y by 0.85 per call, so two calls give 0.7225. z is unchanged.
        player_core_object.transform.localScale = new Vector3(player_core_object.transform.localScale.x * 0.85f, player_core_object.transform.localScale.y * 0.85f, player_core_object.transform.localScale.z);
    }

}
