/*
 * Turns a child of a bullet into a timed shell that other bullets can hit, counting those hits and
 * releasing the parent on the last one. On the first physics step it sets up colour and sorting,
 * and in some modes it ties the parent to a new SpringJoint2D. Each accepted hit knocks the
 * parent, recolours the shell to the shooter and restarts a six-second window in which further
 * hits are ignored. Hits count down break_limit: earlier hits play effects and start
 * flight-pattern functions through Bullet_function, and the hit that reaches zero passes the
 * shooter to bullet_control and frees the parent. Start may delete the shell at once when the play
 * or gimmick mode rules it out, and OnDisable resets the timer, colour, parent function and joint.
 */
using UnityEngine;

public class Bullet_child_unstable : MonoBehaviour
{

    [SerializeField] private bool break_script = true;
    [SerializeField] private bool notenable_break = true;

    [SerializeField] private bool story_enable = true;

    /// <summary>
    /// The two USE modes run flight-pattern functions and keep the collider. USE_AND_JOINT and
    /// GAMEOBJECT_JOINT add a spring joint, and GAMEOBJECT_JOINT connects it to joint_gameobject's
    /// body. OnDisable relies on the two USE values coming first.
    /// </summary>
    public enum NOW_FUNCION_MODE
    {
        USE_AND_JOINT,
        USE_NOT_JOINT,
        GAMEOBJECT_JOINT,
        NONUSE
    }
    public NOW_FUNCION_MODE object_function_mode = NOW_FUNCION_MODE.USE_AND_JOINT;
    [SerializeField] private bool bullet_become_Cartridge = true;

    /// <summary>
    /// Number of accepted hits before SetNotStatic runs; Scatter_cartridge_one overwrites it on
    /// each function start.
    /// </summary>
    [SerializeField] private int break_limit = 3;
    [SerializeField] private string break_sound_key = "";
    private float break_sound_pit = 1.6f;//音の高さ、1f = 普通の長さ、2f＝倍
    [SerializeField] private GameObject joint_gameobject;
    /// <summary>
    /// Seconds left in the hit window; hits count only while this is negative. It starts at 0, so
    /// nothing counts before the first FixedUpdate sets it to 6.
    /// </summary>
    private float function_time;
    private float function_time_limit = 6f;
    [SerializeField] private float SpringJoint_frequency = 5f;
    /// <summary>
    /// Setup runs on the first FixedUpdate rather than in Start.
    /// </summary>
    private bool started;

    SpriteRenderer spriteRenderer;
    CapsuleCollider2D capsuleCollider;
    SpringJoint2D parent_SpringJoint;
    GameObject parent_object;
    Rigidbody2D parent_rigidbody_;
    SpriteRenderer parent_spriteRenderer;
    bullet_control parent_bullet_Control;
    Bullet_function parent_bullet_Function;
    bullet_child_destroy child_destroy;

    /// <summary>
    /// Shooter id of the last accepted hit; -2 means no active hit and blocks SetFunctionUpdate.
    /// </summary>
    int hit_id;
    void Awake(){
        spriteRenderer = this.gameObject.GetComponent<SpriteRenderer>();
        capsuleCollider = this.gameObject.GetComponent<CapsuleCollider2D>();
        parent_bullet_Control = this.gameObject.GetComponentInParent<bullet_control>();
        parent_bullet_Function = this.gameObject.GetComponentInParent<Bullet_function>();
        // The search starts at the parent transform; this renderer supplies the sorting order and
        // the colour copied in SetNotStatic.
        parent_spriteRenderer = this.gameObject.transform.parent.GetComponentInParent<SpriteRenderer>();
        parent_rigidbody_ = this.gameObject.GetComponentInParent<Rigidbody2D>();

        // Each shell gets its own bullet_child_destroy, later driven by SetResetTime and
        // SetDestroy.
        child_destroy = this.gameObject.AddComponent<bullet_child_destroy>();
        child_destroy.SetDefaultFunction(parent_bullet_Function);


    }
    /// <summary>
    /// With story_enable false, story play mode removes the shell before the gimmick check is
    /// reached.
    /// </summary>
    void Start(){
        if(story_enable == false){
            OnStoryNoGimmick();
            return;
        }
        OnBattleNoGimmick();
    }

