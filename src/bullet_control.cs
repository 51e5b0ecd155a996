/*
 * Drives one 2D physics piece through three states held in object_bullet_mode: a resting Object, a
 * fired Bullet and a spent Cartridge. SetParam caches the sibling components and the param row
 * once. The shooting calls (SetShootingDefault or SetLiftUpNotActive, then SetShootingForce)
 * switch the piece to Bullet, SetCartridgeFromBullet and SetDestroy switch it to Cartridge, and
 * SetBecameObject returns it to Object. FixedUpdate and OnTriggerEnter2D dispatch on that state,
 * handing per-pattern work to Bullet_function and keeping bounce, gravity, platform and overlap
 * handling here. Rigidbody mass, gravity and angular drag are swapped between param values, stored
 * defaults and fixed back-object values as the state changes.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class bullet_control : MonoBehaviour
{
    /// <summary>
    /// -1 marks a piece owned by no player. SetPlayerID stores the shooter's ID and SetDefaultID
    /// restores -1; Start only loads its own parameters while the value is still -1.
    /// </summary>
    private int bulletID = -1;
    /// <summary>
    /// Applied in SetMassGravity to pieces for which PickUpInterface.GetBoolLiftingObject is true,
    /// and also stored as the defaults that SetBecameGravityDefault later restores for them.
    /// </summary>
    private float BackObject_gravityScale_float = 10f;
    [SerializeField] float BackObject_mass_float = 10.0f;
    [SerializeField] float BackObject_angularDrag_float = 6f;
    /// <summary>
    /// A buffer of ten entries passed to Bullet_overclip.SetOverClip on each overlap check, so no
    /// array is allocated per hit.
    /// </summary>
    Collider2D[] Collider2D_overlap = new Collider2D[10];
    /// <summary>
    /// Speed threshold for IsOverlapVelocity. Either velocity component must exceed it in
    /// magnitude: (2, -3.5) qualifies, while (3, 3) does not because the test is strict.
    /// </summary>
    private float velocity_danger = 3f;//cartridge Setting Danger velocity

    public Entity_Bullet_list.Param param;
    /// <summary>
    /// When true, Start freezes the piece, and resting-state platform and trigger handling is
    /// skipped; SetOffFixedBody clears it.
    /// </summary>
    [SerializeField] private bool start_static_field = false;
    /// <summary>
    /// Pieces flagged this way destroy themselves in Start when story mode is active.
    /// </summary>
    [SerializeField] private bool start_Battle_only = false;
    /// <summary>
    /// Set from param.Crash or SetChangeCrash; nothing in this class sets it back to false.
    /// </summary>
    private bool object_crash = false;

    /// <summary>
    /// Compared with bound_count in the PickUpInterface bounce checks. SetBecameObject resets the
    /// count but never this limit.
    /// </summary>
    public int bound_count_limit = 1;//Bound
    /// <summary>
    /// Set by SetChangeAddSpawn so that Start turns the piece straight into a cartridge;
    /// SetBecameObject clears it.
    /// </summary>
    private bool add_spawned = false;
    /// <summary>
    /// These three lists are filled by PickUpInterface during the one-time setup in SetParam and
    /// are emptied in part by SetLiftUpNotActive and SetChildOutBullet.
    /// </summary>
    private List<Bullet_platform> platform_scripts = new List<Bullet_platform>();
    private List<GameObject> hook_objects = new List<GameObject>();
    private List<GameObject> child_bullet_objects = new List<GameObject>();

    private Bullet_function bullet_Function;
    private Bullet_overclip bullet_Overclip;

    private SpriteRenderer bullet_sprite;
    private AudioSource audioSource;
    private PolygonCollider2D polygonCollider;
    private CompositeCollider2D compositeCollider;
    private CircleCollider2D circleCollider;
    public Rigidbody2D object_rigidbody;
    private BoxCollider2D boxCollider;
    private float default_gravity_float;
    private float default_mass_float;
    private float default_angularDrag_float;

    public NOW_BULLET_MODE object_bullet_mode = NOW_BULLET_MODE.Object;
    public NOW_FUNCTION_MODE object_function_used_mode = NOW_FUNCTION_MODE.Ready;
    public string object_flightPattern = "Liner";

    /// <summary>
    /// The object that fired this piece. Trigger contacts with it are ignored, and SetDefaultID
    /// clears it.
    /// </summary>
    private GameObject cannon_object;

    /// <summary>
    /// Holds the hits of the latest RaycastAll in SetOverlapPotision and is replaced on every call.
    /// </summary>
    RaycastHit2D[] Overlaphits = new RaycastHit2D[0];//Replace raycastAll
    bool Overlap_over = true;

    /// <summary>
    /// Set when a bullet damages a player core, so that the next SetBulletSound call only consumes
    /// the flag instead of playing the became-object sound.
    /// </summary>
    private bool Hit_player_sound = false;

    /// <summary>
    /// Recomputed from the box collider every time SetParam runs, then passed to the damage and
    /// effect calls.
    /// </summary>
    [SerializeField] private float attack_point;
    private int bound_count = 0;
    public Vector3 Original_position;

    private GameObject platform_root_object;
    /// <summary>
    /// Chosen in SetOverlapBackPlatform. It stays set between physics steps because nothing in this
    /// class clears it.
    /// </summary>
    private Bullet_platform platform_script_main;
    private DistanceJoint2D distanceJoint;

    /// <summary>
    /// FixedUpdate, OnTriggerEnter2D and OnCollisionEnter2D all branch on this value.
    /// </summary>
    public enum NOW_BULLET_MODE
    {
        Object = 0,//壁や地面に衝突したため、オブジェクトになりました。
        Bullet = 1,//弾です。
        Cartridge = 2,//弾の薬莢です。
    }
    /// <summary>
    /// Passed to every Bullet_function call. SetBecameArc moves Flat to End or Ready, and every
    /// other value to Ready.
    /// </summary>
    public enum NOW_FUNCTION_MODE
    {
        Ready = 0,
        Flat=1,
        End = 2,
        Transform=3,//Squash,cross,step
        Scat=4,//scat,waver
        Cartridge = 5,//Spurt, cartridge
    }

    /// <summary>
    /// Setup runs in this order. An unowned piece (ID -1) first loads its parameters and its size
    /// color. Then a piece flagged by SetChangeAddSpawn becomes a cartridge; otherwise a
    /// static-field piece is frozen. The spawn position is recorded last.
    /// </summary>
    private void Start()
    {
        if (start_Battle_only && PlayerInterface.GetStoryModeNow())
        {
            Destroy(gameObject);
        }
        if (bulletID == -1)
        {
            SetParam();
            bullet_sprite.color = PlayerInterface.GetObjectColor(param.Size);
        }
        if (add_spawned)
        {
            SetAddCartridge();
        }
        else if (start_static_field)
        {
            SetOnStaticBody();
        }
        Original_position = gameObject.transform.position;
    }
    /// <summary>
    /// Returns true when the body is currently static or when start_static_field asks for it, so a
    /// marked piece counts as static even before SetOnStaticBody has run.
    /// </summary>
    public bool IsStatic()
    {
        if (object_rigidbody.bodyType == RigidbodyType2D.Static)
        {
            return true;
        }
        return start_static_field;
    }
    public void SetStatic(bool is_static)
    {
        start_static_field = is_static;
    }
    /// <summary>
    /// Compares the live gravity scale with param.GravityScale. A lifting piece running on
    /// BackObject gravity, for example 10 against a param value of 1, reports true.
    /// </summary>
    public bool IsGravityNotDefault()
    {
        return (object_rigidbody.gravityScale == param.GravityScale) ? false : true;
    }
    /// <summary>
    /// The "Cartridge" and "PaperCartridge" flight patterns always count as crash pieces; any other
    /// pattern depends on object_crash.
    /// </summary>
    public bool IsCrashParam()
    {
        switch (param.FlightPattern)
        {
            case "Cartridge":
                return true;
            case "PaperCartridge":
                return true;
        }
        return object_crash;
    }
    public bool IsSpinParam()
    {
        return param.Spin;
    }
    
    public int GetId()
    {
        return bulletID;
    }
    public float GetAttackPoint()
    {
        return attack_point;
    }
    public int GetBoundCount()
    {
        return bound_count;
    }
    public int GetBoundLimit()
    {
        return bound_count_limit;
    }

    /// <summary>
    /// Component lookup and registration run only while object_rigidbody is still null. Repeated
    /// calls through SetDefault therefore redo only the attack point, the mass and gravity, and the
    /// crash flag. Bullet_function is configured last, after every component has been cached and
    /// the piece has been registered.
    /// </summary>
    public void SetParam(bool IsEnemy = false)
    {
        if (object_rigidbody == null)
        {
            param = PickUpInterface.GetParamFromSpriteName(gameObject);
            object_rigidbody = gameObject.GetComponent<Rigidbody2D>();
            audioSource = GetComponent<AudioSource>();
            bullet_sprite = gameObject.GetComponent<SpriteRenderer>();
            bullet_sprite.sortingOrder = PickUpInterface.GetIntBulletLayerNumber(param);
            boxCollider = gameObject.GetComponent<BoxCollider2D>();
            bullet_Overclip = gameObject.GetComponent<Bullet_overclip>();
            bullet_Overclip.SetPreFlap(boxCollider);
            object_flightPattern = param.FlightPattern;
            bullet_Function = GetComponent<Bullet_function>();
            PickUpInterface.SetOtherChildParam(gameObject, platform_scripts, hook_objects);
            SetChildBullet();//Platform local objects
            PickUpInterface.SetNameFromSpriteName(gameObject);//Side switch last
            BattlePlayerInterface.SetAddObjectStatus(gameObject, param, object_rigidbody, this, boxCollider, bullet_sprite);
            
            if (gameObject.GetComponent<PolygonCollider2D>() != null)
            {
                polygonCollider = gameObject.GetComponent<PolygonCollider2D>();
            }
            if (gameObject.GetComponent<CompositeCollider2D>() != null)
            {
                compositeCollider = gameObject.GetComponent<CompositeCollider2D>();
            }
            if (gameObject.GetComponent<CircleCollider2D>() != null)
            {
                circleCollider = gameObject.GetComponent<CircleCollider2D>();
            }
            bullet_Function.SetUseObjectConfig(object_flightPattern, this, param, object_rigidbody, IsEnemy);//開始
        }//Before on activation
        attack_point = ObjectFunctionInterface.GetFloatDefaultDamageMath(boxCollider);
        //Setting Number
        SetMassGravity();
        // param.Crash can only turn object_crash on; a piece already marked as crash stays so even
        // when param.Crash is false.
        if (param.Crash)
        {
            object_crash = true;
        }
    }
    public void SetChildBullet()
    {
        PickUpInterface.SetOtherBulletParam(gameObject, child_bullet_objects);
    }

    /// <summary>
    /// Removes the given object from the child list when it is present; absent objects are ignored.
    /// </summary>
    public void SetChildOutBullet(GameObject platform)
    {
        if (child_bullet_objects.Contains(platform))
        {
            child_bullet_objects.Remove(platform);
        }
    }

    /// <summary>
    /// SetBecameGravityParam runs first, so the stored angular drag default is the 0.05 it writes.
    /// Ordinary pieces then keep param's mass and gravity as defaults. Lifting pieces overwrite
    /// both the body and the defaults with the BackObject values: mass 10, gravity 10, angular drag
    /// 6.
    /// </summary>
    private void SetMassGravity()
    {
        SetBecameGravityParam();//デフォルトオブジェクトをゲットしておく
        default_angularDrag_float = object_rigidbody.angularDrag;
        if (!PickUpInterface.GetBoolLiftingObject(param))
        {
            default_gravity_float = param.GravityScale;
            default_mass_float = param.MassScale;
        }
        else
        {
            object_rigidbody.mass = BackObject_mass_float;
            object_rigidbody.gravityScale = BackObject_gravityScale_float;
            object_rigidbody.angularDrag = BackObject_angularDrag_float;
            default_mass_float = BackObject_mass_float;
            default_gravity_float = BackObject_gravityScale_float;
            default_angularDrag_float = BackObject_angularDrag_float;
        }
    }

    /// <summary>
    /// Used by Start for pieces flagged by SetChangeAddSpawn. It enables triggers and switches to
    /// the cartridge state, then resets mass and gravity to param values, whether or not
    /// SetBecameCartridge already changed them.
    /// </summary>
    public void SetAddCartridge()
    {
        SetIsTriggerActive();
        SetCartridgeFromBullet();
        SetBecameGravityParam();
    }

    /// <summary>
    /// Runs SetParam and then drops ownership, resetting the ID to -1 and clearing the size color
    /// and the cannon reference.
    /// </summary>
    public void SetDefault(bool IsEnemy = false)
    {
        SetParam(IsEnemy);
        SetDefaultID();
    }
    private void SetDefaultID()
    {
        bulletID = -1;
        bullet_sprite.color = PlayerInterface.GetObjectColor(param.Size);
        cannon_object = null;
    }
    private void SetPlayerID(int ID, GameObject shooting_object)
    {
        bulletID = ID;
        bullet_sprite.color = PlayerInterface.GetPlayerColor(ID);
        cannon_object = shooting_object;
    }
    /// <summary>
    /// Only lifting pieces get param mass and gravity here, replacing the BackObject values set by
    /// SetMassGravity.
    /// </summary>
    private void SetBulletPoint()
    {
        if (PickUpInterface.GetBoolLiftingObject(param))
        {
            SetBecameGravityParam();
        }
    }
    /// <summary>
    /// Prepares a piece fired from a cannon. Neutral defaults come first, then the shooter's ID and
    /// color, then the bullet tag, layer and sorting layer, and finally trigger colliders.
    /// </summary>
    public void SetShootingDefault(int playerID_, GameObject shooting_object)
    {
        SetDefault(false);
        SetPlayerID(playerID_, shooting_object);
        SetBulletPoint();
        gameObject.tag = "Bullet";
        gameObject.layer = LayerMask.NameToLayer("bullet");
        bullet_sprite.sortingLayerName = "Bullet";
        SetIsTriggerActive();
    }
    /// <summary>
    /// Prepares a carried piece. Child bullets are handed off through PickUpInterface and
    /// forgotten, and hook objects are reactivated and unparented. The body is unfrozen before the
    /// defaults and the player ID are applied, and physics simulation stays off until
    /// SetLiftUpActive is called.
    /// </summary>
    public void SetLiftUpNotActive(int playerID_, GameObject player_object, GameObject shooting_object)
    {
        PickUpInterface.SetLiftUpObjectToBullet(gameObject,child_bullet_objects, platform_scripts);
        child_bullet_objects.Clear();
        if (hook_objects.Count != 0)
        {
            foreach (GameObject hok in hook_objects)
            {
                hok.SetActive(true);
                hok.transform.parent = null;
            }
            hook_objects.Clear();
        }
        SetOffFixedBody();
        SetDefault();
        SetPlayerID(playerID_, shooting_object);
        SetBulletPoint();
        object_rigidbody.simulated = false;
        shooting_object.transform.localRotation = Quaternion.identity;
        SetEffectIconOn();
    }
    public void SetLiftUpActive()
    {
        object_rigidbody.simulated = true;
    }
    /// <summary>
    /// The firing step, called after one of the setup calls. Gravity is taken from the flight
    /// pattern every time, mass changes only for straight-shooting params, and the same impulse is
    /// applied on both paths. The state becomes Bullet before Bullet_function starts, so
    /// FixedUpdate begins running the bullet branch.
    /// </summary>
    public void SetShootingForce(Vector2 force)
    {
        if (!PlayerInterface.IsEnemyId(bulletID))
        {
            SaveDataInterface.SaveBulletData(param.Name);
        }
        object_rigidbody.gravityScale = ObjectFunctionInterface.GetFloatGravityFromFlightPattern(object_flightPattern, param.GravityScale);
        if (ObjectFunctionInterface.GetBoolShootingStraight(param))
        {
            object_rigidbody.mass = ObjectFunctionInterface.GetFloatMassFromFlightPattern(object_flightPattern, param.MassScale);
            object_rigidbody.AddForce(force, ForceMode2D.Impulse);
        }
        else
        {
            object_rigidbody.AddForce(force, ForceMode2D.Impulse);
        }
        if (param.Spin)
        {
            SetShoootTorque(force);
        }
        object_bullet_mode = NOW_BULLET_MODE.Bullet;
        //Lift return to default format o side rotate
        if (gameObject.transform.localScale.x < 0 && !param.Reverse)
        {
            // A piece flipped to a negative x scale is turned back unless param.Reverse is set;
            // for example, (-1, 1, 1) becomes (1, 1, 1).
            gameObject.transform.localScale = new Vector3(-gameObject.transform.localScale.x, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
        }
        SetEffectOn();
        bullet_Function.SetStartBulletFunction(bulletID, object_flightPattern,object_function_used_mode);
    }
    /// <summary>
    /// Torque is twice the horizontal force, clamped to 5..30 and signed like force.x. force.x = 4
    /// gives 8, force.x = -1 gives -5 after the clamp, and force.x = 20 gives 30.
    /// </summary>
    public void SetShoootTorque(Vector2 force)
    {
        float torque = Mathf.Clamp(Mathf.Abs(force.x * 2), 5, 30);
        torque = (force.x < 0)? -(torque) : torque;
        object_rigidbody.AddTorque(torque, ForceMode2D.Impulse);
    }
    
    /// <summary>
    /// Nothing runs until SetParam has found the rigidbody. Bullets run the pattern's moving force
    /// and function, resting non-static objects re-check their platforms, and cartridges run the
    /// cartridge function.
    /// </summary>
    private void FixedUpdate()
    {
        if (object_rigidbody != null)
        {
            switch (object_bullet_mode)
            {
                case NOW_BULLET_MODE.Bullet:
                    ObjectFunctionInterface.SetMovingForce(gameObject, param, object_rigidbody);//Fileter only
                    bullet_Function.SetMovingBulletFunction(bulletID, object_flightPattern, object_function_used_mode);
                    break;

                case NOW_BULLET_MODE.Object:
                    if (!start_static_field)
                    {
                        SetOverlapBackPlatform();//Two overlaps in one, so be careful
                    }
                    break;
                case NOW_BULLET_MODE.Cartridge:
                    bullet_Function.SetMovingCartridgeFunction(bulletID, object_flightPattern, object_function_used_mode);
                    break;
            }
        }
    }
    /// <summary>
    /// Contacts with the firing object are skipped. Crash pieces skip the hit shake in both moving
    /// states, and resting objects react only when they are not static and the rigidbody exists.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject != cannon_object)
        {
            switch (object_bullet_mode)
            {
                case NOW_BULLET_MODE.Bullet:
                    if (!IsCrashParam())
                    {
                        ObjectFunctionInterface.SetHitObjectShake(gameObject, collider.gameObject, object_rigidbody);
                    }
                    OneEnterBullet(collider);
                    break;

                case NOW_BULLET_MODE.Cartridge:
                    if (!IsCrashParam())
                    {
                        ObjectFunctionInterface.SetHitObjectShake(gameObject, collider.gameObject, object_rigidbody);
                    }
                    OneEnterCartridge(collider);
                    break;

                case NOW_BULLET_MODE.Object:                    
                    if (!start_static_field)
                    {
                        if (object_rigidbody != null)
                        {
                            OneEnterObject(collider);
                        }
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Only a cartridge landing on Ground or Object becomes a resting object, and only when
    /// PickUpInterface.GetBoolVelocityDowm accepts its current velocity.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Ground")|| collision.gameObject.CompareTag("Object"))
        {
            if (object_bullet_mode == NOW_BULLET_MODE.Cartridge && PickUpInterface.GetBoolVelocityDowm(object_rigidbody.velocity))
            {
                SetBecameObject();
            }
        }
    }
    /// <summary>
    /// A hit on a player core goes to the damage path; every other trigger is left to the flight
    /// pattern's touch function.
    /// </summary>
    private void OneEnterBullet(Collider2D collider)
    {
        if (collider.gameObject.CompareTag("Player_core"))
        {
            ToEnterBulletToPlayerCore(collider);
        }
        else
        {
            bullet_Function.SetTouchBulletFunction(bulletID, object_flightPattern, object_function_used_mode, collider);
        }
    }
    /// <summary>
    /// The checks are tried in order and the first match wins. Pieces accepted by
    /// GetBoolCrashAndScated use the bullet crash rules, and those accepted by
    /// GetBoolStillNotDestroy go to ToEnterCartridgeToObject. Cartridge-pattern params and
    /// non-crash pieces go to the pattern's touch function, and the remaining crash pieces use the
    /// cartridge crash rules.
    /// </summary>
    private void OneEnterCartridge(Collider2D collider)
    {
        if (ObjectFunctionInterface.GetBoolCrashAndScated(object_flightPattern, object_crash, this.object_function_used_mode))
        {
            //scat
            ToEnterBulletToGroundCrash(collider);
        }
        else if (ObjectFunctionInterface.GetBoolStillNotDestroy(object_flightPattern, object_crash, bulletID))
        {
            //max cartdirge
            ToEnterCartridgeToObject(collider);
        }
        else if (ObjectFunctionInterface.GetBoolFlightPatternCartridge(param))
        {
            bullet_Function.SetTouchCartridgeFunction(bulletID, object_flightPattern, object_function_used_mode, collider);
        }
        else if (object_crash)
        {
            ToEnterCartridgeToCrash(collider);
        }
        else
        {
            bullet_Function.SetTouchCartridgeFunction(bulletID, object_flightPattern, object_function_used_mode, collider);
        }
    }
    private void OneEnterObject(Collider2D collider)
    {
        SetOverlapVelocity(collider);//Setting Overlap and Avoidance
    }
    /// <summary>
    /// Damage and effects apply only when ScoreInterface.IsBulletDamage allows this hit. The piece
    /// then starts its cartridge function, and the sound flag set here suppresses the next
    /// became-object sound.
    /// </summary>
    private void ToEnterBulletToPlayerCore(Collider2D collider)
    {
        if (ScoreInterface.IsBulletDamage(bulletID, collider))
        {
            Hit_player_sound = true;
            ScoreInterface.SetBulletDamage(bulletID, param, attack_point, collider);
            BattlePlayerInterface.SetEffectFromBullet(bulletID, PlayerInterface.GetCoreToPlayer(collider.gameObject.transform), gameObject, attack_point);               
            SetCartridgeShootingFromBullet();
        }
    }
    /// <summary>
    /// Ground destroys the piece only when the velocity check passes. Walls and ceilings bounce it
    /// while the bounce check allows; otherwise lifting pieces bounce and try to become cartridges,
    /// and anything else is destroyed. Other tags do nothing.
    /// </summary>
    public void ToEnterBulletToGroundCrash(Collider2D collider)
    {
        switch (collider.tag)
        {
            case "Ground":
                if (PickUpInterface.GetBoolVelocityDowm(object_rigidbody.velocity))
                {
                    SetDestroy();
                }
                break;
            case "Wall":
                if (PickUpInterface.GetBoolSpinAndBound(bound_count, bound_count_limit, param.Spin))
                {
                    ToObjectBound(collider);
                }
                else if (PickUpInterface.GetBoolLiftingObject(param))
                {
                    ToEnterBulletToCartridgeAndBound(collider);
                }
                else
                {
                    SetDestroy();
                }
                break;
            case "Ceiling":
                if (PickUpInterface.GetBoolSpinAndBound(bound_count, bound_count_limit, param.Spin))
                {
                    ToObjectBound(collider);
                }
                else if (PickUpInterface.GetBoolLiftingObject(param))
                {
                    ToEnterBulletToCartridgeAndBound(collider);
                }
                else
                {
                    SetDestroy();
                }
                break;
        }
    }
    /// <summary>
    /// Ground destroys the piece only after the velocity check passes, a Wall always destroys it,
    /// and other tags are ignored.
    /// </summary>
    public void ToEnterCartridgeToCrash(Collider2D collider)
    {
        switch (collider.tag)
        {
            case "Ground":
                if (PickUpInterface.GetBoolVelocityDowm(object_rigidbody.velocity))
                {
                    SetDestroy();
                }
                break;
            case "Wall":
                SetDestroy();
                break;
        }
    }
    /// <summary>
    /// The cartridge function starts only when the tag check on the hit object passes for this
    /// rigidbody.
    /// </summary>
    public void ToEnterBulletToCartridge(GameObject col_object)
    {
        if (PickUpInterface.GetBoolObjectHitColliderTag(col_object, object_rigidbody))
        {
            SetCartridgeShootingFromBullet();
        }
    }
    /// <summary>
    /// The overlap step runs before any velocity change, so its raycast follows the velocity from
    /// before the bounce. Ceilings and walls then apply their own velocity rules; other tags get
    /// only the overlap step.
    /// </summary>
    public void ToObjectBound(Collider2D collider)
    {
        SetOverlapVelocity(collider);
        switch (collider.tag)
        {
            case "Ceiling":
                SetTouchCeilingVelocity();
                break;
            case "Wall":
                SetTouchVelocity(collider.tag);
                break;
        }
    }
    /// <summary>
    /// Bounces first, then runs the cartridge check against the same object.
    /// </summary>
    public void ToEnterBulletToCartridgeAndBound(Collider2D collider)
    {
        ToObjectBound(collider);
        ToEnterBulletToCartridge(collider.gameObject);
    }
    /// <summary>
    /// The piece may settle as an object first; the bounce and overlap handling runs afterwards in
    /// either case.
    /// </summary>
    public void ToEnterCartridgeToObject(Collider2D collider)
    {
        if (PickUpInterface.GetBoolCartridgeHitGroundColliderTag(collider.gameObject, object_rigidbody))
        {
            SetBecameObject();
        }
        ToObjectBound(collider);
    }
    /// <summary>
    /// When a bounce is allowed, the GetVectorHitTag velocity with factor 1 is applied and counted.
    /// Otherwise no bounce is counted: spinning pieces keep factor 1 and others get 0.2. Gravity
    /// goes back to param values for lifting pieces, or to the defaults when
    /// GetBoolHitWallBecameDefault accepts param. A spinning straight-pattern bullet then starts
    /// its cartridge function.
    /// </summary>
    public void SetTouchVelocity(string hit_tag = "Wall")
    {
        if (PickUpInterface.GetBoolSpinAndBound(bound_count, bound_count_limit, param.Spin))
        {
            SetChangeVelocity(PickUpInterface.GetVectorHitTag(1, param, object_rigidbody, hit_tag));
            SetBoundCount();
        }
        else
        {
            if (param.Spin)
            {
                object_rigidbody.velocity = PickUpInterface.GetVectorHitTag(1, param, object_rigidbody, hit_tag);
            }
            else
            {
                object_rigidbody.velocity = PickUpInterface.GetVectorHitTag(0.2f, param, object_rigidbody, hit_tag);
            }

            if (PickUpInterface.GetBoolLiftingObject(param))
            {
                SetBecameGravityParam();
            }
            else if (ObjectFunctionInterface.GetBoolHitWallBecameDefault(param))
            {
                SetBecameGravityDefault();
            }
            if (param.Spin && ObjectFunctionInterface.GetBoolPatternStraight(param))
            {
                if (object_bullet_mode == NOW_BULLET_MODE.Bullet)
                {
                    SetCartridgeShootingFromBullet();
                }
            }
        }
    }
    /// <summary>
    /// Acts only when the velocity check passes. While GetBoolBoundOver is false for bound_count
    /// and bound_count_limit, it plays the sound, counts the bounce and applies GetVectorHitTag
    /// with factor 1. Otherwise the ground hit only tries to start the cartridge function.
    /// </summary>
    public void SetTouchGroundVelocity(GameObject col_object)
    {
        if (PickUpInterface.GetBoolVelocityDowm(object_rigidbody.velocity))
        {
            if (!PickUpInterface.GetBoolBoundOver(bound_count, bound_count_limit))
            {
                SetBulletSound();
                SetBoundCount();
                SetChangeVelocity(PickUpInterface.GetVectorHitTag(1, param, object_rigidbody, "Ground"));
            }
            else
            {
                ToEnterBulletToCartridge(col_object);
            }
        }
    }
    /// <summary>
    /// Non-crash pieces always return true; crash pieces return true only when
    /// GetBoolBecameCartridgeDestory accepts param.
    /// </summary>
    private bool IsBulletToCartridge()
    {
        bool dead_object = false;
        if (object_crash)
        {            
            if (ObjectFunctionInterface.GetBoolBecameCartridgeDestory(param))
            {                
                dead_object = true;
            }
        }
        else
        {
            dead_object = true;
        }
        return dead_object;
    }
    /// <summary>
    /// The ceiling velocity with factor 0.8 is applied only when the velocity check fails, and a
    /// bounce is counted only on the path where the bounce check allows it. On the other path
    /// gravity is reset: param values for lifting pieces, or defaults when GetBoolPatternStraight
    /// accepts param.
    /// </summary>
    public void SetTouchCeilingVelocity()
    {
        if (PickUpInterface.GetBoolSpinAndBound(bound_count, bound_count_limit, param.Spin))
        {
            if (!PickUpInterface.GetBoolVelocityDowm(object_rigidbody.velocity))
            {
                object_rigidbody.velocity = PickUpInterface.GetVectorHitTag(0.8f, param, object_rigidbody, "Ceiling");
                SetBoundCount();
            }
        }
        else
        {
            if (!PickUpInterface.GetBoolVelocityDowm(object_rigidbody.velocity))
            {
                object_rigidbody.velocity = PickUpInterface.GetVectorHitTag(0.8f, param, object_rigidbody, "Ceiling");
            }
            if (PickUpInterface.GetBoolLiftingObject(param))
            {
                SetBecameGravityParam();
            }
            else if (ObjectFunctionInterface.GetBoolPatternStraight(param))
            {
                SetBecameGravityDefault();
            }
        }
    }

    /// <summary>
    /// The only place bound_count grows; SetBecameObject sets it back to zero.
    /// </summary>
    public void SetBoundCount()
    {
        bound_count++;
    }

    /// <summary>
    /// The ray correction runs only for hits that pass the tag check and while the piece moves
    /// faster than velocity_danger on either axis.
    /// </summary>
    public void SetOverlapVelocity(Collider2D collider)
    {
        if (PickUpInterface.GetBoolObjectHitColliderTag(collider.gameObject, object_rigidbody))
        {
            if (IsOverlapVelocity())
            {
                SetOverlapPotision();
            }
        }
    }
    private bool IsOverlapVelocity()
    {
        if (Mathf.Abs(object_rigidbody.velocity.x) > velocity_danger || Mathf.Abs(object_rigidbody.velocity.y) > velocity_danger)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Each hit that is neither this object nor one of its direct children is handed to
    /// Bullet_overclip along with the shared buffer. Overlap_over is reset to true for each hit and
    /// cleared when a child matches. Only direct children are compared, because the foreach walks
    /// one level of the transform.
    /// </summary>
    private void SetOverlapPotision()
    {
        Overlaphits = GetHitsRaycastAll();
        for (int i = 0; i < Overlaphits.Length; i++)
        {
            if (Overlaphits[i].collider != null && Overlaphits[i].collider.gameObject != this.gameObject)
            {
                Overlap_over = true;
                foreach(Transform child in gameObject.transform)
                {
                    if(child.gameObject == Overlaphits[i].collider.gameObject)
                    {
                        Overlap_over = false;
                    }
                }
                if (Overlap_over)
                {
                    bullet_Overclip.SetOverClip(object_rigidbody, boxCollider, Overlaphits[i], Collider2D_overlap);                    
                }
            }
        }
    }
    /// <summary>
    /// Casts from the current position along the velocity, using a length from GetLineSize and the
    /// layer mask from PickUpInterface.
    /// </summary>
    private RaycastHit2D[] GetHitsRaycastAll()
    {
        return Physics2D.RaycastAll(gameObject.transform.position, new Vector3(object_rigidbody.velocity.x, object_rigidbody.velocity.y, 0), GetLineSize(object_rigidbody.velocity.x, object_rigidbody.velocity.y), PickUpInterface.GetHitLayerMask());
    }
    /// <summary>
    /// The first pass updates each enabled platform with the current z angle and horizontal flip,
    /// skipping the update for static pieces. It picks platform_script_main from the platforms
    /// whose condition holds: a Ground contact always qualifies, a Platform contact only when the
    /// piece is not static, and the last match in list order wins. The second pass acts on the
    /// chosen platform's touch mode once per entry in platform_scripts.
    /// </summary>
    private void SetOverlapBackPlatform()//Object's Platform//Set overlap after Reset condition
    {
        foreach (Bullet_platform platform in platform_scripts)
        {
            if (PickUpInterface.GetHitPlatformEnable(platform.gameObject))
            {
                if (!IsStatic())
                {
                    platform.SetTriggerCondition(gameObject.transform.eulerAngles.z, transform.localScale.x < 0f);
                }
                if (platform.GetConditon())
                {
                    switch (platform.GetTouchGround())
                    {
                        case Bullet_platform.NOW_TOUCH_MODE.None:
                        case Bullet_platform.NOW_TOUCH_MODE.Nonfixed:
                        case Bullet_platform.NOW_TOUCH_MODE.Moving:
                        case Bullet_platform.NOW_TOUCH_MODE.Four:
                        case Bullet_platform.NOW_TOUCH_MODE.PreNone:
                            break;
                        case Bullet_platform.NOW_TOUCH_MODE.Platform:
                            if (!IsStatic())
                            {
                                platform_script_main = platform;
                            }
                            break;
                        case Bullet_platform.NOW_TOUCH_MODE.Ground:
                            platform_script_main = platform;
                            break;
                    }
                }
            }
        }
        // None or PreNone detaches and unfreezes the piece unless it is static. Platform refreshes
        // the parent platform's child list and freezes this piece, and Ground parents the piece to
        // the touched object and freezes it. Both also turn off the circle collider condition of
        // each listed platform.
        if(platform_script_main != null)
        {
            foreach (Bullet_platform platform in platform_scripts)
            {
                switch (platform_script_main.GetTouchGround())
                {
                    case Bullet_platform.NOW_TOUCH_MODE.None:
                    case Bullet_platform.NOW_TOUCH_MODE.PreNone:
                        if (!start_static_field)
                        {
                            SetOffFixedBodyFromPlatform();
                        }
                        break;
                    case Bullet_platform.NOW_TOUCH_MODE.Platform:
                        if (!IsStatic())
                        {
                            if (gameObject.transform.parent != null)
                            {
                                // Guards the parent lookup; the parent is the platform whose
                                // child bullets are refreshed.
                                if (gameObject.transform.parent != gameObject.transform)
                                {
                                    if (BattlePlayerInterface.IsPlatformObject(gameObject.transform.parent.gameObject))
                                    {
                                        BattlePlayerInterface.GetBulletControlFromDictionary(gameObject.transform.parent.gameObject).SetChildBullet();
                                    }
                                }
                            }
                            SetOnStaticBody();
                            platform.SetCircleColliderCondition(false);
                        }
                        break;
                    case Bullet_platform.NOW_TOUCH_MODE.Ground:
                        gameObject.transform.parent = platform_script_main.GetTouchObject().transform;
                        SetOnStaticBody();
                        platform.SetCircleColliderCondition(false);
                        break;
                }
            }
        }
    }
    /// <summary>
    /// The piece is detached from its parent before it is unfrozen.
    /// </summary>
    public void SetOffFixedBodyFromPlatform()
    {
        gameObject.transform.parent = null;
        SetOffFixedBody();
    }
    /// <summary>
    /// Clears the static flag and the constraints every time, but switches to Dynamic and notifies
    /// the platforms only when the body was actually static.
    /// </summary>
    public void SetOffFixedBody()
    {
        start_static_field = false;
        object_rigidbody.constraints = RigidbodyConstraints2D.None;
        if (object_rigidbody.bodyType == RigidbodyType2D.Static)
        {
            object_rigidbody.bodyType = RigidbodyType2D.Dynamic;
            foreach (Bullet_platform platform in platform_scripts)
            {
                platform.SetOnPlatform();
            }
        }
    }
    /// <summary>
    /// Leaves start_static_field untouched, so IsStatic reports true through the body type alone.
    /// </summary>
    public void SetOnStaticBody()
    {
        object_rigidbody.constraints = RigidbodyConstraints2D.None;
        object_rigidbody.bodyType = RigidbodyType2D.Static;
    }
    /// <summary>
    /// The ray length is the sum, over both axes, of the rounded velocity component times the box
    /// size on that axis.
    /// </summary>
    private float GetLineSize(float velo_X, float velo_y)
    {
        return (PickUpInterface.GetClampRound(velo_X) * boxCollider.size.x) + (PickUpInterface.GetClampRound(velo_y) * boxCollider.size.y);
    }
    /// <summary>
    /// Lifting pieces get param mass and gravity; all others get the stored defaults.
    /// </summary>
    public void SetBecameGravity()
    {
        if (PickUpInterface.GetBoolLiftingObject(param))
        {
            SetBecameGravityParam();
        }
        else
        {
            SetBecameGravityDefault();
        }
    }
    /// <summary>
    /// While true, SetBecameGravityDefault leaves mass, gravity and angular drag unchanged.
    /// </summary>
    public bool drone_joint_now = false;

    public void SetBecameGravityDefault()
    {
        if (!drone_joint_now)
        {
            object_rigidbody.gravityScale = default_gravity_float;
            object_rigidbody.mass = default_mass_float;
            object_rigidbody.angularDrag = default_angularDrag_float;
        }
    }
    /// <summary>
    /// Applies param mass and gravity with a fixed angular drag of 0.05.
    /// </summary>
    private void SetBecameGravityParam()
    {
        object_rigidbody.mass = param.MassScale;
        object_rigidbody.gravityScale = param.GravityScale;
        object_rigidbody.angularDrag = 0.05f;
    }

    /// <summary>
    /// The state guard makes this run once per landing. The sound plays before the state changes,
    /// the platforms reset before the body is unfrozen, and ownership is dropped after triggers are
    /// turned off. SetBecameArc settles the function mode before Bullet_function resets for the
    /// possibly changed pattern. Lifting pieces go to the background layer and others to the object
    /// layer.
    /// </summary>
    public void SetBecameObject()
    {
        if (object_bullet_mode != NOW_BULLET_MODE.Object)
        {
            SetBulletSound();
            gameObject.tag = "Object";
            bullet_sprite.sortingLayerName = "Object";
            object_bullet_mode = NOW_BULLET_MODE.Object;
            SetOverlapBackPlatformReset();
            SetOffFixedBody();
            if (PickUpInterface.GetBoolLiftingObject(param))
            {
                gameObject.layer = LayerMask.NameToLayer("background");
            }
            else
            {
                gameObject.layer = LayerMask.NameToLayer("object");
            }
            SetIsTriggerNotActive();
            SetDefaultID();
            SetBecameArc();//Before Becamefunction        
            bound_count = 0;
            bullet_Function.ResetNowfunction(object_flightPattern);
            bullet_sprite.sortingOrder = PickUpInterface.GetIntBulletLayerNumber(param);
        
            SetBecameGravityDefault();
            SetEffectOff();
            add_spawned = false;
        }
    }

    private void SetOverlapBackPlatformReset()
    {
        foreach (Bullet_platform platform in platform_scripts)
        {
            platform.SetResetCondition();
        }
    }

    /// <summary>
    /// Hands cartridge start-up to Bullet_function with the current ID, pattern and function mode.
    /// </summary>
    public void SetCartridgeShootingFromBullet()
    {
        bullet_Function.SetStartCartridgeFunction(bulletID, object_flightPattern, object_function_used_mode);
    }

    /// <summary>
    /// The velocity from GetCartridgeVelocity is taken from the current velocity before the piece
    /// switches to the cartridge state.
    /// </summary>
    public void SetCartridgeShootingFromFunction()
    {
        //Flat Vector 0.8
        SetChangeVelocity(PickUpInterface.GetCartridgeVelocity(object_rigidbody.velocity));
        SetCartridgeFromBullet();
    }

    public void SetCartridgeNoVectorFromInterface()
    {
        //Clear velocity 0
        SetChangeVelocity(new Vector2(0, 0));
        SetCartridgeFromBullet();
    }

    /// <summary>
    /// Unlike the two methods above, the cartridge switch comes first, and the velocity from
    /// GetMaxCartridgeVelocity is computed and applied afterwards.
    /// </summary>
    public void SetCartridgeOverVectorFromFunction()
    {
        //Over vector 1
        SetCartridgeFromBullet();
        SetChangeVelocity(PickUpInterface.GetMaxCartridgeVelocity(object_rigidbody.velocity));
    }

    /// <summary>
    /// Triggers are enabled and effects turned off before the sound and gravity change; the tag,
    /// layer, state and color switch last.
    /// </summary>
    public void SetCartridgeFromBullet()
    {
        SetIsTriggerActive();
        SetEffectOff();
        SetBecameCartridge();
        SetDisable();
    }

    /// <summary>
    /// The sorting order is fixed at 10 here, and SetBecameObject restores the param-based order.
    /// Param mass and gravity apply only when GetBoolBecameCartridgeGravity allows.
    /// </summary>
    public void SetBecameCartridge()
    {
        SetBulletSound();
        bullet_sprite.sortingOrder = 10;
        if(ObjectFunctionInterface.GetBoolBecameCartridgeGravity(param, object_rigidbody))
        {
            SetBecameGravityParam();
        }
    }

    /// <summary>
    /// Also used by SetDestroy, so a piece being destroyed spends its remaining time in the
    /// cartridge state. The color depends on IsCrashParam.
    /// </summary>
    private void SetDisable()
    {
        gameObject.tag = "Cartridge";
        gameObject.layer = LayerMask.NameToLayer("Default");
        object_bullet_mode = NOW_BULLET_MODE.Cartridge;
        bullet_sprite.color = PlayerInterface.GetCartridgeColor(IsCrashParam());
    }

    /// <summary>
    /// Flat mode on a pattern accepted by GetBoolScatterOnOff switches the pattern to "Arc" and the
    /// mode to End; every other case returns to Ready.
    /// </summary>
    private void SetBecameArc()
    {
        if (object_function_used_mode == NOW_FUNCTION_MODE.Flat)
        {
            if (ObjectFunctionInterface.GetBoolScatterOnOff(object_flightPattern))
            {
                SetChangeFlightPattern("Arc");
                object_function_used_mode = NOW_FUNCTION_MODE.End;
            }
            else
            {
                object_function_used_mode = NOW_FUNCTION_MODE.Ready;
            }
        }
        else
        {
            object_function_used_mode = NOW_FUNCTION_MODE.Ready;
        }
    }

    /// <summary>
    /// Each optional collider found in SetParam becomes a trigger; the box collider is not touched
    /// here. PickUpInterface then updates the child bullets and platforms.
    /// </summary>
    private void SetIsTriggerActive()
    {
        if (polygonCollider != null)
        {
            polygonCollider.isTrigger = true;
        }
        if (circleCollider != null)
        {
            circleCollider.isTrigger = true;
        }
        if (compositeCollider != null)
        {
            compositeCollider.isTrigger = true;
        }
        PickUpInterface.SetLiftUpObjectToBullet(gameObject,child_bullet_objects, platform_scripts);
    }
    /// <summary>
    /// Reverses SetIsTriggerActive for the optional colliders, then calls
    /// PickUpInterface.SetLiftUpObjectToFormal.
    /// </summary>
    private void SetIsTriggerNotActive()
    {
        if (polygonCollider != null)
        {
            polygonCollider.isTrigger = false;
        }
        if (circleCollider != null)
        {
            circleCollider.isTrigger = false;
        }
        if (compositeCollider != null)
        {
            compositeCollider.isTrigger = false;
        }
        PickUpInterface.SetLiftUpObjectToFormal(gameObject);
    }

    /// <summary>
    /// The piece is removed from BattlePlayerInterface and put into the cartridge state before the
    /// destroy, which is delayed by 0.01 seconds.
    /// </summary>
    public void SetDestroy()
    {
        SetEffectOff();
        BattlePlayerInterface.SetDeleteObjectStatus(gameObject);
        SetDisable();
        Destroy(gameObject, 0.01f);
    }

    private void SetEffectIconOn()
    {
        bullet_Function.SetIconEffectOn(bulletID, object_flightPattern, boxCollider, bullet_sprite, object_function_used_mode);
    }
    private void SetEffectOn()
    {
        bullet_Function.SetBulletEffectOn(bulletID, object_flightPattern, boxCollider, bullet_sprite, object_function_used_mode);
    }
    private void SetEffectOff()
    {
        bullet_Function.SetOtherEffectOff();
    }

    public void SetChangeFlightPattern(string new_pattern)
    {
        object_flightPattern = new_pattern;
    }
    /// <summary>
    /// Consumes Hit_player_sound: when the flag is set, this call only clears it and plays nothing.
    /// </summary>
    public void SetBulletSound()
    {
        if (Hit_player_sound)
        {
            Hit_player_sound = false;
        }
        else
        {
            AudioInterface.SetSoundBecameObject(audioSource, param);
        }
    }
    public void SetBulletSound(float mass,string key)
    {
        AudioInterface.SetSoundMaterial(audioSource, mass, key);
    }
    /// <summary>
    /// Plays on the given AudioSource rather than this piece's own.
    /// </summary>
    public void SetBulletSound(AudioSource audioSource)
    {
        AudioInterface.SetSoundBecameObject(audioSource, param);
    }
    public void SetChangeCrash()
    {
        object_crash = true;
    }
    public void SetChangeAddSpawn()
    {
        add_spawned = true;
    }
    public void SetChangeFunctionMode(NOW_FUNCTION_MODE nextmode)
    {
        object_function_used_mode = nextmode;
    }
    public NOW_FUNCTION_MODE GetChangeFunctionMode()
    {
        return object_function_used_mode;
    }
    /// <summary>
    /// Overwrites the velocity outright; several bounce and cartridge paths above go through here.
    /// </summary>
    public void SetChangeVelocity(Vector2 new_velocity)
    {
        object_rigidbody.velocity = new_velocity;
    }
}
