/*
 * Makes a child sprite follow its enemy parent. Each frame it copies the color of the sprite on
 * the parent's first child, and when the parent's pick mode changes it fires the matching animator
 * trigger. References are cached in Start, so the object must sit under a parent that holds
 * Enemy_control.
 */
using UnityEngine;

public class Enemy_child : MonoBehaviour
{
    private bool color_changed;
    SpriteRenderer parent_sprite;
    SpriteRenderer _sprite;
    private Color now_color;

    private Enemy_control enemy_con;

    /// <summary>
    /// Starts at NORMAL, so no trigger fires until the parent's mode differs.
    /// </summary>
    public Enemy_control.NOW_PICK_MODE now_mode = Enemy_control.NOW_PICK_MODE.NORMAL;

    private Animator animator;

    // Start is called before the first frame update
    void Start()
    {
        enemy_con =transform.parent.GetComponent<Enemy_control>();
        animator = GetComponent<Animator>();
        parent_sprite = transform.parent.GetChild(0).GetComponent<SpriteRenderer>();
        _sprite = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    private void Update()
    {
        SetChangeColor();
        if(now_mode != enemy_con.pick_mode)
        {
            now_mode = enemy_con.pick_mode;
            SetChangeAnimator();
        }
    }

    private void SetChangeColor()
    {
        if(parent_sprite.color != _sprite.color)
        {
            _sprite.color = parent_sprite.color;
        }
    }

    private void SetChangeAnimator()
    {
        // Modes other than these three fire no trigger.
        switch (now_mode)
        {
            case Enemy_control.NOW_PICK_MODE.PICK:
                animator.SetTrigger("pick");
                break;
            case Enemy_control.NOW_PICK_MODE.SHOOT:
                animator.SetTrigger("shoot");
                break;
            case Enemy_control.NOW_PICK_MODE.NORMAL:
                animator.SetTrigger("normal");
                break;
        }
    }
}
