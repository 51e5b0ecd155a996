/*
 * Confirms deleting all save data with a held submit. After the panel opens, submit must first be
 * released. Holding it then counts down from three seconds while the slider fills. Once time drops
 * below zero, the data is deleted and the title scene is loaded.
 */
using UnityEngine.UI;
using UnityEngine;

public class Select_datadelete_panel : MonoBehaviour
{
    [SerializeField]
    private Text delete_text;

    [SerializeField]
    private Slider submit_slider;

    private float time = 3.0f;
    private float limit_time = 3.0f;
    private bool botton_exit = true;

    private void OnEnable()
    {
        botton_exit = true;
        SetTextString();
        time = limit_time;
    }

    private void OnDisable()
    {
    }

    private void SetTextString()
    {
        delete_text.text = TextInterface.GetTitleSceneTextName("Savedata_Comment_Text");
    }

    private void Update()
    {
        if (botton_exit && !NewControllInterface.IsGetSubmit(0))
        {
            botton_exit = false;
        }
        if (!botton_exit && NewControllInterface.IsGetSubmit(0))
        {
            // Subtracts the frame's real time, so the hold lasts limit_time seconds at any frame
            // rate or time scale.
            time -= Time.unscaledDeltaTime;
        }
        else { 
            // Releasing before time runs out restarts the full three seconds; once time is below
            // zero it is no longer reset.
            if (time > 0) {
                time = limit_time;
            }
        }
        if (time < 0)
        {
            SetDeleteData();
            submit_slider.value = 1.0f;
        }
        else { 
            SetSlider();
        }
    }

    private void SetSlider()
    {
        submit_slider.value = 1 - (time/limit_time);
    }

    private void SetDeleteData()
    {
        SaveDataInterface.SetDeleteAllData();
        SceneManagementInterface.SetSceneToTitle();
    }
}
