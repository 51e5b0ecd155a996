/*
 * Turns the parent bullet into a moving platform or wall. Awake makes the parent's Rigidbody2D
 * kinematic, mirrors the parent's x scale to match shooting_speed and computes line_point, the
 * offset of a probe line. Each physics step, SetMoving moves the parent with MovePosition
 * according to object_function_mode. SetTouch then casts from this object along line_point: a wall
 * hit reverses a ReflectionWall, while MovingWall, MovingSwingWall and MovingUp ask the parent
 * bullet_control to destroy itself on wall or ceiling layers. Conveyor mode neither moves nor
 * probes. Disabling makes the parent non-kinematic again and removes this script.
 */
using UnityEngine;

public class bullet_child_moving : MonoBehaviour
{
    public enum NOW_MOVING_MODE
    {
        Pingpong,
        ReflectionWall,
        MovingUp,
        Conveyor,
        MovingSwingWall,
        MovingWall,

    }
    /// <summary>
    /// For Pingpong, the travel range in units; for MovingSwingWall, a full up-and-down cycle, half
    /// each way.
    /// </summary>
    [SerializeField] private float moving_time = 5.0f;

    private GameObject parent_object;
    private bullet_control parent_Control;
    private Rigidbody2D parent_rigidbody;
    private BoxCollider2D OverClipboxCollider;

    /// <summary>
    /// The sign of each axis gives the direction; each step moves math_mag times this value.
    /// </summary>
    [SerializeField] private Vector2 shooting_speed = new Vector2(1, 1);

    /// <summary>
    /// Multiplier of ±1 on vertical wall motion, flipped every half moving_time in MovingSwingWall.
    /// </summary>
    private float Swing = 1.0f;
    private float Swing_time = 1.0f;
    /// <summary>
    /// For example, shooting_speed.x 5 moves the parent 0.05 units per physics step.
    /// </summary>
    private float math_mag = 0.01f;

    private Vector3 line_point;

    private bullet_child_destroy child_destroy;

    /// <summary>
    /// Parent position taken in SetDefaultConfig, used to pin the axis a mode does not move.
    /// </summary>
    private Vector2 DefaultPos;
    private Vector2 PrevPos;


    [SerializeField] public NOW_MOVING_MODE object_function_mode;
    private Vector2 next_pos;

    private void Awake()
    {
        // Requires the parent to carry bullet_control and Rigidbody2D.
        parent_object = gameObject.transform.parent.gameObject;
        parent_Control = parent_object.GetComponent<bullet_control>();

        parent_Control.SetChangeCrash();
        
        parent_rigidbody = parent_object.GetComponent<Rigidbody2D>();
        // Kinematic, so MovePosition alone drives the parent, without gravity.
        parent_rigidbody.isKinematic = true;

        // Runs before the mode switch because SetDefaultSpeed below repeats it after changing
        // direction.
        SetDefaultConfig();

        switch (object_function_mode)
        {
            case NOW_MOVING_MODE.Pingpong:
                SetDestorySetting();
                break;

            case NOW_MOVING_MODE.MovingSwingWall:
                Swing_time = moving_time / 2.0f;
                SetDestorySetting();
                // Walls starting right of x = 0 move left; the call flips the scale and recomputes
                // the probe.
                if(transform.position.x>0.0f)
                {
                    SetDefaultSpeed(new Vector2(-shooting_speed.x, shooting_speed.y));
                }
                break;

            case NOW_MOVING_MODE.ReflectionWall:
            case NOW_MOVING_MODE.MovingWall:
                Swing_time = moving_time / 2.0f;
                SetDestorySetting();
                if (transform.position.x > 0.0f)
                {
                    SetDefaultSpeed(new Vector2(-shooting_speed.x, shooting_speed.y));
                }
                break;

            case NOW_MOVING_MODE.MovingUp:
                SetDestorySetting();
                break;

            default:
                break;
        }
    }

    private void SetDestorySetting()
    {
        child_destroy = gameObject.AddComponent<bullet_child_destroy>();
    }

    private void SetDefaultConfig()
    {
        DefaultPos = parent_object.transform.position;
        // For example, speed.x -1 with scale.x 2 gives a negative product, so scale.x becomes -2;
        // matching signs are left alone.
        if (shooting_speed.x * parent_object.transform.localScale.x < 0)
        {
            parent_object.transform.localScale = new Vector3(-parent_object.transform.localScale.x, parent_object.transform.localScale.y, parent_object.transform.localScale.z);
        }
        SetLayer();
    }

