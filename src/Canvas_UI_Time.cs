/*
 * Shows the in-game clock and the battle countdown on two TextMeshPro labels. A caller passes a
 * time in seconds to SetTimeMessage, which sends Battle, Ending and SurvivalEnding to the battle
 * path and Story and Survival to the story path. The battle path clears both labels and starts a
 * new round once the time passes the battle limit; otherwise it shows a countdown digit with a
 * sound for each new value. The story path stores the time, shows it, tints it yellow or red as it
 * runs low with an alarm on each tint change, and starts the finish once the stored time reaches
 * zero. Countdown_before_float and Countdown_before_color carry state between calls, so each sound
 * plays once per change.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// ゲームUIの時間表示と制御を管理
/// </summary>
public class Canvas_UI_Time : MonoBehaviour
{
    /// <summary>
    /// Comes from the AudioSource on this same GameObject and plays the Count and Alarm clips.
    /// </summary>
    private AudioSource audioSource;

    /// <summary>
    /// 現在時間の表示テキスト
    /// </summary>
    [SerializeField]
    TMP_Text All_time_text;

    /// <summary>
    /// カウントダウン表示テキスト
    /// </summary>
    [SerializeField]
    TMP_Text Countdown_text;

    /// <summary>
    /// 前回のカウントダウン値
    /// </summary>
    float Countdown_before_float;

    /// <summary>
    /// UIの初期化処理
    /// </summary>
    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();

        // Both labels start empty, so nothing shows before the first SetTimeMessage call.
        Countdown_text.text = "";
        All_time_text.text = "";
    }

    /// <summary>
    /// 黄色時間の色
    /// </summary>
    [SerializeField]
    Color Countdown_yellow_color;

    /// <summary>
    /// 赤時間の色
    /// </summary>
    [SerializeField]
    Color Countdown_red_color;

    /// <summary>
    /// 現在の時間表示の色
    /// </summary>
    Color Countdown_before_color;

    /// <summary>
    /// 開始時の初期化処理
    /// </summary>
    void Start()
    {
        // Takes the label's inspector color as the starting tint, so the story path plays no alarm
        // until the remaining time reaches 60 or below.
        Countdown_before_color = All_time_text.color;
    }

    private void Update()
    {
    }

    private void OnEnable()
    {
    }

    /// <summary>
    /// ゲームプレイモードに応じて時間表示設定
    /// </summary>
    /// <param name="now_time">現在の時間（秒）</param>
    public void SetTimeMessage(float now_time)
    {
        // Any mode not listed here leaves both labels untouched.
        switch (PlayerInterface.GetPlayMode())
        {
            case PlayerInterface.NOW_MODE.Battle:
                SetBattleTime(now_time);
                break;

            case PlayerInterface.NOW_MODE.Story:
                SetStoryTime(now_time);
                break;

            case PlayerInterface.NOW_MODE.Survival:
                SetStoryTime(now_time);
                break;

            case PlayerInterface.NOW_MODE.Ending:
                SetBattleTime(now_time);
                break;

            case PlayerInterface.NOW_MODE.SurvivalEnding:
                SetBattleTime(now_time);
                break;
        }
    }

    /// <summary>
    /// バトル時間の管理処理
    /// </summary>
    public void SetBattleTime(float now_time)
    {
        // Nothing happens unless a battle is in progress, so the labels keep their last text once
        // the flag clears.
        if (ScoreInterface.IsBattlePlayingNow())
        {
            // The comparison is strict, so a time equal to the limit still takes the countdown
            // branch.
            if (now_time > ScoreInterface.GetFloatBattleTimeLimit())
            {
                Countdown_text.text = "";
                All_time_text.text = "";

                // Both labels are cleared before the new round, so stale digits don't carry into
                // it.
                ScoreInterface.SetBattleNewRound();
            }
            else
            {
                SetBattleCountdown(now_time);    
            }
        }
    }

    /// <summary>
    /// バトル時間のカウントダウン処理
    /// </summary>
    /// <param name="now_time">現在の時間（秒）</param>
    private void SetBattleCountdown(float now_time)
    {
        // At 3 or below the countdown label takes over and the clock label is cleared. For
        // example, 3, 2 and 1 each show once with a Count sound, while 0 changes nothing and
        // leaves the previous digit visible.
        if (TextInterface.GetNowTime(now_time) <= 3.0f)
        {
            if ( TextInterface.GetNowTime(now_time) != 0.0f )
            {
                // Only a changed value plays the sound and rewrites the label, so a value held
                // over many frames sounds once.
                if ( Countdown_before_float != TextInterface.GetNowTime(now_time) )
                {
                    AudioInterface.SetUiClip(audioSource, "Count", 0.8f);
                    Countdown_text.text  = TextInterface.GetNowTime(now_time).ToString();

                    Countdown_before_float = TextInterface.GetNowTime(now_time);
                    All_time_text.text = "";
                }
            }
        }
        else
        {
            // Above 3 seconds the formatted clock is shown, and the countdown label keeps whatever
            // it held.
            All_time_text.text = TextInterface.GetStringNowTimeText(now_time);
        }
    }
    
    /// <summary>
    /// ストーリーモードの時間管理処理
    /// </summary>
    /// <param name="now_time">現在の時間（秒）</param>
    private void SetStoryTime(float now_time)
    {
        // 現在のストーリー経過時間を保存
        ScoreInterface.SetFloatStoryTime(now_time);

        // 時間表示初期化と成形
        All_time_text  .text = TextInterface.GetStringNowTimeText(now_time);
        // Story and survival don't use the countdown label, so it is emptied on every call.
        Countdown_text.text = "";

        SetStoryCountDown(now_time);

        // ストーリーの制限時間をチェック
        if( ScoreInterface.GetFloatStoryTimeNow() <= 0f )
        {
            // The check uses the value read back from ScoreInterface after the save above, not
            // now_time. The labels are cleared and SetStoryPreFinish runs on each call that sees
            // zero or below.
            Countdown_text.text = "";
            All_time_text.text  = "";

            // ゲーム終了処理開始
            ScoreInterface.SetStoryPreFinish();
        }
    }
    
    /// <summary>
    /// 残り時間の色合いの変化を管理
    /// </summary>
    /// <param name="now_time">現在の時間（秒）</param>
    void SetStoryCountDown(float now_time)
    {
        // The checks run from the lowest threshold up. For example, 20 gives red and 45 gives
        // yellow. Above 60 the last chosen tint is kept, so the color never returns to its
        // starting value here.
        if (TextInterface.GetNowTime(now_time) <= 30.0f)
        {
            Countdown_before_color = Countdown_red_color;
        }
        else if (TextInterface.GetNowTime(now_time) <= 60.0f)
        {
            Countdown_before_color = Countdown_yellow_color;
        }

        // The alarm sounds only when the chosen tint differs from the label's current color, so it
        // plays once on entering yellow and once on entering red.
        if (All_time_text.color != Countdown_before_color)
        {
            AudioInterface.SetUiClip(audioSource, "Alarm", 0.5f);

            All_time_text.color = Countdown_before_color;
        }
    }
}
