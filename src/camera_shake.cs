/*
 * Jitters the object's local x and y around the position captured in Start; SetShake arms a
 * duration and strength, FixedUpdate moves the object again every time_shake seconds, and EndShake
 * restores the rest position once the duration runs out.
 */
using UnityEngine;

public class camera_shake : MonoBehaviour
{
    private float time_shake = 0.02f;
    private float magnitude_pow;
    private Vector3 pos;
    private float time_update, time_shake_update;
    // Start is called before the first frame update
    void Start()
    {
        pos = transform.localPosition;
    }

    void FixedUpdate()
    {
        if (time_update > 0)
        {
            if (time_shake_update > 0)
            {
                time_shake_update -= Time.deltaTime;
            }
            else
            {
                time_shake_update = time_shake;
                DoShake();
            }
            time_update -= Time.deltaTime;
            EndShake();
        }
    }
    public void SetShake(float time, float magnitude)
    {
        // A request replaces the running shake only if it is at least as strong and as long; e.g.
        // with 0.3 s left at 0.5, SetShake(0.2, 1) is ignored.
        if (magnitude >= magnitude_pow && time >= time_update)
        {
            time_update = time;
            magnitude_pow = magnitude;
        }
    }
    private void DoShake()
    {
        float x_rand = pos.x + Random.Range(-1f, 1f) * magnitude_pow;
        float y_rand = pos.y + Random.Range(-1f, 1f) * magnitude_pow;
        transform.localPosition = new Vector3(x_rand, y_rand, pos.z);
    }
    private void EndShake()
    {
        if (time_update <= 0)
        {
            magnitude_pow = 0;
            transform.localPosition = pos;
        }
    }
}