    private void SetLayer()
    {
        // The cast truncates toward zero: speed 3 gives 1, -3 gives -1, and 0.5 gives 0, which
        // makes the probe zero length.
        int para_x = (int)Mathf.Clamp(shooting_speed.x, -1, 1);
        int para_y = (int)Mathf.Clamp(shooting_speed.y, -1, 1);
        OverClipboxCollider = GetComponent<BoxCollider2D>();

        switch (object_function_mode)
        {
            case NOW_MOVING_MODE.ReflectionWall:
            case NOW_MOVING_MODE.MovingSwingWall:
            case NOW_MOVING_MODE.MovingWall:
                // For example, a collider of size (2, 1) with para_x 1 gives (1.05, -0.7), and
                // with para_x -1 gives (-1.05, 0.7).
                line_point = new Vector2((OverClipboxCollider.size.x / 2 + OverClipboxCollider.size.x / 40) * para_x, (-OverClipboxCollider.size.y / 2 + -OverClipboxCollider.size.y / 5) * para_x);
                break;

            case NOW_MOVING_MODE.MovingUp:
                // The probe reaches one collider height along the vertical speed.
                line_point = new Vector2(0, OverClipboxCollider.size.y * shooting_speed.y);
                break;

            default:
                break;
        }
    }

    private void FixedUpdate()
    {
        SetMoving();
        SetTouch();
    }

    private void SetMoving()
    {
        PrevPos = parent_object.transform.position;

        switch (object_function_mode)
        {
            case NOW_MOVING_MODE.Pingpong:
                // Driven by Time.time, so the phase depends on game time, not spawn time; for
                // example speed 1 and moving_time 5 give offset 3 at t = 7.
                next_pos = new Vector2(DefaultPos.x + Mathf.PingPong(Time.time * shooting_speed.x, moving_time), DefaultPos.y);
                parent_rigidbody.MovePosition(next_pos);
                break;

            case NOW_MOVING_MODE.ReflectionWall:
                // Height is pinned to DefaultPos.y while x advances by the speed.
                next_pos = new Vector2(parent_object.transform.position.x + math_mag * shooting_speed.x, DefaultPos.y);
                parent_rigidbody.MovePosition(next_pos);
                break;

            case NOW_MOVING_MODE.MovingSwingWall:
                // For example, moving_time 5 flips the vertical direction every 2.5 s.
                if (Swing_time > 0.0f)
                {
                    Swing_time -= Time.deltaTime;
                }
                else
                {
                    Swing_time = moving_time / 2.0f;
                    Swing *= -1.0f;
                }
                SetMovingWall();
                break;

            case NOW_MOVING_MODE.MovingWall:
                SetMovingWall();
                break;

            case NOW_MOVING_MODE.MovingUp:
                next_pos = new Vector2(DefaultPos.x, parent_object.transform.position.y + math_mag * shooting_speed.y);
                parent_rigidbody.MovePosition(next_pos);
                break;

            default:
                break;
        }
    }

    private void SetMovingWall()
    {
        // MovingWall keeps Swing at 1, so its vertical motion never flips.
        next_pos = new Vector2(parent_object.transform.position.x + math_mag * shooting_speed.x, parent_object.transform.position.y + math_mag * shooting_speed.y * Swing);
        parent_rigidbody.MovePosition(next_pos);
    }

    private void SetTouch()
    {
        switch (object_function_mode)
        {
            case NOW_MOVING_MODE.ReflectionWall:
                Debug.DrawLine(gameObject.transform.position, gameObject.transform.position + line_point);

                // A hit reverses both axes, and SetDefaultSpeed re-flips the scale and probe so it
                // points away from the wall.
                if (Physics2D.Linecast(gameObject.transform.position, gameObject.transform.position + line_point, PickUpInterface.GetWallLayerMask()))
                {
                    SetDefaultSpeed(-shooting_speed);
                }
                break;

            case NOW_MOVING_MODE.MovingSwingWall:
            case NOW_MOVING_MODE.MovingWall:
                Debug.DrawLine(gameObject.transform.position, gameObject.transform.position + line_point);

                if (Physics2D.Linecast(gameObject.transform.position, gameObject.transform.position + line_point, LayerMask.GetMask("wall","ceiling")))
                {
                    SetDestroyGameobject();
                }
                break;

            case NOW_MOVING_MODE.MovingUp:
                Debug.DrawLine(gameObject.transform.position, gameObject.transform.position + line_point);

                if (Physics2D.Linecast(gameObject.transform.position, gameObject.transform.position + line_point, PickUpInterface.GetCeilingLayerMask()))
                {
                    SetDestroyGameobject();
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Also resets DefaultPos to the parent's current position, which moves the Pingpong anchor.
    /// </summary>
    public void SetDefaultSpeed(Vector2 speed)
    {
        shooting_speed = speed;

        SetDefaultConfig();
    }

    private void OnEnable()
    {
    }

    /// <summary>
    /// Disabling restores physics and removes both helper scripts. child_destroy is set only by the
    /// modes that call SetDestorySetting, so other modes remove only this script.
    /// </summary>
    private void OnDisable()
    {
        SetDestroy();
    }

    private void SetDestroy()
    {
        // Gives the parent's Rigidbody2D back to physics.
        parent_rigidbody.isKinematic = false;

        if (child_destroy != null)
        {
            child_destroy.SetScriptDestroy();
        }

        Destroy(this);
    }

    private void SetDestroyGameobject()
    {
        // This object's children are unparented before the parent bullet_control is asked to
        // destroy itself.
        gameObject.transform.DetachChildren();
        parent_Control.SetDestroy();
    }
}
