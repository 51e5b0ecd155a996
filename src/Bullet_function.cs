/*
 * Runs the behaviour of one bullet, and of the cartridge it later becomes, according to a
 * flight-pattern string such as "Blaze...", "Paste", "Swing" or "Transform". SetUseObjectConfig
 * must run first: it stores the bullet_control, Rigidbody2D and param that the other hooks use,
 * and it builds Attack_spawn_objects from the inspector list. After that, the start, moving and
 * touch hooks for the bullet phase and the cartridge phase each switch on the pattern string. Most
 * of them end in SetUseObjectFunction, in the spawn helpers, or in a state change on
 * bullet_control. All modes share one timer, one one-shot flag and one counter, and
 * ResetNowfunction clears them. The closing members create and release the outline, icon, ghost
 * and crash effects attached to the bullet.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bullet_function : MonoBehaviour
{
    /// <summary>
    /// Key handed to SetForceObjectOnlySplit when a Splited or Swing bullet touches something;
    /// SetSplitedKey replaces it.
    /// </summary>
    string now_function_key = "z";
    [SerializeField]
    private float draw_time = 1.5f;
    [SerializeField]
    private int blaze_limit = 3;
    /// <summary>
    /// Delay before Rocket and RocketFireworks fire; it is also the delay before any Blaze mode
    /// arms.
    /// </summary>
    private readonly float rocket_time_start = 1f;
    private readonly float RocketTracking_time_start = 0.3f;
    /// <summary>
    /// Delay before a paste-type cartridge sticks. SetUseObjectConfig lowers it to draw_time when
    /// draw_time is shorter.
    /// </summary>
    private float paste_time = 1.2f;
    /// <summary>
    /// Swing offset factor that SetVectorSwing applies to start_velocity. The start hook uses half
    /// of it; each later swing uses the full value with alternating sign.
    /// </summary>
    private float swing_float = 0.5f;
    private float swing_float_time = 1.2f;
    /// <summary>
    /// Toggled by SetFunctionSwing on each swing. It starts true, so the first toggle gives the
    /// negative offset.
    /// </summary>
    private bool swing_mode = true;
    private float boomerang_time = 0.75f;
    private float RightAngle_time = 0.10f;
    /// <summary>
    /// Interval between gyro speed-up steps; 1.2 is the step factor and 3 is the cap relative to
    /// start_velocity.
    /// </summary>
    private float gyro_speed_up_time = 0.12f;
    private float gyro_speed_up_per = 1.2f;
    private float gyro_speed_up_max_per = 3f;
    /// <summary>
    /// Copy of the inspector spawn list taken in SetUseObjectConfig. SetConfigListAdd rebuilds
    /// Attack_spawn_objects from it each time.
    /// </summary>
    private List<GameObject> start_spawn_objects = new List<GameObject>();
    private bullet_control bullet_control_;
    private Rigidbody2D rigidbody_;
    private Entity_Bullet_list.Param param_;
    private SpriteRenderer spriteRenderer_;
    [SerializeField]
    private List<GameObject> Attack_spawn_objects;
    [SerializeField]
    private GameObject Helper_spawn_object;
    [SerializeField]
    private int now_function_limit = 0;
    [SerializeField]
    private float plus_angle_default;
    /// <summary>
    /// Angle offset passed with every spawn. BlazeFireworks changes it by plus_angle_default per
    /// burst, and SetPlusAngle restores the default.
    /// </summary>
    private float plus_angle = 0f;
    /// <summary>
    /// Object spawned once as a cartridge by Transform patterns. It is taken from the front of
    /// start_spawn_objects and set to null after use.
    /// </summary>
    private GameObject Transform_spawn_object;
    /// <summary>
    /// Non-null after SetEnemyBodyAttack, which makes IsEnemyBodyAttack true. That changes touch
    /// handling and makes the cartridge phase re-show this object and destroy the bullet.
    /// </summary>
    private GameObject Transform_enemy_object;
    private Vector2 Transform_enemy_object_size;
    private Vector3 Transform_enemy_object_start_position;
    /// <summary>
    /// Timer shared by every mode. Each mode adds Time.deltaTime to it and resets it at its own
    /// thresholds, so only one mode can use it at a time.
    /// </summary>
    private float now_function_time;
    /// <summary>
    /// One-shot flag whose meaning depends on the mode: rocket has fired, blaze has armed, landmine
    /// is planted, stamp has dropped, or a straight turn is done.
    /// </summary>
    private bool now_function_bool;
    /// <summary>
    /// Index of the next entry in Attack_spawn_objects for SetSpawnBullet. It also counts Blaze
    /// bursts, homing steps and Transform uses.
    /// </summary>
    private int now_function_count;
    /// <summary>
    /// Target count for Blaze and scatter modes, set in SetUseObjectConfig from either the spawn
    /// list size or blaze_limit.
    /// </summary>
    private int now_function_limited;
    /// <summary>
    /// Velocity recorded at start. Swing offsets are computed from it and the gyro cap is measured
    /// against it.
    /// </summary>
    private Vector2 start_velocity;
    private string config_hitpoint;
    private GameObject BulletEffect_spawned;
    private GameObject SubBulletEffect_spawned;
    private GameObject CrashEffect_spawned;
    private GameObject IconEffect_spawned;
    private GameObject GhostEffect_spawned;

    public int GetNowSpawnCount()
    {
        return Attack_spawn_objects.Count;
    }
    /// <summary>
    /// Remaining uses for the current mode. For example, with now_function_limited 3 and
    /// now_function_count 1, it returns 2.
    /// </summary>
    public int GetNowFunctionRemain()
    {
        return now_function_limited - now_function_count;
    }
    /// <summary>
    /// Clears the current list before pointing Attack_spawn_objects at the new one.
    /// </summary>
    public void ResetSpawnList(List<GameObject> new_spawn_objects)
    {
        Attack_spawn_objects.Clear();
        Attack_spawn_objects = new_spawn_objects;
    }
    /// <summary>
    /// Restarts the timer and flag. Scatter_cartridge_one keeps now_function_count, so its
    /// one-at-a-time spawning carries on where it stopped. Every other pattern, including
    /// BlazeFireworks, also restores plus_angle and restarts the count.
    /// </summary>
    public void ResetNowfunction(string hitpoint)
    {
        now_function_time = 0;
        now_function_bool = false;
        switch (hitpoint)
        {
            case "Scatter_cartridge_one":
                break;
            case "BlazeFireworks":
                SetPlusAngle();
                now_function_count = 0;
                break;
            default:
                SetPlusAngle();
                now_function_count = 0;
                break;
        }
    }
    /// <summary>
    /// Restores the spawn angle to the inspector default. This undoes the shifts BlazeFireworks
    /// makes between bursts.
    /// </summary>
    public void SetPlusAngle()
    {
        plus_angle = plus_angle_default;
    }
    /// <summary>
    /// Marks this bullet as a thrown enemy body. The size comes from this object's BoxCollider2D,
    /// and the position is where the bullet is now. StraightBig later reads both values, and
    /// SetEnemyBodyRespawn brings the stored object back.
    /// </summary>
    public void SetEnemyBodyAttack(GameObject Enemy_object)
    {
        Transform_enemy_object = Enemy_object;
        Transform_enemy_object_size = GetComponent<BoxCollider2D>().size;
        Transform_enemy_object_start_position = transform.position;
    }
    /// <summary>
    /// Must be called before any other hook, because it stores control, rigidbody and param, which
    /// nearly every method dereferences. It snapshots the spawn list first, since SetConfigListAdd
    /// and the Transform cases read that snapshot.
    /// </summary>
    public void SetUseObjectConfig(string hitpoint, bullet_control control, Entity_Bullet_list.Param param, Rigidbody2D rigidbody,bool IsEnemy=false)
    {
        start_spawn_objects = new List<GameObject>(Attack_spawn_objects);
        bullet_control_ = control;
        rigidbody_ = rigidbody;
        param_ = param;
        SetPlusAngle();
        config_hitpoint = hitpoint;
        // Unlisted patterns return at once and keep the inspector list and limits. The listed
        // cases resize the spawn list, set limits, or adjust timers and bounce counts.
        switch (hitpoint)
        {
            default: return;
            case "Scatter_off":
            case "Forward_off":
            case "Fireworks":
            case "RocketFireworks":
            case "StraightFireworks":
            case "ArcFireworks":
                SetConfigListAdd(IsEnemy);
                // Fireworks-style patterns fire the whole rebuilt list, so the limit equals its
                // size.
                now_function_limited = Attack_spawn_objects.Count;
                break;
            case "Scatter_cartridge_one":
                now_function_limited = Attack_spawn_objects.Count;
                break;
            case "Parachute":
            case "ParachuteSide":
                SetConfigListAdd(IsEnemy);
                break;
            case "BlazeParachute":
            case "BlazeRocket":
            case "BlazeSide":
            case "BlazeAbove":
            case "BlazeDiagonal":
                SetConfigListAdd(IsEnemy);
                now_function_limited = Attack_spawn_objects.Count;
                // draw_time is overwritten in place, so Blaze spawn intervals and homing use the
                // adjusted value from here on.
                draw_time = ObjectFunctionInterface.GetFloatCountChangeFunctionLimit(draw_time, IsEnemy);
                break;
            case "BlazeScatter":
            case "BlazeFireworks":
                SetConfigListAdd(IsEnemy);
                // BlazeScatter and BlazeFireworks count bursts, not list entries, so they use
                // blaze_limit as the count.
                now_function_limited = blaze_limit;
                break;
            case "ArcSplit":
            case "StraightSplit":
                // Runs once, adding one more copy of the first entry; the list must not be empty.
                for (int i = 0; i < 1; i++)
                {
                    Attack_spawn_objects.Add(Attack_spawn_objects[0]);
                }
                break;
            case "Straight":
            case "Boomerang":
            case "StraightGyro":
                // One more than the inspector limit, adjusted by ObjectFunctionInterface for enemy
                // shooters.
                bullet_control_.bound_count_limit = ObjectFunctionInterface.GetIntCountChangeFunctionLimit(now_function_limit + (1), IsEnemy);
                break;
            case "Bound":
            case "Reflection":
                // Bounce count for bounce-type patterns comes from blaze_limit, not
                // now_function_limit.
                bullet_control_.bound_count_limit = ObjectFunctionInterface.GetIntCountChangeFunctionLimit(blaze_limit, IsEnemy);
                break;
            case "Transform":
                // Moves the first snapshot entry out as the transform object. Later rebuilds
                // through SetConfigListAdd use only the remaining entries, while
                // Attack_spawn_objects keeps it until rebuilt.
                Transform_spawn_object = start_spawn_objects[0];
                start_spawn_objects.RemoveAt(0);
                break;
            case "TransformBound":
                Transform_spawn_object = start_spawn_objects[0];
                start_spawn_objects.RemoveAt(0);
                bullet_control_.bound_count_limit = ObjectFunctionInterface.GetIntCountChangeFunctionLimit(blaze_limit, IsEnemy);
                break;
            case "ArcPaste":
            case "PillarPaste":
            case "BedPaste":
                // paste_time is only ever lowered. For example, a draw_time of 1.0 gives a paste
                // delay of 1.0, while a draw_time of 1.5 leaves it at 1.2.
                if (draw_time < paste_time)
                {
                    paste_time = draw_time;
                }
                break;
            case "StraightPaste":
                if (draw_time < paste_time)
                {
                    paste_time = draw_time;
                }
                // Sets the bounce limit to -1 for StraightPaste.
                bullet_control_.bound_count_limit = -1;
                break;
            case "Swing":
                // Caps the swing interval at draw_time.
                if (swing_float_time > draw_time)
                {
                    swing_float_time = draw_time;
                }
                break;
            case "Landmine":
                draw_time = ObjectFunctionInterface.GetFloatCountChangeFunctionLimit(draw_time, IsEnemy);
                break;
        }
    }
    /// <summary>
    /// Removes entries other than index 0 as the loop walks the list. SetConfigListAdd then clears
    /// the list and rebuilds it from start_spawn_objects, so the final contents come from that
    /// rebuild.
    /// </summary>
    private void SetConfigListReset()
    {

        for (int i = 0; i < Attack_spawn_objects.Count; i++)
        {
            if (i != 0)
            {
                Attack_spawn_objects.RemoveAt(i);
            }
        }
        SetConfigListAdd();
    }
    /// <summary>
    /// Rebuilds Attack_spawn_objects to the adjusted limit from the snapshot. start_spawn_objects
    /// must not be empty, because its count is a divisor.
    /// </summary>
    private void SetConfigListAdd(bool IsEnemy = false)
    {
        int limit = ObjectFunctionInterface.GetIntCountChangeFunctionLimit(now_function_limit, IsEnemy);
        // Integer division. For example, a limit of 6 over 3 snapshot entries gives blocks of 2.
        int offset = limit / start_spawn_objects.Count;
        int count = 0;
        int offset_count = offset;
        Attack_spawn_objects.Clear();
        for (int i = 0; i < limit; i++)
        {
            switch (config_hitpoint)
            {
                // Grouped patterns fill consecutive blocks. With limit 6 and entries A,B,C, offset
                // is 2: i=2 moves to B and i=4 to C, giving A,A,B,B,C,C. The count never passes
                // the last index.
                case string scatter when scatter == "Scatter_off" || scatter == "BlazeScatter" || scatter == "Transform" || scatter == "TransformBound" || scatter == "Bound" || scatter == "Reflection":
                    if (i >= offset_count)
                    {
                        offset_count += offset;
                        if (count < start_spawn_objects.Count - (1)) { count++; }
                    }
                    break;
                default:
                    // The other patterns cycle through the entries: limit 6 over A,B,C gives
                    // A,B,C,A,B,C. With a single entry, count stays 0 and every slot repeats it.
                    if (start_spawn_objects.Count != (1))
                    {
                        if (i < start_spawn_objects.Count) { count = i; }
                        else { count = i % start_spawn_objects.Count; }
                    }
                    break;
            }
            Attack_spawn_objects.Add(start_spawn_objects[count]);
        }
    }
    /// <summary>
    /// First frame of the bullet phase. Patterns not listed return without change.
    /// </summary>
    public void SetStartBulletFunction(int playerID_, string hitpoint, bullet_control.NOW_FUNCTION_MODE function_mode)
    {
        switch (hitpoint)
        {
            default:
                return;
            case "StraightGyro":
                // Remembers the launch velocity and then slows the bullet to a tenth of it. For
                // example, (10,0) becomes (1,0). The gyro steps then build speed back up relative
                // to (10,0).
                SetStartVector(rigidbody_.velocity);
                rigidbody_.velocity = start_velocity * 0.1f;
                break;
            case "Transform": goto case "TransformBound";
            case "TransformBound":
                // Enemy shooters skip this; their transform happens on touch.
                if (playerID_ == PlayerInterface.GetEnemyId())
                {
                    break;
                }
                else
                if (Attack_spawn_objects.Count == 0)
                {
                    // With nothing to spawn, the bullet is switched to a plain Arc flight.
                    bullet_control_.SetChangeFlightPattern("Arc");
                }
                else
                if (function_mode == bullet_control.NOW_FUNCTION_MODE.Ready)
                {
                    // In Ready mode the bullet spawns its first list entry and removes itself
                    // straight away.
                    SetSpawnBullet(playerID_, param_, rigidbody_.velocity, hitpoint);
                    bullet_control_.SetDestroy();
                }
                break;
            case "Swing":
                SetStartVector(rigidbody_.velocity);
                // The first swing uses half the offset, so the following full-offset swings
                // alternate evenly around it.
                SetVectorSwing(rigidbody_, swing_float / 2, hitpoint);
                break;
            case "Cartridge": goto case "PaperCartridge";
            case "PaperCartridge":
                bullet_control_.SetCartridgeFromBullet();
                // The extra velocity from GetPaperCartridgeVelocity is added to the current
                // velocity after the bullet becomes a cartridge.
                bullet_control_.SetChangeVelocity(rigidbody_.velocity + PickUpInterface.GetPaperCartridgeVelocity(rigidbody_.velocity));
                break;
            case "PeparSwing":
                ObjectFunctionInterface.SetNewVelocityBullet(playerID_, gameObject, param_, rigidbody_);
                // Scales x by draw_time and halves y. For example, with draw_time 1.5, (4,6)
                // becomes (6,3). The result is then stored as start_velocity for the swing
                // offsets.
                rigidbody_.velocity = new Vector2(rigidbody_.velocity.x * draw_time, rigidbody_.velocity.y / 2);
                SetStartVector(rigidbody_.velocity);
                SetVectorSwing(rigidbody_, swing_float / 2, hitpoint);
                break;
        }
    }
    public void SetSplitedKey(string key)
    {
        now_function_key = key;
    }
    public void SetStartVector(Vector2 velocity)
    {
        start_velocity = velocity;
    }
    /// <summary>
    /// Called every frame in the bullet phase, with the same pattern string. Most cases advance the
    /// shared timer and call SetUseObjectFunction when a threshold passes.
    /// </summary>
    public void SetMovingBulletFunction(int playerID_, string hitpoint, bullet_control.NOW_FUNCTION_MODE functionmode)
    {
        switch (hitpoint)
        {
            default:
                return;
            case "StraightGyro":
                // Speeds up only while the bullet still counts as straight-moving, at one step per
                // 0.12 s.
                if (ObjectFunctionInterface.IsKeepStraightRigidbody(rigidbody_))
                {
                    now_function_time += Time.deltaTime;
                    if (now_function_time > gyro_speed_up_time)
                    {
                        SetUseObjectFunction(playerID_, hitpoint);
                        now_function_time = 0;
                    }

                }
                break;
            case "Fireworks":
                // Bursts once the bullet starts descending. The burst switches the mode to Flat,
                // so the Ready condition fails on later frames.
                if (PickUpInterface.GetBoolVelocityDowm(rigidbody_.velocity)
                    && functionmode == bullet_control.NOW_FUNCTION_MODE.Ready)
                {
                    SetUseObjectFunction(playerID_, hitpoint);
                }
                break;
            case "Rocket":
                // Fires after 1 s, then homes. RocketTracking uses 0.3 s and ignores the function
                // mode by always passing Ready.
                SetRocket(playerID_, hitpoint, rocket_time_start, functionmode);
                SetHoming(playerID_);
                break;
            case "RocketTracking":
                SetRocket(playerID_, hitpoint, RocketTracking_time_start, bullet_control.NOW_FUNCTION_MODE.Ready);
                SetHoming(playerID_);
                break;
            case "RocketFireworks":
                SetRocket(playerID_, hitpoint, rocket_time_start, functionmode);
                break;
            case "BlazeParachute": goto case "BlazeAbove";
            case "BlazeRocket": goto case "BlazeAbove";
            case "BlazeSide": goto case "BlazeAbove";
            case "BlazeScatter": goto case "BlazeAbove";
            case "BlazeFireworks": goto case "BlazeAbove";
            case "BlazeAbove": goto case "BlazeDiagonal";
            case "BlazeDiagonal":
                // While armed and bursts remain, velocity, gravity and mass are reset every frame,
                // so the bullet hangs in place during the bursts.
                if (now_function_bool && now_function_count < now_function_limited)
                {
                    SetVeloctiyOff(rigidbody_);
                }
                // The spawn step runs before the cartridge check, so the frame that fires the
                // final burst also turns the bullet into a cartridge.
                SetMovingBlazeFunction(playerID_, hitpoint, functionmode);
                SetMovingBlazeCartridge(hitpoint);
                break;
            case "Swing":
            case "PeparSwing":
                {
                    // Swings every swing_float_time/2 seconds. For example, a swing_float_time of
                    // 1.2 gives a swing every 0.6 s.
                    now_function_time += Time.deltaTime;
                    if ((now_function_time > swing_float_time / 2))
                    {
                        SetUseObjectFunction(playerID_, hitpoint);
                        now_function_time = 0;
                    }
                    break;
                }
            case "Parachute": goto case "ParachuteSide";
            case "ParachuteSide":
                // Drops one list entry every draw_time/list size seconds. For example, 1.5 s over
                // 3 entries gives a drop every 0.5 s.
                if (functionmode == bullet_control.NOW_FUNCTION_MODE.Ready)
                {
                    now_function_time += Time.deltaTime;
                    if (now_function_time > (draw_time / GetNowSpawnCount()))
                    {
                        SetUseObjectFunction(playerID_, hitpoint);
                        now_function_time = 0;
                    }
                }
                break;
            case "Boomerang":
                // After 0.75 s the velocity is renewed once, and SetFunctionTimeOff stops the
                // timer. A gravity change from straight flight also ends the mode early.
                if (!now_function_bool)
                {
                    now_function_time += Time.deltaTime;
                    if (now_function_time > boomerang_time)
                    {
                        SetUseObjectFunction(playerID_, hitpoint);
                    }
                }
                // Called every frame, so a gravity change from straight flight sets the flag and
                // stops both timed turns.
                SetStraightFunctionEnable();
                break;
            case "StraightRightAngle":
                if (!now_function_bool)
                {
                    now_function_time += Time.deltaTime;
                    if (now_function_time > RightAngle_time)
                    {
                        SetUseObjectFunction(playerID_, hitpoint);
                    }
                }
                SetStraightFunctionEnable();
                break;
            case "StraightBig":
                // Uses the size and start position recorded by SetEnemyBodyAttack, together with
                // the current position; these stay zero if that method was never called.
                ObjectFunctionInterface.SetMovingObjectOnlyStraightBig(spriteRenderer_, bullet_control_, Transform_enemy_object_size, Transform_enemy_object_start_position, transform.position);
                break;
            case "BobbleRising":
                // Renews the rising velocity on every frame.
                SetUseObjectFunction(playerID_, hitpoint);
                break;
            case "Landmine":
                // Counts only after a touch has planted the mine. Once draw_time has passed, every
                // later frame makes it a cartridge and sets the cartridge velocity.
                if (now_function_bool)
                {
                    now_function_time += Time.deltaTime;
                    if (now_function_time > draw_time)
                    {
                        bullet_control_.SetCartridgeFromBullet();
                        bullet_control_.SetChangeVelocity(PickUpInterface.GetPaperCartridgeVelocity(rigidbody_.velocity));
                    }
                }
                break;
            case "ArcStamp":
                // After draw_time the bullet is pushed straight down once; the flag stops any
                // further pushes.
                if (!now_function_bool)
                {
                    now_function_time += Time.deltaTime;
                    if (now_function_time > draw_time)
                    {
                        // Direction -1 passed to GetForceVector2ToVertical gives the downward
                        // push.
                        bullet_control_.SetChangeVelocity(ObjectFunctionInterface.GetForceVector2ToVertical(param_, -1));
                        now_function_bool = true;
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Disables the timed straight modes once the rigidbody's gravity no longer matches the
    /// straight-flight value.
    /// </summary>
    private void SetStraightFunctionEnable()
    {
        if (rigidbody_.gravityScale != ObjectFunctionInterface.GetStraightGravity())
        {
            SetFunctionTimeOff();
        }
    }
    /// <summary>
    /// Zeroes the timer and sets the one-shot flag, so the calling mode will not fire again.
    /// </summary>
    private void SetFunctionTimeOff()
    {
        now_function_time = 0;
        now_function_bool = true;
    }
    /// <summary>
    /// Stops the body and sets the gravity and mass values ObjectFunctionInterface provides for a
    /// halted object.
    /// </summary>
    private void SetVeloctiyOff(Rigidbody2D rigidbody_)
    {
        rigidbody_.velocity = Vector2.zero;
        rigidbody_.gravityScale = ObjectFunctionInterface.GetGravityVeloctiyOff();
        rigidbody_.mass = ObjectFunctionInterface.GetMassVeloctiyOff();
    }
    /// <summary>
    /// Waits rocket_start seconds in Ready mode, then fires once. Setting the flag also starts the
    /// homing phase.
    /// </summary>
    private void SetRocket(int playerID_, string hitpoint, float rocket_start, bullet_control.NOW_FUNCTION_MODE functionmode = bullet_control.NOW_FUNCTION_MODE.Ready)
    {
        if (!now_function_bool && functionmode == bullet_control.NOW_FUNCTION_MODE.Ready)
        {
            now_function_time += Time.deltaTime;
            if (now_function_time > rocket_start)
            {
                SetUseObjectFunction(playerID_, hitpoint);
                SetFunctionTimeOff();
            }
        }
    }
    /// <summary>
    /// Uses the inspector limit, not now_function_limited. While count ≤ limit, one correction is
    /// made every draw_time seconds, so a limit of 2 allows 3 corrections. A limit of 0 turns
    /// homing off.
    /// </summary>
    private void SetHoming(int playerID_)
    {
        if (now_function_bool && now_function_limit != 0 && now_function_count <= now_function_limit)
        {
            now_function_time += Time.deltaTime;
            if (now_function_time > draw_time)
            {
                rigidbody_.velocity = ObjectFunctionInterface.GetForceVector2Homing(playerID_, rigidbody_.velocity, gameObject, param_);
                now_function_time = 0;
                now_function_count++;
            }
        }
    }
    /// <summary>
    /// Two stages. First the bullet waits 1 s while the function is enabled, then arms; after that,
    /// bursts spawn until now_function_count reaches now_function_limited.
    /// </summary>
    public void SetMovingBlazeFunction(int playerID_, string hitpoint, bullet_control.NOW_FUNCTION_MODE functionmode)
    {
        // Arming needs GetFunctionEnable, which is checked against the current spawn list size.
        if (!now_function_bool && PickUpInterface.GetFunctionEnable(functionmode, param_, Attack_spawn_objects.Count))
        {
            now_function_time += Time.deltaTime;
            if (now_function_time > rocket_time_start)
            {
                now_function_time = 0;
                now_function_bool = true;
            }
        }
        if (now_function_bool)
        {
            if (now_function_count < now_function_limited)
            {
                SetMovingBlazeFunctionSpawn(playerID_, hitpoint);
            }
            // When all bursts are done, the spawn list is rebuilt from the snapshot.
            if (now_function_count == now_function_limited)
            {
                SetConfigListReset();
            }
        }
    }
    /// <summary>
    /// Turns the bullet into a cartridge once the armed bursts are used up.
    /// </summary>
    private void SetMovingBlazeCartridge(string hitpoint)
    {
        if (now_function_bool && now_function_count == now_function_limited)
        {
            SetMovingBlazeCartridgeReset();
        }
    }
    /// <summary>
    /// Puts gravity back, fires the bullet off as a cartridge in Flat mode, and rebuilds the spawn
    /// list.
    /// </summary>
    private void SetMovingBlazeCartridgeReset()
    {
        bullet_control_.SetBecameGravity();
        SetBecameCartridge();
        SetConfigListReset();
    }
    /// <summary>
    /// Spaces bursts evenly over draw_time. For example, with draw_time 1.5 and 3 bursts, one fires
    /// each time the timer passes 0.5 s.
    /// </summary>
    public void SetMovingBlazeFunctionSpawn(int playerID_, string hitpoint)
    {
        // The timer advances before the limit check, so it keeps running even after the last
        // burst.
        now_function_time += Time.deltaTime;
        switch (hitpoint)
        {
            default:
                if (now_function_count >= now_function_limited) break;
                if (now_function_time > draw_time / now_function_limited)
                {
                    SetSpawnBullet(playerID_, param_, rigidbody_.velocity, hitpoint);
                    now_function_time = 0;
                }
                break;
            case "BlazeScatter":
                if (now_function_count >= now_function_limited) break;
                if (now_function_time > draw_time / now_function_limited)
                {
                    SetSpawnAllBullet(playerID_, param_, rigidbody_.velocity, hitpoint);
                    // Each burst fires the whole list and then drops its first entry. With
                    // A,A,B,B,C,C, the bursts send 6, then 5, then 4 objects.
                    Attack_spawn_objects.RemoveAt(0);
                    now_function_count++;
                    now_function_time = 0;
                }
                break;
            case "BlazeFireworks":
                if (now_function_count >= now_function_limited) break;
                if (now_function_time > draw_time / now_function_limited)
                {
                    SetSpawnAllBullet(playerID_, param_, rigidbody_.velocity, hitpoint, plus_angle);
                    // The angle moves by plus_angle_default each burst, upward on the negative-x
                    // side and downward on the positive-x side. With a default of 10, the bursts
                    // on the left use 10, 20 and 30.
                    if (transform.position.x < 0)
                    {
                        plus_angle += plus_angle_default;
                    }
                    else
                    {
                        plus_angle -= plus_angle_default;
                    }
                    now_function_count++;
                    now_function_time = 0;
                }
                break;

        }


    }
    /// <summary>
    /// Performs the actual effect of a pattern once its timing or touch condition is met. It is
    /// called from the start, moving, touch and cartridge hooks.
    /// </summary>
    public void SetUseObjectFunction(int playerID_, string hitpoint)
    {
        switch (hitpoint)
        {
            default:
                return;
            case "StraightGyro":
                // Once the gyro cap is reached, GetVectorChangeGyroForce gets the cap of 3; before
                // that, GetVectorPlusGyroForce gets the step factor of 1.2.
                if (ObjectFunctionInterface.IsGyroForceMax(rigidbody_.velocity, start_velocity, gyro_speed_up_max_per))
                {
                    rigidbody_.velocity = ObjectFunctionInterface.GetVectorChangeGyroForce(rigidbody_.velocity, start_velocity, gyro_speed_up_max_per);
                }
                else
                {
                    rigidbody_.velocity = ObjectFunctionInterface.GetVectorPlusGyroForce(rigidbody_.velocity, gyro_speed_up_per);
                }
                break;
            case "Fireworks":
                // Fires the full list at the current angle, then becomes a cartridge with no
                // vector in Flat mode.
                SetSpawnAllBullet(playerID_, param_, rigidbody_.velocity, hitpoint, plus_angle);
                SetBecameCartridgeDown();
                break;
            case "Rocket":
                ObjectFunctionInterface.SetNewVelocityBullet(playerID_, gameObject, param_, rigidbody_);
                break;
            case "RocketTracking":
                ObjectFunctionInterface.SetNewVelocityBullet(playerID_, gameObject, param_, rigidbody_);
                break;
            case "RocketFireworks":
                ObjectFunctionInterface.SetNewVelocityBullet(playerID_, gameObject, param_, rigidbody_);
                break;
            case "Parachute":
                SetSpawnBullet(playerID_, param_, rigidbody_.velocity, hitpoint);
                // Wraps the spawn index so drops cycle through the list. With 3 entries, drops use
                // 0, 1, 2, 0, 1, and so on.
                if (now_function_count >= Attack_spawn_objects.Count)
                {
                    now_function_count = 0;
                }
                break;
            case "ParachuteSide":
                SetSpawnBullet(playerID_, param_, rigidbody_.velocity, hitpoint);
                if (now_function_count >= Attack_spawn_objects.Count)
                {
                    now_function_count = 0;
                }
                break;
            case "PaperCartridge":
                ObjectFunctionInterface.SetNewVelocityBullet(playerID_, gameObject, param_, rigidbody_);
                break;
            case "ArcPaste":
                SetPasteCartridge();
                break;
            case "UpperPaste":
                SetPasteCartridge();
                break;
            case "StraightSpear":
                SetPasteCartridge();
                break;
            case "PillarPaste":
                SetPasteCartridge();
                // Pillar pastes stand at -90 degrees on z; bed pastes lie at 0.
                transform.eulerAngles = GetPillerVector();
                break;
            case "BedPaste":
                SetPasteCartridge();
                transform.eulerAngles = GetBedVector();
                break;
            case "StraightPaste":
                SetPasteCartridge();
                break;
            case "Swing":
                SetFunctionSwing(hitpoint);
                break;
            case "PeparSwing": goto case "Swing";
            case "Boomerang":
                ObjectFunctionInterface.SetNewVelocityBullet(playerID_, gameObject, param_, rigidbody_);
                SetFunctionTimeOff();
                break;
            case "StraightRightAngle":
                // Offsets from the nearest target to this bullet. GetGameobjectNearest is called
                // once for each axis.
                float x_value = rigidbody_.transform.position.x - ObjectFunctionInterface.GetGameobjectNearest(playerID_, gameObject).transform.position.x;
                float y_value = rigidbody_.transform.position.y - ObjectFunctionInterface.GetGameobjectNearest(playerID_, gameObject).transform.position.y;
                // Moving mostly horizontally, the bullet turns only when within 0.5 of the target
                // in x. It then moves vertically toward the target at its old horizontal speed.
                // For example, velocity (8,1) with the target 3 above becomes (0,8).
                if (Mathf.Abs(rigidbody_.velocity.x) > Mathf.Abs(rigidbody_.velocity.y))
                {
                    if (Mathf.Abs(x_value) < 0.5f)
                    {
                        // The sign of -y_value points toward the target, since y_value is this
                        // position minus the target's.
                        rigidbody_.velocity = new Vector2(0, Mathf.Abs(rigidbody_.velocity.x) * Mathf.Sign(-y_value));
                        SetFunctionTimeOff();
                    }
                    break;
                }
                // Mostly vertical movement turns horizontally in the same way. If the x and y
                // speeds are equal, neither branch turns and the check repeats on a later frame.
                if (Mathf.Abs(rigidbody_.velocity.y) > Mathf.Abs(rigidbody_.velocity.x))
                {
                    if (Mathf.Abs(y_value) < 0.5f)
                    {
                        rigidbody_.velocity = new Vector2(Mathf.Abs(rigidbody_.velocity.y) * Mathf.Sign(-x_value), 0);
                        SetFunctionTimeOff();
                    }
                    break;
                }
                break;
            case "BobbleRising":
                ObjectFunctionInterface.SetNewVelocityBullet(playerID_, gameObject, param_, rigidbody_);
                break;
            case "Landmine":
                if (!now_function_bool)
                {
                    SetVeloctiyOff(rigidbody_);
                    bullet_control_.SetBulletSound(AudioInterface.GetAddedAudioSource());
                    now_function_bool = true;
                }
                break;
            case "ArcStamp":
                SetPasteCartridge();
                transform.eulerAngles = GetPillerVector();
                break;
        }
    }

    /// <summary>
    /// Alternates the offset sign on each swing. Because swing_mode starts true, the first call
    /// uses -swing_float, the next +swing_float, and so on.
    /// </summary>
    private void SetFunctionSwing(string hitpoint)
    {
        swing_mode = !swing_mode;
        if (!swing_mode)
        {
            SetVectorSwing(rigidbody_, -swing_float, hitpoint);
        }
        else
        {
            SetVectorSwing(rigidbody_, swing_float, hitpoint);
        }
    }
    private void SetBecameCartridge()
    {
        bullet_control_.SetCartridgeShootingFromFunction();
        bullet_control_.SetChangeFunctionMode(bullet_control.NOW_FUNCTION_MODE.Flat);
    }
    private void SetBecameCartridgeDown()
    {
        bullet_control_.SetCartridgeNoVectorFromInterface();
        bullet_control_.SetChangeFunctionMode(bullet_control.NOW_FUNCTION_MODE.Flat);
    }
    /// <summary>
    /// Straight patterns rotate the stored launch vector by a small angle. For example, start
    /// (10,0) with math 0.25 gives (10,-2.5). Other patterns scale only x, so (4,6) with 0.5 gives
    /// (2,6). Both use start_velocity, not the current velocity.
    /// </summary>
    private void SetVectorSwing(Rigidbody2D rigidbody_, float math, string hitpoint)
    {
        if (ObjectFunctionInterface.IsFlightPatternStraight(hitpoint))
        {
            rigidbody_.velocity = Vector2.zero;
            rigidbody_.velocity = new Vector2(start_velocity.x + start_velocity.y * math, start_velocity.y + start_velocity.x * -math);
        }
        else
        {
            rigidbody_.velocity = new Vector2(start_velocity.x * math, start_velocity.y);
        }
    }
    /// <summary>
    /// Turns the bullet into a static object on a static body, which is what makes it stick.
    /// </summary>
    private void SetPasteCartridge()
    {
        bullet_control_.SetBecameObject();
        bullet_control_.SetStatic(true);
        bullet_control_.SetOnStaticBody();
    }

    /// <summary>
    /// Handles a collision during the bullet phase. Each pattern chooses between its own effect,
    /// bouncing and SetUseTouchBulletFunctionDefault.
    /// </summary>
    public void SetTouchBulletFunction(int playerID_, string hitpoint, bullet_control.NOW_FUNCTION_MODE functionmode, Collider2D collider)
    {
        switch (hitpoint)
        {
            default:
                // By operator precedence this reads (function disabled and crash param) or enemy
                // body. In that case platform hits are ignored; any other touch takes the default
                // handling.
                if (!PickUpInterface.GetFunctionEnable(functionmode, param_, Attack_spawn_objects.Count) && bullet_control_.IsCrashParam() || IsEnemyBodyAttack())
                {
                    if (!PickUpInterface.GetHitPlatformEnable(collider.gameObject))
                    {
                        SetUseTouchBulletFunctionDefault(collider);
                    }
                }
                else
                {
                    SetUseTouchBulletFunctionDefault(collider);
                }
                break;
            case "Scatter_off":
            case "Forward_off":
            case "Scatter_on":
            case "Forward_on":
            case "Scatter_fix":
            case "Forward_fix":
            case "Scatter_cartridge_one":
            case "Scatter_cartridge_all":
                // When enabled, or for non-crash bullets, the bullet scatters and bounces;
                // otherwise the default runs, but not for platforms.
                if (PickUpInterface.GetFunctionEnable(functionmode, param_, Attack_spawn_objects.Count) || !bullet_control_.IsCrashParam())
                {
                    ToEnterBulletScat(playerID_, functionmode, collider);
                    bullet_control_.ToObjectBound(collider);
                }
                else
                {
                    if (!PickUpInterface.GetHitPlatformEnable(collider.gameObject))
                    {
                        SetUseTouchBulletFunctionDefault(collider);
                    }

                }
                break;
            case "Helper":
                ToEnterBulletHelper(playerID_, functionmode, collider);
                bullet_control_.ToObjectBound(collider);
                break;
            case "ArcSplit":
            case "StraightSplit":
                // A crash-param split bullet is destroyed when it hits the ceiling; any other hit
                // splits it.
                if (bullet_control_.IsCrashParam() && PickUpInterface.GetHitCeilingEnable(collider.gameObject))
                {
                    bullet_control_.SetDestroy();
                }
                else
                {
                    ToEnterBulletSplit(playerID_, functionmode, collider);
                }
                break;
            case "StraightFireworks":
                if (PickUpInterface.GetFunctionEnable(functionmode, param_, Attack_spawn_objects.Count))
                {
                    ObjectFunctionInterface.SetCameraParamShake(param_);
                    SetSpawnAllBullet(playerID_, param_, rigidbody_.velocity, hitpoint, plus_angle);
                    bullet_control_.ToObjectBound(collider);
                    SetBecameCartridge();
                }
                else
                {
                    SetUseTouchBulletFunctionDefault(collider);
                }
                break;
            case "ArcFireworks":
                if (PickUpInterface.GetFunctionEnable(functionmode, param_, Attack_spawn_objects.Count))
                {
                    ObjectFunctionInterface.SetCameraParamShake(param_);
                    SetSpawnAllBullet(playerID_, param_, rigidbody_.velocity, hitpoint, plus_angle);
                    bullet_control_.ToObjectBound(collider);
                    SetBecameCartridge();
                }
                else
                {
                    SetUseTouchBulletFunctionDefault(collider);
                }
                break;
            case "RocketFireworks":
                if (PickUpInterface.GetFunctionEnable(functionmode, param_, Attack_spawn_objects.Count))
                {
                    // A tagged hit bursts and turns into a cartridge. Any other hit only bounces,
                    // so the rocket keeps flying.
                    if (PickUpInterface.GetBoolObjectHitColliderTag(collider.gameObject, rigidbody_))
                    {
                        ObjectFunctionInterface.SetCameraParamShake(param_);
                        SetSpawnAllBullet(playerID_, param_, rigidbody_.velocity, hitpoint, plus_angle);
                        SetBecameCartridge();
                    }
                    else
                    {
                        bullet_control_.ToObjectBound(collider);
                    }
                }
                else
                {
                    SetUseTouchBulletFunctionDefault(collider);
                }
                break;
            case "BlazeParachute":
            case "BlazeRocket":
            case "BlazeSide":
            case "BlazeScatter":
            case "BlazeFireworks":
            case "BlazeAbove":
            case "BlazeDiagonal":
                // With the function enabled, a blaze bullet passes through platforms and takes
                // default handling elsewhere. With it disabled, every touch takes the default.
                if (PickUpInterface.GetFunctionEnable(functionmode, param_, Attack_spawn_objects.Count))
                {
                    if (!PickUpInterface.GetHitPlatformEnable(collider.gameObject))
                    {
                        SetUseTouchBulletFunctionDefault(collider);
                    }
                }
                else
                {
                    SetUseTouchBulletFunctionDefault(collider);
                }
                break;
            case "Reflection":
                ObjectFunctionInterface.SetForceObjectOnlyReflection(collider, bullet_control_, this, rigidbody_);
                break;
            case "Bound":
                ObjectFunctionInterface.SetForceObjectOnlyBound(collider, bullet_control_, this);
                break;
            case "TransformBound":
                // Scatters only while more than one entry remains. The bounce force is applied on
                // every touch.
                if (PickUpInterface.GetBoolObjectHitColliderTag(collider.gameObject, rigidbody_) && Attack_spawn_objects.Count > (1))
                {
                    SetUseTouchAlternativeScat(playerID_, 1);
                }
                ObjectFunctionInterface.SetForceObjectOnlyBound(collider, bullet_control_, this);
                break;
            case "Transform":
                // A player-side hit spawns the transform object and destroys this bullet. An enemy
                // hit scatters and then takes the default handling.
                if (PickUpInterface.GetBoolObjectHitColliderTag(collider.gameObject, rigidbody_))
                {
                    if (playerID_ != PlayerInterface.GetEnemyId())
                    {
                        SetUseTouchTransformFunction(playerID_, hitpoint);
                    }
                    else
                    {
                        SetUseTouchAlternativeScat(playerID_, 1);
                        SetUseTouchBulletFunctionDefault(collider);
                    }
                }
                else
                {
                    bullet_control_.ToObjectBound(collider);
                }
                break;
            case "StraightBig":
                ObjectFunctionInterface.SetForceObjectOnlyStraightBig(collider, bullet_control_);
                break;
            case "StraightSpear":
                // A crash-param spear crashes into the ground. Otherwise it sticks only inside the
                // allowed Y band; outside it, it bounces off as a spinning cartridge.
                if (bullet_control_.IsCrashParam())
                {
                    bullet_control_.ToEnterBulletToGroundCrash(collider);
                }
                else
                {
                    if (PickUpInterface.GetBoolBulletHitWallColliderTag(collider.gameObject) ||
                        PickUpInterface.GetBoolObjectHitOnlyGroundColliderTag(collider.gameObject, rigidbody_))
                    {
                        if (gameObject.transform.position.y < ObjectFunctionInterface.GetFloatObjectLimitUpperY()
                            && gameObject.transform.position.y > ObjectFunctionInterface.GetFloatObjectLimitDownerY())
                        {
                            SetUseObjectFunction(playerID_, hitpoint);
                        }
                        else
                        {
                            bullet_control_.ToObjectBound(collider);
                            SetBecameCartridge();
                            // Spin comes from the current velocity at the moment of the bounce.
                            bullet_control_.SetShoootTorque(bullet_control_.object_rigidbody.velocity);
                        }
                    }
                }
                break;
            case "Straight":
            case "Boomerang":
            case "StraightRightAngle":
            case "StraightGyro":
                ObjectFunctionInterface.SetForceObjectOnlyStraight(collider, bullet_control_, param_);
                break;
            case "Splited":
                // Splited and Swing bullets use the same split force with now_function_key.
                ObjectFunctionInterface.SetForceObjectOnlySplit(collider, bullet_control_, rigidbody_, now_function_key);
                break;
            case "Swing":
                ObjectFunctionInterface.SetForceObjectOnlySplit(collider, bullet_control_, rigidbody_, now_function_key);
                break;
            case "Rising": goto case "BobbleRising";
            case "BobbleRising":
                ObjectFunctionInterface.SetForceObjectOnlyRising(collider, bullet_control_, param_);
                break;
            case "Landmine":
                // Plants the mine on a tagged hit; any other contact bounces.
                if (PickUpInterface.GetBoolObjectHitColliderTag(collider.gameObject, rigidbody_))
                {
                    SetUseObjectFunction(playerID_, hitpoint);
                }
                else
                {
                    bullet_control_.ToObjectBound(collider);
                }
                break;
            case "ArcStamp":
                // Sticks only on ground while falling, so an upward or sideways ground touch
                // bounces instead.
                if (PickUpInterface.GetHitGroundEnable(collider.gameObject) && PickUpInterface.GetBoolVelocityDowm(rigidbody_.velocity))
                {
                    SetUseObjectFunction(playerID_, hitpoint);
                }
                else
                {
                    bullet_control_.ToObjectBound(collider);
                }
                break;
            case "RocketTracking":
                if (!PickUpInterface.GetHitPlatformEnable(collider.gameObject))
                {
                    SetUseTouchBulletFunctionDefault(collider);
                }
                break;
        }
    }
    /// <summary>
    /// Crash-param bullets crash into the ground unless GetBoolLiftingObject is true for the param;
    /// other bullets become a bouncing cartridge.
    /// </summary>
    private void SetUseTouchBulletFunctionDefault(Collider2D collider)
    {
        if (bullet_control_.IsCrashParam())
        {
            if (PickUpInterface.GetBoolLiftingObject(param_))
            {
                bullet_control_.ToEnterBulletToCartridgeAndBound(collider);
            }
            else
            {
                bullet_control_.ToEnterBulletToGroundCrash(collider);
            }
        }
        else
        {
            bullet_control_.ToEnterBulletToCartridgeAndBound(collider);
        }
    }
    /// <summary>
    /// The transform object is spawned at most once, since SetTransformSpawn sets it to null, and
    /// this bullet is destroyed. It still scatters the rest of the list if more than one entry
    /// remains.
    /// </summary>
    private void SetUseTouchTransformFunction(int playerID_, string hitpoint)
    {
        SetTransformSpawn(playerID_, hitpoint);
        bullet_control_.SetDestroy();
        now_function_count++;
        SetUseTouchAlternativeScat(playerID_, 1);
    }
    /// <summary>
    /// Spawns the saved object as a cartridge and then clears it, so later calls do nothing.
    /// </summary>
    private void SetTransformSpawn(int playerID_, string hitpoint)
    {
        if (Transform_spawn_object != null)
        {
            ObjectFunctionInterface.SetSpawnCartridge(playerID_, gameObject, Transform_spawn_object, param_, rigidbody_.velocity, hitpoint);
            Transform_spawn_object = null;
        }
    }
    /// <summary>
    /// Rebuilds the list for the shooter's side and fires it all as "ScatGround". It only does this
    /// while the list is longer than over_count.
    /// </summary>
    public void SetUseTouchAlternativeScat(int playerID_, int over_count)
    {
        if (Attack_spawn_objects.Count > over_count)
        {
            SetConfigListAdd(PlayerInterface.IsEnemyId(playerID_));
            SetSpawnAllBullet(playerID_, param_, rigidbody_.velocity, "ScatGround");
            SetCameraShake();
        }
    }
    /// <summary>
    /// First frame of the cartridge phase. Blaze patterns repeat their cartridge reset; other
    /// patterns shake the camera if GetBoolLiftingObject is true for the param, and shoot the
    /// cartridge off.
    /// </summary>
    public void SetStartCartridgeFunction(int playerID_, string hitpoint, bullet_control.NOW_FUNCTION_MODE functionmode)
    {
        if (hitpoint == "BlazeParachute" || hitpoint == "BlazeRocket" || hitpoint == "BlazeSide" || hitpoint == "BlazeScatter" || hitpoint == "BlazeAbove" || hitpoint == "BlazeDiagonal" || hitpoint == "BlazeFireworks")
        {
            SetMovingBlazeCartridgeReset();
        }
        else
        {
            SetStartDefaultCartridgeFunction();
        }
    }
    private void SetStartDefaultCartridgeFunction()
    {
        SetCameraShake();
        bullet_control_.SetCartridgeShootingFromFunction();
    }
    /// <summary>
    /// Called every frame in the cartridge phase. Velocity is clamped and enemy bodies are
    /// respawned before any pattern logic runs.
    /// </summary>
    public void SetMovingCartridgeFunction(int playerID_, string hitpoint, bullet_control.NOW_FUNCTION_MODE functionmode)
    {
        rigidbody_.velocity = ObjectFunctionInterface.GetVelocityLimit(rigidbody_.velocity);
        SetEnemyBodyRespawn(playerID_);
        switch (hitpoint)
        {
            default:
                return;
            case "PaperCartridge":
                if (PickUpInterface.GetBoolVelocityDowm(rigidbody_.velocity))
                {
                    SetUseObjectFunction(playerID_, hitpoint);
                }
                break;
            case "ArcPaste":
                now_function_time += Time.deltaTime;
                // Pastes only after paste_time and below the upper Y limit. The timer keeps
                // growing while the cartridge is too high, so it sticks as soon as it drops below.
                if (now_function_time > paste_time
                    && gameObject.transform.position.y < ObjectFunctionInterface.GetFloatObjectLimitUpperY())
                {
                    SetUseObjectFunction(playerID_, hitpoint);
                }
                break;
            case "PillarPaste":
            case "BedPaste":
            case "UpperPaste":
            case "StraightPaste":
                now_function_time += Time.deltaTime;
                if (now_function_time > paste_time
                    && gameObject.transform.position.y < ObjectFunctionInterface.GetFloatObjectLimitUpperY())
                {
                    SetUseObjectFunction(playerID_, hitpoint);
                }
                break;
            case "ArcStamp":
                // ArcStamp cartridges are held at -90 degrees on z every frame.
                transform.eulerAngles = GetPillerVector();
                break;
        }
    }
    /// <summary>
    /// Handles a collision during the cartridge phase. It respawns the enemy body first, as the
    /// moving hook does.
    /// </summary>
    public void SetTouchCartridgeFunction(int playerID_, string hitpoint, bullet_control.NOW_FUNCTION_MODE functionmode, Collider2D collider)
    {
        SetEnemyBodyRespawn(playerID_);
        switch (hitpoint)
        {
            default:
                // A thrown enemy body that lands on the ground is destroyed; other hits bounce.
                // Ordinary cartridges become objects.
                if (IsEnemyBodyAttack())
                {
                    if (PickUpInterface.GetBoolObjectHitOnlyGroundColliderTag(collider.gameObject, rigidbody_))
                    {
                        bullet_control_.SetDestroy();
                    }
                    else
                    {
                        bullet_control_.ToObjectBound(collider);
                    }
                }
                else
                {
                    bullet_control_.ToEnterCartridgeToObject(collider);
                }
                break;
            case "PaperCartridge":
            case "Cartridge":
                // Plain cartridges react only to ground-only hits and ignore all other contacts.
                if (PickUpInterface.GetBoolObjectHitOnlyGroundColliderTag(collider.gameObject, rigidbody_))
                {
                    bullet_control_.ToEnterCartridgeToCrash(collider);
                }
                break;
            case "ArcPaste":
            case "PillarPaste":
            case "BedPaste":
            case "UpperPaste":
            case "StraightPaste":
                if (PickUpInterface.GetBoolObjectHitOnlyGroundColliderTag(collider.gameObject, rigidbody_))
                {
                    bullet_control_.ToEnterCartridgeToObject(collider);
                }
                else
                {
                    bullet_control_.ToObjectBound(collider);
                }
                break;
            case "Transform":
            case "TransformBound":
                if (PickUpInterface.GetBoolCartridgeHitGroundColliderTag(collider.gameObject, rigidbody_))
                {
                    // Ground hit in Transform mode, or in Scat mode while still a cartridge,
                    // spawns the saved object and removes this one; other modes just become an
                    // object.
                    if (functionmode == bullet_control.NOW_FUNCTION_MODE.Transform
                        || (
                        functionmode == bullet_control.NOW_FUNCTION_MODE.Scat
                        &&
                        gameObject.GetComponent<bullet_control>().object_bullet_mode == bullet_control.NOW_BULLET_MODE.Cartridge))
                    {
                        SetTransformSpawn(playerID_, hitpoint);
                        bullet_control_.SetDestroy();
                    }
                    else
                    {
                        bullet_control_.ToEnterCartridgeToObject(collider);
                    }
                }
                else
                {
                    bullet_control_.ToObjectBound(collider);
                }
                break;
            // Ground sticks the stamp. Walls and ceilings bounce. Other contacts are ignored.
            case "ArcStamp":
                if (PickUpInterface.GetBoolObjectHitOnlyGroundColliderTag(collider.gameObject, rigidbody_))
                {
                    SetUseObjectFunction(playerID_, hitpoint);
                }
                else
                if (PickUpInterface.GetBoolBulletHitWallColliderTag(collider.gameObject) ||
                    PickUpInterface.GetBoolBulletHitCeilingColliderTag(collider.gameObject))
                {
                    bullet_control_.ToObjectBound(collider);
                }
                break;
        }

    }
    /// <summary>
    /// Puts the thrown enemy back at the bullet's position, shows it again and destroys the bullet.
    /// For an enemy body this happens on the first cartridge-phase frame or touch.
    /// </summary>
    private void SetEnemyBodyRespawn(int playerID_)
    {
        if (IsEnemyBodyAttack())
        {
            bullet_control_.SetBulletSound(AudioInterface.GetAddedAudioSource());
            Transform_enemy_object.transform.position = transform.position;
            Transform_enemy_object.SetActive(true);
            bullet_control_.SetDestroy();
        }
    }
    private bool IsEnemyBodyAttack()
    {
        if (Transform_enemy_object != null)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Like ToEnterBulletScat, but gated by GetFunctionHelperEnable, and it also spawns
    /// Helper_spawn_object at the bullet's position. Only ground or ceiling hits turn it into a
    /// cartridge.
    /// </summary>
    private void ToEnterBulletHelper(int playerID_, bullet_control.NOW_FUNCTION_MODE functionmode, Collider2D collider)
    {
        if (PickUpInterface.GetBoolObjectHitColliderTag(collider.gameObject, rigidbody_) ||
                    PickUpInterface.GetBoolBulletHitCeilingColliderTag(collider.gameObject))
        {
            if (PickUpInterface.GetFunctionHelperEnable(functionmode))
            {
                SetUseScatFunction(playerID_, GetScatKeyword(param_, "Ground"), bullet_control_.IsCrashParam());
                BattlePlayerInterface.SetHelperSpawn(playerID_, Helper_spawn_object, gameObject.transform.position);
                bullet_control_.ToEnterBulletToCartridge(collider.gameObject);
            }
        }
        else
        {
            if (collider.gameObject.CompareTag("Wall"))
            {
                if (PickUpInterface.GetFunctionHelperEnable(functionmode))
                {
                    SetUseScatFunction(playerID_, GetScatKeyword(param_, "Wall"), bullet_control_.IsCrashParam());
                    BattlePlayerInterface.SetHelperSpawn(playerID_, Helper_spawn_object, gameObject.transform.position);
                }
            }
        }
    }
    /// <summary>
    /// Ground, object or ceiling hits scatter if enabled and always turn the bullet into a
    /// cartridge. Wall hits only scatter, with the "Wall" key, and keep it flying.
    /// </summary>
    private void ToEnterBulletScat(int playerID_, bullet_control.NOW_FUNCTION_MODE functionmode, Collider2D collider)
    {
        if (PickUpInterface.GetBoolObjectHitColliderTag(collider.gameObject, rigidbody_) ||
                    PickUpInterface.GetBoolBulletHitCeilingColliderTag(collider.gameObject))
        {
            if (PickUpInterface.GetFunctionEnable(functionmode, param_, Attack_spawn_objects.Count))
            {
                SetUseScatFunction(playerID_, GetScatKeyword(param_, "Ground"), bullet_control_.IsCrashParam());
            }
            // Runs whether or not the scatter fired, so a disabled bullet still becomes a
            // cartridge.
            bullet_control_.ToEnterBulletToCartridge(collider.gameObject);
        }
        else
        {
            if (collider.gameObject.CompareTag("Wall"))
            {
                if (PickUpInterface.GetFunctionEnable(functionmode, param_, Attack_spawn_objects.Count))
                {
                    SetUseScatFunction(playerID_, GetScatKeyword(param_, "Wall"), bullet_control_.IsCrashParam());
                }
            }
        }
    }
    /// <summary>
    /// Any hittable surface splits the bullet with the Ground key and bounces it as a cartridge. A
    /// wall uses the Wall key and does the same, but without calling ToEnterBulletToCartridge.
    /// </summary>
    private void ToEnterBulletSplit(int playerID_, bullet_control.NOW_FUNCTION_MODE functionmode, Collider2D collider)
    {
        if (PickUpInterface.GetHitEnable(collider.gameObject))
        {
            SetUseScatFunction(playerID_, GetScatKeyword(param_, "Ground"), bullet_control_.IsCrashParam());
            bullet_control_.ToEnterBulletToCartridge(collider.gameObject);
            bullet_control_.ToObjectBound(collider);
            SetBecameCartridge();
        }
        else
        if (collider.gameObject.CompareTag("Wall"))
        {
            SetUseScatFunction(playerID_, GetScatKeyword(param_, "Wall"), bullet_control_.IsCrashParam());
            bullet_control_.ToObjectBound(collider);
            SetBecameCartridge();
        }
    }
    /// <summary>
    /// Builds the spawn keyword from the pattern and the surface. For example, ArcSplit with
    /// "Ground" gives "SplitGround", and Scatter_on with "Wall" gives "ScatWall".
    /// </summary>
    private string GetScatKeyword(Entity_Bullet_list.Param param_, string plus_key)
    {
        switch (param_.FlightPattern)
        {
            case "ArcSplit":
            case "StraightSplit":
                return "Split" + plus_key;
            default:
                return "Scat" + plus_key;
        }
    }
    /// <summary>
    /// Scatter_cartridge_one releases a single entry per call and falls back to Arc flight once the
    /// list is used up. Other patterns release the whole list.
    /// </summary>
    private void SetUseScatFunction(int playerID_, string hitpoint, bool crash)
    {
        switch (param_.FlightPattern)
        {
            case "Scatter_cartridge_one":
                SetSpawnBullet(playerID_, param_, rigidbody_.velocity, hitpoint);
                SetScatterCartridgeOneLimit(playerID_, param_, rigidbody_.velocity, hitpoint);
                break;
            default:
                SetSpawnAllBullet(playerID_, param_, rigidbody_.velocity, hitpoint);
                break;
        }

        // The control is looked up by game object, not through bullet_control_. It is set to Flat,
        // and crash bullets that are not enemy bodies are destroyed.
        BattlePlayerInterface.GetBulletControlFromDictionary(gameObject).SetChangeFunctionMode(bullet_control.NOW_FUNCTION_MODE.Flat);
        if (crash && !IsEnemyBodyAttack())
        {
            BattlePlayerInterface.GetBulletControlFromDictionary(gameObject).SetDestroy();
        }
    }

    /// <summary>
    /// Switches to Arc flight exactly when the count equals the list size. For example, with 3
    /// entries it switches after the third single spawn.
    /// </summary>
    public void SetScatterCartridgeOneLimit(int playerID_, Entity_Bullet_list.Param cannon_param_, Vector2 velocity, string hitpoint)
    {
        if (now_function_count == Attack_spawn_objects.Count)
        {
            BattlePlayerInterface.GetBulletControlFromDictionary(gameObject).SetChangeFlightPattern("Arc");
        }
    }
    /// <summary>
    /// Shakes only when GetBoolLiftingObject returns true for the param.
    /// </summary>
    private void SetCameraShake()
    {
        if (PickUpInterface.GetBoolLiftingObject(param_))
        {
            ObjectFunctionInterface.SetCameraParamShake(param_);
        }
    }
    /// <summary>
    /// Spawns the entry at now_function_count with the current plus_angle and then advances the
    /// count. Once the count reaches the list size, calls do nothing.
    /// </summary>
    public void SetSpawnBullet(int playerID_, Entity_Bullet_list.Param cannon_param_, Vector2 velocity, string hitpoint)
    {
        if (now_function_count < Attack_spawn_objects.Count)
        {
            ObjectFunctionInterface.SetSpawnBullet(playerID_, gameObject, Attack_spawn_objects[now_function_count], cannon_param_, velocity, hitpoint, plus_angle);
            now_function_count++;
        }

    }
    /// <summary>
    /// The index is checked against Attack_spawn_objects.Count, so spawnlist needs at least that
    /// many entries.
    /// </summary>
    public void SetSpawnCartridge(List<GameObject> spawnlist, int playerID_, Entity_Bullet_list.Param cannon_param_, Vector2 velocity, string hitpoint)
    {
        if (now_function_count < Attack_spawn_objects.Count)
        {
            ObjectFunctionInterface.SetSpawnCartridge(playerID_, gameObject, spawnlist[now_function_count], cannon_param_, velocity, hitpoint);
            now_function_count++;
        }
    }
    /// <summary>
    /// Fires every entry from this object at the current plus_angle.
    /// </summary>
    public void SetSpawnAllBullet(int playerID_, Entity_Bullet_list.Param cannon_param_, Vector2 velocity, string hitpoint)
    {
        ObjectFunctionInterface.SetSpawnAllBullet(playerID_, gameObject, Attack_spawn_objects, velocity, hitpoint, plus_angle, cannon_param_);
    }
    /// <summary>
    /// The same, but from shooting_object's position instead of this bullet.
    /// </summary>
    public void SetSpawnAllBullet(int playerID_, Entity_Bullet_list.Param cannon_param_, Vector2 velocity, string hitpoint, GameObject shooting_object)
    {
        ObjectFunctionInterface.SetSpawnAllBullet(playerID_, shooting_object, Attack_spawn_objects, velocity, hitpoint, plus_angle, cannon_param_);
    }
    /// <summary>
    /// The same, but at an explicit angle instead of plus_angle.
    /// </summary>
    public void SetSpawnAllBullet(int playerID_, Entity_Bullet_list.Param cannon_param_, Vector2 velocity, string hitpoint, float plus)
    {
        ObjectFunctionInterface.SetSpawnAllBullet(playerID_, gameObject, Attack_spawn_objects, velocity, hitpoint, plus, cannon_param_);
    }
    /// <summary>
    /// Only creates the icon effect; the other parameters are not used.
    /// </summary>
    public void SetIconEffectOn(int ID, string object_flightPattern, BoxCollider2D boxCollider, SpriteRenderer sprite, bullet_control.NOW_FUNCTION_MODE functionmode)
    {
        SetIconEffectSpawn();
    }
    /// <summary>
    /// Refreshes all effects for this bullet: the icon is attached, released or created; a ghost is
    /// added for large or enemy-body bullets; the crash outline is replaced; the bullet outlines
    /// are taken again.
    /// </summary>
    public void SetBulletEffectOn(int ID, string object_flightPattern, BoxCollider2D boxCollider, SpriteRenderer sprite, bullet_control.NOW_FUNCTION_MODE functionmode)
    {
        // Keeps the renderer for StraightBig, which resizes it every frame.
        spriteRenderer_ = sprite;
        // An existing icon is moved onto this bullet while the icon condition holds. When it no
        // longer holds, SetIconEffectOff runs, which releases the outline effects and leaves the
        // icon object in place.
        if (IconEffect_spawned != null)
        {
            if (ObjectFunctionInterface.IsIconEffectEnable(object_flightPattern, functionmode))
            {
                BattlePlayerInterface.SetIconEffectObjectInBullet(gameObject, IconEffect_spawned);
            }
            else
            {
                SetIconEffectOff();
            }
        }
        else
        {
            if (ObjectFunctionInterface.IsIconEffectEnable(object_flightPattern, functionmode))
            {
                SetIconEffectSpawn();
            }
        }
        //ghost
        if (PickUpInterface.GetBoolSizeLObject(param_) || IsEnemyBodyAttack()
                || ObjectFunctionInterface.IsIconEffectEnable(object_flightPattern, functionmode))
        {
            SetGhostEffectSpawn(ID);
        }
        // The previous crash outline is released before a new one is taken, so repeated calls do
        // not stack crash outlines.
        if (BattlePlayerInterface.GetBulletControlFromDictionary(gameObject).IsCrashParam())
        {
            if (CrashEffect_spawned != null)
            {
                BattlePlayerInterface.SetEffectCrashOff(CrashEffect_spawned, BattlePlayerInterface.OutlineEffects);
            }
            CrashEffect_spawned = BattlePlayerInterface.GetOutlineEffectObject(ID, gameObject, sprite, "crash");
        }

        // Outline effects from an earlier call are released before new ones are taken.
        SetIconEffectOff();
        BulletEffect_spawned = BattlePlayerInterface.GetOutlineEffectObject(ID, gameObject, sprite, "bullet");
        // Only enemy-owned bullets get the second "bullet_sub" outline.
        if (PlayerInterface.IsEnemyId(ID))
        {
            SubBulletEffect_spawned = BattlePlayerInterface.GetOutlineEffectObject(ID, gameObject, sprite, "bullet_sub");
        }
    }

    /// <summary>
    /// Releases ghost, icon, crash and outline effects. Each reference is set to null after
    /// release, so a second call does nothing.
    /// </summary>
    public void SetOtherEffectOff()
    {
        if (GhostEffect_spawned != null)
        {
            BattlePlayerInterface.SetEffectGhostOff(GhostEffect_spawned);
            GhostEffect_spawned = null;
        }
        if (IconEffect_spawned != null)
        {
            BattlePlayerInterface.SetEffectCanvasOff(IconEffect_spawned, BattlePlayerInterface.IconEffects);
            IconEffect_spawned = null;
        }
        if (CrashEffect_spawned != null)
        {
            BattlePlayerInterface.SetEffectCrashOff(CrashEffect_spawned, BattlePlayerInterface.OutlineEffects);
            CrashEffect_spawned = null;
        }
        SetIconEffectOff();
    }
    /// <summary>
    /// Releases the two outline effects, "bullet_sub" and then "bullet", back to the OutlineEffects
    /// pool.
    /// </summary>
    private void SetIconEffectOff()
    {
        if (SubBulletEffect_spawned != null)
        {
            BattlePlayerInterface.SetEffectCrashOff(SubBulletEffect_spawned, BattlePlayerInterface.OutlineEffects);
            SubBulletEffect_spawned = null;
        }

        if (BulletEffect_spawned != null)
        {
            BattlePlayerInterface.SetEffectCrashOff(BulletEffect_spawned, BattlePlayerInterface.OutlineEffects);
            BulletEffect_spawned = null;
        }
    }
    /// <summary>
    /// Takes the player's icon effect for this bullet, replacing any stored reference.
    /// </summary>
    private void SetIconEffectSpawn()
    {
        IconEffect_spawned = BattlePlayerInterface.GetIconEffectObjectInPlayer(gameObject);
    }
    /// <summary>
    /// Stores a new ghost effect for this ID, replacing the previous reference.
    /// </summary>
    private void SetGhostEffectSpawn(int ID)
    {
        GhostEffect_spawned = BattlePlayerInterface.GetGhostEffectObject(ID, gameObject);
    }

    /// <summary>
    /// Rotation for standing pastes and stamps: -90 degrees about z.
    /// </summary>
    private Vector3 GetPillerVector()
    {
        return new Vector3(0, 0, -90);
    }
    private Vector3 GetBedVector()
    {
        return new Vector3(0, 0, 0);
    }
}
