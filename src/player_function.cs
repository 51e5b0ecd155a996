/*
 * Runs one character's pick-up and throw loop: inhaling small objects into numbered slots, lifting
 * one larger object, throwing them with computed forces, and tracking a power gauge and a throw
 * cooldown. Other components drive it by calling SetFixedUpdate each step, the inhale and stop
 * timers, the pick-up, lift and shoot methods, and SetUpdateForceDirection when facing changes.
 * Held small objects live in parallel dictionaries keyed by slot index, and the lifted object
 * lives in the Lift_object_now, parameter and Rigidbody fields, which are set and cleared
 * together. Throwing fills the gauge, and a full gauge is required before an L-size object can be
 * lifted; throwing that object empties the gauge. Every throw starts a cooldown that blocks
 * inhaling and shooting until it runs out.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Entity_Bullet_list;
using static player_control;
using static player_function;

public class player_function : MonoBehaviour
{
    /// <summary>
    /// Sibling components on the same GameObject; Awake fetches them, so they must be present
    /// before any other method here runs.
    /// </summary>
    player_control player_control;
    Player_message player_message;
    Player_layermask player_layer;

    DrawArc drawArc;
    AudioSource audioSource;

    //GaugeをImageタグに限定する
    [SerializeField] Image lift_gauge_image;
    /// <summary>
    /// Overlay whose fill shows the remaining lift time (lifttime / lifttime_limit); it is tinted
    /// in the holder's player colour when an object is lifted.
    /// </summary>
    [SerializeField] Image lift_gauge_image_re;
    /// <summary>
    /// Shows lift_gauge / lift_gauge_max as its fill; its Animator is enabled only while the gauge
    /// is full.
    /// </summary>
    public Image power_gauge_image;
    Animator power_gauge_Animator;
    RectTransform gauge_image_rect;

    //最大のゲージ量を設定
    public float lift_gauge_max = 15f;
    //ゲージ量
    public float lift_gauge = 0.0f;
    //持ち上げる時間
    public float lifttime_limit = 5f;
    /// <summary>
    /// Counts down from lifttime_limit while an object is lifted; for a player, once it reaches
    /// zero the object is released as a cartridge.
    /// </summary>
    float lifttime = 0f;

    //プレイヤーが向いている方向
    float direction_x = 0f;

    //クールタイム関係
    public float cooltime_limit = 0.35f;
    /// <summary>
    /// Remaining cooldown in seconds; anything above zero counts as cooling down.
    /// </summary>
    float cooltime_now = 0.0f;
    /// <summary>
    /// Starting value of the current cooldown, kept so the cooldown image can show the fraction
    /// left.
    /// </summary>
    float cooltime_max = 0.0f;
    [SerializeField] Image cooltime_image;

    //吸い込み処理の制御
    [SerializeField] GameObject inhale_object;
    /// <summary>
    /// Seconds of continuous inhaling needed before one hokoridama is spawned into the held slots.
    /// </summary>
    public float hokori_pick_time = 1f;
    /// <summary>
    /// Grace period: a pause in inhaling longer than this discards the inhale progress.
    /// </summary>
    private float hokori_pick_end_time = 0.3f;
    /// <summary>
    /// Inhale progress in seconds; it is reset on each spawn, each throw, each step of cooldown and
    /// after a long pause.
    /// </summary>
    float pick_time = 0f;
    float pick_end_time = 0f;

    //ドラッグ&ドロップ対策
    [SerializeField] private GameObject player_Liftup_parent_object;

    /// <summary>
    /// Slot-indexed objects that SetActiveInDictionary clears to null once they no longer count as
    /// bullets.
    /// </summary>
    private Dictionary<int, GameObject> throw_object_dictionary = new Dictionary<int, GameObject>();

    /// <summary>
    /// Liftable object next to the player, taken from the parent of the platform last reported to
    /// SetLiftMessage; null when none qualifies.
    /// </summary>
    GameObject Lift_object_near;

    /// <summary>
    /// A non-null value means the player is lifting; this field, its Rigidbody and its parameter
    /// are cleared together by SetResetLiftUpObject.
    /// </summary>
    GameObject Lift_object_now;
    Rigidbody2D Lift_object_now_Rigidbody;
    Entity_Bullet_list.Param Lift_object_now_param;
    /// <summary>
    /// Throw force for the lifted object, recomputed on lift and on every direction update; it is
    /// kept after the object is released.
    /// </summary>
    Vector2 Lift_force;

    /// <summary>
    /// Held small objects by slot. The loops below walk keys 0 to Count-1, so slots are expected to
    /// be numbered contiguously from 0.
    /// </summary>
    public Dictionary<int, GameObject> pick_object_now_dictionary = new Dictionary<int, GameObject>();
    /// <summary>
    /// Throw force per slot, matching the keys of pick_object_now_dictionary.
    /// </summary>
    private Dictionary<int, Vector2> pick_force_now_dictionary = new Dictionary<int, Vector2>();
    private Dictionary<int, Rigidbody2D> pick_Rigidbody_now_dictionary = new Dictionary<int, Rigidbody2D>();
    private Dictionary<int, Entity_Bullet_list.Param> pick_param_now_dictionary = new Dictionary<int, Entity_Bullet_list.Param>();

    Entity_Bullet_list.Param pickup_param;
    Entity_Bullet_list.Param liftup_near_param;

    //プレイヤーの引き寄せ力
    public float currentForceX = 11f, currentForceY = 11f;
    //プレイヤーの引き寄せ力プラス
    public float plusForceX = 1f, plusForceY = 1f;

    //持ち上げる小サイズのオブジェクト
    BoxCollider2D Lift_object_throw_box;
    Sprite Lift_object_throw_sprite;

    GameObject shooting_object;

    /// <summary>
    /// Passed to the force calculation for small held objects only; the lift force always receives
    /// false.
    /// </summary>
    bool direction_off;

    public enum NOW_PLAY_MODE { STANDARD, UNWILLINGNESS }
    /// <summary>
    /// Within this class the mode is only ever switched to UNWILLINGNESS, by
    /// SetPlayerMotivationResetMode; in that mode lifting is refused and a message is raised each
    /// step.
    /// </summary>
    public NOW_PLAY_MODE object_play_mode;

    //Unityのプレイヤー処理を担っている
    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        drawArc = gameObject.GetComponent<DrawArc>();
        player_control = gameObject.GetComponent<player_control>();
        player_message = gameObject.GetComponent<Player_message>();
        player_layer = gameObject.GetComponent<Player_layermask>();
        // power_gauge_image must be assigned before Awake, because its Animator and RectTransform
        // are read here.
        power_gauge_Animator = power_gauge_image.GetComponent<Animator>();
        gauge_image_rect = power_gauge_image.GetComponent<RectTransform>();
    }

    private void Start()
    {
        //パワーゲージ初期値代入
        SetGaugeZero();
        SetLiftPowerZero();
    }

    /// <summary>
    /// Rebuilds the arc lines and held-item UI for a player ID, then draws the arc for whatever is
    /// currently held.
    /// </summary>
    public void SetDefaultFunction(int ID)
    {
        //DrawArcの生成
        SetArcObject(ID);
        //所持UI表示
        player_message.SetDefault(ID);
        //線の表示
        SetDrawArc();
    }

    public void SetArcObject(int ID)
    {
        // The line renderer is sized with the default pick-up capacity, not the current one.
        drawArc.SetDefaultLineRenderer(ID, player_control.GetIntPickUpMaxDefault());
    }

    public void SetDestroyFunction()
    {
        drawArc.SetArcObjectDestroy();
        player_message.SetDestroyMessage();
    }

    public bool IsPlayerMotivationResetNow()
    {
        if (object_play_mode == NOW_PLAY_MODE.UNWILLINGNESS)
        {
            return true;
        }
        return false;
    }

    public void SetPlayerMotivationResetMode()
    {
        //モードチェンジ
        object_play_mode = NOW_PLAY_MODE.UNWILLINGNESS;
        //SE鳴らし&カバー表示
        AudioInterface.SetSoundPlayer(audioSource, "Boo", 1f);
        // Builds a banner such as "1P" followed by a new line and the unmotivated text; playerID 0
        // shows as "1P" because of the +1.
        SetTimeStopEffect((player_control.playerID + 1) + "P" + "\n"
                   + TextInterface.GetBattleSceneTextName("UNMOTIVATED"));
    }

    public bool isLiftUpNow()
    {
        if (Lift_object_now != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True while lifting, or while at least one slot key exists in the held dictionary.
    /// </summary>
    public bool isPickUpNow()
    {
        if(Lift_object_now != null || pick_object_now_dictionary.Count != 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True only when a held slot contains something whose name differs from the hokoridama
    /// object's name; lifting with no held slots returns false.
    /// </summary>
    public bool isPickUpNotHokoridama()
    {
        if (isPickUpNow())
        {
            foreach (KeyValuePair<int, GameObject> i in pick_object_now_dictionary)
            {
                if (i.Value.name != BattlePlayerInterface.GetHokoridamaObject().name)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool isLiftUpLsize()
    {
        // L-size is decided by PickUpInterface from the cached parameter of the lifted object.
        if (Lift_object_now != null && PickUpInterface.GetBoolSizeLObject(Lift_object_now_param))
        {
            return true;
        }
        return false;
    }

    //方向をオフにする
    public void SetBoolDirectionOff(bool isOff)
    {
        direction_off = isOff;
    }

    /// <summary>
    /// Per-step driver. Lift-gauge handling comes first, because a player's expired lift releases
    /// the object; the arc is then drawn for whatever is left and inhaling is toggled using the
    /// updated cooldown.
    /// </summary>
    public void SetFixedUpdate()
    {
        switch (player_control.object_play_style)
        {
            //プレイヤーの場合
            case player_control.NOW_PLAY_STYLE.PLAYER_STANDARD:
                // Only the player style counts down the lift time and the cooldown in this method;
                // the enemy styles just show or hide the lift gauge.
                SetLiftPowerPlayer();
                SetCoolTime();
                break;

            //敵の場合
            case player_control.NOW_PLAY_STYLE.ENEMY_STANDARD:
            case player_control.NOW_PLAY_STYLE.ENEMY_DRONE:
            case player_control.NOW_PLAY_STYLE.ENEMY_CHILD:
                SetLiftPowerEnemy();
                break;
        }
        SetDrawArc();
        // Prunes throw_object_dictionary before the inhale state and messages are updated.
        SetActiveInDictionary();
        SetInhale();

        switch (object_play_mode)
        {
            //物を持っていない状態だった場合
            case NOW_PLAY_MODE.STANDARD:
                // In STANDARD mode the gauge-max message is requested every step while the gauge
                // is full.
                SetGaugeMaxMessage();
                break;

            //モチベーションがない場合
            case NOW_PLAY_MODE.UNWILLINGNESS:
                SetSetNotMotivationMessage();
                break;
        }

    }

    //gaugeのアップデート
    public void SetGaugePlus(float power)
    {
        //ゲージが制限量じゃない場合
        if(lift_gauge != lift_gauge_max)
        {
            //もし、重量値をゲージに足して、パワーマックスを超えた場合
            if (lift_gauge + power > lift_gauge_max)
            {
                //gaugeを最大値に代入する
                lift_gauge = lift_gauge_max;
            }
            //超えてなかったら
            else
            {
                //gaugeに重量値を代入する
                lift_gauge += power;
            }
        }
        //ゲージを合わせる
        SetGaugePower();
    }

    //gaugeがMAXであるかを確認する
    public bool isGaugeMax()
    {
        // An exact float comparison works here because SetGaugePlus assigns lift_gauge_max itself
        // when it clamps. For example, with a max of 15 and a gauge of 13, adding 4 stores exactly
        // 15.
        if (lift_gauge == lift_gauge_max)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True for a partly filled gauge: above zero but not full.
    /// </summary>
    public bool GetBoolGaugePlus()
    {
        if (lift_gauge > 0 && lift_gauge != lift_gauge_max)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Applies lift_gauge to the power gauge image; for example, 6 of 15 gives a fill of 0.4.
    /// </summary>
    private void SetGaugePower()
    {
        //見た目の反映
        if (isGaugeMax())
        {
            power_gauge_image.gameObject.SetActive(true);
            power_gauge_image.fillAmount = 1f;
            power_gauge_Animator.enabled = true;
        }
        else
        {
            // When the image is brought back below max, the Animator is turned off and the scale
            // is reset to 1 before the fill is written.
            if(power_gauge_image.IsActive() == false)
            {
                power_gauge_image.gameObject.SetActive(true);
                power_gauge_Animator.enabled = false;
                gauge_image_rect.localScale = new Vector3(1, 1, 1);
            }
            power_gauge_image.fillAmount = lift_gauge / lift_gauge_max;
        }
    }

    /// <summary>
    /// Enemies only show the lift gauge while they hold something; no lift timer runs for them.
    /// </summary>
    private void SetLiftPowerEnemy()
    {
        if (Lift_object_now_param != null)
        {
            SetReverse();
            lift_gauge_image.gameObject.SetActive(true);
        }
        else
        {
            lift_gauge_image.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Counts the lift time down each step. For example, with a limit of 5 and 2 seconds elapsed,
    /// the overlay fill is 3 / 5 = 0.6.
    /// </summary>
    private void SetLiftPowerPlayer()
    {
        if (Lift_object_now_param != null)
        {
            SetReverse();

            lifttime -= Time.deltaTime;
            lift_gauge_image.gameObject.SetActive(true);
            lift_gauge_image_re.fillAmount = lifttime / lifttime_limit;
            // If the animator is not flat when time runs out, lifttime keeps going negative and
            // the release is retried on each later step.
            if (lifttime <= 0 && player_control.GetBoolAnimatorIsFlat())
            {
                SetShootingLiftUpCartridge();
                player_message.SetStandardMessage(player_control.playerID, "SetShootCartridge");
            }
        }
    }

    /// <summary>
    /// Keeps the lift gauge image facing the right way: objects flagged Reverse follow the lifted
    /// object's x scale sign, and all others follow the player's flip.
    /// </summary>
    private void SetReverse()
    {
        if (Lift_object_now_param.Reverse)
        {
            // Clamping to [-1, 1] and then truncating to int turns a scale of 2 into 1 and -3 into
            // -1, but any scale strictly between -1 and 1 becomes 0.
            if ((int)Mathf.Clamp(lift_gauge_image.transform.localScale.x, -1f, 1f) 
                != (int)Mathf.Clamp(Lift_object_now.transform.localScale.x, -1f, 1f))
            {
                lift_gauge_image.transform.localScale = GetReverseScale(lift_gauge_image.transform.localScale);
            }
        }
        else
        {
            if (!IsReverseTrueX(player_control.GetFlipX(), lift_gauge_image.transform.localScale))
            {
                lift_gauge_image.transform.localScale = GetReverseScale(lift_gauge_image.transform.localScale);
            }
        }
    }

    /// <summary>
    /// A non-zero player_x multiplies the x scale; every call in this class uses the default, which
    /// negates x.
    /// </summary>
    private Vector3 GetReverseScale(Vector3 pos,float player_x = 0) 
    {
        if (player_x != 0)
        {
            return new Vector3(player_x * pos.x, pos.y, pos.z);
        }
        return new Vector3(-pos.x, pos.y, pos.z);
    }

    /// <summary>
    /// Clamping both values to ±0.1 compares mostly their signs. For example, a flip of 1 against a
    /// scale of -1 gives 0.1 against -0.1, so the result is false and the image gets flipped.
    /// </summary>
    private bool IsReverseTrueX(float flap,Vector3 scale)
    {
        if (Mathf.Clamp(flap,-0.1f, 0.1f)
            != Mathf.Clamp(scale.x, -0.1f, 0.1f))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Empties the power gauge and hides its image; SetGaugePower shows the image again the next
    /// time the gauge gains.
    /// </summary>
    public void SetGaugeZero()
    {
        lift_gauge = 0f;
        power_gauge_image.gameObject.SetActive(false);
    }

    //気絶した時にゲージをリセット
    private void SetLiftPowerZero()
    {
        // Clears the remaining-time overlay and hides the lift gauge; it is called from Start and
        // whenever the lifted object is released.
        lift_gauge_image_re.fillAmount = 0;
        lift_gauge_image.gameObject.SetActive(false);
    }

    //プレイヤーの方向の更新
    public void SetUpdateForceDirection(int ID ,float direction)
    {
        // The new facing is stored first, so the forces recomputed next use it; only the lift
        // force or only the held-slot forces are refreshed, depending on whether something is
        // lifted.
        direction_x = direction;
        if (GetBoolLiftObjectNow())
        {
            SetLiftUpForceUpdate(ID);
        }
        else
        {
            SetPickUpForceUpdate(ID);
        }
    }

    private void SetDrawArc()
    {
        if (GetBoolLiftObjectNow())
        {
            drawArc.SetLineCreateLiftUp(Lift_object_now, Lift_object_now_Rigidbody, Lift_force, Lift_object_now_param);
        }
        else
        {
            drawArc.SetLineCreate(pick_object_now_dictionary,
                pick_Rigidbody_now_dictionary,
                pick_force_now_dictionary,
                pick_param_now_dictionary);
        }
    }

    /// <summary>
    /// The inhale object is hidden while all slots are full or the cooldown is running.
    /// </summary>
    private void SetInhale()
    {
        if ((GetBoolPickUpMax() || GetBoolCoolTime()) )
        {
            inhale_object.SetActive(false);
        }
        else
        {
            inhale_object.SetActive(true);
        }
    }

    /// <summary>
    /// Counts the cooldown down. For example, with a max of 1.05 and 0.7 left, the image fill is
    /// about 0.67.
    /// </summary>
    private void SetCoolTime()
    {
        if (GetBoolCoolTime())
        {
            cooltime_now -= Time.deltaTime;
            cooltime_image.enabled = true;
            cooltime_image.fillAmount = cooltime_now / cooltime_max;
            // Inhale progress is discarded on every cooldown step, so inhaling starts from zero
            // once the cooldown ends.
            pick_time = 0;
        }
        else
        {
            cooltime_image.enabled = false;
        }
    }

    public bool GetBoolCoolTime()
    {
        if (cooltime_now > 0)
        {
            return true;
        }
        return false;
    }

    //時間を動かしていく
    public void SetRunningTime(int ID)
    {
        // Inhaling again ends the pause, so separate short pauses do not add up.
        pick_end_time = 0;
        // Accumulates inhale time. With hokori_pick_time at 1, a spawn is attempted only after
        // more than 1 second, and the timer restarts at 0 even when the slots are full.
        pick_time += Time.deltaTime;
        if (pick_time > hokori_pick_time)
        {
            if (!GetBoolPickUpMax())
            {
                BattlePlayerInterface.SetSpawnPickUpObject(ID, this.gameObject, BattlePlayerInterface.GetHokoridamaObject(),this,null);
            }
            pick_time = 0;
        }
    }

    //吸い込み時に止まった場合のリセット
    public void SetStopTime()
    {
        // Accumulates stop time. For example, a 0.2 s pause followed by more inhaling keeps the
        // progress, because SetRunningTime resets this to 0; a pause longer than 0.3 s resets both
        // timers.
        pick_end_time += Time.deltaTime;
        if (pick_end_time > hokori_pick_end_time)
        {
            pick_time = 0;
            pick_end_time = 0;
        }
    }

    //地面に落ちているオブジェクトを拾う
    public void SetPickUpGroundObject(int ID,GameObject Pick_object)
    {
        if(Pick_object != null)
        {
            if(Pick_object.activeInHierarchy && BattlePlayerInterface.isInObjectList(Pick_object))
            {
                if (!GetBoolPickUpMax() && !GetBoolCoolTime())
                {
                    PickUpInterface.SetPickUpObjectNotActive(Pick_object);
                }
                SetPickUpObject(ID, Pick_object);
            }
        }
    }

    /// <summary>
    /// Stores a new object in the first slot whose value is null, or else at the next index. The
    /// Rigidbody, parameter and object are stored under a slot computed before the object itself is
    /// inserted.
    /// </summary>
    public void SetPickUpObject(int ID, GameObject Pick_object)
    {
        if (!GetBoolPickUpMax() && !GetBoolCoolTime())
        {
            //リストにオブジェクトを入れ替える
            pickup_param = BattlePlayerInterface.GetBulletParamFromDictionary(Pick_object);
            //サウンドを出す
            AudioInterface.SetSoundPickPlayer(audioSource);
            //Rigidbody取得
            PickUpInterface.SetVectorsToRigidbody2D(pick_Rigidbody_now_dictionary
                , GetInCountDictionary(pick_object_now_dictionary)
                , BattlePlayerInterface.GetBulletRigidbodyFromDictionary(Pick_object));
            //Enemyクラスとパワーを取得して、サイズごとのforceを入れる
            PickUpInterface.SetParamToDictionary(pick_param_now_dictionary
                , GetInCountDictionary(pick_object_now_dictionary)
                , pickup_param);
            //オブジェクトを代入する
            PickUpInterface.SetObjectToDictionary(pick_object_now_dictionary
                , GetInCountDictionary(pick_object_now_dictionary), Pick_object);
            //重さに応じて0.2秒力を入れる(ここで遅くしての計算)
            Vector2 current_vector2 = ObjectFunctionInterface.GetPickUpForceVector2FromPlayer(ID
                , Pick_object
                , pickup_param
                , pick_object_now_dictionary.Count + 1
                , currentForceX
                , plusForceX
                , direction_x
                , currentForceY
                , plusForceY
                , false);
            //入ってなかったら新たに入れる
            PickUpInterface.SetVectorsToDictionary(pick_force_now_dictionary
                , GetInCountDictionary(pick_object_now_dictionary)
                , current_vector2);

            player_message.SetOpenMessagePickUpObject(pickup_param, player_control.playerID, Pick_object);
        }

        // Both messages are checked after storing, so picking the object that fills the last slot
        // also raises the full message. For example, with 3 slots and 2 already held, the third
        // object is stored and "SetInholeMax" is shown.
        if (GetBoolPickUpMax())
        {
            player_message.SetStandardMessage(player_control.playerID, "SetInholeMax");
        }

        if (GetBoolCoolTime())
        {
            player_message.SetStandardMessage(player_control.playerID, "SetCoolTime");
        }

        // All held-slot forces are recomputed at the end, so each slot's force uses its own index
        // as its order.
        SetPickUpForceUpdate(ID);
    }

    /// <summary>
    /// 取得した物を全てリセット
    /// プレイヤー初期化時に使用
    /// </summary>
    public void SetPickUpReset()
    {
        // Clears the held objects, Rigidbodies and parameters, then rebuilds the default arc and
        // UI; a lifted object is not touched.
        pick_object_now_dictionary.Clear();
        pick_Rigidbody_now_dictionary.Clear();
        pick_param_now_dictionary.Clear();
        SetDefaultFunction(player_control.playerID);
        drawArc.SetLineALLClear();
        pick_time = 0;
    }

    //現在取得しているプレイヤーの定義
    public void SetPickUpForceUpdate(int ID)
    {
        // Looks up keys 0 to Count-1, so a gap in the slot numbers throws a missing-key exception;
        // the index is passed as the object's order, and direction_off comes into play only here.
        for (int i = 0; i < pick_object_now_dictionary.Count; i++)
        {
            pick_force_now_dictionary[i] = ObjectFunctionInterface.GetPickUpForceVector2FromPlayer(ID
                , pick_object_now_dictionary[i]
                , pick_param_now_dictionary[i]
                , i
                , currentForceX
                , plusForceX
                , direction_x
                , currentForceY
                , plusForceY
                , direction_off);
        }
    }

    /// <summary>
    /// vector_list must hold at least one entry per held slot; entry i becomes the force for slot
    /// i.
    /// </summary>
    public void SetPickUpForceFixed(List<Vector2> vector_list)
    {
        for (int i = 0; i < pick_object_now_dictionary.Count; i++)
        {
            pick_force_now_dictionary[i] = vector_list[i];
        }
    }

    public void SetLiftUpForceUpdate(int ID)
    {
        SetLiftForce(ID);
    }

    //掴んだオブジェクトを発射する
    public void SetShootingObject()
    {
        // Shooting is ignored while cooling down. A lifted object takes priority over held small
        // objects, and touching a wall cancels the lift throw with a sound and a message.
        if(GetBoolCoolTime() == false)
        {
            if (GetBoolLiftObjectNow())
            {
                //壁に当たっていた場合
                if (player_layer.GetLiftObjectTouchWall(Lift_object_now, player_control.GetFlipX())
                    || player_control.IsTouchTheWall())

                {
                    AudioInterface.SetSoundPlayer(audioSource, "Boo", 1f);
                    player_message.SetStandardMessage(player_control.playerID, "SetLiftOnbjectWall");
                }
                else
                {
                    SetShootingLiftUp();
                }
            }
            else
            {
                SetShootingAll();
            }
        }
    }

    private void SetShootingAll()
    {
        // The cooldown is set before the count check, so shooting with nothing held gives 0 × 0.35
        // = 0 and no cooldown; three objects give 1.05 s.
        SetCooltimeSetting((float)pick_object_now_dictionary.Count);

        if (pick_object_now_dictionary.Count > 0)
        {
            //SE鳴らす
            AudioInterface.SetSoundPlayer(audioSource, "Shoot", 1f);
            //全キーを走らせる
            for (int i = 0; i < pick_object_now_dictionary.Count; i++)
            {
                shooting_object = null;
                shooting_object = pick_object_now_dictionary[i];
                //親オブジェクトを削除
                shooting_object.transform.parent = null;

                //投げる側の設定
                SetShootingDefault(shooting_object);
                //位置をプレイヤーの位置に戻す
                shooting_object.transform.position = this.gameObject.transform.position;
                //発射
                SetShootingSetting(shooting_object, pick_force_now_dictionary[i]);
            }

            //敵Allの場合はカウントしない
            if (!PlayerInterface.IsEnemyId(player_control.playerID))
            {
                //ゲージをためる
                SaveDataInterface.SaveThrowData();
                // The gauge gains one per thrown object and must read Count before the
                // dictionaries are cleared below; for example, three objects add 3. Enemy IDs skip
                // this.
                SetGaugePlus(pick_object_now_dictionary.Count);
            }

            //Dictionaryを処理する
            pick_object_now_dictionary.Clear();
            pick_Rigidbody_now_dictionary.Clear();
            pick_param_now_dictionary.Clear();
        }
    }

    //Lift_upオブジェクトをShootする
    private void SetShootingLiftUp()
    {
        //SE鳴らす%
        AudioInterface.SetSoundBattlePlayer(audioSource, "Shoot", Lift_object_now_param);
        // A non-L object adds its size's lift power to the gauge, for non-enemy IDs only. An L
        // object always empties the gauge and opens the cover effect, and only the save and
        // achievement calls are skipped for enemies.
        if (!PickUpInterface.GetBoolSizeLObject(Lift_object_now_param))
        {
            //敵Allの場合はカウントしない
            if (!PlayerInterface.IsEnemyId(player_control.playerID))
            {
                SaveDataInterface.SaveLiftThrowData();
                AchievementsInterface.SetAchievementStandard("Littering");
                SetGaugePlus(PickUpInterface.GetLiftPower(Lift_object_now_param.Size));
            }
        }
        else
        {
            //ゲージの最大値MAXの場合
            if (!PlayerInterface.IsEnemyId(player_control.playerID))
            {
                SaveDataInterface.SaveLiftThrowData();
                AchievementsInterface.SetAchievementStandard("Powermax");
            }
            //ゲージを空に戻す
            SetGaugeZero();
            //発射して、ゲージ止める
            SetTimeStopEffect(TextInterface.GetBulletCoverNameText(Lift_object_now_param));
        }
        // The cooldown and the throw both read Lift_object_now, so they must run before
        // SetResetLiftUpObject clears it.
        SetCooltimeSetting(GetNumberFromSize());
        SetShootingLiftUpObject(Lift_object_now);
        SetResetLiftUpObject();
    }

    private void SetShootingLiftUpCartridge()
    {
        // The object is switched to cartridge mode before it is thrown with the stored lift force.
        BattlePlayerInterface.GetBulletControlFromDictionary(Lift_object_now)
            .SetChangeFunctionMode(bullet_control.NOW_FUNCTION_MODE.Cartridge);
        if (PickUpInterface.GetBoolSizeLObject(Lift_object_now_param))
        {
            //ゲージを空に戻す
            SetGaugeZero();
        }
        SetCooltimeSetting(GetNumberFromSize());
        SetShootingLiftUpObject(Lift_object_now);
        //薬莢に移行
        BattlePlayerInterface.GetBulletControlFromDictionary(Lift_object_now).SetCartridgeFromBullet();
        //投げられた時のベクトルを変える場合
        if (ObjectFunctionInterface.GetBoolPatternStraight(BattlePlayerInterface.GetBulletParamFromDictionary(Lift_object_now)))
        {
            //１秒後にベクトルの速度を変える
            BattlePlayerInterface.GetBulletControlFromDictionary(Lift_object_now)
                .SetChangeVelocity(PickUpInterface.GetCartridgeVelocity(
                    BattlePlayerInterface.GetBulletRigidbodyFromDictionary(Lift_object_now).velocity
                    ));
        }
        // Lifted-object state is cleared last, because every call above looks up Lift_object_now.
        SetResetLiftUpObject();
    }

    /// <summary>
    /// The throw always uses Lift_force, whatever object is passed in.
    /// </summary>
    private void SetShootingLiftUpObject(GameObject shoot_object)
    {
        //親オブジェクトを削除
        shoot_object.transform.parent = null;

        //プレイヤーに当たらないようにする
        BattlePlayerInterface.GetBulletControlFromDictionary(shoot_object).enabled = true;

        //投げる側に設定する
        PickUpInterface.SetLiftUpObjectActive(shoot_object);
        SetShootingDefault(shoot_object);
        // SetShootingSetting also clears every arc line and the inhale timer.
        SetShootingSetting(shoot_object, Lift_force);
    }

    //LiftUpオブジェクトの情報をリセット
    private void SetResetLiftUpObject()
    {
        // Lift_force and the lifted-object timers are left as they are; only the object, its
        // parameter and its Rigidbody are cleared, and the lift gauge is hidden.
        Lift_object_now = null;
        Lift_object_now_param = null;
        Lift_object_now_Rigidbody = null;
        SetLiftPowerZero();
    }

    public void SetTimeStopEffect(string text_name)
    {
        // The cover text is shown only in match mode, outside the countdown, while a battle is
        // being played.
        if (PlayerInterface.IsPlayMatchMode() && !ScoreInterface.GetBoolCountdown() 
            && ScoreInterface.IsBattlePlayingNow())
        {
            ScoreInterface.SetCoverObjectSpecialOpen(player_control.playerID, text_name);
        }
    }

    private void SetCooltimeSetting(float number)
    {
        // The cooldown scales with a count or a size number; for example, 0.35 × 2 gives 0.7 s.
        cooltime_now = cooltime_limit * number;
        cooltime_max = cooltime_now;
    }

    //投射したオブジェクトの送るものをまとめた関数
    private void SetShootingDefault(GameObject shoot)
    {
        BattlePlayerInterface.GetBulletControlFromDictionary(shoot).SetShootingDefault(player_control.playerID, this.gameObject);
    }

    //投射したオブジェクトの送るものをまとめた関数
    private void SetShootingSetting(GameObject shoot, Vector2 force)
    {
        //に力を加える
        BattlePlayerInterface.GetBulletControlFromDictionary(shoot).SetShootingForce(force);

        //Draw_lineを初期化する
        drawArc.SetLineALLClear();

        //吸う時間を0にする
        pick_time = 0;
    }

    //物が最大であった場合
    private bool GetBoolPickUpMax()
    {
        // Count includes keys whose value is null, so a slot emptied to null still uses capacity.
        if (pick_object_now_dictionary.Count >= player_control.GetIntPickUpMax())
        {
            return true;
        }
        return false;
    }

    //登録した数字を出す
    private int GetInCountDictionary(Dictionary<int, GameObject> dictionary)
    {
        // Returns the first key, in enumeration order, whose object is null, so that slot is
        // reused. For example, keys 0, 1 and 2 with slot 1 null give 1; with none null the result
        // is 3.
        foreach (int dictionaryNumber in dictionary.Keys)
        {
            if (dictionary[dictionaryNumber] == null)
            {
                return dictionaryNumber;
            }
        }
        return dictionary.Count;
    }

    /// <summary>
    /// True when the key is missing or maps to null.
    /// </summary>
    private bool GetBoolNullInDictionary(Dictionary<int, GameObject> dictionary, int key)
    {
        if (dictionary.ContainsKey(key))
        {
            if (dictionary[key] == null)
            {
                return true;
            }
            return false;
        }
        return true;
    }

    //リストの中の中に名前と違うものがあったら、それを消す
    private void SetActiveInDictionary()
    {
        // Walks keys 0 to Count-1 and nulls any object that PickUpInterface no longer treats as a
        // bullet.
        for (int i = 0; i < throw_object_dictionary.Count; i++)
        {
            //リストの中にBulletクラスがない場合は全部null
            if (throw_object_dictionary[i] != null)
            {
                if (!PickUpInterface.GetBoolObjectBullet(throw_object_dictionary[i]))
                {
                    PickUpInterface.SetObjectToDictionary(throw_object_dictionary, i, null);
                }
            }
        }
    }

    public void SetLiftMessage(GameObject liftup_platform)
    {
        if (liftup_platform != null)
        {
            // The liftable object is the platform's parent. It is forgotten when it is not in the
            // object list, or when the platform is null.
            Lift_object_near = liftup_platform.transform.parent.gameObject;
            if(BattlePlayerInterface.isInObjectList(Lift_object_near))
            {
                liftup_near_param = BattlePlayerInterface.GetBulletParamFromDictionary(Lift_object_near);
                if (liftup_platform != null && GetBoolLiftObjectNow() == false)
                {
                    //Sサイズの未来の物の表示
                    if (PickUpInterface.GetBoolSizeLObject(liftup_near_param) == false)
                    {
                        player_message.SetOpenMessagePlatformObject(liftup_near_param, -1,Lift_object_near);
                    }
                    //それ以外は状態で変化する
                    else
                    {
                        //ゲージ最大の場合
                        if (isGaugeMax())
                        {
                            player_message.SetOpenMessagePlatformObject(liftup_near_param,-1,Lift_object_near);
                        }
                        //ゲージは最大ではない場合
                        else
                        {
                            player_message.SetOpenMessagePlatformObject(liftup_near_param,-2,Lift_object_near);
                        }
                    }
                }
            }
            else
            {
                Lift_object_near = null;
            }
        }
        else
        {
            Lift_object_near = null;
        }
    }

    public bool GetBoolLiftObjectNow()
    {
        if(Lift_object_now != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Lifts the near object only if it is active and registered. In STANDARD mode a non-L object
    /// is always lifted, while an L object needs a full gauge; otherwise a sound plays and a
    /// message is shown.
    /// </summary>
    public void SetLifting(int ID, int pickup_count)
    {
        if (Lift_object_near != null)
        {
            if (Lift_object_near.activeInHierarchy && BattlePlayerInterface.isInObjectList(Lift_object_near))
            {
                liftup_near_param = BattlePlayerInterface.GetBulletParamFromDictionary(Lift_object_near);
                switch (object_play_mode)
                {
                    case NOW_PLAY_MODE.STANDARD:
                        if (PickUpInterface.GetBoolSizeLObject(liftup_near_param) && isGaugeMax())
                        {
                            SetLiftingObject(ID);
                            // The lift time limit depends on size and is set after
                            // SetLiftingObject, so the countdown starts full from this step.
                            lifttime_limit = PickUpInterface.GetLiftTimeLimit(liftup_near_param.Size);
                            lifttime = lifttime_limit;
                        }
                        else if (PickUpInterface.GetBoolSizeLObject(liftup_near_param) == false)
                        {
                            SetLiftingObject(ID);
                            lifttime_limit = PickUpInterface.GetLiftTimeLimit(liftup_near_param.Size);
                            lifttime = lifttime_limit;
                        }
                        else
                        {
                            //SE鳴らす
                            AudioInterface.SetSoundOncePlayer(audioSource, "Boo", 1f);
                            player_message.SetStandardMessage(ID, "SetNotPower");
                        }
                        break;
                    case NOW_PLAY_MODE.UNWILLINGNESS:
                        //SE鳴らす
                        AudioInterface.SetSoundOncePlayer(audioSource, "Boo", 1f);
                        player_message.SetStandardMessage(ID, "SetNotLift");
                        break;
                }
            }
        }
    }

    /// <summary>
    /// An explicit shooting_object overrides the near object. Either way, the parameter and
    /// Rigidbody are looked up before the force and image are computed from them.
    /// </summary>
    public void SetLiftingObject(int ID, GameObject shooting_object = null)
    {
        if (shooting_object != null)
        {
            //プレゼント箱を発生不可にする
            PickUpInterface.SetLiftUpObjectNotActive(ID, this.gameObject, shooting_object);
            Lift_object_now = shooting_object;
        }
        else
        {
            //プレゼント箱を発生不可にする            
            PickUpInterface.SetLiftUpObjectNotActive(ID, this.gameObject, Lift_object_near);
            Lift_object_now = Lift_object_near;
        }
        Lift_object_now_param = BattlePlayerInterface.GetBulletParamFromDictionary(Lift_object_now);
        Lift_object_now_Rigidbody = BattlePlayerInterface.GetBulletRigidbodyFromDictionary(Lift_object_now);

        SetLiftForce(ID);

        SetLiftingImage(ID);

        //SE鳴らす
        AudioInterface.SetSoundBattlePlayer(audioSource, "PickUp", Lift_object_now_param);
        //UI表示をする
        player_message.SetOpenMessageLiftUpObject(Lift_object_now_param,player_control.playerID,Lift_object_now);
    }

    private void SetLiftingImage(int ID)
    {
        //UIの持ち上げる
        Lift_object_throw_sprite = BattlePlayerInterface.GetBulletSpriteRendererFromDictionary(Lift_object_now).sprite;
        Lift_object_throw_box = BattlePlayerInterface.GetBulletBoxCollider2DFromDictionary(Lift_object_now);

        //子オブジェクトに入れさせる
        Lift_object_now.transform.parent = player_Liftup_parent_object.transform;
        Lift_object_now.transform.localPosition = this.gameObject.transform.localPosition;
        // x and z come from the player's local position set just above, while y is the object's
        // world y plus 50 × the box height.
        Lift_object_now.transform.localPosition = new Vector3(
              Lift_object_now.transform.localPosition.x
            , Lift_object_now.transform.position.y + Lift_object_throw_box.size.y * 50
            , Lift_object_now.transform.localPosition.z);

        // The gauge image is sized at 100 × the box size and raised by half the height. For
        // example, a box of (1, 2) gives a sizeDelta of (100, 200) and a y offset of 100.
        lift_gauge_image.rectTransform.sizeDelta = Lift_object_throw_box.size * 100;
        lift_gauge_image.rectTransform.localPosition = new Vector3(0, (Lift_object_throw_box.size.y / 2)*100, 0);
        lift_gauge_image.sprite = Lift_object_throw_sprite;

        lift_gauge_image_re.sprite = Lift_object_throw_sprite;
        lift_gauge_image_re.color = PlayerInterface.GetPlayerColor(ID);
    }

    //持ち上げるための力を入れる
    private void SetLiftForce(int ID)
    {
        // The lift force uses the default lift force count from player_control as its order and
        // never applies direction_off.
        Lift_force = ObjectFunctionInterface.GetPickUpForceVector2FromPlayer(ID
                    , Lift_object_now
                    , Lift_object_now_param
                    , player_control.GetIntLiftForceDefault()
                    , currentForceX
                    , plusForceX
                    , direction_x
                    , currentForceY
                    , plusForceY
                    , false);
    }

    //一番最後に持ち上げるオブジェクトを返す
    public GameObject GetObjectLiftObject()
    {
        return Lift_object_now;
    }

    //渡された持ち上げる
    private float GetNumberFromSize()
    {
        // The parameter is looked up afresh from Lift_object_now, so this needs a lifted object.
        return PickUpInterface.GetNumberOfCooltimeFromSize(
            BattlePlayerInterface.GetBulletParamFromDictionary(Lift_object_now).Size);
    }

    //ゲームの戦闘シーンの際にカウントしていてはいけないスクリプトを送る
    public void SetNotCountdown(int ID)
    {
        player_message.SetStandardMessage(ID, "SetCountdownNow");
    }

    //ゲージがマックスかつ、無限ゲージがあった場合
    private void SetGaugeMaxMessage()
    {
        // A lift_gauge_max of -1 suppresses the message even when the gauge counts as full.
        if (isGaugeMax() && lift_gauge_max != -1)
        {
            player_message.SetStandardMessage(player_control.playerID, "SetGaugeMax");
        }
    }

    private void SetSetNotMotivationMessage()
    {
        player_message.SetStandardMessage(player_control.playerID, "SetNotMotivation");
    }
}
