/*
 * Pushes a bullet back out of solid scenery it has sunk into, and tests for something solid below
 * it. SetOverClip acts only when a raycast hit names another object on the wall, object, ground or
 * ceiling layer while the rigidbody overlaps some collider. It then steps the transform against
 * the velocity by an amount scaled from the box size.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bullet_overclip : MonoBehaviour
{
    float pre_flap;

    public void SetPreFlap(BoxCollider2D boxCollider)
    {
        // Half the box diagonal: a 2 by 1 box gives sqrt(1 + 0.25), about 1.12.
        pre_flap = Mathf.Abs(Mathf.Sqrt(Mathf.Pow(boxCollider.size.x / 2f, 2f) + Mathf.Pow(boxCollider.size.y / 2f, 2f)));
    }

    public float GetPreFlap()
    {
        return pre_flap;
    }

    public void SetOverClip(Rigidbody2D object_rigidbody, BoxCollider2D boxCollider, RaycastHit2D hit, Collider2D[] Collider2D_overlap)
    {
        if (hit.collider != null)
        {
            if (hit.collider.gameObject != gameObject)
            {
                #region　貫通
                if (object_rigidbody.OverlapCollider(new ContactFilter2D(), Collider2D_overlap) > 0)
                {
                    if (hit.collider.gameObject.layer == LayerMask.NameToLayer("wall") ||
                        hit.collider.gameObject.layer == LayerMask.NameToLayer("object") ||
                        hit.collider.gameObject.layer == LayerMask.NameToLayer("ground") ||
                        hit.collider.gameObject.layer == LayerMask.NameToLayer("ceiling"))
                    {
                        gameObject.transform.position = GetVectorPlus(gameObject.transform.position, boxCollider, object_rigidbody.velocity);
                    }
                }
                #endregion
            }
        }
    }

    Vector2 GetVectorPlus(Vector2 point, BoxCollider2D boxCollider, Vector2 vector_ray)
    {
        // Each axis moves a fortieth of the box size times the reversed, clamped velocity. With
        // width 1 and x velocity 20 the step is -0.5, and a velocity of 0.3 still moves -0.025.
        return new Vector3(point.x + (boxCollider.size.x / 40f) * -Mathf.Clamp(GetMathVector(vector_ray.x), -100f, 100f),
            point.y + (boxCollider.size.y / 40f) * -Mathf.Clamp(GetMathVector(vector_ray.y), -100f, 100f), 0f);
    }

    float GetMathVector(float moth)
    {
        // Raises magnitudes below one to a full unit so a slow bullet is still pushed; zero stays
        // zero, so that axis does not move.
        if (moth < 1f && moth > 0f)
        {
            return 1f;
        }
        else if (moth > -1f && moth < 0f)
        {
            return -1f;
        }
        return moth;
    }

    public bool IsGroundOver(Vector2 bullet_size)
    {
        // True when a line from the centre straight down by bullet_size.y meets anything on the
        // platform or object layers.
        if (Physics2D.Linecast(gameObject.transform.position, new Vector2(gameObject.transform.position.x, gameObject.transform.position.y - bullet_size.y), PickUpInterface.GetPlatformAndObjectLayerMask()))
        {
            return true;
        }
        return false;
    }
    List<RaycastHit2D> hits = new List<RaycastHit2D>();
}
