/*
 * Stores rows of three text fields and seven double fields, including the row number, in a Unity
 * asset, grouped into named sheets.
 */
using System.Collections.Generic;
using UnityEngine;

public class Entity_Office_enemy_box_car : ScriptableObject
{
  /// <summary>
  /// Starts empty, so a new asset has zero sheets, not null.
  /// </summary>
  public List<Sheet> sheets = new List<Sheet>();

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
    public string AttackType;
    public string Move;
    public string FlightPattern;
    public double IntervalTime;
    public double LoopTime;
    public double powerX;
    public double PlusX;
    public double powerY;
    public double PlusY;
  }
}
