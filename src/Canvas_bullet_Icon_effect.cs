/*
 * Resizes this UI rectangle and sets its icon to match a given shooting object. The size is the
 * object's BoxCollider2D size times 100, so a 1.5 × 0.5 collider gives 150 × 50. The sprite is the
 * arc image looked up by the object's flight pattern.
 */
using UnityEngine;
using UnityEngine.UI;

public class Canvas_bullet_Icon_effect : MonoBehaviour
{

    // 矩形用変数
    private RectTransform rect_ = null;

    // 現在のアイコン画像
    [SerializeField] private Image icon_image;
    /// <summary>
    /// テロップ表示用オブジェクトからオブジェクトから情報を共有する
    /// </summary>
    /// <param name="shooting_object"></param>
    public void SetBulletObjectIcon(GameObject shooting_object)
    {
        // The RectTransform is fetched on the first call and reused afterwards.
        if (rect_ == null)
        {

            // 矩形変形要素の取得
            rect_ = GetComponent<RectTransform>();
        }

        // 矩形のサイズを置いたオブジェクトに合わせる
        rect_.sizeDelta = new Vector2(BattlePlayerInterface.GetBulletBoxCollider2DFromDictionary(shooting_object).size.x * 100, 
            BattlePlayerInterface.GetBulletBoxCollider2DFromDictionary(shooting_object).size.y * 100);

        // アイコン画像を置いたオブジェクトに合わせる
        icon_image.sprite = PickUpInterface.GetArcImage(BattlePlayerInterface.GetBulletControlFromDictionary(shooting_object).object_flightPattern);

    }
}
