/*
 * Stores the same pattern columns as Entity_EnemyAllPatterm, minus the Enemy_name column, as named
 * sheets of Param rows in a Unity asset. The Serializable nested classes let Unity keep the lists
 * inside it.
 */
using System.Collections.Generic;
using UnityEngine;

// ScriptableObjectを継承したDataSheetクラス
public class Entity_EnemyList : ScriptableObject
{
    public List<Sheet> sheets = new List<Sheet>();

    // 構造をわかりやすくするための追加用クラスA
    [System.Serializable]
    public class Sheet // スプレッドシートのシートを格納するクラス
    {
        public string name = string.Empty;
        public List<Param> list = new List<Param>();
    }

    // 構造をわかりやすくするための追加用クラスB
    [System.Serializable]
    public class Param // スプレッドシートのデータを格納するクラス
    {
        public double Number;
        public string AttackType;
        public string Move;
        public string FlightPattern;
        public float IntervalTime;
        public float PickupLimit;
        public int LoopTime;
        public int FunctionCount;
        public float powerX;
        public float PlusX;
        public float powerY;
        public float PlusY;
        public string memo;

    }
}
