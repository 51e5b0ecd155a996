/*
 * Moves one enemy by turning the Move string of the current sheet row into calls on player_control
 * (walk, stop, jump, horizontal input) and on its own Rigidbody2D. SetDefaultEnemyFunction has to
 * run first, because every other method uses the components it caches. SetDefaultMoveType then
 * fixes the movement mode, and for a drone it records a home height and gives an upward push.
 * SetEnemyMoving dispatches each row by mode, while SetEnemyMovingUpdate holds a drone near its
 * target height by flipping gravity. A row ends through enemy_con.MoveObjectShootingAndNext when
 * the enemy reaches the centre band, touches a wall on the far side, arrives near its aim target,
 * or barely moves over an interval.
 */
using UnityEngine;
using UnityEngine.UI;

public class Enemy_function : MonoBehaviour
{
    private player_control player_con;
    private Player_layermask player_lay;
    private Enemy_control enemy_con;

    /// <summary>
    /// A drone replaces this with half of player_con.flap_power before using it, so the initial 10
    /// is never applied.
    /// </summary>
    private Vector3 position_plus = new Vector3(0, 10f, 0);
    private float position_x_limit = 0.1f;

    /// <summary>
    /// Home point: the drone's clamped start height, or where a child stood when its mode was set.
    /// </summary>
    private Vector3 start_position;
    /// <summary>
    /// Vertical velocity saved when a drone is frozen, replayed as an impulse when it is released.
    /// </summary>
    private Vector3 velocity_plus;
    private Rigidbody2D rigidbody_now;

    /// <summary>
    /// Drone tuning. Home heights below 0 become 3 and above 8 become 8, a flap_power below 3
    /// lowers the home height, and upward speed above 3 is cut while over the home height.
    /// </summary>
    private float drone_start_flap = 3f;
    private float drone_start_limit = 3f;
    private float drone_start_limit_up = 8f;
    private float drone_limit_velocity = 3f;

    /// <summary>
    /// Gravity magnitude: SetDronePosition applies it with a plus sign to pull the drone down and a
    /// minus sign to lift it.
    /// </summary>
    public float gravity_scale;
    /// <summary>
    /// Half-height of the band around the target height in which gravity is left unchanged;
    /// SetDefaultMoveDrone sets it to flap_power.
    /// </summary>
    private float drone_position_y_limit = 3f;

    public enum NOW_MOVE_TYPE
    {
        STANDARD,
        DRONE,
        CHILD,
    }

    public NOW_MOVE_TYPE move_type = NOW_MOVE_TYPE.STANDARD;

    private Enemy_parent_control parent_control;

    private float drone_up_position = 6f;
    private float drone_down_position = -3f;

    /// <summary>
    /// Aim state for MoveRunPlayer: the last known target position, its x offset from this enemy,
    /// and the pause timer.
    /// </summary>
    private Vector3 aim_object_position;
    private float aim_x;
    private float aim_speed_time;

    public enum NOW_AIM_TYPE
    {
        STOP,
        PLUS,
        MINUS,
    }

    public NOW_AIM_TYPE aim_type = NOW_AIM_TYPE.STOP;

    /// <summary>
    /// Run move with Stop, Jump, Run and underscores removed, e.g. Run_Wall becomes Wall.
    /// </summary>
    private string run_key = "";

    /// <summary>
    /// Seconds the enemy stands still before picking a direction toward its aim target.
    /// </summary>
    private float stop_speed = 1f;

    private float aim_x_limit = 0.5f;

    /// <summary>
    /// Stall check: every 1.5 seconds the row ends if the enemy has moved less than 0.5 since the
    /// last check.
    /// </summary>
    private Vector3 pre_moving_potision;

    private float moving_distance_limit = 0.5f;

    private float moving_interval_time;

    private float moving_interval_time_limit = 1.5f;


