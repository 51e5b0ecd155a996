using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds one survival result; it is read by the leaderboard rows.
/// </summary>
public class Survival_Score_Object : ScriptableObject
{
    //mod ver
    public string ver = "";

    //Survival mod id
    public string Survival_player_ID = "";

    //Survival mod name
    public string Survival_player_name = "";

    //mode
    public string mode = "MODE";

    //打倒したSTAGE
    public List<int> Survival_clear_stage_list = new List<int>();

    //keyはマシン名、intはマシンを破壊した数
    public Dictionary<string, int> Survival_Stutas_Dictionary = new Dictionary<string, int>();

    /// <summary>
    /// Rank and player count are kept beside the scores; the leaderboard rows shown here do not
    /// read them.
    /// </summary>
    public int rankng;
    public int Survival_player;

    public float Survival_score_time; //自由変数のうちfloatで扱いたい変数

    public int Survival_score_point; //自由変数のうちintで扱いたい変数

    public int Survival_score_robot; //自由変数のうちintで扱いたい変数
}
