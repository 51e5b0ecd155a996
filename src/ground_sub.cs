/*
 * When an object on the not_platform layer hits this ground and its parent is on the background
 * layer, tells that parent's bullet control to run its cartridge over-vector function.
 */
using UnityEngine;

public class ground_sub : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("not_platform"))
        {
            GameObject collision_parent_object = collision.transform.parent.gameObject;
            if (collision_parent_object.layer == LayerMask.NameToLayer("background"))
            {
                BattlePlayerInterface.GetBulletControlFromDictionary(collision_parent_object).SetCartridgeOverVectorFromFunction();
            }
        }
    }
}
