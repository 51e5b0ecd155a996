/*
 * Runs the pause menu. Enabling it stops game time, plays a sound, and chooses button texts and
 * default focus from the play mode and battle state; in survival it may also save, record or
 * announce scores. Update watches the exit input and closes the menu when that input is released,
 * except on the 1p select pause. The public button handlers either resume time and hide the menu,
 * or request a scene change and set clicked so later presses and exit input are ignored. Button
 * focus goes through the EventSystemControl on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ゲームUIでのポーズ（タイムオーダー）メニュー表示を制御するクラス
/// </summary>
public class Canvas_UI_pause : MonoBehaviour
{
    /// <summary>
    /// Comes from this GameObject's AudioSource and plays all pause sounds.
    /// </summary>
    private AudioSource audioSource;

    /// <summary>
    /// Awake overwrites this with the component on this object, so a value assigned elsewhere
    /// beforehand does not survive.
    /// </summary>
    [HideInInspector]
    public EventSystemControl systemControl;

    /// <summary>
    /// 1p選択画面のポーズか
    /// </summary>
    [SerializeField] bool Start_1p_select;

    /// <summary>
    /// ゲーム再開ボタン
    /// </summary>
    [SerializeField] Button start_button;

    /// <summary>
    /// ゲーム次へ進むボタン
    /// </summary>
    [SerializeField] Button next_button;

    /// <summary>
    /// 次へ進むボタン文言
    /// </summary>
    [SerializeField] Text Next_text;

    /// <summary>
    /// ポーズ解除コメント
    /// </summary>
    [SerializeField] Text PauseOut_text;

    /// <summary>
    /// 戻るボタン文言
    /// </summary>
    [SerializeField] Text ToReset_text;

    /// <summary>
    /// タイトルに戻るボタン文言
    /// </summary>
    [SerializeField] Text ToTitle_text;

    /// <summary>
    /// 操作説明ボタン文言
    /// </summary>
    [SerializeField] Text control_text;

    /// <summary>
    /// 選択状態かの確認用フラグ
    /// </summary>
    bool selected_our = false;
    /// <summary>
    /// -1 means no exit input has been recorded; any other value is what NewControllInterface
    /// reported.
    /// </summary>
    int ExitNumber = -1;

    /// <summary>
    /// Set once a scene change is requested and cleared only in OnEnable.
    /// </summary>
    bool clicked;

    /// <summary>
    /// ポーズ表示内の言語テキストを初期化
    /// </summary>
    void Awake()
    {
        // The texts are set once here, before the components are fetched, because SetPauseText
        // doesn't use them; OnEnable rewrites some texts again for survival.
        SetPauseText();

        systemControl = GetComponent<EventSystemControl>();
        audioSource = GetComponent<AudioSource>();
	}

    /// <summary>
    /// ポーズ表示内の言語テキストを設定
    /// </summary>
    private void SetPauseText()
    {
        // Each label is optional, and a field left null is skipped here.
        if (Next_text != null)
        {
            Next_text.text = TextInterface.GetTitleSceneTextName("Pause_Next");
        }

        if (PauseOut_text != null)
        {
            PauseOut_text.text = TextInterface.GetTitleSceneTextName("Pause_Continue");
        }
        
        if (ToReset_text != null)
        {
            // When the battle list is random, the redo button gets its own wording, matching
            // SetToReset, which goes to stage select in that case.
            if (SceneManagementInterface.IsBattleListRandom())
            {
                ToReset_text.text = TextInterface.GetTitleSceneTextName("Pause_Random_Redo");
            }
            else
            {
                ToReset_text.text = TextInterface.GetTitleSceneTextName("Pause_Redo");
            }
        }

        if (control_text != null)
        {
            control_text.text = TextInterface.GetTitleSceneTextName("Pause_Control");
        }

        if (ToTitle_text != null)
        {
            // In debug, the title button shows the Next wording.
            if (DebugInterface.IsDebugNow())
            {
                ToTitle_text.text = TextInterface.GetTitleSceneTextName("Pause_Next");
            }
            else
            {
                ToTitle_text.text = TextInterface.GetTitleSceneTextName("Pause_Title");
            }
        }

        // This check runs last, so in survival it replaces whichever redo text was chosen above.
        if (PlayerInterface.IsPlaySurvivalMode())
        {
            if (ToReset_text != null)
            {
                ToReset_text.text = TextInterface.GetTitleSceneTextName("Survival_ReStart");
            }
        }
    }

    /// <summary>
    /// ポーズ表示の初期化処理
    /// </summary>
    private void OnEnable()
    {
        // Cleared on every opening so the buttons work again after an earlier scene request.
        clicked = false;

        // フラグの初期化
        ResetExitNumber();

        // ゲーム時間を停止
        TimeInterface.SetTimeStop();

        // The End sound plays on every opening, after game time has been stopped.
        AudioInterface.SetUiClip(audioSource, "End", 0.8f);

        // ボタン表示制御
        if (PlayerInterface.IsPlaySurvivalMode())
        {
            // These two texts are set without null checks in survival, so both labels must be
            // assigned on a survival pause.
            ToReset_text.text = TextInterface.GetTitleSceneTextName("Survival_ReStart");
            ToTitle_text.text = TextInterface.GetTitleSceneTextName("Survival_to_Title");

            // While the battle is still running this is a mid-play break: BGM stops and the resume
            // button gets focus.
            if (ScoreInterface.IsBattlePlayingNow())
            {
                BGMInterface.SetBGMStop();

                SetSelectButton(start_button);
            }
            else
            {
                // バトルでプレイヤー勝利している時
                if (ScoreInterface.IsStoryFinishPlayerWin())
                {
                    // The wording is layered: to_next first, replaced by to_end when every stage
                    // is cleared.
                    Next_text.text = TextInterface.GetTitleSceneTextName("Survival_to_next");

                    if (SurvivalStageInterface.IsAllClearedStage())
                    {
                        Next_text.text = TextInterface.GetTitleSceneTextName("Survival_to_end");

                        // 全クリアして、SvsMode100を開放していない場合は丸囲み表示
                        if (!SaveDataInterface.IsClearedSurvivalVs100() && SurvivalStageInterface.GetSurvivalRobotLimit() == 100)
                        {
                            // The icon appears only when the vs-100 clear isn't saved yet and the
                            // robot limit is exactly 100.
                            AchievementsInterface.SetMessageIcon(TextInterface.GetTitleBannerTextName("Isopen_new_stage"));
                        }

                        // The survival score is saved on a full clear.
                        SurvivalStageInterface.SetSurvivalScoreSave();
                    }
                }
                else
                {
                    // On a loss the death score is recorded and the button reads Continue.
                    SurvivalStageInterface.SetSurvivalDeathScore();
                    Next_text.text = TextInterface.GetTitleSceneTextName("Survival_Continue");
                }

                // Once the survival battle has ended, the next button always opens, after a win or
                // a loss.
                SetNextButton(true);
            }
        }
        else if (PlayerInterface.GetStoryModeNow())
        {
            if (ScoreInterface.IsBattlePlayingNow())
            {
                // In story mode play stops the BGM and focuses resume; after the battle, the next
                // button opens only on a player win.
                BGMInterface.SetBGMStop();

                SetSelectButton(start_button);
            }
            else
            {
                // バトルでプレイヤー勝利している時
                SetNextButton(ScoreInterface.IsStoryFinishPlayerWin());
            }
        }
        else if (PlayerInterface.IsPlayEndingMode())
        {
            // Ending pauses use the presence of next_button to tell viewing from the result
            // screen.
            BGMInterface.SetBGMStop();

            // ボタン表示制御
            if (next_button)
            {
                // エンディングの閲覧の場合は、次へのボタンを表示する
                SetNextButton(true);
            }
            else
            {
                // エンディングのリザルト画面の場合は、続きからのボタンを表示する
                SetSelectButton(start_button);
            }
        }
        else
        {
            BGMInterface.SetBGMStop();

            // Every other mode stops the BGM and focuses resume.
            SetSelectButton(start_button);
        }

        if (Start_1p_select)
        {
            // Runs after the focus chosen above.
            systemControl.SetSelectPlayerRoot(0);
        }
    }

    /// <summary>
    /// With no next_button assigned this does nothing, and no focus is set at all.
    /// </summary>
    void SetNextButton(bool open)
    {
        // ボタン表示制御
        if (next_button)
        {
            // When closed, the next button is hidden and focus falls back to the resume button.
            if (open)
            {
                next_button.gameObject.SetActive(true);
                SetSelectButton(next_button);
            }
            else
            {
                next_button.gameObject.SetActive(false);
                SetSelectButton(start_button);
            }
        }
    }

    void SetSelectButton(Button def_button)
    {
        // Focus goes through EventSystemControl, which Awake fetched from this object.
        systemControl.SetButtonSelectedDefault(def_button);
    }

    private void Update()
    {
        // A two-step gate: the first frame with no exit input arms selected_our, which stays armed.
        // A held input is recorded only after that, and the menu closes on the next release. This
        // stops the press that opened the pause from closing it at once.
        if( ! Start_1p_select && ! clicked )
        {
            // 入力を受け取っている時に、値を登録して、UIを終了させる。
            if (NewControllInterface.IsGetExitNumber() != -1)
            {
                // Input seen before the gate is armed is ignored; while input is held, the latest
                // value overwrites the earlier one.
                if(selected_our)
                {
                    ExitNumber = NewControllInterface.IsGetExitNumber();
                }
            }
            // 入力を受け取っていない時に、入っていた数値を元に制御する。
            else if (NewControllInterface.IsGetExitNumber() == -1)
            {
                if (!selected_our)
                {
                    selected_our = true;
                }
                else
                {
                    // A release with a recorded value resumes play. selected_our stays true until
                    // ResetExitNumber runs on the next opening.
                    if (ExitNumber != -1)
                    {
                        SetPauseOut();
                        return;
                    }
                }
            }
        }
    }

    void ResetExitNumber()
    {
        // Both values are cleared together, so each opening needs a fresh release, press and
        // release before the menu closes.
        ExitNumber = -1;
        selected_our = false;
    }

    /// <summary>
    /// ポーズ表示の終了処理
    /// </summary>
    private void OnDisable()
    {
    }

    /// <summary>
    /// ゲーム再開
    /// </summary>
    public void SetPauseOut()
    {
        // Resuming does not set clicked. Time is restored before the menu is hidden.
        if( ! clicked )
        {
            // ゲーム時間を再開
            TimeInterface.SetTimeUndo();

            // ポーズ表示終了
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 次へのボタンクリック時、次のゲームへ移動
    /// </summary>
    public void SetToNext()
    {
        if( ! clicked )
        {
            // 次に進む
            SceneManagementInterface.SetSceneToNext();

            // サウンド
            AudioInterface.SetUiClip(audioSource, "Count", 0.8f);

            // clicked is set after the scene request and sound, and any later handler call then
            // does nothing until the menu is enabled again.
            SetClick();
        }
    }

    /// <summary>
    /// 戻るボタンクリック時、ゲームを最初からやり直す
    /// </summary>
    public void SetToReset()
    {
        if( ! clicked )
        {
            // Survival scores are handled before the scene change is requested.
            SetToSurvivalReset();

            // With a random battle list, redo leads to stage select rather than restarting the
            // same scene.
            if( SceneManagementInterface.IsBattleListRandom() )
            {
                // セレクトシーンへ
                SceneManagementInterface.SetSelectStageSceneChange();
            }
            else
            {
                // ストーリーゲーム最初からやり直し
                SceneManagementInterface.SetSceneReset();
            }

            // サウンド
            AudioInterface.SetUiClip(audioSource, "Count", 0.8f);

            SetClick();
        }
    }

    /// <summary>
    /// タイトルに戻るボタンクリック時、タイトル画面に戻る
    /// </summary>
    public void SetToTitle()
    {
        if( ! clicked )
        {
            // サバイバルスコア削除の確認
            SetToSurvivalReset();

            // Title uses the End sound, while next and redo use Count.
            SceneManagementInterface.SetSceneToSelect();

            AudioInterface.SetUiClip(audioSource, "End", 0.8f);

            SetClick();
        }
    }

    /// <summary>
    /// サバイバルスコア削除
    /// </summary>
    void SetToSurvivalReset()
    {
        // Outside survival this does nothing. On a survival loss the score is saved and then
        // deleted; on a win it is only deleted.
        if( PlayerInterface.IsPlaySurvivalMode() )
        {
            // サバイバル敗北時はスコアを保存
            if ( ! ScoreInterface.IsStoryFinishPlayerWin() )
            {
                SurvivalStageInterface.SetSurvivalScoreSave();
            }

            SurvivalStageInterface.SetSurvivalScoreDelete();
        }
    }

    /// <summary>
    /// 入力の受け取りを開始
    /// </summary>
    public void SetSelectInputField()
    {
        // NewControllInterface is switched to canvas input.
        NewControllInterface.SetInputCanvas();
    }

    void SetClick()
    {
        // Cleared only in OnEnable, so a scene request locks the menu for the rest of this
        // opening.
        clicked = true;
    }

    /// <summary>
    /// 効果音
    /// </summary>
    public void SetSound()
    {
        // Plays the PickUp sound on this object's AudioSource.
        AudioInterface.SetUiClip(audioSource, "PickUp", 0.8f);
    }
}
