/*
 * Jump is latched from the controller. Releasing then hands the child to BattlePlayerInterface,
 * spawns shooting_object at the box's pose and destroys the box.
 */
using UnityEngine;

public partial class player_box_control : MonoBehaviour
{
    private bool jump = false;
    [SerializeField]
    private GameObject shooting_object;
    private GameObject child_object;

    //ジャンプ入力判定
    void SetCommandVariation()
    {
        if (NewControllInterface.IsGetJump(playerID))
        {
            // jump is only ever set, never cleared. FixedUpdate calls SetMoving in the same step,
            // and that destroys the box.
            jump = true;
        }
    }

    void SetMoving()
    {
        // 中の人の情報を入れる
        BattlePlayerInterface.SetOpenPlayer(playerID, child_object);

        // 弾丸をだす
        GameObject bullet_clone = Instantiate(shooting_object, this.gameObject.transform.position, this.gameObject.transform.rotation);
        bullet_control bulletControl = bullet_clone.GetComponent<bullet_control>();
        // The spawned object must carry bullet_control, or GetComponent returns null here.
        bulletControl.SetDefault(false);

        // 中の人を殺さない
        BattlePlayerInterface.SetPlayerFromBox(bullet_clone ,child_object, playerID);

        // ボックス削除
        Destroy(this.gameObject);
    }
}
