/*
 * Keeps one object alive across scene loads that owns every player's PlayerInput object and maps
 * player numbers to their input wrappers, so menus and gameplay read input through static calls.
 * Device selection runs in steps: SetSelectControllerBefore clears old inputs and fills a
 * candidate list, Update keeps adding candidates while the control canvas is open,
 * GetSelectDeviceController returns the candidate pressing select, and SetSelectDeviceController
 * or SetSelectAllControllerAfter registers it under a player number. SetSelectControllerFinish
 * ends selection; after that, Update reopens the canvas only when SetInputFieldOnDeviceLostSetting
 * has asked for it. It also cycles the window size through three modes on Escape.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UnityEngine.InputSystem.UI;
using UnityEngine.InputSystem.Users;

//プレイヤーの操作インターフェース
public class NewControllInterface : MonoBehaviour
{
    /// <summary>
    /// Every static member goes through this reference, so each one needs Awake to have run first.
    /// </summary>
    public static NewControllInterface instance;

    /// <summary>
    /// Registered players. Dictionary.Add throws on a duplicate player number, so a number must be
    /// removed or reset before it is registered again.
    /// </summary>
    private Dictionary<int, player_input_interface> player_inputs = new Dictionary<int, player_input_interface>(); //プレイヤーの論理的入力番号
    /// <summary>
    /// Candidate inputs gathered while selection is open. GetSelectDeviceController scans them in
    /// the order they were added.
    /// </summary>
    private List<player_input_interface> all_inputs = new List<player_input_interface>(); //セットしていい設定で接続されている物理入力番号

    /// <summary>
    /// Text form of each device paired in OnPlayerJoined. ResetController empties it.
    /// </summary>
    private List<string> all_inputs_devices = new List<string>(); //接続されている設定できる物理的入力


    [SerializeField] private GameObject input_object;
    [SerializeField] private GameObject ControlCanvas_object;
    /// <summary>
    /// Holds the open control canvas. IsInputField treats any non-null value as open, and
    /// SetSelectControllerFinish sets it back to null.
    /// </summary>
    private static GameObject open_ControlCanvas;

    /// <summary>
    /// With ALL_INPUT_MODE, Update adds controllers each frame while the canvas is open.
    /// SetSelectAllControllerAfter sets FINISH_MODE to stop that.
    /// </summary>
    private static INPUT_MODE next_scean = INPUT_MODE.FINISH_MODE;

    private static WINDOW_MODE window_mode = WINDOW_MODE.SHORT_SIZE;
    private static Vector2 short_size = new Vector2(1280, 720);
    private static Vector2 full_size = new Vector2(1920, 1080);

    public enum INPUT_MODE
    {
        ALL_INPUT_MODE,
        FINISH_MODE
    }

    public enum WINDOW_MODE
    {
        SHORT_SIZE,
        FULL_SIZE,
        FULL_SCREEN
    }

    /// <summary>
    /// Becomes true once a selection has finished. From then on Update stops opening the canvas on
    /// its own.
    /// </summary>
    private static bool first_input_field = false;
    /// <summary>
    /// A pending request, set from outside, to reopen the canvas. Update clears it once the canvas
    /// has been opened.
    /// </summary>
    private static bool input_field_open = false;

    void Awake()
    {
        // Keeps this object alive across scene loads. The input objects parented under it stay
        // alive with it.
        DontDestroyOnLoad(this);
        // A duplicate destroys its own object and leaves the existing instance in place. The
        // window mode is still read again below either way.
        if (instance != null)
        {
            Destroy(this.gameObject);
        }
        else if (instance == null)
        {
            instance = this;
        }
        SetWindowSizeDefault();

    }

    /// <summary>
    /// Works out the starting mode from the current screen. The width is checked first, so a
    /// 1280-wide full screen still counts as SHORT_SIZE. Any other width gives FULL_SCREEN when
    /// full screen and FULL_SIZE otherwise.
    /// </summary>
    private static void SetWindowSizeDefault()
    {
        if(Screen.width == short_size.x)
        {
            window_mode = WINDOW_MODE.SHORT_SIZE;
        }
        else if(Screen.fullScreen == true)
        {
            window_mode = WINDOW_MODE.FULL_SCREEN;
        }
        else
        {
            window_mode = WINDOW_MODE.FULL_SIZE;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Three exclusive branches. While selecting, it keeps adding controllers and lets Escape
        // cycle the window. Otherwise it serves a pending reopen request. Otherwise it opens the
        // canvas for the first time, but only outside the title and while time is running.
        if(IsInputField()==true && next_scean == INPUT_MODE.ALL_INPUT_MODE)
        {
            SetAddControllerBefore();
            if (Keyboard.current[Key.Escape].wasReleasedThisFrame)
            {
                SetWindowSizeChange();
            }
        }
        else if(IsOpenTrueInputField()==true)
        {
            // IsOpenTrueInputField already requires the canvas to be closed, so this path just
            // opens a new canvas. The flag is cleared so it opens only once.
            SetInputFieldOnDeviceLost();
            input_field_open = false;
        }
        else if(IsFirstInputField()==false && PlayerInterface.IsPlayTitleMode()==false && TimeInterface.IsStoped()==false)
        {
            SetInputCanvas();
        }
        

    }

    /// <summary>
    /// Cycles 1280x720 windowed, then 1920x1080 windowed, then 1920x1080 full screen, then back to
    /// the start. The mode field tracks the step, not the real screen.
    /// </summary>
    public static void SetWindowSizeChange()
    {
        switch (window_mode)
        {
            case WINDOW_MODE.SHORT_SIZE:
                Screen.SetResolution((int)full_size.x, (int)full_size.y, false);
                window_mode = WINDOW_MODE.FULL_SIZE;
                break;
            case WINDOW_MODE.FULL_SIZE:
                Screen.SetResolution((int)full_size.x, (int)full_size.y, true);
                window_mode = WINDOW_MODE.FULL_SCREEN;
                break;
            case WINDOW_MODE.FULL_SCREEN:
                Screen.SetResolution((int)short_size.x, (int)short_size.y, false);
                window_mode = WINDOW_MODE.SHORT_SIZE;
                break;
        }
    }
    
    /// <summary>
    /// Label text for the current mode. Any unlisted value falls back to the windowed 1920x1080
    /// text.
    /// </summary>
    public static string GetStringWindowSize()
    {
        switch (window_mode)
        {
            case WINDOW_MODE.SHORT_SIZE:
                return "1280,720";
            case WINDOW_MODE.FULL_SIZE:
                return "1920,1080";
            case WINDOW_MODE.FULL_SCREEN:
                return "1920,1080 FULL";
            default:
                return "1920,1080";
        }
    }


    /// <summary>
    /// True only when a reopen is pending, the canvas is closed and no scene animation is playing.
    /// In match mode it also waits until the battle opening has ended.
    /// </summary>
    private static bool IsOpenTrueInputField()
    {
        if(input_field_open==true && IsInputField()==false)
        {
            if(PlayerInterface.IsPlayMatchMode()==true)
            {
                if(SceneManagementInterface.IsSceneAnimator()==true || ScoreInterface.IsBattleOpeningNow()==true)
                {
                    return false;
                }
                return true;
            }
            else
            {
                if(SceneManagementInterface.IsSceneAnimator()==true)
                {
                    return false;
                }
                return true;
            }
        }
        return false;
    }

    private static void SetInputFieldOnDeviceLost()
    {
        if(IsInputField()==true)
        {
            SetSelectControllerBreak();
        }
        SetInputCanvas();
    }
    public static void SetInputFieldOnDeviceLostSetting()
    {
        input_field_open = true;
    }

    public static bool IsFirstInputField()
    {
        return first_input_field;
    }

    public static bool IsInputField()
    {
        return open_ControlCanvas != null;
    }

    public static List<string> GetDeviceList()
    {
        return instance.all_inputs_devices;
    }

    /// <summary>
    /// Each call makes a new canvas and replaces the stored reference, so callers check
    /// IsInputField first.
    /// </summary>
    public static void SetInputCanvas()
    {
        open_ControlCanvas = Instantiate(instance.ControlCanvas_object);

    }

    //準備操作
    public static void SetSelectControllerBefore()
    {
        next_scean = INPUT_MODE.ALL_INPUT_MODE;
        ResetController();

        instance.all_inputs.Clear();
        // Makes at most 30 candidates. It stops at the first one whose user is not valid and
        // destroys that one, so the list ends up with only the valid objects made before it.
        for (int i = 0; i < 30; i++)
        {
            GameObject input_object = PlayerInput.Instantiate(instance.input_object).gameObject;
            if (input_object.GetComponent<PlayerInput>().user.valid == false)
            {
                Destroy(input_object);
                return;
            }
            SetAllInputAddController(input_object);
        }
    }

    /// <summary>
    /// Runs every frame during selection. It keeps the new object only if its user is valid and it
    /// is not already in the candidate list.
    /// </summary>
    public static void SetAddControllerBefore()
    {
        GameObject input_object = PlayerInput.Instantiate(instance.input_object).gameObject;
        if (input_object.GetComponent<PlayerInput>().user.valid == false || instance.all_inputs.Contains(input_object.GetComponent<player_input_interface>()) == true)
        {
            Destroy(input_object);
            return;
        }
        SetAllInputAddController(input_object);
    }

    private static void SetAllInputAddController(GameObject input_object)
    {
        // Parenting keeps the object alive across scene loads. It also lets
        // SetPlayerinputModuleCancel find the object among this object's children.
        input_object.transform.parent = instance.transform;
        instance.all_inputs.Add(input_object.GetComponent<player_input_interface>());

    }

    //準備操作終了
    public static player_input_interface GetSelectDeviceController()
    {
        // Returns the first candidate whose select value is non-zero, or null if no candidate is
        // pressing select this frame.
        foreach(player_input_interface input_interface in instance.all_inputs)
        {
            if(input_interface.GetFloatSelect()!=0)
            {
                return input_interface;
            }
        }
        return null;
    }

    //選択デバイスを登録
    public static void SetSelectDeviceController(int playernumber, player_input_interface input_inter)
    {
        instance.player_inputs.Add(playernumber, input_inter);
    }


    //操作開始
    public static void SetSelectAllControllerAfter(int playernumber, string ControlScheme, InputDevice device)
    {
        next_scean = INPUT_MODE.FINISH_MODE;
        // Pairs the new object with the given device and control scheme. The player number is used
        // as both the player index and the split-screen index.
        GameObject input_object = PlayerInput.Instantiate(instance.input_object, playernumber, ControlScheme, playernumber, device).gameObject;

        input_object.transform.parent = instance.transform;
        instance.player_inputs.Add(playernumber, input_object.GetComponent<player_input_interface>());
        
    }

    //自分で追加したときの操作可能にするデバイス情報
    public void OnPlayerJoined(PlayerInput playerInput)
    {
        // Pairs each device of the joined player with that player's user and records its text for
        // GetDeviceList.
        foreach (InputDevice device in playerInput.devices)
        {
            Debug.Log("操作デバイス"+device);
            InputUser.PerformPairingWithDevice(device, playerInput.user);
            all_inputs_devices.Add(device + "");
        }

    }

    public static void SetSelectControllerBreak()
    {
        // Assumes the canvas is open, because it reads the component from open_ControlCanvas.
        open_ControlCanvas.GetComponent<UI_controllSelect>().SetResetPlayerInput();
    }

    //操作終了
    public static void SetSelectControllerFinish()
    {
        // Outside match mode, finishing selection also moves on to the next scene.
        if(PlayerInterface.IsPlayMatchMode()==false)
        {
            SceneManagementInterface.SetSceneAfterPlayerChange();
        }
        open_ControlCanvas = null;
        first_input_field = true;
    }

    //操作デバイスのリセットを行う
    public static void ResetController()
    {
        instance.all_inputs_devices.Clear();
        for (int i = 0; i < instance.all_inputs.Count; i++)
        {
            // Each candidate is told to destroy itself before the list is cleared, so no old input
            // stays paired.
            instance.all_inputs[i].SetDestory();
            
        }
        instance.all_inputs.Clear();

        // Every registered player number is destroyed, gaps in the numbers included.
        foreach (player_input_interface player_input in instance.player_inputs.Values)
        {
            player_input.SetDestory();
        }
        instance.player_inputs.Clear();
    }

    //試合開始時の操作設定
    public static void SetController()
    {
        // Creates one controller per player, numbered 0 up to GetPlayerNumbers() minus 1. Keys
        // left from an earlier run would make Add throw, so ResetController comes first.
        for (int i = 0; i < PlayerInterface.GetPlayerNumbers(); i++)
        {
            instance.InstantiateController(i);
        }
    }

    private void InstantiateController(int player_number)
    {
        GameObject input_object = PlayerInput.Instantiate(instance.input_object).gameObject;
        input_object.transform.parent = instance.transform;
        instance.player_inputs.Add(player_number, input_object.GetComponent<player_input_interface>());

        // Keys are collected first because removing from the dictionary while enumerating it would
        // throw. For example, with 4 players where only the first two objects get a valid user,
        // keys 2 and 3 are each removed in their own call, and GetCountControl then returns 2.
        List<int> not_useful = new List<int>();
        foreach (KeyValuePair<int, player_input_interface> pair in instance.player_inputs)
        {
            if (instance.player_inputs[pair.Key].GetComponent<PlayerInput>().user.valid == false)
            {
                not_useful.Add(pair.Key);
                
            }
        }
        foreach(int key in not_useful)
        {
            DestroyController(key);

        }
    }

    public static void DestroyController(int player_number)
    {
        // A missing number throws KeyNotFoundException. Destroy takes effect at the end of the
        // frame, but the key is removed at once.
        Destroy(instance.player_inputs[player_number].gameObject);
        instance.player_inputs.Remove(player_number);
    }

    //デバイスたちの数を取得
    public static int GetCountControl()
    {
        return instance.player_inputs.Count;
    }

    public static GameObject GetObjectPlayerNumber(int number)
    {
        return instance.player_inputs[number].gameObject;
    }

    public static void SetPlayerinputModuleCancel(InputSystemUIInputModule inputSystemUIInputModule)
    {
        // Clears the UI module on every child. It relies on each child carrying a PlayerInput,
        // which holds for the objects this class parents here.
        foreach (Transform transform in instance.transform) {
            transform.GetComponent<PlayerInput>().uiInputModule = null;
        }
    }



    //プレイヤーの左右の入力を返す
    public static float GetFloatLR()
    {
        // Reads only player 0's UI horizontal value, which is 0 when player 0 is not registered.
        if (GetUiH1Axi(0)!=0)
        {
            return GetUiH1Axi(0);
        }
        return 0;
    }

    public static float GetUiH1Axi(int number)
    {

        // Like the other getters below, this returns a neutral 0 while a scene animation plays or
        // when the number is not registered, so callers need not check.
        if (SceneManagementInterface.IsSceneAnimator() == false && instance.player_inputs.ContainsKey(number) == true)
        {
            return instance.player_inputs[number].GetUIHorizon();
        }
        return 0f;
    }
    public static float GetUiV1Axi(int number)
    {

        if (SceneManagementInterface.IsSceneAnimator() == false && instance.player_inputs.ContainsKey(number) == true)
        {
            return instance.player_inputs[number].GetUIVertical();
        }
        return 0f;
    }
    public static float GetH1Axi(int number)
    {
        if (SceneManagementInterface.IsSceneAnimator() == false && instance.player_inputs.ContainsKey(number) == true)
        {
            return instance.player_inputs[number].GetFloatHorizon();
        }
        return 0f;
    }
    public static float GetV1Axi(int number)
    {
        if(SceneManagementInterface.IsSceneAnimator() ==false && instance.player_inputs.ContainsKey(number) == true)
        {
            return instance.player_inputs[number].GetFloatVertical();
        }
        return 0f;
    }

    public static float GetH1AxiSelect(int number)
    {
        if (SceneManagementInterface.IsSceneAnimator() == false && instance.player_inputs.ContainsKey(number) == true)
        {
            return instance.player_inputs[number].GetFloatSelect();
        }
        return 0f;
    }

    public static bool IsGetSubmit(int number)
    {
        if(SceneManagementInterface.IsSceneAnimator() == false && 
            instance.player_inputs.ContainsKey(number) == true && 
            instance.player_inputs[number].IsSubmit()==true)
        {
            return true;
        }
        return false;
    }

    public static bool IsGetJump(int number)
    {

        if(SceneManagementInterface.IsSceneAnimator() ==false && instance.player_inputs.ContainsKey(number) == true)
        {
            return instance.player_inputs[number].IsJump();
        }
        return false;
    }

    public static bool IsGetFire(int number)
    {

        if (SceneManagementInterface.IsSceneAnimator() == false && instance.player_inputs.ContainsKey(number) == true)
        {
            return instance.player_inputs[number].IsShot();
        }
        return false;
    }
    public static bool IsGetExit(int number)
    {
        if(SceneManagementInterface.IsSceneAnimator() ==false &&instance.player_inputs.ContainsKey(number) == true)
        {
            return instance.player_inputs[number].IsEscape();
        }
        return false;
    }
    public static int IsGetExitNumber()
    {
        if (SceneManagementInterface.IsSceneAnimator() == false)
        {
            // Returns the first registered player, in dictionary enumeration order, whose escape
            // input is set. It returns -1 when none is set or while a scene animation plays.
            foreach (KeyValuePair<int, player_input_interface> pair in instance.player_inputs)
            {
                if (instance.player_inputs.ContainsKey(pair.Key) == true)
                {
                    if (instance.player_inputs[pair.Key].IsEscape() == true)
                    {
                        return pair.Key;
                    }
                }
            }
        }
        return -1;
    }
}
