/*
 * Reacts to 2D trigger entries. A player-layer object with a player ID gets a player rescue drone.
 * Another player-layer object gets an enemy rescue drone when it differs from the remembered
 * touch_player and reports using a rescue drone; otherwise it is remembered as touch_player.
 * Unless player_only is set, listed objects are then checked by layer and tag and handed to the
 * warp-drone or warp routines. The last such object is remembered, so the same one entering twice
 * in a row is handled only once.
 */
using UnityEngine;

public class Ceiling_limit : MonoBehaviour
{

    // 前に押した側のオブジェクト
    GameObject touch_object = null;

    // 前に押した側のオブジェクト
    GameObject touch_player = null;

    // プレイヤーのみ変化させるためのフラグ
    [SerializeField] private bool player_only = false;

    /// <summary>
    /// Both blocks run for every entry, so a player-layer collider can also go through the object
    /// checks below.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {

        // タグで絞り込み
        if (collision.gameObject.layer == LayerMask.NameToLayer("player"))
        {

            // プレイヤーなら
            if (BattlePlayerInterface.GetPlayerID(collision.gameObject) != -1)
            {
                // プレイヤー用のドローンを起動
                BattlePlayerInterface.SetSpawnPlayerRescueDroneObject(collision.gameObject);

                // 敵で別のid場合は起動
            }
            else if (touch_player != collision.gameObject && collision.gameObject.GetComponent<player_control>().IsUsingRescueDrone())
            {

                // ドローンを起動
                BattlePlayerInterface.SetSpawnEnemyRescueDroneObject(collision.gameObject);
            }else{

                // セパレーターのタグのオブジェクトを取得
                touch_player = collision.gameObject;
            }


        }

        // プレイヤーではないオブジェクトの場合
        if (touch_object != collision.gameObject && !player_only)
        {

            //オブジェクトならばオブジェクトリストに
            if (BattlePlayerInterface.isInObjectList(collision.gameObject))
            {

                // プラットフォームの上に乗る場合
                if (collision.gameObject.layer == LayerMask.NameToLayer("platform") || collision.gameObject.layer == LayerMask.NameToLayer("not_platform"))
                {

                    // ワープドローンを起動
                    BattlePlayerInterface.SetWarpDroneObject(collision.gameObject.transform.parent.gameObject);

                    // For platform layers the warp drone gets the parent object, but the
                    // collider's own object is what is remembered.
                    touch_object = collision.gameObject;

                    // 背景を持ち上げる場合
                }
                else if (collision.gameObject.layer == LayerMask.NameToLayer("background")
                && collision.gameObject.tag == "Object")
                {

                    // ワープドローンを起動
                    BattlePlayerInterface.SetWarpDroneObject(collision.gameObject);

                    // For background objects with the Object tag, the collider's object itself
                    // goes to the warp drone.
                    touch_object = collision.gameObject;

                    //　オブジェクトを持ち上げる場合
                }
                else if (collision.gameObject.layer == LayerMask.NameToLayer("object") && collision.gameObject.tag == "Object")
                {


                    // ワープを起動
                    BattlePlayerInterface.SetWarpObject(collision.gameObject);

                    // Objects on the object layer get a direct warp instead of a drone.
                    touch_object = collision.gameObject;
                }

            }

        }
    }

}
