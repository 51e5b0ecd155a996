/*
 * Fills a spawned achievement popup with a title, description and sprite looked up from one
 * achievement key, or with a plain message instead. It plays a UI sound once when created, and
 * SetDestroy removes the whole popup.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UI_Achievements_Canvas : MonoBehaviour
{
    private AudioSource audioSource;
    [SerializeField] private Image Achievement_image;
    [SerializeField] private TMP_Text Achievement_title;
    [SerializeField] private TMP_Text Achievement_text;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        // Called from Awake, so the sound starts as soon as the popup is instantiated.
        AudioInterface.SetUiClip(audioSource, "Count", 0.8f);
    }

    /// <summary>
    /// 達成メッセージ画面作成時担当の処理
    /// </summary>
    /// <param name="Achievement_string"></param>
    public void SetAchievementDefault(string Achievement_string)
    {
        Achievement_title.text = TextInterface.GetAchievementsName(Achievement_string);
        Achievement_text.text = TextInterface.GetAchievementsTextName(Achievement_string);
        Achievement_image.sprite = AchievementsInterface.GetAchievementSpriteName(Achievement_string);
    }

    /// <summary>
    /// テキストに代入
    /// </summary>
    /// <param name="error_message"></param>
    public void SetmessageDefault(string error_message)
    {
        // Changes only the body text; the title and image keep their current values.
        Achievement_text.text = error_message;
    }

    /// <summary>
    /// 子供のCanvas画像を選択時に破棄する用
    /// </summary>
    public void SetDestroy()
    {
        Destroy(gameObject);
    }
}
