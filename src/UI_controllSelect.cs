/*
 * Runs the controller-assignment screen. Each frame it refreshes the device list text and claims
 * the PlayerInput of whichever controller NewControllInterface reports as selected, putting it in
 * the next free player slot. It then counts how many slot tiles have finished their submit hold.
 * The three PlayerInput, scheme and device dictionaries share the slot number as key. The tile
 * dictionary is keyed by the order Awake found the tiles in. Once every claimed slot's tile is OK,
 * a 1.5 s real-time countdown runs, after which SetSelectPlayerInput registers each slot's scheme
 * and device, restarts time and music, and destroys the screen's root object.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System;
using UnityEngine.InputSystem;

public class UI_controllSelect : MonoBehaviour
{
    [SerializeField] TMP_Text MainText;
    [SerializeField] TMP_Text SubText;
    [SerializeField] TMP_Text SubLRText;
    [SerializeField] TMP_Text StartText;
    [SerializeField] TMP_Text WindowText;

    [SerializeField] TMP_Text device_list_text;

    /// <summary>
    /// Number of devices the list text was last built from; a different count triggers a rebuild.
    /// </summary>
    private int device_strings_count = 0;

    private string device_string;

    /// <summary>
    /// Remaining seconds of the all-ready countdown; Start overwrites the 2.0 initialiser with
    /// submit_time_limit, so 1.5 s is what runs.
    /// </summary>
    float submit_time = 2.0f;
    float submit_time_limit = 1.5f;

    // Images
    Dictionary<int, UI_controllSelect_image> dic_select_images = new Dictionary<int, UI_controllSelect_image>();

    // Player Input
    Dictionary<int, PlayerInput> dic_select_playerinput = new Dictionary<int, PlayerInput>();

    // Other Playerinput infos.
    Dictionary<int, string> dic_select_ControlSchemes = new Dictionary<int, string>();

    /// <summary>
    /// First device of each claimed PlayerInput, keyed by slot.
    /// </summary>
    Dictionary<int, InputDevice> dic_select_devices = new Dictionary<int, InputDevice>();

    int submit_player_count;

    /// <summary>
    /// Next free slot, which also equals the number of slots claimed so far.
    /// </summary>
    int player_number;

    void Awake()
    {
        // Only grandchildren whose name contains "PlayerContorolImage" count as tiles, numbered 0
        // up in hierarchy order, so that order decides which tile shows which slot.
        int count_s = 0;
        foreach (Transform child in transform)
        {
            foreach (Transform item in child)
            {
                if (item.name.IndexOf("PlayerContorolImage") != -1)
                {
                    var child_objectImage = item.GetComponent<UI_controllSelect_image>();
                    dic_select_images.Add(count_s, child_objectImage);
                    count_s++;
                }
            }
        }

        MainText.text = TextInterface.GetTitleSceneTextName("ControllSelectPanel_MainText");
        SubText.text = TextInterface.GetTitleSceneTextName("ControllSelectPanel_SubText");
        SubLRText.text = TextInterface.GetTitleSceneTextName("ControllSelectPanel_SubLRText");
        StartText.text = TextInterface.GetTitleSceneTextName("ControllSelectPanel_StartText");
        WindowText.text = TextInterface.GetTitleSceneTextName("ControllSelectPanel_WindowText");
    }

    void Start()
    {
        submit_time = submit_time_limit;
    }

    private void OnEnable()
    {
        // The slot counter restarts from 0 each time the screen is enabled.
        player_number = 0;
        BGMInterface.SetBGMStopInput();
        TimeInterface.SetTimeStopInput();
        NewControllInterface.SetSelectControllerBefore();
    }

    void Update()
    {
        // Claiming runs before the readiness check, so a controller claimed this frame is already
        // in the slot total and pauses the countdown until its own tile is OK.
        SetDeviceText();

        SetDictionarySetting();
        SetDictionaryEnable();
    }

    private void SetDictionarySetting()
    {
        if (NewControllInterface.GetSelectDeviceController() != null)
        {
            // At most GetPlayerMaxNumbers() slots are filled; controllers selected after that are
            // ignored.
            if (player_number < PlayerInterface.GetPlayerMaxNumbers())
            {
                // The same controller keeps being reported on later frames, so this check stops it
                // being claimed twice; for example A takes slot 0, A again is skipped, and B takes
                // slot 1.
                if (!dic_select_playerinput.ContainsValue(GetPlayerInput(NewControllInterface.GetSelectDeviceController())))
                {
                    var select_playerinput = GetPlayerInput(NewControllInterface.GetSelectDeviceController());
                    dic_select_playerinput.Add(player_number, select_playerinput);

                    NewControllInterface.SetSelectDeviceController(player_number, NewControllInterface.GetSelectDeviceController());

                    dic_select_ControlSchemes.Add(player_number, select_playerinput.defaultControlScheme);
                    // Only the first device paired to the PlayerInput is kept for the slot.
                    dic_select_devices.Add(player_number, select_playerinput.devices[0]);

                    // Needs a tile with the same key as the slot, so there must be at least as
                    // many tiles as slots.
                    dic_select_images[player_number].SetIntPlayerInputNumber(select_playerinput.user.index);

                    player_number++;
                }
            }
        }
    }

    private void SetDeviceText()
    {
        // The text is rebuilt only when the device count changes, not every frame.
        if (device_strings_count != NewControllInterface.GetDeviceList().Count)
        {
            device_string = "";

            foreach (var item in NewControllInterface.GetDeviceList())
            {
                // Each entry is preceded by a line break, so the list starts with an empty line.
                device_string += "\n";
                device_string += item;
            }

            device_list_text.text = device_string;
            device_strings_count = NewControllInterface.GetDeviceList().Count;
        }
    }

    private void SetDictionaryEnable()
    {
        // Counts OK tiles across every tile found in Awake.
        submit_player_count = 0;
        foreach (var item in dic_select_images)
        {
            if (item.Value.IsPlayerInputOk())
            {
                submit_player_count++;
            }
        }

        // No countdown runs until at least one slot has been claimed.
        if (dic_select_playerinput.Count != 0)
        {
            // For example, with 2 claimed slots and 2 OK tiles the countdown runs; with only 1 OK
            // tile it pauses but keeps the time already spent.
            if (dic_select_playerinput.Count == submit_player_count)
            {
                // Uses the frame's real time, as game time is stopped while this screen is open,
                // so the countdown lasts 1.5 s at any frame rate.
                submit_time -= Time.unscaledDeltaTime;

                if (submit_time <= 0.0f)
                {
                    SetSelectPlayerInput();
                }
            }
        }
    }

    public void SetSelectPlayerInput()
    {
        // Controller state is reset before every claimed slot is registered again with its scheme
        // and device.
        NewControllInterface.ResetController();

        foreach (var item in dic_select_playerinput)
        {
            NewControllInterface.SetSelectAllControllerAfter(item.Key, dic_select_ControlSchemes[item.Key], dic_select_devices[item.Key]);
        }

        NewControllInterface.SetSelectControllerFinish();

        TimeInterface.SetRestartInput();
        BGMInterface.SetBGMReStart();

        // Destroys the root of the whole hierarchy holding this screen, not just this panel.
        Destroy(gameObject.transform.root.gameObject);
    }

    /// <summary>
    /// Ends selection without registering any slot and without restarting time or music.
    /// </summary>
    public void SetResetPlayerInput()
    {
        NewControllInterface.SetSelectControllerFinish();
        Destroy(gameObject.transform.root.gameObject);
    }

    /// <summary>
    /// The PlayerInput is read from the same object that carries the interface component.
    /// </summary>
    private PlayerInput GetPlayerInput(player_input_interface input_interface)
    {
        return input_interface.GetComponent<PlayerInput>();
    }
}
