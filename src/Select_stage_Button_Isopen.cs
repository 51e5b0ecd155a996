/*
 * Makes its Button clickable only when save data records a cleared survival VS 100, checked again
 * each time the object is enabled.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

public class Select_stage_Button_Isopen : MonoBehaviour
{

    private Button isoepn_button = null;

    private void Awake()
    {
    }

    private void OnEnable()
    {
        isoepn_button = gameObject.GetComponent<Button>();
        isoepn_button.interactable = SaveDataInterface.IsClearedSurvivalVs100();
    }
    // Update is called once per frame
    void Update()
    {
    }
}
