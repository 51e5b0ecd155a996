/*
 * Lets a bullet serve as a platform and tracks what it rests against. SetPlatformPoint adds small
 * trigger circles at the sprite's edges, with the layout chosen by the touch mode.
 * SetTriggerCondition enables only the circle that faces the angle passed in. OnTriggerEnter2D
 * records a ground or platform contact only while the mode is None, so only the first one is kept.
 * now_touch_mode serves both as a setup choice (Four, Two, Nonfixed, Moving) and as a contact
 * state (None, Ground, Platform, PreNone).
 */
using System.Collections.Generic;
using UnityEngine;

public class Bullet_platform : MonoBehaviour
{
    public enum NOW_TOUCH_MODE
    {
        None,
        Ground,
        Platform,
        Nonfixed,
        Moving,
        Four,
        PreNone,
        Two,
    }
    /// <summary>
    /// When set, SetPlatformPoint ends by hiding the object and taking it off the platform tag and
    /// layer.
    /// </summary>
    [SerializeField]
    bool start_not_enable;
    BoxCollider2D boxCollider;
    CircleCollider2D circleCollider;
    SpriteRenderer spriteRenderer;

    List<CircleCollider2D> circleColliderList = new List<CircleCollider2D>();

    /// <summary>
    /// Radius given to every added trigger circle.
    /// </summary>
    float radius_size = 0.02f;
    float radius_size_plus;

    /// <summary>
    /// Base angle the trigger windows are measured from. The default setup path overwrites it with
    /// the local z rotation; the Four and Two modes keep the inspector value.
    /// </summary>
    [SerializeField]
    float angle_limit;

    float time_size = 0.02f;
    float time_size_limit = 0.02f;
    /// <summary>
    /// True while the last SetTriggerCondition found a facing circle; read through GetConditon.
    /// </summary>
    bool touch_condition;

    /// <summary>
    /// Serialized, so a setup mode can come from the inspector. Awake sets Moving when a
    /// bullet_child_moving component is present, and any contact or reset replaces the value.
    /// </summary>
    public NOW_TOUCH_MODE now_touch_mode;
    public GameObject now_touch_object;

    /// <summary>
    /// Scratch values that the trigger-condition methods reuse on each call.
    /// </summary>
    float angle_now;
    float angle_point;
    int number;
    bool touch_;

    void Awake()
    {
        SetDefault();
    }

    /// <summary>
    /// SetOnPlatform first sets PreNone, so the reset that follows always ends in None with no
    /// object, whatever the mode was, Nonfixed and Moving included.
    /// </summary>
    private void OnDisable()
    {
        SetOnPlatform();
        SetResetCondition();
    }

    void SetDefault()
    {
        radius_size_plus = radius_size;

        if (gameObject.GetComponent<BoxCollider2D>() != null)
        {
            boxCollider = GetComponent<BoxCollider2D>();
        }
        if(gameObject.GetComponent<CircleCollider2D>() != null)
        {
            circleCollider = GetComponent<CircleCollider2D>();
        }
        spriteRenderer = GetComponent<SpriteRenderer>();

        if(GetComponent<bullet_child_moving>())
        {
            now_touch_mode = NOW_TOUCH_MODE.Moving;
        }
    }

    public void SetPlatformPoint(int count)
    {
        // radius_size_plus is zero only before SetDefault has run, so this covers a call that
        // arrives before Awake.
        if (radius_size_plus == 0)
        {
            SetDefault();
        }
        switch (now_touch_mode)
        {
            case NOW_TOUCH_MODE.Four:
                SetPlatformPointfour();
                break;
            case NOW_TOUCH_MODE.Two:
                SetPlatformPointTwo();
                break;
            case NOW_TOUCH_MODE.Nonfixed:
                break;
            default:
                // A count above one gives a single circle at the sprite's bottom edge; one or less
                // gives four edge circles.
                if (count > 1)
                {
                    circleColliderList.Add(gameObject.AddComponent<CircleCollider2D>());
                    circleColliderList[0].offset = GetVectorBottomPosition();
                    angle_limit = GetAngleLimit();
                }
                else
                {
                    angle_limit = GetAngleLimit();
                    SetPlatformPointfour();
                }
                break;
        }
        SetCircleTrigger();
        if (start_not_enable)
        {
            // The circles were just set up and are now switched off along with the sprite.
            SetOffPlatform();
        }
    }

