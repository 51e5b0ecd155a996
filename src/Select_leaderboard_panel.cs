/*
 * Shows survival rankings from NCMBSettingInterface, which this panel polls every frame until
 * results are ready. Any selector change (filter, version, player count, boss count) runs
 * SetLeaderboardSettingDefault, which clears the spawned rows and both ready flags, rebuilds the
 * key and starts the requests. Update first waits for the player's own rank and fills
 * my_Leaderboard_Button. Then, for World, it waits for the top rankers; for Neardy, it requests
 * neighbours once the own rank is known. It spawns one row per score.
 */
using System.Collections.Generic;
using NCMB;
using UnityEngine;
using UnityEngine.UI;

public class Select_leaderboard_panel : MonoBehaviour
{

    //自分のスコアを見つけておく
    [SerializeField]
    private Select_Leaderboard_Button my_Leaderboard_Button;
    private NCMB_HighScore currentMyHighScore = null;
    private bool IsMyScoreSetting = false;

    //他のスコア リスト部分
    [SerializeField]
    private GameObject rank_object_parent;
    [SerializeField]
    private GameObject spawn_object_child;
    /// <summary>
    /// Holds the rows spawned for the current list; they are destroyed and the list cleared on
    /// every reset and on every poll that finds no scores.
    /// </summary>
    private List<GameObject> spawn_object_List = new List<GameObject>();
    List<NCMB_HighScore> currentRankHighScore_list = null;

    public enum LeaderboardFilter
    {
        World,
        Neardy
    }

    /// <summary>
    /// Set once rows are spawned for the current key; SetLeaderboardSettingDefault clears it so the
    /// next change fetches again.
    /// </summary>
    private bool IsRankScoreSetting = false;
    private LeaderboardFilter leaderboardFilter_now = LeaderboardFilter.World;


    //スコアを探す
    private int player_number = 1;
    private int[] survival_bosscounts = new int[]{
        50,
        100
    };

    private string leaderboard_key = "";
    private string[] survival_World_list = new string[]{
        "World",
        "Neardy"
    };

    [SerializeField]
    private Text ver_text;
    private int ver_number = 0;

    [SerializeField]
    private Text playernumber_text;

    [SerializeField]
    private Text survival_bosscount_text;
    private int bosscount_number = 0;

    [SerializeField]
    private Text title_text;

    [SerializeField]
    private Text survival_World_text;
    /// <summary>
    /// 0 for World and 1 for Neardy; it indexes survival_World_list for the filter label.
    /// </summary>
    private int World_number;

    [SerializeField]
    private Survival_Score_Panel next_Score_Panel;
    [SerializeField]
    private Select_First_button next_First_Button;
    [SerializeField]
    private GameObject Next_window;

    // Start is called before the first frame update
    void Start()
    {
        SetLeaderboardSettingDefault();
    }

    // Update is called once per frame
    void Update()
    {

        //スコア取得するのと自分のスコア取ってから設定する
        if (!IsMyScoreSetting)
        {
            // Until the own rank is ready, my_Leaderboard_Button is reset every frame.
            SetMyScoreSetting();
        }

        // Rank rows are set only after the own-score step, which for Neardy is where the neighbour
        // request starts.
        if (!IsRankScoreSetting && IsMyScoreSetting)
        {
            switch (leaderboardFilter_now)
            {
                case LeaderboardFilter.World:
                    SetRankScoreSetting();
                    break;
                case LeaderboardFilter.Neardy:
                    SetNearScoreSetting();
                    break;
            }
        }
    }

    /// <summary>
    /// Opens the detail view for a score: the next window's first button is set, then the score
    /// panel is filled from score_object.
    /// </summary>
    public void SetOpenScore(Survival_Score_Object score_object)
    {
        next_First_Button.SetNextButton(Next_window);
        next_Score_Panel.SetDefaultSurvivalOtherPanelAndScore(score_object); ;
    }

    private void SetMyScoreSetting()
    {
        //自分のスコアが持てなかったら難しいので終了
        if (NCMBSettingInterface.IsMy_topRank_currented)
        {
            // A null result still sets IsMyScoreSetting, so the list step runs even when the
            // player has no score.
            currentMyHighScore = NCMBSettingInterface.GetNCMBfetchMyHighScore();
            if (currentMyHighScore != null)
            {
                my_Leaderboard_Button.SetLeaderboardScoreObject(currentMyHighScore.score_list);
                my_Leaderboard_Button.SetLeaderboardRank(NCMBSettingInterface.NCMB_Setting_now_rank);
            }
            switch (leaderboardFilter_now)
            {
                case LeaderboardFilter.World:
                    break;
                case LeaderboardFilter.Neardy:
                    // For Neardy, the neighbour request is made only here, once the own rank is
                    // known; the World top list was already requested in
                    // SetLeaderboardSettingDefault.
                    NCMBSettingInterface.SetNCMBfetchNearRankersDefault(leaderboard_key);
                    break;
            }
            IsMyScoreSetting = true;
        }
        else   //リセット
        {
            my_Leaderboard_Button.SetLeaderboardScoreObjectReset();
        }
    }

