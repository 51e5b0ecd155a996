/*
 * Tints its sprite with the cartridge colour at start and destroys its own game object when
 * disabled.
 */
using UnityEngine.Tilemaps;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

public class bullet_child_cover : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();

        spriteRenderer.color = PlayerInterface.GetCartridgeColor(true);
    }

    private void OnDisable()
    {
        Destroy(gameObject);
    }
}
