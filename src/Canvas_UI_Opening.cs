/*
 * Runs a round's opening banner. When enabled, it stops the round timer and fills the main and sub
 * text from TextInterface. Its Animator is turned on once SceneManagementInterface.IsSceneAnimator
 * turns false. SetNotEnable restores time at scale 1, starts the flow for the current play mode,
 * and then deactivates the object. Activating the object again runs OnEnable anew and stops the
 * timer again.
 */
using UnityEngine;
using TMPro;

public class Canvas_UI_Opening : MonoBehaviour
{
    AudioSource audioSource;
    Animator animator;

    // 表記するテキスト
    [SerializeField] private TMP_Text Main_text;
    [SerializeField] private TMP_Text Sub_text;

    /*引数/返り値なし
	★機能:コンポーネントの設定
    */
    void Awake()
    {
        // オーディオの初期化
        audioSource = this.GetComponent<AudioSource>();
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // This only ever enables the Animator, never disables it, so the banner waits for the
        // scene animation to finish before it plays.
        if (!SceneManagementInterface.IsSceneAnimator())
            animator.enabled = true;
    }

    /*引数/返り値なし
	★機能:有効化時の処理
    */
    void OnEnable()
    {
        // タイマーを停止する
        TimeInterface.SetTimeRoundStop();

        // テキストを変更
        SetRoundZeroText();
    }

    /*引数/返り値なし
	★機能:テキストを変更
    */
    void SetRoundZeroText()
    {
        // テキストを変更する
        Main_text.text = TextInterface.GetStringStageOpeningText();
        Sub_text.text = TextInterface.GetStringRoundOpeningText();
    }

    /*引数/返り値なし
	★機能:オーディオサウンドを鳴らす
    */
    public void SetAudioSound()
    {
        // オーディオ情報の更新
        AudioInterface.SetUiClip(audioSource, "Go",0.8f);
    }

    /*引数/返り値なし
	★機能:有効化解除時の処理
    */
    public void SetNotEnable()
    {
        // タイムを進める
        TimeInterface.SetTimeMove(1.0f);

        // Battle only runs the round-end check. Story, Ending and Survival start a countdown.
        // Tutorial, Collection, SurvivalShop and SurvivalEnding start the round timer directly,
        // and the battle-scene state is also set to Playing for Tutorial, Collection and
        // SurvivalShop. Any other mode only gets the time restore above.
        switch (PlayerInterface.GetPlayMode())
        {
            case PlayerInterface.NOW_MODE.Battle:
                // ラウンド終了判定の処理をする
                ScoreInterface.SetBattleRoundEndCheck();
                break;
            case PlayerInterface.NOW_MODE.Tutorial:
                // バトル判定を開始する
                ScoreInterface.SetBattleNow(true);
                // Bullet開始する
                ScoreInterface.SetBattleSceneNow(ScoreInterface.NOW_BATTLESCENE_MODE.Playing);
                // ラウンドタイマーを動かす
                TimeInterface.SetTimeRoundStart();
                break;
            case PlayerInterface.NOW_MODE.Story:
                // カウントを開始する
                ScoreInterface.SetBattleCountdownStart();
                break;
            // Ending starts the same countdown as Story and also records the ending achievement.
            case PlayerInterface.NOW_MODE.Ending:
                ScoreInterface.SetBattleCountdownStart();
                AchievementsInterface.SetAchievementEnding();
                break;
            case PlayerInterface.NOW_MODE.Collection:
                // ラウンドタイマーを動かす
                TimeInterface.SetTimeRoundStart();
                // Bullet開始する
                ScoreInterface.SetBattleSceneNow(ScoreInterface.NOW_BATTLESCENE_MODE.Playing);
                // BGM変更を開始する
                BGMInterface.SetBGMMenuStart();
                break;
            case PlayerInterface.NOW_MODE.Survival:
                ScoreInterface.SetBattleCountdownStart();
                break;
            case PlayerInterface.NOW_MODE.SurvivalShop:
                TimeInterface.SetTimeRoundStart();
                // Bullet開始する
                ScoreInterface.SetBattleSceneNow(ScoreInterface.NOW_BATTLESCENE_MODE.Playing);
                BGMInterface.SetBGMMenuStart();
                break;
            case PlayerInterface.NOW_MODE.SurvivalEnding:
                TimeInterface.SetTimeRoundStart();
                BGMInterface.SetBGMEndingStart();
                break;
        }

        // このオブジェクトを使わないようにする
        gameObject.SetActive(false);
    }



}
