/*
 * Runs the round result screen as a state machine stepped from Update on unscaled time. Start
 * waits, then Score grows one bar per player toward that player's score share, and the path splits
 * by play mode. Battle goes to WinnersScore, which adds one win block per winner for each
 * remaining loop_point, then to NextRound, which restores time and hides the object. Story, Ending
 * and SurvivalEnding stop at ScoreEnd and show the story select object. A survival win first runs
 * TimeBonus, then LifeBonus, on one extra bar. Bars are built once and reset on every OnEnable,
 * and the per-player lists share indexes.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Canvas_UI_round : MonoBehaviour
{
    //フェイズ
    public enum NOW_ROUND_MODE
    {
        /// <summary>
        /// Entered by SetDefault on every enable; SetStartPhase leaves it once the accumulated time
        /// passes timelimit_start.
        /// </summary>
        Start,
        Score,
        WinnersScore,
        NextRound,

        /// <summary>
        /// LifeBonus and TimeBonus are only entered in survival after a win, TimeBonus first, and
        /// both drive the single bonus bar.
        /// </summary>
        LifeBonus,
        TimeBonus,

        /// <summary>
        /// ScoreEnd has no case in Update, so phase handling stops here until something outside
        /// this class acts.
        /// </summary>
        ScoreEnd,
    }
    //今どのフェイズか
    public NOW_ROUND_MODE object_round_mode;
    /// <summary>
    /// Replaced in Awake by PlayerInterface.GetPlayMode(); the initial Battle value only holds
    /// before Awake.
    /// </summary>
    private PlayerInterface.NOW_MODE now_score_mode = PlayerInterface.NOW_MODE.Battle;
    [SerializeField]
    private TMP_Text Round_text;
    [SerializeField]
    private TMP_Text Round_sub_text;
    //リザルト終わるまでの時間
    private float timelimit_start = 0.5f;
    /// <summary>
    /// Time counted by GetTimeOver after every bar has finished, before the Score or bonus phase
    /// hands over.
    /// </summary>
    private float timelimit_score = 1f;
    //リザルトバーのオブジェクト
    [SerializeField]
    private GameObject Round_bar;
    //リザルトバーのオブジェクトの場所
    private GameObject score_object_space;
    //リザルトバーのスピード
    private float score_bar_max;
    /// <summary>
    /// Width added per tick. With score_bar_max 300 the default is 300 / (2 × 60) = 2.5, so an
    /// empty bar fills in 120 ticks. A lost story or survival round uses max / 30 instead, four
    /// times that step.
    /// </summary>
    private float score_bar_speed;
    //リザルトオブジェクトの数
    private List<float> score_bar_fill_floats = new List<float>();
    //決定バーの変数
    private List<RectTransform> bar_RectTransforms = new List<RectTransform>();
    //リザルト数字のテキスト
    private List<TMP_Text> Score_Texts = new List<TMP_Text>();
    //リザルトバーのオブジェクト
    private List<GameObject> Score_objects_bars = new List<GameObject>();
    /// <summary>
    /// One done flag per bar in the Score phase, reused as one flag per spawned win block in
    /// WinnersScore; IsAllRandomBoolTrue reads whichever set is current.
    /// </summary>
    private List<bool> Score_bar_bools = new List<bool>();
    //リザルトバーのスピード
    private float score_bar_speed_all = 2f;

    //勝者バーのオブジェクト
    [SerializeField]
    private GameObject winner_bar;
    //勝者バーのオブジェクト
    private List<GameObject> winner_object_bars = new List<GameObject>();
    //勝者バーのオブジェクトの場所
    private List<float> winner_object_bars_potision_x = new List<float>();
    //勝者バーのスピード
    private float winner_bar_fill_float;
    /// <summary>
    /// winner_bar_fill_float is the width of one win: with score_bar_max 300 and a win score of 3
    /// it is 100, and winner_bar_speed is 300 / 60 = 5 per tick, so a block fills in 20 ticks.
    /// </summary>
    private float winner_bar_speed;
    private float winner_bar_speed_all = 1f;

    //バトル_追加_勝者バーが生成される時間
    private float timelimit_Winner = 0.5f;
    /// <summary>
    /// Wait in NextRound before SetBattleScoreLoopEnd; like the other limits, it is measured in
    /// GetTimeOver's accumulated time.
    /// </summary>
    private float timelimit_End = 1f;
    //現在の回転数
    private int loop_point;
    /// <summary>
    /// Holds only the win blocks spawned for the current loop_point; it is cleared on each spawn,
    /// while older blocks stay under the winner images.
    /// </summary>
    private List<RectTransform> winner_block_RectTransforms_now = new List<RectTransform>();

    //オーディオ
    private AudioSource audioSource;
    //生成したオブジェクト
    private List<GameObject> Score_objects = new List<GameObject>();

    //update関係
    private float update_time_limit = 0.02f;
    /// <summary>
    /// Phases advance only once per 0.02 s of real time, not once per frame, as game time is
    /// stopped during the result.
    /// </summary>
    private float update_time = 0.02f;

    //追加ルールボーナススコア部分
    private float time;

    /// <summary>
    /// Only looked up in story, survival or ending modes, and SetStoryScoreEnd activates it.
    /// </summary>
    private GameObject Story_select_object;
    private GameObject Bonus_object_bar;

    //サバイバルのボーナスのバーの長さ
    private float Bonus_bar_fill_float;

    //サバイバルのボーナスのバーのレクトトランスフォーム
    private RectTransform Bonus_bar_RectTransform;
    private TMP_Text Bonus_Text;

    /// <summary>
    /// Set once the bonus bar reaches its target, so the Go sound and the final text fire a single
    /// time per bonus phase.
    /// </summary>
    private bool Bonus_max;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();

        now_score_mode = PlayerInterface.GetPlayMode();
    }
    private void OnEnable()
    {
        //いろいろセットする
        SetDefault();
    }
    //いろいろセットする
    private void SetDefault()
    {
        // The bars and lookups are built only on the first enable; later enables reuse them and
        // only reset sizes and texts.
        if (Score_objects.Count == 0)
        {
            SetDefaultScoreObject();
        }

        AudioInterface.SetUiClip(audioSource, "End", 0.8f);
        //リザルト中に動かなくする
        TimeInterface.SetTimeRoundStop();
        // Counts how many win-block passes WinnersScore plays: each pass spawns blocks for index
        // loop_point - 1 and then decrements.
        loop_point = PlayerInterface.GetPlayerOneRoundMaxScore();
        object_round_mode = NOW_ROUND_MODE.Start;
        //リザルト数字の取得
        ScoreInterface.SetBattleWinWinnerPlayer();
        // SetBattleWinWinnerPlayer runs first, so the score percents read here belong to this
        // round.
        SetScoreDefault();
        // Mode-specific work here may replace score_bar_speed, save survival data or stop the BGM.
        SetDefaultOthermode();
        SetTextDefault();
    }
    private void SetDefaultScoreObject()
    {
        //リザルトのバーの箱を探す
        foreach (Transform item in gameObject.transform)
        {
            // score_object_space must be found before SetScoreBarDefault, which parents every new
            // bar to it.
            if (item.gameObject.name == "score result")
            {
                score_object_space = item.gameObject;
            }

            if (PlayerInterface.GetStoryModeNow()
                || PlayerInterface.IsPlaySurvivalMode()
                || PlayerInterface.IsPlayEndingMode()
                )
            {
                if (item.gameObject.name == "Story_Select_Object")
                {
                    Story_select_object = item.gameObject;
                    Story_select_object.SetActive(false);
                }
            }
        }

        //リザルトのバーのオブジェクトを作る
        SetScoreBarDefault();

        //リザルトのバーのスピードの設定
        score_bar_speed = score_bar_max / (score_bar_speed_all * 60f);

        // score_bar_max is only known after SetScoreBarDefault reads the prefab bar width, so both
        // speeds and the per-win width are derived after it.
        winner_bar_fill_float = score_bar_max / ScoreInterface.GetWinScore();
        winner_bar_speed = score_bar_max / (winner_bar_speed_all * 60f);

        // The bonus bar is only created when this first enable is a survival win; the bonus phases
        // rely on it.
        if(PlayerInterface.IsPlaySurvivalMode()
            && ScoreInterface.IsStoryFinishPlayerWin()
            )
        {
            SetBonusBarDefault();
        }
    }
    //モードごとの追加処理
    private void SetDefaultOthermode()
    {
        switch (now_score_mode)
        {
            default:
                break;
            // A lost story round divides by 15 instead of 60, so each tick adds four times as much
            // width and the bars finish sooner.
            case PlayerInterface.NOW_MODE.Story:

                //プレイヤーがプレイヤーの時にならないなら
                if (!ScoreInterface.IsStoryFinishPlayerWin())
                {
                    //リザルトのバースピードを下げる
                    score_bar_speed = score_bar_max / (score_bar_speed_all * 15f);
                }
                break;

            case PlayerInterface.NOW_MODE.Survival:

                // The survival case is chosen from the mode read in Awake, while the play-time
                // save is further gated on IsPlaySurvivalMode.
                if (PlayerInterface.IsPlaySurvivalMode())
                {
                    //セーブデータの経過時間を保存
                    SurvivalStageInterface.SetSurvivalSavePlayTime();
                }

                //プレイヤーがプレイヤーの時にならないなら
                if (!ScoreInterface.IsStoryFinishPlayerWin())
                {
                    //リザルトのバースピードを下げる
                    score_bar_speed = score_bar_max / (score_bar_speed_all * 15f);
                }
                else
                {
                    //追加ルールのスコアアップー
                    SetSurvivalScoreUp();
                }
                break;

            case PlayerInterface.NOW_MODE.Battle:
            case PlayerInterface.NOW_MODE.Ending:
            case PlayerInterface.NOW_MODE.SurvivalEnding:

                // These modes stop the background music as the result starts; Tutorial, Collection
                // and SurvivalShop do nothing.
                BGMInterface.SetBGMStop();
                break;

            case PlayerInterface.NOW_MODE.Tutorial:
            case PlayerInterface.NOW_MODE.Collection:
            case PlayerInterface.NOW_MODE.SurvivalShop:
                //なんもしない
                break;
        }
    }
    //テキストのセット
    private void SetTextDefault()
    {
        Round_text.text = TextInterface.GetStringRoundText();
        Round_sub_text.text = TextInterface.GetSubStringRoundGoalText();
    }

    private void Update()
    {
        // While an input field is active nothing advances, including the tick countdown.
        if (NewControllInterface.IsInputField())
        {
            return;
        }

        //update時間
        update_time -= Time.unscaledDeltaTime;

        //update時間リミット
        if (update_time < 0f)
        {
            // Each tick calls at most one phase handler; a handler that changes phase lets the new
            // phase start on the next tick.
            switch (object_round_mode)
            {
                case NOW_ROUND_MODE.Start:
                    //リザルトのバーの出現セット
                    SetStartPhase();
                    break;
                case NOW_ROUND_MODE.Score:
                    //リザルトのバーの出現処理
                    SetScorePhaseScoreBar();
                    break;
                case NOW_ROUND_MODE.LifeBonus:
                case NOW_ROUND_MODE.TimeBonus:
                    //サバイバルのボーナス加算の出現処理
                    SetScorePhaseBonusBar();
                    break;
                case NOW_ROUND_MODE.WinnersScore:
                    //リザルトの勝ったバーの出現セット
                    SetWinnersPhase();
                    break;
                case NOW_ROUND_MODE.NextRound:
                    //次のラウンドに向かう
                    SetEndPhase();
                    break;
            }

            //時間リセット
            update_time = update_time_limit;
        }



    }

    private void FixedUpdate()
    {
    }

    //リザルトのバーの出現セット
    private void SetStartPhase()
    {
        //どれくらい出現が経過したか
        if (GetTimeOver(timelimit_start))
        {
            // Go plays once as the Start wait ends, whatever phase follows.
            AudioInterface.SetUiClip(audioSource, "Go", 0.8f);

            //今のモードがサバイバルだったら
            if (now_score_mode == PlayerInterface.NOW_MODE.Survival)
            {
                //タイムアップならリザルトフェイズ
                if (!ScoreInterface.IsStoryFinishPlayerWin())
                {
                    //今のフェイズを変更
                    SetPhaseChange(NOW_ROUND_MODE.Score);
                    return;
                }

                //今のフェイズを変更
                SetPhaseChange(NOW_ROUND_MODE.TimeBonus);
                // SetBonusDefault must follow the phase change, as its text and its bar target
                // switch on object_round_mode.
                SetBonusDefault();
            }
            else
            {
                //今のフェイズを変更
                SetPhaseChange(NOW_ROUND_MODE.Score);
            }
        }
    }
    //リザルトのバーのデフォルト処理
    private void SetScoreBarDefault()
    {
        //キャラの数だけ生成
        for (int player_count = 0; player_count < PlayerInterface.GetPlayerNumbers(); player_count++)
        {
            //リザルトのバーを生成
            GameObject resultbar = Instantiate(Round_bar, score_object_space.transform);
            // Every list filled in this loop gains one entry per player when the prefab has one
            // child of each name, so index m means player m.
            Score_objects.Add(resultbar);
            resultbar.transform.localPosition = ScoreInterface.GetUINumbersPositionVertical(resultbar, player_count, PlayerInterface.GetPlayerNumbers());

            //生成したオブジェクトの子要素を全て探し出す
            foreach (Transform item in resultbar.transform)
            {
                //キャラ番号
                if (item.gameObject.name == "player Text")
                {
                    item.gameObject.GetComponent<TMP_Text>().text = (player_count + 1).ToString() + "P";
                    item.gameObject.GetComponent<TMP_Text>().color = PlayerInterface.GetPlayerColor(player_count);
                }

                //背景
                if (item.gameObject.name == "Score Image bar")
                {
                    item.gameObject.GetComponent<UnityEngine.UI.Image>().color = PlayerInterface.GetPlayerColor(player_count);
                    item.gameObject.SetActive(true);
                    Score_objects_bars.Add(item.gameObject);

                    RectTransform rect_item = item.GetComponent<RectTransform>();
                    bar_RectTransforms.Add(rect_item);
                    // Each pass overwrites score_bar_max with the bar's width; every bar comes
                    // from the same prefab.
                    score_bar_max = item.gameObject.GetComponent<RectTransform>().sizeDelta.x;
                    score_bar_fill_floats.Add(score_bar_max);

                    foreach (Transform text_parents in item.transform)
                    {
                        //点数
                        if (text_parents.gameObject.name == "score Text")
                        {
                            Score_Texts.Add(text_parents.gameObject.GetComponent<TMP_Text>());
                        }
                    }
                }
                //勝利画像の格納
                if (item.gameObject.name == "Winner Image main")
                {
                    winner_object_bars.Add(item.gameObject);
                }
            }
            // One offset per player, filled in later by SetBrockSpawn.
            winner_object_bars_potision_x.Add(0f);
        }
    }
    //リザルトのバーのデフォルト挙動(生成後に再設定)
    private void SetScoreDefault()
    {
        // Rebuilt here because WinnersScore replaces the list with per-block flags.
        Score_bar_bools.Clear();
        for (int m = 0; m < bar_RectTransforms.Count; m++)
        {
            SetBarSizeReset(bar_RectTransforms[m]);
            // The width target is the player's score share of the full bar: 0.4 with a 300 wide
            // bar gives 120.
            score_bar_fill_floats[m] = score_bar_max * ScoreInterface.GetScorePercent(m);

            Score_bar_bools.Add(false);
        }

        // Player bars are shown and winner images hidden; SetWinnersScoreDefault swaps these
        // later.
        SetScoreBarActive(Score_objects_bars, true);
        SetScoreBarActive(winner_object_bars, false);
    }
    //リザルトのバーの出現処理
    private void SetScorePhaseScoreBar()
    {
        for (int m = 0; m < bar_RectTransforms.Count; m++)
        {
            //リザルトのバーが指定した位置まで来ていないなら
            if (!IsBarMax(bar_RectTransforms[m], score_bar_fill_floats[m]))
            {
                //リザルトのバーが指定した位置まで動かす
                SetBarSizeUp(bar_RectTransforms[m], score_bar_speed);
                // Random points flicker each tick while the bar grows; the bar can pass its target
                // by up to one step.
                Score_Texts[m].text = TextInterface.GetRandomPointText();
            }
            else
            {
                //リザルトのバーが指定した位置まで来ていないなら
                if (!Score_bar_bools[m])
                {
                    // On the first tick at or past the target, Count plays once and the real score
                    // is shown.
                    AudioInterface.SetUiClip(audioSource, "Count", 0.8f);

                    //動いた証
                    Score_bar_bools[m] = true;
                    Score_Texts[m].text = TextInterface.GetStringScoreText(m);
                }
            }
        }

        //リザルトのバーの動きが全て終わり、かつ
        //フェイズ変更時間が終わったら
        if (IsAllRandomBoolTrue()
            && GetTimeOver(timelimit_score))
        {
            // Because of the short-circuit, GetTimeOver only accumulates once every bar is done,
            // so the timelimit_score wait starts then and not at phase entry.
            SetScoreNextPhaseOthermode();
        }
    }
    private void SetScoreBarActive(List<GameObject> bars_gameObjects, bool active_bool)
    {
        for (int i = 0; i < bars_gameObjects.Count; i++)
        {
            bars_gameObjects[i].SetActive(active_bool);
        }
    }
    private void SetScoreNextPhaseOthermode()
    {
        switch (now_score_mode)
        {
            default:
                break;
            case PlayerInterface.NOW_MODE.Story:

                SetStoryScoreEnd();
                break;

            case PlayerInterface.NOW_MODE.Ending:

                SetSeccondEndingText();

                SetStoryScoreEnd();
                break;

            case PlayerInterface.NOW_MODE.Battle:

                SetPhaseChange(NOW_ROUND_MODE.WinnersScore);
                SetWinnersScoreDefault();
                break;

            case PlayerInterface.NOW_MODE.Survival:

                // Survival chains three hand-overs through this one method: TimeBonus to
                // LifeBonus, LifeBonus to Score, and Score to ScoreEnd.
                switch (object_round_mode)
                {
                    case NOW_ROUND_MODE.Score:

                        SetSurvivalEndingText();
                        SetStoryScoreEnd();
                        break;

                    case NOW_ROUND_MODE.TimeBonus:
                        SetPhaseChange(NOW_ROUND_MODE.LifeBonus);
                        SetBonusDefault();
                        break;

                    case NOW_ROUND_MODE.LifeBonus:

                        //今のフェイズを変更
                        SetPhaseChange(NOW_ROUND_MODE.Score);
                        // Leaving LifeBonus restores the round texts and the player bars, reset to
                        // zero width, and hides the bonus bar.
                        SetTextDefault();
                        SetScoreDefault();

                        Bonus_object_bar.SetActive(false);
                        break;

                    default:
                        //現状なにもしない
                        break;
                }
                break;

            case PlayerInterface.NOW_MODE.SurvivalEnding:

                SetStoryScoreEnd();
                break;

            case PlayerInterface.NOW_MODE.Tutorial:
            case PlayerInterface.NOW_MODE.Collection:
            case PlayerInterface.NOW_MODE.SurvivalShop:
                break;
        }
    }
    private void SetStoryScoreEnd()
    {
        //今のフェイズを変更
        SetPhaseChange(NOW_ROUND_MODE.ScoreEnd);
        // ScoreEnd stops phase handling in Update, and the story select object is shown.
        Story_select_object.SetActive(true);
    }
    //3回目用のエンディングのグレイのシーンのテキストを取得
    private void SetSeccondEndingText()
    {
        // Used only on the Ending path: the round text and the saved ending score both come from
        // the battle damage list.
        Round_text.text = TextInterface.GetStringEndingRoundAfterText(ScoreInterface.GetBattleAllDamageList());
        //エンディングのスコアをセーブデータに保存する
        SaveDataInterface.SetEndingScoreData(TextInterface.GetEndingKeyScoreDataNow(), ScoreInterface.GetBattleAllDamageList());
    }
    //リザルトの勝ったバーのデフォルト処理
    private void SetWinnersScoreDefault()
    {
        // Hides the player score bars and shows the per-player winner images that the win blocks
        // are parented to.
        SetScoreBarActive(Score_objects_bars, false);
        SetScoreBarActive(winner_object_bars, true);

        AudioInterface.SetUiClip(audioSource, "Count", 0.8f);

        //勝ったブロックを生成
        SetBrockSpawn();
        //テキストのセット
        SetSeccondText();
    }
    private void SetSeccondText()
    {
        Round_sub_text.text = TextInterface.GetSubStringRoundWinnerText();
    }
    private void SetOverText()
    {
        Round_sub_text.text = TextInterface.GetSubStringRoundWinnerOverText();
    }
    //リザルトの勝ったバーの出現処理
    private void SetWinnersPhase()
    {
        //勝ったブロックを生成した分だけループ
        for (int m = 0; m < winner_block_RectTransforms_now.Count; m++)
        {
            //リザルトのバーが指定した位置まで来ていないなら
            if (IsBarMax(winner_block_RectTransforms_now[m], winner_bar_fill_float - winner_bar_speed / 2f))
            {
                // The threshold is half a step under the per-win width, so float drift cannot
                // demand an extra step. With width 100 and speed 5, the block stops after 20 steps
                // at 100, because 95 is below 97.5.
                Score_bar_bools[m] = true;
            }
            else
            {
                SetBarSizeUp(winner_block_RectTransforms_now[m], winner_bar_speed);
            }
        }

        //リザルトのバーの動きが全て終わり、かつ
        //フェイズ変更時間が終わったら
        if (IsAllRandomBoolTrue()
            && GetTimeOver(timelimit_Winner))
        {
            // time is cleared before SetBrockNext so the next batch of blocks gets a fresh
            // timelimit_Winner wait.
            time = 0f;
            SetBrockNext();
        }
    }
    //勝ったブロックを生成
    private void SetBrockSpawn()
    {
        //リストを空にする
        winner_block_RectTransforms_now.Clear();
        Score_bar_bools.Clear();

        // Offsets come from the win counts before SetBattleWinScorePlus adds this pass. A player
        // with 2 wins at 100 per win gets x + 200, right after their existing blocks.
        for (int m = 0; m < ScoreInterface.GetPlayerWinScore().Count; m++)
        {
            winner_object_bars_potision_x[m] = winner_bar_fill_float * ScoreInterface.GetPlayerWinScore()[m];
        }

        #region 勝ったバーの生成
        //勝者の数だけ生成
        ScoreInterface.SetBattleWinScorePlus(loop_point - 1);
        // One block per winner at index loop_point - 1, parented to that player's winner image;
        // each adds a false flag that SetWinnersPhase sets once the block fills.
        foreach (int m in ScoreInterface.GetBattleWinnerList(loop_point - 1))
        {
            GameObject winner_block_now = Instantiate(winner_bar, winner_object_bars[m].transform);
            winner_block_RectTransforms_now.Add(winner_block_now.GetComponent<RectTransform>());
            Score_bar_bools.Add(false);

            winner_block_now.GetComponent<UnityEngine.UI.Image>().color = ScoreInterface.GetBattleWinnerColorNumber(loop_point);

            // Starts at zero width and is moved right by the player's offset, so it grows from the
            // end of the earlier blocks.
            SetBarSizeReset(winner_block_now.GetComponent<RectTransform>());
            //生成したブロックを騙す
            winner_block_now.GetComponent<RectTransform>().localPosition = new Vector3(winner_block_now.GetComponent<RectTransform>().localPosition.x
                + winner_object_bars_potision_x[m],
                winner_block_now.GetComponent<RectTransform>().localPosition.y,
                winner_block_now.GetComponent<RectTransform>().localPosition.z);
        }
        #endregion
    }
    //次はない
    private void SetBrockNext()
    {
        // Starting from 3, blocks spawn for indexes 2, then 1, then 0, and the decrement that
        // reaches 0 goes to NextRound.
        loop_point--;

        //0になるまで回転
        if (loop_point > 0)
        {
            AudioInterface.SetUiClip(audioSource, "Count", 0.8f);

            // Only the sub text changes when the win score is over; the blocks still spawn.
            if (ScoreInterface.IsBattleWinScoreOver())
            {
                SetOverText();
            }

            SetBrockSpawn();
        }
        //ループ回数を超えてしまったら終わり
        else
        {
            AudioInterface.SetUiClip(audioSource, "Go", 0.8f);

            SetPhaseChange(NOW_ROUND_MODE.NextRound);
        }
    }
    //次のラウンドに行く処理 
    private void SetEndPhase()
    {
        // Runs SetBattleScoreLoopEnd once the timelimit_End wait has accumulated.
        if (GetTimeOver(timelimit_End))
        {
            time = 0f;
            SetBattleScoreLoopEnd();
        }
    }

    //追加ルールサバイバルのボーナス系バー
    private void SetBonusBarDefault()
    {
        // An extra bar beside the player bars, built from the same prefab and reused by both bonus
        // phases.
        Bonus_object_bar = Instantiate(Round_bar, score_object_space.transform);

        Bonus_bar_fill_float = 0f;

        //生成したオブジェクトの子要素を全て探し出す
        foreach (Transform item in Bonus_object_bar.transform)
        {
            //キャラ番号
            if (item.gameObject.name == "player Text")
            {
                item.gameObject.GetComponent<TMP_Text>().text = "";
            }

            //背景
            if (item.gameObject.name == "Score Image bar")
            {
                // It has no player label and takes player one's color.
                item.gameObject.GetComponent<UnityEngine.UI.Image>().color = PlayerInterface.GetPlayerColor(0);
                item.gameObject.SetActive(true);

                Bonus_bar_RectTransform = item.GetComponent<RectTransform>();

                foreach (Transform text_parents in item.transform)
                {
                    //点数
                    if (text_parents.gameObject.name == "score Text")
                    {
                        Bonus_Text = text_parents.gameObject.GetComponent<TMP_Text>();

                    }
                }
            }
            //ランクの月
            if (item.gameObject.name == "Winner Image main")
            {
                item.gameObject.SetActive(true);
            }
        }

        // This first call runs before any bonus phase is set, so no bonus text is written;
        // SetStartPhase calls it again after the phase change.
        SetBonusDefault();
    }
    //リザルトのバーのデフォルト処理(生成後に再設定)
    private void SetBonusDefault()
    {
        SetBonusDefaultText();

        SetBarSizeReset(Bonus_bar_RectTransform);

        //ランク%をバーの長さに変換
        Bonus_bar_fill_float = score_bar_max * GetBonusPercent();

        // Clears the done flag so the new bonus phase plays its sound and final text again.
        Bonus_max = false;

        //このモードでは必要ないので
        SetScoreBarActive(Score_objects_bars, false);
        SetScoreBarActive(winner_object_bars, false);

        Bonus_object_bar.SetActive(true);
    }
    //サバイバルのテキスト一旦保留
    private void SetBonusDefaultText()
    {
        // Prepends the round text to the bonus heading; other phases leave the texts unchanged.
        switch (object_round_mode)
        {
            default:
                break;
            case NOW_ROUND_MODE.LifeBonus:

                Round_text.text = TextInterface.GetStringRoundText() + "\n" + TextInterface.GetBattleSceneTextName("SurvivalScoreLifeBonusText");
                Round_sub_text.text = TextInterface.GetBattleSceneTextName("SurvivalScoreLifeBonusGoalText");
                break;

            case NOW_ROUND_MODE.TimeBonus:
                Round_text.text = TextInterface.GetStringRoundText() + "\n" + TextInterface.GetBattleSceneTextName("SurvivalScoreTimeBonusText");
                Round_sub_text.text = TextInterface.GetBattleSceneTextName("SurvivalScoreTimeBonusGoalText");
                break;
        }
    }
    //サバイバルのボーナス加算と残機ボーナス加算の出現処理
    private void SetScorePhaseBonusBar()
    {
        //リザルトのバーが指定した位置まで来ていないなら
        if (!IsBarMax(Bonus_bar_RectTransform, Bonus_bar_fill_float))
        {
            //リザルトのバーが指定した位置まで動かす
            SetBarSizeUp(Bonus_bar_RectTransform, score_bar_speed);
            // Same growth as the score bars at score_bar_speed, with random bonus text shown while
            // growing.
            SetScorePhaseBonusRandomText();
        }
        else
        {
            //リザルトのバーが指定した位置まで来ていないなら
            if (!Bonus_max)
            {
                AudioInterface.SetUiClip(audioSource, "Go", 0.8f);

                //動いた証
                Bonus_max = true;
                SetScorePhaseBonusText();
            }
        }

        //リザルトのバーの動きが全て終わり、かつ
        //フェイズ変更時間が終わったら
        if (Bonus_max && GetTimeOver(timelimit_score))
        {
            // As in the Score phase, the wait only counts after Bonus_max is set, because && skips
            // GetTimeOver until then.
            SetScoreNextPhaseOthermode();
        }
    }

    private void SetScorePhaseBonusRandomText()
    {
        switch (object_round_mode)
        {
            default:
                break;
            case NOW_ROUND_MODE.LifeBonus:
                Bonus_Text.text = SurvivalStageInterface.GetRandomLifeBonusText();
                break;
            case NOW_ROUND_MODE.TimeBonus:
                Bonus_Text.text = SurvivalStageInterface.GetRandomTimeBonusText();
                break;
        }
    }
    private void SetScorePhaseBonusText()
    {
        switch (object_round_mode)
        {
            default:
                break;
            case NOW_ROUND_MODE.LifeBonus:
                Bonus_Text.text = SurvivalStageInterface.GetSurvivalLifeBonusPercentText();
                break;
            case NOW_ROUND_MODE.TimeBonus:
                Bonus_Text.text = SurvivalStageInterface.GetSurvivalTimeBonusPercentText();
                break;
        }
    }
    private float GetBonusPercent()
    {
        switch (object_round_mode)
        {
            // TimeBonus always fills the whole bar.
            case NOW_ROUND_MODE.TimeBonus:
                return 1f;
            default:
            case NOW_ROUND_MODE.LifeBonus:
                // A life bonus under 0.01 is drawn as 0.1 of the bar, for example 30 of 300, so it
                // stays visible; any other phase also takes this branch.
                if(SurvivalStageInterface.GetSurvivalLifeBonusPercent() < 0.01f)
                {
                    return 0.1f;
                }

                return SurvivalStageInterface.GetSurvivalLifeBonusPercent();
        }
    }
    //ステージの償還判定
    private void SetSurvivalEndingText()
    {
        // Round text for the survival step from Score to ScoreEnd, built from the battle damage
        // list.
        Round_text.text = TextInterface.GetStringSurvivalAfterText(ScoreInterface.GetBattleAllDamageList());
    }
    //アチーブメント用
    private void SetSurvivalScoreUp()
    {
        //ステージ終了時に行う処理
        SurvivalStageInterface.SetSurvivalBossRemove();
        // Runs once per enable on a survival win, before any bar moves.
        SurvivalStageInterface.SetSurvivalStageClear();
        SurvivalStageInterface.SetSurvivalTimeScoreUp();
        SurvivalStageInterface.SetSurvivalLifeScoreUp();

        //全てクリアしていないなら
        if (!SurvivalStageInterface.IsAllClearedStage())
        {
            // Shop data and the remaining score are saved only while some stage is still
            // uncleared.
            SurvivalShopInterface.SetSurvivalShopAllData();
            SurvivalStageInterface.SetSurvivalSaveRemainScore();
        }

        // The achievement check gets the robot count and whether an item was used or a death
        // happened.
        AchievementsInterface.SetAchievementSurvival(SurvivalStageInterface.GetSurvivalRobotCount(), SurvivalStageInterface.IsSurvivalItemUse(), SurvivalStageInterface.IsSurvivalDeath());
    }
    #region 便利関数

    //全ての％が100%になっているか
    private bool IsAllRandomBoolTrue()
    {
        // An empty list counts as all done, so a pass with no winners moves on as soon as the wait
        // passes.
        int count = 0;
        for (int m = 0; m < Score_bar_bools.Count; m++)
        {
            if (Score_bar_bools[m])
            {
                count++;
            }
        }


        if (count != Score_bar_bools.Count)
        {
            return false;
        }

        return true;
    }
    //指定した時間経過しているか
    private bool GetTimeOver(float limittime)
    {
        // Adds Time.fixedDeltaTime per call, not real elapsed time, and only while a caller polls
        // it, so each limit counts steps of that size.
        time += Time.fixedDeltaTime;

        if (time > limittime)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    //フェイズの変更
    private void SetPhaseChange(NOW_ROUND_MODE next_mode)
    {
        // Every phase change resets the shared timer so the next wait starts from zero.
        time = 0f;
        object_round_mode = next_mode;
    }
    //リザルトのバーの%が指定した数値まで行っているかどうか
    private bool IsBarMax(RectTransform object_rectTransform, float limit)
    {
        // The limit counts as reached at or past it, so a bar that overshoots still counts as
        // done.
        if (object_rectTransform.sizeDelta.x >= limit)
        {
            return true;
        }

        return false;
    }
    //リザルトのバーの%をリセットする
    private void SetBarSizeReset(RectTransform object_rectTransform)
    {
        object_rectTransform.sizeDelta = new Vector2(0f, object_rectTransform.sizeDelta.y);
    }
    //リザルトのバーの%を指定した分だけ増やす
    private void SetBarSizeUp(RectTransform object_rectTransform, float spd)
    {
        // Only the width changes; the height keeps the prefab value.
        object_rectTransform.sizeDelta = new Vector2(object_rectTransform.sizeDelta.x + spd, object_rectTransform.sizeDelta.y);
    }
    #endregion

    public void SetBattleScoreLoopEnd()
    {
        // Restores the game time stopped in SetDefault, runs the round end check, then
        // deactivates; the next enable replays SetDefault on the kept bars.
        TimeInterface.SetTimeMove(1f);
        ScoreInterface.SetBattleRoundEndCheck();
        gameObject.SetActive(false);
    }

}