    /// <summary>
    /// Must be called before any other method here; it caches the controllers and this object's
    /// Player_layermask and Rigidbody2D.
    /// </summary>
    public void SetDefaultEnemyFunction(player_control _player_con, Enemy_control _enemy_con)
    {
        enemy_con = _enemy_con;

        player_con = _player_con;
        player_lay = GetComponent<Player_layermask>();

        rigidbody_now = GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// The dead band then matches one flap. With flap_power 4, gravity flips only when the drone is
    /// more than 4 from its target.
    /// </summary>
    public void SetDefaultMoveDrone()
    {
        drone_position_y_limit = player_con.flap_power;
    }

    /// <summary>
    /// Unknown names fall back to standard. For a drone the impulse is mass times the wanted
    /// velocity, so with flap_power 4 it gains 2 upward speed. A child is made Static so physics no
    /// longer moves it.
    /// </summary>
    public void SetDefaultMoveType(string name)
    {
        switch (name)
        {
            case "standard":
                move_type = NOW_MOVE_TYPE.STANDARD;
                break;
            case "drone":
                move_type = NOW_MOVE_TYPE.DRONE;
                position_plus = new Vector3(0, player_con.flap_power * 0.5f, 0);
                start_position = GetDroneStartPosition();
                SetDroneAddForce(position_plus);
                break;
            case "child":
                move_type = NOW_MOVE_TYPE.CHILD;
                start_position = gameObject.transform.position;
                rigidbody_now.bodyType = RigidbodyType2D.Static;
                break;
            default:
                move_type = NOW_MOVE_TYPE.STANDARD;
                break;
        }
    }

    /// <summary>
    /// Clamps the current height, then lowers it for a weak flap. Example: y -2 becomes 3, y 10
    /// becomes 8, y 5 stays 5; with flap_power 2 each result drops by (3 - 2) * 2 = 2.
    /// </summary>
    private Vector3 GetDroneStartPosition()
    {
        float y = gameObject.transform.position.y;

        if (y < 0)
        {
            y = drone_start_limit;
        }
        else if (y > drone_start_limit_up)
        {
            y = drone_start_limit_up;
        }

        if (player_con.flap_power < drone_start_flap)
        {
            y -= (drone_start_flap - player_con.flap_power) * 2f;
        }

        return new Vector3(gameObject.transform.position.x, y, gameObject.transform.position.z);
    }

    public void SetEnemyMoving(Entity_EnemyList.Param param_now)
    {
        switch (move_type)
        {
            case NOW_MOVE_TYPE.STANDARD:
                SetEnemyMovingStandard(param_now);
                break;
            case NOW_MOVE_TYPE.DRONE:
                SetEnemyMovingDrone(param_now);
                break;
            case NOW_MOVE_TYPE.CHILD:
                SetEnemyMovingChild(param_now);
                break;
            default:
                SetEnemyMovingStandard(param_now);
                break;
        }
    }

    /// <summary>
    /// Standard enemies halt their walk; drones and children only cancel sideways speed and release
    /// any freeze.
    /// </summary>
    public void SetEnemyMovingPhaseChange(Entity_EnemyList.Param param_now)
    {
        switch (move_type)
        {
            case NOW_MOVE_TYPE.STANDARD:
                MoveStop();
                break;
            case NOW_MOVE_TYPE.DRONE:
            case NOW_MOVE_TYPE.CHILD:
                MoveMovingStop();
                break;
            default:
                MoveStop();
                break;
        }
    }

    /// <summary>
    /// The Run, Jump and Stop/Advance checks are independent substring tests. One Move can
    /// therefore both run and jump, and a Stop or Advance part ends in MoveStop after any run
    /// command in the same call.
    /// </summary>
    public void SetEnemyMovingStandard(Entity_EnemyList.Param param_now)
    {
        if (param_now.Move.Contains("Run"))
        {
            switch (param_now.Move)
            {
                // Only the exact Run_Wall row calls SetGroundHitsEnemy; every other Run row calls
                // ResetEnemyStopLayer.
                case "Run_Wall":
                    player_lay.SetGroundHitsEnemy();
                    break;
                default:
                    player_lay.ResetEnemyStopLayer();
                    break;
            }

            SetMovingCheck();
            // Example: Run_Player_Jump loses Jump, then Run, then the underscores, leaving Player.
            // A key that matches no case below issues no run command.
            run_key = GetEnemyMoveKey(param_now.Move, "Stop");
            run_key = GetEnemyMoveKey(run_key, "Jump");
            run_key = GetEnemyMoveKey(run_key, "Run");
            run_key = GetEnemyMoveKey(run_key, "_");


            switch (run_key)
            {
                case ("Center"):
                    MoveRunCenter();
                    break;
                case ("Wall"):
                    MoveRunWall();
                    break;
                case ("Right"):
                    MoveRunRight();
                    break;
                case ("Left"):
                    MoveRunLeft();
                    break;
                case ("Player"):
                    MoveRunPlayer();
                    break;
            }

        }

        if (param_now.Move.Contains("Jump"))
        {
            MoveJump();
        }

        if (param_now.Move.Contains("Stop") || param_now.Move.Contains("Advance"))
        {
            MoveStop();
        }

        enemy_con.SetDirection();
    }

    private string GetEnemyMoveKey(string run_key, string key)
    {
        return run_key.Replace(key, "");
        //Center
        //Wall
        //Right
        //Left
        //Player
    }

    /// <summary>
    /// Has no effect outside drone mode. The target height is the home height plus 6 for Move_Up,
    /// minus 3 for Move_Down, and unchanged otherwise.
    /// </summary>
    public void SetEnemyMovingUpdate(Entity_EnemyList.Param param_now)
    {
        if (move_type == NOW_MOVE_TYPE.DRONE)
        {
            switch (param_now.Move)
            {
                case "Move_Up":
                    SetDronePosition(drone_up_position);
                    break;
                case "Move_Down":
                    SetDronePosition(drone_down_position);
                    break;
                default:
                    SetDronePosition();
                    break;
            }

        }
    }

    /// <summary>
    /// Stop and unknown rows freeze the drone in place. The travelling Move_ rows release the
    /// freeze first, replaying any saved vertical speed. Move_Center skips the stall check, so it
    /// ends only in the centre band.
    /// </summary>
    public void SetEnemyMovingDrone(Entity_EnemyList.Param param_now)
    {
        switch (param_now.Move)
        {
            case ("Stop"):
                SetDroneFixOn();
                MoveStop();
                break;
            case ("Move_Up"):
            case ("Move_Down"):
            case ("Move_Stop"):
                MoveMovingStop();
                break;
            case ("Move_Wall"):
                SetDroneFixOut();
                SetMovingCheck();
                MoveRunWall();
                break;
            case ("Move_Right"):
                SetDroneFixOut();
                SetMovingCheck();
                MoveRunRight();
                break;
            case ("Move_Left"):
                SetDroneFixOut();
                SetMovingCheck();
                MoveRunLeft();
                break;
            case ("Move_Center"):
                SetDroneFixOut();
                MoveRunCenter();
                break;
            case ("Move_Player"):
                SetDroneFixOut();
                SetMovingCheck();
                MoveRunPlayer();
                break;
            default:
                SetDroneFixOn();
                MoveStop();
                break;
        }

        enemy_con.SetDirection();
    }

    /// <summary>
    /// Looks up Enemy_parent_control on the parent once and keeps it, so this object must have a
    /// parent.
    /// </summary>
    private void SetEnemyMovingChild(Entity_EnemyList.Param param_now)
    {
        if (parent_control == null)
        {
            parent_control = transform.parent.gameObject.GetComponent<Enemy_parent_control>();
        }

        switch (param_now.Move)
        {
            case ("Stop"):
                MoveStop();
                break;
            case ("Parent_Change"):
                // SetCloseChild hides every child of the parent, this one included, and moves the
                // parent to the next row of its group.
                parent_control.SetCloseChild();
                enemy_con.MoveObjectShootingAndNext();
                break;
            default:
                MoveStop();
                break;
        }

        enemy_con.SetDirection();
    }

    /// <summary>
    /// Example: home y 2, band 3 and updown 6 give target 8. Above 11 gravity pulls down and below
    /// 5 it pushes up; between 5 and 11 the last setting stays, so the drone swings through the
    /// band.
    /// </summary>
    private void SetDronePosition(float updown = 0f)
    {
        if (
            gameObject.transform.position.y - drone_position_y_limit > (start_position.y  + updown)
            )
        {
            rigidbody_now.gravityScale = gravity_scale;
        }
        else if (
            gameObject.transform.position.y + drone_position_y_limit < (start_position.y + updown)
            )
        {
            rigidbody_now.gravityScale = -gravity_scale;
        }

        // This check uses the home height, not the target; when it applies, both axes of velocity
        // are zeroed.
        if (gameObject.transform.position.y > start_position.y && drone_limit_velocity < rigidbody_now.velocity.y) 
        {
            rigidbody_now.velocity = Vector2.zero;
        }
    }

    /// <summary>
    /// A zero velocity leaves the previously saved value in place, so freezing twice does not lose
    /// it.
    /// </summary>
    private void SetDroneFixOn()
    {
        if (rigidbody_now.velocity != Vector2.zero)
        {
            velocity_plus = new Vector3(0, rigidbody_now.velocity.y, 0);
        }
        rigidbody_now.constraints = RigidbodyConstraints2D.FreezePosition;
    }

    /// <summary>
    /// Frees both axes but keeps rotation frozen. The saved speed is replayed once and cleared, so
    /// a second release adds nothing.
    /// </summary>
    private void SetDroneFixOut()
    {
        rigidbody_now.constraints = RigidbodyConstraints2D.FreezeRotation;
        if (velocity_plus != Vector3.zero)
        {
            SetDroneAddForce(velocity_plus);
            velocity_plus = Vector3.zero;
        }
    }

    /// <summary>
    /// An impulse of mass times -vx changes velocity by -vx, which brings sideways speed to zero in
    /// one step.
    /// </summary>
    private void SetDroneFixXStop()
    {
        if (rigidbody_now.velocity.x != 0)
        {
            rigidbody_now.AddForce(
                rigidbody_now.mass * new Vector3(-rigidbody_now.velocity.x, 0f, 0f), ForceMode2D.Impulse);
            player_con.SetStop();
        }
    }

    private void SetDroneAddForce(Vector3 _velocity_plus)
    {
        rigidbody_now.AddForce(rigidbody_now.mass * _velocity_plus, ForceMode2D.Impulse);
    }

    /// <summary>
    /// Turns to face the nearest target before stopping and zeroing horizontal input.
    /// </summary>
    private void MoveStop()
    {
        SetTurning();
        player_con.SetStop();
        player_con.SetEnemyH1(0f);
    }

    private void MoveMovingStop()
    {
        SetTurning();
        SetDroneFixXStop();
        SetDroneFixOut();
    }

    private void MoveJump()
    {
        player_con.SetJumpCommand();
    }

    /// <summary>
    /// An Original_position.x of exactly 0 sends no run command. The row ends once |x| &lt; 0.1: x
    /// 0.05 ends it, x 0.2 does not.
    /// </summary>
    private void MoveRunCenter()
    {
        if (enemy_con.Original_position.x > 0f)
        {
            MoveRunLeft();
        }
        else if (enemy_con.Original_position.x < 0f)
        {
            MoveRunRight();
        }

        enemy_con.player_direction = gameObject.transform.localScale.x;

        if (gameObject.transform.position.x < position_x_limit && gameObject.transform.position.x > -position_x_limit)
        {
            enemy_con.MoveObjectShootingAndNext();
        }
    }

    /// <summary>
    /// Runs away from the side it started on; a start at exactly 0 counts as the right side and
    /// runs left.
    /// </summary>
    private void MoveRunWall()
    {
        if (enemy_con.Original_position.x >= 0f)
        {
            MoveRunLeft();
        }
        else if (enemy_con.Original_position.x < 0f)
        {
            MoveRunRight();
        }
    }

    /// <summary>
    /// Touching the right wall or a stop layer ends the row only when already past x 0, so a hit on
    /// the left half is ignored; MoveRunLeft mirrors this.
    /// </summary>
    private void MoveRunRight()
    {
        player_con.SetWalkPlus();
        player_con.SetEnemyH1(1f);

        if (enemy_con.player_lay.GetBoolTouchWallRight() || enemy_con.player_lay.GetEnemyStopLayer())
        {
            if (gameObject.transform.position.x > 0f)
            {
                enemy_con.MoveObjectShootingAndNext();
            }
        }
    }


    private void MoveRunLeft()
    {
        player_con.SetWalkMinus();
        player_con.SetEnemyH1(-1f);

        if (enemy_con.player_lay.GetBoolTouchWallLeft() || enemy_con.player_lay.GetEnemyStopLayer())
        {
            if (gameObject.transform.position.x < 0f)
            {
                enemy_con.MoveObjectShootingAndNext();
            }
        }
    }

    /// <summary>
    /// Alternates pausing and approaching. The timer starts at 0, so the first call picks a
    /// direction from aim_x as last stored, which only SetAimStart refreshes. Later calls run
    /// SetAimStart until the timer, which counts down only while stopped, runs out.
    /// </summary>
    private void MoveRunPlayer()
    {

        if (aim_speed_time <= 0f)
        {
            SetAimBefore();
        }
        else
        {
            SetAimStart();
        }

    }

    /// <summary>
    /// Sets a pause of stop_speed seconds and toggles the state: from STOP it picks a direction,
    /// and from PLUS or MINUS it goes back to STOP.
    /// </summary>
    private void SetAimBefore()
    {
        aim_speed_time = stop_speed;

        switch (aim_type)
        {
            case NOW_AIM_TYPE.STOP:
                SetAimMoveType();
                break;
            case NOW_AIM_TYPE.PLUS:
            case NOW_AIM_TYPE.MINUS:
                aim_type = NOW_AIM_TYPE.STOP;
                break;
        }

    }

    /// <summary>
    /// Within 0.5 of the target it goes back to STOP, ends the row and cancels sideways speed.
    /// Otherwise it re-picks the direction from the fresh offset and keeps walking.
    /// </summary>
    private void SetAimStart()
    {
        SetAimX();

        switch (aim_type)
        {
            case NOW_AIM_TYPE.STOP:
                aim_speed_time -= Time.deltaTime;
                MoveStop();
                break;
            case NOW_AIM_TYPE.PLUS:
                if (GetAimXLimit())
                {
                    SetAimBefore();
                    enemy_con.MoveObjectShootingAndNext();
                    SetDroneFixXStop();
                }
                else
                {
                    SetAimMoveType();
                    player_con.SetWalkPlus();
                }
                break;
            case NOW_AIM_TYPE.MINUS:
                if (GetAimXLimit())
                {
                    SetAimBefore();
                    enemy_con.MoveObjectShootingAndNext();
                    SetDroneFixXStop();
                }
                else
                {
                    SetAimMoveType();
                    player_con.SetWalkMinus();
                }
                break;
        }

        
    }

    private void SetAimX()
    {

        // When no nearest object is returned, the last stored position is kept; before any is
        // found, that is the origin.
        if (ObjectFunctionInterface.GetStoryNearestGameobject(player_con.playerID, gameObject) != null)
        {
            aim_object_position =
                ObjectFunctionInterface.GetStoryNearestGameobject(player_con.playerID, gameObject).transform.position;
        }

        aim_x = aim_object_position.x - gameObject.transform.position.x;
    }

    private void SetAimMoveType()
    {
        if (aim_x > 0f)
        {
            aim_type = NOW_AIM_TYPE.PLUS;
        }
        else
        {
            aim_type = NOW_AIM_TYPE.MINUS;
        }
    }
    /// <summary>
    /// Example: aim_x -0.3 counts as arrived, 0.5 does not.
    /// </summary>
    private bool GetAimXLimit()
    {
        if (Mathf.Abs(aim_x) < aim_x_limit)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Before ResetMovingCheck first runs, the timer is 0 and the reference point is the origin, so
    /// the first call checks at once. Example: after 1.5 seconds a move of 0.3 ends the row; either
    /// way the window restarts from here.
    /// </summary>
    private void SetMovingCheck()
    {

        moving_interval_time -= Time.deltaTime;

        if(moving_interval_time < 0)
        {
            if (Vector3.Distance(pre_moving_potision, gameObject.transform.position) < moving_distance_limit)
            {
                enemy_con.MoveObjectShootingAndNext();
            }

            ResetMovingCheck();
        }
    }

    public void ResetMovingCheck()
    {
        moving_interval_time = moving_interval_time_limit;
        pre_moving_potision = gameObject.transform.position;
    }

    /// <summary>
    /// Turns toward the nearest target only when its rounded direction differs from the stored one,
    /// and never leaves the direction at 0.
    /// </summary>
    private void SetTurning()
    {
        enemy_con.SetNearDistance();

        if (enemy_con.player_direction != GetDirectionClamp(enemy_con.GetNearDistance().x))
        {
            if (enemy_con.GetNearDistance().x < 0f)
            {
                player_con.SetWalkMinus(-1f);
            }
            else
            {
                player_con.SetWalkPlus();
            }

            enemy_con.player_direction = GetDirectionClamp(enemy_con.GetNearDistance().x);
        }

        if ((int)enemy_con.player_direction == 0)
        {
            enemy_con.player_direction = 1f;
        }
    }

    /// <summary>
    /// Scales by 10, rounds, then clamps: -0.3 gives -1, 0.04 gives 0, 0.06 gives 1, so offsets
    /// within about 0.05 read as 0.
    /// </summary>
    private float GetDirectionClamp(float x)
    {
        return Mathf.Clamp(Mathf.Round(x*10), -1f, 1f);
    }
}
