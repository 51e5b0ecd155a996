/*
 * Asset of round spawn data made from the editor menu: each named sheet holds prefab lists tagged
 * with a size string, single prefabs tagged with a size string, and entries holding one prefab
 * each with no size string.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class Round_Spawn_list_Office : ScriptableObject
{
    public List<Round_Spawn_Sheet> sheet = new List<Round_Spawn_Sheet>();
}

[System.Serializable]
public class Round_Spawn_Sheet
{
    public string Spawn_list_name = string.Empty;

    public List<Round_Spawn_Param> param = new List<Round_Spawn_Param>();

    public List<Round_Spawn_Param_parent> param_parent = new List<Round_Spawn_Param_parent>();

    public List<Round_Spawn_Param_Lsize> param_Lsize = new List<Round_Spawn_Param_Lsize>();
}

[System.Serializable]
public class Round_Spawn_Param
{
    /// <summary>
    /// The size is free text; nothing in these classes checks it against a fixed set of values.
    /// </summary>
    public string size;

    public List<GameObject> Spawn_list = new List<GameObject>();
}

[System.Serializable]
public class Round_Spawn_Param_parent
{
    public string size;

    public GameObject Spawn_object;
}

[System.Serializable]
public class Round_Spawn_Param_Lsize
{
    public GameObject Spawn_object_L;
}
