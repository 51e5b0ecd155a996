/*
 * Stores stage spawn data as an asset made from the editor menu. Stage sheets hold per-stage
 * entries, each with a life value, a first spawn count and two lists of enemy prefabs paired with
 * their own 2D spawn points. Survival sheets and the single end-roll sheet instead keep prefabs
 * and spawn points in separate parallel lists.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class Enemy_Stage_List : ScriptableObject
{
    [System.Serializable]
    public class Sheet
    {
        public string Stage_name = string.Empty;

        public List<StageParam> Stage_list = new List<StageParam>();
    }

    [System.Serializable]
    public class StageParam
    {
        public float Stage_life;
        public int FirstSpawnCount;

        public List<Param> list = new List<Param>();
        public List<Param> mob_list = new List<Param>();
    }

    [System.Serializable]
    public class Param
    {
        public GameObject EnemyObject;
        public Vector2 SpawnPoint;
    }

    [System.Serializable]
    public class Survival_Sheet
    {
        public string Stage_name = string.Empty;

        public List<GameObject> boss_big_list = new List<GameObject>();
        /// <summary>
        /// Nothing here ties this list's length to boss_big_list, so any pairing by index depends
        /// on the data matching; the same holds for each prefab list and its spawn point list
        /// below.
        /// </summary>
        public List<Vector2> boss_big_Spawn_point = new List<Vector2>();

        public List<GameObject> boss_middle_list = new List<GameObject>();
        public List<Vector2> boss_middle_Spawn_point = new List<Vector2>();

        public List<GameObject> mob_list = new List<GameObject>();
        public List<Vector2> Spawn_point = new List<Vector2>();
    }

    [System.Serializable]
    public class Survival_Endroll_Sheet
    {
        public List<GameObject> mob_list = new List<GameObject>();
        public List<Vector2> Spawn_point = new List<Vector2>();
    }

    public List<Sheet> sheets = new List<Sheet>();

    public List<Survival_Sheet> Survival_sheets = new List<Survival_Sheet>();
    public Survival_Endroll_Sheet survival_endroll_sheet = new Survival_Endroll_Sheet();
}
