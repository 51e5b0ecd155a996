/*
 * In gimmick mode, at start, fires the animator's "left" or "right" trigger at random; otherwise
 * no trigger is set.
 */
using UnityEngine;

public class Vessel_Ground : MonoBehaviour
{
    private Animator vessel_ground_animator;

    void Start()
    {
        vessel_ground_animator = GetComponent<Animator>();

        if (PlayerInterface.IsGimmickMode())
        {
            SetSwingAnimation();
        }
    }

    private void SetSwingAnimation()
    {
        // The integer Range excludes 2, so each side has even odds.
        if (Random.Range(0, 2) == 0)
        {
            vessel_ground_animator.SetTrigger("left");
        }
        else
        {
            vessel_ground_animator.SetTrigger("right");
        }
    }
}