    private void OnStoryNoGimmick(){
        PlayerInterface.NOW_MODE now_mode = PlayerInterface.GetPlayMode();
        if(now_mode == PlayerInterface.NOW_MODE.Story){
            SetNoGimmick();
            return;
        }
        OnBattleNoGimmick();
    }
    private void OnBattleNoGimmick(){//ギミックモードがfalseだったら破裂したギミックを無しにする
        switch(object_function_mode){
            case NOW_FUNCION_MODE.USE_AND_JOINT:
            case NOW_FUNCION_MODE.USE_NOT_JOINT:
            if(PlayerInterface.IsGimmickMode() == false){
                SetNoGimmick();
            }
            break;
       }
    }
    /// <summary>
    /// The parent bullet is left Static with its constraints cleared, and only this shell is
    /// destroyed.
    /// </summary>
    private void SetNoGimmick(){
        parent_rigidbody_.constraints = RigidbodyConstraints2D.None;
        parent_rigidbody_.bodyType = RigidbodyType2D.Static;
        Destroy(this.gameObject);//自殺
    }
    /// <summary>
    /// The timer is set to 0, not below it, so after re-enabling, the next FixedUpdate pushes it
    /// negative and repeats the end-of-window reset.
    /// </summary>
    void OnDisable(){
        function_time = 0;
        SetDefaultUnstableNumber(4);//不安定表示にする
        SetParentFunctionReset();//メーター表示とかやら
        SetDestroyJoint();//ジョイントによるちょい揺れの停止
        
        // Enum order makes this test true only for USE_AND_JOINT and USE_NOT_JOINT.
        if(object_function_mode <= NOW_FUNCION_MODE.USE_NOT_JOINT){//自殺条件
            if(notenable_break){//設定つけたらやる
                 Destroy(this.gameObject);//自殺
            }
        }
    }
    /// <summary>
    /// Needs a parent transform; parent_object is cached here and used by every later joint and
    /// activity check.
    /// </summary>
    void SetDefaultUnstable(){//初期設定
        SetDefaultUnstableNumber(-2);//親と同じ色にする
        function_time = function_time_limit;//不安定設定

        parent_object = this.gameObject.transform.parent.gameObject;
        
        spriteRenderer.sortingOrder = 1;//表示順入れ替え
        
        // GAMEOBJECT_JOINT and NONUSE shells lose their trigger, so they never receive hits.
        if(IsFunctionUse() == false){//他とくっついてる奴は当たり判定消さない
            capsuleCollider.enabled = false;
        }
        
        switch(object_function_mode){
            case NOW_FUNCION_MODE.USE_AND_JOINT:
                SetDefaultJointMode();
            break;
            case NOW_FUNCION_MODE.GAMEOBJECT_JOINT://くっつく親をセットしたらそれにくっつく
                SetDefaultJointMode();
                // The body comes from the BattlePlayerInterface dictionary keyed by
                // joint_gameobject, and that bullet is then told to go static.
                parent_SpringJoint.connectedBody = 
                    BattlePlayerInterface.GetBulletRigidbodyFromDictionary(joint_gameobject);
                spriteRenderer.sprite = null;
                BattlePlayerInterface.GetBulletControlFromDictionary(joint_gameobject).SetOnStaticBody();
            break;
        }
       
        parent_spriteRenderer.sortingOrder -= 1;//親は前が良いので１下げる
    }
    void SetDefaultJointMode(){
        parent_SpringJoint = parent_object.AddComponent<SpringJoint2D>();
        parent_SpringJoint.autoConfigureConnectedAnchor = true;
        parent_SpringJoint.dampingRatio = 1f;
        parent_SpringJoint.frequency = SpringJoint_frequency;
        // The anchor is this child's position in the parent's local space, and
        // autoConfigureConnectedAnchor derives the other end from the current layout.
        parent_SpringJoint.anchor = this.gameObject.transform.localPosition;
    }
    void SetDefaultUnstableNumber(int Id){
        // A hit_id of -2 stops any per-step function until the next accepted hit.
        spriteRenderer.color = PlayerInterface.GetPlayerColorPlusArufa(Id,0.7f);//設定
        hit_id = -2;//色全開

    }
    /// <summary>
    /// Restarts the six-second window and shows the shooter's colour.
    /// </summary>
    void SetResetTime(int player_number){
        function_time = function_time_limit;//再設定
        child_destroy.SetReset();//けず
        spriteRenderer.color = PlayerInterface.GetPlayerColor(player_number);
    }
    void FixedUpdate(){
        if(started == false){
            SetDefaultUnstable();
            started = true;
        }
        // Inside FixedUpdate, Time.deltaTime is the fixed step. Once the timer drops below zero it
        // stays there until a hit or OnDisable resets it.
        if(function_time >= 0){//再生中
            function_time -= Time.deltaTime;
            if(function_time < 0){//終了時
                SetDefaultUnstableNumber(4);//不安定表示にする
                SetParentFunctionReset();//メーター表示とかやら
            }else{
            
                // Per-step functions run only while the window is open after a hit.
                if(hit_id >= 0){
                    if(IsFunctionUse()){
                        SetFunctionUpdate();
                    }
                }
            }
        }

        if(parent_object.activeInHierarchy == false){//ジョイント親の死亡
            SetDestroy();
        }

        // A destroyed joint compares equal to null under Unity's rules, and SetDestroyJoint does
        // nothing once the joint is gone.
        if(IsJointGameobject()){//ジョイント親の死亡
            if(parent_SpringJoint == null || parent_SpringJoint.connectedBody.gameObject.activeInHierarchy == false){
                SetDestroyJoint();
            }
        }
    }





