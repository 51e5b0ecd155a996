/*
 * Runs the pre-round countdown each time this object is enabled. A timer counts up in FixedUpdate,
 * and the label shows ceil(timelimit - time) through TextInterface. At zero the label shows GO and
 * the battle is marked as playing, and once the rounded count drops below zero the object disables
 * itself. SetSound plays a Count clip for each new label text and, on GO, starts round timing and
 * the BGM for the current play mode. On enable it also shows an extra drone object when the round,
 * gimmick and battle-mode checks all pass.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// ゲームカウントダウンやボスキャラクター登場演出を制御するクラス
/// </summary>
public class Canvas_UI_countdown : MonoBehaviour
{
    private AudioSource audioSource;

    /// <summary>
    /// カウントダウン時間の制限値
    /// </summary>
    [SerializeField]
    float timelimit = 3.0f;

	/// <summary>
	/// 追加オブジェクト
	/// </summary>
	[SerializeField]
	GameObject Add_drone_object;

	/// <summary>
	/// ボスキャラクター登場演出テキストオブジェクト
	/// </summary>
	[SerializeField]
	GameObject Add_text_object;

    /// <summary>
    /// カウントダウンテキスト
    /// </summary>
    [SerializeField]
    TMP_Text countdown_text;

    /// <summary>
    /// Seconds since this object was last enabled; OnEnable resets it.
    /// </summary>
    float time;

    /// <summary>
    /// コンポーネント初期化
    /// </summary>
    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// カウントダウン初期化処理
    /// </summary>
    private void OnEnable()
    {
        // 追加オブジェクトの描写を切り替え
        SetAddObject();
        
        // 時間計算をゼロに戻し、テキストを空にする
        time = 0;
        // The label is emptied so the previous run's GO doesn't show before the first fixed step.
        countdown_text.text = "";
    }

	void SetAddObject()
	{
        // 条件が現在の制限条件の時、追加オブジェクトを描写する
        if( ScoreInterface.IsRoundSpawnDrone() &&
            PlayerInterface.IsGimmickMode() &&
            PlayerInterface.IsPlayBattleMode() )
		{
            // Nothing in this class deactivates the drone object, so it stays on after it is
            // shown.
            Add_drone_object.SetActive(true);
        }
    }

    /// <summary>
    /// The last label text that triggered a sound; OnEnable does not reset it.
    /// </summary>
    string text_message;

    private void FixedUpdate()
    {
        // Unity reports the fixed timestep as Time.deltaTime inside FixedUpdate.
        time += Time.deltaTime;
        countdown_text.text = GetString();
        
        // With timelimit 3, a time of 0.1 gives ceil(2.9) = 3, a time of 2.5 gives 1, and any time
        // from 3 up to just under 4 gives 0. The battle flags are therefore set again on every
        // fixed step of that last second.
        if (GetCount() == 0.0f)
        {
	        countdown_text.text = "GO";

	        // ゲーム開始処理
	        ScoreInterface.SetBattleNow(true);
            ScoreInterface.SetBattleSceneNow(ScoreInterface.NOW_BATTLESCENE_MODE.Playing);
        }
        
        // With timelimit 3 this first holds once time reaches 4 and the count becomes -1, so GO
        // stays up for about one second.
        if (Mathf.Ceil(timelimit - time) < 0.0f)
        {
            gameObject.SetActive(false);
        }

        SetSound();
    }

    string GetString()
    {
        // TextInterface turns the rounded count into the text shown on the label.
        return TextInterface.GetStringBattleCountdownText(GetCount());
    }

    float GetCount()
    {
        return Mathf.Ceil(timelimit - time);
    }

    void SetSound()
    {
        // Only a new, non-empty text triggers a sound, so each digit and GO sound once even though
        // the label is rewritten every fixed step.
        if (text_message != countdown_text.text && countdown_text.text != "")
        {
            text_message = countdown_text.text;

            if (text_message == "GO")
            {
                AudioInterface.SetUiClip(audioSource, "Go", 0.8f);

                switch (PlayerInterface.GetPlayMode())
                {
                    case PlayerInterface.NOW_MODE.Battle:
                        // Round timing starts either way; the first round starts the battle BGM
                        // and later rounds restart it.
                        if ( ! ScoreInterface.IsRoundOverOne() )
                        {
                            // ラウンド開始時間の計測開始
                            TimeInterface.SetTimeRoundStart();

                            // BGM初期化
                            BGMInterface.SetBGMBattleStart();
                        }
                        else
                        {
                            // ラウンド開始時間の計測開始
                            TimeInterface.SetTimeRoundStart();

                            // BGM初期化
                            BGMInterface.SetBGMReStart();
                        }
                        break;

                    case PlayerInterface.NOW_MODE.Ending:
                        // ラウンド開始時間の計測開始
                        TimeInterface.SetTimeRoundStart();

                        // BGM初期化
                        BGMInterface.SetBGMStoryStart();
                        break;

                    case PlayerInterface.NOW_MODE.Story:
                        // ラウンド開始時間の計測開始
                        TimeInterface.SetTimeRoundStart();

                        // BGM初期化
                        BGMInterface.SetBGMStoryStart();

                        // The boss text is shown only in story mode when this check passes, and
                        // nothing here hides it again.
                        if( BattlePlayerInterface.IsStoryMultiAndBoss() )
                        {
                            // 条件が現在の制限条件の時、追加オブジェクトを描写する
                            Add_text_object.SetActive(true);
                        }
                        break;

                    case PlayerInterface.NOW_MODE.Survival:
                        // ラウンド開始時間の計測開始
                        TimeInterface.SetTimeRoundStart();

                        // BGM初期化
                        BGMInterface.SetBGMSurvivalStart("Start");
                        break;
                }
            }
            else
            {
                AudioInterface.SetUiClip(audioSource, "Count", 0.8f);
            }
        }
    }
}
