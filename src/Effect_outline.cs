/*
 * Draws a tinted, enlarged copy of a bullet's sprite as an outline. One of the three setup methods
 * picks the tint, sorting order and size margin, and stores the bullet's renderer. FixedUpdate
 * then copies that renderer's current sprite every physics step, so a setup call must come first
 * or the copy has no source.
 */
using UnityEngine;

public class Effect_outline : MonoBehaviour
{
    /// <summary>
    /// Negative sorting orders place the outline below renderers with higher orders in the same
    /// sorting layer.
    /// </summary>
    private int layer_plus_bullet = -20;
    private int layer_plus_crash = -25;
    private int layer_plus_top_bullet = -30;

    private float sprite_plus_bullet = 0.5f;
    private float sprite_plus_crash = 1f;
    private float sprite_plus_top_bullet = 2f;
    private float sprite_sub_bullet_arufa = 0.5f;

    private GameObject parent_object;
    [SerializeField] SpriteRenderer image_sprite;
    SpriteRenderer target_sprite;
    



    private void FixedUpdate()
    {
        SetSpriteImage();
    }
    private void SetSpriteImage()
    {
        image_sprite.sprite = target_sprite.sprite;
        
    }
    public void SetEffectCrashColor(int ID,GameObject bullet_,SpriteRenderer bullet_sprite)
    {
        // Uses player index -1 rather than ID for the crash tint.
        image_sprite.color = PlayerInterface.GetPlayerColorPlusArufa(-1,0.7f);
        image_sprite.sortingOrder = layer_plus_crash;
        target_sprite = bullet_sprite;
        SetScale(BattlePlayerInterface.GetBulletBoxCollider2DFromDictionary(bullet_), sprite_plus_crash);
        SetSpriteImage();
        

    }

    public void SetEffectPlayerColor(int ID, GameObject bullet_, SpriteRenderer bullet_sprite)
    {
        image_sprite.color = PlayerInterface.GetPlayerColorPlusArufa(ID, 0.7f);
        image_sprite.sortingOrder = layer_plus_bullet;
        target_sprite = bullet_sprite;
        SetScale(BattlePlayerInterface.GetBulletBoxCollider2DFromDictionary(bullet_), sprite_plus_bullet);
        SetSpriteImage();
       
    }

    public void SetEffectSubPlayerColor(int ID, GameObject bullet_, SpriteRenderer bullet_sprite)
    {
        image_sprite.color = PlayerInterface.GetPlayerColorPlusArufa(ID, sprite_sub_bullet_arufa);
        image_sprite.sortingOrder = layer_plus_top_bullet;
        target_sprite = bullet_sprite;
        SetScale(BattlePlayerInterface.GetBulletBoxCollider2DFromDictionary(bullet_), sprite_plus_top_bullet);
        SetSpriteImage();

    }

    private void SetScale( BoxCollider2D boxCollider,float sprite_plus)
    {
        // Scale per axis is (size + margin) / size, so a collider 2 units wide with margin 0.5
        // gets an x scale of 1.25, adding the margin in collider units. Z scale is set to 0.
        gameObject.transform.localScale = new Vector3(Mathf.Abs((boxCollider.size.x + sprite_plus) / boxCollider.size.x),
            (boxCollider.size.y + sprite_plus) / boxCollider.size.y,0);

       
    }
}
