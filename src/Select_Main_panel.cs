/*
 * Runs the main select screen. Awake finds the banner texts and four navigation buttons among the
 * children by name and copies their Navigation structs; Start labels the buttons, fetches the
 * MainSelectInterface from the root and may replay a button press based on the previous scene.
 * Each fixed frame it scrolls the banner, reapplies interactability and navigation when the player
 * count differs from now_selected_playercount, and while player-number selection is on turns
 * left/right input into count changes. now_selected_playercount is the shared marker:
 * SetNavigationReset updates it, and SetBannerText and SetButtonEnable compare against it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//セレクト画面のメインボタンネスト用スクリプト
public class Select_Main_panel : MonoBehaviour
{
    //インターフェイス
    private MainSelectInterface select_interface;

    //操作しているボタンの名前
    private string selected_button_name;

    #region VSボタンのナビゲーション

    /// <summary>
    /// Found by child name in Awake, which reads their navigation right away, so each named child
    /// must exist and carry a Button.
    /// </summary>
    private Button vs_player_button;
    private Button vs_virus_Button;
    private Button vs_100_Button;

    //nav制御用
    private Navigation navigation_vs_player;

    /// <summary>
    /// Navigation is a struct, so these fields are copies: editing them changes nothing until
    /// SetNavigationReset assigns them back to the buttons.
    /// </summary>
    private Navigation navigation_vs_virus;
    private Navigation navigation_vs_100;

    private Button number_Button;

    private Navigation navigation_number;

    #endregion VSボタンのナビゲーション

    //バナーのテキスト
    private List<Text> Banner_texts = new List<Text>();

    /// <summary>
    /// Kept in step with Banner_texts: every match adds to both lists together, so index i in each
    /// refers to the same child.
    /// </summary>
    private List<RectTransform> Banner_rects = new List<RectTransform>();

    //バナーのサイズ制御用
    private float banner_text_size_jp = 62.0f;

    /// <summary>
    /// Width per character of banner text for every language key other than jp, which uses the
    /// larger value above.
    /// </summary>
    private float banner_text_size_eg = 36.0f;

    /// <summary>
    /// Pivot step per fixed frame grows with this value and shrinks as the banner gets wider.
    /// </summary>
    private float banner_speed = 2.0f;

    #region ボタンのテキストを取得する変数

    /// <summary>
    /// Every label here except player_number_text is overwritten by SetSelectText, so text typed in
    /// the editor is replaced at Start.
    /// </summary>
    [SerializeField]
    private Text exc_text;

    [SerializeField]
    private Text vs_player_text;

    [SerializeField]
    private Text vs_virus_text;

    [SerializeField]
    private Text tutorial_text;

    [SerializeField]
    private Text collection_text;

    [SerializeField]
    private Text config_text;

    [SerializeField]
    private Text achievement_text;

    //リーダーボードボタン
    [SerializeField]
    private Text leaderboard_text;

    //STEAMでないときに非表示になるオブジェクト
    [SerializeField]
    private GameObject Steamleaderboard_object;

    /// <summary>
    /// Hidden together with Steamleaderboard_object on every enable when PlayerInterface.IsSTEAMvar
    /// returns false.
    /// </summary>
    [SerializeField]
    private GameObject leaderboard_object;

    [SerializeField]
    private Text survival_text;

    [SerializeField]
    private Text player_number_text;

    #endregion ボタンのテキストを取得する変数

    #region 左右矢印追加部分

    //押されたボタンをオレンジに染め直し
    [SerializeField]
    private Image right_image;

    /// <summary>
    /// Passed with right_image to SetLightUpButton after each left/right step.
    /// </summary>
    [SerializeField]
    private Image left_image;

    //選択状態に入ったかを判定する
    [SerializeField]
    private bool Is_select_First_player_number;

    /// <summary>
    /// Set only through SetBoolSelectPlayerNumber; while true, FixedUpdate turns left/right input
    /// into count changes.
    /// </summary>
    private bool Is_select_player_number;
    /// <summary>
    /// Last left/right axis value read in FixedUpdate; values from -0.2 to 0.2 count as no input.
    /// </summary>
    private float float_select_button;

    //現在選択されたプレイヤーカウント
    [SerializeField]
    private int now_selected_playercount;

    #endregion 左右矢印追加部分

#region gameObjectを取得

    /// <summary>
    /// Searches only direct children, except that the banner texts are looked for inside the child
    /// named Title_Banner_panel and Number_Button inside Player_number_select.
    /// </summary>
    private void Awake()
    {
        //BBanner_Panelを全サーチ
        foreach (Transform par in gameObject.transform)
        {
            //BannerPanel自体を取得
            if (par.gameObject.name == "Title_Banner_panel")
            {
                //BannerPanel自体から全サーチ
                foreach (Transform chi in par)
                {
                    /////Banner上のテキストを全取得/////
                    if (chi.gameObject.name == "Title_Banner_Text_0")
                    {
                        // Texts are added in the order the children appear, not by the digit in
                        // their names; the pivot setup below needs at least three of them.
                        Banner_texts.Add(chi.gameObject.GetComponent<Text>());
                        Banner_rects.Add(chi.gameObject.GetComponent<RectTransform>());
                    }
                    if (chi.gameObject.name == "Title_Banner_Text_1")
                    {
                        Banner_texts.Add(chi.gameObject.GetComponent<Text>());
                        Banner_rects.Add(chi.gameObject.GetComponent<RectTransform>());
                    }
                    if (chi.gameObject.name == "Title_Banner_Text_2")
                    {
                        Banner_texts.Add(chi.gameObject.GetComponent<Text>());
                        Banner_rects.Add(chi.gameObject.GetComponent<RectTransform>());
                    }
                }
            }

            /////VSボタンを取得/////
            //VS_player_Buttonを取得
            if (par.gameObject.name == "VS_player_Button")
            {
                vs_player_button = par.gameObject.GetComponent<Button>();
            }

            //VS_virus_Buttonを取得
            if (par.gameObject.name == "VS_virus_Button")
            {
                vs_virus_Button = par.gameObject.GetComponent<Button>();
            }

            //VS_100_Buttonを取得
            if (par.gameObject.name == "VS_100_Button")
            {
                vs_100_Button = par.gameObject.GetComponent<Button>();
            }

            //Player_number_selectを取得
            if (par.gameObject.name == "Player_number_select")
            {
                //Player_number_select自体からサーチ
                foreach (Transform chi in par)
                {
                    //Number_Buttonを取得
                    if (chi.gameObject.name == "Number_Button")
                    {
                        number_Button = chi.gameObject.GetComponent<Button>();
                    }
                }
            }
        }

        // Set once every child has been found. The pivots are set 0, -1 and -2 so the three
        // copies run one after another.
        Banner_rects[0].pivot = new Vector2(0.0f, 0.5f);
        // Each pivot x is one less than the one before, so each copy is offset one more banner
        // width from the first.
        Banner_rects[1].pivot = new Vector2(-1.0f, 0.5f);
        Banner_rects[2].pivot = new Vector2(-2.0f, 0.5f);

        // Copies are taken once here; SetNavigationPlayerEnable edits only some fields, so every
        // other field keeps the value set in the editor.
        navigation_vs_virus = vs_virus_Button.navigation;
        navigation_vs_player = vs_player_button.navigation;
        navigation_number = number_Button.navigation;
        navigation_vs_100 = vs_100_Button.navigation;
    }

#endregion gameObjectを取得

    // Start is called before the first frame update
    private void Start()
    {
        //制御テキストの描画処理
        SetSelectText();

        //インターフェイス初期化
        SetStartInterface();

        //スタート時の特別処理
        SetStartPreSelect();
    }

    //スタート時に前のシーンに応じて選択しておく処理
    private void SetStartPreSelect()
    {
        // Decided once at Start from the scene left last; invoking onClick runs the button's
        // listeners as if it had been pressed.
        switch (SceneManagementInterface.GetPreScean()) {
            //バトル画面から戻ったとき
            case SceneManagementInterface.NEXT_SCEAN.BATTLE_SCEAN :
                //プレイヤーカウントが1ではないとき
                if (PlayerInterface.GetPlayerNumbers() != 1)
                {
                    // Only when the count is not 1, the count at which SetButtonEnable disables
                    // this button.
                    vs_player_button.onClick.Invoke();
                }
            break;
            //ストーリー画面から戻ったとき
            case SceneManagementInterface.NEXT_SCEAN.STORY_SCEAN :
                vs_virus_Button.onClick.Invoke();
            break;
            //デフォルト
            default:
                // Any other previous scene leaves the selection as it is.
                break;
        }
    }

    //インターフェイスを初期化
    private void SetStartInterface()
    {
        // FixedUpdate and the methods it calls use this without a null check, so the root object
        // must carry a MainSelectInterface.
        select_interface = transform.root.gameObject.GetComponent<MainSelectInterface>();
    }

    //有効化時にSteam以外ならリーダーボードを非表示にしてテキストを更新
    private void OnEnable()
    {
        //Steamでないとき
        if (!PlayerInterface.IsSTEAMvar())
        {
            // Runs on every enable, so on non-Steam runs the leaderboard stays hidden each time
            // the panel reopens.
            Steamleaderboard_object.SetActive(false);

            leaderboard_object.SetActive(false);
        }

        // Still null on the first enable, since OnEnable runs before Start; later enables relabel
        // the buttons with whatever TextInterface returns at that time.
        if (select_interface != null)
        {
            SetSelectText();
        }
    }

    //固定フレーム
    private void FixedUpdate()
    {
        //Banner表示制御
        SetBannerText();

        //操作しているボタンを制御
        SetButtonEnable();

        //プレイヤーが物理キーを押したとき、選択キーが決定された時、実際にキーが押された時
        if (select_interface.IsOnceRepeatSound() && Is_select_player_number) {
            // Read only on frames where IsOnceRepeatSound is true and player-number selection is
            // on.
            float_select_button = select_interface.GetFloatSelectLR();
            //選択中
            if (float_select_button > 0.2f || float_select_button < -0.2f)
            {
                // Example: an axis value of 0.5 or -0.3 changes the count, while 0.1 does nothing.
                SetSelectNumber(float_select_button);
            }
        }
    }

    //操作しているボタンを制御
    private void SetButtonEnable()
    {
        //プレイヤー変数が現在[n]ではない場合の描画処理
        if (now_selected_playercount != PlayerInterface.GetPlayerNumbers())
        {
            // Navigation copies are rewritten for the new count and then pushed to the buttons;
            // SetNavigationReset also stores the count, so this block runs once per change.
            SetNavigationPlayerEnable();
            SetNavigationReset();

            // A count outside 1 to 4 matches no case and leaves interactability as it was,
            // although navigation has already been reapplied.
            switch (PlayerInterface.GetPlayerNumbers())
            {
                case 1:
                    vs_player_button.interactable = false;
                    vs_100_Button.interactable = true;
                    // Moves the selection to vs_virus_Button first if it was on vs_player_button,
                    // so the one-player count never leaves it on a disabled button.
                    SetButtonOnEnable(vs_player_button);
                    break;
                case 2:
                    vs_player_button.interactable = true;
                    vs_100_Button.interactable = true;
                    break;

                case 3:
                    vs_player_button.interactable = true;
                    vs_100_Button.interactable = false;
                    // With three or four players the 100 button is disabled instead, and selection
                    // is moved off it the same way.
                    SetButtonOnEnable(vs_100_Button);
                    break;

                case 4:
                    vs_player_button.interactable = true;
                    vs_100_Button.interactable = false;
                    SetButtonOnEnable(vs_100_Button);
                    break;
            }

            //トライアル版なら以下を無効化
            if (PlayerInterface.IsTrial())
            {
                // Checked after the switch, so in trial mode the 100 button is off for every
                // player count.
                vs_100_Button.interactable = false;
            }
        }
    }

    //ボタンが有効化された時
    private void SetButtonOnEnable(Button enable_button)
    {
        //ENABLEボタンが選択されているとき仮選択に戻す
        if (select_interface.IsButtonSelected(enable_button))
        {
            // Selection moves first so it does not stay on the button about to be turned off.
            select_interface.SetButtonSelectedDefault(vs_virus_Button);
        }

        //enable_buttonを無効化
        enable_button.interactable = false;
    }

    //プレイヤー状態に応じた関与するボタンの遷移を制御
    private void SetNavigationPlayerEnable()
    {
        // Sets only the links that depend on the count; for three and four players the vs_100
        // links are left at whatever the last run set.
        switch (PlayerInterface.GetPlayerNumbers())
        {
            case 1:
                // Example, one player: down from vs_player or vs_virus leads to vs_100, and left
                // from vs_virus points back to itself because vs_player is disabled in that case.
                navigation_vs_player.selectOnDown = vs_100_Button;

                navigation_vs_virus.selectOnDown = vs_100_Button;
                navigation_vs_virus.selectOnLeft = vs_virus_Button;

                navigation_vs_100.selectOnLeft = vs_virus_Button;
                navigation_vs_100.selectOnUp = vs_virus_Button;

                navigation_number.selectOnUp = vs_100_Button;
                break;

            case 2:
                navigation_vs_player.selectOnDown = vs_100_Button;

                navigation_vs_virus.selectOnDown = vs_100_Button;
                navigation_vs_virus.selectOnLeft = vs_player_button;

                navigation_vs_100.selectOnLeft = vs_player_button;
                navigation_vs_100.selectOnUp = vs_player_button;

                navigation_number.selectOnUp = vs_100_Button;
                break;

            case 3:
                // With three or four players vs_100 is disabled, so down skips straight to
                // number_Button.
                navigation_vs_player.selectOnDown = number_Button;

                navigation_vs_virus.selectOnDown = number_Button;
                navigation_vs_virus.selectOnLeft = vs_player_button;

                navigation_number.selectOnUp = vs_player_button;
                break;

            case 4:
                navigation_vs_player.selectOnDown = number_Button;

                navigation_vs_virus.selectOnDown = number_Button;
                navigation_vs_virus.selectOnLeft = vs_player_button;

                navigation_number.selectOnUp = vs_player_button;
                break;
        }

        //トライアル版なら以下を無効化
        if (PlayerInterface.IsTrial())
        {
            // Trial overrides after the switch: down leads to number_Button and up from it to
            // vs_virus_Button, bypassing the 100 button turned off in trial mode.
            navigation_vs_player.selectOnDown = number_Button;

            navigation_vs_virus.selectOnDown = number_Button;

            navigation_number.selectOnUp = vs_virus_Button;
        }
    }

    //プレイヤー状態に応じた関与するボタンを初期化
    private void SetNavigationReset()
    {
        // Buttons only pick up the edited structs here, because Navigation is assigned by value.
        vs_player_button.navigation = navigation_vs_player;
        vs_virus_Button.navigation = navigation_vs_virus;
        vs_100_Button.navigation = navigation_vs_100;
        number_Button.navigation = navigation_number;

        //制御用のプレイヤー変数を更新
        now_selected_playercount = PlayerInterface.GetPlayerNumbers();
    }

    //バナーの表示制御
    private void SetBannerText()
    {
        //プレイヤー変数が現在[n]ではない場合の描画処理
        if (now_selected_playercount != PlayerInterface.GetPlayerNumbers())
        {
            // SetBannerText runs before SetButtonEnable in FixedUpdate, so it sees a count change
            // first and relabels once before the marker is updated.
            SetSelectText();
        }

        //現在Titleが選択されいるButtonの名前が制御用変数とは異なる場合
        if (select_interface.GetStringSelectedButtonName() != selected_button_name)
        {
            //制御テキストの描画処理
            SetSelectText();

            //現在Titleが選択されいるButtonの名前を制御用変数に格納
            selected_button_name = select_interface.GetStringSelectedButtonName();

            //現在選択されているボタンにしたがってバナー文字は置き換え(TextInterface参照)
            foreach (Text text in Banner_texts)
            {
                // Every copy gets the same text, looked up by the selected button's name.
                text.text = TextInterface.GetTitleBannerTextName(selected_button_name);
            }

            //現在のタイトルの文字に合わせてをRectTransformを変更
            foreach (RectTransform rect_trans in Banner_rects)
            {
                switch (SaveDataInterface.GetStringLanguageKey())
                {
                    case "jp":
                        // Width is character count times a fixed size, always measured from the
                        // first text since all three hold the same string; a 10-character label
                        // under a non-jp key gives 36 × 10 = 360.
                        rect_trans.sizeDelta = new Vector2(banner_text_size_jp * Banner_texts[0].text.Length, rect_trans.sizeDelta.y);
                        break;
                    case "eg":
                    default:
                        rect_trans.sizeDelta = new Vector2(banner_text_size_eg * Banner_texts[0].text.Length, rect_trans.sizeDelta.y);
                        break;
                }
            }
        }

        // Moves the banner every fixed frame, whether or not the text changed.
        SetBannerMove();
    }

    //バナーの動きを設定
    private void SetBannerMove()
    {
        //バナーの各テキストを横に流す
        foreach (RectTransform rect_trans in Banner_rects)
        {
            //幅が0のときは動かさない
            if (rect_trans.sizeDelta.x != 0)
            {
                // Pivot x rises by 2 / width × speed each frame; for width 360 that is 2 / 360 × 2
                // ≈ 0.011, so a copy travels one width in about 90 frames, and a zero width is
                // skipped above to avoid dividing by zero.
                rect_trans.pivot = new Vector2(rect_trans.pivot.x + (2.0f / rect_trans.sizeDelta.x) * banner_speed, 0.5f);
                // On reaching 1 the copy jumps back to -2, behind the other two, so the three
                // copies spaced one width apart keep cycling.
                if (rect_trans.pivot.x >= 1.0f)
                {
                    rect_trans.pivot = new Vector2(-2.0f, 0.5f);
                }
            }
        }
    }

    //テキスト変換
    private void SetSelectText()
    {
        // Reassigns every label on each call, so it can be rerun whenever the text needs
        // refreshing.
        exc_text.text = TextInterface.GetTitleSceneTextName("ESC_Text");
        vs_player_text.text = TextInterface.GetTitleSceneTextName("Battle_Text");
        vs_virus_text.text = TextInterface.GetTitleSceneTextName("Story_Text");
        tutorial_text.text = TextInterface.GetTitleSceneTextName("Tutorial_Text");
        collection_text.text = TextInterface.GetTitleSceneTextName("Collection_Text");
        config_text.text = TextInterface.GetTitleSceneTextName("Config_Text");
        achievement_text.text = TextInterface.GetTitleSceneTextName("Achievement_Text");
        leaderboard_text.text = TextInterface.GetTitleSceneTextName("Leaderboard_Text");
        survival_text.text = TextInterface.GetTitleSceneTextName("Survival_Text");
    }

    //左右入力制御
    public void SetSelectNumber(float button_number)
    {
        // The raw axis value goes to the interface, and the same value later picks which arrow
        // image SetLightUpButton lights.
        select_interface.SetSelectFormalNumber(button_number);
        select_interface.SetSoundSelect();

        //1人プレイ時にプレイヤー対戦ボタンが選択されていれば仮選択に戻す
        if (PlayerInterface.GetPlayerNumbers() == 1)
        {
            // Checked after the interface call, so it sees any count that call set; at one player
            // vs_player_button is disabled, so selection moves to vs_virus_Button.
            if (select_interface.IsButtonSelected(vs_player_button))
            {
                select_interface.SetButtonSelectedDefault(vs_virus_Button);
            }
        }

        select_interface.SetLightUpButton(button_number, right_image, left_image);
    }

    //input制御パネルを引き出す
    public void SetInputOpen()
    {
        NewControllInterface.SetInputCanvas();
    }

    //プレイヤー数が選ばれた
    public void SetBoolSelectPlayerNumber(bool selected)
    {
        // Turns left/right handling in FixedUpdate on or off; nothing in this class sets the flag
        // itself.
        Is_select_player_number = selected;
    }
}
