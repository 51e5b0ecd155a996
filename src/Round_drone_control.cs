/*
 * Hangs an object under this drone on a DistanceJoint2D, moves it by the sign of its gravityScale,
 * and acts when line casts around the held object touch given layers. Setup runs either through
 * Start (SetSpawnObject, then SetRoundDroneDefault with the serialized prefab) or through
 * SetRescuePlayerDroneDefault or SetRescueEnemyDroneDefault. The rescue setups hide the real
 * character under child_hide_object and hang a dummy in its place. Each setup fills catch_object,
 * crane_object, catch_box and the five cast offsets, which FixedUpdate then reads every physics
 * step. On a hit, SetAfterDrone negates gravityScale, and once it is negative and the upward cast
 * meets the ceiling layer, SetDestroy removes the drone.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ラウンドドローン
/// </summary>
public class Round_drone_control : MonoBehaviour
{
    /// <summary>ラウンドドローン操作モード</summary>
    public enum NOW_DRONE_MODE { Round, Player, Enemy, Item,Signal }

    /// <summary>子オブジェクト固定距離</summary>
    private float default_distance = 1.0f;
    /// <summary>デフォルトライン:見えなくなる高さ</summary>
    private float catch_out_limit_y = 13.0f;

    /// <summary>サウンド</summary>
    private AudioSource audioSource;

    /// <summary>リジットボディ</summary>
    private Rigidbody2D rigidbody_;
    /// <summary>ジョイント</summary>
    private DistanceJoint2D distanceJoint;
    /// <summary>掴むオブジェクト</summary>
    GameObject catch_object;
    /// <summary>ドローンオブジェクト</summary>
    GameObject crane_object;
    /// <summary>線分上下左右</summary>
    private Vector3 CraneLinePointUp, CraneLinePointDown_Up, CraneLinePointDown, CraneLinePointDown_left, CraneLinePointDown_right;

    /// <summary>出現オブジェクト</summary>
    [SerializeField] private GameObject spawn;

    /// <summary>プレイヤーダミーオブジェクト</summary>
    [SerializeField] private GameObject player_dummy;
    /// <summary>表示しないダミーオブジェクト内包データ</summary>
    [SerializeField] private GameObject child_hide_object;

    /// <summary>スポーンダミープレイヤー</summary>
    GameObject dummy_spawn;


    /// <summary>掴まれたオブジェクト大きさ</summary>
    Vector3 catch_scale;
    /// <summary>掴まれたオブジェクトBoxコライダー2D</summary>
    BoxCollider2D catch_box;
    /// <summary>ドローンオブジェクトBoxコライダー2D</summary>
    BoxCollider2D crane_box;


    /// <summary>プレイヤーコントロールコンポーネント</summary>
    player_control dummy_player_control;
    /// <summary>プレイヤー通常コントロールコンポーネント</summary>
    player_function dummy_player_func;

    /// <summary>
    /// Item_control of the carried item, fetched only in Item mode; SetCatchOutObject reads its
    /// stutas_name to build the messages.
    /// </summary>
    Item_control item_Control;

    /// <summary>
    /// Player_message on this drone, fetched only in Item mode; SetDestroy tests it with Unity's
    /// bool check, so other modes skip the destroy message.
    /// </summary>
    Player_message player_message;

    /// <summary>ドローンモード</summary>
    public NOW_DRONE_MODE object_drone_mode;
   
    /// <summary>
    /// Holds the ID from BattlePlayerInterface for a rescued player, or -2 for anything else; the
    /// dummy's sprite setup and the rescue shock both receive it.
    /// </summary>
    private int player_id;

    /// <summary>表示メッセージ空気相手テキスト</summary>
    List<string> item_message_list = new List<string>();


    /// <summary>プレイヤー救助ダメージ（ストーリー・サバイバルモードで救助）</summary>
    private float player_rescue_damage = -1.5f;

    /// <summary>
    /// Parameter set looked up by name in Start and passed to the rescue shock when a player is
    /// dropped off.
    /// </summary>
    Entity_Bullet_list.Param param;

    // Start is called before the first frame update
    void Start()
    {
        // Caches the body, joint and audio source before anything below reads them.
        SetDefaultDroneConfig();

        // Without a spawn prefab nothing is hung here; the rescue setups supply the held object
        // instead.
        if (spawn != null)
        {
            SetSpawnObject();
        }

        AudioInterface.SetSoundOtherObject(audioSource, "Wind", 0.8f);

        param = PickUpInterface.GetParamFromName("Rescue_shock_player");

    }

    /// <summary>ドローンデフォルトをセット</summary>
    private void SetDefaultDroneConfig()
    {
        // SetSpawnObject, SetRoundDroneDefault and both rescue setups call this again, so the
        // cached components are present even if they run before Start.
        audioSource = gameObject.GetComponent<AudioSource>();

        rigidbody_ = GetComponent<Rigidbody2D>();
        distanceJoint = GetComponent<DistanceJoint2D>();
    }

    /// <summary>ドローンオブジェクトのスポーン</summary>
    public void SetSpawnObject()
    {
        // The clone appears one prefab collider height below the drone. This local shadows the
        // field, which SetRoundDroneDefault fills from it.
        GameObject crane_object = Instantiate(spawn, gameObject.transform.position + GetVector3Plus(spawn), spawn.transform.rotation);

        // Round drones register the clone with BattlePlayerInterface; Item mode and the other
        // modes register nothing.
        switch (object_drone_mode)
        {
            case NOW_DRONE_MODE.Round:
                BattlePlayerInterface.SetSpawnRoundDroneAddStutas(crane_object);
                break;

            case NOW_DRONE_MODE.Item:
                break;

        }

        SetRoundDroneDefault(crane_object);
        SetDefaultDroneConfig();
    }

    /// <summary>ドローンオブジェクトのスポーン場所決め</summary>
    private Vector3 GetVector3Plus(GameObject spawn_object)
    {
        // For a prefab collider 2 units high the offset is (0, -2, 0), so the clone's center
        // starts two units under the drone. The prefab must have a BoxCollider2D.
        return new Vector3(0,-spawn_object.GetComponent<BoxCollider2D>().size.y);
    }


    /// <summary>ドローンデフォルト作成</summary>
    public void SetRoundDroneDefault(GameObject crane_object_)
    {

        SetDefaultDroneConfig();

        crane_object = crane_object_;

        catch_object = crane_object;
        // x is made positive so a mirrored object with negative x scale does not swap the left and
        // right cast ends; a scale of (-1.5, 1) gives (1.5, 1, 0).
        catch_scale = new Vector3(Mathf.Abs(catch_object.transform.localScale.x), catch_object.transform.localScale.y, 0);
        catch_box = crane_object.GetComponent<BoxCollider2D>();

        Rigidbody2D childRigit = crane_object.GetComponent<Rigidbody2D>();
        // The rope length is the one-unit gap plus half the collider height: a collider 2 high
        // gives 1 + 1 = 2.
        distanceJoint.distance = default_distance + catch_box.size.y * 0.5f;
        distanceJoint.connectedBody = childRigit;
        // Locking the held body's x keeps it hanging straight below instead of swinging.
        childRigit.constraints = RigidbodyConstraints2D.FreezePositionX;


        switch (object_drone_mode)
        {
            case NOW_DRONE_MODE.Round:
                SetDefaultLineVector3(catch_box);
                break;

            // Item and Signal modes build the normal cast lines and then lengthen the downward
            // cast; only Item mode fetches the message and item components.
            case NOW_DRONE_MODE.Item:
                SetDefaultLineVector3(catch_box);
                SetDefaultLineItemVector3(catch_box);
                player_message = gameObject.GetComponent<Player_message>();
                item_Control = catch_object.GetComponent<Item_control>();
                break;

            case NOW_DRONE_MODE.Signal:
                SetDefaultLineVector3(catch_box);
                SetDefaultLineItemVector3(catch_box);
                SpriteRenderer childSpreite = catch_object.GetComponent<SpriteRenderer>();

                break;

            // Player falls through to Enemy; both modes are set up by the rescue methods, not
            // here.
            case NOW_DRONE_MODE.Player:

            case NOW_DRONE_MODE.Enemy:
                //救助オブジェクトについては、救助ドローン記入参照
                break;

        }
    }

    /// <summary>プレイヤードローンデフォルト作成</summary>
    public void SetRescuePlayerDroneDefault(GameObject player_object)
    {

        SetDefaultDroneConfig();

        // Must run first: it sets the mode, player_id and the control component that the later
        // steps use.
        SetRescueDroneConfigDefault(player_object);

        dummy_spawn = Instantiate(player_dummy, gameObject.transform.position - new Vector3(0, 2, 0), player_dummy.transform.rotation);

        // crane_object has to point at the dummy before SetRescueDroneJointDefault reads its
        // collider; the casts then start from the dummy, not from the hidden character.
        crane_object = dummy_spawn;

        SetRescueDroneJointDefault(player_object);

        SetRescueDroneColorDefault();

        SetRescueDroneContorolDefault(player_object);

        // Cast offsets come from the real character's collider, which the dummy's collider was
        // just copied from.
        SetDefaultLineVector3(player_object.GetComponent<BoxCollider2D>());


    }


    /// <summary>プレイヤードローンデフォルト作成</summary>
    public void SetRescueEnemyDroneDefault(GameObject Enemy_object)
    {

        SetDefaultDroneConfig();

        // Same sequence as the player setup; SetRescueDroneConfigDefault picks the mode from the
        // object's player ID, so this path can also end in Player mode.
        SetRescueDroneConfigDefault(Enemy_object);

        dummy_spawn = Instantiate(player_dummy, gameObject.transform.position - new Vector3(0, 2, 0), player_dummy.transform.rotation);

        crane_object = dummy_spawn;

        SetRescueDroneJointDefault(Enemy_object);

        SetRescueDroneColorDefault();

        SetRescueDroneContorolDefault(Enemy_object);

        SetDefaultLineVector3(Enemy_object.GetComponent<BoxCollider2D>());


    }

    /// <summary>プレイヤー救助ドローンデフォルト変数間引き</summary>
    private void SetRescueDroneConfigDefault(GameObject joint_object)
    {
        //プレイヤーIDを取得（-1は外れ値のため、エネミーと判定する）
        player_id = BattlePlayerInterface.GetPlayerID(joint_object);

        if (player_id != -1)
        {
            //プレイヤーの場合
            object_drone_mode = NOW_DRONE_MODE.Player;
        }
        else
        {
            //エネミーの場合
            object_drone_mode = NOW_DRONE_MODE.Enemy;
            player_id = -2;//ダミーのカラーIDは-2
        }

        // Both components come from the caught object; dummy_player_control is switched off while
        // carried and back on at drop-off.
        dummy_player_control = joint_object.GetComponent<player_control>();
        dummy_player_func = joint_object.GetComponent<player_function>();

    }

    /// <summary>プレイヤー救助ドローンデフォルトジョイント部分セット</summary>
    private void SetRescueDroneJointDefault(GameObject joint_object)
    {
        catch_object = joint_object;
        catch_scale = new Vector3(Mathf.Abs(catch_object.transform.localScale.x), catch_object.transform.localScale.y, 0);
        catch_box = catch_object.GetComponent<BoxCollider2D>();
        crane_box = crane_object.GetComponent<BoxCollider2D>();
        // The dummy takes the real collider's size, offset and scale, so the joint length and cast
        // offsets fit it the same way.
        crane_box.size = catch_box.size;

        crane_box.offset = catch_box.offset;
        crane_box.transform.localScale = catch_scale;

        // The collider offset is subtracted so the box, not the pivot, hangs one unit below:
        // size.y 2 with offset.y 0.5 gives 1 + 1 - 0.5 = 1.5.
        distanceJoint.distance = default_distance + catch_box.size.y * 0.5f - catch_box.offset.y;
        distanceJoint.connectedBody = dummy_spawn.GetComponent<Rigidbody2D>();
    }

    /// <summary>プレイヤー救助ドローンデフォルト色変更セット</summary>
    private void SetRescueDroneColorDefault()
    {
        // The dummy is drawn with the caught object's current sprite and keyed by player_id.
        dummy_spawn.GetComponent<player_dummy_control>().SetDefaultDummySprite(player_id, catch_object.GetComponent<SpriteRenderer>().sprite, catch_box);
    }

    /// <summary>プレイヤー救助ドローンデフォルト操作オフセット（その他）</summary>
    private void SetRescueDroneContorolDefault(GameObject joint_object)
    {
        //操作停止
        dummy_player_control.enabled = false;

        //位置、回転固定
        joint_object.transform.rotation = Quaternion.identity;
        // The real object is parked at the dummy's spawn point and parented under
        // child_hide_object; SetCatchOutRescueConfig later moves it to wherever the dummy has been
        // carried.
        joint_object.transform.position = dummy_spawn.transform.position;

        //ドローンに当たらないようにダミー箱内部に
        joint_object.transform.SetParent(child_hide_object.transform);


    }

    /// <summary>ドローンデフォルトのオブジェクトLineのスポーン場所決め</summary>
    private void SetDefaultLineVector3(BoxCollider2D boxCollider)
    {
        // Every point is an offset: Up is added to the drone's position, the rest to
        // crane_object's. For a 1x2 box with zero offset and scale (1,1): Up (0,1), Down_Up
        // (0,-2), Down (0,-1.5), right (1.5,-2), left (-1.5,-2).
        CraneLinePointUp = new Vector2(0, default_distance * catch_scale.y);
        // The vertical cast runs from Down_Up to Down, a strip below the box bottom; the
        // horizontal cast spans left to right at the Down_Up height.
        CraneLinePointDown_Up = new Vector2(0, (-default_distance - boxCollider.size.y * 0.5f + boxCollider.offset.y) * catch_scale.y);
        CraneLinePointDown = new Vector2(0, (-(default_distance * 0.5f) - boxCollider.size.y * 0.5f + boxCollider.offset.y) * catch_scale.y);
        CraneLinePointDown_right = new Vector2((default_distance + boxCollider.size.x * 0.5f) * catch_scale.x, (-default_distance - boxCollider.size.y * 0.5f + boxCollider.offset.y) * catch_scale.y);
        CraneLinePointDown_left = new Vector2((-default_distance - boxCollider.size.x * 0.5f) * catch_scale.x, (-default_distance - boxCollider.size.y * 0.5f + boxCollider.offset.y) * catch_scale.y);
    }

    /// <summary>ドローンデフォルトのアイテム向け長くしたオブジェクトLineのスポーン場所決め</summary>
    private void SetDefaultLineItemVector3(BoxCollider2D boxCollider)
    {
        // Only the lower end moves: with the 1x2 box above, Down becomes (0, -7.5), so the
        // vertical cast reaches from -2 to -7.5.
        CraneLinePointDown = new Vector2(0, (-(default_distance * 0.5f) - boxCollider.size.y * 0.5f + boxCollider.offset.y) * (catch_scale.y * 5));
    }


    /// <summary>ドローン固定操作</summary>
    void FixedUpdate()
    {
        //ドローン降下中に、ドローンオブジェクトより一定値の高さになった場合
        if (rigidbody_.gravityScale < 0 && IsLinecastUp())
        {
            //ドローン自殺
            SetDestroy();
        }

        // Destroy takes effect at the end of the frame, so this switch still runs in the step that
        // called SetDestroy.
        switch (object_drone_mode)
        {
            // Item drones check only while gravityScale is positive; once it is reversed they wait
            // for the ceiling cast above.
            case NOW_DRONE_MODE.Item:
                if (rigidbody_.gravityScale > 0)
                {
                    //ドローン上昇の場合

                    //IDがないか非アクティブ
                    if (catch_object == null || !catch_box.enabled)
                    {
                        // Reached when the item is destroyed or its collider is turned off; the
                        // drone stops sideways motion and reverses without it.
                        rigidbody_.constraints = RigidbodyConstraints2D.FreezePositionX;//無効化

                        //降下状態にセット
                        SetAfterDrone();

                        // Returning skips SetCatchOutObject, which would read the missing item.
                        return;
                    }

                    //終了地点判定
                    SetCatchOutObject();
                }
                break;
           
            default:
                // Disabling the joint on release keeps this from firing again for the same object;
                // a null catch_object also stops it.
                if (distanceJoint.enabled && catch_object != null)
                {
                    //終了地点判定
                    SetCatchOutObject();
                }
                break;
        }
         
    }

    /// <summary>出現オブジェクトキャッチアウト地点処理</summary>
    private void SetCatchOutObject()
    {
        //ドローンがカメラ表示範囲の高さにある場合のみ判定する
        if (transform.position.y < catch_out_limit_y)
        {
            // Each mode casts against its own layers; Round, Player and Enemy let go on a hit,
            // while Item and Signal only freeze the drone and keep holding.
            switch (object_drone_mode)
            {
                // Round drones report the drop to BattlePlayerInterface before the joint is
                // released.
                case NOW_DRONE_MODE.Round:
                    //ドローン下方向線分
                    if(IsLinecastDown(PickUpInterface.GetJumpAndPlayerLayerMask()))
                    {
                        BattlePlayerInterface.SetCatchOutRoundDroneObject(catch_object);

                        //離れる処理
                        SetCatchOutAfterDrone();
                    }
                    break;

                // Rescue runs before release so the character is restored while dummy_spawn still
                // exists.
                case NOW_DRONE_MODE.Player:
                    //ドローン下方向線分
                    if (IsLinecastDown(PickUpInterface.GetGroundLayerMask()))
                    {
                        //救助処理
                        SetCatchOutPlayerRescueDrone();

                        //離れる処理
                        SetCatchOutAfterDrone();
                    }
                    break;

                case NOW_DRONE_MODE.Enemy:
                    //ドローン下方向線分
                    if (IsLinecastDown(PickUpInterface.GetGroundLayerMask()))
                    {
                        //救助処理
                        SetCatchOutEnemyRescueDrone();

                        //離れる処理
                        SetCatchOutAfterDrone();
                    }
                    break;

                case NOW_DRONE_MODE.Item:
                    //天井接触処理
                    if (IsLinecastDown(PickUpInterface.GetPlatformLayerMask()))
                    {
                        // Stops the drone where the platform cast hits; the joint stays enabled.
                        rigidbody_.constraints = RigidbodyConstraints2D.FreezeAll;//天井は固定
                    }


                    //表示メッセージ出力
                    if (IsLinecastDown(PickUpInterface.GetPlayerLayerMask()) && catch_object)
                    {
                        //表示メッセージをセットする
                        item_message_list = SurvivalShopInterface.GetStringSplitListComment(item_Control.stutas_name);

                        // The item's name is split into lines and each is sent; this repeats on
                        // every physics step in which the player cast hits.
                        for(int i = 0; i < item_message_list.Count; i++)
                        {
                            player_message.SetStandardFormalMessage(item_message_list[i]);
                        }
                        
                    }
                    break;

                // Signal mode tests the ground mask here, where Item uses the platform mask.
                case NOW_DRONE_MODE.Signal:
                    //天井接触処理
                    if (IsLinecastDown(PickUpInterface.GetGroundLayerMask()))
                    {
                        rigidbody_.constraints = RigidbodyConstraints2D.FreezeAll;//天井は固定
                    }
                  

                    break;
            }



           
                
        }


    }

    /// <summary>救助ドローンキャッチアウト地点処理（プレイヤー救助）</summary>
    private void SetCatchOutPlayerRescueDrone()
    {
        //救助後設定
        SetCatchOutRescueConfig();

       

        //クモの糸ボーナスからショック
        BattlePlayerInterface.SetEffectFromRescueShock(player_id, param,gameObject, catch_object, player_rescue_damage);

        //ダミー削除
        Destroy(dummy_spawn);
    }

    /// <summary>救助ドローンキャッチアウト地点処理（エネミー救助）</summary>
    private void SetCatchOutEnemyRescueDrone()
    {
        //救助後設定
        SetCatchOutRescueConfig();

        //ダミー削除
        Destroy(dummy_spawn);
    }

    /// <summary>救助ドローンキャッチアウト後セット</summary>
    private void SetCatchOutRescueConfig()
    {
        //dummyの箱を初期化して、ヒエラルキーから切り離す
        child_hide_object.transform.DetachChildren();

        //操作再開
        dummy_player_control.enabled = true;

        //元の位置に戻す
        catch_object.transform.position = dummy_spawn.transform.position;
    }

    /// <summary>出現オブジェクトキャッチアウト後処理</summary>
    private void SetCatchOutAfterDrone()
    {
        //離れる処理
        SetAfterDrone();

        //ジョイント解除
        distanceJoint.distance = default_distance;
        // SetAfterDrone has already zeroed velocity and negated gravityScale, so 1 becomes -1,
        // which arms the ceiling check at the top of FixedUpdate. With the joint off, the object
        // hangs free.
        distanceJoint.enabled = false;
    }

    /// <summary>降下状況セット</summary>
    private void SetAfterDrone()
    {
        //移動量ゼロ
        rigidbody_.velocity = Vector2.zero;
        //反転
        rigidbody_.gravityScale = -rigidbody_.gravityScale;
        //音楽
        AudioInterface.SetSoundOtherObject(audioSource, "Wind",1.2f);
    }


    /// <summary>ドローン自殺処理</summary>
    private void SetDestroy()
    {
        // Only Item drones clean up, clearing the message and destroying the item still on the
        // rope; other modes leave what they carried.
        switch (object_drone_mode)
        {
            case NOW_DRONE_MODE.Item:
                if (player_message)
                {
                    player_message.SetDestroyMessage();
                }

                //アイテムドローンで上限に達したらアイテムオブジェクトを削除する
                if (catch_object)
                {
                    Destroy(catch_object);
                }
                break;
        }
        // The drone itself is removed in every mode.
        Destroy(gameObject);
    }

    /// <summary>線分ワープエリア範囲取り</summary>
    private bool IsLinecastDown(int layermask)
    {
        //ドローン下方向線分
        if (Physics2D.Linecast(crane_object.transform.position + CraneLinePointDown_Up, crane_object.transform.position + CraneLinePointDown, layermask))
        {
            // The vertical cast is tried first; the horizontal one runs only if it misses.
            return true;
        }
        //ドローン左右方向線分
        else if (Physics2D.Linecast(crane_object.transform.position + CraneLinePointDown_left, crane_object.transform.position + CraneLinePointDown_right, layermask))
        {
            return true;
        }

        return false;
    }

    /// <summary>線分探知（上方向）</summary>
    private bool IsLinecastUp()
    {
        //ドローン上方向線分
        if (Physics2D.Linecast(gameObject.transform.position, gameObject.transform.position + CraneLinePointUp, PickUpInterface.GetCeilingLayerMask()))
        {
            // The cast runs from the drone up to CraneLinePointUp, one unit times the held
            // object's y scale, against the ceiling mask.
            return true;
        }

        return false;
    }
}
