/*
 * Shows the survival player's status items and cleared stages as rows of icons. Awake collects
 * slot images from panels named LeftPanel and RightPanel two levels below this object. Start fills
 * both rows once and shows the item banner in survival shop mode. FixedUpdate rebuilds only the
 * status row, and only when the shop's upgrade counter differs from the value cached at the last
 * rebuild.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem.LowLevel;
using UnityEngine.UI;

public class CanvasStutas : MonoBehaviour
{
    List<Image> Status_sprite_list = new List<Image>();
    List<Image> Stage_sprite_list = new List<Image>();

    /// <summary>
    /// Maps each status slot image to the image on its first child, which serves as a count badge.
    /// </summary>
    Dictionary<Image, Image> Status_sprite_Dictionary = new Dictionary<Image, Image>();

    [SerializeField]
    GameObject banner_item;

    Dictionary<string, int> Stutas_Dictionary = new Dictionary<string, int>();

    /// <summary>
    /// Upgrade counter seen at the last status rebuild.
    /// </summary>
    int StutasUpCount;

    private void Awake()
    {
        foreach (Transform child in transform)
        {
            foreach (Transform panel in child)
            {
                if (panel.name == "LeftPanel")
                {
                    foreach (Transform status_slot in panel)
                    {
                        Status_sprite_list.Add(status_slot.GetComponent<Image>());
                        // Each LeftPanel slot needs at least one child for GetChild(0).
                        Status_sprite_Dictionary.Add(status_slot.GetComponent<Image>(), status_slot.GetChild(0).GetComponent<Image>());
                    }
                }
                if (panel.name == "RightPanel")
                {
                    foreach (Transform stage_slot in panel)
                    {
                        Stage_sprite_list.Add(stage_slot.GetComponent<Image>());
                    }
                }
            }
        }
    }

    private void Start()
    {
        SetStutasSpriteSetting();
        SetStageSpriteSetting();
        if (PlayerInterface.IsPlaySurvivalShopMode())
        {
            banner_item.SetActive(true);
        }
    }

    private void FixedUpdate()
    {
        if (StutasUpCount != SurvivalShopInterface.GetIntStutasUpCount())
        {
            SetStutasSpriteSetting();
        }
    }

    void SetStutasSpriteSetting()
    {
        List<string> SurvivalShopStutasKeywordListReset = new List<string>();

        StutasUpCount = SurvivalShopInterface.GetIntStutasUpCount();

        Stutas_Dictionary = SurvivalShopInterface.GetStutas();

        // Fills slots in order with stats whose count is above zero, in keyword-list order,
        // skipping any already shown. With keywords A, B, C at counts 0, 2, 1 and three slots,
        // slot 0 gets B, slot 1 gets C and slot 2 stays hidden.
        for (int status_sprite = 0; status_sprite < Status_sprite_list.Count; status_sprite++)
        {
            Status_sprite_list[status_sprite].enabled = false;
            Status_sprite_Dictionary[Status_sprite_list[status_sprite]].enabled = false;
            for (int Survival_shop_stutas_keyword = 0; Survival_shop_stutas_keyword < SurvivalShopInterface.GetShopKeywordList().Length; Survival_shop_stutas_keyword++)
            {
                string stutas_name = SurvivalShopInterface.GetShopKeywordList()[Survival_shop_stutas_keyword];
                // Every shop keyword needs an entry in the stats dictionary, or the indexer
                // throws.
                if(Stutas_Dictionary[stutas_name] > 0 && !SurvivalShopStutasKeywordListReset.Contains(stutas_name))
                {
                    Status_sprite_list[status_sprite].enabled = true;
                    SurvivalShopStutasKeywordListReset.Add(stutas_name);
                    SetStutasImageSprite(Status_sprite_list[status_sprite], Status_sprite_Dictionary[Status_sprite_list[status_sprite]], stutas_name, Stutas_Dictionary[stutas_name]);
                    break;
                }
            }
        }
    }

    void SetStutasImageSprite(Image main_sprite, Image sub_sprite, string name, int count)
    {
        main_sprite.sprite = PickUpInterface.GetItemImage(name);
        if(sub_sprite != null)
        {
            // The badge shows the count image unless the item is flagged as size L; the caller
            // only passes counts above zero.
            if (count > 0 && !SurvivalShopInterface.IsStutasSizeL(name))
            {
                sub_sprite.enabled = true;
                sub_sprite.sprite = PickUpInterface.GetItemImage(count);
            }
            else
            {
                sub_sprite.enabled = false;
            }
        }
    }

    void SetStageSpriteSetting()
    {
        List<string> SurvivalNameStageReset = new List<string>();
        // Each slot takes the next cleared stage whose name is not yet shown, so stages sharing a
        // name take one slot. Cleared stages named X, X, Y fill two slots with X and Y, and the
        // rest stay hidden.
        for (int stage_sprite = 0; stage_sprite < Stage_sprite_list.Count; stage_sprite++)
        {
            Stage_sprite_list[stage_sprite].enabled = false;
            for(int survival_clear_stage = 0; survival_clear_stage < SurvivalStageInterface.GetSurvivalClearStage().Count; survival_clear_stage++)
            {
                string stage_name = SceneManagementInterface.GetSurvivalNameStage(SurvivalStageInterface.GetSurvivalClearStage()[survival_clear_stage]);
                if(!SurvivalNameStageReset.Contains(stage_name))
                {
                    Stage_sprite_list[stage_sprite].enabled = true;
                    Stage_sprite_list[stage_sprite].sprite = PickUpInterface.GetArcImage(stage_name);
                    SurvivalNameStageReset.Add(stage_name);
                    break;
                }
            }
        }
    }
}
