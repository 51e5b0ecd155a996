/*
 * Shows one leaderboard at a time through the ESL_LeaderboardUI on the same object. The key and
 * title come from the current mode, stage, difficulty, boss count (50 or 100) and player count.
 * Each public Set-Change method cycles one selector, rebuilds the key, requests up to 100 entries
 * and refreshes the labels. Update reruns the formatting whenever the entry list's child count
 * differs from the number of entries that reported default on the last pass, then restyles every
 * entry and the player's own entry for the mode's score type.
 */
using UnityEngine.UI;
using UnityEngine;

public class Select_leaderboad : MonoBehaviour
{
    public enum NOW_MODE
    {
        SURVIVAL,
        TIME,
        POINT,
    }

    private ESL_LeaderboardUI leaderboardUI;
    [SerializeField]
    private Text stage_text;
    private int stage_number = 0;

    [SerializeField]
    private Text playernumber_text;

    [SerializeField]
    private Text difficulty_text;
    private int diffculty_number = 0;

    [SerializeField]
    private Text survival_bosscount_text;
    private int bosscount_number = 0;

    [SerializeField]
    private Text title_text;

    [SerializeField]
    private Text grobal_text;

    [SerializeField]
    private Text friend_text;

    [SerializeField]
    private Transform entry_list_parent;

    private int entry_list_child_count = 0;

    [SerializeField]
    private ESL_LeaderboardEntryUI your_LeaderboardEntry;

    /// <summary>
    /// Starts in survival mode. A change of difficulty switches to TIME or POINT, and a change of
    /// robot count switches back.
    /// </summary>
    private NOW_MODE now_math_mode = NOW_MODE.SURVIVAL;
    private NOW_MODE math_mode = NOW_MODE.SURVIVAL;

    /// <summary>
    /// stage_number indexes this array and wraps after the fifth entry.
    /// </summary>
    private string[] stages = new string[]{
        "StageOffice",
        "StageAlley",
        "StageVessel",
        "StageConstruction",
        "StageWarehouse",
    };

    private int player_number = 1;

    /// <summary>
    /// The last entry selects POINT mode and the others select TIME mode; see SetChangeDifficulty.
    /// </summary>
    private string[] diffcultys = new string[]{
        "NORMAL",
        "HARD",
        "EXPERT",
        "Ending",
    };

    private int[] survival_bosscounts = new int[]{
        50,
        100,
    };

    private string leaderboard_key = "";
    private string Survival_VS_text = "VS ";
    private string Survival_Player_text = "Player ";
    private string Survival_key = "Suvival_";
    private string Survival_completed_key = "_completed_";
    //StageOffice_Boss_1_Speedrun_NORMAL
    private string boss_key = "_Boss_";
    private string speedrun_key = "_Speedrun_";
    private string ending_key = "_ending_score_";
    private int entry_list_count_limit = 100;

    private void Awake()
    {
        leaderboardUI = GetComponent<ESL_LeaderboardUI>();
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // entry_list_child_count holds how many entries reported IsDefault on the last pass. While
        // that tally differs from the child count, formatting runs again every frame, including
        // after the child count changes.
        if (entry_list_parent.childCount != entry_list_child_count)
        {
            entry_list_child_count = 0;
            SetScoreTextList();
        }
    }

    private void OnEnable()
    {
        // On each enable, the player count resets to the current number of players and the
        // leaderboard is requested again.
        player_number = PlayerInterface.GetPlayerNumbers();

        SetLeaderboardKey();
        SetScoreText();
    }

    public void SetChangeStage()
    {
        // Wraps around: with five stages, index 4 goes back to 0.
        if (stage_number >= stages.Length - 1)
        {
            stage_number = 0;
        }
        else
        {
            stage_number++;
        }
        SetLeaderboardKey();
        SetScoreText();
    }

    public void SetChangePlayernumber()
    {
        if (player_number >= 2)
        {
            player_number = 1;
        }
        else
        {
            player_number++;
        }
        SetLeaderboardKey();
        SetScoreText();
    }

    public void SetChangeBosscountsNumber()
    {
        if (bosscount_number >= survival_bosscounts.Length - 1)
        {
            bosscount_number = 0;
        }
        else
        {
            bosscount_number++;
        }
        now_math_mode = NOW_MODE.SURVIVAL;
        SetLeaderboardKey();
        SetScoreText();
    }

