/*
 * Each physics step, sets a SurfaceEffector2D speed from the parent's rotation and x scale. The
 * belt direction reverses when the parent is mirrored or turned past 90 degrees either way.
 */
using UnityEngine;

public class bullet_child_conveyor : MonoBehaviour
{
    private SurfaceEffector2D surface;

    [SerializeField] float surface_speed = 5.0f;
    private float surface_speed_def = 5.0f;

    private GameObject parent_object;

    [SerializeField] float angle_now;

    private void Awake()
    {
        parent_object = gameObject.transform.parent.gameObject;

        surface = GetComponent<SurfaceEffector2D>();
        surface_speed_def = surface_speed;

        SetSpeedcondition();
    }

    private void OnEnable()
    {
        SetSpeedcondition();
    }

    private void SetSpeedcondition()
    {
        // For example, surface_speed 5 with parent x scale -1 gives -5. This runs only in Awake
        // and OnEnable, so scale changes while enabled are not picked up.
        surface_speed_def = parent_object.transform.localScale.x * surface_speed;
    }

    private void FixedUpdate()
    {
        SetConveryor();
    }

    private void SetConveryor()
    {
        // For example, parent z 90 gives 270, and |270 - 180| is 90, not below 90, so speed stays
        // positive; z 180 gives 180, which reverses it.
        angle_now = GetAngleNow(parent_object.transform.eulerAngles.z) % 360;

        if (Mathf.Abs(angle_now - 180) < 90.0f)
        {
            surface.speed = -surface_speed_def;
        }
        else
        {
            surface.speed = surface_speed_def;
        }
    }

    private float GetAngleNow(float parent_eulerAngles)
    {
        // With eulerAngles.z in [0, 360), this returns 360 - z.
        return Mathf.Abs(-parent_eulerAngles + 360.0f);
    }
}
