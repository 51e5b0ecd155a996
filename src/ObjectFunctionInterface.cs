/*
 * Provides the shared rules for projectiles in a 2D Unity game, all through static members. It
 * scales damage, pickup counts and spawn speed by play mode, story difficulty and player count. It
 * maps attack strength to a size key that picks camera shake, knockback force and knockback time.
 * It decides how a bullet reacts to ceilings, walls, ground and platforms for its flight pattern.
 * It also spawns follow-up bullets, giving them vectors laid out as fans, circles or splits, aimed
 * at the nearest target. A few static fields (angle_vector, SpawnAllBullet_number, the Story_*
 * search values and the cached camera_shake) carry state between calls, so calls that use them
 * must not overlap.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every method except Awake is static, so callers reach the rules through the class name; the
/// MonoBehaviour only registers the single scene instance.
/// </summary>
public class ObjectFunctionInterface : MonoBehaviour
{

    /// <summary>
    /// Set by the first Awake to run; stays set for as long as that object lives.
    /// </summary>
    public static ObjectFunctionInterface instance;

    /// <summary>
    /// Lower and upper bounds for damage from GetFloatDefaultDamageMath; the upper bound is not
    /// applied in the survival modes.
    /// </summary>
    public static readonly float min_attackpoint = 0.7f;
    public static readonly float max_attackpoint = 4.0f;

    // ---------------------------------------------------------------------------------------------------------

    // object_velocity -----------------------------------------------------------------
    static float object_velocity_limit = 100.0f;

    // vertical_vel --------------------------------------------------------------------
    static float vertical_up_vel = 6.0f;
    /// <summary>
    /// Base downward speed for GetForceVector2ToDown, also used by GetForceVector2ToVertical for
    /// negative y on non-straight patterns.
    /// </summary>
    static float vertical_down_vel = 6.0f;

    // circle_vel ----------------------------------------------------------------------
    static float circle_straight_vel = 3.0f;
    /// <summary>
    /// Circle speeds for GetForceVector2Circle: the straight value is further scaled by
    /// GetStraightGravitySpeed, the default value is used as it is.
    /// </summary>
    static float circle_default_vel = 6.0f;

    // scat_vel ------------------------------------------------------------------------
    static float scat_straight_vel = 4.0f;
    /// <summary>
    /// Scatter speeds: the straight value feeds the fan vectors of straight patterns, and the
    /// default value is reused for horizontal and upward vertical spawns of non-straight patterns.
    /// </summary>
    static float scat_default_vel = 12.0f;

    // split_vel -----------------------------------------------------------------------
    static float split_vel = 3.0f;

    // rocket_vel ----------------------------------------------------------------------
    static float rocket_vel = 12.0f;

    // forward_vel ---------------------------------------------------------------------
    static float forward_Straight_vel_X = 4.0f;
    /// <summary>
    /// X and Y speeds for forward fans of straight patterns; forward_default_vel is multiplied by
    /// the bullet's MassScale for the others.
    /// </summary>
    static float forward_Straight_vel_Y = 3.0f;
    static float forward_default_vel = 24.0f;

    // PasteLimit ---------------------------------------------------------------------
    static float paste_limit_upper_y = 11.0f;
    /// <summary>
    /// Vertical world bounds returned by GetFloatObjectLimitUpperY and GetFloatObjectLimitDownerY.
    /// </summary>
    static float paste_limit_downer_y = -13.0f;

    // BobbleGravity -------------------------------------------------------------------------

    static float straight_gravity = -0.001f;
    /// <summary>
    /// Gravity scale given to cartridges and paper pieces in SetNewVelocityBullet.
    /// </summary>
    static float cartridge_gravity = 0.075f;
    /// <summary>
    /// Negated in GetFloatGravityFromFlightPattern for BobbleRising.
    /// </summary>
    static float bobble_gravity = 0.1f;

    // BobbleMass ----------------------------------------------------------------------

    static float mass_min = 0.3f;

    // PowerUp -------------------------------------------------------------------------

    static float straight_force_percent = 0.4f;

    /// <summary>
    /// Multipliers used by GetForceGameObject: 1.1 on x for bounce patterns, 1.5 and 0.5 to trade x
    /// against y, and 2.0 on y for parachute-like patterns.
    /// </summary>
    static float PowerUpMin_force_percent = 1.1f;
    static float PowerUp_force_percent = 1.5f;
    static float PowerUpUp_force_percent = 2.0f;
    static float Powerdown_force_percent = 0.5f;


    // PickUpCount ---------------------------------------------------------------------

    static float attack_size_L = 4.0f;
    static float attack_size_M = 2.0f;
    static float attack_size_S = 1.0f;


    /// <summary>
    /// Story enemy limits from 6 to 12 inclusive get the extra count below: 1 with three players, 2
    /// with four.
    /// </summary>
    static int count_plus_limit_min = 6;
    static int count_plus_limit_max = 12;
    static int count_plus_p3 = 1;
    static int count_plus_p4 = 2;

    /// <summary>
    /// Scale factors passed to GetMathChangeFunctionLimit for integer limits; the float_math pair
    /// does the same job for float limits.
    /// </summary>
    static float count_math_L = 1.3f;
    static float count_math_S = 0.7f;

    static float float_math_L = 1.3f;
    static float float_math_S = 0.7f;

    /// <summary>
    /// Values returned by GetFloatEnemySpawnSpeed: S for NORMAL, M for HARD, L for EXPERT and any
    /// other difficulty.
    /// </summary>
    static float spawn_speed_L = 10.0f;
    static float spawn_speed_M = 20.0f;
    static float spawn_speed_S = 40.0f;

    static float Battle_near_minDis_max = 10000;   // targetを狙う際の基準の位置
    static float Battle_near_Range_Max = 10000;    // 一番近いtargetを見つける際の範囲

    /// <summary>
    /// attack_knockback_power_x is the full knockback for size L; the four values below are the
    /// knockback times per size key.
    /// </summary>
    static float attack_knockback_power_x = 100.0f;
    static float attack_knockback_L = 1.2f;
    static float attack_knockback_M = 0.7f;
    static float attack_knockback_S = 0.4f;
    static float attack_knockback_XS = 0.2f;

    /// <summary>
    /// Index of the bullet being spawned inside SetSpawnAllBullet; it is reset to 0 at the start of
    /// each call, and sound plays only while it is at most the limit below, so at most seven
    /// bullets (indices 0 through 6) play sound per batch.
    /// </summary>
    static int SpawnAllBullet_number = 0;
    static int SpawnAllBullet_soundlimit = 6;                       // スポーンしてサウンドが鳴るサーチ数

    // floatRange -----------------------------------------------------------------------
    static float homing_float = 0.5f;

    /// <summary>
    /// Starting values copied into Story_near_minDis and Story_near_Range on each story search; a
    /// target 10000 units away or more is never picked.
    /// </summary>
    static float Story_near_minDis_max = 10000;               // targetを狙う際の基準の位置
    static float Story_near_Range_max = 10000;                // 一番近いtargetを見つける際の範囲
    static int Story_nearest_number = 0;                // 近くに存在するタグ探索数 
    /// <summary>
    /// Working state of GetStoryNearestGameobject, reset at the start of each player search; it
    /// lives in static fields, so one search must finish before the next begins.
    /// </summary>
    static GameObject Story_nearestEnemy = null;

    static float Story_near_minDis;                     // アタックする時の一番近いオブジェクトへの距離
    static float Story_near_Range;                      // アタックする時の一番近いオブジェクトへの距離

    // camera_shake---------------------------------------------------------------------

    static camera_shake camera_shake;

    // Force_Vector2-------------------------------------------------------------------

    static Vector2 angle_vector;

    // ---------------------------------------------------------------------------------------------------------

    void Awake()
    {
        // A second instance destroys its whole GameObject, not only this component, and returns
        // before it can replace the registered one.
        if (instance != null)
        {
            Destroy(this.gameObject);
            return;
        }

        if (instance == null)
        {
            instance = this;
        }
    }

    // Math ---------------------------------------------------------------------

    public static float GetFloatDefaultDamageMath(BoxCollider2D boxCollider)
    {
        // Reads damage from the collider height rounded to one decimal: a height of 2.34 gives
        // round(23.4)/10 = 2.3.
        float attackpoint = Mathf.Round(boxCollider.size.y * 10.0f) / 10.0f;

        // The survival modes keep only the 0.7 floor, so a height of 5.0 gives 5.0 there but 4.0
        // in every other mode.
        switch (PlayerInterface.GetPlayMode())
        {
            case PlayerInterface.NOW_MODE.Survival:
            case PlayerInterface.NOW_MODE.SurvivalShop:
            case PlayerInterface.NOW_MODE.SurvivalEnding:
                return Mathf.Max(min_attackpoint, attackpoint);
            default:
                return Mathf.Clamp(attackpoint, min_attackpoint, max_attackpoint);
        }
    }
    public static float GetFloatDamageMax()
    {
        return max_attackpoint;
    }

    /// <summary>
    /// Returns how many pickups an owner may hold. In Battle the limit shrinks with more players;
    /// every other mode gives enemies a limit from PlayerInterface and players a fixed 3, whatever
    /// PickUpMax is.
    /// </summary>
    public static int GetPickUpNumberFromPlayerNumber(int ID, int PickUpMax)
    {

        switch (PlayerInterface.GetPlayMode())
        {
            case PlayerInterface.NOW_MODE.Battle:

                switch (PlayerInterface.GetPlayerNumbers())
                {
                    case 1:
                        // 3
                        return PickUpMax;

                    case 2:
                        // 3
                        return PickUpMax;

                    // Mathf.RoundToInt rounds halves to the even number: PickUpMax 3 gives
                    // round(1.8) = 2 here, and round(1.2) = 1 in the four-player case.
                    case 3:
                        // 2
                        return Mathf.RoundToInt(PickUpMax * 0.6f); ;

                    case 4:
                        // 1
                        return Mathf.RoundToInt(PickUpMax * 0.4f); ;

                    default:
                        return PickUpMax;
                }

            default:

                // Enemyの場合 - Enemy数制限
                if (PlayerInterface.IsEnemyId(ID))
                    return PlayerInterface.GetEnemyPickUpMax();

                // Playerの場合は最大3
                return 3;
        }

    }

    /// <summary>
    /// A FunctionCount of 0 keeps the enemy's normal count; any other value goes through the mode
    /// scaling as an enemy limit.
    /// </summary>
    public static int GetPickUpNumberFromEnemy(int normal_count, int FunctionCount)
    {

        switch (FunctionCount)
        {
            case 0:
                return normal_count;

            default:
                return GetIntCountChangeFunctionLimit(FunctionCount, true); ;

        }
    }

    /// <summary>
    /// Scales an integer limit by mode. Story scales enemy limits by difficulty, Debug by a debug
    /// number, Survival by factors from the survival interfaces, and modes without their own case
    /// by player count. Player limits in Story, and limits in Title and Collection, pass through
    /// unchanged.
    /// </summary>
    public static int GetIntCountChangeFunctionLimit(int now_function_limit, bool enemy = false)
    {
        PlayerInterface.NOW_MODE nowmode = PlayerInterface.GetPlayMode();

        switch (nowmode)
        {
            case PlayerInterface.NOW_MODE.Story:

                if (enemy)
                {
                    int limit = 1;

                    switch (PlayerInterface.story_difficulty_mode)
                    {
                        case PlayerInterface.NOW_DIFFICULTY_MODE.NORMAL:
                            // NORMAL shrinks and EXPERT grows the limit; for example 10 becomes
                            // round(7.0) = 7 on NORMAL and round(13.0) = 13 on EXPERT.
                            limit = GetMathChangeFunctionLimit(now_function_limit, count_math_S);
                            break;

                        case PlayerInterface.NOW_DIFFICULTY_MODE.HARD:
                            limit = now_function_limit;
                            break;

                        case PlayerInterface.NOW_DIFFICULTY_MODE.EXPERT:
                            limit = GetMathChangeFunctionLimit(now_function_limit, count_math_L);
                            break;

                        default:
                            limit = GetMathChangeFunctionLimit(now_function_limit, count_math_S);
                            break;

                    }

                    // backで励ますために数を増やす 
                    if (limit >= count_plus_limit_min && limit <= count_plus_limit_max)
                    {
                        switch (PlayerInterface.GetPlayerNumbers())
                        {
                            case 3:
                                return limit + count_plus_p3;
                            case 4:
                                return limit + count_plus_p4;
                            default:
                                return limit;
                        }
                    }

                    return limit;
                }
                else
                {
                    return now_function_limit;
                }


            case PlayerInterface.NOW_MODE.Ending:
                return GetMathChangeFunctionLimit(now_function_limit, count_math_S);

            case PlayerInterface.NOW_MODE.Title:
                return now_function_limit;

            case PlayerInterface.NOW_MODE.Debug:

                switch (PlayerInterface.GetIntDebugNumber())
                {
                    case 0:
                        return GetMathChangeFunctionLimit(now_function_limit, count_math_S);

                    case 1:
                        return now_function_limit;

                    case 2:
                        return GetMathChangeFunctionLimit(now_function_limit, count_math_L);

                    default:
                        return GetMathChangeFunctionLimit(now_function_limit, count_math_S);
                }

            case PlayerInterface.NOW_MODE.Collection:
                return now_function_limit;

            case PlayerInterface.NOW_MODE.Survival:
            case PlayerInterface.NOW_MODE.SurvivalShop:
            case PlayerInterface.NOW_MODE.SurvivalEnding:
                
                if(enemy)
                {
                    // The enemy and player factors come from separate interfaces and still go
                    // through GetMathChangeFunctionLimit, so limits of 2 or less are not scaled.
                    return GetMathChangeFunctionLimit(now_function_limit, SurvivalStageInterface.GetSurvivalEnemyMathFunction());
                }
                else
                {
                    return GetMathChangeFunctionLimit(now_function_limit, SurvivalShopInterface.GetSurvivalPlayerMathFunction());
                }

            default:

                // Modes without a case of their own scale by player count: up for one or two
                // players, unchanged for three, down for four.
                switch (PlayerInterface.GetPlayerNumbers())
                {
                    case 1:
                        return GetMathChangeFunctionLimit(now_function_limit, count_math_L);
                    case 2:
                        return GetMathChangeFunctionLimit(now_function_limit, count_math_L);
                    case 3:
                        return now_function_limit;
                    case 4:
                        return GetMathChangeFunctionLimit(now_function_limit, count_math_S);
                    default:
                        return now_function_limit;
                }
        }
    }

    /// <summary>
    /// Float counterpart of the integer version: same mode and difficulty branches, but it
    /// multiplies directly with no rounding, clamp or small-value exception, and in Survival the
    /// survival interfaces compute the whole value.
    /// </summary>
    public static float GetFloatCountChangeFunctionLimit(float now_function_limit, bool enemy = false)
    {
        PlayerInterface.NOW_MODE nowmode = PlayerInterface.GetPlayMode();

        switch (nowmode)
        {
            case PlayerInterface.NOW_MODE.Story:

                if (enemy)
                {
                    switch (PlayerInterface.story_difficulty_mode)
                    {
                        case PlayerInterface.NOW_DIFFICULTY_MODE.NORMAL:
                            // A float limit of 5.0 becomes 3.5 on NORMAL and 6.5 on EXPERT.
                            return now_function_limit * float_math_S;

                        case PlayerInterface.NOW_DIFFICULTY_MODE.HARD:
                            return now_function_limit;

                        case PlayerInterface.NOW_DIFFICULTY_MODE.EXPERT:
                            return now_function_limit * float_math_L;

                        default:
                            return now_function_limit;

                    }
                }
                else
                {
                    return now_function_limit;
                }

            case PlayerInterface.NOW_MODE.Title:
                return now_function_limit;

            case PlayerInterface.NOW_MODE.Debug:

                switch (PlayerInterface.GetIntDebugNumber())
                {
                    case 0:
                        return now_function_limit * float_math_S;

                    case 1:
                        return now_function_limit;

                    case 2:
                        return now_function_limit * float_math_L;

                    default:
                        return now_function_limit * float_math_S;
                }
            case PlayerInterface.NOW_MODE.Ending:
                return now_function_limit * float_math_S;

            case PlayerInterface.NOW_MODE.Collection:
                return now_function_limit;

            case PlayerInterface.NOW_MODE.Survival:
            case PlayerInterface.NOW_MODE.SurvivalShop:
            case PlayerInterface.NOW_MODE.SurvivalEnding:

                if(enemy)
                {
                    // SurvivalStageInterface
                    return SurvivalStageInterface.GetSurvivalEnemyFunction(now_function_limit);
                }
                else
                {
                    // SurvivalShopInterface
                    return SurvivalShopInterface.GetSurvivalPlayerFunction(now_function_limit);
                }

            default:

                switch (PlayerInterface.GetPlayerNumbers())
                {
                    case 1:
                        return now_function_limit * float_math_L;
                    case 2:
                        return now_function_limit * float_math_L;
                    case 3:
                        return now_function_limit;
                    case 4:
                        return now_function_limit * float_math_S;
                    default:
                        return now_function_limit;
                }
        }
    }

    /// <summary>
    /// This overload takes no limit and returns a mode index instead: 0, 1 or 2 for story
    /// difficulty, a count from SurvivalStageInterface in Survival, and 0 in every other mode.
    /// </summary>
    public static int GetIntCountChangeFunctionLimit()
    {
        PlayerInterface.NOW_MODE nowmode = PlayerInterface.GetPlayMode();

        switch (nowmode)
        {
            case PlayerInterface.NOW_MODE.Story:

                switch (PlayerInterface.story_difficulty_mode)
                {
                    case PlayerInterface.NOW_DIFFICULTY_MODE.NORMAL:
                        return 0;

                    case PlayerInterface.NOW_DIFFICULTY_MODE.HARD:
                        return 1;

                    case PlayerInterface.NOW_DIFFICULTY_MODE.EXPERT:
                        return 2;

                    default:
                        return 0;

                }

            case PlayerInterface.NOW_MODE.Battle:
                return 0;

            case PlayerInterface.NOW_MODE.Survival:

                return SurvivalStageInterface.GetSurvivalEnemyReturnCount();

            default:
                return 0;
        }
    }

    /// <summary>
    /// Scales a limit only when it is above 2 and keeps the result between 1 and 100: 3 × 0.7 = 2.1
    /// rounds to 2, and 90 × 1.3 = 117 is clamped to 100; 1 and 2 are returned as they are.
    /// </summary>
    static int GetMathChangeFunctionLimit(int now_function_limit, float math)
    {
        if (now_function_limit > 2)
            return Mathf.Clamp(Mathf.RoundToInt(now_function_limit * math), 1, 100);
        else
            return now_function_limit;
    }

    /// <summary>
    /// Reads only the story difficulty, not the play mode; unknown difficulties get the EXPERT
    /// value.
    /// </summary>
    public static float GetFloatEnemySpawnSpeed()
    {
        switch (PlayerInterface.story_difficulty_mode)
        {
            case PlayerInterface.NOW_DIFFICULTY_MODE.NORMAL:
                return spawn_speed_S;

            case PlayerInterface.NOW_DIFFICULTY_MODE.HARD:
                return spawn_speed_M;

            case PlayerInterface.NOW_DIFFICULTY_MODE.EXPERT:
                return spawn_speed_L;

            default:
                return spawn_speed_L;

        }
    }

    /// <summary>
    /// Values are compared from the largest threshold down, so exactly 2.0 gives M; the damage
    /// floor of 0.7 still maps to XS.
    /// </summary>
    public static string GetStringAttackPowerToKey(float attack_point)
    {
        // 攻撃の強さの到達値
        if (attack_point >= attack_size_L)
            return "L";
        else if (attack_point >= attack_size_M)
            return "M";
        else if (attack_point >= attack_size_S)
            return "S";
        else
            return "XS";
    }

    /// <summary>
    /// Size keys other than XS, S, M and L do nothing. Camera.main must have a camera_shake
    /// component the first time this is called, or the cached field stays null.
    /// </summary>
    public static void SetCameraShake(string size_string)
    {
        if (camera_shake == null)
        {
            camera_shake = Camera.main.GetComponent<camera_shake>();
        }

        switch (size_string)
        {

            // だんだん強くなる 直線：カーブ
            case "XS":
                camera_shake.SetShake(0.05f, 0.075f);
                break;
            case "S":
                camera_shake.SetShake(0.1f, 0.1f);
                break;
            case "M":
                camera_shake.SetShake(0.3f, 0.3f);
                break;
            case "L":
                camera_shake.SetShake(0.5f, 0.5f);
                break;

        }
    }

    /// <summary>
    /// Maps a bullet's size one step lower for the shake (S to XS, M to S, L to M); other sizes
    /// cause no shake.
    /// </summary>
    public static void SetCameraParamShake(Entity_Bullet_list.Param param)
    {
        switch (param.Size)
        {

            // だんだん強くなる 直線：カーブ
            case "S":
                SetCameraShake("XS");
                break;
            case "M":
                SetCameraShake("S");
                break;
            case "L":
                SetCameraShake("M");
                break;

        }
    }

    /// <summary>
    /// Returns a horizontal-only knockback from the bullet's x force and a size key; unknown keys
    /// return zero.
    /// </summary>
    public static Vector2 GetHitObjectKnockBackPower(string size_string, Vector2 Bullet_force)
    {

        // A zero x force takes a random direction first; the check below can then widen it, so a
        // random 0.2 becomes 0.5.
        if (Bullet_force.x == 0.0f)
            Bullet_force = new Vector2(Random.Range(-1.0f, 1.0f), 0.0f);

        // Any x force smaller than 0.5 in size is widened to ±0.5, so even weak hits push at least
        // half the size's full knockback.
        if (Bullet_force.x > 0.0f && Bullet_force.x < 0.5f)
            Bullet_force = new Vector2(0.50f, 0.0f);

        if (Bullet_force.x < 0.0f && Bullet_force.x > -0.5f)
            Bullet_force = new Vector2(-0.50f, 0.0f);

        switch (size_string)
        {

            // だんだん強くなる 直線：カーブ
            case "XS":
                // The force is clamped to ±1 and scaled by 100 and the size factor: x = 0.3 on M
                // becomes 0.5 and gives 100 × 0.5 × 0.6 = 30, and x = 3.0 on L gives 100.
                return new Vector2(attack_knockback_power_x * Mathf.Clamp(Bullet_force.x, -1.0f, 1.0f) * 0.15f, 0.0f);
            case "S":
                return new Vector2(attack_knockback_power_x * Mathf.Clamp(Bullet_force.x, -1.0f, 1.0f) * 0.3f, 0.0f);
            case "M":
                return new Vector2(attack_knockback_power_x * Mathf.Clamp(Bullet_force.x, -1.0f, 1.0f) * 0.6f, 0.0f);
            case "L":
                return new Vector2(attack_knockback_power_x * Mathf.Clamp(Bullet_force.x, -1.0f, 1.0f), 0.0f);

            default:
                return Vector2.zero;
        }
    }

    /// <summary>
    /// Returns how long the knockback lasts for each size key; unknown keys give 0.
    /// </summary>
    public static float GetHitObjectKnockBackTime(string size_string)
    {

        switch (size_string)
        {

            // だんだん強くなる 直線：カーブ
            case "XS":
                return attack_knockback_XS;
            case "S":
                return attack_knockback_S;
            case "M":
                return attack_knockback_M;
            case "L":
                return attack_knockback_L;

            default:
                return 0.0f;
        }
    }

    /// <summary>
    /// Passes the bullet's motion to what it hit only while the bullet is not moving down
    /// (velocity.y of 0 or more). A platform collider passes the push to its parent object. Only
    /// the Cartridge tag also reaches not_platform colliders (through the parent) and Object-tagged
    /// colliders on the object layer (directly).
    /// </summary>
    public static void SetHitObjectShake(GameObject shoot_object, GameObject collider_object, Rigidbody2D rigidbody)
    {
        if (0.0f <= rigidbody.velocity.y)
        {
            switch (shoot_object.tag)
            {
                case "Bullet":
                    if (collider_object.layer == LayerMask.NameToLayer("platform") && collider_object.CompareTag("Platform"))
                        SetShakeObjectVector(collider_object.transform.parent.gameObject, rigidbody);
                    break;

                case "Cartridge":
                    if (collider_object.layer == LayerMask.NameToLayer("platform") && collider_object.CompareTag("Platform"))
                        SetShakeObjectVector(collider_object.transform.parent.gameObject, rigidbody);
                    else if (collider_object.layer == LayerMask.NameToLayer("platform"))
                    {
                        if (collider_object.CompareTag("Platform"))
                            SetShakeObjectVector(collider_object.transform.parent.gameObject, rigidbody);
                    }
                    else
                    {
                        if (collider_object.layer == LayerMask.NameToLayer("not_platform"))
                            SetShakeObjectVector(collider_object.transform.parent.gameObject, rigidbody);
                        else
                        {
                            if (collider_object.layer == LayerMask.NameToLayer("object") && collider_object.CompareTag("Object"))
                                SetShakeObjectVector(collider_object, rigidbody);
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Writes velocity only for objects registered in BattlePlayerInterface's dictionary whose
    /// rigidbody is not Static; other objects are left alone.
    /// </summary>
    static void SetShakeObjectVector(GameObject collider_object, Rigidbody2D rigidbody)
    {
        if (BattlePlayerInterface.isInObjectList(collider_object) && BattlePlayerInterface.GetBulletRigidbodyFromDictionary(collider_object).bodyType != RigidbodyType2D.Static)
        {
            BattlePlayerInterface.GetBulletRigidbodyFromDictionary(collider_object).velocity = GetVectorShakeObject(rigidbody.velocity);
        }
    }

    /// <summary>
    /// Uses the larger axis as strength, with a quarter of it sideways and half of it upward: (8,
    /// 2) gives (2, 4), and (1, 6) gives (1.5, 3). Mathf.Sign returns 1 for 0, so a vertical-only
    /// hit pushes to the right.
    /// </summary>
    static Vector2 GetVectorShakeObject(Vector2 velocity)
    {

        // XYならばXの強さ、YXならばYの強さ

        if (Mathf.Abs(velocity.x) > Mathf.Abs(velocity.y))
        {
            return new Vector2(velocity.x * 0.25f, Mathf.Abs(velocity.x) * 0.5f);
        }
        else
        {
            return new Vector2(velocity.y * 0.25f * Mathf.Sign(velocity.x), Mathf.Abs(velocity.y) * 0.5f);
        }

    }

    /// <summary>
    /// A crashing bullet either bounces as a cartridge when its param can lift objects, or crashes
    /// on the ground; a non-crashing one becomes a cartridge on the hit object and then bounces off
    /// the collider.
    /// </summary>
    public static void SetForceObjectOnlyStraight(Collider2D collider, bullet_control bullet_Control, Entity_Bullet_list.Param param)
    {
        if (bullet_Control.IsCrashParam())
        {
            if (PickUpInterface.GetBoolLiftingObject(param))
                bullet_Control.ToEnterBulletToCartridgeAndBound(collider);
            else
                bullet_Control.ToEnterBulletToGroundCrash(collider);
        }
        else
        {
            bullet_Control.ToEnterBulletToCartridge(collider.gameObject);
            bullet_Control.ToObjectBound(collider);
        }
    }

    /// <summary>
    /// Turns the bullet into a cartridge with no vector once it has moved farther than size on
    /// either axis from its start and its sprite is seen by no camera; both conditions must hold.
    /// </summary>
    public static void SetMovingObjectOnlyStraightBig(SpriteRenderer sprite, bullet_control bullet_Control, Vector2 size, Vector3 start_position, Vector3 gameobject_position)
    {
        if (Mathf.Abs(gameobject_position.x - start_position.x) > size.x || Mathf.Abs(gameobject_position.y - start_position.y) > size.y)
        {
            if (!sprite.isVisible)
                bullet_Control.SetCartridgeNoVectorFromInterface();
        }
    }

    /// <summary>
    /// On a core hit, only targets that have an enemy_child_unstable component are force-destroyed,
    /// and the bullet's object is passed along.
    /// </summary>
    public static void SetForceObjectOnlyStraightBig(Collider2D collider, bullet_control bullet_Control)
    {
        if (PickUpInterface.GetHitCore(collider.gameObject))
        {
            if (collider.gameObject.GetComponent<enemy_child_unstable>() != null)
                collider.gameObject.GetComponent<enemy_child_unstable>().SetEnemyForcedDestroy(bullet_Control.gameObject);
        }
    }

    public static void SetForceObjectOnlyRising(Collider2D collider, bullet_control bullet_Control, Entity_Bullet_list.Param param)
    {
        // hitしたのが天井の場合
        if (PickUpInterface.GetBoolBulletHitCeilingColliderTag(collider.gameObject))
        {
            // At the ceiling, crashing bullets that lift objects first lose their vector and then
            // bounce as a cartridge; other crashing bullets are destroyed.
            if (bullet_Control.IsCrashParam())
            {
                if (PickUpInterface.GetBoolLiftingObject(param))
                {
                    bullet_Control.SetCartridgeNoVectorFromInterface();
                    bullet_Control.ToEnterBulletToCartridgeAndBound(collider);
                }
                else
                {
                    bullet_Control.SetDestroy();
                }
            }
            else
            {
                bullet_Control.SetCartridgeNoVectorFromInterface();
            }
        }
        else
        {
            // 固まるものならば終着
            if (bullet_Control.IsCrashParam())
            {
                bullet_Control.ToEnterBulletToGroundCrash(collider);
            }
            else
            {
                // Non-crashing rising bullets bounce off walls and become cartridges on the
                // ground; any other tag leaves them as they are.
                switch (collider.tag)
                {
                    case "Wall":
                        bullet_Control.ToObjectBound(collider);
                        break;
                    case "Ground":
                        bullet_Control.ToEnterBulletToCartridge(collider.gameObject);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Overlap correction runs first on every hit so the velocity changes below start from a
    /// separated position.
    /// </summary>
    public static void SetForceObjectOnlyBound(Collider2D collider, bullet_control bullet_Control, Bullet_function bullet_Function)
    {
        bullet_Control.SetOverlapVelocity(collider);

        switch (collider.tag)
        {
            case "Ceiling":
                bullet_Control.SetTouchCeilingVelocity();
                break;

            case "Wall":
                bullet_Control.SetTouchVelocity(collider.tag);
                break;

            case "Ground":
                SetCameraParamShake(bullet_Control.param);
                bullet_Function.SetUseTouchAlternativeScat(bullet_Control.GetId(), 0);
                bullet_Control.SetTouchGroundVelocity(collider.gameObject);
                break;

            default:

                // Untagged platform colliders count as ground only when the velocity check says
                // the bullet is moving down, so a bullet rising through a platform keeps going.
                if(PickUpInterface.GetBoolVelocityDowm(bullet_Control.object_rigidbody.velocity) && collider.gameObject.layer == LayerMask.NameToLayer("platform"))
                {
                    SetCameraParamShake(bullet_Control.param);
                    bullet_Function.SetUseTouchAlternativeScat(bullet_Control.GetId(), 0);
                    bullet_Control.SetTouchGroundVelocity(collider.gameObject);
                }
                
                break;

        }
    }

    /// <summary>
    /// The split key picks which surfaces bounce: x bounces off walls, y off ground, z off both; a
    /// ceiling always destroys. SetSpawnAllBullet gives key x to horizontal SplitGround children
    /// and key y to vertical SplitWall children.
    /// </summary>
    public static void SetForceObjectOnlySplit(Collider2D collider, bullet_control bullet_Control, Rigidbody2D object_rigidbody, string now_function_key)
    {

        switch (collider.tag)
        {
            case "Wall":

                if (now_function_key == "x" || now_function_key == "z")
                    SetSplitBound(collider, bullet_Control, object_rigidbody);

                break;

            case "Ground":

                if (now_function_key == "y" || now_function_key == "z")
                    SetSplitBound(collider, bullet_Control, object_rigidbody);

                break;

            case "Ceiling":
                bullet_Control.SetDestroy();
                break;
        }

    }

    /// <summary>
    /// When the bounce-and-spin check allows it, the bullet bounces and its new velocity is stored
    /// as its start vector; otherwise it is destroyed.
    /// </summary>
    static void SetSplitBound(Collider2D collider, bullet_control bullet_Control, Rigidbody2D object_rigidbody)
    {
        if (PickUpInterface.GetBoolSpinAndBound(bullet_Control.GetBoundCount(), bullet_Control.GetBoundLimit(), bullet_Control.IsSpinParam()))
        {
            bullet_Control.SetOverlapVelocity(collider);
            bullet_Control.SetTouchVelocity(collider.tag);
            bullet_Control.gameObject.GetComponent<Bullet_function>().SetStartVector(object_rigidbody.velocity);
        }
        else
        {
            bullet_Control.SetDestroy();
        }
    }

    /// <summary>
    /// Bounces a reflecting bullet. Ground and platform hits reflect only while the rigidbody keeps
    /// straight (gravity scale 0.1 or less); heavier bodies settle with SetTouchGroundVelocity
    /// instead. Untagged platform colliders are handled the same way as the Ground tag.
    /// </summary>
    public static void SetForceObjectOnlyReflection(Collider2D collider, bullet_control bullet_Control, Bullet_function bullet_Function, Rigidbody2D rigidbody)
    {
        bullet_Control.SetOverlapVelocity(collider);

        switch (collider.tag)
        {
            case "Ceiling":
                bullet_Function.SetUseTouchAlternativeScat(bullet_Control.GetId(), 0);
                SetReflectionBound(bullet_Control, collider.tag);
                break;

            case "Wall":
                // The sound check runs before SetReflectionBound raises the bound count, so the
                // hit that reaches the limit still plays its sound.
                SetReflectionSound(bullet_Control);
                SetReflectionBound(bullet_Control, collider.tag);
                break;

            case "Ground":
                SetCameraParamShake(bullet_Control.param);

                if (IsKeepStraightRigidbody(rigidbody))
                {
                    SetReflectionSound(bullet_Control);
                    SetCameraParamShake(bullet_Control.param);
                    bullet_Function.SetUseTouchAlternativeScat(bullet_Control.GetId(), 0);
                    SetReflectionBound(bullet_Control, "Ground");
                }
                else
                {
                    bullet_Control.SetTouchGroundVelocity(collider.gameObject);
                }

                break;

            default:

                if (collider.gameObject.layer == LayerMask.NameToLayer("platform"))
                {
                    if (IsKeepStraightRigidbody(rigidbody))
                    {
                        SetReflectionSound(bullet_Control);
                        SetCameraParamShake(bullet_Control.param);
                        bullet_Function.SetUseTouchAlternativeScat(bullet_Control.GetId(), 0);
                        SetReflectionBound(bullet_Control, "Ground");
                    }
                    else
                    {
                        SetCameraParamShake(bullet_Control.param);
                        bullet_Control.SetTouchGroundVelocity(collider.gameObject);
                    }
                }

                break;

        }
    }

    /// <summary>
    /// Below the bound limit the velocity is recomputed from the hit tag and the count goes up. At
    /// or past the limit the bullet only takes the touch velocity, and crashing bullets also switch
    /// to cartridge shooting.
    /// </summary>
    static void SetReflectionBound(bullet_control bullet_Control, string tag)
    {
        // 一定以上は反応しない
        if (!IsReflectionOver(bullet_Control))
        {
            bullet_Control.SetChangeVelocity(PickUpInterface.GetVectorHitTag(1.0f, bullet_Control.param, bullet_Control.object_rigidbody, tag));
            bullet_Control.SetBoundCount();
        }
        else
        {
            if (bullet_Control.IsCrashParam())
            {
                bullet_Control.SetTouchVelocity(tag);
                bullet_Control.SetCartridgeShootingFromBullet();
            }
            else
            {
                bullet_Control.SetTouchVelocity(tag);
            }
        }
    }

    /// <summary>
    /// Shares the over-limit test with SetReflectionBound, so sounds stop at the same bound count
    /// as reflections.
    /// </summary>
    static void SetReflectionSound(bullet_control bullet_Control)
    {
        // 一定以上は反応しない
        if (!IsReflectionOver(bullet_Control))
        {
            bullet_Control.SetBulletSound();
        }
    }

    /// <summary>
    /// Wraps the bound-count comparison from PickUpInterface so both reflection helpers apply the
    /// same limit.
    /// </summary>
    static bool IsReflectionOver(bullet_control bullet_Control)
    {
        if (PickUpInterface.GetBoolBoundOver(bullet_Control.GetBoundCount(), bullet_Control.GetBoundLimit()))
            return true;
        else
            return false;
    }

    // Bool -----------------------------------------------------------------

    public static bool GetBoolEnemyPattern(string param_name)
    {
        // string.Contains is an ordinal, case-sensitive match, so only the lowercase substring
        // counts.
        if (param_name.Contains("enemy"))
        {
            return true;
        }

        return false;
    }

    // 当たった後に発射物を残す特性
    public static bool GetBoolFlightPatternCartridge(Entity_Bullet_list.Param param)
    {
        // Any param whose name contains the enemy substring counts as a cartridge, whatever its
        // flight pattern.
        if (GetBoolEnemyPattern(param.Name))
        {
            return true;
        }

        switch (param.FlightPattern)
        {
            case "PaperCartridge":
            case "Cartridge":
                return true;

            default:
                return false;
        }

    }

    // 集中しているかしていないか
    public static bool GetBoolScatterOnOff(string object_flightPattern)
    {
        // Cases with no statements fall through, so off, fix and Fireworks patterns all return
        // false, and Scatter_on, Scatter_cartridge_all and Forward_on return true.
        switch (object_flightPattern)
        {
            case "Scatter_off":
            case "Forward_off":

            case "Scatter_fix":
            case "Forward_fix":

            case "Fireworks":
                return false;

            case "Scatter_on":
            case "Scatter_cartridge_all":
            case "Forward_on":
                return true;

            default:
                return false;
        }
    }

    // patternから地面に着いた時にハレーションを起こすか
    public static bool GetBoolTouchGroundFunction(string object_flightPattern)
    {
        // True for the six scatter and forward patterns and for Bound.
        switch (object_flightPattern)
        {
            case "Scatter_off":
            case "Forward_off":

            case "Scatter_on":
            case "Forward_on":

            case "Scatter_fix":
            case "Forward_fix":

            case "Bound":
                return true;

            default:
                return false;
        }
    }

    /// <summary>
    /// Same pattern set as GetBoolTouchGroundFunction without Bound; GetBoolCrashAndScated and
    /// GetBoolStillNotDestroy both build on it.
    /// </summary>
    public static bool GetBoolScat(string object_flightPattern)
    {
        switch (object_flightPattern)
        {
            case "Scatter_off":
            case "Forward_off":

            case "Scatter_on":
            case "Forward_on":

            case "Scatter_fix":
            case "Forward_fix":
                return true;

            default:
                return false;
        }
    }

    /// <summary>
    /// True only when all three hold: a scatter or forward pattern, the crash flag set, and the
    /// bullet already in Scat mode.
    /// </summary>
    public static bool GetBoolCrashAndScated(string object_flightPattern, bool object_crash, bullet_control.NOW_FUNCTION_MODE nowmode)
    {

        if (GetBoolScat(object_flightPattern) && object_crash && nowmode == bullet_control.NOW_FUNCTION_MODE.Scat)
        {
            return true;
        }

        return false;
    }

    public static bool GetBoolStillNotDestroy(string object_flightPattern, bool object_crash, int ID)
    {
        // Enemy-owned bullets return false before the pattern is checked.
        if (PlayerInterface.IsEnemyId(ID))
            return false;

        if (GetBoolScat(object_flightPattern) && object_crash)
        {
            return true;
        }

        return false;
    }

    // ここから関数 -------------------------------------------------
    public static bool GetBoolPatternStraight(Entity_Bullet_list.Param param)
    {

        // Same pattern list as IsFlightPatternStraight; the two must change together, or straight
        // handling will differ between callers.
        switch (param.FlightPattern)
        {
            case "Straight":
            case "StraightBig":
            case "StraightFireworks":
            case "StraightGyro":
            case "Swing":
            case "Boomerang":
            case "Reflection":
            case "Splited":
            case "StraightSpear":
            case "StraightPaste":
            case "StraightSplit":
            case "StraightRightAngle":
                return true;

            default:
                return false;

        }

    }

    /// <summary>
    /// The straight list plus the three rocket patterns.
    /// </summary>
    public static bool GetBoolHitWallBecameDefault(Entity_Bullet_list.Param param)
    {

        switch (param.FlightPattern)
        {
            case "Straight":
            case "StraightBig":
            case "StraightFireworks":
            case "StraightGyro":
            case "Swing":
            case "Boomerang":
            case "Reflection":
            case "Splited":
            case "Rocket":
            case "RocketTracking":
            case "RocketFireworks":
            case "StraightSpear":
            case "StraightPaste":
            case "StraightSplit":
            case "StraightRightAngle":
                return true;

            default:
                return false;
        }

    }

    /// <summary>
    /// The straight list plus Rising and BobbleRising.
    /// </summary>
    public static bool GetBoolShootingStraight(Entity_Bullet_list.Param param)
    {

        switch (param.FlightPattern)
        {
            case "Straight":
            case "StraightBig":
            case "StraightFireworks":
            case "StraightGyro":
            case "Swing":
            case "Rising":
            case "BobbleRising":
            case "Boomerang":
            case "Reflection":
            case "Splited":
            case "StraightSpear":
            case "StraightPaste":
            case "StraightSplit":
            case "StraightRightAngle":
                return true;

            default:
                return false;

        }

    }

    /// <summary>
    /// Low-gravity bodies qualify whatever their pattern; otherwise only rocket patterns do.
    /// </summary>
    public static bool GetBoolBecameCartridgeGravity(Entity_Bullet_list.Param param, Rigidbody2D rigidbody)
    {

        if (IsKeepStraightRigidbody(rigidbody))
            return true;

        switch (param.FlightPattern)
        {
            case "Rocket":
            case "RocketTracking":
            case "RocketFireworks":
                return true;

            default:
                return false;
        }

    }

    public static bool GetBoolBecameCartridgeDestory(Entity_Bullet_list.Param param)
    {

        switch (param.FlightPattern)
        {
            case "Transform":
            case "TransformBound":
                return true;

            default:
                return false;
        }

    }


    /// <summary>
    /// Straight patterns always get straight_gravity, whatever scale is passed; Rising inverts the
    /// given scale, and BobbleRising uses a fixed negative scale.
    /// </summary>
    public static float GetFloatGravityFromFlightPattern(string pattern_name, float gravityScale)
    {

        if (IsFlightPatternStraight(pattern_name))
            return straight_gravity;

        switch (pattern_name)
        {
            case "Rising":
                return -gravityScale;

            case "BobbleRising":
                return -bobble_gravity;

            default:
                return gravityScale;
        }
    }

    /// <summary>
    /// Landmine is the only pattern that does not turn to face its velocity in SetMovingForce.
    /// </summary>
    public static bool GetBoolShootingSetAim(Entity_Bullet_list.Param param)
    {
        switch (param.FlightPattern)
        {
            case "Landmine":
                return false;

            default:
                return true;
        }
    }

    /// <summary>
    /// True for the Blaze patterns and the two off variants.
    /// </summary>
    public static bool GetBoolScatOnce(Entity_Bullet_list.Param param)
    {

        switch (param.FlightPattern)
        {
            case "BlazeRocket":
            case "BlazeSide":
            case "BlazeAbove":
            case "BlazeParachute":
            case "BlazeScatter":
            case "BlazeDiagonal":

            case "BlazeFireworks":

            case "Scatter_off":
            case "Forward_off":
                return true;

            default:
                return false;
        }

    }

    /// <summary>
    /// Straight patterns get the minimum mass; all others keep their configured mass.
    /// </summary>
    public static float GetFloatMassFromFlightPattern(string pattern_name, float MassScale)
    {

        if (IsFlightPatternStraight(pattern_name))
            return mass_min;

        return MassScale;
    }

    /// <summary>
    /// Straight patterns use twice the param's gravity scale; others use mass times the rigidbody's
    /// gravity.
    /// </summary>
    public static float GetFloatTimeStepFromFlightPattern(string pattern_name, float rigid_gravity, Entity_Bullet_list.Param param)
    {

        if (IsFlightPatternStraight(pattern_name))
            return param.GravityScale * 2.0f;
        else
            return param.MassScale * rigid_gravity;
    }

    public static float GetGravityVeloctiyOff()
    {
        return straight_gravity;
    }

    public static float GetMassVeloctiyOff()
    {
        return mass_min;
    }

    /// <summary>
    /// Uses a threshold instead of an exact value, so straight (-0.001), cartridge (0.075) and
    /// bobble (-0.1) scales all count as keeping straight.
    /// </summary>
    public static bool IsKeepStraightRigidbody(Rigidbody2D rigidbody)
    {
        if (rigidbody.gravityScale <= 0.1f)
            return true;
        else
            return false;
    }

    public static float GetStraightGravity()
    {
        return straight_gravity;
    }

    public static float GetCartridgeGravity()
    {
        return cartridge_gravity;
    }

    public static float GetStraightMass()
    {
        return mass_min;
    }

    // ここから -------------------------------Force発射


    public static Vector2 GetPickUpForceVector2FromPlayer(int ID, GameObject shooting_object, Entity_Bullet_list.Param param, float number, float currentForceX, float plusForceX, float direction_x, float currentForceY, float plusForceY, bool direction_off = false)
    {

        // Builds the launch force linearly: x = (currentForceX + number × plusForceX) ×
        // direction_x and y = currentForceY + number × plusForceY. For example current 2, plus
        // 0.5, number 3 and direction -1 give x = -3.5.
        Vector2 forcevec2 = new Vector2();

        // もしEnemyの反動量ならば
        if (ID == PlayerInterface.GetEnemyId())
        {
            // 方向が一定の場合
            if (direction_off)
                forcevec2 = new Vector2(GetForceX(number, currentForceX, plusForceX, direction_x, true), GetForceY(number, currentForceY, plusForceY));
            else
                forcevec2 = new Vector2(GetForceX(number, currentForceX, plusForceX, direction_x, false), GetForceY(number, currentForceY, plusForceY));
        }
        else
        {
            forcevec2 = new Vector2(GetForceX(number, currentForceX, plusForceX, direction_x, false), GetForceY(number, currentForceY, plusForceY));

            forcevec2 = GetForceGameObject(param, forcevec2, shooting_object, direction_x);

        }

        return forcevec2;
    }

    public static bool IsFlightPatternStraight(string pattern_name)
    {

        switch (pattern_name)
        {
            case "Straight":
            case "StraightBig":
            case "StraightFireworks":
            case "StraightGyro":
            case "Swing":
            case "Boomerang":
            case "Reflection":
            case "Splited":
            case "StraightSpear":
            case "StraightPaste":
            case "StraightSplit":
            case "StraightRightAngle":
                return true;

            default:
                return false;
        }

    }

    /// <summary>
    /// Split patterns are the only ones kept out of Scat mode after spawning.
    /// </summary>
    static bool IsScatedPatternScat(string pattern_name)
    {

        switch (pattern_name)
        {
            case "ArcSplit":
            case "StraightSplit":
                return false;

            default:
                return true;
        }
    }

    public static Vector2 GetForceGameObject(Entity_Bullet_list.Param param, Vector2 force, GameObject shoot_object, float direction_x)
    {
        // Reshapes a raw launch force by pattern: straight and rising patterns become axis-aligned
        // shots, and other families trade x against y with the PowerUp percentages.
        switch (param.FlightPattern)
        {
            case "Forward_off":
            case "Forward_on":

                // Forward patterns get at least 0.1 of sideways push: x = 0.05 becomes 0.1 and x =
                // -0.05 becomes -0.1, while 0.3 stays as it is because only the lower bound can
                // apply. An x of exactly 0 takes the positive branch and becomes 0.1.
                if (force.x < 0.5f && force.x > -0.5f)
                {
                    if (force.x < 0.0f)
                        return new Vector2(Mathf.Clamp(force.x, -1.0f, -0.1f), force.y);
                    else
                        return new Vector2(Mathf.Clamp(force.x, 0.1f, 1.0f), force.y);
                }

                return force;

            case "Straight":
            case "Boomerang":
            case "StraightSpear":

            case "StraightBig":
            case "StraightGyro":
            case "StraightPaste":
            case "StraightRightAngle":

            case "StraightFireworks":
            case "StraightSplit":

            case "Rising":
            case "BobbleRising":
                return GetVectorStraightForce(param, force, shoot_object, direction_x);

            case "Reflection":
                // Reflection uses half the straight percentage (0.2) on both axes, each scaled by
                // GetStraightGravitySpeed.
                return new Vector2(force.x * (straight_force_percent / 2.0f) * GetStraightGravitySpeed(param), force.y * (straight_force_percent / 2.0f) * GetStraightGravitySpeed(param));

            case "Fireworks":
            case "Rocket":
            case "RocketTracking":
            case "RocketFireworks":
            case "BlazeRocket":
            case "BlazeScatter":
            case "BlazeFireworks":
            case "UpperPaste":
            case "PillarPaste":
            case "Upper":
                return new Vector2(force.x * Powerdown_force_percent, force.y * PowerUp_force_percent);

            case "Parachute":
            case "ParachuteSide":
            case "BlazeParachute":
            case "BlazeDiagonal":
            case "ArcStamp":
                return new Vector2(force.x, force.y * PowerUpUp_force_percent);

            case "Fast":
                return new Vector2(force.x * PowerUp_force_percent, force.y * Powerdown_force_percent);

            case "Bound":
            case "BlazeSide":
            case "BlazeAbove":
                return new Vector2(force.x * PowerUpMin_force_percent, force.y);

            default:
                return new Vector2(force.x, force.y);
        }
    }

    /// <summary>
    /// The y component of the incoming force sets the speed, and the sign of direction_x picks left
    /// or right. With direction 0, straight shots go along y at that speed and rising patterns get
    /// no force at all.
    /// </summary>
    public static Vector2 GetVectorStraightForce(Entity_Bullet_list.Param param, Vector2 force, GameObject shoot_object, float direction_x)
    {

        if (direction_x > 0.0f)
        {
            return new Vector2(force.y * straight_force_percent * GetStraightGravitySpeed(param), 0.0f);
        }
        else if (direction_x < 0.0f)
        {
            return new Vector2(-force.y * straight_force_percent * GetStraightGravitySpeed(param), 0.0f);
        }
        else
        {
            switch (param.FlightPattern)
            {
                case "Straight":
                case "StraightSpear":

                case "StraightBig":
                case "StraightGyro":
                case "StraightPaste":
                case "StraightRightAngle":

                case "Boomerang":

                case "StraightFireworks":
                case "StraightSplit":
                    return new Vector2(0.0f, -force.y * straight_force_percent * GetStraightGravitySpeed(param));

                // y方向にしか飛ばないもの
                case "Rising":
                case "BobbleRising":
                default:
                    return new Vector2(0.0f, 0.0f);
            }
        }
    }

    /// <summary>
    /// Changes an existing bullet's motion by pattern. BobbleRising and PaperCartridge bleed off
    /// horizontal speed, rockets re-aim at the nearest target, PeparSwing is given a fixed swing,
    /// and Boomerang turns back; other patterns are left alone.
    /// </summary>
    public static void SetNewVelocityBullet(int playerID_, GameObject shooting_object, Entity_Bullet_list.Param cannon_param, Rigidbody2D object_rigidbody)
    {
        switch (cannon_param.FlightPattern)
        {

            case "BobbleRising":

                // Each call keeps 99.5% of the horizontal speed until it falls to 0.01 or below,
                // after which it is left as it is.
                if (Mathf.Abs(object_rigidbody.velocity.x) > 0.01f)
                    object_rigidbody.velocity = new Vector2(object_rigidbody.velocity.x * 0.995f, object_rigidbody.velocity.y);

                break;

            case "Rocket":
            case "RocketTracking":
            case "RocketFireworks":

            case "BlazeRocket":

                object_rigidbody.gravityScale = GetStraightGravity();
                // Reads the param of the object from BattlePlayerInterface's dictionary, so the
                // object must be registered there.
                object_rigidbody.velocity = GetForceVector2Rocket(playerID_, shooting_object, BattlePlayerInterface.GetBulletParamFromDictionary(shooting_object));

                break;

            case "PaperCartridge":
                object_rigidbody.gravityScale = GetCartridgeGravity();
                if (Mathf.Abs(object_rigidbody.velocity.x) > 0.01f)
                    object_rigidbody.velocity = new Vector2(object_rigidbody.velocity.x * 0.95f, object_rigidbody.velocity.y);
                break;

            case "PeparSwing":
                object_rigidbody.gravityScale = GetCartridgeGravity();
                // The downward vector (0, -6s) is remapped to x = 2y and y = y/2, giving (-12s,
                // -3s), where s is GetStraightGravitySpeed.
                object_rigidbody.velocity = GetForceVector2ToDown(BattlePlayerInterface.GetBulletParamFromDictionary(shooting_object));
                object_rigidbody.velocity = new Vector2(object_rigidbody.velocity.y * 2.0f, object_rigidbody.velocity.y / 2.0f);
                break;

            case "Boomerang":

                // 上下に飛ぶ時
                if (Mathf.Abs(object_rigidbody.velocity.y) < 0.1f)
                {
                    object_rigidbody.velocity = new Vector2(-object_rigidbody.velocity.x, object_rigidbody.velocity.y);
                }
                else
                {
                    object_rigidbody.velocity = -object_rigidbody.velocity;
                }

                break;
        }
    }

    // 二次的に生み出すもの スポーンしてベクトルをセットして返す ----------------------

    public static void SetSpawnBullet(int playerID_, GameObject shooting_object, GameObject Attack_spawn_object, Entity_Bullet_list.Param cannon_param, Vector2 velocity, string hitpoint, float plus = 0.0f)
    {

        // The spawned bullet starts at the shooter's position and rotation; its name is then set
        // back to the prefab's name, dropping the suffix Unity adds to instantiated copies.
        GameObject spawn_aobject = MonoBehaviour.Instantiate(Attack_spawn_object, shooting_object.transform.position, shooting_object.transform.rotation);

        bullet_control spawn_bullet_control = spawn_aobject.GetComponent<bullet_control>();

        spawn_aobject.name = Attack_spawn_object.name;
        spawn_bullet_control.SetDefault(false);
        spawn_bullet_control.SetShootingDefault(playerID_, shooting_object);

        switch (hitpoint)
        {
            // 地面についた
            case "ScatGround":

                spawn_bullet_control.SetChangeAddSpawn();
                spawn_bullet_control.SetChangeFunctionMode(bullet_control.NOW_FUNCTION_MODE.Scat);
                // A bullet spawned from the ground is launched straight up.
                spawn_bullet_control.SetShootingForce(GetForceVector2ToVertical(spawn_bullet_control.param, 1));

                break;
            // 壁についた
            case "ScatWall":

                spawn_bullet_control.SetChangeAddSpawn();
                spawn_bullet_control.SetChangeFunctionMode(bullet_control.NOW_FUNCTION_MODE.Scat);

                // A bullet spawned from a wall is sent back against the incoming horizontal
                // velocity.
                if (velocity.x > 0.0f)
                    spawn_bullet_control.SetShootingForce(GetForceVector2ToHorizon(spawn_bullet_control.param, -1));
                else
                    spawn_bullet_control.SetShootingForce(GetForceVector2ToHorizon(spawn_bullet_control.param, 1));

                break;

            case "Parachute":
            case "BlazeParachute":

                spawn_bullet_control.SetChangeCrash();
                spawn_bullet_control.SetShootingForce(GetForceVector2ToVertical(spawn_bullet_control.param, -1));
                spawn_bullet_control.SetBulletSound();
                SetScatedBulletScat(spawn_bullet_control, spawn_bullet_control.param.FlightPattern);

                break;

            case "BlazeAbove":

                spawn_bullet_control.SetChangeCrash();
                spawn_bullet_control.SetShootingForce(GetForceVector2ToVertical(spawn_bullet_control.param, 1));
                spawn_bullet_control.SetBulletSound();
                SetScatedBulletScat(spawn_bullet_control, spawn_bullet_control.param.FlightPattern);

                break;

            case "TransformBound":
            case "Transform":

                spawn_bullet_control.SetChangeFunctionMode(bullet_control.NOW_FUNCTION_MODE.Transform);
                spawn_bullet_control.SetShootingForce(velocity);
                spawn_bullet_control.SetBulletSound();

                break;

            case "BlazeRocket":

                spawn_bullet_control.SetChangeCrash();
                spawn_bullet_control.SetShootingForce(velocity);
                // SetNewVelocityBullet runs after the shooting force is set and switches on
                // cannon_param; with a rocket pattern it writes the rigidbody velocity toward the
                // nearest target directly.
                SetNewVelocityBullet(playerID_, spawn_aobject, cannon_param, spawn_aobject.GetComponent<Rigidbody2D>());
                spawn_bullet_control.SetBulletSound();
                SetScatedBulletScat(spawn_bullet_control, spawn_bullet_control.param.FlightPattern);

                break;

            case "ParachuteSide":
            case "BlazeSide":
                spawn_bullet_control.SetChangeCrash();

                // With no target the search returns shooting_object itself; the difference is then
                // zero, its normalized x is 0, and the bullet goes in the -1 direction.
                GameObject nearobj = GetGameobjectNearest(playerID_, shooting_object);

                if (nearobj == null)
                    spawn_bullet_control.SetShootingForce(GetForceVector2ToHorizon(spawn_bullet_control.param, 1));
                else
                {
                    if (GetfloatAimPositionPlusStraight(nearobj.transform.position, shooting_object.transform.position, "x") > 0.0f)
                        spawn_bullet_control.SetShootingForce(GetForceVector2ToHorizon(spawn_bullet_control.param, 1));
                    else
                        spawn_bullet_control.SetShootingForce(GetForceVector2ToHorizon(spawn_bullet_control.param, -1));
                }

                spawn_bullet_control.SetBulletSound();
                SetScatedBulletScat(spawn_bullet_control, spawn_bullet_control.param.FlightPattern);

                break;

            case "BlazeDiagonal":

                spawn_bullet_control.SetChangeCrash();

                // With count 1 the circle step is a full turn, so only the 0.37 offset counts:
                // about 133° gives (0.73, -0.69) times the speed, down and to the right, and -0.37
                // mirrors it to down and to the left.
                if (plus < 0.0f)
                    spawn_bullet_control.SetShootingForce(GetForceVector2Circle(spawn_bullet_control.param, 1, 1.0f, -0.37f));
                else
                    spawn_bullet_control.SetShootingForce(GetForceVector2Circle(spawn_bullet_control.param, 1, 1.0f, 0.37f));

                spawn_bullet_control.SetBulletSound();
                SetScatedBulletScat(spawn_bullet_control, spawn_bullet_control.param.FlightPattern);

                break;
        }

    }



    /// <summary>
    /// Spawns one bullet per prefab and gives each its own vector from its index within the batch.
    /// cannon_param is read in the ScatGround, ScatWall and BlazeScatter cases, so those callers
    /// must pass it.
    /// </summary>
    public static void SetSpawnAllBullet(int playerID_, GameObject shooting_object, List<GameObject> Attack_spawn_objects, Vector2 velocity, string hitpoint, float plus = 0.0f, Entity_Bullet_list.Param cannon_param = null)
    {

        SpawnAllBullet_number = 0;

        foreach (GameObject object_ in Attack_spawn_objects)
        {

            GameObject spawn_aobject = MonoBehaviour.Instantiate(object_, shooting_object.transform.position, shooting_object.transform.rotation);

            bullet_control spawn_bullet_control = spawn_aobject.GetComponent<bullet_control>();

            spawn_aobject.name = object_.name;
            spawn_bullet_control.SetShootingDefault(playerID_, shooting_object);

            if (SpawnAllBullet_number <= SpawnAllBullet_soundlimit)
                spawn_bullet_control.SetBulletSound();

            // Cartridge-type spawns are turned 90 degrees about z; the param comes from
            // BattlePlayerInterface's dictionary, so the spawned object must already be registered
            // there.
            if (GetBoolFlightPatternCartridge(BattlePlayerInterface.GetBulletParamFromDictionary(spawn_aobject)))
            {
                spawn_aobject.transform.localEulerAngles = new Vector3(0, 0, 90);
            }

            switch (hitpoint)
            {
                // 地面についた時に使われる メインで投げる
                case "ScatGround":

                    // SetShootingForceScat writes angle_vector as a side effect; the
                    // SetShootingForce call after the switch applies it.
                    SetShootingForceScat(cannon_param, Attack_spawn_objects, spawn_bullet_control, velocity, SpawnAllBullet_number);
                    SetScatedBulletScat(spawn_bullet_control, spawn_bullet_control.param.FlightPattern);

                    break;
                // 地壁についた時に使われる メインで投げる
                case "ScatWall":

                    // IndexOf is case-sensitive, so only patterns containing the lowercase text
                    // off make the spawned bullets crash.
                    if (cannon_param.FlightPattern.IndexOf("off") != -1)
                        spawn_bullet_control.SetChangeCrash();

                    angle_vector = GetForceVector2ScatterWall(spawn_bullet_control.param, velocity, SpawnAllBullet_number, Attack_spawn_objects.Count);
                    SetScatedBulletScat(spawn_bullet_control, spawn_bullet_control.param.FlightPattern);

                    break;

                case "SplitGround":

                    spawn_aobject.GetComponent<Bullet_function>().SetSplitedKey("x");
                    angle_vector = GetForceVector2Split(spawn_bullet_control.param, velocity, SpawnAllBullet_number, Attack_spawn_objects.Count, hitpoint);
                    SetScatedBulletScat(spawn_bullet_control, spawn_bullet_control.param.FlightPattern);

                    break;
                // 地壁についた時に使われる メインで投げる
                case "SplitWall":

                    spawn_aobject.GetComponent<Bullet_function>().SetSplitedKey("y");
                    angle_vector = GetForceVector2Split(spawn_bullet_control.param, velocity, SpawnAllBullet_number, Attack_spawn_objects.Count, hitpoint);
                    SetScatedBulletScat(spawn_bullet_control, spawn_bullet_control.param.FlightPattern);

                    break;
                // 場合によっては扇風機になる
                case "Fireworks":
                case "ArcFireworks":
                case "StraightFireworks":
                case "BlazeFireworks":
                case "RocketFireworks":

                    // Spreads the batch evenly around a circle: with 8 bullets and plus 0 on a
                    // non-straight pattern, index 0 gets (0, 6) upward and index 2 gets (6, 0).
                    angle_vector = GetForceVector2Circle(spawn_bullet_control.param, SpawnAllBullet_number, Attack_spawn_objects.Count, plus);

                    spawn_bullet_control.SetChangeCrash();
                    SetScatedBulletScat(spawn_bullet_control, spawn_bullet_control.param.FlightPattern);


                    break;

                case "BlazeScatter":
                    SetShootingForceScat(cannon_param, Attack_spawn_objects, spawn_bullet_control, GetForceVector2ToDown(cannon_param), SpawnAllBullet_number);
                    SetScatedBulletScat(spawn_bullet_control, spawn_bullet_control.param.FlightPattern);
                    break;
            }



            // Applies whatever angle_vector the selected case computed; every case above writes it
            // before this line.
            spawn_bullet_control.SetShootingForce(angle_vector);


            SpawnAllBullet_number++;


        }

    }

    static void SetScatedBulletScat(bullet_control shoot_bullet_control, string scated_pattern_name)
    {
        if (IsScatedPatternScat(scated_pattern_name))
            shoot_bullet_control.SetChangeFunctionMode(bullet_control.NOW_FUNCTION_MODE.Scat);
    }

    /// <summary>
    /// Only the Transform hitpoints do anything. They turn the spawn into a cartridge whose
    /// velocity comes from the incoming velocity through PickUpInterface; any other hitpoint leaves
    /// the spawned object with only the shooting defaults.
    /// </summary>
    public static void SetSpawnCartridge(int playerID_, GameObject shooting_object, GameObject Attack_spawn_object, Entity_Bullet_list.Param cannon_param, Vector2 velocity, string hitpoint)
    {

        GameObject spawn_aobject = MonoBehaviour.Instantiate(Attack_spawn_object, shooting_object.transform.position, shooting_object.transform.rotation);

        bullet_control spawn_bullet_control = spawn_aobject.GetComponent<bullet_control>();

        spawn_aobject.name = Attack_spawn_object.name;
        spawn_bullet_control.SetShootingDefault(playerID_, shooting_object);

        switch (hitpoint)
        {
            // 地面についた時に使われる メインで投げる
            case "TransformBound":
            case "Transform":
                spawn_bullet_control.SetBulletSound();
                spawn_bullet_control.SetCartridgeFromBullet();
                spawn_bullet_control.SetChangeVelocity(PickUpInterface.GetCartridgeVelocity(velocity));

                break;
        }
    }

    /// <summary>
    /// Picks the fan shape from the cannon's pattern: Forward patterns use GetForceVector2Forward
    /// and all others the ground scatter. Off, fix and unknown patterns also crash, and cartridge
    /// patterns spawn more on contact.
    /// </summary>
    static void SetShootingForceScat(Entity_Bullet_list.Param cannon_param, List<GameObject> Attack_spawn_objects, bullet_control shoot_bullet_control, Vector2 velocity, int number)
    {
        switch (cannon_param.FlightPattern)
        {
            case "Scatter_off":
            case "Scatter_fix":
                shoot_bullet_control.SetChangeCrash();
                angle_vector = GetForceVector2ScatterGround(shoot_bullet_control.param, velocity, number, Attack_spawn_objects.Count);
                break;

            case "Scatter_on":
                angle_vector = GetForceVector2ScatterGround(shoot_bullet_control.param, velocity, number, Attack_spawn_objects.Count);
                break;

            case "Scatter_cartridge_one":
            case "Scatter_cartridge_all":
                shoot_bullet_control.SetChangeAddSpawn();
                angle_vector = GetForceVector2ScatterGround(shoot_bullet_control.param, velocity, number, Attack_spawn_objects.Count);
                break;

            case "Forward_off":
            case "Forward_fix":
                shoot_bullet_control.SetChangeCrash();
                angle_vector = GetForceVector2Forward(shoot_bullet_control.param, velocity, number, Attack_spawn_objects.Count);
                break;

            case "Forward_on":
                angle_vector = GetForceVector2Forward(shoot_bullet_control.param, velocity, number, Attack_spawn_objects.Count);
                break;

            default:
                shoot_bullet_control.SetChangeCrash();
                angle_vector = GetForceVector2ScatterGround(shoot_bullet_control.param, velocity, number, Attack_spawn_objects.Count);
                break;
        }
    }


    /// <summary>
    /// Spinning bullets keep their own rotation. The others turn toward one velocity step ahead of
    /// their position, built by adding velocity to position as a target point.
    /// </summary>
    public static void SetMovingForce(GameObject shooting_object, Entity_Bullet_list.Param param, Rigidbody2D object_rigidbody)
    {

        if (param.Spin == false)
        {

            if (GetBoolShootingSetAim(param))
            {
                Vector3 velocity = new Vector3(object_rigidbody.velocity.x + shooting_object.transform.position.x, object_rigidbody.velocity.y + shooting_object.transform.position.y, 0.0f);

                SetAim(shooting_object, velocity, 0);
            }

        }

    }

    /// <summary>
    /// Atan2 gives the facing angle in degrees; an object mirrored by a negative x scale gets 180
    /// degrees added, with the offset subtracted, so its sprite still faces the target.
    /// </summary>
    static Vector2 SetAim(GameObject rotationObject, Vector3 force_point, float angleOffset)
    {
        Vector3 difference = force_point - rotationObject.transform.position;
        float rotationZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;

        Vector3 angle = new Vector3();

        if (rotationObject.transform.localScale.x < 0)
        {
            angle = new Vector3(0, 0, rotationZ - angleOffset + 180);
        }
        else
        {
            angle = new Vector3(0, 0, rotationZ + angleOffset);
        }

        rotationObject.transform.rotation = Quaternion.Euler(angle);

        return difference.normalized;
    }

    /// <summary>
    /// number/count of a full turn, plus plus_per of one step, sets the angle; x uses sin and y
    /// uses cos, so angle 0 points straight up.
    /// </summary>
    public static Vector2 GetForceVector2Circle(Entity_Bullet_list.Param param, int number, float count, float plus_per)
    {
        if (IsFlightPatternStraight(param.FlightPattern))
        {
            return new Vector2(circle_straight_vel * GetFloatForceCircleSin(number, count, plus_per) * GetStraightGravitySpeed(param), circle_straight_vel * GetFloatForceCircleCos(number, count, plus_per) * GetStraightGravitySpeed(param));
        }
        else
        {
            return new Vector2(circle_default_vel * GetFloatForceCircleSin(number, count, plus_per), circle_default_vel * GetFloatForceCircleCos(number, count, plus_per));
        }

    }

    /// <summary>
    /// Split children alternate by index: even indices go right (or up for walls), odd indices go
    /// left (or down).
    /// </summary>
    public static Vector2 GetForceVector2Split(Entity_Bullet_list.Param param, Vector2 velocity, int number, float count, string hitpoint)
    {
        switch (hitpoint)
        {
            case "SplitGround":

                if (number % 2 == 0)
                {
                    return GetForceVector2ToHorizon(param, 1);
                }
                else
                {
                    return GetForceVector2ToHorizon(param, -1);
                }

            case "SplitWall":
            default:

                if (number % 2 == 0)
                {
                    return GetForceVector2ToVertical(param, 1);
                }
                else
                {
                    return GetForceVector2ToVertical(param, -1);
                }
        }
    }

    /// <summary>
    /// Always straight down at 6 times GetStraightGravitySpeed, for every pattern.
    /// </summary>
    public static Vector2 GetForceVector2ToDown(Entity_Bullet_list.Param param)
    {
        return new Vector2(0.0f, -vertical_down_vel * GetStraightGravitySpeed(param));
    }

    public static Vector2 GetForceVector2ToHorizon(Entity_Bullet_list.Param param, int x)
    {
        // Straight patterns move sideways at 3 and others at 12, both times
        // GetStraightGravitySpeed; x gives the sign.
        if (IsFlightPatternStraight(param.FlightPattern))
        {
            return new Vector2(x * split_vel * GetStraightGravitySpeed(param), 0.0f);
        }
        else
        {
            return new Vector2(x * scat_default_vel * GetStraightGravitySpeed(param), 0.0f);
        }
    }

    public static Vector2 GetForceVector2ToVertical(Entity_Bullet_list.Param param, int y)
    {
        if (IsFlightPatternStraight(param.FlightPattern))
        {
            return new Vector2(0.0f, y * split_vel * GetStraightGravitySpeed(param));
        }
        else
        {
            // For non-straight patterns a negative y uses speed 6 and a positive y uses speed 12.
            if (y < 0)
                return new Vector2(0.0f, y * vertical_up_vel * GetStraightGravitySpeed(param));
            else
                return new Vector2(0.0f, y * scat_default_vel * GetStraightGravitySpeed(param));
        }
    }

    public static Vector2 GetForceVector2Rocket(int player_ID, GameObject cannon_object, Entity_Bullet_list.Param param = null)
    {

        GameObject nearestEnemy = GetGameobjectNearest(player_ID, cannon_object);

        // The nearest search returns cannon_object itself when it finds no target; in that case
        // the rocket drops straight down instead.
        if (nearestEnemy != cannon_object)
        {
            // world二点間の方向
            Vector3 eDir = (nearestEnemy.transform.position - cannon_object.transform.position).normalized;
            Vector3 rocket_velocity = new Vector3();

            if (param != null)
                rocket_velocity = new Vector2(rocket_vel * eDir.x, rocket_vel * eDir.y);
            else
                rocket_velocity = new Vector2(rocket_vel * eDir.x, rocket_vel * eDir.y);

            return new Vector2(rocket_velocity.x * GetStraightGravitySpeed(param), rocket_velocity.y * GetStraightGravitySpeed(param));

        }
        else
        {
            return new Vector2(0.0f, -rocket_vel * GetStraightGravitySpeed(param));
        }

    }

    /// <summary>
    /// Turns toward the target without reversing at once: each axis of the target direction may
    /// differ from the current direction by at most 0.5.
    /// </summary>
    public static Vector2 GetForceVector2Homing(int player_ID, Vector3 velocity, GameObject cannon_object, Entity_Bullet_list.Param param)
    {
        GameObject nearestEnemy = GetGameobjectNearest(player_ID, cannon_object);

        if (nearestEnemy != cannon_object)
        {
            Vector3 eDir = (nearestEnemy.transform.position - cannon_object.transform.position).normalized;
            Vector3 velocity_direction = velocity.normalized;

            // For example, moving along (1, 0) with the target along (0, 1): x = clamp(0, 0.5,
            // 1.5) = 0.5 and y = clamp(1, -0.5, 0.5) = 0.5, giving (0.5, 0.5) × 12 × speed.
            float x = Mathf.Clamp(eDir.x, velocity_direction.x - homing_float, velocity_direction.x + homing_float);
            float y = Mathf.Clamp(eDir.y, velocity_direction.y - homing_float, velocity_direction.y + homing_float);

            return new Vector2(rocket_vel * x * GetStraightGravitySpeed(param), rocket_vel * y * GetStraightGravitySpeed(param));

        }
        else
        {
            return new Vector2(0.0f, -rocket_vel * GetStraightGravitySpeed(param));
        }
    }

    public static GameObject GetGameobjectNearest(int player_ID, GameObject cannon_object)
    {
        // Story, Ending, Survival and SurvivalEnding use the story search; Battle, SurvivalShop
        // and all other modes search the player list.
        switch (PlayerInterface.GetPlayMode())
        {
            case PlayerInterface.NOW_MODE.Story:
            case PlayerInterface.NOW_MODE.Ending:
                return GetStoryNearestGameobject(player_ID, cannon_object);

            case PlayerInterface.NOW_MODE.Survival:
            case PlayerInterface.NOW_MODE.SurvivalEnding:
                return GetStoryNearestGameobject(player_ID, cannon_object);

            default:
                return GetBattleNearestGameobject(player_ID, cannon_object);
        }
    }

    /// <summary>
    /// The nearest search returns main_object when it finds nothing, so the difference is zero and
    /// normalized gives Vector3.zero. The search runs twice, once for the check and once for the
    /// result.
    /// </summary>
    public static Vector3 GetGameobjectNearestDirection(int player_ID, GameObject main_object)
    {
        if (GetGameobjectNearest(player_ID, main_object) == null)
            return Vector3.zero;
        else
            return (GetGameobjectNearest(player_ID, main_object).transform.position - main_object.transform.position).normalized;
    }

    /// <summary>
    /// Finds the closest player object in range and returns cannon_object when none qualifies.
    /// Entries whose function is missing or is in a motivation reset are skipped and do not count
    /// toward the limit below.
    /// </summary>
    public static GameObject GetBattleNearestGameobject(int player_ID, GameObject cannon_object)
    {

        int nearest_number = 0;

        GameObject nearestEnemy = null;

        float near_minDis = Battle_near_minDis_max;      // targetを狙う際の基準の位置
        float near_Range = Battle_near_Range_Max;        // 一番近いtargetを見つける際の範囲

        foreach (KeyValuePair<int, GameObject> player in BattlePlayerInterface.GetPlayerObjectList())
        {
            if (BattlePlayerInterface.GetPlayerFunctionFromDictionary(player.Key) != null)
            {
                if (!BattlePlayerInterface.GetPlayerFunctionFromDictionary(player.Key).IsPlayerMotivationResetNow())
                {

                    // playerは自分を考慮しない
                    if (PlayerInterface.IsEnemyId(player_ID) || player.Value != BattlePlayerInterface.GetPlayerObjectList()[player_ID])
                    {

                        float distance = Vector3.Distance(cannon_object.transform.position, player.Value.transform.position);

                        // 初めに検索した距離よりちぢめる
                        if (distance <= near_Range && distance < near_minDis)
                        {
                            near_minDis = distance;
                            nearestEnemy = player.Value;
                        }

                    }

                    // 最初に一番近いオブジェクトを探す範囲はプレイヤー数なので、プレイヤー数を探し終えると
                    if (nearest_number >= PlayerInterface.GetPlayerNumbers() - 1)
                    {
                        break;
                    }

                    nearest_number++;


                }
            }
        }


        if (nearestEnemy == null)
            return cannon_object;
        else
            return nearestEnemy;
    }

    /// <summary>
    /// Enemies use the player search; players search the enemy list, using the static Story_*
    /// fields as working state that each call resets first.
    /// </summary>
    public static GameObject GetStoryNearestGameobject(int player_ID, GameObject cannon_object)
    {
        // エネミーならば通常のサーチ
        if (PlayerInterface.IsEnemyId(player_ID))
        {
            return GetBattleNearestGameobject(player_ID, cannon_object);
        }
        else
        {
            Story_nearest_number = 0;
            Story_nearestEnemy = null;

            Story_near_minDis = Story_near_minDis_max;      // targetを狙う際の基準の位置
            Story_near_Range = Story_near_Range_max;        // 一番近いtargetを見つける際の範囲

            if (BattlePlayerInterface.GetEnemyObjectList().Count != 0)
            {
                foreach (GameObject enemy_ in BattlePlayerInterface.GetEnemyObjectList())
                {

                    // The same strictly-closer rule as the battle search; enemies 10000 or more
                    // units away are never picked.
                    float distance = Vector3.Distance(cannon_object.transform.position, enemy_.transform.position);

                    // 初めに検索した距離よりちぢめる
                    if (distance <= Story_near_Range && distance < Story_near_minDis)
                    {
                        Story_near_minDis = distance;
                        Story_nearestEnemy = enemy_;
                    }

                    Story_nearest_number++;
                }
            }

            if (Story_nearestEnemy == null)
                return cannon_object;
            else
                return Story_nearestEnemy;
        }
    }

    /// <summary>
    /// Returns the target offset on one axis, clamped to ±1: a target 5 units to the right gives 1
    /// and one 0.3 to the right gives 0.3. Any key other than x reads y.
    /// </summary>
    public static float GetFloatAimPositionPlus(Vector2 target_position, Vector2 gameobject_position, string XorY)
    {

        float velocity = 0;

        switch (XorY)
        {
            case "x":
                velocity = Mathf.Clamp(target_position.x - gameobject_position.x, -1.0f, 1.0f);
                break;
            case "y":
            default:
                velocity = Mathf.Clamp(target_position.y - gameobject_position.y, -1.0f, 1.0f);
                break;
        }

        return velocity;
    }

    /// <summary>
    /// Returns one component of the unit direction to the target, so unlike GetFloatAimPositionPlus
    /// the size of the offset does not matter; equal positions give 0.
    /// </summary>
    public static float GetfloatAimPositionPlusStraight(Vector3 target_position, Vector3 gameobject_position, string XorY)
    {

        float velocity = 0;
        Vector3 difference = target_position - gameobject_position;

        switch (XorY)
        {
            case "x":
                velocity = difference.normalized.x;
                break;
            case "y":
            default:
                velocity = difference.normalized.y;
                break;
        }

        return velocity;
    }

    /// <summary>
    /// Bullet 0 goes straight back against the incoming velocity. Bullet i of count gets x weight
    /// -(count - i)/count and y weight i/count, so later bullets lean more upward: i = 1 of 4 gives
    /// -0.75 and 0.25.
    /// </summary>
    public static Vector2 GetForceVector2Forward(Entity_Bullet_list.Param param, Vector2 velocity, int number, float count)
    {
        if (number == 0)
        {
            return GetForceVector2ForwardGround(param, -velocity, -1.0f, 0.0f);
        }
        else
        {
            return GetForceVector2ForwardGround(param, -velocity, -(count - number) / count, number / count);
        }
    }

    public static Vector2 GetForceVector2ForwardGround(Entity_Bullet_list.Param param, Vector2 velocity, float plus_velocityX, float plus_velocityY)
    {
        float velocityx_ = 0.0f;

        // The caller passes the negated velocity; a zero x is treated as positive so the fan still
        // gets a horizontal sign.
        if (velocity.x == 0)
        {
            velocityx_ = 1.0f;
        }
        else
        {
            velocityx_ = velocity.x;
        }

        // Only signs of the velocity are used, not its size. Non-straight example: incoming (5,
        // -3) becomes (-5, 3) with signs (-1, 1); weights -0.75 and 0.25 give x = MassScale × 18
        // and y = MassScale × 6.
        if (IsFlightPatternStraight(param.FlightPattern))
            return new Vector2(forward_Straight_vel_X * GetFloatClampOne(velocityx_) * plus_velocityX * GetStraightGravitySpeed(param), forward_Straight_vel_Y * plus_velocityY * GetFloatClampOne(velocity.y)) * GetStraightGravitySpeed(param);
        else
            return new Vector2(param.MassScale * GetFloatClampOne(velocityx_) * plus_velocityX * forward_default_vel, param.MassScale * GetFloatClampOne(velocity.y) * plus_velocityY * forward_default_vel);
    }

    public static Vector2 GetForceVector2ScatterGround(Entity_Bullet_list.Param param, Vector2 velocity, int number, float count)
    {

        // Builds a symmetric fan over the ground. With an even count the pairs sit half a step off
        // centre; with an odd count bullet 0 takes the centre and later pairs mirror each other on
        // x.
        if (count % 2.0f == 0.0f)
        {
            // 偶数だったら
            if (number % 2 == 0)
            {
                // Even count, bullet 0: the angle step is 360/((count + 1) × 3.5) degrees and the
                // angle is (1 - 0.5) steps. For count 2 that is 0.5 × 34.3 ≈ 17° on the right, and
                // bullet 1 mirrors it on the left.
                return GetForceVector2ScatGround(param, number + 1, count + 1, -0.5f, 1.0f, GetFloatClampOne(velocity.y));
            }
            else
            {
                return GetForceVector2ScatGround(param, number, count + 1, -0.5f, -1.0f, GetFloatClampOne(velocity.y));
            }
        }
        else
        {

            // 偶数だったら
            if (number % 2 == 0)
            {
                // Odd count: bullet 0 passes -1, which makes the angle 0 (straight along y).
                // Bullets 1 and 2 both land on one step, 2 mirrored to the left; for count 3 the
                // step is 360/10.5 ≈ 34°.
                return GetForceVector2ScatGround(param, number - 1, count, 0.0f, -1.0f, GetFloatClampOne(velocity.y));
            }
            else
            {
                return GetForceVector2ScatGround(param, number, count, 0.0f, 1.0f, GetFloatClampOne(velocity.y));
            }

        }



    }

    /// <summary>
    /// The wall version of the fan: the same pairing, but the fan opens along x against the
    /// incoming horizontal velocity and its pairs mirror each other on y.
    /// </summary>
    public static Vector2 GetForceVector2ScatterWall(Entity_Bullet_list.Param param, Vector2 velocity, int number, float count)
    {

        // X方向とY方向

        if (count % 2.0f == 0.0f)
        {
            // 偶数だったら
            if (number % 2 == 0)
            {
                return GetForceVector2ScatWall(param, number + 1, count + 1, -0.5f, GetFloatClampOne(velocity.x), 1.0f);
            }
            else
            {
                return GetForceVector2ScatWall(param, number, count + 1, -0.5f, GetFloatClampOne(velocity.x), -1.0f);
            }
        }
        else
        {

            // 偶数だったら
            if (number % 2 == 0)
            {
                return GetForceVector2ScatWall(param, number - 1, count, 0.0f, GetFloatClampOne(velocity.x), 1.0f);
            }
            else
            {
                return GetForceVector2ScatWall(param, number, count, 0.0f, GetFloatClampOne(velocity.x), -1.0f);
            }

        }

    }

    /// <summary>
    /// The same pairing as the ground fan for enemy shots, using force_y as the speed.
    /// </summary>
    public static Vector2 GetForceVector2ScatEnemy(float force_x, float force_y, int number, float count, float Xpos = 1.0f, float Ypos = 1.0f)
    {
        if (count % 2.0f == 0.0f)
        {

            // 偶数だったら
            if (number % 2 == 0)
            {
                return GetForceVector2ScatEnemyShot(force_y, number + 1, count + 1, -0.5f, 1.0f);
            }
            else
            {
                return GetForceVector2ScatEnemyShot(force_y, number, count + 1, -0.5f, -1.0f);
            }
        }
        else
        {

            // 偶数だったら
            if (number % 2 == 0)
            {
                return GetForceVector2ScatEnemyShot(force_y, number - 1, count, 0.0f, -1.0f);
            }
            else
            {
                return GetForceVector2ScatEnemyShot(force_y, number, count, 0.0f, 1.0f);
            }

        }
    }

    /// <summary>
    /// Xpos mirrors x; y takes no sign flip, so the fan opens toward positive y for a positive
    /// powerY.
    /// </summary>
    public static Vector2 GetForceVector2ScatEnemyShot(float powerY, float number, float count, float plus_angle_per = 0.0f, float Xpos = 1.0f)
    {
        return new Vector2(Xpos * powerY * GetFloatForceScatSin(number, count, plus_angle_per), powerY * GetFloatForceScatCos(number, count, plus_angle_per));
    }

    public static Vector2 GetForceVector2CircleEnemy(GameObject shoot_object, int number, float count, float plus_angle = 0)
    {
        return GetForceVector2Circle(BattlePlayerInterface.GetBulletParamFromDictionary(shoot_object), number, count, plus_angle);
    }

    /// <summary>
    /// Ypos carries the sign of the incoming vertical velocity and is negated, so a falling bullet
    /// (negative y) fans upward.
    /// </summary>
    public static Vector2 GetForceVector2ScatGround(Entity_Bullet_list.Param param, float number, float count, float plus_angle_per = 0.0f, float Xpos = 1.0f, float Ypos = 1.0f)
    {
        if (IsFlightPatternStraight(param.FlightPattern))
        {
            return new Vector2(Xpos * scat_straight_vel * GetFloatForceScatSin(number, count, plus_angle_per) * GetStraightGravitySpeed(param), -Ypos * scat_straight_vel * GetFloatForceScatCos(number, count, plus_angle_per)) * GetStraightGravitySpeed(param);
        }
        else
        {
            return new Vector2(Xpos * scat_default_vel * GetFloatForceScatSin(number, count, plus_angle_per), -Ypos * scat_default_vel * GetFloatForceScatCos(number, count, plus_angle_per));
        }
    }

    /// <summary>
    /// Xpos carries the sign of the incoming horizontal velocity and is negated, so the fan opens
    /// back toward the side the bullet came from.
    /// </summary>
    public static Vector2 GetForceVector2ScatWall(Entity_Bullet_list.Param param, float number, float count, float plus_angle_per = 0.0f, float Xpos = 1.0f, float Ypos = 1.0f)
    {
        if (IsFlightPatternStraight(param.FlightPattern))
        {
            return new Vector2(-Xpos * scat_straight_vel * GetFloatForceScatCos(number, count, plus_angle_per) * GetStraightGravitySpeed(param), Ypos * scat_straight_vel * GetFloatForceScatSin(number, count, plus_angle_per) * GetStraightGravitySpeed(param));
        }
        else
        {
            return new Vector2(-Xpos * scat_default_vel * GetFloatForceScatCos(number, count, plus_angle_per), Ypos * scat_default_vel * GetFloatForceScatSin(number, count, plus_angle_per));
        }
    }

    /// <summary>
    /// Turns a param's gravity scale into a speed factor; a negative scale gives a negative factor,
    /// and a scale of 0 gives infinity under float division.
    /// </summary>
    public static float GetStraightGravitySpeed(Entity_Bullet_list.Param param)
    {

        // 2.0f / -0.001f = -2000.0f
        // 2.0f / -0.005f = -400.0f

        // 2.0f / -0.002f = -1000.0f
        // 2.0f / -0.0005f = -4000.0f

        return 2.0f / param.GravityScale;

    }


    // force計算 (number-count)
    static float GetFloatForceScatCos(float number, float count, float plus_angle_per = 0.0f)
    {
        // Scatter angles are spread over count × 3.5 steps instead of count, so a fan covers only
        // about 103 degrees; (number + 1)/2 makes mirrored pairs share one step.
        return Mathf.Cos(GetFloatForceCircleStandard((number + 1.0f) / 2.0f, count * 3.5f) + GetFloatForceCirclePercent(count * 3.5f, plus_angle_per));
    }
    static float GetFloatForceScatSin(float number, float count, float plus_angle_per = 0.0f)
    {
        return Mathf.Sin(GetFloatForceCircleStandard((number + 1.0f) / 2.0f, count * 3.5f) + GetFloatForceCirclePercent(count * 3.5f, plus_angle_per));
    }
    /// <summary>
    /// Circle angles: number/count of a full turn plus plus_angle_per of one step, in radians.
    /// </summary>
    static float GetFloatForceCircleCos(int number, float count, float plus_angle_per = 0.0f)
    {
        return Mathf.Cos(GetFloatForceCircleStandard(number, count) + GetFloatForceCirclePercent(count, plus_angle_per));
    }
    static float GetFloatForceCircleSin(int number, float count, float plus_angle_per = 0.0f)
    {
        return Mathf.Sin(GetFloatForceCircleStandard(number, count) + GetFloatForceCirclePercent(count, plus_angle_per));
    }
    static float GetFloatForceCircleStandard(float number, float count)
    {
        return (number / count) * 360 * Mathf.Deg2Rad;
    }
    static float GetFloatForceCirclePercent(float count, float plus_angle_per = 1.0f)
    {
        return (1.0f / count) * 360 * Mathf.Deg2Rad * plus_angle_per;
    }

    /// <summary>
    /// A sign function that, unlike Mathf.Sign, returns 0 for 0.
    /// </summary>
    static float GetFloatClampOne(float math)
    {
        if (math < 0)
            return -1;
        if (math > 0)
            return 1;
        else
            return 0;
    }
    /// <summary>
    /// A square root that keeps the sign: -9 gives -3 and 4 gives 2.
    /// </summary>
    static float GetFloatForceCircle(float math)
    {
        if (math < 0)
            return -Mathf.Sqrt(Mathf.Abs(math));
        else
            return Mathf.Sqrt(Mathf.Abs(math));
    }

    // その場で実行されるGetForce
    static float GetForceX(float number, float currentForceX, float plusForceX, float direction_x, bool isStraight = false)
    {
        // With isStraight set the direction is ignored and the force keeps its own sign.
        if (isStraight)
            return currentForceX + number * plusForceX;
        else
            return (currentForceX + number * plusForceX) * direction_x;
    }

    static float GetForceY(float number, float currentForceY, float plusForceY)
    {
        return currentForceY + number * plusForceY;
    }


    // Physics -----------------------------------------------------------------------------------
    public static Vector2 GetVelocityLimit(Vector3 object_vel)
    {
        // Clamps each axis to ±100 separately, so a diagonal speed can still reach about 141; z is
        // dropped.
        return new Vector2(Mathf.Clamp(object_vel.x, -object_velocity_limit, object_velocity_limit), Mathf.Clamp(object_vel.y, -object_velocity_limit, object_velocity_limit));
    }

    public static bool IsGyroForceMax(Vector3 object_vel, Vector3 start_vel, float maxper)
    {
        // Compares summed axis sizes: a velocity of (3, 4) sums to 7, above (2, 1) × 1.5 = 4.5, so
        // it returns true.
        if (Mathf.Abs(object_vel.x) + Mathf.Abs(object_vel.y) > Mathf.Abs(start_vel.x * maxper) + Mathf.Abs(start_vel.y * maxper))
            return true;
        else
            return false;

    }

    public static Vector2 GetVectorPlusGyroForce(Vector3 object_vel, float upper)
    {
        return new Vector2(object_vel.x * upper, object_vel.y * upper);
    }

    /// <summary>
    /// Clamps each axis to its own start size times maxper: start (2, 1) with maxper 1.5 keeps x
    /// within ±3 and y within ±1.5.
    /// </summary>
    public static Vector2 GetVectorChangeGyroForce(Vector3 object_vel, Vector3 start_vel, float maxper)
    {
        Vector2 start_vel_abs = new Vector2(Mathf.Abs(start_vel.x), Mathf.Abs(start_vel.y));

        return new Vector2(Mathf.Clamp(object_vel.x, -start_vel_abs.x * maxper, start_vel_abs.x * maxper), Mathf.Clamp(object_vel.y, -start_vel_abs.y * maxper, start_vel_abs.y * maxper));
    }

    public static float GetFloatObjectLimitUpperY()
    {
        return paste_limit_upper_y;
    }

    public static float GetFloatObjectLimitDownerY()
    {
        return paste_limit_downer_y;
    }

    // icon -------------------------------------------------------

    public static bool IsIconEffectEnable(string object_flightPattern, bullet_control.NOW_FUNCTION_MODE functionmode)
    {

        // Scatter-capable patterns show the icon only outside Scat mode; the group below always
        // shows it; Straight, Arc, transform, paste and cartridge patterns, and any unknown
        // pattern, never do.
        switch (object_flightPattern)
        {
            case "Forward_off":
            case "Forward_on":

            case "Scatter_off":
            case "Scatter_on":

            case "Scatter_fix":
            case "Forward_fix":

            case "Scatter_cartridge_one":
            case "Scatter_cartridge_all":

            case "BlazeParachute":
            case "BlazeRocket":
            case "BlazeSide":
            case "BlazeDiagonal":
            case "BlazeScatter":
            case "BlazeAbove":

            case "BlazeFireworks":

            case "Fireworks":
            case "Rocket":
            case "Parachute":
            case "ParachuteSide":

            case "RocketFireworks":
            case "StraightFireworks":
            case "ArcFireworks":

            case "Upper":
            case "Fast":

                if (functionmode == bullet_control.NOW_FUNCTION_MODE.Scat)
                    return false;
                else
                    return true;

            case "ArcSplit":
            case "StraightSplit":

            case "Rising":
            case "BobbleRising":

            case "Bound":

            case "Boomerang":
            case "StraightGyro":
            case "Reflection":
            case "StraightSpear":
            case "Swing":
            case "PeparSwing":

            case "Landmine":
            case "RocketTracking":

            case "ArcStamp":

            case "StraightPaste":
            case "StraightRightAngle":
                return true;

            case "Straight":
            case "Arc":

            case "Transform":
            case "TransformBound":

            case "ArcPaste":
            case "UpperPaste":

            case "PaperCartridge":
            case "Cartridge":

            default:
                return false;
        }
    }

    public static string GetIconEffectChangeIconName(string icon_name)
    {
        // TransformBound uses the Transform icon; all other names pass through unchanged.
        switch (icon_name)
        {
            case "TransformBound":
                return "Transform";

            default:
                return icon_name;
        }
    }

    // crash_effect -------------------------------------------------------

    public static bool IsCrashEffectEnable(string object_flightPattern, bullet_control.NOW_FUNCTION_MODE functionmode)
    {

        // Mostly the opposite of IsIconEffectEnable: scatter-capable patterns show the crash
        // effect only in Scat mode, cartridge and transform patterns never do, and unknown
        // patterns default to true.
        switch (object_flightPattern)
        {
            case "Arc":
            case "Straight":
                return true;

            case "Forward_off":
            case "Forward_on":

            case "Scatter_off":
            case "Scatter_on":

            case "Scatter_fix":
            case "Forward_fix":

            case "Scatter_cartridge_one":
            case "Scatter_cartridge_all":

            case "BlazeParachute":
            case "BlazeRocket":
            case "BlazeSide":
            case "BlazeDiagonal":
            case "BlazeScatter":
            case "BlazeAbove":

            case "BlazeFireworks":

            case "ArcFireworks":
            case "StraightFireworks":
            case "Fireworks":
            case "Rocket":
            case "Parachute":
            case "ParachuteSide":
            case "RocketFireworks":

            case "Upper":
            case "Fast":

                if (functionmode == bullet_control.NOW_FUNCTION_MODE.Scat)
                    return true;
                else
                    return false;

            case "Rising":
            case "BobbleRising":

            case "Bound":

            case "Boomerang":
            case "StraightGyro":
            case "StraightBig":
            case "Reflection":
            case "StraightSpear":
            case "Swing":
            case "PeparSwing":

            case "ArcSplit":
            case "StraightSplit":

            case "Landmine":
            case "RocketTracking":

            case "ArcStamp":

            case "StraightPaste":
            case "StraightRightAngle":
                return true;

            case "PaperCartridge":
            case "Cartridge":

            case "TransformBound":
            case "Transform":
                return false;

            default:
                return true;
        }
    }

}
