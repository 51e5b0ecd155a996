/*
 * Ending screen for survival mode. Start fills and sizes the staff roll and fills the score panel,
 * FixedUpdate keeps the bonus figure current, and the end-roll animation calls
 * SetSceneChangeFromEndroll to leave the screen.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UI_SurvivalEndingCanvas : MonoBehaviour
{
    [SerializeField]
    private TMP_Text Staff_roll_text;
    private RectTransform text_rect;

    [SerializeField]
    private TMP_Text bonus_text;

    [SerializeField]
    private Survival_Score_Panel score_Panel;
    // Start is called before the first frame update
    void Start()
    {
        text_rect = Staff_roll_text.transform.GetComponent<RectTransform>();
        Staff_roll_text.text = TextInterface.GetTitleAllStaffrollText();
        // Height is the font size times the line count, and width is set to 0.
        text_rect.sizeDelta = new Vector2(0, Staff_roll_text.fontSize * CountChar(TextInterface.GetTitleAllStaffrollText(), "\n"));
        score_Panel.SetDefaultSurvivalPanelAndScore(SurvivalStageInterface.GetSurvivalName(), SurvivalStageInterface.GetSurvivalScoreList());
    }

    void FixedUpdate()
    {
        // N0 formats with no decimals and with group separators, so 12345 shows as 12,345 under a
        // comma culture.
        bonus_text.text = SurvivalStageInterface.GetSurvivalEndingRobot().ToString("N0");
    }

    private int CountChar(string s, string c)
    {
        // Counts the removed characters plus one. For a, newline, b, newline, c this is 5 - 3 + 1
        // = 3 lines.
        return s.Length - s.Replace(c, "").Length +1;
    }

    /// <summary>
    /// Endrollアニメーション側でゲームスタートシーンへ飛ばす
    /// </summary>
    public void SetSceneChangeFromEndroll()
    {
        SceneManagementInterface.SetSurvivalThankyouStageChange();
    }
}
