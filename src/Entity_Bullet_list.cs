/*
 * Holds bullet definitions as a Unity asset: a list of named sheets, each holding Param rows, one
 * per bullet type, with its names, physics scales, flight pattern and flags. Both nested classes
 * are marked Serializable so that Unity stores the nested lists inside the asset.
 */
using System.Collections.Generic;
using UnityEngine;

// ScriptableObjectを継承したDataSheetクラス
public class Entity_Bullet_list : ScriptableObject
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
        public string Name;
        public string Name_jp;
        public string Name_eg;
        public string MaterialSound;
        public int layer;
        public string Size;
        public float MassScale;
        public float GravityScale;
        public string FlightPattern;
        public bool Crash;
        public bool Spin;
        public bool Reverse;
        public string Genre_jp;
        public string Genre_Eg;
        public string Comment_jp;
        public string Comment_Eg;
    }
}
