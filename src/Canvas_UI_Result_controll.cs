using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Result screen: each enable shows the result text, saves versus data and reports the standard
/// achievement.
/// </summary>
public class Canvas_UI_Result_controll : MonoBehaviour
{

    // サウンド
    AudioSource audioSource;

    // 表記するテキスト
    [SerializeField] private Image Main_image;
    [SerializeField] private TMP_Text Main_text;

    // 再戦ボタン
    [SerializeField] private GameObject re_Button_object;

    // Start is called before the first frame update
    void Start()
    {
        // サウンドを代入
        audioSource = this.GetComponent<AudioSource>();
    }

    /*引数/返り値なし
	★機能:有効化時の処理
    */
    void OnEnable()
    {
        // テキストを変更
        SetRoundZeroText();
    }


    /*引数/返り値なし
	★機能:テキストを変更
    */
    void SetRoundZeroText()
    {
        // テキストを変更する
        Main_text.text = TextInterface.GetStringResultText();
        // セーブ情報処理
        SaveDataInterface.SaveVsPlayerData();
        AchievementsInterface.SetAchievementStandard("Slapstick_Battle");
    }

}
