/*
 * Shows the closing thanks screen and returns to the title when input 0 submits. In Survival
 * ending mode, Awake adds the Survival interface, and Start adds a score board filled with the
 * run's name and score list, placed 370 units up. Outside that mode, the thanks text and the
 * choice between menu and ending BGM depend on PlayerInterface.IsTrial. Leaving from a Survival
 * ending deletes the stored Survival scores.
 */
using UnityEngine;
using TMPro;

public class Canvas_UI_Thanks : MonoBehaviour
{
    private AudioSource audioSource;

    // 表記するテキスト
    [SerializeField] private TMP_Text Thanks_Text;
    [SerializeField] private TMP_Text Thanks_sub_Text;

    [SerializeField] private GameObject Survival_interface;
    [SerializeField] private GameObject Survival_Score_borad;

    // 座標
    private float L1 = 0f, R1 = 0f;

    /*引数/返り値なし
	★機能:コンポーネントの設定
    */
    void Awake()
    {
        // オーディオの初期化
        audioSource = this.GetComponent<AudioSource>();

        // サバイバルモードで終了したらサバイバルのスコアボードを読み込む
        if (PlayerInterface.IsPlaySurvivalEndingMode())
        {
            // This is created in Awake, so it already exists when Start creates the score board
            // under the same parent.
            Instantiate(Survival_interface, this.gameObject.transform);
        }
    }


    /*引数/返り値なし
	★機能:初期化時の処理
    */
    void Start()
    {
        // サバイバルモードで終了したらスコアを表示する
        if (PlayerInterface.IsPlaySurvivalEndingMode())
        {
            // The board is created under this object and then moved to local y = 370.
            GameObject score_borad = Instantiate(Survival_Score_borad, this.gameObject.transform);
            score_borad.GetComponent<Survival_Score_Panel>().SetDefaultSurvivalPanelAndScore(SurvivalStageInterface.GetSurvivalName(), SurvivalStageInterface.GetSurvivalScoreList());
            score_borad.transform.localPosition = new Vector3(0, 370, 0);

            Thanks_Text.text = TextInterface.GetTitleSceneTextName("Thanks_thankyou");
            // BGMを変更する
            BGMInterface.SetBGMEndingStart();

        }
        else if (PlayerInterface.IsTrial())
        {
            // The trial branch is the only one that starts the menu BGM. Both other branches start
            // the ending BGM.
            Thanks_Text.text = TextInterface.GetTitleSceneTextName("Thanks_trial");
            // BGMを変更する
            BGMInterface.SetBGMMenuStart();

        }
        else
        { 
            Thanks_Text.text = TextInterface.GetTitleSceneTextName("Thanks_thankyou"); 
            // BGMを変更する
            BGMInterface.SetBGMEndingStart();
        }
    }

    /*引数/返り値なし
	★機能:更新時の処理
    */
    void Update()
    {
        // ボタンが押されたらタイトルに戻す
        if (NewControllInterface.IsGetSubmit(0))
        {
            SetSceneToTitle();
        }
    }

    /*引数/返り値なし
	★機能:タイトルへ戻る処理
    */
    private void SetSceneToTitle()
    {
        if (PlayerInterface.IsPlaySurvivalEndingMode())
        {
            // Survival scores are deleted only when leaving from a Survival ending, after Start
            // has displayed them.
            SurvivalStageInterface.SetSurvivalScoreDelete();
        }
        AudioInterface.SetUiClip(audioSource, "Go", 0.8f);
        SceneManagementInterface.SetSceneToTitle();
    }
}
