/*
 * Sets up a dummy display for a player: the sprite is tinted with the player's color, the UI image
 * uses the same color at 0.7 alpha, and the rect is sized from the player's collider.
 */
using UnityEngine;
using UnityEngine.UI;

public class player_dummy_control : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer dummy_sprite;
    [SerializeField]
    private Image dummy_image;
    [SerializeField]
    private RectTransform dummy_rect;

    public void SetDefaultDummySprite(int dummy_id, Sprite _dummy_sprite, BoxCollider2D _dummy_box)
    {
        dummy_sprite.color = PlayerInterface.GetPlayerColor(dummy_id);
        dummy_image.color = PlayerInterface.GetPlayerColorPlusArufa(dummy_id, 0.7f);
        dummy_sprite.sprite = _dummy_sprite;
        // Width is size.x × 100 × scale.x, taken as absolute so a flipped scale still counts.
        // Height is (size.y − offset.y) × 100 × scale.y. For example, size (0.5, 1), offset.y 0.1
        // and scale 1 give 50 × 90.
        dummy_rect.sizeDelta = new Vector2(Mathf.Abs(_dummy_box.size.x * 100 * _dummy_box.transform.localScale.x), (_dummy_box.size.y - _dummy_box.offset.y) * 100 * _dummy_box.transform.localScale.y);

        PlayerInterface.IsEnemyId(dummy_id);
    }
}
