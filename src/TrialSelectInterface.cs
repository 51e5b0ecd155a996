/*
 * Runs the title menu as a chain of panels: an opening screen, then language, then player count,
 * then either a trial panel or, in debug mode, a two-step play-mode panel. That panel first asks
 * whether to play the tutorial and then which game mode to play. Awake finds every panel, default
 * button and text by child name under select_canvas and keys the panels and default buttons by
 * NOW_CHOICE. The step methods each open one panel, move EventSystem focus and rewrite the guide
 * text. now_choice tracks the step for cancel input in Update, while select_mode and next_scean
 * carry the play choice until SetSceneChange loads the stage.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TrialSelectInterface : MonoBehaviour
{
    [SerializeField]
    private EventSystem event_system;
    private Selectable selectable;
    [SerializeField]
    private GameObject opening_canvas;
    [SerializeField]
    private Button opening_button;
    [SerializeField]
    private GameObject select_canvas;
    #region 場の実体
    private GameObject language_select_object;
    private Button language_select_def_button;
    private GameObject player_select_object;
    private Text player_navi_text;
    private Text player_number_text;
    private Text player_submit_text;
    private Button player_number_def_button;
    private GameObject mode_select_object;
    private Text mode_battle_text;
    private Text mode_story_text;
    private Button mode_battle_button;
    private Button mode_story_button;
    private Button trial_battle_button;
    #endregion

    private TextMeshPro navi_Text;

    //今の選択しを保存しておく
    private NOW_CHOICE now_choice = NOW_CHOICE.LANGULAGE;
    //遷移の保障
    private Dictionary<NOW_CHOICE, GameObject> select_object_parent = new Dictionary<NOW_CHOICE, GameObject>();
    /// <summary>
    /// Holds default buttons only for LANGULAGE, PLAYER_NUMBER and TRIAL_MODE.
    /// SetButtunDefault(NOW_CHOICE) with any other key throws KeyNotFoundException.
    /// </summary>
    private Dictionary<NOW_CHOICE, Button> select_button_default = new Dictionary<NOW_CHOICE, Button>();
    //言語変更のためにテキスト情報をストックする
    private List<Text> select_Text_list = new List<Text>();

    private AudioSource audioSource;
    /// <summary>
    /// Starts as TUTORIAL_USE, the enum's first value, so the first play-mode press answers the
    /// tutorial question.
    /// </summary>
    private NOW_USE select_mode;
    
    /// <summary>
    /// Defaults to TUTORIAL_SCEAN. It is set by the tutorial answer or a trial button and read by
    /// SetSceneChange.
    /// </summary>
    private NEXT_SCEAN next_scean;
    public enum NEXT_SCEAN
    {
        TUTORIAL_SCEAN,
        BATTLE_SCEAN,
        STORY_SCEAN
    }
    /// <summary>
    /// TUTORIAL and PLAY_MODE both use the Mode_select_object panel; only PLAY_MODE is registered
    /// as its key.
    /// </summary>
    public enum NOW_CHOICE
    {
        NOT_CHOICE,
        LANGULAGE,
        PLAYER_NUMBER,
        TUTORIAL,
        PLAY_MODE,
        TRIAL_MODE
    }
    public enum NOW_USE
    {
        TUTORIAL_USE,
        PLAYMODE_USE
    }
    /// <summary>
    /// 起動時に、各メニューの起動パーツを確かめる
    /// </summary>
    private void Awake()
    {
        //イベントシステムの現在のものを保障する
        selectable = event_system.gameObject.GetComponent<Selectable>();
        // Dictionary.Add throws if two children register the same key, for example two
        // second-level objects named Plus_Button.
        audioSource = GetComponent<AudioSource>();

        //セレクト画面の子オブジェクトを、検査して、使われる機能を分ける
        foreach (Transform select_canvas_child in select_canvas.gameObject.transform)
        {
            #region 子オブジェクトタイプチェック
            //メインオブジェクトを選択状態ごとに辞書へ登録する
            if (select_canvas_child.gameObject.name == "language_select_object")
            {
                select_object_parent.Add(NOW_CHOICE.LANGULAGE, select_canvas_child.gameObject);
            }

            if(select_canvas_child.gameObject.name == "player_select_object")
            {
                select_object_parent.Add(NOW_CHOICE.PLAYER_NUMBER, select_canvas_child.gameObject);
            }

            //モードを選ぶオブジェクト
            if(select_canvas_child.gameObject.name == "Mode_select_object")
            {
                select_object_parent.Add(NOW_CHOICE.PLAY_MODE, select_canvas_child.gameObject);
            }

            //トライアルを選ぶオブジェクト
            if (select_canvas_child.gameObject.name == "trial_select_object")
            {
                select_object_parent.Add(NOW_CHOICE.TRIAL_MODE, select_canvas_child.gameObject);
            }

            //子のチェックのさらに先
            foreach (Transform canvas_select_child in select_canvas_child)
            {

                //説明文のテキスト変更
                if (canvas_select_child.gameObject.name == "navi_Text")
                {
                    // A later navi_Text in hierarchy order overwrites an earlier one, so the last
                    // one found wins.
                    player_navi_text = canvas_select_child.GetComponent<Text>();
                }

                #region 実行ボタン
                //言語選択
                if(canvas_select_child.gameObject.name == "Jp_Text_Image")
                {
                    select_button_default.Add(NOW_CHOICE.LANGULAGE, canvas_select_child.gameObject.GetComponent<Button>());
                }

                //プレイヤー数変更
                if(canvas_select_child.gameObject.name == "Plus_Button")
                {
                    select_button_default.Add(NOW_CHOICE.PLAYER_NUMBER, canvas_select_child.gameObject.GetComponent<Button>());
                }

                //モードプレイ、追加変更側でバトル用にしておく
                if(canvas_select_child.gameObject.name == "mode_battle_text_Image")
                {
                    mode_battle_button = canvas_select_child.gameObject.GetComponent<Button>();
                }

                //モードプレイ、ストーリー用にしておく
                if (canvas_select_child.gameObject.name == "mode_story_text_Image")
                {
                    mode_story_button = canvas_select_child.gameObject.GetComponent<Button>();
                }

                //トライアル、追加変更でチュートリアル用にしておく
                if(canvas_select_child.gameObject.name == "Tutorial_Text_Image")
                {
                    select_button_default.Add(NOW_CHOICE.TRIAL_MODE, canvas_select_child.gameObject.GetComponent<Button>());
                }

                //トライアル、バトル用にしておく
                if (canvas_select_child.gameObject.name == "Battle_Text_Image")
                {
                    trial_battle_button = canvas_select_child.gameObject.GetComponent<Button>();
                }
                #endregion

                #region　テキスト表示
                //子の子のチェック
                foreach (Transform child_of_child_canvas_select in canvas_select_child)
                {
                    // Third-level children supply the number, submit and mode label texts.
                    if (child_of_child_canvas_select.gameObject.name == "number_Text")
                    {

                        player_number_text = child_of_child_canvas_select.GetComponent<Text>();
                    }
                    if (child_of_child_canvas_select.gameObject.name == "submit_Text")
                    {
                        player_submit_text = child_of_child_canvas_select.GetComponent<Text>();
                    }

                    if (child_of_child_canvas_select.gameObject.name == "mode_battle_text")
                    {
                        mode_battle_text = child_of_child_canvas_select.GetComponent<Text>();
                    }
                    if(child_of_child_canvas_select.gameObject.name == "mode_story_text")
                    {
                        mode_story_text = child_of_child_canvas_select.GetComponent<Text>();
                    }

                    //Textが名前にあるものはリストに追加して、言語変更したときに日本語を英語に書き換えする
                    if (child_of_child_canvas_select.gameObject.name.Contains("Text"))
                    {
                        // Contains is case-sensitive, so number_Text and submit_Text join the
                        // relabel list but mode_battle_text and mode_story_text do not.
                        select_Text_list.Add(child_of_child_canvas_select.GetComponent<Text>());
                    }
                }
                #endregion
            }
            #endregion
        }
    }

    /// <summary>
    /// Focus starts on the opening button so controller input has a target before any panel opens.
    /// </summary>
    private void Start()
    {
        //自動的にスタートボタンをデフォルトにしておく
        SetButtunDefault(opening_button);
    }

    /// <summary>
    /// Latest GetH1AxiSelect readings for indexes 0 and 1, read only while the opening canvas is
    /// shown.
    /// </summary>
    private float L1;
    private float R1;
    private bool whitch_on = false;
    private void Update()
    {
        //画面がアクティブである間
        if(opening_canvas.activeInHierarchy)
        {
            //左右、両方入力が「選択」通っていれば
            L1 = ControlInterface.GetH1AxiSelect(0);
            R1 = ControlInterface.GetH1AxiSelect(1);
            // Both readings must be above zero in the same frame. SetNextLanguageChoice hides
            // opening_canvas, so this fires only once.
            if (L1 > 0 && R1 > 0)
            {
                AudioInterface.SetUiClip(audioSource, "Go", 0.8f);
                //次へ進む
                SetNextLanguageChoice();
            }
        }
        else
        {
            //いずれのキャンセル操作が入力されたとき
            if (ControlInterface.IsGetJump(0) && audioSource.isPlaying == false)
            {
                // Cancel is ignored while the UI source is still playing, so a step's submit sound
                // blocks an immediate back press. LANGULAGE has nothing to go back to, TUTORIAL
                // and PLAY_MODE both let SetBackPlayMode decide by select_mode, and TRIAL_MODE
                // returns to the player count.
                switch (now_choice)
                {
                    case (NOW_CHOICE.LANGULAGE):
                        break;
                    case (NOW_CHOICE.PLAYER_NUMBER):
                        SetBackPlayerNumber();
                        break;
                    case (NOW_CHOICE.TUTORIAL):
                        SetBackPlayMode();
                        break;
                    case (NOW_CHOICE.PLAY_MODE):
                        SetBackPlayMode();
                        break;
                    case (NOW_CHOICE.TRIAL_MODE):
                        SetNextPlayerNumber();
                        break;

                }
            }
        }
    }

    public void SetSoundSubmit()
    {
        AudioInterface.SetUiClip(audioSource, "Go", 0.8f);
    }
    /// <summary>
    /// 引数指定でボタンなどをデフォルト、押せる状態にする
    /// </summary>
    /// <param name="choice"></param>
    public void SetButtunDefault(NOW_CHOICE choice)
    {
        SetButtunDefault(select_button_default[choice]);
    }
    /// <summary>
    /// 引数の直接指定でボタンをデフォルト、押せる状態にする
    /// </summary>
    /// <param name="def_button"></param>
    public void SetButtunDefault(Button def_button)
    {
        Debug.Log("SetButtunDefault");
        //引数のボタンをデフォルトに設定する
        event_system.SetSelectedGameObject(def_button.gameObject);
        //ボタンをonselectな状態にする
        def_button.OnSelect(null);
    }
    /// <summary>
    /// 現在のオブジェクトを設定しなおす
    /// </summary>
    /// <param name="choice"></param>
    public void SetNowChoiceDefault(NOW_CHOICE choice)
    {
        now_choice = choice;
    }
    /// <summary>
    /// テキストを登録リストから変更する
    /// </summary>
    private void SetChangeTextWriting()
    {
        //リストにストックされた内容を検索して一緒だったら変更する
        foreach (Text write_text in select_Text_list)
        {
            // Only a non-empty lookup is written, so an object with no matching title text keeps
            // its current text. The lookup runs twice for each match.
            if (TextInterface.GetTitleSceneTextName(write_text.gameObject.name) != "")
            {
                write_text.text = TextInterface.GetTitleSceneTextName(write_text.gameObject.name);
            }
        }
    }
    /// <summary>
    /// 親オブジェクトを開く
    /// </summary>
    /// <param name="key_choice"></param>
    private void SetOpenParentObject(NOW_CHOICE key_choice)
    {
        // Hides every registered panel first, so at most one is visible. NOT_CHOICE returns with
        // all panels hidden, and a key with no panel, such as TUTORIAL, throws.
        foreach (KeyValuePair<NOW_CHOICE, GameObject> pair in select_object_parent)
        {
            pair.Value.SetActive(false);
        }
        if (key_choice == NOW_CHOICE.NOT_CHOICE) { return; }
        select_object_parent[key_choice].SetActive(true);
    }

    /// <summary>
    /// 次の項目「言語選択」へ進む
    /// </summary>
    public void SetNextLanguageChoice()
    {
        // Reached from Update on the opening input. It swaps the canvases and focuses the
        // registered language button.
        opening_canvas.SetActive(false);
        select_canvas.SetActive(true);
        SetOpenParentObject(NOW_CHOICE.LANGULAGE);
        SetButtunDefault(NOW_CHOICE.LANGULAGE);
        player_navi_text.text = TextInterface.GetTitleSceneTextName("LanguageChoic_select");
    }

    /// <summary>
    /// 言語の指定をする
    /// </summary>
    /// <param name="language_name"></param>
    public void SetLanguageChoiceChange(string language_name = "jp")
    {
        // Only stores the setting. Visible texts are rewritten later by SetChangeTextWriting when
        // the player-count step opens.
        SaveDataInterface.SaveStringConfigData("Language", language_name);
    }

    /// <summary>
    /// 前の項目「言語選択」へ戻
    /// </summary>
    public void SetBackPlayerNumber()
    {
        // now_choice is set first because the next two calls read it.
        SetNowChoiceDefault(NOW_CHOICE.LANGULAGE);
        SetOpenParentObject(now_choice);
        SetButtunDefault(now_choice);
        player_navi_text.text = TextInterface.GetTitleSceneTextName("LanguageChoic_select");
    }

    /// <summary>
    /// 次の項目「プレイヤー選択」へ進
    /// </summary>
    public void SetNextPlayerNumber()
    {
        // Reached forward from language and backward from the trial or tutorial step. Each visit
        // relabels every stocked text in the saved language.
        SetNowChoiceDefault(NOW_CHOICE.PLAYER_NUMBER);
        SetOpenParentObject(now_choice);
        SetButtunDefault(now_choice);
        SetChangeTextWriting();
        SetPlayerNumberText();
    }
    /// <summary>
    /// プレイヤー選択のテキスト情報を手段する
    /// </summary>
    private void SetPlayerNumberText()
    {
        player_navi_text.text = TextInterface.GetTitleSceneTextName("PlayerNumber_select");
        player_number_text.text = PlayerInterface.GetPlayerNumbers().ToString();
    }
    /// <summary>
    /// プレイヤー数の指定を行う
    /// </summary>
    /// <param name="number"></param>
    public void SetPlayerNumber(int number)
    {
        // The count is stored, battle players are reset for it, and then the label reads the
        // stored count back.
        PlayerInterface.SetPlayerCount(number);
        //プレイヤー数を変更したらオブジェクトを再セット
        BattlePlayerInterface.SetSetingDefault();
        player_number_text.text = PlayerInterface.GetPlayerNumbers().ToString();
    }

    /// <summary>
    /// プレイモード（チュートリアル、ゲームスタート）へ進む
    /// </summary>
    public void SetNextPlayTutorial()
    {
        //デバッグモードならチュートリアルまで
        if (DebugInterface.IsDebugNow())
        {
            // Debug path: now_choice is TUTORIAL while the PLAY_MODE panel is shown, so a cancel
            // goes through SetBackPlayMode.
            SetNowChoiceDefault(NOW_CHOICE.TUTORIAL);
            SetOpenParentObject(NOW_CHOICE.PLAY_MODE);
            SetButtunDefault(mode_battle_button);
            SetPlayTutorialText();
            return;
        }
        //デバッグいなければ、トライアルで決定
        SetNowChoiceDefault(NOW_CHOICE.TRIAL_MODE);
        // Normal path: the trial panel is focused on the tutorial button registered for
        // TRIAL_MODE, and with a single player the trial battle button is made non-interactable.
        SetButtunDefault(NOW_CHOICE.TRIAL_MODE);
        SetOpenParentObject(now_choice);
        player_navi_text.text = TextInterface.GetTitleSceneTextName("PlayMode_select");
       

        //1人プレイならチュートリアルまで
        if (PlayerInterface.GetPlayerNumbers() == 1) { trial_battle_button.interactable = false; }
        else { trial_battle_button.interactable = true; }
    }

    /// <summary>
    /// プレイモードの中身を変更する
    /// </summary>
    /// <param name="button_name"></param>
    public void SetPlayModeSelect(string button_name)
    {
        // Two presses happen on the same panel. The first records tutorial (up) or battle (down)
        // and relabels the buttons; the second, now in PLAYMODE_USE, picks the mode and leaves the
        // scene.
        switch (select_mode)
        {
            //チュートリアルかどうかを選択しているとき
            case (NOW_USE.TUTORIAL_USE):
                //プレイモードを使う状態にしておく
                select_mode = NOW_USE.PLAYMODE_USE;
                //方向指示に応じた処理。
                SetPlayTutorialSubmit(button_name);
                //テキストを変更する
                SetPlayModeText();
                break;
            //ゲームのモードを選択しているとき
            case (NOW_USE.PLAYMODE_USE):
                //方向指示に応じた処理。
                SetPlayModeSubmit(button_name);
                break;
        }
    }

    /// <summary>
    /// 前の項目「プレイモード」へ戻る
    /// </summary>
    public void SetBackPlayMode()
    {
        // Undoes one press. From the tutorial question it returns to the player count; from the
        // mode choice it resets to the tutorial question and re-enables the battle button that
        // single play disabled.
        switch (select_mode)
        {
            //チュートリアル画面なら、再生成する
            case (NOW_USE.TUTORIAL_USE):
                SetNextPlayerNumber();
                break;
            //チュートリアルを使っていないならもとにもどす
            case (NOW_USE.PLAYMODE_USE):
                select_mode = NOW_USE.TUTORIAL_USE;
                SetNowChoiceDefault(NOW_CHOICE.TUTORIAL);
                mode_battle_button.interactable = true;
                SetPlayTutorialText();
                break;
        }

    }

    /// <summary>
    /// プレイモード、初回or経験者を変更する。
    /// </summary>
    public void SetPlayTutorialText()
    {
        // Reuses the battle and story buttons as the first-time and experienced answers.
        player_navi_text.text = TextInterface.GetTitleSceneTextName("PlayTutorial_select");
        mode_battle_text.text = TextInterface.GetTitleSceneTextName("First_time");
        mode_story_text.text = TextInterface.GetTitleSceneTextName("Experienced");

    }
    /// <summary>
    /// プレイモード、初回or経験者のButtonを選んだ時の処理
    /// </summary>
    /// <param name="button_name"></param>
    public void SetPlayTutorialSubmit(string button_name)
    {
        SetSoundSubmit();
        // Any other button name leaves next_scean unchanged.
        switch (button_name)
        {
            case ("up"):
                next_scean = NEXT_SCEAN.TUTORIAL_SCEAN;
                break;
            case ("down"):
                next_scean = NEXT_SCEAN.BATTLE_SCEAN;
                break;
        }
    }
    /// <summary>
    /// ゲームモードを変更する
    /// </summary>
    public void SetPlayModeText()
    {
        player_navi_text.text = TextInterface.GetTitleSceneTextName("PlayMode_select");
        mode_battle_text.text = TextInterface.GetTitleSceneTextName("Battle_Text");
        mode_story_text.text = TextInterface.GetTitleSceneTextName("Story_Text");
        //1人プレイなら無理
        if (PlayerInterface.GetPlayerNumbers() == 1) 
        {
            // With one player, battle is disabled and focus moves to the story button.
            SetButtunDefault(mode_story_button);
            mode_battle_button.interactable = false; 
        }
        else 
        {
            SetButtunDefault(mode_battle_button);
            mode_battle_button.interactable = true;
        }
        // now_choice becomes PLAY_MODE only after relabelling, so a cancel now undoes the mode
        // choice.
        SetNowChoiceDefault(NOW_CHOICE.PLAY_MODE);
    }
    //プレイモードのButtonを選んだ時の処理
    public void SetPlayModeSubmit(string button_name)
    {
        SetSoundSubmit();
        switch (button_name)
        {
            // An earlier tutorial answer wins: after up on the first question, either button keeps
            // TUTORIAL_SCEAN. Otherwise up gives battle, and down turns BATTLE_SCEAN into
            // STORY_SCEAN; for example, down then down leads to the story stage.
            case ("up"):
                switch (next_scean)
                {
                    case (NEXT_SCEAN.TUTORIAL_SCEAN):
                        break;
                    case (NEXT_SCEAN.BATTLE_SCEAN):
                    case (NEXT_SCEAN.STORY_SCEAN):
                        next_scean = NEXT_SCEAN.BATTLE_SCEAN;
                        break;
                }
                break;
            case ("down"):
                switch (next_scean)
                {
                    case (NEXT_SCEAN.TUTORIAL_SCEAN):
                        break;
                    case (NEXT_SCEAN.BATTLE_SCEAN):
                        next_scean = NEXT_SCEAN.STORY_SCEAN;
                        break;
                }
                break;
        }
        //プレイモードオブジェクトを解除する
        SetOpenParentObject(NOW_CHOICE.NOT_CHOICE);
        //シーンへ飛ぶ
        SetSceneChange();
    }

    /// <summary>
    /// トライアルモードのButtonを選んだ時の処理
    /// </summary>
    public void SetTrialModeSubmit(string Scean_name)
    {
        SetSoundSubmit();
        switch (Scean_name)
        {
            // The string must match an enum name exactly; any other value keeps the previous
            // next_scean.
            case ("TUTORIAL_SCEAN"):
                next_scean = NEXT_SCEAN.TUTORIAL_SCEAN;
                break;
            case ("BATTLE_SCEAN"):
                next_scean = NEXT_SCEAN.BATTLE_SCEAN;
                break;
            case ("STORY_SCEAN"):
                next_scean = NEXT_SCEAN.STORY_SCEAN;
                break;



        }
        //プレイモードオブジェクトを解除する
        SetOpenParentObject(NOW_CHOICE.NOT_CHOICE);
        //シーンへ飛ぶ
        SetSceneChange();
    }

    /// <summary>
    /// プレイモード選択、トライアルモード選択の直前、直接シーン移動を行う。
    /// </summary>
    private void SetSceneChange()
    {
        // While SceneManagementInterface reports the scene animator, the request is dropped,
        // though the caller has already hidden the panels.
        if (SceneManagementInterface.IsSceneAnimator() == false)
        {

            switch (next_scean)
            {
                case (NEXT_SCEAN.TUTORIAL_SCEAN):
                    SceneManagementInterface.SetSceneChangeClose("TutorialStage", PlayerInterface.NOW_MODE.Tutorial);
                    break;
                case (NEXT_SCEAN.BATTLE_SCEAN):
                    SceneManagementInterface.SetSceneChangeClose("StageOffice", PlayerInterface.NOW_MODE.Battle);
                    break;
                case (NEXT_SCEAN.STORY_SCEAN):
                    // Story also registers the next-scene target before closing; the other two
                    // cases pass only the stage name and play mode.
                    SceneManagementInterface.SetChangeNextScean(SceneManagementInterface.NEXT_SCEAN.STORY_SCEAN);
                    SceneManagementInterface.SetSceneChangeClose("StageOffice_Story", PlayerInterface.NOW_MODE.Story);
                    break;
            }
        }
    }
}
