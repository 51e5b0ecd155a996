/*
 * Drives Unity's global Time.timeScale through a static API backed by one scene singleton. Callers
 * start a slow-motion burst by size, FixedUpdate raises the scale back toward 1 in small steps,
 * and the pause calls freeze the scale and later restore it. Static state such as moving_now_time,
 * the current step and play_time_mode is shared by every caller, but the remaining burst time
 * lives on the singleton, so instance must exist before SetSlowTimeSetting or SetSlowTimeMove
 * runs. Every scale change made through SetTimeMove also stops or resumes BGM and sets the battle
 * audio pitch to the same value.
 */
using UnityEngine;

public class TimeInterface : MonoBehaviour
{
    public static TimeInterface instance;
    /// <summary>
    /// 通常、スローモード、停止中
    /// </summary>
    private static float moving_now_time = 1.0f;
    /// <summary>
    /// Target scales for each slow-motion size; SetSlowTimeSetting applies only the M and L values.
    /// </summary>
    private static float slow_default_S = 0.8f;
    private static float slow_default_M = 0.4f;
    private static float slow_default_L = 0.2f;
    private static float slow_special = 0.0f;
    /// <summary>
    /// 現在スローにかかる残り時間
    /// </summary>
    private float slow_time_limit = 0.7f;
    private float now_slow_time = 0.0f;
    /// <summary>
    /// Fraction of the distance to 1 used as the ramp step. For L, (1 - 0.2) * 0.05 = 0.04 goes
    /// into slow_stepup; for M, (1 - 0.4) * 0.05 = 0.03.
    /// </summary>
    private static float stepup_math = 0.05f;
    private static float slow_stepup = 0.0f;
    /// <summary>
    /// Interval between ramp steps. slow_stage_time counts down from it and is reset to it after
    /// each step and on every return.
    /// </summary>
    private static float slow_stage_time_limit = 0.1f;
    private static float slow_stage_time = 0.0f;

    private static float pre_timescale = 0.0f;

    /// <summary>
    /// Move lets the ramp run. Play_stop and UI_stop both mark a frozen clock, but SetTimeUndo
    /// undoes only Play_stop.
    /// </summary>
    [SerializeField] public static NOW_TIME play_time_mode = NOW_TIME.Move;
    /// <summary>
    /// TimeScalの動きの状態
    /// </summary>
    public enum NOW_TIME
    {
        Move,
        Play_stop,
        UI_stop
    }
    private void Awake()
    {
        // A second copy destroys its own GameObject, so the first instance keeps owning
        // now_slow_time.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        if (instance == null)
        {
            //インスタンス変数に自分を入れて手動シングルトンゲームオブジェクト化
            instance = this;
        }
    }

    private void Start()
    {
        // Arms the first ramp step one full interval after the first slow-motion start.
        slow_stage_time = slow_stage_time_limit;
    }

    private void FixedUpdate()
    {
        //スローモードの時間を更新する
        SetSlowTime();
    }

    #region 　スローモーションのステージ用関数

    /// <summary>
    /// スローモードの実行状況を返す
    /// </summary>
    /// <returns></returns>
    public static void SetSlowTime()
    {
        // Only Move mode ramps. A scale of exactly 0 or exactly 1 is left untouched, and any other
        // value is treated as an active slow-motion.
        switch (play_time_mode)
        {
            //通常モードは常時更新して良い
            case (NOW_TIME.Move):
                //通常、もしくは通常停止中は常時停止
                if (IsNormaled() || IsStoped())
                {
                    //通常、もしくは通常停止中を除外、スローモード中もアップデートして良い
                }
                else
                {
                    //スローモードをスイッチバック
                    SetSlowTimeMove();
                }
                break;
        }
    }