    float GetAngleLimit()
    {
        return gameObject.transform.localEulerAngles.z;
    }

    /// <summary>
    /// Adds top, right, bottom and left circles at half the sprite size as indices 0 to 3; the
    /// indices assume the list is empty on entry.
    /// </summary>
    public void SetPlatformPointfour()
    {
        circleColliderList.Add(gameObject.AddComponent<CircleCollider2D>());
        circleColliderList[0].offset = new Vector2(0f, spriteRenderer.size.y / 2f);
        circleColliderList.Add(gameObject.AddComponent<CircleCollider2D>());
        circleColliderList[1].offset = new Vector2(spriteRenderer.size.x / 2f, 0f);
        circleColliderList.Add(gameObject.AddComponent<CircleCollider2D>());
        circleColliderList[2].offset = new Vector2(0f, -spriteRenderer.size.y / 2f);
        circleColliderList.Add(gameObject.AddComponent<CircleCollider2D>());
        circleColliderList[3].offset = new Vector2(-spriteRenderer.size.x / 2f, 0f);
        SetCircleTrigger();
    }

    /// <summary>
    /// Adds only top and bottom circles, as indices 0 and 1.
    /// </summary>
    public void SetPlatformPointTwo()
    {
        circleColliderList.Add(gameObject.AddComponent<CircleCollider2D>());
        circleColliderList[0].offset = new Vector2(0f, spriteRenderer.size.y / 2f);
        circleColliderList.Add(gameObject.AddComponent<CircleCollider2D>());
        circleColliderList[1].offset = new Vector2(0f, -spriteRenderer.size.y / 2f);
        SetCircleTrigger();
    }

    void SetCircleTrigger()
    {
        // Each circle is a trigger, so it reports overlaps without pushing anything.
        foreach (CircleCollider2D circleCollider2D in circleColliderList)
        {
            circleCollider2D.radius = radius_size;
            circleCollider2D.isTrigger = true;
        }
    }

    bool GetBoolAngleCondition(float angle, float min,float max)
    {
        if (min < angle && angle < max)
        {
            return true;
        }
        return false;
    }

    bool GetSpritePosition()
    {
        return spriteRenderer.flipY;
    }

    Vector2 GetVectorBottomPosition()
    {
        return new Vector2(0f,- spriteRenderer.size.y / 2f);
    }

    public void SetTriggerCondition(float parent_eulerAngles, bool reverse)
    {
        // Dispatches on the number of circles: 1, 2 or 4. Any other count leaves the circles and
        // the state as they are.
        if (circleColliderList.Count == 1)
        {
            // Reverse turns the parent angle half a turn, keeping it within 0 to 360.
            if (reverse)
            {
                if(parent_eulerAngles > 180f)
                {
                    angle_now = GetAngleNow(parent_eulerAngles - 180f);
                }
                else
                {
                    angle_now = GetAngleNow(parent_eulerAngles + 180f);
                }
            }
            else
            {
                angle_now = GetAngleNow(parent_eulerAngles);
            }
            // Example with angle_limit 30: a parent of 320 is 10 away from 330 and enables the
            // circle. A reversed parent of 200 becomes 20, which is 50 away, so the contact is
            // reset.
            if (Mathf.Abs(angle_now) < 45f)
            {
                circleColliderList[0].enabled = true;
                touch_condition = true;
            }
            else
            {
                circleColliderList[0].enabled = false;
                SetResetCondition();
            }
        }
        else if(circleColliderList.Count == 2)
        {
            SetTriggerConditionTwo(parent_eulerAngles);
        }
        else if(circleColliderList.Count == 4)
        {
            SetTriggerConditionFour(parent_eulerAngles, reverse);
        }
    }

