/*
 * Stores rows of a number and three text fields in a Unity asset, split into named sheets.
 */
using System.Collections.Generic;
using UnityEngine;

public class Entity_TextList : ScriptableObject
{
  public List<Sheet> sheets = new List<Sheet>();

  [System.Serializable]
  public class Sheet
  {
    /// <summary>
    /// Defaults to empty, not null.
    /// </summary>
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
  }
}
