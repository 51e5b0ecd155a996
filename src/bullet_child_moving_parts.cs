using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class bullet_child_moving_parts : MonoBehaviour
{
    Dictionary<GameObject, Coroutine> parent_off_coroutines = new Dictionary<GameObject, Coroutine>();

    void Start()
    {

    }

    /// <summary>
    /// Objects the interface accepts become children, so they move with the platform. A rider that
    /// touches again within the delay has its pending detach stopped.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (PickUpInterface.GetPlatformMovingChildEnable(collision.gameObject))
        {
            if (parent_off_coroutines.TryGetValue(collision.gameObject, out Coroutine pending))
            {
                StopCoroutine(pending);
            }
            collision.transform.parent = gameObject.transform;
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (PickUpInterface.GetPlatformMovingChildEnable(collision.gameObject) && gameObject.activeInHierarchy)
        {
            // The short delay lets a rider that re-touches within it stay parented. The check
            // below skips objects that were re-parented elsewhere.
            parent_off_coroutines[collision.gameObject] = StartCoroutine(SetParentOff(0.01f, collision.gameObject));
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
