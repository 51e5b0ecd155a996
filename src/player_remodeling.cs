/*
 * Applies survival shop upgrades to the player's control and function components. Awake records
 * the component values as baselines. Start registers this object with SurvivalShopInterface and
 * writes the upgraded values. SetRemodelDefault always recomputes from those same baselines, so
 * calling it again replaces earlier results instead of stacking them. Touching an Item-tagged
 * object while no item is marked picked passes it to the shop interface and destroys it.
 */
using UnityEngine;





public class player_remodeling : MonoBehaviour
{
    //参照
    player_control player_Con;
    player_function player_Func;


    ////パラメータ戻し用
    //リモデリング前のパラメーター
    float remodel_default_flap_power = 4.0f;
    float remodel_default_scroll_power = 4.0f;
    float remodel_default_Suction_Amount_UP = 4.0f;
    float remodel_default_Dust_ball_Pickup_Speed_UP = 4.0f;
    float remodel_default_cool_time = 4.0f;
    float remodel_default_Gauge_Speed_UP = 4.0f;
    float remodel_default_Throw_Speed_UP = 4.0f;
    float remodel_default_Lift_Time_UP = 4.0f;




    void Awake()
    {
        player_Con = GetComponent<player_control>();
        player_Func = GetComponent<player_function>();
        // This is read in Awake, before this object's Start applies any shop change.
        remodel_default_flap_power = player_Con.flap_power;
        remodel_default_scroll_power = player_Con.scroll_power;
        remodel_default_Suction_Amount_UP = player_Con.PickUpMax;
        remodel_default_Dust_ball_Pickup_Speed_UP = player_Func.hokori_pick_time;
        remodel_default_cool_time = player_Func.cooltime_limit;
        remodel_default_Gauge_Speed_UP = player_Func.lift_gauge_max;
        remodel_default_Throw_Speed_UP = player_Func.currentForceX;
        remodel_default_Lift_Time_UP = player_Func.lifttime_limit;
    }

    // Start is called before the first frame update
    void Start()
    {
        //サバイバルショップの入れ物にプレイヤー情報を入れる
        SurvivalShopInterface.SetRemodelPlayerListAdd(this.gameObject);
        SetRemodelDefault();
    }

    //もととなる値を変化分で足して現在の値を設定する
    public void SetRemodelDefault()
    {
        player_Con.flap_power = SurvivalShopInterface.GetPlusParam(remodel_default_flap_power, "Jump_UP");
        player_Con.scroll_power = SurvivalShopInterface.GetPlusParam(remodel_default_scroll_power, "Move_UP");
        // The int cast truncates the sum, so a result of 5.7 becomes 5.
        player_Con.PickUpMax = (int)(SurvivalShopInterface.GetPlusParam(remodel_default_Suction_Amount_UP, "Suction_Amount_UP"));
        player_Func.hokori_pick_time = SurvivalShopInterface.GetPercentParam(remodel_default_Dust_ball_Pickup_Speed_UP, "Dust_ball_Pickup_Speed_UP");
        player_Func.cooltime_limit = SurvivalShopInterface.GetPercentParam(remodel_default_cool_time, "Cool_Time_DOWN");
        player_Func.lift_gauge_max = SurvivalShopInterface.GetPercentParam(remodel_default_Gauge_Speed_UP, "Gauge_Speed_UP");
        player_Func.currentForceX = SurvivalShopInterface.GetPercentParam(remodel_default_Throw_Speed_UP, "Throw_Speed_UP");
        // The Y force also comes from the X baseline, so both throw components end up equal.
        player_Func.currentForceY = SurvivalShopInterface.GetPercentParam(remodel_default_Throw_Speed_UP, "Throw_Speed_UP");
        player_Func.lifttime_limit = SurvivalShopInterface.GetPercentParam(remodel_default_Lift_Time_UP, "Lift_Time_UP");
        // Core size has no stored baseline here. The shrink is only called when the status is
        // present, and nothing in this method reverts it.
        if (SurvivalShopInterface.IsPlusStutas("Core_Size_Down"))
        {
            player_Con.SetPlayerCoreSizeDown();
        }
    }



    //アイテムと触れた瞬間各インターフェースに値を渡して
    //アイテムをワープさせてから破壊する
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // While Item_picked is set, touching another item is ignored.
        if (collision.gameObject.CompareTag("Item")
            && !SurvivalShopInterface.Item_picked)
        {
            Item_control item_Con = collision.gameObject.GetComponent<Item_control>();
            // The sprite and Item_control are read before Destroy, which only removes the object
            // at the end of the frame.
            SurvivalShopInterface.SetItemEffect(this.gameObject, collision.gameObject.GetComponent<SpriteRenderer>().sprite, item_Con);
            SurvivalShopInterface.SetOffItemObjct();
            Destroy(collision.gameObject);
        }
    }
}
