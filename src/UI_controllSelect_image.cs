/*
 * Drives one player tile on the controller-selection screen. While its Inspector player number is
 * zero or more, each frame it shows or hides the tile's button images to mirror that player's
 * fire, jump, submit, exit, axis and L/R input read from NewControllInterface. It also times a
 * submit hold. Holding submit for 0.5 s of real time turns the label into "OK" in the player's
 * colour, which IsPlayerInputOk reports to the selection screen. The screen calls
 * SetIntPlayerInputNumber when a controller claims the tile. Start gathers the button images into
 * a dictionary keyed by their parent's name, and Update looks them up by those fixed names.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Audio;

public class UI_controllSelect_image : MonoBehaviour
{
    AudioSource audioSource;

    /// <summary>
    /// Set in the Inspector; a value below zero turns off both Update and IsPlayerInputOk.
    /// </summary>
    [SerializeField] int playernumber = -1;
    int player_input_number = -1;

    [SerializeField] UnityEngine.UI.Text playernumber_text;

    /// <summary>
    /// Keyed by each button's object name, such as "WestImage"; names must be unique across all
    /// Button_parent_object groups or Add throws.
    /// </summary>
    private Dictionary<string, UnityEngine.UI.Image> contorol_buttons_pushed_image = new Dictionary<string, UnityEngine.UI.Image>();

    public GameObject[] Button_parent_object;

    float h1;
    float v1;
    float LR1;

    /// <summary>
    /// Remaining hold time; Awake overwrites the 1.0 initialiser with on_submit_time_limit, so a
    /// hold lasts 0.5 s.
    /// </summary>
    float on_submit_time = 1.0f;
    float on_submit_time_limit = 0.5f;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();

        on_submit_time = on_submit_time_limit;
    }

    public void SetIntPlayerInputNumber(int number)
    {
        player_input_number = number;

        // Tints the tile background with the player colour at alpha 0.7 and plays the "Count"
        // clip.
        gameObject.GetComponent<UnityEngine.UI.Image>().color = PlayerInterface.GetPlayerColorPlusArufa(playernumber, 0.7f);
        AudioInterface.SetUiClip(audioSource, "Count", 0.8f);
    }

    /// <summary>
    /// At or below zero, when the hold has finished and the tile shows "OK".
    /// </summary>
    public bool IsPlayerInputOk()
    {
        if (on_submit_time <= 0 && playernumber >= 0)
        {
            return true;
        }
        return false;
    }

    void Start()
    {
        foreach (var item in Button_parent_object)
        {
            SetControlDefaultOne(item.transform);
        }

        // The label shows the 1-based number; for example playernumber 0 gives "1P".
        playernumber_text.text = $"{(playernumber + 1)}" + "P";

    }

    void SetControlDefaultOne(Transform control_parent)
    {
        foreach (Transform child in control_parent)
        {
            // Each button's Animator is switched off at start.
            child.GetComponent<Animator>().enabled = false;
            foreach (Transform iitem in child)
            {
                // Only a child named exactly "Image" is used; it is coloured for the player and
                // starts hidden.
                if (iitem.name == "Image")
                {
                    contorol_buttons_pushed_image.Add(child.name, iitem.GetComponent<UnityEngine.UI.Image>());
                    contorol_buttons_pushed_image[child.name].color = PlayerInterface.GetPlayerColor(playernumber);
                    contorol_buttons_pushed_image[child.name].enabled = false;
                }
            }
        }
    }

    void Update()
    {
        if (playernumber >= 0)
        {

            // The axis sign picks the direction image; for example h1 = -0.4 shows Left, and 0
            // shows neither Left nor Right.
            h1 = NewControllInterface.GetUiH1Axi(playernumber);
            v1 = NewControllInterface.GetUiV1Axi(playernumber);
            LR1 = NewControllInterface.GetH1AxiSelect(playernumber);

            SetButtonImageOpenClose(contorol_buttons_pushed_image["WestImage"], NewControllInterface.IsGetFire(playernumber));
            SetButtonImageOpenClose(contorol_buttons_pushed_image["SouthImage"], NewControllInterface.IsGetJump(playernumber));
            SetButtonImageOpenClose(contorol_buttons_pushed_image["EastImage"], NewControllInterface.IsGetSubmit(playernumber));

            SetButtonImageOpenClose(contorol_buttons_pushed_image["LeftImage"], h1 < 0);
            SetButtonImageOpenClose(contorol_buttons_pushed_image["RightImage"], h1 > 0);
            SetButtonImageOpenClose(contorol_buttons_pushed_image["DownImage"], v1 < 0);
            SetButtonImageOpenClose(contorol_buttons_pushed_image["UpImage"], v1 > 0);

            SetButtonImageOpenClose(contorol_buttons_pushed_image["LImage"], LR1 < 0);
            SetButtonImageOpenClose(contorol_buttons_pushed_image["RImage"], LR1 > 0);

            SetButtonImageOpenClose(contorol_buttons_pushed_image["ESCImage"], NewControllInterface.IsGetExit(playernumber));

            // Hold timing runs after the images, on the same frame's input.
            SetSubmitTime();
        }
    }

    private void SetButtonImageOpenClose(UnityEngine.UI.Image image, bool isopen)
    {
        if (isopen)
        {
            image.enabled = true;
        }
        else
        {
            image.enabled = false;
        }
    }

    /// <summary>
    /// Submit must be held without a break. Releasing it restarts the hold. Once the hold reaches
    /// zero, nothing further happens.
    /// </summary>
    private void SetSubmitTime()
    {
        if (on_submit_time > 0)
        {
            if (NewControllInterface.IsGetSubmit(playernumber))
            {
                if (on_submit_time > 0.0f)
                {
                    // Uses the frame's real time, like the screen countdown, as game time is stopped
                    // while this screen is open.
                    on_submit_time -= Time.unscaledDeltaTime;
                }

                // Reached on the frame the hold crosses zero; for example, with 0.02 s frames that
                // is the 25th held frame.
                if (on_submit_time <= 0.0f)
                {
                    // The "Go" clip plays only while the label is not yet in the player colour, so
                    // it does not repeat once the colour is set.
                    if (playernumber_text.color != PlayerInterface.GetPlayerColor(playernumber))
                    {
                        AudioInterface.SetUiClip(audioSource, "Go", 0.8f);
                    }

                    playernumber_text.text = "OK";
                    playernumber_text.color = PlayerInterface.GetPlayerColor(playernumber);
                }
            }

            else
            {
                on_submit_time = on_submit_time_limit;
            }
        }
    }
}
