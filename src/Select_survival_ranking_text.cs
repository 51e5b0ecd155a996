/*
 * Shows the current survival ranking as two parallel text columns, rank numbers and
 * "(robots)score" entries. The columns are rebuilt whenever PlayerInterface's survival robot limit
 * differs from the cached value. When the top entry has a nonzero score and its class name has not
 * been handled yet, it is stamped with the NCMB entry player name and ID, when one is set, and
 * passed to NCMBSettingInterface. OnDisable zeroes the cache so that re-enabling redraws for any
 * nonzero limit.
 */
using System.Collections.Generic;
using UnityEngine;

public class Select_survival_ranking_text : MonoBehaviour
{
    [SerializeField] TMPro.TMP_Text number_text;
    [SerializeField] TMPro.TMP_Text ranking_text;

    int robot_limit;

    /// <summary>
    /// Class names already handled. A name is recorded whether or not a player name was set, so
    /// each entry is considered only once while this component lives.
    /// </summary>
    List<string> upload_score_list = new List<string>();

    void Update()
    {
        if (robot_limit != PlayerInterface.GetSurvivalRobotLimit())
        {
            SetText();
            robot_limit = PlayerInterface.GetSurvivalRobotLimit();
        }
    }

    void OnEnable()
    {
    }
    void OnDisable()
    {
        robot_limit = 0;
    }

    void SetText()
    {
        number_text.text = "";
        ranking_text.text = "";
        List<Survival_Score_Object> score_object_list;
        score_object_list = SaveDataInterface.GetSurvivalRankingDataNow();
        // A newline goes between entries but not after the last one, so three entries give
        // "1\n2\n3".
        for (int i = 0; i < score_object_list.Count; i++)
        {
            number_text.text += (i + 1);
            ranking_text.text += GetStringObject(score_object_list[i]);
            if (i != score_object_list.Count - 1)
            {
                ranking_text.text += "\n";
                number_text.text += "\n";
            }
        }

        if (score_object_list[0].Survival_score_point != 0)
        {
            var score_object = score_object_list[0];

            if (!upload_score_list.Contains(NCMBSettingInterface.GetClassName(score_object)))
            {
                if (NCMBSettingInterface.GetNCMBEntryPlayerName() != "" && NCMBSettingInterface.GetNCMBEntryPlayerName() != null)
                {
                    score_object.Survival_player_name = NCMBSettingInterface.GetNCMBEntryPlayerName();
                    score_object.Survival_player_ID = NCMBSettingInterface.GetNCMBEntryIDName();
                    NCMBSettingInterface.SetNCMBScoreObjectDefault(score_object_list[0]);
                }

            }
            upload_score_list.Add(NCMBSettingInterface.GetClassName(score_object));
        }
    }

    string GetStringObject(Survival_Score_Object score_object)
    {
        // With 12 robots and 34567 points this gives "(12)34,567"; N0 inserts group separators for
        // the current culture and drops decimals.
        return "(" + score_object.Survival_score_robot + ")" + score_object.Survival_score_point.ToString("N0");
    }
}
