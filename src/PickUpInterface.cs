/*
 * A single scene instance exposes static lookups and rules for pick-up and lift-up objects, here
 * called bullets. It finds parameter rows in a bullet list asset by number, by name or by sprite
 * name, and it fetches icons from a sprite atlas. It maps a Size string (XS, S, M, L) to a
 * sort-layer offset, a minimum bounce speed, a cooldown, a lift time and a lift power. It also
 * builds layer masks, checks layers and tags for collision handling, and reparents or toggles
 * children when a lifted object becomes a bullet or is restored. The lookup and icon methods read
 * through `instance`, so one instance must have run Awake before they are called.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.U2D;

public class PickUpInterface : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake. The parameter lookups and the atlas methods dereference it, so
    /// calling them before any instance exists throws.
    /// </summary>
    public static PickUpInterface instance;

    /// <summary>
    /// Searched sheet by sheet and row by row; the first matching row is returned.
    /// </summary>
    [SerializeField] Entity_Bullet_list bullet_List;
    /// <summary>
    /// Holds sprites named with an "icon_" or "item_" prefix followed by a resolved icon name.
    /// </summary>
    [SerializeField] SpriteAtlas Arc_icon_atras;

    /// <summary>
    /// Static scratch field shared by every call to GetParamFromSpriteName; it keeps the last
    /// trimmed name between calls.
    /// </summary>
    private static string sprite_name;

    /// <summary>
    /// Minimum absolute bounce speeds per size, applied by GetFloatBoundLimit. XS and unknown sizes
    /// use 1 there.
    /// </summary>
    private static float S_bound_limit = 1.5f;
    private static float M_bound_limit = 3.0f;
    private static float L_bound_limit = 6.0f;

    /// <summary>
    /// Lift time limits per size. Any other size gets S_limit from GetLiftTimeLimit.
    /// </summary>
    private static float S_limit = 8.0f;
    private static float M_limit = 5.0f;
    private static float L_limit = 5.0f;

    /// <summary>
    /// Lift powers for S and M only. L, XS and unknown sizes get S_power.
    /// </summary>
    private static float S_power = 2.0f;
    private static float M_power = 4.0f;
    /// <summary>
    /// Base cooldowns per size, multiplied by the player-count factor from GetNumberOfCooltimeMath.
    /// </summary>
    private static float S_time = 1.2f;
    private static float M_time = 3f;
    private static float L_time = 4f;

    /// <summary>
    /// Extra cooldown fraction added for each player beyond two.
    /// </summary>
    private static float cooltime_math = 0.35f;

    /// <summary>
    /// Fixed upward speed used by every cartridge velocity. veloctiy_random bounds the random X
    /// helper.
    /// </summary>
    private static float Cartridge_Power_y = 15.0f;
    private static float veloctiy_random = 5.0f;

    /// <summary>
    /// Keeps the first instance. Any later copy destroys its whole GameObject and returns before
    /// touching `instance`.
    /// </summary>
    private void Awake()
    {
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

    /// <summary>
    /// Linear scan over every sheet. Returns null when no row has that Number, so callers must
    /// handle null.
    /// </summary>
    public static Entity_Bullet_list.Param GetParamFromNumber(int bullet_number)
    {
        foreach (var sheet in instance.bullet_List.sheets)
        {
            foreach (var param in sheet.list)
            {
                if (param.Number == bullet_number)
                {
                    return param;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Same scan as GetParamFromNumber but with exact, case-sensitive string equality on Name.
    /// Returns null when nothing matches.
    /// </summary>
    public static Entity_Bullet_list.Param GetParamFromName(string object_name)
    {
        foreach (var sheet in instance.bullet_List.sheets)
        {
            foreach (var param in sheet.list)
            {
                if (param.Name == object_name)
                {
                    return param;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The name is first mapped through ObjectFunctionInterface and then prefixed. For example, a
    /// resolved name "X" looks up atlas sprite "icon_X".
    /// </summary>
    public static Sprite GetArcImage(string Arc_name)
    {
        string icon_name = ObjectFunctionInterface.GetIconEffectChangeIconName(Arc_name);
        return instance.Arc_icon_atras.GetSprite("icon_" + icon_name); 
    }

    /// <summary>
    /// Same resolution as GetArcImage but with the "item_" prefix, so "X" becomes "item_X".
    /// </summary>
    public static Sprite GetItemImage(string Arc_name)
    {
        string icon_name = ObjectFunctionInterface.GetIconEffectChangeIconName(Arc_name);
        return instance.Arc_icon_atras.GetSprite("item_" + icon_name);
    }

    /// <summary>
    /// Maps 1 to 4 onto the words passed to the string overload. Any other number, including 0 or a
    /// negative value, falls back to "One".
    /// </summary>
    public static Sprite GetItemImage(int number)
    {
        switch (number)
        {
            case 1:
                return GetItemImage("One");
            case 2:
                return GetItemImage("Two");
            case 3:
                return GetItemImage("Three");
            case 4:
                return GetItemImage("Four");
            default:
                return GetItemImage("One");
        }
    }

    /// <summary>
    /// The object needs a SpriteRenderer with an assigned sprite. Each suffix is cut at its first
    /// occurrence together with everything after it, in this order. For example,
    /// "box_01_anime_fill" loses "_anime_fill" to give "box_01", and then "_0" cuts it to "box".
    /// The trimmed name then goes to GetParamFromName.
    /// </summary>
    public static Entity_Bullet_list.Param GetParamFromSpriteName(GameObject shoot_object)
    {
        sprite_name = shoot_object.GetComponent<SpriteRenderer>().sprite.name;
        if(sprite_name.IndexOf("_transform") != -1)
        {
            sprite_name = sprite_name.Remove(sprite_name.IndexOf("_transform"));
        }
        if (sprite_name.IndexOf("_anime_fill") != -1)
        {
            sprite_name = sprite_name.Remove(sprite_name.IndexOf("_anime_fill"));
        }
        if (sprite_name.IndexOf("_0") != -1)
        {
            sprite_name = sprite_name.Remove(sprite_name.IndexOf("_0"));
        }
        return GetParamFromName(sprite_name);
    }

    /// <summary>
    /// Truncates the name at its first space, so "crate (1)" becomes "crate". Names without a space
    /// are left unchanged.
    /// </summary>
    public static void SetNameFromSpriteName(GameObject shooting_object)
    {
        if (shooting_object.name.IndexOf(" ") != -1)
        {
            shooting_object.name = shooting_object.name.Remove(shooting_object.name.IndexOf(" "));
        }
    }

    /// <summary>
    /// Only direct children are scanned. Results are appended to the caller's lists without
    /// clearing them, so calling this again on the same lists accumulates entries.
    /// </summary>
    public static void SetOtherChildParam(GameObject shooting_object,
        List<Bullet_platform> platform_scripts, List<GameObject> hook_objects)
    {
        foreach (Transform child in shooting_object.transform)
        {
            // Only a child on the platform layer that also carries the Platform tag contributes a
            // Bullet_platform script.
            if (child.gameObject.layer == LayerMask.NameToLayer("platform")
                && child.gameObject.tag == "Platform")
            {
                platform_scripts.Add(child.GetComponent<Bullet_platform>());

            }
            else if (child.gameObject.layer == LayerMask.NameToLayer("not_platform")
                && child.gameObject.tag == "Platform")
            {

            }

            // This check ignores the tag, so an inactive child that is on the platform layer and
            // tagged Platform lands in both lists.
            if (child.gameObject.layer == LayerMask.NameToLayer("platform")
                && !child.gameObject.activeInHierarchy)
            {
                hook_objects.Add(child.gameObject);
            }
        }

        // Every collected script receives the total list count, which includes entries from
        // earlier calls on the same list.
        foreach (Bullet_platform platform_script in platform_scripts)
        {
            platform_script.SetPlatformPoint(platform_scripts.Count);
        }
    }

    /// <summary>
    /// The list is cleared first, so afterwards it holds only the current direct children on the
    /// background layer that are tagged Object.
    /// </summary>
    public static void SetOtherBulletParam(GameObject shooting_object, 
        List<GameObject> child_bullet_objects)
    {
        child_bullet_objects.Clear();
        foreach (Transform child in shooting_object.transform)
        {
            if (child.gameObject.layer == LayerMask.NameToLayer("background")
                && child.gameObject.tag == "Object")
            {
                child_bullet_objects.Add(child.gameObject);
            }
        }
    }

    /// <summary>
    /// The offset is added to param.layer: XS 0, S −5, M −10, L −15. For example, size M with layer
    /// 3 gives −7. An unknown size returns 0 outright, not an offset.
    /// </summary>
    public static int GetIntBulletLayerNumber(Entity_Bullet_list.Param param)
    {
        switch (param.Size)
        {
            case "XS":
                return param.layer;
            case "S":
                return -5 + param.layer;
            case "M":
                return -10 + param.layer;
            case "L":
                return -15 + param.layer;
            default:
                return 0;

        }
    }

    /// <summary>
    /// Enforces a minimum speed while keeping the sign. For example, with size M and velocity −1.2,
    /// |−1.2| &lt; 3 gives −3. A velocity of exactly 0 becomes +limit. Speeds at or above the limit
    /// pass through unchanged.
    /// </summary>
    public static float GetFloatBoundLimit(float velocity_, Entity_Bullet_list.Param param)
    {
        float limt_float = 1;
        switch (param.Size)
        {
            case "S":
                limt_float = S_bound_limit;
                break;

            case "M":
                limt_float = M_bound_limit;
                break;

            case "L":
                limt_float = L_bound_limit;
                break;

            case "XS":
                break;
        }

        if (Mathf.Abs(velocity_) < limt_float)
        {
            if (velocity_ < 0)
            {
                return -limt_float;
            }
            else
            {
                return limt_float;
            }
        }
        return velocity_;
    }

    /// <summary>
    /// For example, with four players the factor is 1 + 2 × 0.35 = 1.7, so M gives 3 × 1.7 = 5.1.
    /// XS and unknown sizes return 1 without scaling.
    /// </summary>
    public static float GetNumberOfCooltimeFromSize(string size)
    {
        switch (size)
        {
            case "S":
                return S_time * GetNumberOfCooltimeMath();

            case "M":
                return M_time * GetNumberOfCooltimeMath();

            case "L":
                return L_time * GetNumberOfCooltimeMath();

            default:
                return 1f;
        }
    }

    /// <summary>
    /// Up to two players the factor is 1. After that it grows linearly: three players give 1.35 and
    /// five give 2.05.
    /// </summary>
    public static float GetNumberOfCooltimeMath()
    {
        if (PlayerInterface.GetPlayerNumbers() <= 2)
        {
            return 1f;
        }
        else
        {
            return 1f + (((float)PlayerInterface.GetPlayerNumbers() - 2f) * cooltime_math);
        }
    }

    /// <summary>
    /// XS and any unrecognised size fall through to S_limit.
    /// </summary>
    public static float GetLiftTimeLimit(string Size_name)
    {
        switch (Size_name)
        {
            case "S":
                return S_limit;

            case "M":
                return M_limit;

            case "L":
                return L_limit;
        }
        return S_limit;

    }

    /// <summary>
    /// L, XS and any unrecognised size fall through to S_power.
    /// </summary>
    public static float GetLiftPower(string Size_name)
    {
        switch (Size_name)
        {
            case "S":
                return S_power;

            case "M":
                return M_power;
        }
        return S_power;

    }

    /// <summary>
    /// The object must be registered in BattlePlayerInterface's dictionary. Its bullet_control gets
    /// SetLiftUpNotActive while still enabled, and only after that is the component disabled.
    /// </summary>
    public static void SetLiftUpObjectNotActive(int ID, GameObject player_object, GameObject liftup_object)
    {
        BattlePlayerInterface.GetBulletControlFromDictionary(liftup_object).SetLiftUpNotActive(ID, player_object, liftup_object);
        BattlePlayerInterface.GetBulletControlFromDictionary(liftup_object).enabled = false;
    }

    /// <summary>
    /// Only calls SetLiftUpActive. This method does not itself set the component's enabled flag
    /// back to true.
    /// </summary>
    public static void SetLiftUpObjectActive(GameObject liftup_object)
    {
        BattlePlayerInterface.GetBulletControlFromDictionary(liftup_object).SetLiftUpActive();
    }

    public static void SetPickUpObjectNotActive(GameObject pickup_object)
    {
        // Moves the object under the shared holder object that BattlePlayerInterface supplies.
        pickup_object.transform.SetParent(BattlePlayerInterface.GetPickUpNotActiveParent().transform);
    }

    /// <summary>
    /// The order of the three loops matters. Hooks and child bullets are detached first, so the
    /// final loop deactivates only the children still attached to liftup_object.
    /// </summary>
    public static void SetLiftUpObjectToBullet(GameObject liftup_object, List<GameObject> child_bullet_objects, List<Bullet_platform> platform_scripts)
    {

        foreach (var platform_script in platform_scripts)
        {
            // ToList takes a snapshot of the children, because clearing parents during the loop
            // changes the transform's child set.
            foreach (Transform child_hook in platform_script.gameObject.transform.Cast<Transform>().ToList())
            {
                child_hook.parent = null;
            }
        }

        foreach (var child_bullet in child_bullet_objects)
        {
            // Entries for destroyed or null objects are skipped.
            if (child_bullet != null)
            {
                child_bullet.gameObject.SetActive(true);
                child_bullet.transform.parent = null;
            }
        }

        // By this point the detached hooks and bullets are no longer children, so they stay
        // active.
        foreach (Transform child_object in liftup_object.transform)
        {
            child_object.gameObject.SetActive(false);
        }
    }

    public static void SetLiftUpObjectToFormal(GameObject liftup_object)
    {
        // Reactivates every direct child, including children deactivated by
        // SetLiftUpObjectToBullet.
        foreach (Transform child_object in liftup_object.transform)
        {
            child_object.gameObject.SetActive(true);
        }
    }

    public static bool GetBoolObjectBullet(GameObject obj)
    {
        // True only in Bullet mode. The object must be registered in BattlePlayerInterface's
        // dictionary.
        if (BattlePlayerInterface.GetBulletControlFromDictionary(obj).object_bullet_mode == bullet_control.NOW_BULLET_MODE.Bullet)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool GetBoolObjectCartridge(GameObject obj)
    {
        // True only in Cartridge mode. Same dictionary requirement as GetBoolObjectBullet.
        if (BattlePlayerInterface.GetBulletControlFromDictionary(obj).object_bullet_mode == bullet_control.NOW_BULLET_MODE.Cartridge)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool GetBoolLiftingObject(Entity_Bullet_list.Param param)
    {
        // Every size except XS counts as liftable, including unknown sizes.
        if (param.Size != "XS")
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool GetBoolXSandSObject(Entity_Bullet_list.Param param)
    {
        if (param.Size == "XS" || param.Size == "S")
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool GetBoolSizeLObject(Entity_Bullet_list.Param param)
    {
        if (param.Size == "L")
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool GetBoolVelocityDowm(Vector2 velocity)
    {
        // Strictly negative y counts as falling. A y of zero does not.
        if (velocity.y < 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool GetBoolBoundStraightSpin(Entity_Bullet_list.Param param, int bound_count, int bound_count_limit, Vector2 velocity)
    {
        // All four conditions must hold: straight pattern, Crash off, Spin on, and falling.
        if (ObjectFunctionInterface.GetBoolPatternStraight(param)
            && !param.Crash
            && param.Spin
            && GetBoolVelocityDowm(velocity))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static Vector2 GetCartridgeVelocity(Vector2 velocity)
    {
        // X is halved and Y is the fixed upward power whatever the input y. For example, (8, −3)
        // becomes (4, 15).
        return new Vector2(velocity.x * 0.5f, GetEnterBulletPowerY(velocity));
    }

    public static Vector2 GetPaperCartridgeVelocity(Vector2 velocity)
    {
        // Gives (0, 7.5) for any input.
        return new Vector2(0, GetEnterBulletPowerY(velocity) * 0.5f);
    }

    public static Vector2 GetMaxCartridgeVelocity(Vector2 velocity)
    {
        // X is halved and Y is tripled, so (8, −3) becomes (4, 45).
        return new Vector2(velocity.x * 0.5f, GetEnterBulletPowerY(velocity) * 3);
    }

    /// <summary>
    /// Reflects the velocity component that faces the hit surface and scales it by math_num. For
    /// example, a Wall hit with v = (4, 2) and math_num 0.5 gives (−2, 2). Platform scales x
    /// without flipping it and flips y. Unknown tags are treated like Ground.
    /// </summary>
    public static Vector2 GetVectorHitTag(float math_num, Entity_Bullet_list.Param param, Rigidbody2D object_rigidbody, string hit_tag)
    {
        Vector2 return_vector = Vector2.zero;
        switch (hit_tag)
        {
            case "Ground":
            case "Ceiling":
                return_vector = new Vector2(object_rigidbody.velocity.x, -object_rigidbody.velocity.y * math_num);
                break;

            case "Wall":
                return_vector = new Vector2(-object_rigidbody.velocity.x * math_num, object_rigidbody.velocity.y);
                break;

            case "Platform":
                return_vector = new Vector2(object_rigidbody.velocity.x * math_num, -object_rigidbody.velocity.y * math_num);
                break;

            default:
                return_vector = new Vector2(object_rigidbody.velocity.x, -object_rigidbody.velocity.y * math_num);
                break;
        }

        // Straight-pattern objects skip the minimum-speed step and keep the raw reflected vector.
        if (ObjectFunctionInterface.GetBoolPatternStraight(param))
        {
            return return_vector;
        }

        // Zero components are skipped because GetFloatBoundLimit would turn 0 into +limit. For
        // example, with size M, Ground, v = (1, −2) and math_num 0.8, the reflected vector (1,
        // 1.6) becomes (3, 3).
        if (return_vector.x != 0)
        {
            return_vector = new Vector2(GetFloatBoundLimit(return_vector.x, param), return_vector.y);
        }

        if (return_vector.y != 0)
        {
            return_vector = new Vector2(return_vector.x, GetFloatBoundLimit(return_vector.y, param));
        }
        return return_vector;
    }

    private static float GetEnterBulletPowerRandomX()
    {
        // Uniform random float between −5 and 5.
        return Random.Range(-veloctiy_random, veloctiy_random);
    }

    private static float GetEnterBulletPowerY(Vector2 velocity)
    {
        // Returns the fixed Cartridge_Power_y whatever the input velocity.
        return Cartridge_Power_y;
    }

    /// <summary>
    /// Builds a bit mask from layer names on each call, for use in Physics2D queries.
    /// </summary>
    public static int GetPlatformAndObjectLayerMask()
    {
        return LayerMask.GetMask("object", "platform", "not_platform");
    }

    public static int GetHitLayerMask()
    {
        return LayerMask.GetMask("ground", "wall", "platform");
    }

    public static int GetJumpLayerMask()
    {
        // Includes not_platform but not player. GetJumpAndPlayerLayerMask is the reverse.
        return LayerMask.GetMask("ground", "platform", "not_platform");
    }

    public static int GetJumpAndPlayerLayerMask()
    {
        return LayerMask.GetMask("ground", "platform", "player");
    }

    public static int GetGroundLayerMask()
    {
        return LayerMask.GetMask("ground");
    }

    public static int GetWallLayerMask()
    {
        return LayerMask.GetMask("wall");
    }

    public static int GetPlatformLayerMask()
    {
        return LayerMask.GetMask("platform");
    }

    public static int GetCeilingLayerMask()
    {
        return LayerMask.GetMask("ceiling");
    }

    public static int GetObjectLayerMask()
    {
        return LayerMask.GetMask("object");
    }

    public static int GetPlayerLayerMask()
    {
        return LayerMask.GetMask("player");
    }

    public static int GetGroundPlatformLayerMask()
    {
        return LayerMask.GetMask("ground", "platform");
    }

    public static bool GetHitGroundEnable(GameObject layer_object)
    {
        // Compares the object's own layer index; tags are not checked here.
        if (layer_object.layer == LayerMask.NameToLayer("ground"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool GetHitCeilingEnable(GameObject layer_object)
    {
        if (layer_object.layer == LayerMask.NameToLayer("ceiling"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool GetHitPlatformEnable(GameObject layer_object)
    {
        if (layer_object.layer == LayerMask.NameToLayer("platform"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool GetHitEnable(GameObject layer_object)
    {
        // Accepts ground and platform only. The cartridge variant also accepts not_platform.
        if (layer_object.layer == LayerMask.NameToLayer("ground")
            || layer_object.layer == LayerMask.NameToLayer("platform"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool GetHitCartridgeEnable(GameObject layer_object)
    {
        if (layer_object.layer == LayerMask.NameToLayer("ground")
            || layer_object.layer == LayerMask.NameToLayer("platform")
            || layer_object.layer == LayerMask.NameToLayer("not_platform"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool GetHitCartridgePlatformOnlyEnable(GameObject layer_object)
    {
        if ( layer_object.layer == LayerMask.NameToLayer("platform") 
            || layer_object.layer == LayerMask.NameToLayer("not_platform"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool GetHitCore(GameObject layer_object)
    {
        if (layer_object.layer == LayerMask.NameToLayer("player_core"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool GetJumpEnable(RaycastHit2D layer_)
    {
        // Reads hit.collider directly, so the hit must have a collider. GetLiftEnable checks for
        // that first.
        if (layer_.collider.gameObject.layer == LayerMask.NameToLayer("ground")
            || layer_.collider.gameObject.layer == LayerMask.NameToLayer("platform")
            || layer_.collider.gameObject.layer == LayerMask.NameToLayer("player"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool GetLiftEnable(RaycastHit2D layer_)
    {
        // A RaycastHit2D that hit nothing has a null collider; this check covers it and also
        // inactive objects.
        if (layer_.collider != null && layer_.collider.gameObject.activeInHierarchy)
        {
            if (layer_.collider.gameObject.layer == LayerMask.NameToLayer("platform")
                || layer_.collider.gameObject.layer == LayerMask.NameToLayer("not_platform"))
            {
                // The layer and the Platform tag must both match.
                if (layer_.collider.gameObject.CompareTag("Platform"))
                {
                    return true;
                }
            }
        }
        return false;
    }

    public static bool GetInholeEnable(RaycastHit2D layer_)
    {
        if (layer_.collider != null && layer_.collider.gameObject.activeInHierarchy)
        {
            // The object layer and the Object tag must both match.
            if (layer_.collider.gameObject.layer == LayerMask.NameToLayer("object")
                && layer_.collider.gameObject.CompareTag("Object"))
            {
                return true;
            }
        }
        return false;
    }

    public static bool GetEndrollObjectEnable(GameObject spawned_object)
    {
        // False for a null object, an inactive object, or an object with any tag other than
        // Object.
        if (spawned_object != null && spawned_object.activeInHierarchy && spawned_object.tag == "Object")
        {
            return true;
        }
        return false;
    }

    public static bool GetPlatformMovingChildEnable(GameObject layer_object)
    {
        // True only for an active object on the background layer.
        if (layer_object.gameObject.layer == LayerMask.NameToLayer("background") && layer_object.gameObject.activeInHierarchy)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static float GetClampRound(float math_f)
    {
        // Clamps the value to [−1, 1] and then rounds it. For example, 0.6 gives 1, −3 gives −1,
        // and 0.4 gives 0. Mathf.Round sends 0.5 to 0, the even neighbour.
        return Mathf.Round(Mathf.Clamp(math_f, -1f, 1f));
    }

    public static bool GetHitPlatformFixedEnable(GameObject col_object)
    {
        // Accepts platform, not_platform and ground layers.
        if (col_object.layer == LayerMask.NameToLayer("platform")
            || col_object.layer == LayerMask.NameToLayer("not_platform")
            || col_object.layer == LayerMask.NameToLayer("ground"))
        {
            return true;
        }
        return false;
    }

    public static bool GetBoolBulletHitGroundOnlyColliderTag(GameObject col_object)
    {
        // These three helpers check tags with CompareTag, whereas the GetHit helpers above check
        // layers.
        if (col_object.CompareTag("Ground"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool GetBoolBulletHitWallColliderTag(GameObject col_object)
    {
        if (col_object.CompareTag("Wall"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool GetBoolBulletHitCeilingColliderTag(GameObject col_object)
    {
        if (col_object.CompareTag("Ceiling"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool GetBoolObjectHitOnlyGroundColliderTag(GameObject col_object, Rigidbody2D rigidbody)
    {
        
        // Requires the Ground tag and a strictly falling velocity.
        if (GetBoolBulletHitGroundOnlyColliderTag(col_object) && GetBoolVelocityDowm(rigidbody.velocity))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool GetBoolObjectHitColliderTag(GameObject col_object, Rigidbody2D rigidbody)
    {
        // Checks layers (ground or platform) rather than tags, and also requires falling.
        if (GetHitEnable(col_object) && GetBoolVelocityDowm(rigidbody.velocity))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool GetBoolCartridgeHitGroundColliderTag(GameObject col_object, Rigidbody2D rigidbody)
    {
        // Accepts ground, platform or not_platform layers, and also requires falling.
        if (GetHitCartridgeEnable(col_object) && GetBoolVelocityDowm(rigidbody.velocity))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool GetFunctionEnable(bullet_control.NOW_FUNCTION_MODE nowscat, Entity_Bullet_list.Param param, int scat_count)
    {
        // Ready always allows the function to run.
        if (nowscat == bullet_control.NOW_FUNCTION_MODE.Ready)
        {
            return true;
        }

        // In Scat mode it runs only for scat-once params, and only when the count is exactly 1.
        if (nowscat == bullet_control.NOW_FUNCTION_MODE.Scat
            && ObjectFunctionInterface.GetBoolScatOnce(param) 
            && scat_count == 1)
        {
            return true;
        }
        return false;
    }

    public static bool GetFunctionHelperEnable(bullet_control.NOW_FUNCTION_MODE nowscat)
    {
        // The helper runs in both Ready and Scat modes, whatever the count.
        if (nowscat == bullet_control.NOW_FUNCTION_MODE.Ready
            || nowscat == bullet_control.NOW_FUNCTION_MODE.Scat)
        {
            return true;
        }
        return false;
    }

    public static bool GetBoolBoundOver(int bound, int boundlimit)
    {
        // Inclusive comparison: with a limit of 3, a bound of 3 already counts as over.
        if (bound >= boundlimit)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool GetBoolSpinAndBound(int bound, int boundlimit, bool spin)
    {
        // Non-short-circuit & evaluates both operands; for bools the result equals &&. True while
        // spinning and still below the limit.
        if (!GetBoolBoundOver(bound, boundlimit) & spin)
        {
            return true;
        }
        return false;
    }

    public static void SetObjectToDictionary(Dictionary<int, GameObject> dictionary, 
        int Key, GameObject gameObject)
    {
        // Upsert: replaces the value for an existing key or adds a new one, so it never throws on
        // a duplicate key. The setters below follow the same pattern.
        if (dictionary.ContainsKey(Key))
        {
            dictionary[Key] = gameObject;
        }
        else
        {
            dictionary.Add(Key, gameObject);
        }
    }

    public static void SetVectorsToDictionary(Dictionary<int, Vector2> dictionary,
        int Key, Vector2 vector)
    {
        if (dictionary.ContainsKey(Key))
        {
            dictionary[Key] = vector;
        }
        else
        {
            dictionary.Add(Key, vector);
        }
    }

    /// <summary>
    /// Stores a Rigidbody2D, not a vector, under the key.
    /// </summary>
    public static void SetVectorsToRigidbody2D(Dictionary<int, Rigidbody2D> dictionary, int Key, Rigidbody2D rigidbody)
    {
        if (dictionary.ContainsKey(Key))
        {
            dictionary[Key] = rigidbody;
        }
        else
        {
            dictionary.Add(Key, rigidbody);
        }
    }

    /// <summary>
    /// Upsert of a float value, such as a time, under the key.
    /// </summary>
    public static void SetFloatToDictionary(Dictionary<int, float> dictionary,
        int Key, float time)
    {
        if (dictionary.ContainsKey(Key))
        {
            dictionary[Key] = time;
        }
        else
        {
            dictionary.Add(Key, time);
        }
    }

    /// <summary>
    /// Upsert of a parameter row under the key.
    /// </summary>
    public static void SetParamToDictionary(Dictionary<int, Entity_Bullet_list.Param> dictionary,
    int Key, Entity_Bullet_list.Param param)
    {
        if (dictionary.ContainsKey(Key))
        {
            dictionary[Key] = param;
        }
        else
        {
            dictionary.Add(Key, param);
        }
    }
}
