/*
 * Runs 2D physics probes around an owning character to report whether it stands on ground, which
 * nearby objects it can lift or inhale, whether a wall blocks it and, for enemies, whether it
 * should stop. SetLinecastPoint or SetLinecastEnemySizeChange must run first to derive every probe
 * offset from a BoxCollider2D, and one of the side-line setters fixes the wall probe length.
 * Before any cast, a position setter stores the world origin in player_local_point. SetGroundHits
 * then casts from that origin and refreshes the jump flag and the lift and inhale picks that the
 * getters return. SetGroundHitsEnemy reuses the ground hits from that call and the direction
 * stored by SetGroundDirection.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player_layermask : MonoBehaviour
{
    private readonly Vector2 preflip_center_line_ray_down = new Vector2(0.0f, -0.6f);
    private readonly Vector2 preflip_center_line_ray_up = new Vector2(0.0f, 0.1f);
    /// <summary>
    /// Direction of the over-clip ray; SetLinecastPoint sets its y to -1% of the collider height,
    /// so it points down whenever the height is positive.
    /// </summary>
    private Vector2 overclip_center_size = new Vector2(0.0f, 0.01f);
    /// <summary>
    /// Both inhale directions are overwritten in SetLinecastPoint with mirrored vectors scaled to
    /// the collider.
    /// </summary>
    private Vector2 inhale_direction_to_right = new Vector2(-0.1f, 0.0f);
    private Vector2 inhale_direction_to_left = new Vector2(-0.1f, 0.0f);
    private readonly Vector2 lift_wall_touched_line_point = new Vector2(-0.1f, 0.0f);

    /// <summary>
    /// Probe geometry derived by SetLinecastPoint; every value stays zero until that method has
    /// run.
    /// </summary>
    private float down_flap;
    private float max_flap;
    private float min_flap;
    private Vector2 player_local_point;
    private Vector2 right_local_point;
    private Vector2 left_local_point;

    private Vector2 right_line_point;
    private Vector2 left_line_point;
    private Vector2 center_line_point;

    private Vector2 preflip_down_line_point;
    private Vector2 preflip_flont_line_point_right;
    private Vector2 preflip_flont_line_layer_right;
    private Vector2 preflip_back_line_point_right;

    private Vector2 preflip_flont_line_point_left;
    private Vector2 preflip_flont_line_layer_left;
    private Vector2 preflip_back_line_point_left;

    private Vector2 wall_left_line_point;
    private Vector2 wall_right_line_point;

    /// <summary>
    /// Result buffer for the box cast, which caps reported overlaps at five; object_hits and
    /// liftup_hits each hold a reference to this same array, not a copy.
    /// </summary>
    private readonly RaycastHit2D[] box_hits = new RaycastHit2D[5];
    private readonly List<RaycastHit2D> ground_hits = new List<RaycastHit2D>();
    private readonly List<RaycastHit2D[]> object_hits = new List<RaycastHit2D[]>();
    private readonly List<RaycastHit2D[]> liftup_hits = new List<RaycastHit2D[]>();

    /// <summary>
    /// Scratch values for SetLiftUpObject's search; return_layer starts at lift_layer_default
    /// (-100) so that any candidate can win.
    /// </summary>
    private string return_size = "";
    private int return_layer = -1;
    /// <summary>
    /// Half-length of the enemy wall probe used by SetLinecastEnemySideLine, independent of
    /// collider size.
    /// </summary>
    private float enemyX = 15f;
    private Vector2 overclip_center_offset;

    private int object_hits_amount = 0;
    private GameObject LiftUp_object;
    private GameObject Inhale_object;
    private readonly int lift_layer_default = -100;
    /// <summary>
    /// Result of SetJumpEnable, exposed through GetBoolJump.
    /// </summary>
    private bool Jump_enable;
    private bool jump_enable_sub = false;

    private GameObject return_lift_object;


    private RaycastHit2D OverCliphit;
    private BoxCollider2D OverClipboxCollider;
    private GameObject return_inhole_object;
    private Vector2 box_;

    /// <summary>
    /// Enemy state written by SetGroundHitsEnemy and cleared by ResetEnemyStopLayer.
    /// </summary>
    private bool enemy_ground_enable = false;
    private bool enemy_stop_enable = false;
    private float direction;
    private string lift_size;
    private int lift_layer;

    public void SetLinecastPoint(BoxCollider2D boxCollider)
    {
        // Example: size (1, 2) with offset.y -0.5 gives max_flap 2.5 and min_flap 1, since the
        // offset magnitude is added to the height before comparing.
        max_flap = Mathf.Max(boxCollider.size.x, boxCollider.size.y + System.Math.Abs(boxCollider.offset.y));
        min_flap = Mathf.Min(boxCollider.size.x, boxCollider.size.y + System.Math.Abs(boxCollider.offset.y));
        down_flap = max_flap / 2 / (float)System.Math.Cos(60);

        right_local_point = new Vector2(boxCollider.size.x / 2, 0);
        left_local_point = new Vector2(-boxCollider.size.x / 2, 0);

        // For size (1, 2), right_line_point is (0.525, -1.4): a fortieth of the width outside the
        // edge and a fifth of the height below the bottom; center_line_point is (0, -1.2).
        right_line_point = new Vector2(boxCollider.size.x / 2 + boxCollider.size.x / 40, -boxCollider.size.y / 2 + -boxCollider.size.y / 5);
        left_line_point = new Vector2(-boxCollider.size.x / 2 - boxCollider.size.x / 40, -boxCollider.size.y / 2 + -boxCollider.size.y / 5);
        center_line_point = new Vector2(0, -boxCollider.size.y / 2 - boxCollider.size.y / 10);

        preflip_down_line_point = new Vector2(0, -down_flap - down_flap / 10);
        // The left preflip set negates each x of the right set and keeps y, so SetGroundHits can
        // choose either set by the sign of its input.
        preflip_back_line_point_right = new Vector2(down_flap, min_flap / 2 + min_flap / 10);
        preflip_flont_line_point_right = new Vector2((min_flap + min_flap / 10) * 2, -down_flap);
        preflip_flont_line_layer_right = new Vector2(-(min_flap / 2 + min_flap / 10) * 2, down_flap);

        preflip_back_line_point_left = new Vector2(-down_flap, min_flap / 2 + min_flap / 10);
        preflip_flont_line_point_left = new Vector2(-(min_flap + min_flap / 10) * 2, -down_flap);
        preflip_flont_line_layer_left = new Vector2((min_flap / 2 + min_flap / 10) * 2, down_flap);

        // Inhale rays point back against the facing side, 1.1 widths long horizontally and rising
        // a quarter of the height.
        inhale_direction_to_right = new Vector2(-boxCollider.size.x * 1.1f, boxCollider.size.y / 4);
        inhale_direction_to_left = new Vector2(boxCollider.size.x * 1.1f, boxCollider.size.y / 4);

        // Box-cast size is 60% of the passed collider's width but half the height of this object's
        // own BoxCollider2D, so the two colliders can differ.
        box_ = new Vector2(boxCollider.size.x * 0.6f, gameObject.GetComponent<BoxCollider2D>().size.y * 0.5f);

        OverClipboxCollider = boxCollider;

        overclip_center_size.y = boxCollider.size.y * -0.01f;
    }



    /// <summary>
    /// Player wall probes reach a twentieth of the width beyond each side; a width of 1 gives
    /// ±0.55, which the touch checks stretch by 1.1 to ±0.605.
    /// </summary>
    public void SetLinecastPlayerSideLine(BoxCollider2D boxCollider)
    {
        wall_right_line_point = new Vector2(boxCollider.size.x / 2 + boxCollider.size.x / 20, 0);

        wall_left_line_point = new Vector2(-boxCollider.size.x / 2 - boxCollider.size.x / 20, 0);
    }
    /// <summary>
    /// Enemies ignore the collider and probe a fixed ±enemyX (15) horizontally.
    /// </summary>
    public void SetLinecastEnemySideLine(BoxCollider2D boxCollider)
    {
        wall_right_line_point = new Vector2(enemyX, 0);

        wall_left_line_point = new Vector2(-enemyX, 0);
    }

    /// <summary>
    /// Stores the offset used by SetEnemyPotision and recomputes all points, then replaces the side
    /// ground probes so they sit at the edges and reach down by the collider height plus
    /// box_size_default.y. The replacement must come after SetLinecastPoint, which would otherwise
    /// overwrite it.
    /// </summary>
    public void SetLinecastEnemySizeChange(BoxCollider2D boxCollider, Vector2 box_size_default)
    {
        overclip_center_offset = boxCollider.offset;
        SetLinecastPoint(boxCollider);
        right_line_point = new Vector2(boxCollider.size.x / 2, -boxCollider.size.y - box_size_default.y);
        left_line_point = new Vector2(-boxCollider.size.x / 2, -boxCollider.size.y - box_size_default.y);
    }

    /// <summary>
    /// Must be refreshed before SetGroundHits, IsRaycastObjectOverClip or the wall checks, since
    /// they all read player_local_point.
    /// </summary>
    public void SetPlayerPotision()
    {
        player_local_point = (Vector2)gameObject.transform.position;
    }

    /// <summary>
    /// Adds the stored offset scaled by the transform scale, with y pushed 10% further; an offset
    /// of (0, 0.5) at scale 2 raises the origin by 1.1.
    /// </summary>
    public void SetEnemyPotision()
    {
        player_local_point = (Vector2)(gameObject.transform.position + new Vector3(overclip_center_offset.x * transform.localScale.x, overclip_center_offset.y * transform.localScale.y * 1.1f, 0f));
    }

    public bool GetBoolJump()
    {
        return Jump_enable;
    }

    public GameObject GetObjectLift()
    {
        return LiftUp_object;
    }

    public GameObject GetInhaleObject()
    {
        return Inhale_object;
    }

  

    /// <summary>
    /// Rebuilds all hit lists in one pass: a box overlap for liftable and inhalable objects, then
    /// rays chosen by h1, then Jump_enable. Above 0.1 uses right-facing rays, below -0.1
    /// left-facing ones, and anything between, including 0, uses five straight and side rays.
    /// </summary>
    public void SetGroundHits(float h1)
    {
        ground_hits.Clear();
        object_hits.Clear();
        liftup_hits.Clear();

        // A zero direction turns the box cast into an overlap test at a point 0.6 below the
        // origin; at most five hits are written to box_hits and their count is returned.
        object_hits_amount = Physics2D.BoxCastNonAlloc(player_local_point + preflip_center_line_ray_down, box_, 0f, Vector2.zero, box_hits, 1f, PickUpInterface.GetPlatformAndObjectLayerMask());

        // Lift and inhale picks are recomputed only when something overlaps; otherwise both are
        // cleared so earlier objects are not returned.
        if (object_hits_amount > 0)
        {
            liftup_hits.Add(box_hits);
            object_hits.Add(box_hits);
            SetLiftUpObject();
            SetInholeObject();
        }
        else
        {
            LiftUp_object = null;
            Inhale_object = null;
        }
        
        if (h1 > 0.1f)
        {
            // Each moving branch adds one straight-down ground ray plus two angled rays on the
            // jump and player mask toward the moving side.
            ground_hits.Add(Physics2D.Raycast(player_local_point, preflip_center_line_ray_down, 1f, PickUpInterface.GetGroundPlatformLayerMask()));
            ground_hits.Add(Physics2D.Raycast(player_local_point - preflip_down_line_point, preflip_back_line_point_right, 1f, PickUpInterface.GetJumpAndPlayerLayerMask()));
            ground_hits.Add(Physics2D.Raycast(player_local_point + preflip_flont_line_point_right, preflip_flont_line_layer_right * 2, 1f, PickUpInterface.GetJumpAndPlayerLayerMask()));
        }
        else if (h1 < -0.1f)
        {
            ground_hits.Add(Physics2D.Raycast(player_local_point, preflip_center_line_ray_down, 1f, PickUpInterface.GetGroundPlatformLayerMask()));
            ground_hits.Add(Physics2D.Raycast(player_local_point - preflip_down_line_point, preflip_back_line_point_left, 1f, PickUpInterface.GetJumpAndPlayerLayerMask()));
            ground_hits.Add(Physics2D.Raycast(player_local_point + preflip_flont_line_point_left, preflip_flont_line_layer_left * 2, 1f, PickUpInterface.GetJumpAndPlayerLayerMask()));
        }
        else
        {
            // Idle case: three downward rays from the center and both side edges, plus two rays
            // from below each corner along the inhale directions.
            ground_hits.Add(Physics2D.Raycast(player_local_point, preflip_center_line_ray_down, 1f, PickUpInterface.GetGroundPlatformLayerMask()));
            ground_hits.Add(Physics2D.Raycast(player_local_point + right_local_point, preflip_center_line_ray_down, 1f, PickUpInterface.GetGroundPlatformLayerMask()));
            ground_hits.Add(Physics2D.Raycast(player_local_point + left_local_point, preflip_center_line_ray_down, 1f, PickUpInterface.GetGroundPlatformLayerMask()));
            ground_hits.Add(Physics2D.Raycast(player_local_point + right_line_point, inhale_direction_to_right, 1f, PickUpInterface.GetGroundPlatformLayerMask()));

            ground_hits.Add(Physics2D.Raycast(player_local_point + left_line_point, inhale_direction_to_left, 1f, PickUpInterface.GetGroundPlatformLayerMask()));
        }


        // Must follow the ray additions, because Jump_enable is derived only from ground_hits.
        SetJumpEnable();
    }

    /// <summary>
    /// Stores the horizontal input read by SetGroundHitsEnemy; call it before that method so the
    /// current value is used.
    /// </summary>
    public void SetGroundDirection(float h1)
    {
        direction = h1;
    }

    /// <summary>
    /// Uses ground_hits from the latest SetGroundHits, so that call must come first. The enemy
    /// counts as grounded when any hit's object passes GetHitGroundEnable; with an empty list the
    /// loop does not run, and both flags keep their previous values.
    /// </summary>
    public void SetGroundHitsEnemy()
    {
        foreach (var box in ground_hits)
        {
            if (box.collider != null && (PickUpInterface.GetHitGroundEnable(box.collider.gameObject)))
            {
                enemy_ground_enable = true;
                enemy_stop_enable = false;
                break;
            }
            else
            {
                enemy_ground_enable = false;
            }
            
        }


        // When grounded and moving beyond ±0.1, a linecast from an offset point back to the origin
        // looks for ground, and finding none sets the stop flag. A nonzero direction between -0.1
        // and 0.1 leaves the flag false, as the loop set it.
        if (enemy_ground_enable && direction != 0f)
        {
            if (direction > 0.1f)
            {
                // Moving right offsets by the left-side probe and moving left by the right-side
                // probe, each tripled together with the downward preflip offset.
                if (Physics2D.LinecastAll(player_local_point - preflip_down_line_point * 3f - left_line_point * 3f, player_local_point, PickUpInterface.GetGroundPlatformLayerMask()).Length == 0)
                {
                    enemy_stop_enable = true;
                }
                else
                {
                    enemy_stop_enable = false;
                }


            }
            else if (direction < -0.1f)
            {
                if (Physics2D.LinecastAll(player_local_point - preflip_down_line_point * 3 - right_line_point * 3, player_local_point, PickUpInterface.GetGroundPlatformLayerMask()).Length == 0)
                {
                    enemy_stop_enable = true;
                }
                else
                {
                    enemy_stop_enable = false;
                }
            }
        }
        else
        {
            enemy_stop_enable = false;
        }
    }

    public void ResetEnemyStopLayer()
    {
        enemy_stop_enable = false;
        enemy_ground_enable = false;
    }

    /// <summary>
    /// Same as returning enemy_stop_enable.
    /// </summary>
    public bool GetEnemyStopLayer()
    {
        if (!enemy_stop_enable)
        {
            return false;
        }
        else
        {
            return true;
        }
        
    }



    /// <summary>
    /// True when at least one ground ray hit a collider of another object, so hits on the
    /// character's own collider do not count.
    /// </summary>
    private void SetJumpEnable()
    {
        jump_enable_sub = false;

        foreach (var box in ground_hits)
        {
            if (box.collider != null && box.collider.gameObject != gameObject)
            {
                jump_enable_sub = true;
            }
        }

        Jump_enable = jump_enable_sub;
    }

    /// <summary>
    /// Among overlapped objects that GetLiftEnable accepts, picks the one whose parent has the
    /// highest bullet layer. The &gt;= test lets later hits win ties, so layers 2, 5, 5 choose the
    /// third hit, and a parent outside the object list still qualifies at the default -100.
    /// </summary>
    private void SetLiftUpObject()
    {
        return_size = "";
        return_layer = lift_layer_default;
        return_lift_object = null;


        // liftup_hits holds at most one array, box_hits, so this loop runs at most once; only its
        // first object_hits_amount entries are read.
        foreach (RaycastHit2D[] boxline in liftup_hits)
        {
            if (object_hits_amount > 0)
            {
                for (int i = 0; i < object_hits_amount; i++)
                {
                    if (PickUpInterface.GetLiftEnable(boxline[i]))
                    {
                        // Size and layer come from the collider's parent, but the stored pick is
                        // the collider's own object.
                        SetLiftSize((boxline[i].collider.transform.parent).gameObject);


                        if (lift_layer >= return_layer )
                        {
                            return_size = lift_size;
                            return_layer = lift_layer;
                            return_lift_object = boxline[i].collider.gameObject;
                        }

                    }
                }
            }
        }

        LiftUp_object = return_lift_object;
    }

    /// <summary>
    /// Parents not registered with BattlePlayerInterface get an empty size and the default layer
    /// -100.
    /// </summary>
    private void SetLiftSize(GameObject platform_object)
    {
        if (BattlePlayerInterface.isInObjectList(platform_object))
        {
            lift_size = BattlePlayerInterface.GetBulletParamFromDictionary(platform_object).Size;
            lift_layer = GetLiftObjectLayer(platform_object);
        }
        else
        {
            lift_size = "";
            lift_layer = lift_layer_default;
        }
    }

    private int GetLiftObjectLayer(GameObject platform_object)
    {
        return PickUpInterface.GetIntBulletLayerNumber(BattlePlayerInterface.GetBulletParamFromDictionary(platform_object));
    }

    /// <summary>
    /// Keeps the last overlapped hit that GetInholeEnable accepts; when none is accepted,
    /// Inhale_object becomes null.
    /// </summary>
    private void SetInholeObject()
    {
        return_inhole_object = null;

        foreach (RaycastHit2D[] boxline in object_hits)
        {
            for (int i = 0; i < object_hits_amount; i++)
            {
                if (PickUpInterface.GetInholeEnable(boxline[i]))
                {
                    return_inhole_object = boxline[i].collider.gameObject;
                }
            }
        }

        Inhale_object = return_inhole_object;
    }

    /// <summary>
    /// A 0.1-long ray from the origin along overclip_center_size; any collider on the given mask
    /// counts as an overlap.
    /// </summary>
    public bool IsRaycastObjectOverClip(int layermask)
    {
        OverCliphit = Physics2D.Raycast(player_local_point, overclip_center_size, 0.1f, layermask);

        if (OverCliphit.collider != null )
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// With a lift wider than the probe, the line goes to the lift's half-size corner times 1.2;
    /// otherwise it goes to the stored wall point times 1.1. A lift of size (2, 1) against a probe
    /// of 0.55 casts to (1.2, 0.6).
    /// </summary>
    public bool GetBoolTouchWallRight(GameObject liftup_object = null)
    {
        if (liftup_object != null && GetVector2LiftObjectTouchWall(liftup_object,1f).x > wall_right_line_point.x)
        {
            if (Physics2D.Linecast(player_local_point, player_local_point + GetVector2LiftObjectTouchWall(liftup_object,1f) * 1.2f, PickUpInterface.GetWallLayerMask()))
            {
                return true;
            }
        }
        else
        {
            if (Physics2D.Linecast(player_local_point, player_local_point + wall_right_line_point * 1.1f, PickUpInterface.GetWallLayerMask()))
            {
                return true;
            }
      
        }

        return false;
    }

    public bool GetBoolTouchWallLeft(GameObject liftup_object = null)
    {
        // The width test reuses wall_right_line_point.x, the positive half of the mirrored pair,
        // while the cast uses the left-facing corner from FlipX -1.
        if (liftup_object != null && GetVector2LiftObjectTouchWall(liftup_object, 1f).x > wall_right_line_point.x)
        {
            if (Physics2D.Linecast(player_local_point, player_local_point + GetVector2LiftObjectTouchWall(liftup_object,-1f) * 1.2f, PickUpInterface.GetWallLayerMask()))
            {
                return true;
            }
        }
        else
        {
            if (Physics2D.Linecast(player_local_point, player_local_point + wall_left_line_point * 1.1f, PickUpInterface.GetWallLayerMask()))
            {
                return true;
            }
        }

        return false;
    }




    /// <summary>
    /// Half the lift's registered BoxCollider2D size, with x negated for a non-positive FlipX.
    /// </summary>
    private Vector2 GetVector2LiftObjectTouchWall(GameObject Lift_object, float FlipX = 1f)
    {
        if (FlipX > 0)
        {
            return BattlePlayerInterface.GetBulletBoxCollider2DFromDictionary(Lift_object).size * 0.5f;
        }
        else
        {
            return new Vector2(-BattlePlayerInterface.GetBulletBoxCollider2DFromDictionary(Lift_object).size.x * 0.5f, BattlePlayerInterface.GetBulletBoxCollider2DFromDictionary(Lift_object).size.y * 0.5f); ;
        }
    }


    /// <summary>
    /// Casts to a point 1.2 half-widths out on the facing side and 1.2 × height × √3/2 up; a lift
    /// of size (2, 1) gives offsets of 1.2 and about 1.04.
    /// </summary>
    public bool GetLiftObjectTouchWall(GameObject Lift_object,float FlipX)
    {
        if (FlipX > 0)
        {
            if (Physics2D.Linecast(player_local_point, new Vector2(player_local_point.x + GetFloatLitfTouchWallX(Lift_object), player_local_point.y + GetFloatLitfTouchWallY(Lift_object)),
            PickUpInterface.GetWallLayerMask()))
            {
                return true;
            }
        }
        else
        {
            if (Physics2D.Linecast(player_local_point, new Vector2(player_local_point.x - GetFloatLitfTouchWallX(Lift_object), player_local_point.y + GetFloatLitfTouchWallY(Lift_object)),
            PickUpInterface.GetWallLayerMask()))
            {
                return true;
            }
        }

        return false;
    }

    private float GetFloatLitfTouchWallX(GameObject Lift_object)
    {
        return BattlePlayerInterface.GetBulletBoxCollider2DFromDictionary(Lift_object).size.x * 0.5f * 1.2f;
    }

    /// <summary>
    /// √3/2 is the sine of 60 degrees, so the height term follows a 60-degree slope.
    /// </summary>
    private float GetFloatLitfTouchWallY(GameObject Lift_object)
    {
        return BattlePlayerInterface.GetBulletBoxCollider2DFromDictionary(Lift_object).size.y * ((float)System.Math.Sqrt(3) * 0.5f) * 1.2f;
    }

}
