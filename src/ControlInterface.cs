/*
 * Reads Unity's legacy Input Manager axes and buttons for up to four players by mapping a player
 * index to a named axis. Every reader returns 0 or false while
 * SceneManagementInterface.IsSceneAnimator() is true. The instance field keeps the first
 * ControlInterface and destroys the GameObject of any later one. The name arrays hold four entries
 * for move, jump, lift and fire, two for select and one for submit. Valid indices therefore differ
 * by method, and an index outside an array throws IndexOutOfRangeException.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class ControlInterface : MonoBehaviour
{

    // SampleGameのシングルトン用
    public static ControlInterface instance;
    void Awake()
    {
        // A duplicate destroys its whole GameObject, not just this component, and stops there.
        if (instance != null) { Destroy(this.gameObject); return; }
        if (instance == null) instance = this;   //インスタンスがnullならば自分が最初のインスタンスである。
    }

    // 横軸の名前の各プレイヤー分
    static readonly string[] AXI_H_NAME_LIST = { "Horizontal 1", "Horizontal 2", "Horizontal 3", "Horizontal 4" };

    // 縦軸の名前の各プレイヤー分
    static readonly string[] AXI_V_NAME_LIST = { "Vertical 1", "Vertical 2", "Vertical 3", "Vertical 4" };

    // ジャンプの名前の各プレイヤー分
    static readonly string[] AXI_JUMP_NAME_LIST = { "Jump 1", "Jump 2", "Jump 3", "Jump 4" };

    // 持ち上げの名前の各プレイヤー分
    static readonly string[] AXI_LIFT_NAME_LIST = { "Lift 1", "Lift 2", "Lift 3", "Lift 4" };

    // 発射の各プレイヤー分
    static readonly string[] AXI_FIRE_NAME_LIST = { "Fire 1", "Fire 2", "Fire 3", "Fire 4" };

    // セレクト名の各プレイヤー分
    static readonly string[] AXI_SELECT_NAME_LIST = { "Select L 1", "Select R 1" };

    // サブミット名の各プレイヤー分
    static readonly string[] AXI_SUBMIT_NAME_LIST = { "Submit 1" };


    /// <summary>
    /// オブジェクト横軸(H)を返す
    /// </summary>
    /// <param name="number"></param>
    /// <returns></returns>
    public static float GetH1Axi(int number)
    {

        if (SceneManagementInterface.IsSceneAnimator() == false)
        {

            // The axis is rounded to tenths: 0.46 becomes 4.6, then 5, then 0.5. Mathf.Round sends
            // halves to the even number, so 0.25 gives 0.2.
            return Mathf.Round(Input.GetAxis(ControlInterface.GetAxiHorizontal(number)) * 10) / 10;

        }

        return 0;
    }

    /// <summary>
    /// オブジェクト縦軸(V)を返す(未使用)
    /// </summary>
    /// <param name="number"></param>
    /// <returns></returns>
    public static float GetV1Axi(int number)
    {

        if (SceneManagementInterface.IsSceneAnimator() == false)
        {
            // This uses the same rounding to tenths as the horizontal axis.
            return Mathf.Round(Input.GetAxis(ControlInterface.GetAxiVertical(number)) * 10) / 10;
        }

        return 0;

    }

    /// <summary>
    /// オブジェクト横軸(H)を返す
    /// </summary>
    /// <param name="number"></param>
    /// <returns></returns>
    public static float GetH1AxiSelect(int number)
    {

        if (SceneManagementInterface.IsSceneAnimator() == false)
        {
            // Index 0 reads the left select axis and index 1 the right one, each rounded to
            // tenths.
            return Mathf.Round(Input.GetAxis(ControlInterface.GetAxiSelect(number)) * 10) / 10;
        }

        return 0;

    }


    /// <summary>
    /// サブミットをタッチした時
    /// </summary>
    /// <param name="number"></param>
    /// <returns></returns>
    public static bool IsGetSubmit(int number)
    {
        if (SceneManagementInterface.IsSceneAnimator() == false)
        {
            // GetButton stays true on every frame the button is held, not only on the frame it is
            // pressed.
            return Input.GetButton(ControlInterface.GetAxiSubmit(number));
        }

        return false;
    }

    /// <summary>
    /// ジャンプをタッチした時
    /// </summary>
    /// <param name="number"></param>
    /// <returns></returns>
    public static bool IsGetJump(int number)
    {

        if (SceneManagementInterface.IsSceneAnimator() == false)
        {
            // Holding jump reports true on every frame, so callers must detect the press edge
            // themselves.
            return Input.GetButton(ControlInterface.GetAxiJump(number));
        }

        return false;
    }

    /// <summary>
    /// 攻撃
    /// </summary>
    /// <param name="number"></param>
    /// <returns></returns>
    public static bool IsGetFire(int number)
    {


        // animatorからのアクセスなし
        if (SceneManagementInterface.IsSceneAnimator() == false)
        {
            // Like jump, this reports the held state, not a single press.
            return Input.GetButton(ControlInterface.GetAxiFire(number));
        }

        return false;
    }

    /// <summary>
    /// エグジット
    /// </summary>
    /// <param name="number"></param>
    /// <returns></returns>
    public static bool IsGetExit(int number)
    {
        if (SceneManagementInterface.IsSceneAnimator())
        {

        }

        // Both paths return false.
        return false;
    }


    /// <summary>
    /// 横軸の名前を返す
    /// </summary>
    public static string GetAxiHorizontal(int number)
    {

        // Indices 0 to 3 are valid.
        return AXI_H_NAME_LIST[number];
    }

    /// <summary>
    /// 縦軸の名前を返す
    /// </summary>
    public static string GetAxiVertical(int number)
    {

        return AXI_V_NAME_LIST[number];
    }

    /// <summary>
    /// ジャンプの名前を返す
    /// </summary>
    public static string GetAxiJump(int number)
    {


        return AXI_JUMP_NAME_LIST[number];
    }

    /// <summary>
    /// 持ち上げの名前を返す
    /// </summary>
    public static string GetAxiLift(int number)
    {

        // Indices 0 to 3 are valid; no input reader in this class uses this name.
        return AXI_LIFT_NAME_LIST[number];
    }

    /// <summary>
    /// 発射の名前を返す
    /// </summary>
    public static string GetAxiFire(int number)
    {

        return AXI_FIRE_NAME_LIST[number];
    }

    /// <summary>
    /// セレクトの名前を返す
    /// </summary>
    public static string GetAxiSelect(int number)
    {

        // Only indices 0 and 1 exist.
        return AXI_SELECT_NAME_LIST[number];
    }

    /// <summary>
    /// サブミットの名前を返す
    /// </summary>
    public static string GetAxiSubmit(int number)
    {

        // Only index 0 exists.
        return AXI_SUBMIT_NAME_LIST[number];
    }

}
