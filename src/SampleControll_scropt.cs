/*
 * Polls the generated PlayerControls input every frame and stores the button and axis states for
 * four player slots in fixed arrays of length 4. Awake creates the input object, OnEnable and
 * OnDisable switch it on and off, and OnDestroy disables it and then disposes it. Update walks the
 * slot index and uses a switch to pick the Player1 to Player4 action maps. Only slot 0 also reads
 * Submit, SelectLR and Escape.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class SampleControll_scropt : MonoBehaviour
{
    /// <summary>
    /// Unity runs Awake before OnEnable on the same object, so the object created in Awake exists
    /// when OnEnable calls Enable.
    /// </summary>
    private PlayerControls input; // unity C# コードを生成可能にする

    // 配列変数
    bool[] jumps = new bool[4];
    bool[] shots = new bool[4];
    float[] horizons = new float[4];
    float[] verticals = new float[4];
    bool[] submits = new bool[4];
    float[] selects = new float[4];
    bool[] escapes = new bool[4];

    void Awake()
    {
        input = new PlayerControls(); // C#コード呼び出し
    }

    // スクリプトが無効にされた時に呼び出される
    void OnDisable()
    {
        input.Disable();
    }

    // オブジェクトが破棄された時の処理
    void OnDestroy()
    {
        input.Disable();
        input.Dispose();
    }

    // スクリプトが有効にされた時に呼び出される
    void OnEnable()
    {
        input.Enable();
    }

    // Update is called once per frame
    void Update()
    {
        // With length 4 the switch reaches cases 0 to 3, so the default branch does nothing for
        // these sizes.
        for (int i = 0; i < jumps.Length; i++)
        {
            switch (i)
            {
                case 0:
                    // ジャンプ処理
                    jumps[i] = input.Player1.Jump.ReadValue<float>() >= InputSystem.settings.defaultButtonPressPoint;

                    // 射撃
                    shots[i] = input.Player1.Fire.ReadValue<float>() >= InputSystem.settings.defaultButtonPressPoint;

                    // 決定
                    submits[i] = input.Player1.Submit.ReadValue<float>() >= InputSystem.settings.defaultButtonPressPoint;
                    // SelectLR is kept as the raw float and no press threshold is applied.
                    selects[i] = input.Player1.SelectLR.ReadValue<float>();

                    // エスケープ
                    escapes[i] = input.Player1.Escape.ReadValue<float>() >= InputSystem.settings.defaultButtonPressPoint;
                    break;
                // Slots 1 to 3 fill only jump and shot, so their submit, select and escape entries
                // keep their initial false or 0.
                case 1:
                    // ジャンプ処理
                    jumps[i] = input.Player2.Jump.ReadValue<float>() >= InputSystem.settings.defaultButtonPressPoint;

                    // 射撃
                    shots[i] = input.Player2.Fire.ReadValue<float>() >= InputSystem.settings.defaultButtonPressPoint;
                    break;
                case 2:
                    // ジャンプ処理
                    jumps[i] = input.Player3.Jump.ReadValue<float>() >= InputSystem.settings.defaultButtonPressPoint;

                    // 射撃
                    shots[i] = input.Player3.Fire.ReadValue<float>() >= InputSystem.settings.defaultButtonPressPoint;
                    break;
                case 3:
                    // ジャンプ処理
                    jumps[i] = input.Player4.Jump.ReadValue<float>() >= InputSystem.settings.defaultButtonPressPoint;

                    // 射撃
                    shots[i] = input.Player4.Fire.ReadValue<float>() >= InputSystem.settings.defaultButtonPressPoint;
                    break;
                default:
                    break;
            }
        }

    }

}
