/*
 * Stores rows of a number and six text fields in a Unity asset, split into named sheets.
 */
using System.Collections.Generic;
using UnityEngine;

public class Entity_StageName : ScriptableObject
{
  public List<Sheet> sheets = new List<Sheet>();

  [System.Serializable]
  public class Sheet
  {
    public string name = string.Empty;
    /// <summary>
    /// Starts empty, so a sheet with no rows has a list, not null.
    /// </summary>
    public List<Param> list = new List<Param>();
  }

  [System.Serializable]
  public class Param
  {
    public double Number;
    public string Name;
    public string Selected;
    public string Name_jp;
    public string Name_eg;
    public string Comment_jp;
    public string Comment_Eg;
  }
}
