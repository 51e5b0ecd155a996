/// <summary>
/// ランキングの1行 (one row of the online leaderboard): NCMBSettingInterface builds it from a
/// stored row, and Select_leaderboard_panel reads it.
/// </summary>
public class NCMB_HighScore
{
    //行のスコア (the row's score)
    public Survival_Score_Object score_list;

    public NCMB_HighScore(Survival_Score_Object score)
    {
        score_list = score;
    }
}
