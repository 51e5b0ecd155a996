/*
 * Keeps an effect's RectTransform sized to a bullet's box collider and moves it onto that bullet
 * each frame. SetBulletObjectPosition must run first, because it sets the target and Update does
 * nothing until then.
 */
using UnityEngine;


public class EffectPosition : MonoBehaviour
{
    private RectTransform rect_;
    private GameObject main_bullet;
    private void Awake()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Stops following once the bullet is destroyed, because destroyed Unity objects compare
        // equal to null.
        if (main_bullet != null)
        {
            SetBulletPosition();
        }
    }


    public void SetBulletObjectPosition(GameObject shooting_object)
    {
        if (rect_ == null) {
            rect_ = GetComponent<RectTransform>();
        }
        
        
        rect_.sizeDelta = new Vector2(BattlePlayerInterface.GetBulletBoxCollider2DFromDictionary(shooting_object).size.x,
            BattlePlayerInterface.GetBulletBoxCollider2DFromDictionary(shooting_object).size.y);

        main_bullet = shooting_object;
        SetBulletPosition();
    }


    private void SetBulletPosition()
    {
        this.gameObject.transform.position = main_bullet.transform.position;
    }

}
