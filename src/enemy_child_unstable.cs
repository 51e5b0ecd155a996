/*
 * Gives a breakable enemy part a life pool that bullets from other players drain, with a short
 * cooldown after each accepted hit during which further bullets are ignored. Awake finds the
 * controllers on the parent object and, in every mode but helper, takes the enemy id as owner;
 * SetChildEnemyId and SetChildEnemyMode can then change the owner, and in two modes the life. Each
 * accepted hit tints the sprite with the shooter's color, plays bullet effects and updates the
 * life image. The hit that takes life to zero or below spawns a cartridge, then, by mode,
 * schedules a respawn or reports the loss and destroys the parent.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class enemy_child_unstable : MonoBehaviour
{
    private int player_id;
    [SerializeField] Sprite enemy_core;
    [SerializeField] Image life_image;
    [SerializeField] GameObject Cartridge_gameobject;
    private SpriteRenderer spriteRenderer;
    private CapsuleCollider2D capsuleCollider;
    private player_control player_con;
    private Enemy_control enemy_con;
    private Vector3 spawn_position;


    /// <summary>
    /// break_life is the current life; break_life_max is what a reset restores and the divisor for
    /// the life image, copied from break_life by SetChildEnemyLifeDefault.
    /// </summary>
    private float break_life = 2f, break_life_max;
    private float spawn_time = 10f;

    /// <summary>
    /// function_time is the hit cooldown: hits are accepted only while it is below zero, and each
    /// accepted hit sets it back to function_limit.
    /// </summary>
    private float function_limit = 0.2f, function_time = 0;
    /// <summary>
    /// Makes the first FixedUpdate start a cooldown with the color for id -1, so bullets are
    /// ignored for function_limit seconds after the part first runs.
    /// </summary>
    private bool started = false;
    private float finished_effect_damage = 2f;

    public NOW_ENEMY_MODE object_enemy_mode;
    /// <summary>
    /// Shooter of the last bullet: -2 after a recolor reset, 4 for a forced destroy.
    /// </summary>
    private int hit_id;

    //Endless(Normal) = 0, Multipie = 1, Helper = 2, Survival = 3
    public enum NOW_ENEMY_MODE
    {
        ENDLESS,
        MULTIPIE,
        HELPER,
        SURVIVAL
    };
    void Awake()
    {
        spriteRenderer = this.gameObject.GetComponent<SpriteRenderer>();
        capsuleCollider = this.gameObject.GetComponent<CapsuleCollider2D>();
        player_con = this.transform.parent.gameObject.GetComponent<player_control>();
        enemy_con = this.transform.parent.gameObject.GetComponent<Enemy_control>();
        
        SetChildEnemyLifeDefault();
        // In helper mode player_id stays at its default of 0 here until SetChildEnemyId is called.
        switch (object_enemy_mode)
        {
            case NOW_ENEMY_MODE.ENDLESS or NOW_ENEMY_MODE.MULTIPIE or NOW_ENEMY_MODE.SURVIVAL:
                player_id = PlayerInterface.GetEnemyId();
                break;
        }
    }

    void Start()
    {
        spawn_time = ObjectFunctionInterface.GetFloatEnemySpawnSpeed();
        // World position on the first frame, used as the respawn point in endless mode.
        spawn_position = transform.position;
    }

    /// <summary>
    /// Sets the owner and recolors the sprite; the parent joins the enemy object list only when the
    /// owner is the enemy id, the same condition under which helper mode removes it again.
    /// </summary>
    public void SetChildEnemyId(int id)
    {
        player_id = id;
        SetDefaultUnstableNumber(player_id);
        if (player_id == PlayerInterface.GetEnemyId())
        {
            BattlePlayerInterface.AddEnemyObjectList(transform.parent.gameObject);
        }
    }

    public void SetChildEnemyLifeDefault()
    {
        break_life_max = break_life;
    }

    /// <summary>
    /// Refills life and empties the life image (fillAmount 0), then resets the parent's controllers
    /// found in Awake.
    /// </summary>
    public void SetChildEnemyLifeReset()
    {
        break_life = break_life_max;
        SetLifeImage();
        enemy_con.SetSheetDefaultNumber(0);
        enemy_con.SetSheetDefault();
        enemy_con.SetModeReset();
        enemy_con.SetLoopLimitReset();
        player_con.SetPlayerAnimatorReset();
    }

    /// <summary>
    /// Only MULTIPIE and SURVIVAL take new_life, which becomes both current and max life and
    /// switches the sprite to enemy_core; other modes just store the mode.
    /// </summary>
    public void SetChildEnemyMode(NOW_ENEMY_MODE new_mode, float new_life = 0)
    {
        object_enemy_mode = new_mode;
        switch (object_enemy_mode)
        {
            case NOW_ENEMY_MODE.MULTIPIE:
            case NOW_ENEMY_MODE.SURVIVAL:
                break_life = new_life;
                spriteRenderer.sprite = enemy_core;
                SetChildEnemyLifeDefault();
                break;
        }
    }

    private void OnDisable()
    {
        // Zero is not below zero, so hits stay blocked until the next FixedUpdate pushes the
        // cooldown negative and switches to the color for id -1.
        function_time = 0;
        SetDefaultUnstableNumber(player_id);
    }
    private void SetDefaultUnstableNumber(int Id)
    {
        spriteRenderer.color = PlayerInterface.GetPlayerColor(Id);
        hit_id = -2;
    }

    private void SetDefaultUnstable()
    {
        SetDefaultUnstableNumber(-1);
        function_time = function_limit;
    }

    private void FixedUpdate()
    {
        if (!started)
        {
            SetDefaultUnstable();
            started = true;
        }

        // Counts the cooldown down; on the step it drops below zero the color for id -1 returns
        // and hits are accepted again, e.g. 0.2 s at 0.02 s per step takes roughly ten steps.
        if (function_time >= 0)
        {
            function_time -= Time.deltaTime;
            if (function_time < 0)
            {
                SetDefaultUnstableNumber(-1);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        // Only objects tagged Bullet that carry bullet_control count, and only after the cooldown;
        // the owner's own bullets still overwrite hit_id but do nothing else.
        if (collider.tag == "Bullet" && 
            collider.gameObject.GetComponent<bullet_control>() && 
            function_time < 0)
        {
            hit_id = BattlePlayerInterface.GetBulletControlFromDictionary(collider.gameObject).GetId();
            if (player_id != hit_id)
            {
                // Damage is the bullet's attack point; e.g. life 2 hit for 1.5 leaves 0.5, and the
                // life image fills to 1 - 0.5 / 2 = 0.75.
                float damage = BattlePlayerInterface.GetBulletControlFromDictionary(collider.gameObject).GetAttackPoint();
                SetHitObject(collider.gameObject);
                SetResetTime(hit_id);
                // Once life is zero or below, later hits play sound and restart the cooldown but deal
                // no damage and trigger no break.
                if (break_life > 0)
                {
                    break_life -= damage;
                    SetLifeImage();
                    if (break_life <= 0)
                    {
                        // The breaking hit asks for the finishing effect, then SetNotStatic spawns
                        // the cartridge and handles the mode's spawn or destroy.
                        SetLifeEffect(collider.gameObject,
                                        damage,
                                        true);

                        SetNotStatic(collider.gameObject);
                    }
                    else
                    {
                        SetLifeEffect(collider.gameObject,
                                            damage,
                                            false);
                    }
                }
            }
        }
    }

    private void SetLifeEffect(GameObject collider_object, float damage, bool finished)
    {
        // Endless and helper show a circle effect on ordinary hits, multipie shows the bullet
        // effect with the real damage, and all but survival use finished_effect_damage on the
        // breaking hit.
        switch (object_enemy_mode)
        {
            case NOW_ENEMY_MODE.ENDLESS:
                if (finished)
                {
                    BattlePlayerInterface.SetEffectFromBullet(hit_id,
                                                                        gameObject,
                                                                        collider_object,
                                                                        finished_effect_damage);
                }
                else
                {
                    BattlePlayerInterface.SetCircleEffectFromUnstable(hit_id, gameObject, spriteRenderer.sprite);
                }
                break;
            case NOW_ENEMY_MODE.MULTIPIE:
                if (finished)
                {
                    BattlePlayerInterface.SetEffectFromBullet(hit_id,
                                                                        gameObject,
                                                                        collider_object,
                                                                        finished_effect_damage);
                }
                else
                {
                    BattlePlayerInterface.SetEffectFromBullet(hit_id,
                                                                        gameObject,
                                                                        collider_object,
                                                                        damage);
                }
                break;

            case NOW_ENEMY_MODE.HELPER:
                if (finished)
                {
                    BattlePlayerInterface.SetEffectFromBullet(hit_id,
                                                                        gameObject,
                                                                        collider_object,
                                                                        finished_effect_damage);
                }
                else
                {
                    BattlePlayerInterface.SetCircleEffectFromUnstable(hit_id, gameObject, spriteRenderer.sprite);
                }
                break;
            case NOW_ENEMY_MODE.SURVIVAL:
                // Survival scales the damage through the shop and uses the scaled value for the
                // effect on every hit, breaking or not, while life was reduced by the unscaled
                // damage; the score hears of it only while survival mode is being played.
                float damage_remake = SurvivalShopInterface.GetSurvivalDamage(0, damage);
                if (PlayerInterface.IsPlaySurvivalMode())
                {
                    ScoreInterface.SetSurvivalUnstableDamageValueText(damage_remake);
                    ScoreInterface.SetSurvivalAddDamagePlayer(hit_id, damage_remake);
                }
                BattlePlayerInterface.SetEffectFromBullet(hit_id, 
                                                                    gameObject, 
                                                                    collider_object,
                                                                    damage_remake);
                break;
        }
    }

    private void SetLifeImage()
    {
        // Shows damage taken, not life left: full life gives 0, zero life gives 1, and a hit past
        // zero gives a value above 1.
        life_image.fillAmount = 1 - (break_life / break_life_max);
    }

    private void SetResetTime(int player_number)
    {
        function_time = function_limit;
        spriteRenderer.color = PlayerInterface.GetPlayerColor(player_number);
    }

    private void SetHitObject(GameObject collider_object)
    {
        BattlePlayerInterface.GetBulletControlFromDictionary(collider_object).SetBulletSound();
        BattlePlayerInterface.GetBulletControlFromDictionary(collider_object).SetCartridgeShootingFromBullet();
    }

    private void SetNotStatic(GameObject collider_object)
    {
        // The cartridge spawns at the part's position with the bullet's velocity, so
        // collider_object must be a bullet held in the bullet dictionary.
        BattlePlayerInterface.SetSpawnCartridgeObjectCrash(hit_id,
                                                            Cartridge_gameobject,
                                                            gameObject,
                                                            transform.position, 
                                                            BattlePlayerInterface.GetBulletRigidbodyFromDictionary(collider_object).velocity);
        // Endless mode hands the parent back to be respawned at spawn_position after spawn_time
        // and keeps it; the other modes report the loss and destroy the parent.
        switch (object_enemy_mode)
        {
            case NOW_ENEMY_MODE.ENDLESS:
                BattlePlayerInterface.SetEndlessEnemyTimeSet(player_id,
                                                            transform.parent.gameObject,
                                                            spawn_position,
                                                            spawn_time);
                break;

            case NOW_ENEMY_MODE.MULTIPIE:
                // Passes the bullet and the full max life to the multipie damage score, however
                // much the last hit dealt.
                ScoreInterface.SetStoryAddDamageListMultipie(collider_object, break_life_max);
                BattlePlayerInterface.SetEnemySpawnMultipie();
                BattlePlayerInterface.RemoveEnemyObjectList(transform.parent.gameObject);
                SetEnemyDestroy();
                break;
            case NOW_ENEMY_MODE.HELPER:
                BattlePlayerInterface.SetHelperDestroy(player_id);
                if (player_id == PlayerInterface.GetEnemyId())
                {
                    BattlePlayerInterface.RemoveEnemyObjectList(transform.parent.gameObject);
                }
                SetEnemyDestroy();
                break;
            case NOW_ENEMY_MODE.SURVIVAL:
                SurvivalStageInterface.SetSurvivalMobRemove();
                SurvivalStageInterface.SetSurvivalEnemySpawn();
                BattlePlayerInterface.RemoveEnemyObjectList(transform.parent.gameObject);
                SetEnemyDestroy();
                break;
        }
    }

    /// <summary>
    /// Breaks the part whatever its life, with 4 as the shooter; break_life is left unchanged, and
    /// shoot_object must be in the bullet dictionary for the sound and velocity lookups.
    /// </summary>
    public void SetEnemyForcedDestroy(GameObject shoot_object)
    {
        BattlePlayerInterface.GetBulletControlFromDictionary(shoot_object).SetBulletSound();
        hit_id = 4;
        SetLifeEffect(shoot_object, finished_effect_damage, true);
        SetNotStatic(shoot_object);
    }

    private void SetEnemyDestroy()
    {
        // Reports the crash and runs the parent's player_function cleanup before destroying the
        // parent, which takes this child with it.
        BattlePlayerInterface.SetMobCircleCrashedObject(player_id, this.gameObject);
        this.transform.parent.gameObject.GetComponent<player_function>().SetDestroyFunction();
        Destroy(this.transform.parent.gameObject);
    }
}