    public void SetTriggerConditionTwo(float parent_eulerAngles)
    {
        angle_point = 0f;
        number = 0;
        touch_ = false;
        foreach (CircleCollider2D circleCollider in circleColliderList)
        {
            switch (number)
            {
                case 0:
                    // The top circle targets half a turn past the turned limit and the bottom
                    // circle targets the turned limit itself. With angle_limit 30 they are 150 and
                    // 330 after the modulo.
                    angle_point = 360 - angle_limit + 180;
                    break;
                case 1:
                    angle_point = 360 - angle_limit;
                    break;
            }
            angle_point %= 360;
            // The difference wraps around 360, so parent angles near 0 and 359 count as close.
            if (Mathf.Abs(Mathf.DeltaAngle(parent_eulerAngles, angle_point)) < 45f)
            {
                circleColliderList[number].enabled = true;
                touch_ = true;
            }
            else
            {
                circleColliderList[number].enabled = false;
            }
            number++;
        }
        if (touch_)
        {
            touch_condition = true;
        }
        else
        {
            SetResetCondition();
        }
    }

    public void SetTriggerConditionFour(float parent_eulerAngles, bool reverse)
    {
        angle_point = 0f;
        number = 0;
        touch_ = false;

        foreach (CircleCollider2D circleCollider in circleColliderList)
        {
            // With angle_limit 0 the targets are top 180, right 270, bottom 0 and left 90; reverse
            // swaps the right and left targets.
            if (!reverse)
            {
                switch (number)
                {
                    case 0:
                        angle_point = 360 - angle_limit + 180;
                        break;
                    case 1:
                        angle_point = 360 - angle_limit + 90 + 180;
                        break;
                    case 2:
                        angle_point = 360 - angle_limit;
                        break;
                    case 3:
                        angle_point = 360 - angle_limit + 90;
                        break;
                }
            }
            else
            {
                switch (number)
                {
                    case 0:
                        angle_point = 360 - angle_limit + 180;
                        break;
                    case 1:
                        angle_point = 360 - angle_limit + 90;
                        break;
                    case 2:
                        angle_point = 360 - angle_limit;
                        break;
                    case 3:
                        angle_point = 360 - angle_limit + 90 + 180;
                        break;
                }
            }
            angle_point %= 360;
            // Targets sit 90 apart and the window is strictly under 45 on each side, so at most
            // one circle is enabled per call.
            if (Mathf.Abs(Mathf.DeltaAngle(parent_eulerAngles, angle_point)) < 45f)
            {
                circleColliderList[number].enabled = true;
                touch_ = true;
            }
            else
            {
                circleColliderList[number].enabled = false;
            }
            number++;
        }
        if (touch_)
        {
            touch_condition = true;
        }
        else
        {
            SetResetCondition();
        }
    }

    float GetAngleNow(float parent_eulerAngles)
    {
        // The absolute difference between the turned limit and the parent angle, wrapped around
        // 360. With a limit of 0 and a parent of 350 the result is 10; with a parent of 0 it is 0.
        return Mathf.Abs(Mathf.DeltaAngle(parent_eulerAngles, 360 - angle_limit));
    }

    /// <summary>
    /// Nonfixed keeps its mode and object. Any other mode returns to None, the only mode in which
    /// OnTriggerEnter2D records a new contact.
    /// </summary>
    public void SetResetCondition()
    {
        touch_condition = false;
        if (!IsNonFixed())
        {
            SetNowTouchMode(NOW_TOUCH_MODE.None);
            SetNowTouchObject(null);
        }
    }

    public bool GetConditon()
    {
        return touch_condition;
    }

    public bool IsNonFixed()
    {
        if (now_touch_mode == NOW_TOUCH_MODE.Nonfixed)
        {
            return true;
        }
        return false;
    }

    public NOW_TOUCH_MODE GetTouchGround()
    {
        return now_touch_mode;
    }