    public void SetChangeDifficulty()
    {
        if (diffculty_number >= diffcultys.Length - 1)
        {
            diffculty_number = 0;
        }
        else
        {
            diffculty_number++;
        }
        // Cycling goes 0→1→2→3→0. Index 3, the last entry, switches to POINT and indices 0 to 2
        // switch to TIME. Survival mode is left only here.
        if (diffculty_number == diffcultys.Length - 1)
        {
            now_math_mode = NOW_MODE.POINT;
        }
        else
        {
            now_math_mode = NOW_MODE.TIME;
        }
        SetLeaderboardKey();
        SetScoreText();
    }

    public void SetLeaderboardKey()
    {
        switch (now_math_mode)
        {
            case NOW_MODE.SURVIVAL:
                // The survival key is built by SaveDataInterface from the boss count and player
                // count, and the key is logged.
                leaderboard_key = SaveDataInterface.GetLeaderBoardKey(survival_bosscounts[bosscount_number], player_number);
                Debug.Log(leaderboard_key);
                title_text.text = "VS" + survival_bosscounts[bosscount_number] + TextInterface.GetLeaderboardName("Leaderboard_BossCount") + "  " + GetPlayerString() + " " + TextInterface.GetLeaderboardName("Leaderboard_Player");
                leaderboardUI.FetchLeaderboardWithID(leaderboard_key, 1, entry_list_count_limit);
                break;
            case NOW_MODE.TIME:
                // For example, stage 0, one player and difficulty 0 give
                // "StageOffice_Boss_1_Speedrun_NORMAL".
                leaderboard_key = stages[stage_number] + boss_key + player_number + speedrun_key + diffcultys[diffculty_number];
                title_text.text = TextInterface.GetStringStoryStageText(stages[stage_number]) + " " + TextInterface.GetLeaderboardName("Boss_Speedrun") + "(" + GetLeaderboardDifficultyString() + ")" + GetPlayerString();
                leaderboardUI.FetchLeaderboardWithID(leaderboard_key, 1, entry_list_count_limit);
                break;
            case NOW_MODE.POINT:
                // For example, stage 1 with two players gives "StageAlley_ending_score_2".
                leaderboard_key = stages[stage_number] + ending_key + player_number;
                title_text.text = TextInterface.GetStringStoryStageText(stages[stage_number]) + " " + TextInterface.GetLeaderboardName("ending_score") + GetPlayerString();
                leaderboardUI.FetchLeaderboardWithID(leaderboard_key, 1, entry_list_count_limit);
                break;
        }
        // Clearing the tally makes Update reformat on its next frame whenever the list has any
        // children.
        entry_list_child_count = 0;
    }
    private void SetScoreTextList()
    {
        // The player's own entry is restyled again for every child; with no children it is left as
        // it was.
        foreach (Transform entry in entry_list_parent)
        {
            ESL_LeaderboardEntryUI scoreUI = entry.GetComponent<ESL_LeaderboardEntryUI>();
            if (scoreUI.IsDefault())
            {
                entry_list_child_count++;
            }
            switch (now_math_mode)
            {
                case NOW_MODE.SURVIVAL:
                    your_LeaderboardEntry.SetScoreSurvivalText();
                    scoreUI.SetScoreSurvivalText();
                    break;
                case NOW_MODE.TIME:
                    your_LeaderboardEntry.SetScoreTimeText();
                    scoreUI.SetScoreTimeText();
                    break;
                case NOW_MODE.POINT:
                    your_LeaderboardEntry.SetScorePointText();
                    scoreUI.SetScorePointText();
                    break;
            }
        }
    }

    private void SetScoreText()
    {
        playernumber_text.text = GetPlayerString() + TextInterface.GetLeaderboardName("Leaderboard_Player");
        survival_bosscount_text.text = "VS " + survival_bosscounts[bosscount_number] + TextInterface.GetLeaderboardName("Leaderboard_BossCount");
        grobal_text.text = TextInterface.GetLeaderboardName("Global");
        friend_text.text = TextInterface.GetLeaderboardName("Friends");
    }

    private string GetPlayerString()
    {
        return player_number.ToString();
    }

    private string GetLeaderboardDifficultyString()
    {
        // The lookup key is "Leaderboard_Difficulty_" plus the array name, for example
        // Leaderboard_Difficulty_HARD.
        return TextInterface.GetLeaderboardName("Leaderboard_Difficulty_" + diffcultys[diffculty_number]);
    }
}
