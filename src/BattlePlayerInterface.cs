/*
 * Sets up battle players at scene start, then serves as a static registry for the whole battle. It
 * maps bullet objects to their components, tracks live and waiting enemies and counts helpers per
 * side. It also spawns drones, pickups and cartridges and pools the visual effects. Awake must set
 * `instance` before Start or any static method that reads the scene-assigned prefabs through it.
 * Start finds the effect parents first, then spawns each player with SetPlayerDefault (which also
 * fills the effect pools), then calls SetSetingDefault to turn players on or off by player count.
 * FixedUpdate counts down enemies queued by SetEndlessEnemyTimeSet and brings them back one per
 * step.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Almost every member is static, so the state lives as long as the app domain rather than the
/// scene; the instance fields are reached only through `instance`.
/// </summary>
public class BattlePlayerInterface : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake to run; later copies destroy themselves, so static calls always see
    /// the first object's prefabs.
    /// </summary>
    public static BattlePlayerInterface instance;

	// シーン上にあるパラメーター
	[SerializeField] List<Vector2> player_objects_position;
    /// <summary>
    /// Spawn points used instead when PlayerInterface reports story mode.
    /// </summary>
    [SerializeField] List<Vector2> player_objects_story_position;

    /// <summary>
    /// Instantiated per player in the lobby modes of SetPlayerDefault to hold the inactive player.
    /// </summary>
    [SerializeField] GameObject player_box_object;
    [SerializeField] GameObject player_object;
    /// <summary>
    /// Returned as is, or passed to SurvivalShopInterface.GetHokoridamaBig in survival mode.
    /// </summary>
    [SerializeField] GameObject hokoridama_object;

    /// <summary>
    /// Prefab for round drones and rescue drones; every drone spawn instantiates this with its own
    /// rotation.
    /// </summary>
    [SerializeField] GameObject Drone_object;

    [SerializeField] GameObject PickUpNotActiveParent;

    /// <summary>
    /// Waiting endless enemies are parented here while their respawn timer runs.
    /// </summary>
    [SerializeField] GameObject MobNotActiveParent;
    /// <summary>
    /// Added once per round in SetMobCircleCrashedObject.
    /// </summary>
    [SerializeField] GameObject MobCrashedObject;
    /// <summary>
    /// Added only when the hit id is the enemy id, as extra entries per round.
    /// </summary>
    [SerializeField] GameObject MobReturningObject;


    // 非アクティブパーティクル

    [SerializeField] GameObject IconEffect;

    static Vector2 sizeDelta_window;

    /// <summary>
    /// Found by child name in Start; icon and damage effects are parented here, crash and ghost
    /// effects under the object parent below.
    /// </summary>
    static GameObject Effect_canvas_parent;
    static GameObject Effect_object_parent;

    [SerializeField] GameObject CrashEffect;
    [SerializeField] GameObject GhostEffect;
    [SerializeField] GameObject DamageEffect;

    /// <summary>
    /// Holds the icon effect most recently taken from the pool; each call overwrites it.
    /// </summary>
    static GameObject spawned_Icon_effect;
    /// <summary>
    /// Holds the damage effect most recently taken; each SetDamageEffectObject call overwrites it.
    /// </summary>
    static GameObject spawned_damage_effect;

    void Awake()
    {
        // A later copy destroys its whole GameObject and returns, so it never replaces `instance`
        // and its Start never runs.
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

    // Start is called before the first frame update
    void Start()
    {
        // ターゲットオブジェクトから親オブジェクトを取得
        foreach (Transform child in instance.gameObject.transform)
        {
            // The parents must be found before the spawn loop below, because SetPlayerDefault
            // fills the effect pools and SetEffectDictionary reparents each effect under these
            // objects.
            if ("CanvasEffect_parent" == child.name){Effect_canvas_parent = child.gameObject;}
            if ("NotEnableEffect_parent" == child.name){Effect_object_parent = child.gameObject;}
        }

        // Cleared so the keys 0..n can be added again; Dictionary.Add throws on a key already
        // present.
        player_objects.Clear();

        List<Vector2> player_objects_position_store;
        player_objects_position_store = new List<Vector2>();

        // The story list replaces the normal one only for placement of spawned players here.
        if (PlayerInterface.GetStoryModeNow())
        {
            player_objects_position_store = instance.player_objects_story_position;
        }
        else
        {
            player_objects_position_store = instance.player_objects_position;
        }

        // プレイヤーの数だけ見る
        int Player_length;
        // In the tutorial every position entry gets a player; otherwise the player count is used,
        // so the chosen list needs at least that many entries or the indexer throws.
        if (PlayerInterface.IsTutorialNow())
        {
            Player_length = player_objects_position_store.Count;
        }
        else
        {
            Player_length = PlayerInterface.GetPlayerNumbers();
        }

        // プレイヤーをデフォルトの状態にする
        int player_count;
        for (player_count = 0; player_count < Player_length; player_count++)
        {
           // The loop index becomes the player number, so keys in player_objects run
           // 0..Player_length-1.
           SetPlayerDefault(player_count, player_objects_position_store[player_count]);
        }
        // Runs after all players exist so activation can be decided across the whole dictionary.
        SetSetingDefault();
    }

    // 自動で呼ばれる関数　1フレーム毎に呼び出される
    void Update()
    {
        // Called every frame; its return value is not used here.
        NewControllInterface.IsInputField();
    }

    // 物理演算によって呼び出される関数
    private void FixedUpdate()
    {
        // Each physics step subtracts Time.deltaTime from every waiting timer. Only the last
        // expired enemy in list order is chosen, and it is respawned after the loop, because
        // SetEndlessEnemySpawn removes it from enemy_spawns and removing inside the foreach would
        // throw. Example: with a 0.02 step and timers 0.01 and 0.015, both go below zero; the
        // second respawns this step and the first on the next.
        if (Dictionary_enemy_spawn_position.Count != 0)
        {
            GameObject spawner = null;
            foreach (GameObject waiting_enemy in enemy_spawns)
            {
                Dictionary_enemy_time[waiting_enemy] -= Time.deltaTime;
                if (Dictionary_enemy_time[waiting_enemy] < 0)
                {
                    spawner = waiting_enemy;
                }
            }
            if (spawner != null)
            {
                SetEndlessEnemySpawn(spawner);
            }
        }
    }

    /// <summary>
    /// Registers a bullet in the list and all five dictionaries at once. Add throws if the object
    /// is already registered, so each add needs a matching SetDeleteObjectStatus before it can be
    /// added again.
    /// </summary>
    public static void SetAddObjectStatus(GameObject bullet_object,Entity_Bullet_list.Param param,Rigidbody2D rigidbody ,bullet_control bullet_Control, BoxCollider2D BoxCollider2D ,SpriteRenderer SpriteRenderer)
    {
        object_list.Add(bullet_object);
        Dictionary_object_param.Add(bullet_object, param);
        Dictionary_object_rigidbody.Add(bullet_object, rigidbody);
        Dictionary_object_bullet_control.Add(bullet_object, bullet_Control);
        Dictionary_object_BoxCollider2D.Add(bullet_object, BoxCollider2D);
        Dictionary_object_SpriteRenderer.Add(bullet_object, SpriteRenderer);
    }

    /// <summary>
    /// Removing a key that is not present does nothing, so calling this twice is harmless.
    /// </summary>
    public static void SetDeleteObjectStatus(GameObject bullet_object)
    {
        object_list.Remove(bullet_object);
        Dictionary_object_param.Remove(bullet_object);
        Dictionary_object_rigidbody.Remove(bullet_object);
        Dictionary_object_bullet_control.Remove(bullet_object);
        Dictionary_object_BoxCollider2D.Remove(bullet_object);
        Dictionary_object_SpriteRenderer.Remove(bullet_object);
    }

    /// <summary>
    /// Linear search over object_list; the dictionaries hold the same keys.
    /// </summary>
    public static bool isInObjectList(GameObject bullet_object)
    {
        if (object_list.Contains(bullet_object))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Resets bullet and enemy registries and the mob and helper counters; player and effect
    /// registries are left as they are.
    /// </summary>
    public static void SetObjectStatusAllClear()
    {
        // リストをクリアする
        object_list.Clear();
        Dictionary_object_param.Clear();
        Dictionary_object_rigidbody.Clear();
        Dictionary_object_bullet_control.Clear();
        Dictionary_object_BoxCollider2D.Clear();
        Dictionary_object_SpriteRenderer.Clear();

        // 敵オブジェクトの初期化
        Enemy_objects.Clear();

        // 敵オブジェクトのスポーン
        enemy_spawns.Clear();
        Dictionary_enemy_spawn_position.Clear();
        Dictionary_enemy_time.Clear();

        // 一回消したときにすべての値をもどす
        mob_spawn_count = 0;
        helper_spawn_count_player = 0;
        helper_spawn_count_enemy = 0;
        // The player limit goes back to its default of 3; the enemy limit keeps whatever
        // SetHelperLimit last set.
        helper_spawn_count_limit_player = helper_spawn_count_limit_player_default;
    }

    /// <summary>
    /// This getter and the four below index the dictionaries directly and throw
    /// KeyNotFoundException for an object never registered or already deleted.
    /// </summary>
    public static Entity_Bullet_list.Param GetBulletParamFromDictionary(GameObject bullet_object)
    {
        return Dictionary_object_param[bullet_object];
    }

    public static Rigidbody2D GetBulletRigidbodyFromDictionary(GameObject bullet_object)
    {
        return Dictionary_object_rigidbody[bullet_object];
    }

    public static bullet_control GetBulletControlFromDictionary(GameObject bullet_object)
    {
        return Dictionary_object_bullet_control[bullet_object];
    }

    public static BoxCollider2D GetBulletBoxCollider2DFromDictionary(GameObject bullet_object)
    {
        return Dictionary_object_BoxCollider2D[bullet_object];
    }

    public static SpriteRenderer GetBulletSpriteRendererFromDictionary(GameObject bullet_object)
    {
        return Dictionary_object_SpriteRenderer[bullet_object];
    }

    public static bool IsPlatformObject(GameObject parent_object)
    {
        // The membership check runs first, so the lookup cannot throw for unregistered objects.
        if (isInObjectList(parent_object) && GetBulletControlFromDictionary(parent_object).IsStatic())
        {
            return true;
        }
        return false;
    }

    public static Dictionary<int,GameObject> GetPlayerObjectList()
    {
        return player_objects;
    }

    public static player_control GetPlayerControlFromDictionary(int number)
    {
        // `number` is a player key; the lookup throws if that key is absent, and in lobby modes
        // the stored value is a box object, which has no entry in Dictionary_player_control.
        return Dictionary_player_control[player_objects[number]];
    }

    public static player_function GetPlayerFunctionFromDictionary(int number)
    {
        // In lobby modes player_objects holds the box, not the player, so this returns null; a
        // missing player number still throws on player_objects[number].
        if (Dictionary_player_function.ContainsKey(player_objects[number]))
        {
            return Dictionary_player_function[player_objects[number]];
        }
        return null;
    }

    // マルチ戦闘中かどうかを取得する
    public static bool IsStoryMulti()
    {
        // True exactly when the stage's fixed enemy list is empty, so the stage consists only of
        // its mob list.
        if(SceneManagementInterface.GetEnemyStageNowParam().list.Count != 0)
        {
            return false;
        }
        return true;
    }

    // マルチ戦闘中かどうかを取得する
    public static bool IsStoryMultiAndBoss()
    {
        // True only when the stage has both fixed enemies and mobs.
        if (SceneManagementInterface.GetEnemyStageNowParam().list.Count == 0 || SceneManagementInterface.GetEnemyStageNowParam().mob_list.Count == 0)
        {
            return false;
        }
        return true;
    }

    // マルチ戦闘の敵の数を取得する
    public static int GetStoryMultiCount()
    {
       return SceneManagementInterface.GetEnemyStageNowParam().mob_list.Count;
    }

    // すべてのエネミーをスポーン
    // (mode)デフォルトセットモードの状態
    public static void SetSpawnEnemyDefault()
    {
        // The fixed list goes first with a null key, so each entry takes the default branch. The
        // mob list is then spawned as MULTIPIE when the fixed list is empty, or as ENDLESS
        // otherwise.
        SetSpawnEnemySetting(SceneManagementInterface.GetEnemyStageNowParam().list);

        if (IsStoryMulti())
        {
            SetSpawnEnemySetting(SceneManagementInterface.GetEnemyStageNowParam().mob_list, "MULTIPIE");
        }
        else
        {
            SetSpawnEnemySetting(SceneManagementInterface.GetEnemyStageNowParam().mob_list, "ENDLESS");
        }
    }

    private static void SetSpawnEnemySetting(List<Enemy_Stage_List.Param> spawn_list, string mob_key = null)
    {
        // A null or unknown key and "ENDLESS" spawn the whole list; "MULTIPIE" spawns only the
        // stage's FirstSpawnCount entries. Example: 5 mobs and FirstSpawnCount 2 spawn indices 0
        // and 1, leaving mob_spawn_count at 2 for SetEnemySpawnMultipie.
        switch (mob_key)
        {
            default:
                SetEnemyAllSpawn(spawn_list, spawn_list.Count);
                break;
            case "ENDLESS":
                SetEnemyAllSpawn(spawn_list,spawn_list.Count, mob_key);
                break;
            case "MULTIPIE":
                SetEnemyAllSpawn(spawn_list, SceneManagementInterface.GetEnemyStageNowParam().FirstSpawnCount, mob_key);
                break;
        }
    }

    private static void SetEnemyAllSpawn(List<Enemy_Stage_List.Param> spawn_list, int spawn_count, string mob_key = null)
    {
        // Spawns indices 0..spawn_count-1 in order; spawn_count must not exceed the list size.
        for (int i = 0; i < spawn_count; i++)
        {
            SetEnemySpawnFromList(spawn_list, i, mob_key);
        }
    }

    private static void SetEnemySpawnFromList(List<Enemy_Stage_List.Param> spawn_list, int spawn_number, string mob_key = null)
    {
        // Placed at the entry's SpawnPoint using the prefab's rotation.
        GameObject Enemy_object = Instantiate(spawn_list[spawn_number].EnemyObject, spawn_list[spawn_number].SpawnPoint, spawn_list[spawn_number].EnemyObject.transform.rotation);

        // Move type is set only when an Enemy_control is present.
        if (Enemy_object.GetComponent<Enemy_control>())
        {
            Enemy_object.GetComponent<Enemy_control>().SetDefaultMoveType(PlayerInterface.GetEnemyId());
        }

        // Copying the prefab name drops the "(Clone)" suffix Instantiate adds.
        Enemy_object.name = spawn_list[spawn_number].EnemyObject.name;

        // A null key, as the fixed list has, takes the default branch and gets its sheet number.
        {
            switch (mob_key)
            {
                case "ENDLESS":
                    // Both mob branches need a child named "back_enemy_function" with
                    // enemy_child_unstable; GetMobEnemyChildScript returns null otherwise and the
                    // call throws.
                    GetMobEnemyChildScript(Enemy_object).SetChildEnemyMode(enemy_child_unstable.NOW_ENEMY_MODE.ENDLESS, 0f);
                    break;
                case "MULTIPIE":
                    GetMobEnemyChildScript(Enemy_object).SetChildEnemyMode(enemy_child_unstable.NOW_ENEMY_MODE.MULTIPIE, ScoreInterface.GetDefaultStoryMultipie(SceneManagementInterface.GetEnemyStageNowParam().mob_list.Count));
                    // Counts MULTIPIE spawns, so it always equals the index of the next mob to
                    // spawn.
                    mob_spawn_count++;
                    break;
                default:
                    // シートを取得する
                    Enemy_object.GetComponent<Enemy_control>().SetSheetDefaultNumber(spawn_number);
                    break;
            }
        }

        AddEnemyObjectList(Enemy_object);
    }

    // 敵をスポーンする
    public static void SetSurvivalEnemySpawn(GameObject enemyobject,Vector3 spawn_position,float mob_life = 0f)
    {
        // Spawns one enemy at a given point and adds it to the live enemy list.
        GameObject Enemy_object = Instantiate(enemyobject, spawn_position, enemyobject.transform.rotation);

        // Objects without Enemy_parent_control are assumed to carry Enemy_control.
        if (Enemy_object.GetComponent<Enemy_parent_control>() == null)
        {
            Enemy_object.GetComponent<Enemy_control>().SetDefaultMoveType(PlayerInterface.GetEnemyId());
        }

        Enemy_object.name = enemyobject.name;

        // A positive life switches the mob child into SURVIVAL mode with that life; the default 0
        // leaves its mode untouched.
        if (mob_life > 0f)
        {
            GetMobEnemyChildScript(Enemy_object).SetChildEnemyMode(enemy_child_unstable.NOW_ENEMY_MODE.SURVIVAL, mob_life);
        }

        AddEnemyObjectList(Enemy_object);
    }

    public static void SetEnemySpawnMultipie()
    {
        // Spawns the next mob in list order; once every mob has been spawned further calls do
        // nothing.
        if (mob_spawn_count < SceneManagementInterface.GetEnemyStageNowParam().mob_list.Count)
        {
            SetEnemySpawnFromList(SceneManagementInterface.GetEnemyStageNowParam().mob_list, mob_spawn_count, "MULTIPIE");
        }
    }

    public static void SetHelperSpawn(int player_id,GameObject spawn_helper,Vector3 spawn_point)
    {
        // ヘルパーがスポーンする
        GameObject Enemy_object = Instantiate(spawn_helper, spawn_point, spawn_helper.transform.rotation);
        Enemy_object.GetComponent<Enemy_control>().SetDefaultMoveType(player_id);

        Enemy_object.name = spawn_helper.name;

        // Every child with this name, not only the first, gets HELPER mode and the owner's id.
        foreach (Transform child in Enemy_object.transform)
        {
            if (child.name == "back_enemy_function")
            {
                enemy_child_unstable enemy_child_function = child.GetComponent<enemy_child_unstable>();
                enemy_child_function.SetChildEnemyMode(enemy_child_unstable.NOW_ENEMY_MODE.HELPER, 0f);
                enemy_child_function.SetChildEnemyId(player_id);
            }
        }
    }
    /// <summary>
    /// The limit is stored per side, chosen by whether ID is the enemy id.
    /// </summary>
    public static void SetHelperLimit(int ID, int limit)
    {
        if (PlayerInterface.IsEnemyId(ID))
        {
            helper_spawn_count_limit_enemy = limit;
        }
        else
        {
            helper_spawn_count_limit_player = limit;
        }
    }

    /// <summary>
    /// No cap is applied here; callers are expected to check GetHelperSpawnEnable first.
    /// </summary>
    public static void SetHelperObject(int ID)
    {
        if (PlayerInterface.IsEnemyId(ID))
        {
            helper_spawn_count_enemy++;
        }
        else
        {
            helper_spawn_count_player++;
        }
    }

    /// <summary>
    /// No floor is applied, so extra calls drive the count below zero.
    /// </summary>
    public static void SetHelperDestroy(int ID)
    {
        if (PlayerInterface.IsEnemyId(ID))
        {
            helper_spawn_count_enemy--;
        }
        else
        {
            helper_spawn_count_player--;
        }
    }

    /// <summary>
    /// Remaining helper slots for the side of ID. Example: limit 3 and 1 helper give 2; the result
    /// turns negative when the count passes the limit.
    /// </summary>
    public static int GetHelperSpawnLimit(int ID)
    {
        if (PlayerInterface.IsEnemyId(ID))
        {
            return helper_spawn_count_limit_enemy - helper_spawn_count_enemy;
        }
        else
        {
            return helper_spawn_count_limit_player - helper_spawn_count_player;
        }
    }

    /// <summary>
    /// Spawning is allowed while the count stays below the limit. Example: 2 of 3 gives true, 3 of
    /// 3 gives false.
    /// </summary>
    public static bool GetHelperSpawnEnable(int ID)
    {
        if (PlayerInterface.IsEnemyId(ID))
        {
            if (helper_spawn_count_enemy >= helper_spawn_count_limit_enemy)
            {
                return false;
            }
        }
        else
        {
            if (helper_spawn_count_player >= helper_spawn_count_limit_player)
            {
                return false;
            }
        }
        return true;
    }

    public static List<GameObject> GetEnemyObjectList()
    {
        // Returns the live list itself, so changes by callers affect the shared registry.
        return Enemy_objects;
    }

    public static void RemoveEnemyObjectList(GameObject Enemy_object)
    {
        Enemy_objects.Remove(Enemy_object);
    }

    public static void AddEnemyObjectList(GameObject Enemy_object)
    {
        Enemy_objects.Add(Enemy_object);
    }

    public static void SetWarpObject(GameObject bullet_object)
    {
        // Only bullets whose sheet size is "XS" are moved back; other sizes are left where they
        // are.
        if(GetBulletParamFromDictionary(bullet_object).Size == "XS")
        {
            SetPositionWarpPoint(bullet_object);
        }
    }

    // ワープポイントに　戻す
    public static void SetWarpDroneObject(GameObject bullet_object)
    {
        // Rotation is reset before the drone picks the object up at the warp point.
        bullet_object.transform.rotation = Quaternion.identity;
        SetSpawnRoundDroneObject(bullet_object, GetPositionWarpPoint(bullet_object));
    }

    // ワープポイントに　戻す
    private static void SetPositionWarpPoint(GameObject bullet_object)
    {
        // 弾丸を戻す
        bullet_object.transform.position = GetPositionWarpPoint(bullet_object);
        // Velocity is cleared after the move so the bullet does not keep its old motion from the
        // warp point.
        GetBulletRigidbodyFromDictionary(bullet_object).velocity = Vector2.zero;
    }

    private static Vector3 GetPositionWarpPoint(GameObject bullet_object)
    {
        // The warp point keeps the fixed drone height and takes the bullet's original x, moved 5
        // units toward the center.
        return new Vector3(GetPositionXWarpPointPlus(GetBulletControlFromDictionary(bullet_object).Original_position.x), Drone_position_y, 0);
    }

    private static float GetPositionXWarpPointPlus(float position_x)
    {
        // 弾丸の位置を戻す
        if (position_x > 0)
        {
            return position_x - Drone_plus_position_x;
        }
        else
        {
            return position_x + Drone_plus_position_x;
        }
    }

    // ドローンをスポーンさせる
    public static void SetSpawnRoundDroneObject(GameObject Add_spawn_object, Vector3 Add_spawn_position, List<GameObject> Add_spawn_list = null)
    {
        // The order matters: the object is put into the carried state first, then moved onto the
        // drone, and only then handed to the drone, which registers it as the object to follow.
        GameObject spawn_object = Instantiate(instance.Drone_object, Add_spawn_position, instance.Drone_object.transform.rotation);
        // When a list is given, the object's Bullet_function spawn list is reset to it before
        // pickup.
        if(Add_spawn_list != null)
        {
            Add_spawn_object.GetComponent<Bullet_function>().ResetSpawnList(Add_spawn_list);
        }

        // オブジェクトをドローンの設定にする
        SetSpawnRoundDroneAddStutas(Add_spawn_object);

        // オブジェクトの位置をドローンの位置にする
        Add_spawn_object.transform.position = spawn_object.transform.position;

        // ドローンをデフォルトの状態にする -> 追跡対象の情報を登録する
        spawn_object.GetComponent<Round_drone_control>().SetRoundDroneDefault(Add_spawn_object);
    }

    // オブジェクトにドローンを捕まった状態を解く
    public static void SetCatchOutRoundDroneObject(GameObject catch_object)
    {
        //　オブジェクトのコントロールをOnにする
        // オブジェクトをプレイヤーでも動かして良いようにする
        GetBulletControlFromDictionary(catch_object).enabled = true;

        // ドローンとの接続を解除する
        GetBulletControlFromDictionary(catch_object).drone_joint_now = false;

        // 動かせる物体の設定にする
        GetBulletRigidbodyFromDictionary(catch_object).constraints = RigidbodyConstraints2D.None;
        GetBulletControlFromDictionary(catch_object).SetBecameObject();
        GetBulletControlFromDictionary(catch_object).SetBecameGravityDefault();
    }

    // ドローンに捕まった状態にする
    public static void SetSpawnRoundDroneAddStutas(GameObject Add_spawn_object)
    {
        // Reads bullet_control and Rigidbody2D straight from the object instead of the registries.
        bullet_control new_bullet_control = Add_spawn_object.GetComponent<bullet_control>();

        // オブジェクトを発射前の状態(静的なデフォルト状態の弾丸)にする
        new_bullet_control.SetDefault(false);

        // エンティティ情報を追加する
        new_bullet_control.SetAddCartridge();

        // オブジェクトのレイヤーを　オブジェクトにする
        Add_spawn_object.layer = LayerMask.NameToLayer("object");

        // オブジェクトの移動を0にして，動かなくする
        Add_spawn_object.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        // The flag is set before control is disabled; SetCatchOutRoundDroneObject clears it when
        // releasing.
        new_bullet_control.drone_joint_now = true;

        //　オブジェクトのコントロールをOffにする
        // オブジェクトをプレイヤーが動かせないように動かないようにする
        new_bullet_control.enabled = false;
    }

    // ドローンをスポーンさせる -> プレイヤーにセットする
    public static void SetSpawnPlayerRescueDroneObject(GameObject player_object)
    {
        // オブジェクトを設定し出現させる
        GameObject Add_spawn_object = Instantiate(instance.Drone_object, GetVectorPlayerRescuePoint(), instance.Drone_object.transform.rotation);

        // プレーヤー専用　復帰設定をする
        Add_spawn_object.GetComponent<Round_drone_control>().SetRescuePlayerDroneDefault(player_object);
    }

    public static Vector3 GetVectorPlayerRescuePoint()
    {
        // Random.Range with ints excludes the upper bound, so any index 0..Count-1 can be picked;
        // the x comes from the normal position list even in story mode, and the list must not be
        // empty.
        return new Vector3(instance.player_objects_position[Random.Range(0,instance.player_objects_position.Count)].x, Drone_position_y, 0);
    }

    // ドローンをスポーンさせる-> 敵にセットする
    public static void SetSpawnEnemyRescueDroneObject(GameObject Enemy_object)
    {
        // オブジェクトを設定し出現させる
        GameObject Add_spawn_object = Instantiate(instance.Drone_object, GetVectorEnemyRescuePoint(Enemy_object), instance.Drone_object.transform.rotation);

        // 敵専用　復帰設定をする
        Add_spawn_object.GetComponent<Round_drone_control>().SetRescueEnemyDroneDefault(Enemy_object);
    }

    /// <summary>
    /// Uses the enemy's spawn_position x shifted 5 toward the center, at the fixed drone height,
    /// the same rule as the bullet warp point.
    /// </summary>
    private static Vector3 GetVectorEnemyRescuePoint(GameObject Enemy_object)
    {
        return new Vector3(GetPositionXWarpPointPlus(Enemy_object.GetComponent<Enemy_control>().spawn_position.x), Drone_position_y, 0);
    }

    // 標準　ゲームオブジェクトをスポーンさせる
    public static void SetSpawnStandardObject(GameObject Add_spawn_object,Vector3 position)
    {
        // Spawned as a static default bullet, then its sound is set.
        GameObject spawn_object = Instantiate(Add_spawn_object, position, Add_spawn_object.transform.rotation);

        // 弾丸デフォルト
        spawn_object.GetComponent<bullet_control>().SetDefault(false);
        spawn_object.GetComponent<bullet_control>().SetBulletSound();
    }

    // 墜落した弾丸をスポーンさせる
    public static void SetSpawnCartridgeObjectCrash(int hit_id,GameObject Add_spawn_object,GameObject bullet_object, Vector3 position, Vector2 object_vel)
    {
        GameObject spawn_object = Instantiate(Add_spawn_object, position, Add_spawn_object.transform.rotation);
        // The dictionary lookups that follow need the new object to be registered by the time
        // SetCartridgeObjectDefault returns.
        SetCartridgeObjectDefault(spawn_object);

        // 墜落した弾丸の設定
        GetBulletControlFromDictionary(spawn_object).SetChangeCrash();

        // 前の弾丸のエネルギーを継承する
        // 回転速度の変更
        GetBulletControlFromDictionary(spawn_object).SetChangeVelocity(object_vel);
        // Torque is the product of the velocity components. Example: (3, -2) gives an impulse of
        // -6; a zero component gives no spin.
        GetBulletRigidbodyFromDictionary(spawn_object).AddTorque(object_vel.x * object_vel.y, ForceMode2D.Impulse);
    }

    /// <summary>
    /// Parks a defeated enemy for a timed respawn. The three Add calls throw if the enemy is
    /// already waiting, so an enemy must respawn through SetEndlessEnemySpawn before it can be
    /// queued again.
    /// </summary>
    public static void SetEndlessEnemyTimeSet(int player_id,GameObject Enemy_object,Vector3 spawn_position,float spawn_time)
    {
        enemy_spawns.Add(Enemy_object);
        Dictionary_enemy_spawn_position.Add(Enemy_object, spawn_position);
        Dictionary_enemy_time.Add(Enemy_object, spawn_time);

        // 敵リストから外す
        RemoveEnemyObjectList(Enemy_object);

        // 敵がやられたときの円形爆発スポーン
        SetMobCircleCrashedObject(player_id,Enemy_object);

        // Parenting under the inactive holder keeps the waiting enemy out of play until
        // FixedUpdate's timer runs out.
        Enemy_object.transform.SetParent(GetMobNotActiveParent().transform);
    }

    public static void SetEndlessEnemySpawn(GameObject Enemy_object)
    {
        // Reverses SetEndlessEnemyTimeSet: restores the stored position, drops all three waiting
        // entries, returns the enemy to the live list, resets its mob life, unparents it and
        // activates it.
        Enemy_object.transform.position = Dictionary_enemy_spawn_position[Enemy_object];
        enemy_spawns.Remove(Enemy_object);
        Dictionary_enemy_spawn_position.Remove(Enemy_object);
        Dictionary_enemy_time.Remove(Enemy_object);

        // 敵リストに加える
        AddEnemyObjectList(Enemy_object);

        // 敵のライフを戻す
        GetMobEnemyChildScript(Enemy_object).SetChildEnemyLifeReset();

        Enemy_object.transform.parent = null;
        Enemy_object.SetActive(true);
    }

    private static enemy_child_unstable GetMobEnemyChildScript(GameObject enemy_object)
    {
        // Returns the first direct child with this name; grandchildren are not searched, and null
        // comes back when none match.
        foreach (Transform child in enemy_object.transform)
        {
            if(child.name == "back_enemy_function")
            {
                return child.GetComponent<enemy_child_unstable>();
            }
        }
        return null;
    }

    public static GameObject GetMobNotActiveParent()
    {
        return instance.MobNotActiveParent;
    }

    /// <summary>
    /// Builds one list and fires it as a single "Fireworks" burst from the shooting object. Each of
    /// 4 rounds adds one crashed object; for the enemy id each round also adds
    /// GetIntCountChangeFunctionLimit returning objects. Example: limit 2 gives 4 × (1 + 2) = 12
    /// entries for the enemy, 4 for anyone else.
    /// </summary>
    public static void SetMobCircleCrashedObject(int player_id,GameObject shooting_object)
    {
        List<GameObject> summon_list;
        summon_list = new List<GameObject>();

        for (int i = 0; i < mob_crashed_count; i++)
        {
            summon_list.Add(instance.MobCrashedObject);

            // 当たったのが敵だったり — もしくは　通常エネミーだったら
            if (PlayerInterface.IsEnemyId(player_id))
            {
                for (int j = 0; j < ObjectFunctionInterface.GetIntCountChangeFunctionLimit(); j++)
                {
                    summon_list.Add(instance.MobReturningObject);
                }
            }
        }

        // 合計で攻撃する
        ObjectFunctionInterface.SetSpawnAllBullet(player_id, shooting_object, summon_list, Vector2.zero, "Fireworks", 0f, null);
    }

    // ゲームオブジェクトをアクティブにする　もしくは　スポーンさせる
    // その後移動方向を加速して取得する
    public static void SetSpawnCartridgeObject(GameObject Add_spawn_object, Vector3 position)
    {
        // Same as SetCartridgeObjectDefault on a fresh copy of the prefab.
        SetCartridgeObjectDefault(Instantiate(Add_spawn_object, position, Add_spawn_object.transform.rotation));
    }

    /// <summary>
    /// Resets the object to a static default bullet, then marks it as an added spawn.
    /// </summary>
    public static void SetCartridgeObjectDefault(GameObject Add_spawn_object)
    {
        // 弾丸デフォルト
        bullet_control new_bullet_control = Add_spawn_object.GetComponent<bullet_control>();
        new_bullet_control.SetDefault(false);

        // 弾丸デフォルト
        new_bullet_control.SetChangeAddSpawn();
    }

    // 武器プレイヤーをスポーンさせる
    public static void SetSpawnPickUpObject(int ID, GameObject player_object, GameObject Add_spawn_object, player_function player_func, string enemy_Pattern = null)
    {
        GameObject spawn_object = Instantiate(Add_spawn_object, player_object.transform.position, player_object.transform.rotation);
        spawn_object.name = Add_spawn_object.name;

        bullet_control bullet_control = spawn_object.GetComponent<bullet_control>();

        // デフォルトの状態を表す
        bullet_control.SetDefault(enemy_Pattern != null);

        //　敵とのピックアップならば
        if (enemy_Pattern != null)
        {
            // 墜落した弾丸の設定
            bullet_control.SetChangeCrash();

            // 追加機能付きピックアップオブジェクトの変化及び追加
            switch (enemy_Pattern)
            {
                // 敵から追尾機能付きのピックアップオブジェクト
                case "StraightBodyAttack":
                // Both body-attack patterns copy the source object's scale and bind the pickup's
                // Bullet_function to it.
                case "BodyAttack":

                    // 同じ大きさにする
                    spawn_object.gameObject.transform.localScale = player_object.transform.localScale;
                    spawn_object.GetComponent<Bullet_function>().SetEnemyBodyAttack(player_object);
                    break;

                case "Helper":
                    // Counts the helper for the side of ID directly, with the same effect as
                    // SetHelperObject; no limit is checked.
                    if(PlayerInterface.IsEnemyId(ID))
                    {
                        helper_spawn_count_enemy++;
                    }
                    else
                    {
                        helper_spawn_count_player++;
                    }
                    break;
            }

            PickUpInterface.SetPickUpObjectNotActive(spawn_object);
            player_func.SetPickUpObject(ID, spawn_object);
        }
        //プレイヤーとのピックアップならば
        else
        {
            PickUpInterface.SetPickUpObjectNotActive(spawn_object);
            player_func.SetPickUpObject(ID, spawn_object);
        }
    }

    // プレーヤーをデフォルトの状態にする プレヤー情報 -> 辞書に追加
    private static void SetPlayerDefault(int number, Vector2 spawn_pos)
    {
        // Spawned at zero and then moved; the copied name drops "(Clone)". Component lookups are
        // registered keyed by the player object itself.
        GameObject player = Instantiate(instance.player_object, Vector2.zero, instance.player_object.transform.rotation);
        player.name = instance.player_object.name;
        player.transform.position = spawn_pos;

        // オブジェクト側に番号を与える(ゲームシート関係上　プレーヤー0~3は固定)
        player.GetComponent<player_control>().SetDefaultContorol(number);
        // These three Adds throw if the same player object is registered twice; each call creates
        // a new object, so keys do not collide.
        Dictionary_player_function.Add(player, player.GetComponent<player_function>());
        Dictionary_player_control.Add(player, player.GetComponent<player_control>());
        Dictionary_player_audio.Add(player, player.GetComponent<AudioSource>());

        // プレイヤーモード別
        switch (PlayerInterface.GetPlayMode())
        {
            // プレイ時
            case PlayerInterface.NOW_MODE.Battle:
            case PlayerInterface.NOW_MODE.Story:
            case PlayerInterface.NOW_MODE.Ending:
            case PlayerInterface.NOW_MODE.Survival:
            case PlayerInterface.NOW_MODE.SurvivalShop:
            case PlayerInterface.NOW_MODE.SurvivalEnding:
                // In play modes the player itself is stored under its number; modes not listed in
                // this switch add nothing to player_objects.
                player_objects.Add(number, player);
                break;
            // ロビー時
            case PlayerInterface.NOW_MODE.Title:
            case PlayerInterface.NOW_MODE.Debug:
            case PlayerInterface.NOW_MODE.Tutorial:
            case PlayerInterface.NOW_MODE.Collection:
                // In lobby modes a box is placed at the normal position for this number, the
                // player is hidden and given to the box, and the box takes the player's slot in
                // player_objects.
                GameObject box_object = Instantiate(instance.player_box_object, Vector2.zero, instance.player_box_object.transform.rotation);
                box_object.transform.position = instance.player_objects_position[number];
                box_object.GetComponent<player_box_control>().SetDefault(number,player);

                //プレヤーを非アクティブにする
                player.SetActive(false);

                //ボックスに　入った状態を作る
                player_objects.Add(number, box_object);

                break;
        }

        // アイコンエフェクト -> 一番手前　弾丸のエフェクト -> プレイヤーの上に
        SetEffectNumbers(instance.IconEffect);

        // 弾丸衝突時のエフェクト -> プレイヤー色と同じにしたい　-> うしろ
        SetEffectNumbers(instance.CrashEffect);

        // 弾丸ゴーストエフェクト
        SetEffectNumbers(instance.GhostEffect);

        // 体力減少時のエフェクト
        SetEffectNumbers(instance.DamageEffect);
    }

    // プレイヤー人数の初期化
    // 外部から呼び出し　再度機能を付加させる
    public static void SetSetingDefault()
    {
        int player_count;
        player_count = 0;

        // 辞書を読み込みながら　プレイヤー人数に合わせてアクティブを切り替える
        foreach (KeyValuePair<int, GameObject> player_ID in player_objects)
        {
            // プレイヤー人数に合わせて　読み込んだものをアクティブにする
            if (player_count < PlayerInterface.GetPlayerNumbers())
            {
                player_ID.Value.SetActive(true);

                // タグがプレイヤーならば再度機能を付加させる
                if (IsPlayerSetting(player_ID.Value))
                {
                    Dictionary_player_function[player_ID.Value].SetDefaultFunction(player_ID.Key);
                }
            }
            else
            {
                player_ID.Value.SetActive(false);
            }
            player_count++;
        }
    }

    // 練習モード中のプレイヤー復帰
    // ポイント獲得時のプレイヤー復帰
    public static void SetOpenPlayer(int ID,GameObject child_object)
    {
        child_object.transform.parent = null;
        child_object.SetActive(true);
        child_object.GetComponent<player_control>().SetJump(0f);
        player_objects[ID] = child_object;

        // 再度機能を付加させる
        Dictionary_player_function[child_object].SetDefaultFunction(ID);
    }

    public static void SetPlayerFromBox(GameObject shoot,GameObject player,int playerID)
    {
        // `shoot` must be registered. The x force is an int from -10 to 9 because the int overload
        // of Random.Range excludes the upper bound; the y force is always 10.
        GetBulletControlFromDictionary(shoot).SetShootingDefault(playerID, player);
        GetBulletControlFromDictionary(shoot).SetChangeFunctionMode(bullet_control.NOW_FUNCTION_MODE.Scat);
        GetBulletControlFromDictionary(shoot).SetShootingForce(new Vector2(Random.Range(-10, 10), 10));
    }

    //プレイヤーの機能があるかどうかをみる
    public static bool IsPlayerSetting(GameObject player_object)
    {
        // Only the tag is checked; boxes and other objects return false.
        if (player_object.tag == "Player")
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    // ほこりだまオブジェクトを取得する
    public static GameObject GetHokoridamaObject()
    {
        // サバイバルモードならば　大きいものを使う
        if (PlayerInterface.IsPlaySurvivalMode())
        {
            // Survival mode passes the prefab through SurvivalShopInterface; every other mode gets
            // the prefab itself.
            return SurvivalShopInterface.GetHokoridamaBig(instance.hokoridama_object);
        }

        return instance.hokoridama_object;
    }

    // エフェクトを指定の数だけ生成する
    private static void SetEffectNumbers(GameObject Instance_effect)
    {
        // Instantiating under instance.transform is temporary; SetEffectDictionary reparents each
        // copy by kind.
        for (int i = 0; i < effect_spawned; i++)
        {
            GameObject effect = Instantiate(Instance_effect, instance.transform);
            effect.name = Instance_effect.name;
            SetEffectDictionary(effect);
        }
    }

    // エフェクトをリストと辞書に登録し　親オブジェクトを設定する
    private static void SetEffectDictionary(GameObject effect)
    {
        // The kind is recognised only by name, which works because callers copy the prefab name
        // onto each effect; a name matching none of the four registers nothing and is left under
        // instance.transform.
        if (effect.name == instance.IconEffect.name)
        {
            IconEffects.Add(effect);
            Dictionary_IconEffects_script.Add(effect, effect.GetComponent<Canvas_bullet_Icon_effect>());
            Dictionary_IconEffects_position_script.Add(effect, effect.GetComponent<Canvas_effect_position>());
            effect.transform.SetParent(Effect_canvas_parent.transform);
        }
        if (effect.name == instance.CrashEffect.name)
        {
            OutlineEffects.Add(effect);
            Dictionary_OutlineEffects_script.Add(effect, effect.GetComponent<Effect_outline>());
            effect.transform.SetParent(Effect_object_parent.transform);
        }
        if (effect.name == instance.GhostEffect.name)
        {
            GhostEffects.Add(effect);
            Dictionary_GhostEffects_SpriteGhostTrailRenderer.Add(effect, effect.GetComponent<ActionCode2D.Renderers.SpriteGhostTrailRenderer>());
            effect.transform.SetParent(Effect_object_parent.transform);
        }
        if (effect.name == instance.DamageEffect.name)
        {
            DamageEffects.Add(effect);
            Dictionary_DamageEffects_position_script.Add(effect, effect.GetComponent<Canvas_effect_position>());
            Dictionary_DamageEffects_script.Add(effect, effect.GetComponent<Canvas_player_damage_effect>());
            effect.transform.SetParent(Effect_canvas_parent.transform);
        }
    }

    // 新しくエフェクトを生成する
    private static GameObject GetEmptyEffect(GameObject Instance_effect)
    {
        // Used only when the pool has no inactive effect; the new effect is added to its pool
        // before being returned.
        GameObject effect = Instantiate(Instance_effect, instance.transform);
        effect.name = Instance_effect.name;
        SetEffectDictionary(effect);
        return effect;
    }

    // 非アクティブのエフェクトを探す　無ければ生成する
    private static GameObject GetUnEnableEffect(GameObject Instance_effect, List<GameObject> spawn_list)
    {
        // Returns the first entry, in list order, that still exists and is inactive in the
        // hierarchy; destroyed entries compare equal to null under Unity and are skipped. The pool
        // grows only when every entry is in use.
        GameObject unenable_effect = null;
        for (int i = 0; i < spawn_list.Count; i++)
        {
            if (spawn_list[i] != null && !spawn_list[i].activeInHierarchy)
            {
                unenable_effect = spawn_list[i];
                break;
            }
        }

        if (unenable_effect != null)
        {
            return unenable_effect;
        }
        return GetEmptyEffect(Instance_effect);
    }

    // 弾丸ゴーストエフェクト
    public static GameObject GetGhostEffectObject(int ID, GameObject shoot_object)
    {
        // The shot must be registered, since its SpriteRenderer comes from the registry; the trail
        // is set up before the effect is activated.
        GameObject effect = GetUnEnableEffect(instance.GhostEffect, GhostEffects);
        SetEffectPosition(effect, shoot_object);
        Dictionary_GhostEffects_SpriteGhostTrailRenderer[effect].SetGhostSpriteImage(GetBulletSpriteRendererFromDictionary(shoot_object));
        Dictionary_GhostEffects_SpriteGhostTrailRenderer[effect].OnEnable_(ID);
        effect.SetActive(true);
        return effect;
    }

    // 弾丸のアウトラインエフェクト
    public static GameObject GetOutlineEffectObject(int ID, GameObject shoot_object, SpriteRenderer sprite, string effect_mode)
    {
        GameObject effect = GetUnEnableEffect(instance.CrashEffect, OutlineEffects);
        SetEffectPosition(effect, shoot_object);

        // The mode string picks the color; any other string leaves the colors unset but the effect
        // is still attached and activated.
        switch (effect_mode)
        {
            case "crash":
                Dictionary_OutlineEffects_script[effect].SetEffectCrashColor(ID, shoot_object, sprite);
                break;
            case "bullet":
                Dictionary_OutlineEffects_script[effect].SetEffectPlayerColor(ID, shoot_object, sprite);
                break;
            case "bullet_sub":
                Dictionary_OutlineEffects_script[effect].SetEffectSubPlayerColor(ID, shoot_object, sprite);
                break;
        }

        effect.SetActive(true);
        return effect;
    }

    // エフェクトを弾丸に追従させる
    private static void SetEffectPosition(GameObject effect_object, GameObject shoot_object)
    {
        // Parenting to the shot makes the effect follow it; position and rotation are copied so it
        // starts aligned.
        effect_object.transform.parent = shoot_object.transform;
        effect_object.transform.position = shoot_object.transform.position;
        effect_object.transform.eulerAngles = shoot_object.transform.eulerAngles;
    }

    // アイコンエフェクト
    public static GameObject GetIconEffectObjectInPlayer(GameObject shoot_object)
    {
        // Positions the icon at the shot and sets its image before activating it.
        spawned_Icon_effect = GetUnEnableEffect(instance.IconEffect, IconEffects);
        Dictionary_IconEffects_position_script[spawned_Icon_effect].SetBulletObjectPosition(shoot_object);
        Dictionary_IconEffects_script[spawned_Icon_effect].SetBulletObjectIcon(shoot_object);
        spawned_Icon_effect.SetActive(true);
        return spawned_Icon_effect;
    }

    /// <summary>
    /// Only repositions an icon already taken from the pool; nothing is activated.
    /// </summary>
    public static void SetIconEffectObjectInBullet(GameObject shoot_object, GameObject effect)
    {
        Dictionary_IconEffects_position_script[effect].SetBulletObjectPosition(shoot_object);
    }

    // 体力減少時のエフェクト
    public static void SetDamageEffectObject(GameObject player_object, int ID, float damage, float angle, NOW_EFFECT_MODE effect_mode, Sprite bullet_sprite)
    {
        // Damage, Laser and Circle follow the player through SetBulletObjectPosition, while
        // KnockBack uses SetBulletObjectFix. Else matches no case and shows nothing.
        switch (effect_mode)
        {
            case NOW_EFFECT_MODE.Damage:
            case NOW_EFFECT_MODE.Laser:
            case NOW_EFFECT_MODE.Circle:
                spawned_damage_effect = GetUnEnableEffect(instance.DamageEffect, DamageEffects);
                Dictionary_DamageEffects_position_script[spawned_damage_effect].SetBulletObjectPosition(player_object);
                Dictionary_DamageEffects_script[spawned_damage_effect].SetEffectDefault(ID, damage, angle, effect_mode, bullet_sprite);
                spawned_damage_effect.SetActive(true);
                break;
            case NOW_EFFECT_MODE.KnockBack:
                spawned_damage_effect = GetUnEnableEffect(instance.DamageEffect, DamageEffects);
                Dictionary_DamageEffects_position_script[spawned_damage_effect].SetBulletObjectFix(player_object);
                Dictionary_DamageEffects_script[spawned_damage_effect].SetEffectDefault(ID, damage, angle, effect_mode, bullet_sprite);
                spawned_damage_effect.SetActive(true);
                break;
        }
    }

    public static void SetEffectGhostOff(GameObject effect_object)
    {
        // Turns the trail off and moves the effect back under the object parent, but leaves it
        // active; objects not in the ghost pool are ignored.
        foreach (GameObject ghost_effect in GhostEffects)
        {
            if (ghost_effect == effect_object)
            {
                Dictionary_GhostEffects_SpriteGhostTrailRenderer[effect_object].OnDisable_();
                effect_object.transform.parent = Effect_object_parent.transform;
            }
        }
    }

    /// <summary>
    /// Only reparents when the object is in the given list; activation is left to the caller.
    /// </summary>
    public static void SetEffectCrashOff(GameObject effect_object, List<GameObject> effectlist)
    {
        foreach (GameObject crash_effect in effectlist)
        {
            if (crash_effect == effect_object)
            {
                effect_object.transform.parent = Effect_object_parent.transform;
            }
        }
    }

    /// <summary>
    /// Deactivates the effect only when it is in the given list, which returns it to the pool for
    /// GetUnEnableEffect.
    /// </summary>
    public static void SetEffectCanvasOff(GameObject effect_object, List<GameObject> effectlist)
    {
        foreach (GameObject canvas_effect in effectlist)
        {
            if (canvas_effect == effect_object)
            {
                effect_object.SetActive(false);
            }
        }
    }

    // 弾丸が当たったときのエフェクト
    public static void SetEffectFromBullet(int BulletID, GameObject hit_player_object, GameObject bullet_object, float Attack_point)
    {
        // Reads Rigidbody2D and SpriteRenderer straight from the bullet, so the bullet need not be
        // registered.
        Vector3 bullet_velocity = bullet_object.GetComponent<Rigidbody2D>().velocity;
        Sprite bullet_sprite = bullet_object.GetComponent<SpriteRenderer>().sprite;
        // The hit angle is the velocity direction in degrees. Example: velocity (0, -5) gives -90,
        // and zero velocity gives 0.
        float angle = Mathf.Atan2(bullet_velocity.y, bullet_velocity.x) * Mathf.Rad2Deg;
        float damage = Mathf.Abs(Attack_point);

        // A negative attack value turns the damage effect by 90 degrees; the laser effect is
        // always turned by 90. The shown amount is the absolute value.
        if (Attack_point < 0f)
        {
            SetDamageEffectObject(hit_player_object, BulletID, damage, angle + 90f, NOW_EFFECT_MODE.Damage, bullet_sprite);
        }
        else
        {
            SetDamageEffectObject(hit_player_object, BulletID, damage, angle, NOW_EFFECT_MODE.Damage, bullet_sprite);
        }
        SetDamageEffectObject(hit_player_object, BulletID, damage, angle + 90f, NOW_EFFECT_MODE.Laser, bullet_sprite);

        // 攻撃力に応じて　カメラ　時間　音を変える
        string power_key = ObjectFunctionInterface.GetStringAttackPowerToKey(damage);
        ObjectFunctionInterface.SetCameraShake(power_key);
        TimeInterface.SetSlowTimeStart(power_key);
        AudioInterface.SetSoundBulletHit(AudioInterface.GetAddedAudioSource(), power_key);

        // プレイヤーならばノックバックさせる
        if (IsPlayer(hit_player_object) && ObjectFunctionInterface.GetHitObjectKnockBackTime(power_key) != 0f)
        {
            GetPlayerControlFromDictionary(GetPlayerID(hit_player_object)).SetKnockBackForce(ObjectFunctionInterface.GetHitObjectKnockBackPower(power_key, bullet_velocity));
            GetPlayerControlFromDictionary(GetPlayerID(hit_player_object)).SetKnockBackConfig(bullet_sprite, damage, power_key);
        }
    }

    // ドローン救出時のショック
    public static void SetEffectFromRescueShock(int player_id, Entity_Bullet_list.Param param, GameObject drone_object, GameObject catch_object, float player_rescue_damage)
    {
        // No shock while the player's motivation reset is running. In survival the shop parameter
        // adjusts the damage, and in survival shop mode it is zeroed. The hit is scored for
        // player_id and then shown as an enemy-id hit from the drone.
        if (!GetPlayerFunctionFromDictionary(player_id).IsPlayerMotivationResetNow())
        {
            float rescue_damage = player_rescue_damage;
            if (PlayerInterface.IsPlaySurvivalMode())
            {
                rescue_damage = SurvivalShopInterface.GetPlusParam(rescue_damage, "Rescue_shock_DOWN");
                if (PlayerInterface.IsPlaySurvivalShopMode())
                {
                    rescue_damage = 0f;
                }
            }

            ScoreInterface.SetBulletDamage(player_id, param, rescue_damage, null);
            SetEffectFromBullet(PlayerInterface.GetEnemyId(), catch_object, drone_object, rescue_damage);
            TimeInterface.SetSlowTimeStart("M");
        }
    }

    public static void SetKnockBackEffectFromPlayer(int BulletID, GameObject hit_player_object, Sprite bullet_sprite, float Attack_point)
    {
        // The effect angle is a random float from 0 to 180.
        SetDamageEffectObject(hit_player_object, BulletID, Attack_point, Random.Range(0f, 180f), NOW_EFFECT_MODE.KnockBack, bullet_sprite);
    }

    public static void SetCircleEffectFromUnstable(int BulletID, GameObject hit_player_object, Sprite bullet_sprite)
    {
        // Damage and angle are zero; only the Circle visual is shown.
        SetDamageEffectObject(hit_player_object, BulletID, 0f, 0f, NOW_EFFECT_MODE.Circle, bullet_sprite);
    }

    public static GameObject GetPickUpNotActiveParent()
    {
        return instance.PickUpNotActiveParent;
    }

    // パーティクル指定
    public enum NOW_EFFECT_MODE
    {
        Damage,
        Laser,
        KnockBack,
        Circle,
        Else,
    }

    /// <summary>
    /// Fixed height for every drone spawn, warp point and rescue point.
    /// </summary>
    static float Drone_position_y = 25f;

    /// <summary>
    /// Horizontal shift toward the center applied by GetPositionXWarpPointPlus.
    /// </summary>
    static float Drone_plus_position_x = 5f;

    /// <summary>
    /// Rounds per crash burst in SetMobCircleCrashedObject.
    /// </summary>
    static int mob_crashed_count = 4;
    /// <summary>
    /// Index of the next MULTIPIE mob; reset to 0 by SetObjectStatusAllClear.
    /// </summary>
    static int mob_spawn_count = 0;

    static int helper_spawn_count_player = 0;
    /// <summary>
    /// Each side allows 3 helpers until SetHelperLimit changes it.
    /// </summary>
    static int helper_spawn_count_limit_player = 3;
    static int helper_spawn_count_limit_player_default = 3;
    static int helper_spawn_count_enemy = 0;
    static int helper_spawn_count_limit_enemy = 3;
    static int helper_spawn_count_limit_enemy_default = 3;

    //パーティクルリスト　and 辞書リスト
    public static List<GameObject> IconEffects = new List<GameObject>();
    static Dictionary<GameObject, Canvas_bullet_Icon_effect> Dictionary_IconEffects_script = new Dictionary<GameObject, Canvas_bullet_Icon_effect>();
    static Dictionary<GameObject, Canvas_effect_position> Dictionary_IconEffects_position_script = new Dictionary<GameObject, Canvas_effect_position>();

    public static List<GameObject> OutlineEffects = new List<GameObject>();
    static Dictionary<GameObject, Effect_outline> Dictionary_OutlineEffects_script = new Dictionary<GameObject, Effect_outline>();

    /// <summary>
    /// Copies of each effect created per player at startup.
    /// </summary>
    static int effect_spawned = 1;

    public static List<GameObject> GhostEffects = new List<GameObject>();
    static Dictionary<GameObject, ActionCode2D.Renderers.SpriteGhostTrailRenderer> Dictionary_GhostEffects_SpriteGhostTrailRenderer = new Dictionary<GameObject, ActionCode2D.Renderers.SpriteGhostTrailRenderer>();

    public static List<GameObject> DamageEffects = new List<GameObject>();
    static Dictionary<GameObject, Canvas_player_damage_effect> Dictionary_DamageEffects_script = new Dictionary<GameObject, Canvas_player_damage_effect>();
    static Dictionary<GameObject, Canvas_effect_position> Dictionary_DamageEffects_position_script = new Dictionary<GameObject, Canvas_effect_position>();

    // リストプレイヤーリストや，エフェクトリスト
    //プレイヤーリスト
    static Dictionary<int, GameObject> player_objects = new Dictionary<int, GameObject>();

    /// <summary>
    /// Keyed by the player object, never by the box, so lookups through a box slot fail.
    /// </summary>
    static Dictionary<GameObject, player_control> Dictionary_player_control = new Dictionary<GameObject, player_control>();
    static Dictionary<GameObject, player_function> Dictionary_player_function = new Dictionary<GameObject, player_function>();
    static Dictionary<GameObject, AudioSource> Dictionary_player_audio = new Dictionary<GameObject, AudioSource>();

    // オブジェクトリストの状態を管理
    static List<GameObject> object_list = new List<GameObject>();
    static Dictionary<GameObject, Entity_Bullet_list.Param> Dictionary_object_param = new Dictionary<GameObject, Entity_Bullet_list.Param>();
    static Dictionary<GameObject, Rigidbody2D> Dictionary_object_rigidbody = new Dictionary<GameObject, Rigidbody2D>();
    static Dictionary<GameObject, bullet_control> Dictionary_object_bullet_control = new Dictionary<GameObject, bullet_control>();
    static Dictionary<GameObject, BoxCollider2D> Dictionary_object_BoxCollider2D = new Dictionary<GameObject, BoxCollider2D>();
    static Dictionary<GameObject, SpriteRenderer> Dictionary_object_SpriteRenderer = new Dictionary<GameObject, SpriteRenderer>();

    // 敵の状態を管理
    static List<GameObject> Enemy_objects = new List<GameObject>();
    /// <summary>
    /// Enemies waiting to respawn; the two dictionaries below hold their position and remaining
    /// time under the same keys.
    /// </summary>
    static List<GameObject> enemy_spawns = new List<GameObject>();
    static Dictionary<GameObject, Vector3> Dictionary_enemy_spawn_position = new Dictionary<GameObject, Vector3>();
    static Dictionary<GameObject, float> Dictionary_enemy_time = new Dictionary<GameObject, float>();

    /// <summary>
    /// Without a collider, the given id is returned unchanged. Otherwise the collider's transform
    /// is mapped to its player through PlayerInterface, giving -1 when no player matches.
    /// </summary>
    public static int GetHitID(Collider2D collider = null,int player_id = 0)
    {
        if(collider == null)
        {
            return player_id;
        }
        return GetPlayerID(PlayerInterface.GetCoreToPlayer(collider.transform));
    }

    // プレヤー番号を返却する
    public static int GetPlayerID(GameObject player_object)
    {
        // Uses the loop index as the key, so this relies on keys 0..Count-1 as Start creates them;
        // returns the first matching number, or -1 when none match.
        for(int i = 0; i < player_objects.Count; i++)
        {
            if(player_objects[i] == player_object)
            {
                return i;
            }
        }
        // プレヤー番号が存在しない
        return -1;
    }

    // プレヤーならば
    public static bool IsPlayer(GameObject player_object)
    {
        if(GetPlayerID(player_object) == -1)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns the player number for a registered player object, or the enemy id for anything else.
    /// </summary>
    public static int GetPlayerEnemyID(GameObject player_object)
    {
        if(IsPlayer(player_object))
        {
            return GetPlayerID(player_object);
        }
        return PlayerInterface.GetEnemyId();
    }
}
