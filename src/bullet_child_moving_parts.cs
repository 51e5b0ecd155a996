using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class bullet_child_moving_parts : MonoBehaviour
{
    void Start()
    {

    }

    /// <summary>
    /// Objects the interface accepts become children, so they move with the platform.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (PickUpInterface.GetPlatformMovingChildEnable(collision.gameObject))
        {
            collision.transform.parent = gameObject.transform;
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (PickUpInterface.GetPlatformMovingChildEnable(collision.gameObject) && gameObject.activeInHierarchy)
        {
            // The short delay lets a rider that re-touches within it stay parented. The check
            // below skips objects that were re-parented elsewhere.
            StartCoroutine(SetParentOff(0.01f, collision.gameObject));
        }
    }

    private IEnumerator SetParentOff(float delay, GameObject col_object)
    {
        yield return new WaitForSeconds(delay);
        if (col_object.transform.parent == gameObject.transform)
        {
            col_object.transform.parent = null;
        }
    }
}