    private void SetRankScoreSetting()
    {
        //スコアが持てなかったら難しいので終了
        if (NCMBSettingInterface.GetNCMBfetchRankHighScore().Count != 0 && IsMyScoreSetting)
        {
            currentRankHighScore_list = NCMBSettingInterface.GetNCMBfetchRankHighScore();
            SetRankingSpawnObject();
            IsRankScoreSetting = true;
        }
        else
        {
            // While the list is empty, each frame requests it again and destroys any rows.
            NCMBSettingInterface.SetNCMBfetchTopRankersDefault(leaderboard_key);
            SetRankingResetObject();
        }
    }

    private void SetNearScoreSetting()
    {
        //スコアが持てなかったら難しいので終了
        if (NCMBSettingInterface.GetNCMBfetchNearHighScore().Count != 0 && IsMyScoreSetting)
        {
            currentRankHighScore_list = NCMBSettingInterface.GetNCMBfetchNearHighScore();
            SetRankingSpawnObject();
            IsRankScoreSetting = true;
        }
        else
        {
            NCMBSettingInterface.SetNCMBfetchNearRankersDefault(leaderboard_key);
            SetRankingResetObject();
        }
    }
    private void SetRankingSpawnObject()
    {
        //生成する
        foreach (var score in currentRankHighScore_list)
        {
            // Rows are created under rank_object_parent in list order, and each row takes its rank
            // from its own score.
            var obj = GameObject.Instantiate(spawn_object_child, rank_object_parent.transform);
            spawn_object_List.Add(obj);
            Select_Leaderboard_Button leader_button = obj.GetComponent<Select_Leaderboard_Button>();
            leader_button.SetLeaderboardScoreObject(score.score_list);
            leader_button.SetLeaderboardRank(score.score_list.rankng);
            // The player's own row is found by entry ID and recoloured.
            if (NCMBSettingInterface.GetNCMBEntryIDName() == score.score_list.Survival_player_ID)
            {
                leader_button.SetMyScoreColor();
            }
        }
    }

    private void SetRankingResetObject()
    {
        foreach (var score_child in spawn_object_List)
        {
            Destroy(score_child);
        }
        spawn_object_List.Clear();
    }

    public void SetChangeNear()
    {
        if (leaderboardFilter_now == LeaderboardFilter.World)
        {
            leaderboardFilter_now = LeaderboardFilter.Neardy;
            World_number = 1;
        }
        else
        {
            leaderboardFilter_now = LeaderboardFilter.World;
            World_number = 0;
        }
        survival_World_text.text = survival_World_list[World_number];
        SetLeaderboardSettingDefault();
    }

    public void SetChangeVertion()
    {
        // Wraps over the versions SaveDataInterface lists; with three versions, the index goes 0,
        // 1, 2, 0.
        if (ver_number >= SaveDataInterface.GetFloatListUpdateVartion().Length - 1)
        {
            ver_number = 0;
        }
        else
        {
            ver_number++;
        }
        SetLeaderboardSettingDefault();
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
        SetLeaderboardSettingDefault();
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
        SetLeaderboardSettingDefault();
    }
    private void SetLeaderboardSettingDefault()
    {
        // Clearing the rows and both flags makes Update start again from the own-rank step. The
        // key must be rebuilt before the requests below, which take it as an argument.
        NCMBSettingInterface.ResetMyRank();
        SetRankingResetObject();
        IsRankScoreSetting = false;
        IsMyScoreSetting = false;
        SetLeaderboardKey();
        SetScoreText();
        switch (leaderboardFilter_now)
        {
            case LeaderboardFilter.World:
                NCMBSettingInterface.SetNCMBfetchMyRankScore(leaderboard_key);
                NCMBSettingInterface.SetNCMBfetchTopRankersDefault(leaderboard_key);
                break;
            case LeaderboardFilter.Neardy:
                NCMBSettingInterface.SetNCMBfetchMyRankScore(leaderboard_key);
                break;
        }
    }

    public void SetLeaderboardKey()
    {
        // The key depends only on the boss count and player count; the version index changes only
        // the labels.
        leaderboard_key = NCMBSettingInterface.GetClassName(survival_bosscounts[bosscount_number], player_number);
        title_text.text = GetTitleString();
    }

    private void SetScoreText()
    {
        ver_text.text = "Ver " + GetVertionFloat();
        playernumber_text.text = GetPlayerString() + TextInterface.GetLeaderboardName("Leaderboard_Player");
        survival_bosscount_text.text = "VS " + survival_bosscounts[bosscount_number] + TextInterface.GetLeaderboardName("Leaderboard_BossCount");
    }

    private string GetVertionFloat()
    {
        return SaveDataInterface.GetFloatListUpdateVartion()[ver_number];
    }

    private string GetPlayerString()
    {
        return player_number.ToString();
    }

    private string GetTitleString()
    {
        return "Ver " + GetVertionFloat() + " VS" + survival_bosscounts[bosscount_number] + TextInterface.GetLeaderboardName("Leaderboard_BossCount") + "  " + GetPlayerString() + " " + TextInterface.GetLeaderboardName("Leaderboard_Player");
    }
}
