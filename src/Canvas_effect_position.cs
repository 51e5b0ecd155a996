/*
 * Moves this object to a bullet's world position. SetBulletObjectFix does this once.
 * SetBulletObjectPosition keeps the bullet in main_bullet, so Update follows it every frame. The
 * world position is written into localPosition.
 */
using UnityEngine;

public class Canvas_effect_position : MonoBehaviour
{

    private GameObject main_bullet;

    void Awake()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The check uses Unity's null test, so following stops once the tracked object is
        // destroyed.
        if (main_bullet != null)
        {
            SetPosition();
        }
    }


     /// <summary>
     /// テロップ表示用オブジェクトからオブジェクトから情報を共有する
     /// </summary>
     /// <param name="shooting_object"></param>
    public void SetBulletObjectFix(GameObject shooting_object)
    {
        main_bullet = shooting_object;
        SetPosition();
        // Clearing the reference right after the single move keeps Update from following the
        // object afterwards.
        main_bullet = null;
    }

    public void SetBulletObjectPosition(GameObject shooting_object)
    {
        main_bullet = shooting_object;
        SetPosition();
    }

    void SetPosition ( ){
         this.gameObject.transform.localPosition = main_bullet.transform.position;
    }
}
