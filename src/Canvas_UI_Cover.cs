/*
 * Shows a full-screen cover in two modes: a Special cover that stops game time and shows the
 * caller's text in a player colour, and a Finish cover that slows time and fades in the round
 * result. SetCoverMode fills the text and colour, sets the end_time countdown and records
 * cover_mode_now. FixedUpdate drives the Finish cover's alpha, repeated sound and countdown.
 * Update drives only the Special countdown, and only outside input fields and in match mode. When
 * end_time drops below zero, a ScoreInterface call closes the cover or finishes the round.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class Canvas_UI_Cover : MonoBehaviour
{
    // カバーの状態
    public enum NOW_COVER_MODE
    {
        Special,    // 語録
        Finish,     // フィニッシュ
    }

    // サウンド用オブジェクト
    private AudioSource audioSource;
    
    // 宣言：フォントの最大値、最小値
	private float max_fontSize = 820;
	/// <summary>
	/// OnEnable writes both bounds to the TMP text, so auto-sizing stays between 230 and 820.
	/// </summary>
	private float min_fontSize = 230;

    // ゲームオブジェクト
    [SerializeField] private TMP_Text Finish_text;
	[SerializeField] private Image Finish_image;

    // 今現在のモード
    public NOW_COVER_MODE cover_mode_now;

    // 今現在のスケール
    private float gray_scale = 0.0f;
    /// <summary>
    /// Lower bound on the Finish cover's alpha. With timeScale at 1, 1 - 1 = 0 is clamped up to
    /// 0.5, so the cover is already half visible at full speed.
    /// </summary>
    private float gray_scale_min = 0.5f;

    // サウンドを鳴らす間隔
    private float sound_time_limit = 0.1f;
    /// <summary>
    /// Seconds left until the next repeated sound. It is refilled by the Special setup and by
    /// SetSound, but not by the Finish setup, so a Finish cover starts from whatever value
    /// remained.
    /// </summary>
    private float sound_time = 0.0f;

    // 演出をしまう前の長さ
    private float end_time_finish_limit = 1f;
    /// <summary>
    /// Special cover lasts 0.75 s and counts down with unscaledDeltaTime, as game time is stopped
    /// while it shows.
    /// </summary>
    private float end_time_special_limit = 0.75f;
    /// <summary>
    /// One countdown shared by both modes. SetCoverMode sets it, and SetCoverEndSpecial or
    /// SetCoverEndFinish decrements it.
    /// </summary>
    private float end_time = 0.0f;

    /*引数/返り値なし
	★機能:コンポーネントの設定
    */
    void Awake()
    {
        // 各コンポーネント読み取り
        audioSource = this.GetComponent<AudioSource>();
    }

    /*引数/返り値なし
	★機能:有効化時の処理
    */
    void OnEnable()
    {
        // カバーのモードで処理を変更
        switch (cover_mode_now)
        {
            // Only the Special mode plays a clip on activation. The mode read here is whatever
            // cover_mode_now held at the moment the object was enabled.
            case NOW_COVER_MODE.Special:
                // サウンド初期化
                AudioInterface.SetUiClip(audioSource, "Mecha", 1.0f);
                break;
            case NOW_COVER_MODE.Finish:
                break;
        }

        // フォントサイズを変更するのを避ける
		Finish_text.fontSizeMax = max_fontSize;
		Finish_text.fontSizeMin = min_fontSize;
    }

    /*引数/返り値なし
	★機能:演出のモードを変更
	★引数1:カバーのモード指定
	★引数1:Id
	★引数1:表示する文章
    */
    public void SetCoverMode(NOW_COVER_MODE cover_mode, int ID = 0 , string text_string = null)
    {
        // オーディオがない場合は再度ゲット
        if (!audioSource)
            audioSource = GetComponent<AudioSource>();
        // カバーモードで処理
        switch (cover_mode)
        {
            case NOW_COVER_MODE.Special:
                // スペシャルカバーの処理
                if (cover_mode != NOW_COVER_MODE.Finish)
                {
                    // ゲームタイム停止
                    TimeInterface.SetSlowTimeStart("Special");
                    // 演出の時間を制限時間にする
                    end_time = end_time_special_limit;
                    // 今現在のモードを指定
                    cover_mode_now = cover_mode;
                    // テキストと背景色を変更するため指定
					Finish_image.color = PlayerInterface.GetPlayerColorBackArufa(ID);// カバーの色を設定
					// Each Special call overwrites the text and colour and refills end_time, so a
					// new Special restarts the 0.75 s cover.
					Finish_text.text = text_string;
                    // サウンドを鳴らす時間指定
                    sound_time = sound_time_limit;
                }
                break;
            // The Finish text and colour come from ScoreInterface rather than from the arguments,
            // so ID and text_string have no effect here.
            case NOW_COVER_MODE.Finish:
                // リミット終了時間を超えるラウンド終了時の演出
                TimeInterface.SetStorySlowlyTimeStart();
                // リザルトの文字を代入
                Finish_text.text = ScoreInterface.GetStringStoryFinishPlayerStatus();
                // リザルトの色を代入
                Finish_image.color = ScoreInterface.GetStoryFinishPlayerStatusColor();
                // 演出の時間を制限時間にする
                end_time = end_time_finish_limit;
                // 今現在のモードを指定
                cover_mode_now = cover_mode;
                break;
        }
    }

    /*引数/返り値なし
	★機能:演出の更新
    */
    void FixedUpdate()
    {
        // プレイヤーのステータスで処理を変更
        switch (cover_mode_now)
        {
            // Only Finish is advanced on the physics step. Special is handled in Update instead,
            // where its countdown uses real time.
            case NOW_COVER_MODE.Finish:
                // フィニッシュカバーの更新
                SetFinishCover();
                break;
        }
    }

    /*引数/返り値なし
	★機能:演出の終了更新
    */
    void Update()
    {
        // While NewControllInterface.IsInputField is true, the Special countdown does not advance.
        if (!NewControllInterface.IsInputField())
        {
            // プレイヤーのステータスで処理を変更
            switch (cover_mode_now)
            {
                // The Special countdown runs only while PlayerInterface.IsPlayMatchMode is true.
                // Otherwise end_time keeps its value and the cover stays open.
                case NOW_COVER_MODE.Special:
                    // スペシャルカバーの更新
                    if (PlayerInterface.IsPlayMatchMode())
                        SetCoverEndTime();
                    break;
            }
        }
    }

    /*引数/返り値なし
	★機能:スペシャルの演出処理
    */
    private void SetSpecialCover()
    {
    }

    /*引数/返り値なし
	★機能:フィニッシュの演出処理
    */
    private void SetFinishCover()
    {
        // グレースケールの値を算出
        gray_scale = Mathf.Clamp(1.0f - Time.timeScale,gray_scale_min,1);
        // 演出のイメージで代入
		Finish_text.color = new Color(Finish_text.color.r, Finish_text.color.g, Finish_text.color.b, gray_scale);
		// Both colours keep their RGB and take the clamped alpha. For example, timeScale 0.2 gives
		// 1 - 0.2 = 0.8, and as time slows toward 0 the cover becomes fully opaque.
		Finish_image.color = new Color(Finish_image.color.r, Finish_image.color.g, Finish_image.color.b, gray_scale);

        // The result string picks the sound. "FAILED" and "CLEAR" repeat a hit sound every 0.1 s,
        // and "TIMEUP" repeats an alarm every 10 s. Any other string plays nothing, but the end
        // countdown below still runs.
        switch (ScoreInterface.IsStoryFinishPlayerStatus())
        {
            case "FAILED":
                // サウンドを鳴らす間隔を算出
                SetSound();
                break;
            case "TIMEUP":
                // サウンドを鳴らす間隔を算出
                SetTimeupSound();
                break;
            case "CLEAR":
                SetSound();
                break;
        }
        
        // 演出終了処理の更新
        SetCoverEndTime();
    }

    /*引数/返り値なし
	★機能:演出のサウンド処理
    */
    private void SetSound()
    {
        // サウンドを鳴らす間隔を算出
        if(sound_time < 0.0f)
        {
            // ビームサイズで鳴らし方を変更
            AudioInterface.SetSoundHitSize(audioSource, ScoreInterface.GetStoryLastBulletSize(), gray_scale);
            // 時間をリセット
            sound_time = sound_time_limit;
        }else{
            // Inside FixedUpdate, Time.deltaTime is the fixed step scaled by timeScale, so the 0.1
            // s interval takes longer in real time as the game slows.
            sound_time -= Time.deltaTime;
        }
    }

    /*引数/返り値なし
	★機能:演出のサウンド処理
    */
    private void SetTimeupSound()
    {
        // サウンドを鳴らす間隔を算出
        if (sound_time < 0.0f)
        {
            // ビームサイズで鳴らし方を変更
            AudioInterface.SetUiClip(audioSource, "Alarm", 0.8f);
            // 時間をリセット
            sound_time = 10f;
        }
        else
        {
            // After each alarm, the 10 s refill means the next one sounds only after 10 s of
            // scaled time.
            sound_time -= Time.deltaTime;
        }
    }

    /*引数/返り値なし
	★機能:演出終了タイム処理の更新
    */
    private void SetCoverEndTime()
    {
        // カバーのモードで処理を変更
        switch (cover_mode_now)
        {
            case NOW_COVER_MODE.Special:
                // スペシャルカバーの終了処理の更新
                SetCoverEndSpecial();
                break;
            case NOW_COVER_MODE.Finish:
                // フィニッシュカバーの終了処理の更新
                SetCoverEndFinish();
                break;
        }
    }

    /*引数/返り値なし
	★機能:スペシャル演出処理の更新
    */
    private void SetCoverEndSpecial()
    {
        // タイマーが終わったら演出時間を終了する
        if (end_time < 0.0f)
        {
            // スペシャルを終了する
            ScoreInterface.SetCoverObjectSpecialClose();
        }
        else
        {
            // The frame's real time, as game time is stopped while the special cover shows.
            end_time -= Time.unscaledDeltaTime;
        }

    }

    /*引数/返り値なし
	★機能:フィニッシュ演出の処理の更新
    */
    private void SetCoverEndFinish()
    {
        // タイマーが終わったら演出時間を終了する
        if (end_time < 0.0f||TimeInterface.IsNormaled())
        {
            // The round ends when the 1 s countdown runs out or as soon as
            // TimeInterface.IsNormaled reports true, whichever comes first.
            ScoreInterface.SetStoryRoundFinish();
        }
        else
        {
            // This uses scaled time, so slowing the game stretches the Finish cover in real
            // seconds.
            end_time -= Time.deltaTime;
        }
    }

}
