/*
 * Keeps UI selection in step with text input and lets one player's input drive the shared UI.
 * Awake finds the EventSystem and its MultiplayerEventSystem. Each frame, while
 * NewControllInterface reports an input field, the selected button is remembered and selection
 * cleared; afterwards that button is selected again. SetSelectPlayerRoot hands the UI module to
 * one player's PlayerInput.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class EventSystemControl : MonoBehaviour
{
    [SerializeField]
    EventSystem event_system = default;
    Selectable selectable = default;
    [SerializeField]
    UnityEngine.InputSystem.UI.MultiplayerEventSystem multiplayerEventSystem = default;
    void Awake()
    {
        if (event_system == null)
        {
            // Only direct children of the root are checked, and the last one named EventSystem
            // wins.
            foreach (Transform child in transform.root.gameObject.transform)
            {
                if (child.name == "EventSystem")
                {
                    event_system = child.gameObject.GetComponent<EventSystem>();
                }
            }
        }

        selectable = event_system.gameObject.GetComponent<Selectable>();

        multiplayerEventSystem = event_system.gameObject.GetComponent<UnityEngine.InputSystem.UI.MultiplayerEventSystem>();
    }

    /// <summary>
    /// Starts at -1, so the first call with any other number rebinds.
    /// </summary>
    int root_player_number = -1;

    private Button pre_button = default;
    void Update()
    {

        if (NewControllInterface.IsInputField() || (!NewControllInterface.IsFirstInputField()))
        {
            SetSelectEnableNull();
        }
        else
        {
            SetSelectEnableButton();
        }


    }

    /// <summary>
    /// Repeat calls for the same player skip the rebinding. Otherwise the shared UI module takes
    /// that player's actions, the player's PlayerInput is pointed at it, and the
    /// MultiplayerEventSystem is limited to that player's object.
    /// </summary>
    public void SetSelectPlayerRoot(int playernumber)
    {
        UnityEngine.InputSystem.UI.InputSystemUIInputModule inputSystemUIInputModule =
             event_system.gameObject.GetComponent<UnityEngine.InputSystem.UI.InputSystemUIInputModule>();

        if (root_player_number != playernumber)
        {
            inputSystemUIInputModule.actionsAsset =
                NewControllInterface.GetObjectPlayerNumber(playernumber).GetComponent<UnityEngine.InputSystem.PlayerInput>().actions;

            NewControllInterface.SetPlayerinputModuleCancel(inputSystemUIInputModule);

            NewControllInterface.GetObjectPlayerNumber(playernumber).GetComponent<UnityEngine.InputSystem.PlayerInput>().uiInputModule =
                inputSystemUIInputModule;

            multiplayerEventSystem.playerRoot = NewControllInterface.GetObjectPlayerNumber(playernumber);
        }

        root_player_number = playernumber;
    }

    public void SetSelectEnableNull()
    {
        // Stores only the first button, so later frames keep it; a selected object without a
        // Button is neither stored nor cleared.
        if (pre_button == null && event_system.currentSelectedGameObject != null && event_system.currentSelectedGameObject.GetComponent<Button>())
        {

            pre_button = event_system.currentSelectedGameObject.GetComponent<Button>();
            SetButtonSelectedDefault();
        }

    }

    public void SetSelectEnableButton()
    {
        if (pre_button != null)
        {
            SetButtonSelectedDefault(pre_button);
            pre_button = null;
        }
    }

    /// <summary>
    /// Selecting and calling OnSelect directly makes the button and any EventTrigger react as if
    /// selected; with no button, the selection is cleared.
    /// </summary>
    public void SetButtonSelectedDefault(Button def_button = null ) 
    {
        if (def_button != null)
        {
            event_system.SetSelectedGameObject(def_button.gameObject);

            def_button.OnSelect(null);

            if (def_button.gameObject.GetComponent<EventTrigger>())
            {
                def_button.gameObject.GetComponent<EventTrigger>().OnSelect(null);
            }
        }
        else
        {
            event_system.SetSelectedGameObject(null);
        }

    }
}


class IgnoreMouseInputModule : StandaloneInputModule
{
    /// <summary>
    /// Sends only update, move and submit events to the selected object and does not process mouse
    /// input; a move that was used skips submit for that frame.
    /// </summary>
    public override void Process()
    {
        bool usedEvent = SendUpdateEventToSelectedObject();

        if (eventSystem.sendNavigationEvents)
        {
            if (!usedEvent)
            {
                usedEvent |= SendMoveEventToSelectedObject();
            }

            if (!usedEvent)
            {
                SendSubmitEventToSelectedObject();
            }
        }
    }
}