    void OnTriggerEnter2D(Collider2D collider){

        if(collider.CompareTag("Bullet")){
            

            if(collider.gameObject.GetComponent<bullet_control>()){

                // Hits only count once the window has closed, so with the default limit the
                // counted hits are at least six seconds apart.
                if(function_time < 0){

                hit_id = BattlePlayerInterface.GetBulletControlFromDictionary(collider.gameObject).GetId();
                SetVector(collider);//飛んで行く方向をセットする

                SetHitObject(collider);//弾丸を殺した奴に音を出させる
                SetResetTime(hit_id);//不安定、射った奴の色
                
                // Example: with break_limit 3, hits one and two play the circle effect and sound,
                // and hit three calls SetNotStatic.
                if(break_limit > 0){//複数回攻撃が当たらないとバーストしない
                    break_limit--;
                    if(break_limit == 0){
                        SetNotStatic(collider);//破裂しない、意図してない限りは
                    }else{
                        BattlePlayerInterface.SetCircleEffectFromUnstable(hit_id,this.gameObject,spriteRenderer.sprite);//サークル４つ
                        if(IsFunctionUse()){//追加機能
                            SetFunctionStart(collider);
                        }

                        
                        parent_bullet_Control.SetBulletSound();//弾丸が出す破裂音
                    }
                }else{
                    // When break_limit is already zero or below, hits no longer count down and
                    // only start the function.
                    if(IsFunctionUse()){//追加機能
                        SetFunctionStart(collider);
                    }
                }
                }

            }
        }
    }

    void SetVector(Collider2D collider){//バネの反発力で弾の進行方向を変える
        parent_rigidbody_.velocity = GetVeloctiy(collider);
    }
    void SetHitObject(Collider2D collider){
        BattlePlayerInterface.GetBulletControlFromDictionary(collider.gameObject).SetBulletSound();//弾丸を殺した奴に音を出させる
    }

    bool IsFunctionUse(){
        switch(object_function_mode){
            case NOW_FUNCION_MODE.USE_AND_JOINT:
            case NOW_FUNCION_MODE.USE_NOT_JOINT:
            return true;
        }
        return false;
    }
    void SetFunctionStart(Collider2D collider){
        switch(object_function_mode){
            case NOW_FUNCION_MODE.USE_AND_JOINT:
            case NOW_FUNCION_MODE.USE_NOT_JOINT:
                SetFunctionParentStart(collider);
            break;
        }
    }
    
