/*
 * Stores rows of six text fields, two doubles and a float in a Unity asset, grouped into named
 * sheets.
 */
using System.Collections.Generic;
using UnityEngine;

public class Entity_ItemList : ScriptableObject
{
  public List<Sheet> sheets = new List<Sheet>();

  /// <summary>
  /// Serializable so Unity saves sheets with the asset.
  /// </summary>
  [System.Serializable]
  public class Sheet
  {
    public string name = string.Empty;
    public List<Param> list = new List<Param>();
  }

  [System.Serializable]
  public class Param
  {
    public double Number;
    public string Name;
    public string Name_jp;
    public string Name_eg;
    public string Size;
    public float Player_math;
    public double Count;
    public string Comment_jp;
    public string Comment_Eg;
  }
}
