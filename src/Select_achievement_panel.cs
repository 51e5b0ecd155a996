/*
 * Drives the achievement screen. On Start it walks two levels of children and binds each child
 * named AchievementPanel, in order, to the achievement key returned for its index. Each fixed step
 * it shows the title and description of whichever achievement entry is selected. Stat labels and
 * counts are refilled from save data on Start, on every enable and on every selection change, so
 * they follow data saved while the panel was hidden.
 */
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;
using TMPro;

public class Select_achievement_panel : MonoBehaviour
{

    private MainSelectInterface select_interface = null;

    [SerializeField]
    private TMP_Text achievement_title;

    [SerializeField]
    private UnityEngine.UI.Text achievement_comment;

    [SerializeField]
    private UnityEngine.UI.Text Throw_Count_text;

    [SerializeField]
    private UnityEngine.UI.Text Throw_Count_text_count;

    [SerializeField]
    private UnityEngine.UI.Text LiftThrow_Count_text;

    [SerializeField]
    private UnityEngine.UI.Text LiftThrow_Count_text_count;

    [SerializeField]
    private UnityEngine.UI.Text Throw_type_text;

    [SerializeField]
    private UnityEngine.UI.Text Throw_type_text_count;

    [SerializeField]
    private UnityEngine.UI.Text VsVirus_Count_text;

    [SerializeField]
    private UnityEngine.UI.Text VsVirus_Count_text_count;

    [SerializeField]
    private UnityEngine.UI.Text VsPlayer_Count_text;

    [SerializeField]
    private UnityEngine.UI.Text VsPlayer_Count_text_count;

    private List<GameObject> achievement_panels = new List<GameObject>();
    /// <summary>
    /// Parallel to achievement_panels: entry n in both lists is the nth AchievementPanel found in
    /// Start.
    /// </summary>
    private List<Select_achievement> achievement_scripts = new List<Select_achievement>();
    private string achievement_string = "";

    private GameObject selected_object = null;
    private void Awake()
    {
        SetStartInterface();
    }

    private void SetStartInterface()
    {
        select_interface = transform.root.gameObject.GetComponent<MainSelectInterface>();
    }

    private void Start()
    {
        SetScoreString();
        // i counts only matched panels, not all grandchildren, so achievement_scripts[i] is always
        // the entry just added; the third AchievementPanel found gets GetAchievementsNumber(2)
        // however many other children sit beside it.
        int i = 0;
        foreach (Transform panels in transform)
        {
            foreach (Transform panels_child in panels)
            {
                if (panels_child.name == "AchievementPanel")
                {
                    achievement_panels.Add(panels_child.gameObject);
                    achievement_scripts.Add(panels_child.gameObject.GetComponent<Select_achievement>());
                    achievement_scripts[i].SetAchievementString(TextInterface.GetAchievementsNumber(i));
                    i++;
                }
            }
        }
    }

    /// <summary>
    /// Unity calls OnEnable before Start on first activation, so the stat text is filled before the
    /// panel list is built, and it is filled again each time the panel reopens.
    /// </summary>
    private void OnEnable()
    {
        AchievementsInterface.SetReuploadAchievement();
        SetScoreString();
    }

    private void FixedUpdate()
    {
        // Compares against the selection each step and rebuilds text only on change; a selection
        // that is no achievement entry, or none, keeps the last entry's text.
        if (selected_object != select_interface.GetGameobjectSelected())
        {
            selected_object = select_interface.GetGameobjectSelected();
            if (selected_object != null && selected_object.GetComponent<Select_achievement>() != null)
            {
                achievement_string = selected_object.GetComponent<Select_achievement>().GetStringAchievementName();
            }
            SetAchievementString();
            SetScoreString();
        }
    }

    private void SetScoreString()
    {
        Throw_Count_text.text = TextInterface.GetAchievementsTextName("Throw_Count");
        LiftThrow_Count_text.text = TextInterface.GetAchievementsTextName("LiftThrow_Count");
        Throw_type_text.text = TextInterface.GetAchievementsTextName("Throw_type_Count");
        VsVirus_Count_text.text = TextInterface.GetAchievementsTextName("VsVirus_Count");
        VsPlayer_Count_text.text = TextInterface.GetAchievementsTextName("VsPlayer_Count");

        // The "#,0" format groups thousands and drops decimals, so 1234567 shows as 1,234,567 with
        // the current culture's separator.
        Throw_Count_text_count.text = SaveDataInterface.LoadThrowData().ToString("#,0");
        LiftThrow_Count_text_count.text = SaveDataInterface.LoadLiftThrowData().ToString("#,0");
        Throw_type_text_count.text = SaveDataInterface.LoadBulletCountData().ToString("#,0");
        VsVirus_Count_text_count.text = SaveDataInterface.LoadVsVirusData().ToString("#,0");
        VsPlayer_Count_text_count.text = SaveDataInterface.LoadVsPlayerData().ToString("#,0");
    }

    private void SetAchievementString()
    {
        // Title and comment come from the same key by two lookups; the comment uses
        // GetAchievementsTextName, the same lookup SetScoreString uses for the stat labels.
        achievement_title.text = TextInterface.GetAchievementsName(achievement_string);
        achievement_comment.text = TextInterface.GetAchievementsTextName(achievement_string);
    }
}
