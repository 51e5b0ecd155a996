/*
 * Shows one achievement entry. Given an achievement key, it uses the unlocked sprite when save
 * data holds that achievement and the dark sprite otherwise. It keeps the key so a panel reading
 * the current selection can fetch it. On selection it plays the select sound through the
 * MainSelectInterface that Awake finds on the root object.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

public class Select_achievement : MonoBehaviour
{

    private MainSelectInterface select_interface = null;

    private string achievement_name = "";

    [SerializeField]
    private UnityEngine.UI.Image achievement_image;
    private void Awake()
    {
        SetStartInterface();
    }
    public void SetAchievementString(string achievement)
    {
        if (SaveDataInterface.IsAchievementsData(achievement))
        {
            achievement_image.sprite = AchievementsInterface.GetAchievementSpriteName(achievement);
        }
        else
        {
            achievement_image.sprite = AchievementsInterface.GetAchievementDrakSpriteName(achievement);
        }
        achievement_name = achievement;
    }

    private void SetStartInterface()
    {
        select_interface = transform.root.gameObject.GetComponent<MainSelectInterface>();
    }
    public string GetStringAchievementName()
    {
        return achievement_name;
    }

    public void SetAchievementSelect()
    {
        if (select_interface != null)
        {
            select_interface.SetSoundSelect();
        }
    }
}
