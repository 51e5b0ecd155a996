/*
 * Keeps a UI Text in sync, each physics step, with the value that story_gimmick_mode selects, such
 * as player count, gimmick, difficulty, stage name or a localized start label. In START mode it
 * also keeps the start button interactable only while the player count lies within playerlimit_min
 * and playerlimit_max.
 */
using UnityEngine;

public class Select_text_variable : MonoBehaviour
{
    [SerializeField] UnityEngine.UI.Text text_variable;
    [SerializeField] int playerlimit_min = 1;
    [SerializeField] int playerlimit_max = 4;
    [SerializeField] NOW_TEXT_MODE story_gimmick_mode = NOW_TEXT_MODE.GIMMICK;
    


    /// <summary>
    /// Read only in START mode, so other modes can leave it unassigned.
    /// </summary>
    [SerializeField] UnityEngine.UI.Button start_button;
    void Awake()
    {

    }

    void FixedUpdate()
    {
        // Comparing first avoids assigning the text on steps where the value has not changed.
        if (text_variable.text != GetChangeText())
        {
            text_variable.text = GetChangeText();
        }

        SetActiveStart();

    }

    void SetActiveStart()
    {
        if (story_gimmick_mode == NOW_TEXT_MODE.START)
        {
            // Both bounds are inclusive: with the defaults, 1 to 4 players enables the button and
            // 5 disables it.
            if (PlayerInterface.GetPlayerNumbers() >= playerlimit_min && PlayerInterface.GetPlayerNumbers() <= playerlimit_max)
            {
                // Writes only on a change, so the button state is not reassigned every step.
                if (start_button.interactable == false)
                {
                    start_button.interactable = true;
                }

            }
            else
            {
                if (start_button.interactable == true)
                {
                    start_button.interactable = false;
                }
            }
        }
    }


    string GetChangeText()
    {
        switch (story_gimmick_mode)
        {
            case NOW_TEXT_MODE.PLAYER_NUMBER:
                return PlayerInterface.GetPlayerNumbers().ToString();
            case NOW_TEXT_MODE.PLAYER_NUMBER_PLUS:
                return PlayerInterface.GetPlayerNumbers().ToString() + TextInterface.GetTitleFirstTextName("Config_player_after");
            case NOW_TEXT_MODE.GIMMICK:
                return TextInterface.GetStringSelectGimmick();
            case NOW_TEXT_MODE.DIFFICULTY:
                return TextInterface.GetStringSelectDiffculty();
            case NOW_TEXT_MODE.STAGE_NUMBER_PLUS:
                return TextInterface.GetStringSelectStageName();
            case NOW_TEXT_MODE.START:
                return TextInterface.GetTitleSceneTextName("Start_Text");
            case NOW_TEXT_MODE.SURVIVAL:
                return TextInterface.GetTitleSceneTextName("Survival_Start_Text");
            // Returns empty text for any value outside the declared modes.
            default:
                return "";
        }
    }


    public enum NOW_TEXT_MODE
    {
        PLAYER_NUMBER,
        PLAYER_NUMBER_PLUS,
        GIMMICK,
        DIFFICULTY,
        STAGE_NUMBER_PLUS,
        START,
        SURVIVAL
    }

}
