/*
 * Drives a three-step first-run title panel: language, player count, then the first scene choice.
 * Left/right input changes the current step's setting, and a back input returns one step.
 * SetNextObject, which nothing in this class calls, advances a step, or on the last step saves and
 * starts a scene change. Every change rewrites the three text labels through SetButtonText, which
 * picks strings by the current mode.
 */
using UnityEngine;
using UnityEngine.UI;
public class select_First_panel : MonoBehaviour
{

    MainSelectInterface select_interface;
    [SerializeField] GameObject player_object;
    [SerializeField] Button Button_Select_player;
    [SerializeField] Text first_text;
    [SerializeField] Text player_text;
    [SerializeField] Text config_text;


    /// <summary>
    /// The values follow step order. Back moves PLAYER to LANG and FIRST to PLAYER; LANG has no
    /// earlier step.
    /// </summary>
    public enum SELECT_NOW_MODE{
        LANG_MODE = 0,
        PLAYER_MODE = 1,
        FIRST_MODE = 2,




    }


    /// <summary>
    /// The panel starts at the language step each time it is created.
    /// </summary>
    SELECT_NOW_MODE now_mode = SELECT_NOW_MODE.LANG_MODE;

    float float_select_button;

    private void Start()
    {
        SetStartInterface();
        SceneManagementInterface.SetChangeFirstNextScean();//次のシーンの仕込み
        select_interface.SetButtonSelectedDefault(Button_Select_player);
        SetButtonText();


    }
    //各スクリプト参照
    //初期化
    void SetStartInterface()
    {
        // The interface is taken from the hierarchy root; every other method uses it, so this must
        // run in Start before FixedUpdate.
        select_interface = transform.root.gameObject.GetComponent<MainSelectInterface>();
    }

    private void FixedUpdate()
    {
        // Left/right and back inputs are only handled on ticks when IsOnceRepeatSound returns
        // true.
        if (select_interface.IsOnceRepeatSound())
        {
            SetLRButton();
            SetBackButton();
        }

        // In PLAYER_MODE the labels are rewritten every tick, so the shown player count follows
        // PlayerInterface even without input here.
        switch (now_mode)
        {
            case SELECT_NOW_MODE.PLAYER_MODE:
                SetButtonText();
                break;
        }

    }

    private void SetButtonText() { 
        switch (now_mode)
        {
            case SELECT_NOW_MODE.LANG_MODE:
                first_text.text = TextInterface.GetTitleFirstTextName("LanguageChoic_select");
                player_text.text = TextInterface.GetTitleFirstTextName("Select_Lang");
                config_text.text = "";
                break;
            case SELECT_NOW_MODE.PLAYER_MODE:
                first_text.text = TextInterface.GetTitleFirstTextName("PlayerNumber_select");
                player_text.text = PlayerInterface.GetPlayerNumbers().ToString();
                config_text.text = TextInterface.GetTitleFirstTextName("Select_Lang");
                break;
            case SELECT_NOW_MODE.FIRST_MODE:
                first_text.text = TextInterface.GetTitleFirstTextName("PlayTutorial_select");
                player_text.text = SceneManagementInterface.GetTextFirstNextScean();
                // The last step sums up the choices: the language label, then the player count
                // wrapped in before and after text.
                config_text.text = TextInterface.GetTitleFirstTextName("Select_Lang") + " " + 
                                    TextInterface.GetTitleFirstTextName("Config_player_before") +
                                    PlayerInterface.GetPlayerNumbers().ToString() +
                                    TextInterface.GetTitleFirstTextName("Config_player_after");
                break;
        }
    }

    private void SetLRButton()
    {
        // Any nonzero value counts and its sign is ignored, so left and right act the same in
        // every step.
        float_select_button = select_interface.GetFloatLR(true, false);
        if (float_select_button != 0.0f)//左か右のどちらかが入力された時
        {
            switch (now_mode)
            {
                case SELECT_NOW_MODE.LANG_MODE:
                    SaveDataInterface.SetStringLanguageChange();
                    break;
                case SELECT_NOW_MODE.PLAYER_MODE:
                    select_interface.SetSelectInputField();
                    break;
                case SELECT_NOW_MODE.FIRST_MODE:
                    SceneManagementInterface.SetChangeFirstNextScean();
                    break;
                default:
                    break;
            }
            select_interface.SetSoundSelect();
            // Labels are rewritten right after the change so the new language or scene text shows
            // at once.
            SetButtonText();
        }
    }
    public void SetBackButton()
    {
        if (select_interface.IsBack())//ボタンがクリックされたと認識したとき
        {
            SetBackObject();
            SetButtonText();
            select_interface.SetSoundCansel();
        }
    }
    private void SetBackObject() {
        switch (now_mode)
        {
            case SELECT_NOW_MODE.PLAYER_MODE:
                now_mode = SELECT_NOW_MODE.LANG_MODE;
                break;
            case SELECT_NOW_MODE.FIRST_MODE:
                now_mode = SELECT_NOW_MODE.PLAYER_MODE;
                break;
            // Back at the first step changes nothing, but SetBackButton still plays the cancel
            // sound.
            case SELECT_NOW_MODE.LANG_MODE:
                break;
            default:
                break;
        }
        SetButtonText();
    }
    public void SetNextObject() {
        switch (now_mode)
        {
            case SELECT_NOW_MODE.LANG_MODE:
                now_mode = SELECT_NOW_MODE.PLAYER_MODE;
                break;
            case SELECT_NOW_MODE.PLAYER_MODE:
                now_mode = SELECT_NOW_MODE.FIRST_MODE;

                break;
            case SELECT_NOW_MODE.FIRST_MODE:
                // The final step hides the player object, calls SetSavePlayFirst and requests a
                // scene change with null. The mode stays FIRST_MODE, so the submit sound and label
                // refresh below still run.
                player_object.SetActive(false);
                SaveDataInterface.SetSavePlayFirst();
                SceneManagementInterface.SetInterfaceSceneChange(null);
                break;
            default:
                break;
        }
        select_interface.SetSoundSubmit();
        SetButtonText();
    }
}
