/*
 * Drives the body horizontally at a fixed speed, reversing when it touches a Wall-tagged object or
 * when its horizontal speed falls below 0.1, as happens when it is blocked.
 */
using UnityEngine;

public class ceiling_limit_moving : MonoBehaviour
{
    private Rigidbody2D rigidbody_;
    private float moving_speed = 10f;
    // Start is called before the first frame update
    void Start()
    {
        rigidbody_ = GetComponent<Rigidbody2D>();
    }
    private void FixedUpdate()
    {
        if (Mathf.Abs(rigidbody_.velocity.x) < 0.1f)
        {
            moving_speed = -moving_speed;
        }
        rigidbody_.velocity = new Vector2(moving_speed, rigidbody_.velocity.y);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Wall")
        {
            moving_speed = -moving_speed;
        }
    }
}
