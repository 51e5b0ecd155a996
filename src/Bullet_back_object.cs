using UnityEngine;

public class Bullet_back_object : MonoBehaviour
{
    SpriteRenderer spriteRenderer;
    SpriteRenderer parentRenderer;
    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer = this.GetComponent<SpriteRenderer>();
        // Copies the parent's colour once at start, so a later change to the parent's colour is
        // not followed; the object must have a parent with a SpriteRenderer.
        parentRenderer = transform.parent.GetComponent<SpriteRenderer>();
        
        spriteRenderer.color = parentRenderer.color;

    }

}
