/*
 * Holds shooting data as an asset made from the editor menu: each named sheet groups prefab spawn
 * sets for standard and special attacks plus one set for a mega crash, kept in two separate sheet
 * lists, sheet and Mobsheet.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class Enemy_Shooting_list : ScriptableObject
{
    [System.Serializable]
    public class Sheet
    {
        public string Shooting_list_name = string.Empty;

        public List<Param> Standard_Shooting_param_list = new List<Param>();

        public List<Param> Special_Shooting_param_list = new List<Param>();

        public Param MegaCrash_Shooting_param = new Param();
    }

    [System.Serializable]
    public class Param
    {
        public List<GameObject> Spawn_list = new List<GameObject>();
    }

    public List<Sheet> sheet = new List<Sheet>();

    public List<Sheet> Mobsheet = new List<Sheet>();
}
