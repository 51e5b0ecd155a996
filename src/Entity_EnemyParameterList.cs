/*
 * Holds per-enemy tuning as a Unity asset: named sheets whose Param rows give an enemy's gravity,
 * half-life, flap and scroll power, gauge maximum, phase-change time and localized names and
 * comments.
 */
using System.Collections.Generic;
using UnityEngine;

// ScriptableObjectを継承したDataSheetクラス
public class Entity_EnemyParameterList : ScriptableObject
{
    public List<Sheet> sheets = new List<Sheet>();

    /// <summary>
    /// Sheet has to stay Serializable, or Unity would not save the sheet list with the asset.
    /// </summary>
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
        public string EnemyName;
        public float GravityScale;
        public float HarfLife;
        public float FlapPower;
        public float ScrollPower;
        public float GaugeMax;
        public float PhaseChangeTime;
        public string Name_jp;
        public string Name_eg;
        public string Comment_jp;
        public string Comment_Eg;

    }
}