    public GameObject GetTouchObject()
    {
        return now_touch_object;
    }

    public void SetCircleColliderCondition(bool enable)
    {
        foreach (CircleCollider2D circleCollider in circleColliderList)
        {
            circleCollider.enabled = enable;
        }
    }

    private void FixedUpdate()
    {
        SetPlatformToPreNone();
    }

    /// <summary>
    /// A two-step release. The first fixed step in which the touched object is inactive, or its
    /// parent is no longer a platform, clears it. The next step finds it null and calls
    /// SetOnPlatform, whose PreNone stops this check.
    /// </summary>
    void SetPlatformToPreNone()
    {
        if (now_touch_mode == NOW_TOUCH_MODE.Platform)
        {
            if(now_touch_object != null)
            {
                // The touched object must have a parent transform.
                if (!now_touch_object.activeInHierarchy || !BattlePlayerInterface.IsPlatformObject(now_touch_object.transform.parent.gameObject))
                {
                    SetNowTouchObject(null);
                    return;
                }
            }
            if(now_touch_object == null)
            {
                SetOnPlatform();
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (PickUpInterface.GetHitPlatformFixedEnable(collider.gameObject))
        {
            // Needs this object to have a parent, and a Platform-tagged collider to have one too.
            if (collider.gameObject != transform.parent.gameObject && collider.gameObject != gameObject && now_touch_mode == NOW_TOUCH_MODE.None)
            {
                if (collider.gameObject.CompareTag("Ground"))
                {
                    // Ground-tagged contacts leave the circles on, while both platform branches
                    // switch them off.
                    SetNowTouchMode(NOW_TOUCH_MODE.Ground);
                    SetNowTouchObject(collider.gameObject);
                }
                else if (collider.gameObject.CompareTag("Platform"))
                {
                    if (BattlePlayerInterface.IsPlatformObject(collider.gameObject.transform.parent.gameObject))
                    {
                        SetCircleColliderCondition(false);
                        SetNowTouchMode(NOW_TOUCH_MODE.Platform);
                        SetNowTouchObject(collider.gameObject);
                    }
                }
                else if (collider.gameObject.layer == LayerMask.NameToLayer("platform"))
                {
                    // A platform-layer object without the Ground or Platform tag counts as Ground.
                    if (!collider.gameObject.CompareTag("Platform"))
                    {
                        SetCircleColliderCondition(false);
                        SetNowTouchMode(NOW_TOUCH_MODE.Ground);
                        SetNowTouchObject(collider.gameObject);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Touches only the box, the circle found by SetDefault and the sprite; the added trigger
    /// circles keep their state.
    /// </summary>
    public void SetEnablePlatform(bool enable)
    {
        if(circleCollider != null)
        {
            circleCollider.enabled = enable;
        }
        if (boxCollider != null)
        {
            boxCollider.enabled = enable;
        }
        spriteRenderer.enabled = enable;
    }

    /// <summary>
    /// Gives this object the tag and layer that OnTriggerEnter2D treats as a platform and shows it.
    /// PreNone then blocks new contacts until a reset.
    /// </summary>
    public void SetOnPlatform()
    {
        SetNowTouchMode(NOW_TOUCH_MODE.PreNone);
        SetNowTouchObject(null);
        gameObject.tag = "Platform";
        gameObject.layer = LayerMask.NameToLayer("platform");
        spriteRenderer.enabled = true;
    }

    /// <summary>
    /// Leaves the mode and touched object unchanged while hiding the object and its circles.
    /// </summary>
    public void SetOffPlatform()
    {
        gameObject.tag = "Untagged";
        gameObject.layer = LayerMask.NameToLayer("not_platform");
        spriteRenderer.enabled=false;
        SetCircleColliderCondition(false);
    }

    void SetNowTouchObject(GameObject objec)
    {
        now_touch_object = objec;
    }

    void SetNowTouchMode(NOW_TOUCH_MODE mode)
    {
        now_touch_mode = mode;
    }
}
