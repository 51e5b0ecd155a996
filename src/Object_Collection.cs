/*
 * Asset holding shooting prefabs grouped by stage: each stage sheet has a name and an array of
 * named sheets, and each of those holds an array of prefabs.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class Object_Collection : ScriptableObject
{
    public List<Shooting_Object_Stage_Sheet> sheet = new List<Shooting_Object_Stage_Sheet>();
}

[System.Serializable]
public class Shooting_Object_Stage_Sheet
{
    public Shooting_Object_Sheet[] stage_objects;

    public string Stage_name = string.Empty;
}

[System.Serializable]
public class Shooting_Object_Sheet
{
    public GameObject[] shoot_objects;

    public string Param_name = string.Empty;
}
