/*
 * Reads a PlayerInput component's Jump, Fire, Submit, Select LR, Escape and Navigate actions and
 * keeps their latest values in fields that other scripts poll through the getters. FixedUpdate
 * turns Navigate into ramped movement axes and samples the buttons. Update keeps the raw Navigate
 * values for UI and also samples buttons while an input field is active or time is stopped. Start
 * must run first, since it caches every action the reads use.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class player_input_interface : MonoBehaviour
{
    private PlayerInput playerInput;
    private InputAction jump_con;
    private InputAction shot_con;
    private InputAction submit_con;
    private InputAction select_con;
    private InputAction escape_con;
    private InputAction navi_con;

    private bool jump;
    private bool shot;
    private float horizon;
    private float vertical;
    private float UI_horizon;
    private float UI_vertical;
    private Vector2 Navigate;

    private bool submit;
    private float select;
    private bool escape;


    /// <summary>
    /// Start divides this once by holdtime_math, so 1.0 / 15.0 gives a step of about 0.0667 and a
    /// full stick reaches 1.0 after 15 fixed ticks.
    /// </summary>
    private float holdtime = 1.0f;
    private float holdtime_math = 15.0f;

    public void OnDeviceLost()
    {
        NewControllInterface.SetInputFieldOnDeviceLostSetting();
        Debug.Log(playerInput.currentControlScheme);
        Debug.Log("OnDeviceLost");
    }

    void Start()
    {
        // PlayerInputコンポーネントを取得
        playerInput = GetComponent<PlayerInput>();
        playerInput.ActivateInput();
        // Inputコンポーネントのアクションを各変数に格納
        jump_con = playerInput.actions["Jump"];
        shot_con = playerInput.actions["Fire"];
        submit_con = playerInput.actions["Submit"];
        select_con = playerInput.actions["Select LR"];
        escape_con = playerInput.actions["Escape"];
        navi_con = playerInput.actions["Navigate"];
        holdtime = holdtime / holdtime_math;
    }

    private void FixedUpdate()
    {
        // The previous smoothed value is fed back in, so the axis builds up across ticks instead
        // of copying the stick.
        horizon = GetFloatInputAxe(horizon, navi_con.ReadValue<Vector2>().x);
        vertical = GetFloatInputAxe(vertical, navi_con.ReadValue<Vector2>().y);

        SetContorol();

    }

    void Update()
    {
        UI_horizon = navi_con.ReadValue<Vector2>().x;
        UI_vertical = navi_con.ReadValue<Vector2>().y;
        // In these states buttons are sampled every frame as well as in FixedUpdate.
        if (NewControllInterface.IsInputField() || TimeInterface.IsStoped())
        {
            SetContorol();
        }
    }



    private void SetContorol() {
        // Analog values count as pressed at or above the Input System's default press point.
        jump = jump_con.ReadValue<float>() >= InputSystem.settings.defaultButtonPressPoint;
        shot = shot_con.ReadValue<float>() >= InputSystem.settings.defaultButtonPressPoint;
        submit = submit_con.ReadValue<float>() >= InputSystem.settings.defaultButtonPressPoint;
        select = select_con.ReadValue<float>();
        escape = escape_con.ReadValue<float>() >= InputSystem.settings.defaultButtonPressPoint;
    }

    public void SetDestory()
    {
        Destroy(this.gameObject);
    }
    /*滑らかな動きを作る、ただし誤作動を起こさない範囲で*/
    public float GetFloatInputAxe(float moving,float input_float)
    {
        // While input is held the value moves by input times the step: from 0.0 with input 1.0 it
        // goes 0.0667, 0.1333 and so on to the 1.0 clamp; input -1.0 from 1.0 gives 0.9333.
        if (input_float != 0.0f)
        {
            return Mathf.Clamp(moving + (input_float * holdtime), -1.0f, 1.0f);
        }
        else
        {
            // On release the value shrinks by one step per call while its size is above 0.1, then
            // snaps to 0, so 0.15 becomes 0.0833 and then 0.
            float return_value = 0.0f;

            if (moving > 0.1f)
            {
                return_value = Mathf.Clamp(moving - holdtime, -1.0f, 1.0f);
            }
            else if ((moving < -0.1f))
            {
                return_value = Mathf.Clamp(moving + holdtime, -1.0f, 1.0f);
            }
            return return_value;
        }
    }




    ////以下コントローラーのデータのやり取り

    public bool IsJump()
    {
        return jump;
    }

    public bool IsShot()
    {
        return shot;
    }



    public float GetFloatHorizon()
    {
        return horizon;
    }

    public float GetUIHorizon() {
        return UI_horizon;
    }

    public float GetFloatVertical()
    {
        return vertical;
    }

    public float GetUIVertical() {
        return UI_vertical;
    }


    public bool IsSubmit()
    {
        return submit;
    }

    public float GetFloatSelect()
    {
        return select;
    }

    public bool IsEscape()
    {
        return escape;
    }

}
