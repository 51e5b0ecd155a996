/*
 * Runs the options panel. The BGM and SE sliders start from stored volumes and write back through
 * AudioInterface when moved. Left/right input changes the language or the window size, depending
 * on which row last set the mode. Each change in FixedUpdate is gated by
 * select_interface.IsOnceRepeatSound and plays the select sound.
 */
using UnityEngine.UI;
using UnityEngine;

public class Select_config_panel : MonoBehaviour
{
    /// <summary>
    /// Chooses what left/right does. In NO_FUNCTION it does nothing, and the mode resets to
    /// LANGUAGE on each enable.
    /// </summary>
    public enum CONFIG_MODE
    {
        LANGUAGE,
        WINDOW,
        NO_FUNCTION,
    }

    private MainSelectInterface select_interface = null;

    [SerializeField]
    private Slider BGM_Slider;

    [SerializeField]
    private Slider SE_Slider;

    [SerializeField]
    private Text BGM_text;

    [SerializeField]
    private Text SE_text;

    [SerializeField]
    private Text Window_text;

    [SerializeField]
    private Text Language_text;

    private CONFIG_MODE nowconfig_mode = CONFIG_MODE.LANGUAGE;

    private bool Is_Language_selected = false;

    [SerializeField]
    private Text data_text;

    private float float_select_button = 0;

    // Start is called before the first frame update
    void Start()
    {
        // select_interface is assigned here rather than in Awake, so FixedUpdate depends on Start
        // having run first.
        SetStartInterface();
        SetDefaultConfig();
    }

    private void SetStartInterface()
    {
        select_interface = transform.root.gameObject.GetComponent<MainSelectInterface>();
    }

    private void SetDefaultConfig()
    {
        BGM_Slider.value = AudioInterface.GetAudioVolume("BGM_vol");
        SE_Slider.value = AudioInterface.GetAudioVolume("SE_vol");
        SetSelectText();
    }

    private void OnEnable()
    {
        nowconfig_mode = CONFIG_MODE.LANGUAGE;
    }

    void FixedUpdate()
    {
        if (select_interface.IsOnceRepeatSound() && nowconfig_mode != CONFIG_MODE.NO_FUNCTION)
        {
            // Any non-zero reading triggers exactly one change. The value itself is not passed on,
            // so left and right act alike.
            float_select_button = select_interface.GetFloatLR(true, false);
            if (float_select_button != 0)
            {
                switch (nowconfig_mode)
                {
                    case CONFIG_MODE.LANGUAGE:
                        SetChangeLanguage();
                        break;
                    case CONFIG_MODE.WINDOW:
                        SetChangeWindow();
                        break;
                }
                // All labels are fetched again after every change, so a new language or window
                // size shows at once.
                SetSelectText();
                select_interface.SetSoundSelect();
            }
        }
    }

    private void SetSelectText()
    {
        Language_text.text = TextInterface.GetTitleSceneTextName("Language_Text");
        Window_text.text = NewControllInterface.GetStringWindowSize();
        BGM_text.text = TextInterface.GetTitleSceneTextName("BGM_Text");
        SE_text.text = TextInterface.GetTitleSceneTextName("SE_Text");
        data_text.text = TextInterface.GetTitleSceneTextName("Savedata_Text");
    }

    private void SetChangeLanguage()
    {
        SaveDataInterface.SetStringLanguageChange();
    }

    private void SetChangeWindow()
    {
        NewControllInterface.SetWindowSizeChange();
    }

    public void SetSliderBGMVolme()
    {
        AudioInterface.SetChangeBGMVolme(BGM_Slider.value);
        select_interface.SetSoundSelect();
    }

    public void SetSliderSEVolme()
    {
        AudioInterface.SetChangeSEVolme(SE_Slider.value);
        select_interface.SetSoundSelect();
    }

    public void SetLanguageBool()
    {
        nowconfig_mode = CONFIG_MODE.LANGUAGE;
    }

    public void SetWindowBool()
    {
        nowconfig_mode = CONFIG_MODE.WINDOW;
    }

    public void SetNofunctionBool()
    {
        nowconfig_mode = CONFIG_MODE.NO_FUNCTION;
    }
}
