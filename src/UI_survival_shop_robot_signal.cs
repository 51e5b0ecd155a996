/*
 * Fills a survival shop robot panel once. While the comment text is empty, it sets the label and
 * the remaining robot count, and it clears the level text when level-up counting is off. The count
 * isn't refreshed afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UI_survival_shop_robot_signal : MonoBehaviour
{
    [SerializeField] TMP_Text comment_text;
    [SerializeField] TMP_Text count_text;
    [SerializeField] TMP_Text Level_text;

    void Update()
    {
        if (comment_text.text == "")
        {
            comment_text.text = TextInterface.GetBattleSceneTextName("SurvivalRobotCount");
            count_text.text = SurvivalStageInterface.GetSurvivalRobotRemainingCount().ToString();

            if (!SurvivalStageInterface.IsSurvivalLevelUpCount())
            {
                Level_text.text = "";
            }
        }
    }
}
