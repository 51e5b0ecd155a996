/*
 * Spawns bullet_control prefabs from a list in round-robin order, in one of three modes picked in
 * the Inspector. OBJECT spawns one at start and a replacement whenever the last one is destroyed
 * or inactive. TIME spawns one each time the limit_time timer runs out. HELPER registers a limit
 * for helper 1 with BattlePlayerInterface, then spawns on the timer only while that helper may
 * spawn and the game is in gimmick mode outside story mode. Positions come from spawn_point,
 * optionally moved to a side wall.
 */
using System.Collections.Generic;
using UnityEngine;

public class back_spwn_object : MonoBehaviour
{
    public enum SPAWN_MODE
    {
        OBJECT,
        TIME,
        HELPER
    }

    public SPAWN_MODE spawn_mode;

    /// <summary>
    /// Passed as the limit for helper 1 in HELPER mode.
    /// </summary>
    private int helper_limit = 2;

    [SerializeField] float limit_time = 5.0f;

    [SerializeField] Vector3 spawn_point;
    [SerializeField] List<Vector3> spawn_point_list;
    [SerializeField] List<GameObject> spawn_object_list;

    private GameObject spawned_object;

    /// <summary>
    /// Index of the next prefab to spawn.
    /// </summary>
    private int now_number = 0;

    private float time;

    /// <summary>
    /// With use_wall_position, the spawn x becomes ±33, following the sign of spawn_point.x.
    /// </summary>
    private float wall_position_x = 33.0f;

    [SerializeField] bool use_wall_position;

    void Start()
    {
        // The timer starts full, so the first timed spawn waits a full limit_time.
        time = limit_time;

        switch (spawn_mode)
        {
            case SPAWN_MODE.TIME:
                break;
            case SPAWN_MODE.OBJECT:
                // The start spawn uses spawn_point as is; later replacements go through
                // GetVectorSpawnPotision.
                SetSpawn(spawn_point);
                break;

            case SPAWN_MODE.HELPER:
                BattlePlayerInterface.SetHelperLimit(1, helper_limit);
                break;
        }
    }

    private void FixedUpdate()
    {
        switch (spawn_mode)
        {
            case SPAWN_MODE.TIME:
                // Spawns only once the timer is below zero; for example, 5 s at a 0.02 s fixed
                // step takes about 251 steps.
                if (time < 0.0f)
                {
                    SetSpawn(GetVectorSpawnPotision());
                    time = limit_time;
                }
                else
                {
                    time -= Time.deltaTime;
                }
                break;

            case SPAWN_MODE.OBJECT:
                // Unity's null check also catches a spawned object that has been destroyed.
                if (spawned_object == null || !spawned_object.activeInHierarchy)
                {
                    SetSpawn(GetVectorSpawnPotision());
                    spawned_object.GetComponent<bullet_control>().SetBulletSound();
                }
                break;

            case SPAWN_MODE.HELPER:
                if (BattlePlayerInterface.GetHelperSpawnEnable(1))
                {
                    if (!PlayerInterface.GetStoryModeNow() && PlayerInterface.IsGimmickMode())
                    {
                        if (time < 0.0f)
                        {
                            // The helper is registered with the interface before its object is
                            // spawned.
                            BattlePlayerInterface.SetHelperObject(1);
                            SetSpawn(GetVectorSpawnPotision());
                            time = limit_time;
                        }
                        else
                        {
                            time -= Time.deltaTime;
                        }
                    }
                }
                break;
        }
    }

    void SetSpawn(Vector3 spawn_position)
    {
        spawned_object = Instantiate(spawn_object_list[now_number], spawn_position, spawn_object_list[now_number].transform.rotation);
        // Every spawned object gets SetDefault(false) right after creation.
        spawned_object.GetComponent<bullet_control>().SetDefault(false);

        now_number++;

        // With 3 prefabs the order is 0, 1, 2, 0, 1, and so on.
        if (now_number >= spawn_object_list.Count)
        {
            now_number = 0;
        }
    }

    private Vector3 GetVectorSpawnPotision()
    {
        if (use_wall_position)
        {
            // An x of exactly 0 goes to the +33 side.
            if (spawn_point.x < 0.0f)
            {
                return new Vector3(-wall_position_x, spawn_point.y, spawn_point.z);
            }
            else
            {
                return new Vector3(wall_position_x, spawn_point.y, spawn_point.z);
            }
        }
        else
        {
            return spawn_point;
        }
    }
}
