/*
 * Shows the arc image matching the given bullet's flight pattern in a UI image.
 */
using UnityEngine;
using UnityEngine.UI;

public class Effect_icon : MonoBehaviour
{
    [SerializeField] Image icon_image;
    public void SetBulletObjectIcon(GameObject shooting_object)
    {
        icon_image.sprite = PickUpInterface.GetArcImage(BattlePlayerInterface.GetBulletControlFromDictionary(shooting_object).object_flightPattern);

    }
}