    /// <summary>
    /// スローモードのタイムスケールを動的に変更していく
    /// </summary>
    private static void SetSlowTimeMove()
    {
        // スローモードタイムの減少、0以下になったら帰ってくる
        if (instance.now_slow_time < 0)
        {
            SetSlowTimeReturn(1);
        }
        else
        {
            instance.now_slow_time -= Time.deltaTime;
            slow_stage_time -= Time.deltaTime;
            if (slow_stage_time < 0)
            {
                // Guard so the ramp never pushes the stored scale past 1 by itself.
                if (moving_now_time < 1f)
                {
                    moving_now_time += slow_stepup;
                    slow_stage_time = slow_stage_time_limit;
                }
            }
            //移動後に1以上になったら戻る
            if (moving_now_time + slow_stepup >= 1f)
            {
                SetSlowTimeReturn(1);
            }
            else
            {
                // Reapplied on every tick, even with no step, so BGM and pitch go through
                // SetTimeMove each time.
                SetTimeMove(moving_now_time);
            }
        }
    }

    /// <summary>
    /// 時間停止中か判定する
    /// </summary>
    /// <returns></returns>
    public static bool IsStoped()
    {
        //TimeScalが値を満たしていないならfalse
        if (Time.timeScale != 0.0f)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// 時間が通常かどうかを確認する
    /// </summary>
    /// <returns></returns>
    public static bool IsNormaled()
    {
        //TimeScalが値を満たしていないならfalse
        if (Time.timeScale != 1.0f)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 基本モードにあわせてスロータイム進行
    /// </summary>
    public static void SetStartModeDefaultTime()
    {
        // Title and Battle start at full speed. Every other mode, including any value not listed,
        // goes through the default branch.
        switch (PlayerInterface.GetPlayMode())
        {
            case (PlayerInterface.NOW_MODE.Title):
            case (PlayerInterface.NOW_MODE.Battle):
                SetTimeMove(1f);
                break;
            case (PlayerInterface.NOW_MODE.Story):
            case (PlayerInterface.NOW_MODE.Tutorial):
            default:
                // Outside Title and Battle the clock starts frozen, except on the thank-you
                // scene, which must animate.
                if (SceneManagementInterface.IsSceneNameIsThankYou())
                {
                    SetTimeMove(1f);
                }
                else
                {
                    SetTimeMove(0);
                }
                break;
        }
    }

    /// <summary>
    /// スローモードを開始させる
    /// </summary>
    /// <param name="size_string"></param>
    public static void SetSlowTimeStart(string size_string)
    {
        //現在開始できるモードかどうか
        if (PlayerInterface.IsPlayMatchMode() && ScoreInterface.IsBattlePlayingNow())
        {
            // Reached only during a match while a battle is playing; requests at other times are
            // dropped.
            SetSlowTimeSetting(size_string);
        }
    }
    /// <summary>
    /// スローモードの初期値を設定する
    /// </summary>
    /// <param name="size_string"></param>
    private static void SetSlowTimeSetting(string size_string)
    {
        //スローモードタイム開始
        instance.now_slow_time = instance.slow_time_limit;
        //開始時の名前にあったタイムスケール設定
        switch (size_string)
        {
            //最大、小なのでスローモードに入らない。
            case ("XS"):
            // XS and S still restart now_slow_time above but leave the scale alone, and an unknown
            // size string does the same.
            case ("S"):
                break;

            //移動時間が指定より少ない場合は設定する
            case ("M"):
                //Mスピードに行動中なら何もしない
                if (moving_now_time < slow_default_M)
                {
                    // If the clock already runs slower than M, the burst timer is still restarted,
                    // but the slower scale and its step are kept; L below works the same way.
                    break;
                }
                slow_stepup = (1f - slow_default_M) * stepup_math;
                SetTimeMove(slow_default_M);
                break;

            //移動時間が指定より少ない場合は設定する
            case ("L"):
                //Lスピードに行動中なら何もしない
                if (moving_now_time < slow_default_L)
                {
                    break;
                }
                slow_stepup = (1f - slow_default_L) * stepup_math;
                SetTimeMove(slow_default_L);
                break;
        }
    }
    /// <summary>
    /// ストーリー用のスローモード初期値の設定
    /// </summary>
    public static void SetStorySlowlyTimeStart()
    {
        //プレイヤーのストーリー終了時の状況によって、挙動を変えます。
        switch (ScoreInterface.IsStoryFinishPlayerStatus())
        {
            // Every finish status, including unlisted ones, starts the same L burst. Unlike
            // SetSlowTimeStart, no match or battle check is made here.
            case ("FAILED"):
                SetSlowTimeSetting("L");
                break;
            case ("CLEAR"):
                SetSlowTimeSetting("L");
                break;
            case ("TIMEUP"):
                SetSlowTimeSetting("L");
                break;
            default:
                SetSlowTimeSetting("L");
                break;
        }
    }
    /// <summary>
    /// 判定後、設定されたターム後に戻る。
    /// </summary>
    /// <param name="return_time"></param>
    public static void SetSlowTimeReturn(float return_time)
    {
        // Resets the step interval so the next burst begins its ramp with a full interval.
        SetTimeMove( return_time);
        slow_stage_time = slow_stage_time_limit;
    }
    #endregion

    #region 　スローモードのTimeSclae設定

    public static void SetTimeMove(float time)
    {
        // Stored before the scale is applied, so the pause and restore paths can bring this value
        // back.
        moving_now_time = time;
        //スローモードならBGMを停止
        if (time < 1)
        {
            // Any scale under 1, including 0, silences BGM.
            if (BGMInterface.IsBGMPlay())
            {
                BGMInterface.SetBGMStop();
            }
        }
        //通常速度で、UI停止中でなければ再開
        else
        {
            // A pause made with SetTimeRoundStop keeps BGM silent even when the scale returns to
            // 1.
            if (!BGMInterface.IsBGMPlay() && play_time_mode != NOW_TIME.UI_stop)
            {
                BGMInterface.SetBGMReStart();
            }
        }
        Time.timeScale = time;
        AudioInterface.SetBattleAudioPitch(time);
    }

    public static void SetTimeStop()
    {
        // Unlike SetTimeMove, this leaves moving_now_time and BGM as they are, so SetTimeUndo can
        // restore the earlier scale.
        play_time_mode = NOW_TIME.Play_stop;
        Time.timeScale = 0f;
    }

    public static void SetTimeStopReturn()
    {
        // SetTimeUndo restores the scale only from Play_stop. The following SetSlowTimeReturn then
        // reapplies moving_now_time through SetTimeMove, so BGM and pitch follow and the ramp
        // interval restarts.
        SetTimeUndo();
        //ゆっくり戻る場合はスローモーションの戻りに反映させる
        SetSlowTimeReturn(moving_now_time);
    }
    public static void SetTimeUndo()
    {
        // UI_stop has no case, so a round stop is not undone here and the clock stays at 0.
        switch (play_time_mode)
        {
            //通常モードなら戻らない
            case (NOW_TIME.Move):
                break;

            //停止中なら、戻る
            case (NOW_TIME.Play_stop):
                play_time_mode = NOW_TIME.Move;
                Time.timeScale = moving_now_time;
                //原則適応で再開
                if (IsNormaled())
                {
                    // BGM resumes only when the restored scale is exactly 1; a slowed scale keeps
                    // it stopped.
                    BGMInterface.SetBGMReStart();
                }
                break;
        }
    }

    public static void SetTimeRoundStop()
    {
        play_time_mode = NOW_TIME.UI_stop;
        Time.timeScale = 0f;
    }
    public static void SetTimeRoundStart()
    {
        // Only the mode changes here. timeScale stays at 0 until a call such as SetTimeMove sets
        // it.
        play_time_mode = NOW_TIME.Move;
    }
    /// <summary>
    /// Time.timeScaleを一時的に保存して、Scaleを止める
    /// </summary>
    public static void SetTimeStopInput()
    {
        // Calls must pair with SetRestartInput. A second stop before the restart saves 0, and the
        // restart then leaves the clock frozen.
        input_return_time = Time.timeScale;
        Time.timeScale = 0f;
    }

    /// <summary>
    /// SetTimeStopInputで保存した、Time.Timescaleを保存して戻す。
    /// </summary>
    public static void SetRestartInput()
    {
        Time.timeScale = input_return_time;
    }
    /// <summary>
    /// Shared by every caller and starts at 0, so calling SetRestartInput without a prior stop
    /// freezes time.
    /// </summary>
    private static float input_return_time = 0.0f;
    #endregion
}
