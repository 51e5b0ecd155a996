using UnityEngine;
using UnityEngine.UI;

//セレクト画面のリーダーボードランキングボタン
public class Select_Leaderboard_Button : MonoBehaviour
{
    //自身がUserかのチェック
    [SerializeField]
    private bool IsUser;

    //選ばれたらオーバーレストに開く情報オブジェトを予め入れে込んでおく
    private Survival_Score_Object select_score_object;

    /// <summary>
    /// Text fields for one leaderboard row.
    /// </summary>
    [SerializeField]
    private Text rank_text;

    [SerializeField]
    private Text name_text;

    [SerializeField]
    private Text time_text;

    [SerializeField]
    private Text score_text;

    //初期化用のテキスト
    private string default_param = "-";

    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    //ボタンが押されたとき
    public void SetOpenButton()
    {
        // A reset row holds no score, so pressing it opens nothing.
        if (select_score_object == null) return;
        // Relies on the panel sitting exactly six levels above this button in the hierarchy;
        // moving the row breaks this lookup.
        transform.parent.parent.parent.parent.parent.parent.gameObject.GetComponent<Select_leaderboard_panel>().SetOpenScore(select_score_object);
    }

    //自分のスコアを黄色に設定
    public void SetMyScoreColor()
    {
        // Needs an Image on the same object.
        GetComponent<Image>().color = Color.yellow;
    }

    //ランキングを設定
    public void SetLeaderboardRank(int rank)
    {
        // N0 adds group separators, so 12345 shows as "12,345" in invariant culture.
        rank_text.text = string.Format("{0:N0}", rank);
    }

    //各ランキングオブジェクトの設定
    public void SetLeaderboardScoreObject(Survival_Score_Object score_object)
    {
        // Kept so a later press can open this score.
        select_score_object = score_object;
        SetScoreText(score_object);
    }

    //ランキングを設定
    private void SetRankText(int rank)
    {
        rank_text.text = string.Format("{0:N0}", rank);
    }

    //ランキングテキストを設定
    private void SetScoreText(Survival_Score_Object score_object)
    {
        name_text.text = score_object.Survival_player_name;
        time_text.text = TextInterface.GetStringTimeText(score_object.Survival_score_time);
        score_text.text = string.Format("{0:N0}", score_object.Survival_score_point);
    }

    //各ランキングオブジェクトの初期化
    public void SetLeaderboardScoreObjectReset()
    {
        // A reset row shows no name and keeps no score to open.
        select_score_object = null;
        rank_text.text = default_param;
        name_text.text = default_param;
        time_text.text = default_param;
        score_text.text = default_param;
    }
}
