/*
 * Stores rows of a number and seven text fields in a Unity asset, grouped into named sheets
 * holding their own row lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class Entity_Tutorial_text : ScriptableObject
{
  public List<Sheet> sheets = new List<Sheet>();

  [System.Serializable]
  public class Sheet
  {
    public string name = string.Empty;
    public List<Param> list = new List<Param>();
  }

  /// <summary>
  /// Serializable so Unity saves rows inside the asset.
  /// </summary>
  [System.Serializable]
  public class Param
  {
    public double Number;
    public string Aciton;
    public string Mission;
    public string Spawn;
    public string Chapter_jp;
    public string Chapter_eg;
    public string Comment_jp;
    public string Comment_eg;
  }
}
