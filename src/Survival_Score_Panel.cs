/*
 * Fills one result panel with a survival score: a heading, a name, robot count and points, the
 * clear time, and icons for shop items and cleared stages. Callers use
 * SetDefaultSurvivalPanelAndScore for the player's own score and
 * SetDefaultSurvivalOtherPanelAndScore for another player's. now_result_mode is static, so the
 * mode picked last applies to every panel. In MY_SCORE mode, Update keeps polling
 * NCMBSettingInterface until a world rank arrives, then writes it once.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using UnityEngine;

/// <summary>
/// スコアリストの管理
/// </summary>
public class Survival_Score_Panel : MonoBehaviour
{
    private Survival_Score_Object score_list;
    [SerializeField] private TMP_Text result_text;

    /// <summary>
    /// Last rank written; 0 means none yet, which keeps SetUpdateMyScore polling.
    /// </summary>
    private int rank_count;
    [SerializeField] private TMP_Text name_text;
    [SerializeField] private TMP_Text score_text;
    [SerializeField] private TMP_Text time_text;
    public enum NOW_RESULT_MODE
    {
        MY_SCORE,
        OTHER_SCORE,
    }
    /// <summary>
    /// Shared by every panel; switching to OTHER_SCORE stops the rank polling in Update.
    /// </summary>
    public static NOW_RESULT_MODE now_result_mode;
    private void Start()
    {
        
    }
    private void Update()
    {
        switch(now_result_mode)
        {
            case NOW_RESULT_MODE.MY_SCORE:
                {
                    SetUpdateMyScore();
                    break;
                }
        }
    }
    private void SetResultModeChangeOther()
    {
        now_result_mode = NOW_RESULT_MODE.OTHER_SCORE;
    }
    private void SetUpdateMyScore()
    {
        // Writes the rank only when one has arrived (above 0) and none has been written yet; after
        // that rank_count stays nonzero, so later frames skip this block.
        if (NCMBSettingInterface.GetMyRank() > 0 && rank_count == 0)
        {
            if (NCMBSettingInterface.IsMyRankUpdate())
            {
                result_text.text = TextInterface.GetBattleSceneTextName("SurvivalLastResultUpdate") + " WORLD RANK" + NCMBSettingInterface.NCMB_Setting_now_rank;
            }
            else
            {
                result_text.text = "WORLD RANK" + NCMBSettingInterface.GetMyRank();
            }
            rank_count = NCMBSettingInterface.GetMyRank();
        }
    }

    public void SetDefaultSurvivalPanelAndScore(string name, Survival_Score_Object new_score)
    {
        SetDefaultSurvivalPanel();
        SetDefaultSurvivalScore(new_score, name);
        NCMBSettingInterface.SetNCMBNowRankDefault(new_score);
    }
    public void SetDefaultSurvivalOtherPanelAndScore(Survival_Score_Object new_score)
    {
        // The mode must switch before filling, because SetDefaultSurvivalScore picks the heading
        // and name based on it.
        SetResultModeChangeOther();  
        SetDefaultSurvivalPanel();
        SetDefaultSurvivalScore(new_score);
    }
    private void SetDefaultSurvivalPanel()
    {
        // Collects icon Images from children named ItemPanel and StagePanel. Each list is filled
        // only while it is empty, so repeat calls add no duplicates.
        foreach (Transform child in transform)
        {
            if (child.name == "ItemPanel")
            {
                if (Status_sprite_list.Count == 0)
                {
                    foreach (Transform object_sprite in child)
                    {
                        Status_sprite_list.Add(object_sprite.GetComponent<Image>());
                        // The first child of each item icon must carry the Image used as its count
                        // badge.
                        Status_sprite_Dictionary.Add(object_sprite.GetComponent<Image>(), object_sprite.GetChild(0).GetComponent<Image>());
                    }
                }

            }
            if (child.name == "StagePanel")
            {              
                if (Stage_sprite_list.Count == 0)
                {
                    foreach (Transform object_sprite in child)
                    {

                        Stage_sprite_list.Add(object_sprite.GetComponent<Image>());
                    }
                }

            }
        }
    }
    List<Image> Status_sprite_list = new List<Image>();
    List<Image> Stage_sprite_list = new List<Image>();
    Dictionary<Image, Image> Status_sprite_Dictionary = new Dictionary<Image, Image>();

    private void SetDefaultSurvivalScore(Survival_Score_Object new_score, string name = "")
    {
        switch (now_result_mode)
        {
            case NOW_RESULT_MODE.MY_SCORE:
                {
                    result_text.text = TextInterface.GetBattleSceneTextName("SurvivalLastResult");
                    name_text.text = name;
                    break;
                }
            case NOW_RESULT_MODE.OTHER_SCORE:
                {
                    result_text.text =  "RANK " + new_score.rankng;
                    name_text.text = new_score.Survival_player_name;
                    break;
                }
        }

        // score_list must be set before the two sprite passes, because both read it.
        score_list = new_score;
        score_text.text = SurvivalStageInterface.GetSurvivalScoreText(score_list.Survival_score_robot, score_list.Survival_score_point);
        time_text.text = "ClearTime " + TextInterface.GetStringTimeText(score_list.Survival_score_time);

        SetStutasSpriteSetting();
        SetStageSpriteSetting();
    }
    private void SetStutasSpriteSetting()
    {
        // Each slot is hidden first, then shows the first shop keyword with a count above 0 that
        // is not shown yet. Owned items therefore fill the slots in keyword order, and leftover
        // slots stay hidden.
        List<string> dup_check_list = new List<string>();
        Dictionary<string, int> Survival_Stutas_Dictionary = score_list.Survival_Stutas_Dictionary;
        for (int i = 0; i < Status_sprite_list.Count; i++)
        {
            Status_sprite_list[i].enabled = false;
            Status_sprite_Dictionary[Status_sprite_list[i]].enabled = false;

            for (int x = 0; x < SurvivalShopInterface.GetShopKeywordList().Length; x++)
            {
                string name = SurvivalShopInterface.GetShopKeywordList()[x];
                // An empty status dictionary leaves every slot hidden.
                if (Survival_Stutas_Dictionary.Count > 0 && Survival_Stutas_Dictionary[name] > 0 && !dup_check_list.Contains(name))
                {
                    Status_sprite_list[i].enabled = true;
                    dup_check_list.Add(name);
                    SetStutasImageSprite(Status_sprite_list[i], Status_sprite_Dictionary[Status_sprite_list[i]],name, Survival_Stutas_Dictionary[name]);
                    break;
                }
            }
        }
    }
    private void SetStutasImageSprite(Image main_sprite, Image sub_sprite,string name,int count)
    {
        main_sprite.sprite = PickUpInterface.GetItemImage(name);
        if (sub_sprite != null)
        {
            // The count badge is hidden for a zero count and for any item that IsStutasSizeL
            // reports as true.
            if (count > 0 && !SurvivalShopInterface.IsStutasSizeL(name))
            {
                sub_sprite.enabled = true;
                sub_sprite.sprite = PickUpInterface.GetItemImage(count);
            }
            else sub_sprite.enabled = false;
        }
    }  
    private void SetStageSpriteSetting()
    {
        // Fills stage slots the same way as the item pass: each slot takes the next cleared stage
        // whose name is not shown yet, so a repeated stage number or name uses only one slot.
        List<string> dup_check_list = new List<string>();
        for (int x = 0; x < Stage_sprite_list.Count; x++)
        {
            Stage_sprite_list[x].enabled = false;

            for (int i = 0; i < score_list.Survival_clear_stage_list.Count; i++)
            {
                string name = SceneManagementInterface.GetSurvivalNameStage(score_list.Survival_clear_stage_list[i]);
                if (!dup_check_list.Contains(name))
                {
                    Stage_sprite_list[x].enabled = true;
                    Stage_sprite_list[x].sprite = PickUpInterface.GetArcImage(name);
                    dup_check_list.Add(name);
                    break;
                }
            }
        }
    }
}
