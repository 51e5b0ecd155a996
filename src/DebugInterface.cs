/*
 * Collects play statistics in static fields and formats them as text. It counts games by player
 * count, winning damage values per player count, rounds whose winning damage is zero, and one
 * record per round holding the round number followed by each player's damage. Callers feed it with
 * SetPlayNumber per game and SetResultAverage per round. debug_on gates the output: the play and
 * average texts are empty when it is off, and SetTextSave writes a file only when it is on.
 * GetStringRoundText and SetTextSaveLog do not check it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using System.IO;

public class DebugInterface : MonoBehaviour
{

    // デバック文言の合資格を設定（リリース時はfalse）
    [SerializeField] private static bool debug_on = false;

    //　２，3，４人で再生された回数
    private static int play2 = 0;
    private static int play3 = 0;
    private static int play4 = 0;

    //　２，3，４人で勝利したポイント回数の平均
    private static List<float> damage2_win_average = new List<float>();
    private static List<float> damage3_win_average = new List<float>();
    private static List<float> damage4_win_average = new List<float>();

    // ポイント回数が両人ともゼロで終了した回数
    private static int zero_win_average = 0;

    // 各ラウンドの終了時の結果の平均
    private static List<List<float>> All_round_average = new List<List<float>>();


    /// <summary>
    /// デバックの状態を確認
    /// </summary>
    /// <returns></returns>
    public static bool IsDebugNow()
    {
        // Unity does not serialize static fields, so debug_on can change only in code.
        return debug_on;
    }
    /// <summary>
    /// 開発中表記を
    /// 開発表記と展示表記とに分岐
    /// </summary>
    /// <returns></returns>
    public static string GetStringOpeningTitleText()
    {
        // デバック文言の切り替え
        if (IsDebugNow())
        {
            // デバックの切り替え
            switch (true)
            {
                // With debug on, the first string is returned.
                case true:
                    return "展示用Sample";
                default:
                    return "開発中Sample";
            }

        }
        else
        {

            // With debug off, the development label is returned.
            return "開発中Sample";
        }
    }

    /// <summary>
    /// テキストをリザルト用にフォーマット
    /// </summary>
    public static string GetStringPlayText()
    {
        // デバックがオフならば
        if (!IsDebugNow())
        {
            // With debug on, the counts 3, 1 and 0 give "2p:3 3p:1 4p:0 all:4".
            return "";
        }
        // 二人、三人、四人でプレイをした回数
        return "2p:" + GetPlayNumber(2) + " " + "3p:" + GetPlayNumber(3) + " " + "4p:" + GetPlayNumber(4) +
            " all:" + (GetPlayNumber(2) + GetPlayNumber(3) + GetPlayNumber(4)) + "";
    }

    /// <summary>
    /// テキストをリザルト用にフォーマット
    /// </summary>
    public static string GetStringAvaregeText()
    {
        // デバックがオフならば
        if (!IsDebugNow())
        {
            // Averages come from GetResultAverage and the zero count from GetZeroRound.
            return "";
        }
        // 平均値テキスト
        return "2avarage:" + GetResultAverage(2) + " " + "3avarage:" + GetResultAverage(3) + " " + "4avarage:" + GetResultAverage(4) + " Zero:" + GetZeroRound() + "";
    }

    /// <summary>
    /// テキストをラウンド毎にフォーマット
    /// </summary>

    public static string GetStringRoundText()
    {
        // 平均値テキスト

        string round_text = "";

        // Each record has the round number at index 0 and the player damages after it.
        for (int round = 0; round < All_round_average.Count; round++)
        {
            for (int number = 0; number < All_round_average[round].Count; number++)
            {

                if (number == 0)
                {

                    // The round number is printed as a float, so a whole number shows without
                    // decimals.
                    round_text += "ROUND" + All_round_average[round][number] + " ";
                }
                else
                {

                    // The record [2, 10, 5] gives "ROUND2 p1 10pt p2 5pt " followed by a newline.
                    round_text += "p" + number + " " + All_round_average[round][number] + "pt ";

                    // The newline comes only after the last player, so a record with no players
                    // adds none.
                    if (number == All_round_average[round].Count - 1)
                    {
                        round_text += "\n";
                    }

                }
            }

        }
        return round_text;

    }

    /// <summary>
    /// ログの生成
    /// </summary>
    public static void SetTextSave()
    {
        if (debug_on)
        {
            //テキストファイルを生成
            StreamWriter streamWriter;
            // The file goes to the parent of the working directory, and false overwrites any file
            // written earlier that day.
            streamWriter = new StreamWriter("../" + GetTextStringName() + ".txt", false);

            //１行追加する
            streamWriter.WriteLine(GetStringPlayText() + "\n" + GetStringAvaregeText() + "\n" + GetStringRoundText());
            //StreamWriter を閉じる
            streamWriter.Flush();
            // Flush is called before Close, so the whole text is written out before the writer is
            // released.
            streamWriter.Close();
        }

    }

    /// <summary>
    /// ログのファイル名
    /// </summary>
    /// <returns></returns>
    public static string GetTextStringName()
    {

        // The parts are not zero-padded, so single-digit months and days appear as one digit.
        return DateTime.Now.Year + "_" + DateTime.Now.Month + "_" + DateTime.Now.Day + "log";
    }

    /// <summary>
    ///　Debug，Buildログの生成
    /// </summary>
    public static void SetTextSaveLog()
    {

        // This logs the same text that SetTextSave writes, even with debug off.
        Debug.Log(GetStringPlayText() + "\n" + GetStringAvaregeText() + "\n" + GetStringRoundText());
        Debug.Log("SetTextStringName" + GetTextStringName());
    }



    /// <summary>
    /// 各プレイヤー数のゲーム総回数の上昇
    /// </summary>
    public static void SetPlayNumber()
    {

        // 現在のプレイ人数が
        switch (PlayerInterface.GetPlayerNumbers())
        {

            // Player counts other than 2, 3 and 4 are not counted.
            case 2: play2++; break;
            case 3: play3++; break;
            case 4: play4++; break;

        }
    }

    /// <summary>
    /// 総回数を取得
    /// </summary>
    /// <param name="number"></param>
    /// <returns></returns>
    public static int GetPlayNumber(int number)
    {


        switch (number)
        {
            case 2: return play2;
            case 3: return play3;
            case 4: return play4;
            // Any other count returns 0.
            default: return 0;
        }

    }


    /// <summary>
    /// プレイヤーの勝利平均の格納
    /// </summary>
    public static void SetResultAverage()
    {
        // リスト内リストを初期化
        List<float> all_round = new List<float>();

        // 最初にラウンド数入れる
        all_round.Add(ScoreInterface.GetRound());

        // 各プレイヤーの結果を入れる
        all_round.AddRange(ScoreInterface.GetRoundPlayerDamages());

        // ラウンド毎のプレイヤーのポイントを取得
        All_round_average.Add(all_round);

        // 双方のダメージが等しい時
        if (ScoreInterface.GetRoundWinDamage(9e+11f) == 0)
        {
            // 総回数を増やる
            zero_win_average++;

            // A zero-damage round is kept in the round records and the zero count, but not in any
            // per-count average.
            return;
        }

        // 現在のプレイ人数が
        switch (PlayerInterface.GetPlayerNumbers())
        {

            // The same call with the same argument as in the zero check supplies the value stored
            // here.
            case 2: damage2_win_average.Add(ScoreInterface.GetRoundWinDamage(9e+11f)); break;
            case 3: damage3_win_average.Add(ScoreInterface.GetRoundWinDamage(9e+11f)); break;
            case 4: damage4_win_average.Add(ScoreInterface.GetRoundWinDamage(9e+11f)); break;

        }
    }

    /// <summary>
    /// 勝利人数の平均のテキストを取得
    /// </summary>
    /// <param name="number"></param>
    /// <returns></returns>
    public static string GetResultAverage(int number)
    {


        switch (number)
        {
            case 2:
                if (damage2_win_average.Count == 0)
                {
                    return "0";
                }
                else
                {
                    // N1 formats to one decimal using the current culture, so the values 10 and 15
                    // give "12.5".
                    return damage2_win_average.Average().ToString("N1");
                }

            case 3:
                if (damage3_win_average.Count == 0)
                {
                    return "0";
                }
                else
                {
                    return damage3_win_average.Average().ToString("N1");
                }

            case 4:
                if (damage4_win_average.Count == 0)
                {
                    return "0";
                }
                else
                {
                    return damage4_win_average.Average().ToString("N1");
                }

            // Any other number falls back to the two-player list.
            default:
                if (damage2_win_average.Count == 0)
                {
                    return "0";
                }
                else
                {
                    return damage2_win_average.Average().ToString("N1");
                }

        }

    }

    /// <summary>
    /// 総ゼロラウンド数を確認
    /// </summary>
    /// <returns></returns>
    public static int GetZeroRound()
    {

        // This count includes rounds of every player count.
        return zero_win_average;
    }


}