    /// <summary>
    /// Only the listed flight patterns react; any other pattern does nothing here.
    /// </summary>
    void SetFunctionParentStart(Collider2D collider){
        switch(parent_bullet_Control.object_flightPattern){
            case "Fireworks":
            case "ArcFireworks":
                parent_bullet_Control.SetBulletSound(break_sound_pit,break_sound_key);//弾丸が出す破裂音
                parent_bullet_Function.SetSpawnAllBullet(hit_id,
                parent_bullet_Control.param,GetVeloctiy(collider),
                parent_bullet_Control.object_flightPattern,
                this.gameObject);
            break;
            case "Scatter_cartridge_one"://散弾１発は散弾と他のモードがあるので
                parent_bullet_Control.SetBulletSound(break_sound_pit,break_sound_key);//弾丸が出す破裂音
                parent_bullet_Function.SetSpawnBullet(hit_id,
                parent_bullet_Control.param,GetVeloctiy(collider),"ScatGround");
                parent_bullet_Function.SetScatterCartridgeOneLimit(hit_id,
                parent_bullet_Control.param,GetVeloctiy(collider), parent_bullet_Control.object_flightPattern);
                // Example: if two uses remain, break_limit becomes 3, so the count restarts from
                // the function's remaining uses.
                break_limit = parent_bullet_Function.GetNowFunctionRemain() + 1;//仕組みの殺害数制限をここで設定してる
            break;
        }
    }
    void SetFunctionUpdate(){
        switch(object_function_mode){
            case NOW_FUNCION_MODE.USE_AND_JOINT:
            case NOW_FUNCION_MODE.USE_NOT_JOINT:
                SetFunctionParentUpdate();
            break;
        }
    }
    /// <summary>
    /// Called every physics step during an open window, so the blaze patterns keep being driven
    /// with the current shooter id.
    /// </summary>
    void SetFunctionParentUpdate(){
        switch(parent_bullet_Control.object_flightPattern){
            case "BlazeParachute":
            case "BlazeDiagonal":
            case "BlazeFireworks":
            case "BlazeRocket":
                parent_bullet_Function.SetMovingBlazeFunction(
                hit_id,parent_bullet_Control.object_flightPattern,
                parent_bullet_Control.GetChangeFunctionMode());
            break;
        }
    }
    void SetParentFunctionReset(){
        switch(parent_bullet_Control.object_flightPattern){
        case "BlazeParachute":
        case "BlazeDiagonal":
        case "BlazeFireworks":
        case "BlazeRocket":
            parent_bullet_Function.ResetNowfunction(parent_bullet_Control.object_flightPattern);
        break;
        }
        
    }
    /// <summary>
    /// Passes the shooter and a scaled force to the parent, copies the parent's colour and removes
    /// the joint before SetDestroy.
    /// </summary>
    void SetNotStatic(Collider2D collider){//無敵状態ならこっち
        parent_bullet_Control.SetShootingDefault(hit_id,collider.gameObject);//射撃した奴に宝石化させる
        parent_bullet_Control.SetShootingForce(GetVeloctiy(collider));//射撃の威力
        
        parent_bullet_Control.SetOffFixedBody();//Static条件停止
       
        spriteRenderer.color = parent_spriteRenderer.color;//色を置き換える
       
        SetDestroyJoint();//ジョイントによるちょい揺れの停止
        SetDestroy();//darakuするかどうか

    }
    void SetSound(){//衝撃時音
        parent_bullet_Control.SetBulletSound();
    }

    
    /// <summary>
    /// In GAMEOBJECT_JOINT mode the joined bullet is released from its static state only while it
    /// is still in the object list.
    /// </summary>
    void SetDestroyJoint(){//ジョイントによるちょい揺れの停止
        if(parent_SpringJoint != null){//スプリングの機能無効
                if(IsJointGameobject()){//特殊ジョイントのボディーが設定されたら
                    if(BattlePlayerInterface.isInObjectList(joint_gameobject)){//生きてたら＋特殊ジョイント
                        BattlePlayerInterface.GetBulletControlFromDictionary(joint_gameobject).SetOffFixedBody();
                    }
                }
            parent_SpringJoint.enabled = false;
            Destroy(parent_SpringJoint);
        }
    }
    /// <summary>
    /// With break_script off, the shell plays the break sound and unfixes the parent but is not
    /// handed to bullet_child_destroy.
    /// </summary>
    void SetDestroy(){//darakuするかどうか
        parent_bullet_Control.SetBulletSound(break_sound_pit,break_sound_key);//弾丸が出す壊れた音　魔球は衝突時音
        parent_bullet_Control.SetOffFixedBody();
        
        if(break_script){//スクリプトを壊化した瞬間に消す
            child_destroy.SetReset();
            child_destroy.SetDestroy();
        }
    }

    /// <summary>
    /// Example: a hitting bullet moving at (10, 0) gives (3, 0), which is used both as the parent's
    /// new velocity and as the spawn direction.
    /// </summary>
    Vector2 GetVeloctiy(Collider2D collider){//方向性ベクトル取得
        return BattlePlayerInterface.GetBulletRigidbodyFromDictionary(collider.gameObject).velocity * 0.3f;
    }
    bool IsJointGameobject(){
        switch(object_function_mode){
            case NOW_FUNCION_MODE.GAMEOBJECT_JOINT:return true;
            default: break;
        }
        return false;
    }
    
}
