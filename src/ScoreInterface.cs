/*
 * Keeps the shared, static score and life state for every play mode and turns it into UI layout.
 * In versus-style modes, bullet hits add to per-player damage lists; at round end
 * SetBattleWinWinnerPlayer ranks players by damage into groups, SetBattleWinScorePlus gives points
 * to one group, and SetBattleRoundEndCheck either starts the next round or shows the final result.
 * In story and survival modes, hits instead drain an enemy life pool and a per-player life list,
 * and these decide the finish status and the bar geometry. Awake must run first: it sets instance
 * and finds the canvas panels that the static methods show and hide. SetScoreDefault then resets
 * state for the current mode.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Entity_EnemyParameterList;

/// <summary>
/// A MonoBehaviour whose data lives almost entirely in static fields, so the scene's one instance
/// is reached through instance and every static member is shared.
/// </summary>
public class ScoreInterface : MonoBehaviour
{

    /// <summary>
    /// Set in Awake; each static method that reads the serialized lists or canvasBattleInterface
    /// goes through it, so calling one before Awake runs throws a NullReferenceException.
    /// </summary>
    public static ScoreInterface instance;

    [SerializeField]
    private Entity_EnemyList entity_EnemyList;

    [SerializeField]
    private Entity_EnemyParameterList enemyParameterList;

    /// <summary>
    /// Searched by GetEntityAllEnemyList, which copies matching rows out of every sheet.
    /// </summary>
    [SerializeField]
    private Entity_EnemyAllPatterm enemyParameterAllList;

    /// <summary>
    /// Holds both the sheet and Mobsheet collections that GetEnemyShootingSheet searches, in that
    /// order.
    /// </summary>
    [SerializeField]
    private Enemy_Shooting_list enemy_Shooting_list;

    //勝利条件までのラウンド数
    private static int round = 0;

    //撃沈勝ち
    private static int limit_winscore = 3;

    //撃沈勝ち
    private static Dictionary<int, float> player_win_score = new Dictionary<int, float>();

    //プレイヤー番号,撃墜でのインデックス/プレイヤーナンバー
    private static Dictionary<int, List<int>> player_winner_player = new Dictionary<int, List<int>>();

    //撃墜でのダメージ君
    private static List<float> player_winner_damages = new List<float>();

    //ダメージ初期設定
    [HideInInspector]
    public static readonly float damage_default = 5.0f;

    //ダメージ表示制限
    private static float traning_damage_limit = 100.0f;

    /// <summary>
    /// Fraction of the damage bar width that the lagging bar edge moves per
    /// SetBattleSliderBeforePositionMoving call; a 500-wide bar moves 1 unit per call.
    /// </summary>
    private static float SliderBefore_moving_speed = 0.002f;

    //制限時間
    private static float Battle_time_limit = 60.0f;
    /// <summary>
    /// Returned by GetFloatBattleTimeLimit for Ending and SurvivalEnding; every other mode uses
    /// Battle_time_limit, which has the same 60 seconds.
    /// </summary>
    private static float Ending_time_limit = 60.0f;
    /// <summary>
    /// Read only by GetFloatStoryTimeNow, which counts down from it using Story_time.
    /// </summary>
    private static float Story_time_limit = 600.0f;

    //敵体力
    private static float Story_Enemy_life = 26;
    /// <summary>
    /// Set by SetScoreDefaultStoryOnly or SetScoreDefaultSurvivalNext; it also caps the total
    /// damage credited to players in SetStoryAddDamageList.
    /// </summary>
    private static float Story_Enemy_life_max;
    [SerializeField]
    private static float Story_Enemy_life_now;
    //プレイヤー体力全体
    private static float Story_Player_All_life_max;
    /// <summary>
    /// Holds the rounded sum of player_life_list, written by SetFloatDefaultNowAllLife, which this
    /// class calls again after it changes that list.
    /// </summary>
    private static float Story_Player_All_life_now;
    /// <summary>
    /// Starting life for each player in story modes, so two players share a maximum of 20.
    /// </summary>
    private static float Story_Player_Normal_life = 10;

    //お星さま用
    private static float Story_Enemy_Normal_Time_math = 1;
    /// <summary>
    /// Hard and Expert shorten the times passed to GetScoreDefaultEnemyTime: 2 seconds becomes 1.8
    /// or 1.4.
    /// </summary>
    private static float Story_Enemy_Hard_Time_math = 0.9f;
    private static float Story_Enemy_Expert_Time_math = 0.7f;
    private static float Story_Enemy_Normal_Plus_math = 1;
    /// <summary>
    /// The Plus factors scale values in GetScoreDefaultEnemySpeed, which SetScoreDefaultStoryOnly
    /// also applies to enemy life: 26 becomes 28.6 on Hard and 31.2 on Expert.
    /// </summary>
    private static float Story_Enemy_Hard_Plus_math = 1.1f;
    private static float Story_Enemy_Expert_Plus_math = 1.2f;

    //体力ストーリー危機
    private static float crisis_float = 0.25f;

    //ポーズ停止中
    private static Dictionary<int, GameObject> player_objects_stoped = new Dictionary<int, GameObject>();

    //プレイヤーの体力
    private static Dictionary<int, float> player_life_list = new Dictionary<int, float>();

    //制限時間のシステムタイム
    private static float Story_time = 0;
    /// <summary>
    /// Player who last hit the enemy in story or survival; GetStoryFinishPlayerStatusColor takes
    /// the clear colour from it.
    /// </summary>
    private static int last_player_id = 0;
    /// <summary>
    /// Size of the last bullet handled by the story or survival damage methods, returned by
    /// GetStoryLastBulletSize.
    /// </summary>
    private static string last_bullet_size;

    //ダメージリスト
    private static List<float> battle_player_damages = new List<float>();
    /// <summary>
    /// Per-player damage credited against the enemy in story and survival, while
    /// battle_player_damages is the versus list. SetDefaultDamageCount rebuilds both with one zero
    /// per player, and both are indexed by player number.
    /// </summary>
    private static List<float> story_player_damages = new List<float>();

    /// <summary>
    /// Phase of the battle scene. SetBattleNewRound, SetStoryPreFinish and SetBattleAllResult move
    /// it to Result and SetScoreDefault moves it back to Opening; nothing in this class sets
    /// Playing.
    /// </summary>
    public enum NOW_BATTLESCENE_MODE
    {
        Opening,        //ゲーム開始
        Playing,    //バトル中
        Result,    //バトル終わり
    };

    public static NOW_BATTLESCENE_MODE now_battlescene_mode = NOW_BATTLESCENE_MODE.Opening;

    //インスタンス用
    [SerializeField]
    private CanvasBattleInterface canvasBattleInterface;
    /// <summary>
    /// Filled by Awake from the hierarchy under canvasBattleInterface; the static methods that show
    /// these panels assume the matching child was found.
    /// </summary>
    private static Canvas_UI_Score canvas_UI_Score;
    private static GameObject Opening_object;
    private static GameObject Round_object;
    private static GameObject Countdown_object;
    private static GameObject Result_object;
    private static GameObject All_Result_object;
    private static GameObject Cover_object;
    private static Canvas_UI_Cover Cover_script;
    private static GameObject Pause_object;
    /// <summary>
    /// Checked by SetBulletDamage in Battle, Story, Survival and the ending modes; Tutorial and
    /// Collection record hits whatever its value.
    /// </summary>
    private static bool bool_now_buttle;



    /// <summary>
    /// Searches only the direct children of canvasBattleInterface and their children. ScoreCanvas
    /// and CoverCanvas are matched at the first level and the other panels at the second level
    /// under any child; if two objects share a name, the later one in hierarchy order wins.
    /// </summary>
    void Awake()
    {
        instance = this;

        foreach (Transform Child in instance.canvasBattleInterface.transform)
        {
            if (Child.name == "ScoreCanvas")
            {
                canvas_UI_Score = Child.GetComponent<Canvas_UI_Score>();
            }
            if (Child.name == "CoverCanvas")
            {
                foreach (Transform CoverCanvas in Child)
                {
                    if (CoverCanvas.name == "Cover_object")
                    {
                        Cover_object = CoverCanvas.gameObject;
                        Cover_script = Cover_object.GetComponent<Canvas_UI_Cover>();
                    }
                }
            }
            // This inner scan runs for every first-level child, ScoreCanvas and CoverCanvas
            // included.
            foreach (Transform Canvas in Child)
            {
                if (Canvas.name == "Opening_object")
                {
                    Opening_object = Canvas.gameObject;
                }
                if (Canvas.name == "Round_object")
                {
                    Round_object = Canvas.gameObject;
                }
                if (Canvas.name == "Countdown_start_object")
                {
                    Countdown_object = Canvas.gameObject;
                }
                if (Canvas.name == "Result_object")
                {
                    Result_object = Canvas.gameObject;
                }
                if (Canvas.name == "All_Result_object")
                {
                    All_Result_object = Canvas.gameObject;
                }
                if (Canvas.name == "PauseObject")
                {
                    Pause_object = Canvas.gameObject;
                }
            }
        }
    }

    /// <summary>
    /// Gathers every row whose Enemy_name matches, from all sheets of enemyParameterAllList, into a
    /// fresh sheet and numbers them 0, 1, 2 in the order met; rows 3 and 7 of the first sheet would
    /// become Numbers 0 and 1. With no match the sheet comes back with nothing added.
    /// </summary>
    public static Entity_EnemyList.Sheet GetEntityAllEnemyList(string name)
    {
        Entity_EnemyList.Sheet ret = new Entity_EnemyList.Sheet();
        int count_number = 0;
        foreach (var sheet in instance.enemyParameterAllList.sheets)
        {
            foreach (var param in sheet.list)
            {
                if(param.Enemy_name == name)
                {
                    // The row is appended first and count_number equals the list length before the
                    // add, so ret.list[count_number] refers to the new row.
                    ret.list.Add(new Entity_EnemyList.Param());

                    ret.list[count_number].Number = count_number;
                    ret.list[count_number].AttackType     = param.AttackType;
                    ret.list[count_number].Move           = param.Move;
                    ret.list[count_number].FlightPattern  = param.FlightPattern;
                    ret.list[count_number].IntervalTime   = param.IntervalTime;
                    ret.list[count_number].PickupLimit    = param.PickupLimit;
                    ret.list[count_number].LoopTime       = param.LoopTime;
                    ret.list[count_number].FunctionCount  = param.FunctionCount;
                    ret.list[count_number].powerX         = param.powerX;
                    ret.list[count_number].PlusX          = param.PlusX;
                    ret.list[count_number].powerY         = param.powerY;
                    ret.list[count_number].PlusY          = param.PlusY;
                    ret.list[count_number].memo           = param.memo;

                    count_number++;
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// Sheet and Param resolve to the nested types of Entity_EnemyParameterList through the using
    /// static import. Returns the first row whose EnemyName matches, or null.
    /// </summary>
    public static Entity_EnemyParameterList.Param GetEntityParamEnemyParameter(string name)
    {
        foreach(Sheet sheet in instance.enemyParameterList.sheets)
        {
            foreach(Param param in sheet.list)
            {
                if(param.EnemyName == name)
                {
                    return param;
                }
            }
        }
        return null;
    }

    public static Enemy_Shooting_list GetEnemyShootingList()
    {
        return instance.enemy_Shooting_list;
    }

    /// <summary>
    /// Normal sheets are searched before Mobsheet, so a name found in both returns the normal one;
    /// null when neither holds it.
    /// </summary>
    public static Enemy_Shooting_list.Sheet GetEnemyShootingSheet(string name)
    {
        foreach (var sheet in instance.enemy_Shooting_list.sheet)
        {
            if(sheet.Shooting_list_name == name)
            {
                return sheet;
            }
        }
        foreach (var sheet in instance.enemy_Shooting_list.Mobsheet)
        {
            if (sheet.Shooting_list_name == name)
            {
                return sheet;
            }
        }
        return null;
    }


    /// <summary>
    /// Activates the pause panel found in Awake unless another panel is passed, then hands the
    /// pausing player's number to that panel's systemControl; whichever panel is used must carry a
    /// Canvas_UI_pause.
    /// </summary>
    public static void SetPause(int playernumber, GameObject pause_else_object = null)
    {
        if (pause_else_object == null)
        {
            Pause_object.SetActive(true);
            Pause_object.GetComponent<Canvas_UI_pause>().systemControl.SetSelectPlayerRoot(playernumber);
        }
        else
        {
            pause_else_object.SetActive(true);
            pause_else_object.GetComponent<Canvas_UI_pause>().systemControl.SetSelectPlayerRoot(playernumber);
        }
    }

    public static void SetBattleNow(bool setbool)
    {
        bool_now_buttle = setbool;
    }

    public static void SetBattleSceneNow(NOW_BATTLESCENE_MODE new_mode)
    {
        now_battlescene_mode = new_mode;
    }

    public static bool IsBattlePlayingNow()
    {
        // True only in Playing; Opening and Result both give false.
        switch (now_battlescene_mode)
        {
            case NOW_BATTLESCENE_MODE.Playing:
                return true;
            default:
                return false;
        }
    }

    public static bool IsBattleOpeningNow()
    {
        switch (now_battlescene_mode)
        {
            case NOW_BATTLESCENE_MODE.Opening:
                return true;
            default:
                return false;
        }
    }

    //ラウンド初期設定
    static void SetWinScore()
    {
        // The points needed to win scale with opponents: 2 players need 3 points, and 4 players
        // need 9.
        limit_winscore = (PlayerInterface.GetPlayerNumbers() -1 ) * 3;
    }

    //勝利スコアの取得
    public static int GetWinScore()
    {
        return limit_winscore;
    }

    //ラウンド数の取得
    public static int GetRound()
    {
        return round; 
    }

    //ターン中にスポーンするかどうかの判定
    public static bool IsRoundSpawnDrone()
    {
        // Drones spawn on even rounds only: 2, 4 and 6 give true, while 0, 1 and 3 give false.
        if(GetRound() > 1 && GetRound() % 2 == 0)
        {
            return true;
        }
        return false;
    }

    //ターン中がある判定
    public static bool IsRoundOverOne()
    {
        if( GetRound () > 1 )
        {
            return true;
        }
        return false;
    }

    //プレイヤーのスコア群の取得
    public static Dictionary<int, float> GetPlayerWinScore()
    {
        // The live dictionary is returned, so callers see later changes; its keys are player
        // numbers 0 to n-1 from SetDefaultWinCountCount.
        return player_win_score;
    }

    //スコアトップのプレイヤー番号群の取得
    public static List<int> GetTopPlayerNumbers()
    {
        List<int> ret = new List<int>();
        float win_score = 0;
        // Keys are read as i from 0, which relies on them being exactly 0 to Count-1. The running
        // top starts at 0, so when every score is 0 all players tie and all are returned; scores
        // {0:2, 1:3, 2:3} give [1, 2].
        for (int i = 0; i < GetPlayerWinScore().Count; ++i)
        {
            if (GetPlayerWinScore()[i] > win_score)
            {
                win_score = GetPlayerWinScore()[i];
                ret.Clear();
                ret.Add(i);
            }
            else if (GetPlayerWinScore()[i] == win_score)
            {
                ret.Add(i);
            }
        }
        return ret;
    }

    //スコアボトムのプレイヤー番号群の取得
    public static List<int> GetBottomPlayerNumbers()
    {
        // Scores {0:2, 1:3, 2:2} give [0, 2].
        List<int> ret = new List<int>();
        float win_score = float.MaxValue;
        // Starting above any score, the first player sets the running bottom, and the players that
        // tie the lowest score are collected.
        for (int i = 0; i < GetPlayerWinScore().Count; ++i)
        {
            if (GetPlayerWinScore()[i] < win_score)
            {
                win_score = GetPlayerWinScore()[i];
                ret.Clear();
                ret.Add(i);
            }
            else if (GetPlayerWinScore()[i] == win_score)
            {
                ret.Add(i);//番号を渡す
            }
        }
        return ret;
    }

    /// <summary>
    /// Picks the story list in the vs-virus mode and the versus list otherwise, the same choice
    /// GetRoundWinDamage makes.
    /// </summary>
    public static List<float> GetRoundPlayerDamages()
    {
        if( PlayerInterface.GetVsVirusModeNow())
        {
            return story_player_damages;
        }
        return battle_player_damages;
    }

    /// <summary>
    /// Ratio of a player's damage to the round's top damage, each raised by a base so zero damage
    /// still gives a share and the top player gets 1. With damages 10 and 20 and the base of 5,
    /// player 0 gets 15/25 = 0.6. Survival mode uses the survival bonus as the base instead.
    /// </summary>
    public static float GetScorePercent(int player_number)
    {
        if (PlayerInterface.IsPlaySurvivalMode())
        {
            return (GetRoundPlayerDamages()[player_number] + SurvivalStageInterface.survival_Attack_Bouns_standard) / (GetRoundWinDamage() + SurvivalStageInterface.survival_Attack_Bouns_standard);
        }
        return (GetRoundPlayerDamages()[player_number] + damage_default) / (GetRoundWinDamage() + damage_default);
    }

    /// <summary>
    /// Resets the whole score state for a new session of the current mode and then shows
    /// Opening_object. The shared resets run first because the mode branches rely on them: the win
    /// limit and the damage and score lists are sized from the current player count.
    /// </summary>
    public static void SetScoreDefault()
    {

        SetBattleNow(false);
        SetBattleSceneNow(NOW_BATTLESCENE_MODE.Opening);

        //スコアインターフェイスの初期化
        round = 0;

        //最大スコア制を取得してスコアを初期設定する
        SetWinScore();

        //ダメージリストの作成
        SetDefaultDamageCount();

        //スコア保存エリアの作成
        SetDefaultWinCountCount(PlayerInterface.GetPlayerNumbers());

        // Survival needs player_life_list to already hold key 0, which SetScoreDefaultSurvivalLife
        // writes during SurvivalShop setup; SurvivalEnding clears the life list and story timer
        // without refilling them.
        switch (PlayerInterface.GetPlayMode())
        {
            case PlayerInterface.NOW_MODE.Battle:
                SetScoreDefaultBattle();
                break;
            case PlayerInterface.NOW_MODE.Tutorial:
                SetScoreDefaultTutorial();
                break;
            // Collection shares the Battle setup.
            case PlayerInterface.NOW_MODE.Collection:
                SetScoreDefaultBattle();
                break;
            case PlayerInterface.NOW_MODE.Story:
            case PlayerInterface.NOW_MODE.Ending:
                SetScoreDefaultStory();
                SetScoreDefaultStoryOnly();
                break;
            case PlayerInterface.NOW_MODE.Survival:
                SetScoreDefaultSurvivalNext();
                SetScoreDefaultSurvivalEnemySpawn();
                break;
            case PlayerInterface.NOW_MODE.SurvivalShop:
                SetScoreDefaultSurvivalFirst();
                break;
            case PlayerInterface.NOW_MODE.SurvivalEnding:
                SetScoreDefaultStory();
                SetScoreDefaultSurvivalEnemySpawn();
                break;
            default:
                break;

        }
        //最初のラウンド開始
        Opening_object.SetActive(true);
    }

    static void SetScoreDefaultBattle()
    {
        DebugInterface.SetPlayNumber();
    }

    static void SetScoreDefaultTutorial()
    {
        instance.canvasBattleInterface.SetDamageSliderReset();
    }

    /// <summary>
    /// Clearing player_life_list here is what lets SetScoreDefaultStoryOnly Add keys 0 to n-1
    /// again; Dictionary.Add throws on a key left from a previous session.
    /// </summary>
    private static void SetScoreDefaultStory()
    {
        //制限時間の初期化
        Story_time = 0;

        //プレイヤーの収納リストの作成
        player_life_list.Clear();

        //停止プレイヤーのリセット
        player_objects_stoped.Clear();

    }

    /// <summary>
    /// Builds story life for both sides. Each player gets the normal life, the enemy's stage life
    /// grows with player count and difficulty, and in multi-enemy stages the total is rounded so it
    /// splits evenly to one decimal. Stage life 26 with two players on Normal gives 34.7.
    /// </summary>
    private static void SetScoreDefaultStoryOnly()
    {
        // Team maximum is the per-player life times the player count, matching the entries added
        // below.
        Story_Player_All_life_max = Story_Player_Normal_life * PlayerInterface.GetPlayerNumbers();
        for (int i = 0; i < PlayerInterface.GetPlayerNumbers(); ++i)
        {
            player_life_list.Add(i, Story_Player_Normal_life);
        }

        //プレイヤーの体力を作成
        SetFloatDefaultNowAllLife();

        //敵体力検索
        Story_Enemy_life_max = GetFloatDefaultMathLife(SceneManagementInterface.GetEnemyStageNowParam().Stage_life);

        //イージー/ノーマルの設定
        Story_Enemy_life_max = GetScoreDefaultEnemySpeed(Story_Enemy_life_max);

        //マルチ処理の補正
        if (BattlePlayerInterface.IsStoryMulti())
        {
            // GetDefaultStoryMultipie rounds the per-enemy share up to one decimal, and the share
            // is multiplied back: 26 over 3 enemies is 8.67, rounded up to 8.7, so the total
            // becomes 26.1.
            Story_Enemy_life_max = GetDefaultStoryMultipie(BattlePlayerInterface.GetStoryMultiCount()) * BattlePlayerInterface.GetStoryMultiCount();
        }
        //体力を満タンに戻す
        Story_Enemy_life_now = Story_Enemy_life_max;

        //敵のスポーン管理を先に終わらせておく
        BattlePlayerInterface.SetSpawnEnemyDefault();

        //ダメージ状況の初期化
        SetDefaultDamageCount();

    }

    /// <summary>
    /// Sets the survival team maximum and, only when IsClearedStageNull is true, refills player 0
    /// to it; otherwise the life carried from earlier stages stays. The total is then recomputed
    /// from whatever the list holds.
    /// </summary>
    private static void SetScoreDefaultSurvivalFirst()
    {
        //生存戦を初める
        //プレイヤーの体力
        Story_Player_All_life_max = SurvivalStageInterface.GetSurvivalPlayerDefaultLife();
        if(SurvivalStageInterface.IsClearedStageNull())
        {
            SetScoreDefaultSurvivalLife();
        }

        //プレイヤーの体力を作成
        SetFloatDefaultNowAllLife();
    }

    /// <summary>
    /// Survival keeps one life entry, under key 0, for the whole team.
    /// </summary>
    public static void SetScoreDefaultSurvivalLife()
    {
        player_life_list.Clear();
        player_life_list.Add(0, Story_Player_All_life_max);
    }

    /// <summary>
    /// Enemy life at exactly 0 makes IsStoryLifeStatus true and IsStoryFinishPlayerStatus report
    /// CLEAR, unless the players are also at 0.
    /// </summary>
    public static void SetScoreSurvivalEnemyZero()
    {
        Story_Enemy_life_now = 0;
    }

    //生存戦を初める
    private static void SetScoreDefaultSurvivalNext()
    {
        //時間0に
        Story_time = 0;

        //プレイヤーの体力を変更して複写
        Story_Player_All_life_max = SurvivalStageInterface.GetSurvivalPlayerDefaultLife();
        // Replaces the carried life with the value SurvivalStageInterface derives from it; key 0
        // must already exist or the indexer throws KeyNotFoundException.
        player_life_list[0] = SurvivalStageInterface.GetSurvivalPlayerNextLife(player_life_list[0]);

        //敵体力検索
        Story_Enemy_life_max = SurvivalStageInterface.GetSurvivalEnemyDefaultLife();

        //体力を満タンに戻す
        Story_Enemy_life_now = Story_Enemy_life_max;

        //プレイヤーの体力を作成
        SetFloatDefaultNowAllLife();

    }

    /// <summary>
    /// Resets survival enemy parts and spawns before clearing damage, so the damage lists start at
    /// zero for the new wave.
    /// </summary>
    private static void SetScoreDefaultSurvivalEnemySpawn()
    {
        //パーツのリセット
        SurvivalStageInterface.SetSurvivalEnemyReset();

        //敵のスポーン管理を先に終わらせておく
        SurvivalStageInterface.SetSurvivalEnemySpawn();

        //ダメージ状況の初期化
        SetDefaultDamageCount();
    }

    /// <summary>
    /// Survival mode defers to SurvivalStageInterface; otherwise the story difficulty scales the
    /// time: NORMAL or any unlisted value keeps it, HARD gives 0.9 times and EXPERT 0.7 times.
    /// </summary>
    public static float GetScoreDefaultEnemyTime(float default_time)
    {
        if (PlayerInterface.IsPlaySurvivalMode())
        {
            return SurvivalStageInterface.GetSurvivalEnemyTime(default_time);
        }
        switch (PlayerInterface.story_difficulty_mode)
        {
            case PlayerInterface.NOW_DIFFICULTY_MODE.NORMAL:
                return Story_Enemy_Normal_Time_math * default_time;
            case PlayerInterface.NOW_DIFFICULTY_MODE.HARD:
                return Story_Enemy_Hard_Time_math * default_time;
            case PlayerInterface.NOW_DIFFICULTY_MODE.EXPERT:
                return Story_Enemy_Expert_Time_math * default_time;
            default:
                return Story_Enemy_Normal_Time_math * default_time;
        }
    }
    /// <summary>
    /// Survival mode defers to SurvivalStageInterface; otherwise HARD scales by 1.1 and EXPERT by
    /// 1.2, while NORMAL and unlisted values keep the input, since both Normal factors are 1.
    /// </summary>
    public static float GetScoreDefaultEnemySpeed(float default_speed)
    {
        if (PlayerInterface.IsPlaySurvivalMode())
        {
            return SurvivalStageInterface.GetSurvivalEnemyPlus(default_speed);
        }
        switch (PlayerInterface.story_difficulty_mode)
        {
            case PlayerInterface.NOW_DIFFICULTY_MODE.NORMAL:
                return Story_Enemy_Normal_Plus_math * default_speed;
            case PlayerInterface.NOW_DIFFICULTY_MODE.HARD:
                return Story_Enemy_Hard_Plus_math * default_speed;
            case PlayerInterface.NOW_DIFFICULTY_MODE.EXPERT:
                return Story_Enemy_Expert_Plus_math * default_speed;
            default:
                return Story_Enemy_Normal_Time_math * default_speed;
        }
    }

    /// <summary>
    /// Rounds the share up to one decimal: 26 over 3 is 8.666, times 10 is 86.67, Ceil gives 87, so
    /// 8.7. It reads the current Story_Enemy_life_max, so that field must be set first.
    /// </summary>
    public static float GetDefaultStoryMultipie(float enemy_count)
    {
        return Mathf.Ceil((Story_Enemy_life_max / enemy_count) * 10.0f) / 10.0f;
    }

    /// <summary>
    /// Rounds to one decimal place: 3.14159 becomes 3.1 and 2.46 becomes 2.5. Most life and damage
    /// values pass through it so sums stay on tenths.
    /// </summary>
    public static float GetFloatFlatDamage(float damage)
    {
        return Mathf.Round(damage * 10f) / 10f;
    }

    /// <summary>
    /// An empty life list gives a total of 0.
    /// </summary>
    private static void SetFloatDefaultNowAllLife()
    {
        float all_life = 0;
        foreach (KeyValuePair<int, float> life in player_life_list)
        {
            all_life += life.Value;
        }
        Story_Player_All_life_now = GetFloatFlatDamage(all_life);
    }

    /// <summary>
    /// True below a quarter of the team maximum; with a maximum of 20, any life under 5 counts, and
    /// exactly 5 does not.
    /// </summary>
    public static bool IsLifeCrisis()
    {
        if (Story_Player_All_life_now < Story_Player_All_life_max * crisis_float)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Exact float equality, which holds while the rounded total still matches the maximum it was
    /// built from.
    /// </summary>
    public static bool IsLifeNoDamage()
    {
        if (Story_Player_All_life_now == Story_Player_All_life_max)
        {
            return true;
        }
        return false;
    }

    //体力初期値を設定する。N値＝1Playerのみ,N値＋N/３＝2Playerのみ,N値＋N/３+N/４＝3Playerのみ,N値＋N/３+N/４+N/5＝4Playerのみ体力
    private static float GetFloatDefaultMathLife(float max)
    {
        // For a base of 26: 2 players add 8.7 for 34.7, 3 players add 15.2 for 41.2, and 4 players
        // add 20.4 for 46.4; one player or any other count keeps 26. Only the added part is
        // rounded to one decimal.
        switch (PlayerInterface.GetPlayerNumbers())
        {
            case 2:
                return max + (Mathf.Round((max / 3) * 10.0f)) / 10.0f;//小数点第一位で四捨五入の値をもたせる
            case 3:
                return max + (Mathf.Round(((max / 3.0f) + (max / 4.0f)) * 10.0f)) / 10.0f;//小数点第一位で四捨五入の値をもたせる
            case 4:
                return max + (Mathf.Round(((max / 3.0f) + (max / 4.0f) + (max / 5.0f)) * 10.0f)) / 10.0f;//小数点第一位で四捨五入の値をもたせる
            default:
                return max;
        }
    }

    /// <summary>
    /// Can only be true in vs-virus mode; with harf_float 0.5 and a maximum of 26 it turns true
    /// once enemy life is 13 or less.
    /// </summary>
    public static bool IsEnemyLifeHarf(float harf_float)
    {
        if (PlayerInterface.GetVsVirusModeNow())
        {
            if (Story_Enemy_life_now <= Story_Enemy_life_max * harf_float)
            {
                return true;
            }
        }
        return false;
    }

    //ダメージカウントが1ダメージ以上しか与えていない場合にチュートリアルで消失できるメソッド
    public static bool isTutorialDamageCountNotDefault(int number)
    {
        // Reads the versus list only; any nonzero damage gives true.
        if (battle_player_damages[number] == 0 )
        {
            return false;
        }
        return true;
    }

    //ラウンド終了後に扱うダメージや勝利点などの情報を隠す
    private static void SetDefaultDamageCount()
    {
        //勝利プレイヤーリストのリセット
        player_winner_player.Clear();

        //勝利ダメージのリセット
        player_winner_damages.Clear();

        //ダメージリストの作成
        battle_player_damages.Clear();
        // One zero per current player, so later code can add damage by player index.
        for (int i = 0; i < PlayerInterface.GetPlayerNumbers(); i++)
        {
            battle_player_damages.Add(0);
        }

        //ダメージリストの作成
        story_player_damages.Clear();
        for (int i = 0; i < PlayerInterface.GetPlayerNumbers(); i++)
        {
            story_player_damages.Add(0);
        }
    }

    /// <summary>
    /// Keys 0 to player_count-1 all start at 0; GetTopPlayerNumbers and SetBattleWinScorePlus index
    /// by these keys.
    /// </summary>
    private static void SetDefaultWinCountCount(int player_count)
    {
        player_win_score.Clear();
        for (int i = 0; i < player_count; ++i)
        {
            player_win_score.Add(i, 0);
        }
    }

    /// <summary>
    /// Ends the round in play. Battle mode stops accepting damage, earlier ranking groups are
    /// dropped and the round panel is shown; the damage lists are kept, so the round can still be
    /// ranked.
    /// </summary>
    public static void SetBattleNewRound()
    {
        SetBattleNow(false);
        SetBattleSceneNow(NOW_BATTLESCENE_MODE.Result);

        player_winner_player.Clear();
        player_winner_damages.Clear();
        Round_object.SetActive(true);
    }

    /// <summary>
    /// Shows the countdown panel and lets the battle canvas react to the new round;
    /// GetBoolCountdown reports this panel's state.
    /// </summary>
    public static void SetBattleCountdownStart()
    {
        Countdown_object.SetActive(true);
        instance.canvasBattleInterface.OnBattleNewRound();
    }

    /// <summary>
    /// Stops music and time before showing the cover in Special mode with the given ID and text;
    /// SetCoverObjectSpecialClose undoes these steps.
    /// </summary>
    public static void SetCoverObjectSpecialOpen(int ID,string text_string)
    {
        //BGM切る
        BGMInterface.SetBGMStop();

        //時間切る
        TimeInterface.SetTimeStop();

        //表示内容
        Cover_script.SetCoverMode(Canvas_UI_Cover.NOW_COVER_MODE.Special, ID, text_string);

        //フレーム表示
        Cover_object.SetActive(true);
    }

    public static void SetCoverObjectSpecialClose()
    {
        //BGM切る
        BGMInterface.SetBGMReStart();

        //時間切る
        TimeInterface.SetTimeStopReturn();

        Cover_object.SetActive(false);
    }

    /// <summary>
    /// Clears the battle flag and marks the result phase before the Finish cover appears, so
    /// SetBulletDamage ignores later story hits.
    /// </summary>
    public static void SetStoryPreFinish()
    {
        SetBattleNow(false);
        SetBattleSceneNow(NOW_BATTLESCENE_MODE.Result);
        Cover_script.SetCoverMode(Canvas_UI_Cover.NOW_COVER_MODE.Finish, 0, null);
        Cover_object.SetActive(true);
    }

    /// <summary>
    /// Shows the round panel, stops the round timer, then acts on the finish status. Only a CLEAR
    /// in Story mode saves the clear time, reports the achievement and saves; FAILED and TIMEUP
    /// only switch the music, and a CLEAR in other modes does nothing more.
    /// </summary>
    public static void SetStoryRoundFinish()
    {
        Round_object.SetActive(true);
        TimeInterface.SetTimeRoundStop();

        //勝利判定
        switch (IsStoryFinishPlayerStatus())
        {
            case "FAILED":
                BGMInterface.SetBGMProcessing();
                break;
            case "TIMEUP":
                BGMInterface.SetBGMProcessing();
                break;
            case "CLEAR":
                switch (PlayerInterface.GetPlayMode())
                {
                    case PlayerInterface.NOW_MODE.Story:
                        //クリア時間のスコア登録
                        SaveDataInterface.SetStoryScoreData(TextInterface.GetStoryKeyScoreDataNow(), Story_time);

                        //実績の処理
                        AchievementsInterface.SetAchievementStoryWin();

                        //特殊イベント
                        SaveDataInterface.SaveVsVirusData();
                        break;
                    default:
                        break;
                }
                break;
        }
    }


    /// <summary>
    /// Scratch counters for SetBattleWinWinnerPlayer and GetBattleWinnerNumbersOver, rewritten on
    /// each call.
    /// </summary>
    private static int Winner_number = 0;
    private static int over_number = 0;

    /// <summary>
    /// Builds ranking groups from versus damage. Group 0 holds the top damage, and each later group
    /// holds every player at or above the next lower damage, so later groups include earlier ones.
    /// Damages [10, 30, 20] give group 0 = [1] at 30, then group 1 = [1, 2] at 20; the counts now
    /// sum to 3, so the loop stops and player 0 appears only through the fallback in
    /// GetBattleWinnerList. player_winner_player must start empty, as SetBattleNewRound leaves it,
    /// or Add throws on key 0.
    /// </summary>
    public static void SetBattleWinWinnerPlayer()
    {
        //勝利番号のリセット
        Winner_number = 0;
        //最初の最高値
        player_winner_player.Add(0, GetBattleWinNumbers(Winner_number));
        player_winner_damages.Add(GetRoundWinDamage());

        //全員確認して終わるまでのループ
        while (GetBattleWinnerNumbersOver() == false)
        {
            player_winner_player.Add(Winner_number + 1, GetBattleWinNumbers(Winner_number + 1));
            // Each group's stored damage is the highest damage below the previous group's, found
            // by GetRoundWinDamage, which reads the story list in vs-virus mode.
            player_winner_damages.Add(GetRoundWinDamage(player_winner_damages[Winner_number]));
            Winner_number++;
        }
    }

    /// <summary>
    /// Adds up the sizes of all groups; because later groups repeat earlier members, the sum can
    /// reach the player count before every player has been placed.
    /// </summary>
    private static bool GetBattleWinnerNumbersOver()
    {
        over_number = 0;
        foreach (var player in player_winner_player)
        {
            over_number += player_winner_player[player.Key].Count;
        }
        if (over_number >= PlayerInterface.GetPlayerNumbers())
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Returns the largest damage strictly below damage_standard, or -1 when none is below it; the
    /// default standard is above any real damage, so the plain call gives the round's top damage.
    /// For [10, 30, 20] with a standard of 30 it returns 20.
    /// </summary>
    public static float GetRoundWinDamage(float damage_standard = 9e+11f)
    {
        float damage_point = -1f;
        List<float> use_player_damages = battle_player_damages;
        if (PlayerInterface.GetVsVirusModeNow())
        {
            use_player_damages = story_player_damages;
        }

        for (int i = 0; i < use_player_damages.Count; ++i)
        {
            if (use_player_damages[i] < damage_standard)
            {
                if (use_player_damages[i] > damage_point)
                {
                    damage_point = use_player_damages[i];
                }
            }
        }
        return damage_point;
    }

    //0:0 = 1player
    //1:1 = 2players//2:2 = 3players//3:3 = 4players//...
    private static List<int> GetBattleWinNumbers(int number_standard)
    {
        List<int> ret = new List<int>();
        float damage_point = 0;//0ダメージで係る
        // Group 0 keeps the players tied at the highest damage. The search starts from 0, so
        // all-zero damage returns every player: [0, 0] gives [0, 1] and [10, 30, 20] gives [1].
        if (number_standard == 0)
        {
            for (int i = 0; i < battle_player_damages.Count; ++i)
            {
                if (battle_player_damages[i] == damage_point)//同じダメージだったら格納
                {
                    damage_point = battle_player_damages[i];
                    ret.Add(i);//番号を渡す
                }
                else if (battle_player_damages[i] > damage_point)
                {
                    damage_point = battle_player_damages[i];
                    ret.Clear();
                    ret.Add(i);//番号を渡す
                }
            }
        }
        else
        {
            // Later groups first find the highest damage below the previous group's stored damage,
            // then take everyone at or above it, so earlier groups' players come in again. If no
            // one is below, the level stays 0 and every player is returned.
            for (int i = 0; i < battle_player_damages.Count; ++i)
            {
                if (battle_player_damages[i] < player_winner_damages[number_standard - 1])
                {
                    if (battle_player_damages[i] > damage_point)
                    {
                        damage_point = battle_player_damages[i];
                    }
                }
            }
            for (int i = 0; i < battle_player_damages.Count; ++i)
            {
                if (battle_player_damages[i] >= damage_point)
                {
                    ret.Add(i);//番号を渡す
                }
            }
        }
        return ret;
    }


    /// <summary>
    /// An index beyond the last built group falls back to every player number. Callers can ask one
    /// step past the end.
    /// </summary>
    public static List<int> GetBattleWinnerList(int number_standard)
    {
        if (number_standard > player_winner_player.Count - 1)
        {
            List<int> retList = new List<int>();
            for (int i = 0; i < PlayerInterface.GetPlayerNumbers(); ++i)
            {
                retList.Add(i);
            }
            return retList; //プレイヤー番号を渡す
        }
        return player_winner_player[number_standard]; //プレイヤー番号を渡す
    }

    /// <summary>
    /// The colour comes from the first player in this group who was not in the previous group; group
    /// 0 has no previous group. When the group adds no one new, colour -1 is used.
    /// </summary>
    public static Color GetBattleWinnerColorNumber(int number_standard)
    {
        List<int> ret = new List<int>();
        List<int> last = number_standard > 0 ? GetBattleWinnerList(number_standard - 1) : new List<int>();
        // With groups [1] and [1, 2], group 1 takes its colour from player 2.
        List<int> now = GetBattleWinnerList(number_standard);

        foreach (int numbers in now)
        {
            if (!last.Contains(numbers))
            {
                ret.Add(numbers);//番号を渡す
            }
        }
        if (ret.Count == 0)
        {
            return PlayerInterface.GetPlayerColor(-1);
        }
        return PlayerInterface.GetPlayerColor(ret[0]);
    }

    /// <summary>
    /// Gives one point to each member of the chosen group, or to every player when the index is
    /// past the last group, then resets the score canvas and its lagging slider. With groups [1]
    /// and [1, 2], index 0 scores player 1, index 1 players 1 and 2, and index 2 everyone.
    /// </summary>
    public static void SetBattleWinScorePlus(int number)
    {
        if (number > player_winner_player.Count - 1)
        {
            for (int i = 0; i < player_win_score.Count; ++i)
            {
                player_win_score[i] = player_win_score[i] + 1;
            }
        }
        else
        {
            for (int i = 0; i < player_winner_player[number].Count; ++i)
            {
                player_win_score[player_winner_player[number][i]] = player_win_score[player_winner_player[number][i]] + 1;
            }
        }
        canvas_UI_Score.SetReset();
        canvas_UI_Score.SetDefaultBeforeSlider();
    }

    //ラウンドチェック
    public static void SetBattleRoundEndCheck()
    {
        // The result average is skipped while round is still 0, the value SetScoreDefault leaves.
        if(round != 0)
        {
            //ダメージスコアの計算
            DebugInterface.SetResultAverage();
        }
        // Any player at or above the limit ends the match; otherwise the round counter advances,
        // damage lists and bars are reset, and the countdown starts the next round.
        if (IsBattleWinScoreOver())
        {
            SetBattleAllResult();
        }else
        {
            round++;
            SetDefaultDamageCount();
            //バトル中HP初期化
            instance.canvasBattleInterface.SetDamageSliderReset();

            //次のラウンドスタート
            SetBattleCountdownStart();
        }
    }
    public static void SetBattleAllResult()
    {
        SetBattleNow(false);
        SetBattleSceneNow(NOW_BATTLESCENE_MODE.Result);
        All_Result_object.SetActive(true);
    }

    /// <summary>
    /// With one player the limit from SetWinScore is 0, so this is true at once.
    /// </summary>
    public static bool IsBattleWinScoreOver()
    {
        foreach (KeyValuePair<int, float> win_score in player_win_score)
        {
            //勝利点が3以上
            if (win_score.Value >= limit_winscore)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// True only when every player is within one round's maximum below the limit without reaching
    /// it; with a limit of 3 and a per-round maximum of 1, every score must be 2.
    /// </summary>
    public static bool IsBattleWinScoreLastOne()
    {
        int near_score = 0;
        foreach (KeyValuePair<int, float> win_score in player_win_score)
        {
            //勝利点が3以上
            if (win_score.Value >= limit_winscore - PlayerInterface.GetPlayerOneRoundMaxScore() && win_score.Value < limit_winscore)
            {
                near_score++;
            }
        }
        if (near_score < PlayerInterface.GetPlayerNumbers())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Uses activeSelf, so it reports the countdown panel's own flag regardless of its parents.
    /// </summary>
    public static bool GetBoolCountdown()
    {
        if (Countdown_object.activeSelf)
        {
         return true;
        }
        return false;
    }

    /// <summary>
    /// The N1 format gives one decimal place, with digit grouping from the current culture.
    /// </summary>
    public static string GetPlayerDamageList(int ID)
    {
        return (battle_player_damages[ID] * 10f / 10f).ToString("N1");
    }
    /// <summary>
    /// Adds, rounds to tenths and floors at 0, so negative damage can lower a total but never below
    /// zero. Tutorial and Collection also cap at 100: 98.5 plus 3.2 stores 100.
    /// </summary>
    public static void SetBattleAddDamageList(int ID, float damage)
    {
        battle_player_damages[ID] = GetFloatFlatDamage(damage + battle_player_damages[ID]);
        if (battle_player_damages[ID] < 0)
        {
            battle_player_damages[ID] = 0;
        }
        switch (PlayerInterface.GetPlayMode())
        {
            case PlayerInterface.NOW_MODE.Tutorial:
                if (battle_player_damages[ID] > traning_damage_limit)
                {
                    battle_player_damages[ID] = traning_damage_limit;
                }
                break;
            case PlayerInterface.NOW_MODE.Collection:
                if (battle_player_damages[ID] > traning_damage_limit)
                {
                    battle_player_damages[ID] = traning_damage_limit;
                }
                break;
            default:
                break;
        }
    }
   /// <summary>
   /// Plain sum of the versus list, without the base of 5 per player that GetDamageAllValue adds.
   /// </summary>
   public static float GetBattleAllDamageList()
    {
        float all = 0;
        foreach (var item in battle_player_damages)
        {
            all += item;
        }
        return all;
    }

    /// <summary>
    /// The shot ID decides the side: an enemy shot lowers the hit player's life, and any other shot
    /// credits the shooter against the enemy.
    /// </summary>
    public static void SetStoryAddDamageList(int shot_ID, Entity_Bullet_list.Param param, float damage, int hit_id)
    {
        //ストーリーモードのみでのダメージ処理

        last_bullet_size = param.Size;

        if (PlayerInterface.IsEnemyId(shot_ID))
        {
            //実績処理
            AchievementsInterface.SetAchievementDamage(damage);

            //プレイヤーが攻撃を受けた
            if (player_life_list[hit_id] != 0)
            {
                // A player already at 0 is left unchanged; otherwise life drops by the damage,
                // rounded, and is floored at 0.
                player_life_list[hit_id] = ScoreInterface.GetFloatFlatDamage(player_life_list[hit_id] - damage);
                //プレイヤーの体力を走査して0以下にならないようにチェック
                if (player_life_list[hit_id] <= 0)
                {
                    player_life_list[hit_id] = 0;
                }
            }
            //プレイヤーの残体力を作成
            SetFloatDefaultNowAllLife();
            // A downed player is reset only while the team still has life; when the team total is
            // 0, this reset is skipped.
            if (Story_Player_All_life_now > 0 && player_life_list[hit_id] <= 0)
            {
                //あとの処理に消失・戦闘終了姿勢の作成
                BattlePlayerInterface.GetPlayerControlFromDictionary(hit_id).SetPlayerMotivationReset();
            }
        }
        else
        {
            //敵が攻撃を受けた
            if (GetDamageAll(story_player_damages) + damage > Story_Enemy_life_max)
            {
                //オーバーキルしたものを max にする
                float damage_plus = damage - ((GetDamageAll(story_player_damages) + damage) - Story_Enemy_life_max);
                // Credit is capped so the players' summed damage never passes the enemy maximum:
                // with a maximum of 26, 24 already credited and a hit of 5, only 2 is added.
                story_player_damages[shot_ID] += damage_plus;
            }
            else
            {
                story_player_damages[shot_ID] += damage;
            }
            last_player_id = shot_ID;
            // Enemy life drops by the full damage, not the capped credit, and is not floored here;
            // GetStorySilderMax and the status checks treat any value at or below 0 as empty.
            Story_Enemy_life_now = ScoreInterface.GetFloatFlatDamage(Story_Enemy_life_now - damage);

        }
    }

    /// <summary>
    /// Survival keeps one shared life under key 0, and the damage is rounded once up front so the
    /// life, achievement and score all use the same tenths value.
    /// </summary>
    public static void SetSurvivalAddDamageList(int shot_ID, Entity_Bullet_list.Param param, float damage)
    {
        //ストーリーモードのみでのダメージ処理
        last_bullet_size = param.Size;
        damage = GetFloatFlatDamage(damage);

        if (PlayerInterface.IsEnemyId(shot_ID))
        {
            //プレイヤーが攻撃を受けた
            //プレイヤー
            player_life_list[0] = ScoreInterface.GetFloatFlatDamage(player_life_list[0] - damage);

            //プレイヤーの体力を走査して0以下にならないようにチェック
            if (player_life_list[0] <= 0)
            {
                player_life_list[0] = 0;
            }
            //敵全体
            //プレイヤーの残体力を作成
            SetFloatDefaultNowAllLife();

            //実績処理
            AchievementsInterface.SetAchievementDamage(damage);
        }
        else
        {
            //敵が攻撃を受けた
            last_player_id = shot_ID;
            //プレイヤー
            SetSurvivalAddDamagePlayer(shot_ID,damage);

            Story_Enemy_life_now = ScoreInterface.GetFloatFlatDamage(Story_Enemy_life_now - damage);
        }
    }

    /// <summary>
    /// Adds whatever GetSurvivalAttackScore returns for the rounded damage, not the raw damage.
    /// </summary>
    public static void SetSurvivalAddDamagePlayer(int shot_ID,float damage)
    {
        //敵が攻撃を受けた
        story_player_damages[shot_ID] += SurvivalStageInterface.GetSurvivalAttackScore(GetFloatFlatDamage(damage));
    }

    /// <summary>
    /// Shows the bullet's own attack point as text but records break_life as the damage. hit_id is
    /// the enemy ID, which SetStoryAddDamageList reads only when the shooter is an enemy.
    /// </summary>
    public static void SetStoryAddDamageListMultipie(GameObject shoot_object, float break_life)
    {
        int shot_ID = BattlePlayerInterface.GetBulletControlFromDictionary(shoot_object).GetId();
        Entity_Bullet_list.Param param = BattlePlayerInterface.GetBulletParamFromDictionary(shoot_object);
        float attack_point = BattlePlayerInterface.GetBulletControlFromDictionary(shoot_object).GetAttackPoint();

        SetStoryDamageValueText(shot_ID, param, attack_point);
        SetStoryAddDamageList(shot_ID, param, break_life, PlayerInterface.GetEnemyId());
    }


    /// <summary>
    /// Routes a hit by mode. Battle needs the battle flag; Tutorial and Collection always count;
    /// the ending modes count only player shots while the flag is set; Story and Survival turn a
    /// negative attack point into an enemy hit of its size; SurvivalShop and unlisted modes ignore
    /// hits.
    /// </summary>
    public static void SetBulletDamage(int ID, Entity_Bullet_list.Param param, float attack_point, Collider2D collider = null)
    {
        float attack_damage = Mathf.Round(attack_point * 10f) / 10f;

        switch (PlayerInterface.GetPlayMode())
        {
            case PlayerInterface.NOW_MODE.Battle:
                if (bool_now_buttle)
                {
                    //実績
                    AchievementsInterface.SetAchievementDamage(attack_point);

                    SetBattleDamageValueText(ID, param, attack_point);
                    SetBattleAddDamageList(ID, attack_point);
                }
                break;
            case PlayerInterface.NOW_MODE.Tutorial:
                SetBattleDamageValueText(ID, param, attack_point);
                SetBattleAddDamageList(ID, attack_point);
                break;
            case PlayerInterface.NOW_MODE.Collection:
                SetBattleDamageValueText(ID, param, attack_point);
                SetBattleAddDamageList(ID, attack_point);
                break;
            case PlayerInterface.NOW_MODE.Ending:
            case PlayerInterface.NOW_MODE.SurvivalEnding:
                if (bool_now_buttle)
                {
                    if (!PlayerInterface.IsEnemyId(ID))
                    {
                        SetBattleDamageValueText(ID, param, attack_point);
                        SetBattleAddDamageList(ID, attack_point);
                    }
                }
                break;
            case PlayerInterface.NOW_MODE.Story:
                    //バフ能力分
                        if (bool_now_buttle)
                        {
                            if (attack_point < 0)
                            {
                                // An attack point of -2 is shown and applied as 2 damage from the
                                // enemy to the player that GetHitID finds from the collider.
                                SetStoryDamageValueText(PlayerInterface.GetEnemyId(), param, -attack_point, collider);
                                SetStoryAddDamageList(PlayerInterface.GetEnemyId(), param, -attack_point, BattlePlayerInterface.GetHitID(collider, ID));
                            }
                            else
                            {
                                SetStoryDamageValueText(ID, param, attack_point, collider);
                                SetStoryAddDamageList(ID, param, attack_point, BattlePlayerInterface.GetHitID(collider, ID));
                            }
                        }
                break;

            //spUI反映
            case PlayerInterface.NOW_MODE.Survival:
                if (bool_now_buttle)
                {
                    //バフ能力分
                        if (attack_point < 0)
                        {
                            SetSurvivalDamageValueText(PlayerInterface.GetEnemyId(), param, -attack_point, collider);
                            SetSurvivalAddDamageList(PlayerInterface.GetEnemyId(), param, -attack_point);
                        }
                        else
                        {
                            //ショップの攻撃力UP分反映
                            float set_point = SurvivalShopInterface.GetSurvivalDamage(ID, attack_point);
                            // Positive survival hits are scaled by the shooter's shop bonus and
                            // rounded before they feed the attack score, the text and the damage
                            // lists.
                            set_point = GetFloatFlatDamage(set_point);
                            if (!PlayerInterface.IsEnemyId(ID))
                            {
                                SurvivalStageInterface.SetSurvivalAttackScoreUp(set_point);
                            }
                            SetSurvivalDamageValueText(ID, param, set_point, collider);
                            SetSurvivalAddDamageList(ID, param, set_point);
                        }
                }
                break;
            case PlayerInterface.NOW_MODE.SurvivalShop:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Decides whether a bullet may damage what it touched. Versus-style modes and unlisted ones
    /// allow any hit except on the shooter's own ID; story and survival modes let enemy bullets hit
    /// only non-enemies and player bullets hit only the enemy, so players cannot hurt each other.
    /// </summary>
    public static bool IsBulletDamage(int bullet_ID, Collider2D collider)
    {
        //プレイヤー,敵との判定が
        int collider_id = BattlePlayerInterface.GetPlayerEnemyID(PlayerInterface.GetCoreToPlayer(collider.transform));
        switch (PlayerInterface.GetPlayMode())
        {
            case PlayerInterface.NOW_MODE.Battle:
            case PlayerInterface.NOW_MODE.Tutorial:
            case PlayerInterface.NOW_MODE.Collection:
                if (bullet_ID != collider_id)
                {
                    return true;
                }
                break;
            case PlayerInterface.NOW_MODE.Story:
            case PlayerInterface.NOW_MODE.Ending:
            case PlayerInterface.NOW_MODE.Survival:
            case PlayerInterface.NOW_MODE.SurvivalEnding:
                if (PlayerInterface.IsEnemyId(bullet_ID))
                {
                    if (PlayerInterface.GetEnemyId() != collider_id)
                    {
                        return true;
                    }
                }
                else
                {
                    if (PlayerInterface.GetEnemyId() == collider_id)
                    {
                        return true;
                    }
                }
                break;
            default:
                if (bullet_ID != collider_id)
                {
                    return true;
                }
                break;
        }
        return false;
    }

    /// <summary>
    /// Player 0 fills left to right and players 2 and 3 right to left; player 1 joins the left side
    /// only when there are three or more players.
    /// </summary>
    public static void SetDamageSliderDirection(UnityEngine.UI.Slider damage_Slider, int player_number)
    {
        switch (player_number)
        {
            case 0:
                damage_Slider.direction = UnityEngine.UI.Slider.Direction.LeftToRight;
                break;
            case 1:
                if (PlayerInterface.GetPlayerNumbers() >= 3)
                {
                    damage_Slider.direction = UnityEngine.UI.Slider.Direction.LeftToRight;
                }
                else
                {
                    damage_Slider.direction = UnityEngine.UI.Slider.Direction.RightToLeft;
                }
                break;
            case 2:
                damage_Slider.direction = UnityEngine.UI.Slider.Direction.RightToLeft;
                break;
            case 3:
                damage_Slider.direction = UnityEngine.UI.Slider.Direction.RightToLeft;
                break;
            default:
                damage_Slider.direction = UnityEngine.UI.Slider.Direction.LeftToRight;
                break;
        }
    }

    public static float GetBattleDamageValue(int player_number)
    {
        return battle_player_damages[player_number];
    }

    /// <summary>
    /// Battle, Ending, Tutorial and Collection lay out the shared versus bar; SurvivalEnding and
    /// every other mode use the story life bars.
    /// </summary>
    public static void SetSliderPositionValue(int player_number, RectTransform number_rect, float default_width_size)
    {
        //スライダーの設定

        switch (PlayerInterface.GetPlayMode())
        {
            case PlayerInterface.NOW_MODE.Battle:
            case PlayerInterface.NOW_MODE.Ending:
            case PlayerInterface.NOW_MODE.Tutorial:
            case PlayerInterface.NOW_MODE.Collection:
                SetBattleSliderPositionValue(player_number, number_rect, default_width_size);
                break;
            case PlayerInterface.NOW_MODE.SurvivalEnding:
            default:
                SetStorySliderPositionValue(player_number, number_rect, default_width_size);
                break;
        }
    }
    /// <summary>
    /// Each player's segment of one shared bar is sized by damage plus the base of 5. Three players
    /// with damage 0, 10 and 20 weigh 5, 15 and 25 out of 45, so on a 450-wide bar player 1 starts
    /// 50 in from the left and ends 250 in from the right.
    /// </summary>
    public static void SetBattleSliderPositionValue(int player_number, RectTransform number_rect, float default_width_size)
    {
        number_rect.offsetMax = new Vector2(GetBattleSilderMax(player_number, default_width_size), 0);
        number_rect.offsetMin = new Vector2(GetBattleSilderMin(player_number, default_width_size), 0);
        
    }

    /// <summary>
    /// Passing true to GetPotisionValue sums the players after this one, giving the right-side
    /// inset as a negative offset.
    /// </summary>
    private static float GetBattleSilderMax(int player_number, float default_width_size)
    {
        return -default_width_size * GetPotisionValue(player_number, true) / GetDamageAllValue();
    }
    /// <summary>
    /// The default flag sums the players before this one, giving the left-side inset.
    /// </summary>
    private static float GetBattleSilderMin(int player_number, float default_width_size)
    {
        return default_width_size * GetPotisionValue(player_number) / GetDamageAllValue();
    }

    /// <summary>
    /// Bar 0 takes the top half of the height and bars 1 to 4 the bottom half.
    /// </summary>
    public static void SetStorySliderPositionDefault(int number, RectTransform number_rect, float default_width_size_y)
    {
        switch (number)
        {
            case 0:
                number_rect.offsetMax = new Vector2(number_rect.offsetMax.x, -(default_width_size_y / 2));
                break;
            case 1:
                number_rect.offsetMin = new Vector2(number_rect.offsetMin.x, (default_width_size_y / 2));
                break;
            case 2:
                number_rect.offsetMin = new Vector2(number_rect.offsetMin.x, (default_width_size_y / 2));
                break;
            case 3:
                number_rect.offsetMin = new Vector2(number_rect.offsetMin.x, (default_width_size_y / 2));
                break;
            case 4:
                number_rect.offsetMin = new Vector2(number_rect.offsetMin.x, (default_width_size_y / 2));
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Bar 0 is the enemy life bar; bars 1 to 4 stack player slices along one team bar, with bar k
    /// covering player k-1. With lives {0:10, 1:6}, a maximum of 20 and width 400, bar 1 spans 0 to
    /// 200 and bar 2 spans 200 to 320.
    /// </summary>
    public static void SetStorySliderPositionValue(int number, RectTransform number_rect, float default_width_size)
    {
        switch (number)
        {
            case 0:
                number_rect.offsetMax = new Vector2(GetStorySilderMax(default_width_size, Story_Enemy_life_now, Story_Enemy_life_max), number_rect.offsetMax.y);
                break;
            case 1:
                number_rect.offsetMax = new Vector2(GetStoryPlayerSilderMax(default_width_size, number, Story_Player_All_life_max), number_rect.offsetMax.y);
                number_rect.offsetMin = new Vector2(GetStoryPlayerSilderMin(default_width_size, number, Story_Player_All_life_max), number_rect.offsetMin.y);
                break;
            case 2:
                number_rect.offsetMax = new Vector2(GetStoryPlayerSilderMax(default_width_size, number, Story_Player_All_life_max), number_rect.offsetMax.y);
                number_rect.offsetMin = new Vector2(GetStoryPlayerSilderMin(default_width_size, number, Story_Player_All_life_max), number_rect.offsetMin.y);
                break;
            case 3:
                number_rect.offsetMax = new Vector2(GetStoryPlayerSilderMax(default_width_size, number, Story_Player_All_life_max), number_rect.offsetMax.y);
                number_rect.offsetMin = new Vector2(GetStoryPlayerSilderMin(default_width_size, number, Story_Player_All_life_max), number_rect.offsetMin.y);
                break;
            case 4:
                number_rect.offsetMax = new Vector2(GetStoryPlayerSilderMax(default_width_size, number, Story_Player_All_life_max), number_rect.offsetMax.y);
                number_rect.offsetMin = new Vector2(GetStoryPlayerSilderMin(default_width_size, number, Story_Player_All_life_max), number_rect.offsetMin.y);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Sums life for players 0 to number-1 and pulls the right edge in by the missing fraction;
    /// above the maximum the ratio is held at 1, so the edge stays at 0.
    /// </summary>
    static private float GetStoryPlayerSilderMax(float default_width_size, int number, float max_life)
    {
        float all_life = 0;
        foreach (KeyValuePair<int, float> life in player_life_list)
        {
            if (life.Key <= number - 1)
            {
                all_life += life.Value;
            }
        }
        if( all_life > max_life)
        {
            //全員の最大体力が上回った場合、自分の体力で除算して限界を圧す
            return (-default_width_size * (1 - (all_life / all_life)));
        }
        return (-default_width_size * (1 - (all_life / max_life)));
    }

    /// <summary>
    /// The left edge is the life of the players before this bar's player, so bar 1 always starts at
    /// 0.
    /// </summary>
    static private float GetStoryPlayerSilderMin(float default_width_size, int number, float max_life)
    {
        if (number == 1)
        {
            return 0;
        }
        float all_life = 0;
        foreach (KeyValuePair<int, float> life in player_life_list)
        {
            if (life.Key <= number - 2)
            {
                all_life += life.Value;
            }
        }
        return (default_width_size * ((all_life) / (max_life)));
    }

    /// <summary>
    /// At or below 0 the bar collapses fully; otherwise the right edge moves in by the lost
    /// fraction, so 13 of 26 on a 400-wide bar gives -200.
    /// </summary>
    static private float GetStorySilderMax(float default_width_size, float now_life, float max_life)
    {
        if (now_life <= 0)
        {
            return -default_width_size;
        }
        return (-default_width_size * (1 - (now_life / max_life)));
    }


    /// <summary>
    /// Number 0 uses enemy life; every other number uses the team totals.
    /// </summary>
    public static void SetSliderTextPositionValue(int player_number, RectTransform text_rect, float default_width_size)
    {
        switch (player_number)
        {
            case 0:
                SetStoryTextMax(text_rect, Story_Enemy_life_now, Story_Enemy_life_max, default_width_size);
                break;
            case 1:
                SetStoryTextMax(text_rect, Story_Player_All_life_now, Story_Player_All_life_max, default_width_size);
                break;
            default:
                SetStoryTextMax(text_rect, Story_Player_All_life_now, Story_Player_All_life_max, default_width_size);
                break;
        }
    }

    /// <summary>
    /// At or below 30 percent the width is set to default_width_size. anchorMax is then set again
    /// in every case to the inverse of the life fraction, so half life gives 2 and zero or less
    /// gives 1, and anchorMin ends at (1, 0).
    /// </summary>
    static private void SetStoryTextMax(RectTransform text_rect, float now, float max, float default_width_size)
    {
        if (now / max <= 0.30f)
        {
            text_rect.anchorMax = new Vector2(0, 1);
            text_rect.anchorMin = new Vector2(1, 0);
            text_rect.sizeDelta = new Vector2(default_width_size, text_rect.sizeDelta.y);
        }
        if (now <= 0)
        {
            text_rect.anchorMax = new Vector2(1f, 1);
        }
        else
        {
            text_rect.anchorMax = new Vector2((1f / (now / max)), 1);
        }
        text_rect.anchorMin = new Vector2(1, 0);
    }

    /// <summary>
    /// Puts the lagging bar's edge at 1 on the side the player's bar fills from: the right edge
    /// when IsNumberPlayersHarfOver is true under the versus layouts, the left edge otherwise and
    /// in Story and Survival.
    /// </summary>
    public static void SetSliderBeforePositionDefault(int player_number, RectTransform damage_rect, RectTransform before_rect)
    {
        switch (PlayerInterface.GetPlayMode())
        {
            case PlayerInterface.NOW_MODE.Battle:
            case PlayerInterface.NOW_MODE.Ending:
            case PlayerInterface.NOW_MODE.Tutorial:
            case PlayerInterface.NOW_MODE.Collection:
            case PlayerInterface.NOW_MODE.SurvivalEnding:
                if (PlayerInterface.IsNumberPlayersHarfOver(player_number))
                {
                    before_rect.offsetMax = new Vector2(1, 0);
                }
                else
                {
                    before_rect.offsetMin = new Vector2(1, 0);
                }
                break;
            case PlayerInterface.NOW_MODE.Story:
                before_rect.offsetMin = new Vector2(1, 0);
                break;
            case PlayerInterface.NOW_MODE.Survival:
                before_rect.offsetMin = new Vector2(1, 0);
                break;
            case PlayerInterface.NOW_MODE.SurvivalShop:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Scales the lagging edge by 1 minus hit over weight. Versus modes use half the hit over the
    /// player's damage plus 5: an offset of 100, a hit of 4 and damage 15 become 90. Story-style
    /// modes use the full hit over the bar's current life plus 5, with bar 0 the enemy and bar 1
    /// the team.
    /// </summary>
    public static void SetSliderBeforePositionValue(int player_number, RectTransform damage_rect, RectTransform before_rect, float attack_damages)
    {
        switch (PlayerInterface.GetPlayMode())
        {
            case PlayerInterface.NOW_MODE.Battle:
            case PlayerInterface.NOW_MODE.Ending:
            case PlayerInterface.NOW_MODE.Tutorial:
            case PlayerInterface.NOW_MODE.Collection:
                if (PlayerInterface.IsNumberPlayersHarfOver(player_number))
                {
                    before_rect.offsetMax = new Vector2(before_rect.offsetMax.x - ((attack_damages / 2) / GetBattleBeforePotisionValue(player_number)) * (before_rect.offsetMax.x), 0);
                }
                else
                {
                    before_rect.offsetMin = new Vector2(before_rect.offsetMin.x - ((attack_damages / 2) / GetBattleBeforePotisionValue(player_number)) * (before_rect.offsetMin.x), 0);
                }
                break;
            case PlayerInterface.NOW_MODE.Story:
            	before_rect.offsetMin = new Vector2(before_rect.offsetMin.x - ((attack_damages / 1) / GetStoryBeforePotisionValue(player_number)) * (before_rect.offsetMin.x), 0);
            break;
            case PlayerInterface.NOW_MODE.Survival:
            before_rect.offsetMin = new Vector2(before_rect.offsetMin.x - ((attack_damages / 1) / GetStoryBeforePotisionValue(player_number)) * (before_rect.offsetMin.x), 0);
            break;
            case PlayerInterface.NOW_MODE.SurvivalEnding:
            before_rect.offsetMin = new Vector2(before_rect.offsetMin.x - ((attack_damages / 1) / GetStoryBeforePotisionValue(player_number)) * (before_rect.offsetMin.x), 0);
            break;
            case PlayerInterface.NOW_MODE.SurvivalShop:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Sets the lagging edge directly from a fraction: with persent 0.75 and a 400-wide damage bar
    /// the edge sits 100 in, as a negative offset on the right side.
    /// </summary>
    public static void SetSliderBeforePositionSort(int player_number, RectTransform damage_rect, RectTransform before_rect, float persent)
    {
        switch (PlayerInterface.GetPlayMode())
        {
            case PlayerInterface.NOW_MODE.Battle:
            case PlayerInterface.NOW_MODE.Ending:
            case PlayerInterface.NOW_MODE.Tutorial:
            case PlayerInterface.NOW_MODE.Collection:
            case PlayerInterface.NOW_MODE.SurvivalEnding:
                if (PlayerInterface.IsNumberPlayersHarfOver(player_number))
                {
                    before_rect.offsetMax = new Vector2(-((1 - (persent)) * (Mathf.Round((damage_rect.rect.width) * 10f) / 10f)), 0);
                }
                else
                {
                    before_rect.offsetMin = new Vector2((1 - (persent)) * (Mathf.Round((damage_rect.rect.width) * 10f) / 10f), 0);
                }
                break;
            case PlayerInterface.NOW_MODE.Story:
            	before_rect.offsetMin = new Vector2((1 - (persent)) * (Mathf.Round((damage_rect.rect.width) * 10f) / 10f), 0);
                break;
            case PlayerInterface.NOW_MODE.Survival:
            	before_rect.offsetMin = new Vector2((1 - (persent)) * (Mathf.Round((damage_rect.rect.width) * 10f) / 10f), 0);
                break;
            case PlayerInterface.NOW_MODE.SurvivalShop:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Width of the lagging bar as a fraction of the damage bar.
    /// </summary>
    public static float GetBattleSliderBeforePersent(RectTransform damage_rect, RectTransform before_rect)
    {
           return before_rect.rect.width / damage_rect.rect.width;
    }
    
    /// <summary>
    /// While the lagging bar is wider than 1, each call moves its edge inward by 0.2 percent of the
    /// damage bar width, so it catches up over repeated calls; a 500-wide bar moves 1 unit per
    /// call.
    /// </summary>
    public static void SetBattleSliderBeforePositionMoving(int player_number, RectTransform damage_rect, RectTransform before_rect)
    {
        if( before_rect.rect.width > 1)
        {
            switch (PlayerInterface.GetPlayMode())
            {
                case PlayerInterface.NOW_MODE.Battle:
                case PlayerInterface.NOW_MODE.Ending:
                case PlayerInterface.NOW_MODE.Tutorial:
                case PlayerInterface.NOW_MODE.Collection:
                case PlayerInterface.NOW_MODE.SurvivalEnding:
                    if (PlayerInterface.IsNumberPlayersHarfOver(player_number))
                    {
                        before_rect.offsetMax = new Vector2(before_rect.offsetMax.x - ((damage_rect.rect.width * SliderBefore_moving_speed)), 0);
                    }
                    else
                    {
                        before_rect.offsetMin = new Vector2(before_rect.offsetMin.x + ((damage_rect.rect.width * SliderBefore_moving_speed)), 0);
                    }
                    break;
            case PlayerInterface.NOW_MODE.Story:
            	before_rect.offsetMin = new Vector2(before_rect.offsetMin.x + ((damage_rect.rect.width * SliderBefore_moving_speed)), 0);
                    break;
                case PlayerInterface.NOW_MODE.Survival:
            	before_rect.offsetMin = new Vector2(before_rect.offsetMin.x + ((damage_rect.rect.width * SliderBefore_moving_speed)), 0);
                    break;
                case PlayerInterface.NOW_MODE.SurvivalShop:
            	before_rect.offsetMin = new Vector2(before_rect.offsetMin.x + ((damage_rect.rect.width * SliderBefore_moving_speed)), 0);
                    break;
                default:
                    break;
            }
        }
    }


    /// <summary>
    /// Scratch total shared by GetDamageAllValue and GetDamageAll; each call resets it, so callers
    /// use the returned value, not the field.
    /// </summary>
    private static float all_value = 0;

    /// <summary>
    /// Total weight of the versus bar: each player's damage plus the base of 5, so it is above 0
    /// whenever there is at least one player.
    /// </summary>
    public static float GetDamageAllValue()
    {
        all_value = 0;  
        for (int i = 0; i < battle_player_damages.Count; ++i)
        {
            all_value += battle_player_damages[i] + damage_default;
        }
        return all_value;
    }

    public static float GetDamageAll(List<float> damage_list)
    {
        all_value = 0;
        for (int i = 0; i < damage_list.Count; ++i)
        {
            all_value += damage_list[i];
        }
        return all_value;
    }

    public static float GetStoryDamageAllValue()
    {
        return (Story_Player_All_life_now + Story_Enemy_life_now);
    }
    //ストーリー終了時にUIで表示する判定
    public static float GetStoryPlayerRemainLife()
    {
        // Life the team has lost so far.
        return Story_Player_All_life_max - Story_Player_All_life_now;
    }
    //ストーリー終了時にUIで表示する判定
    public static float GetStoryPlayerNowLife()
    {
        return Story_Player_All_life_now;
    }
    //ストーリー終了時にUIで表示する判定
    public static float GetStoryPlayerAllLife()
    {
        return Story_Player_All_life_max;
    }
    //ストーリー終了時にUIで表示する判定
    public static float GetStoryEnemyRemainLife()
    {
        return Story_Enemy_life_max - Story_Enemy_life_now;
    }

    public static bool IsStoryLifeStatus()
    {
        if (Story_Player_All_life_now <= 0 || Story_Enemy_life_now <= 0)
        {
            return true;
        }
        return false;
    }

    public static string GetStringStoryFinishPlayerStatus()
    {
        return TextInterface.GetBattleSceneTextName(IsStoryFinishPlayerStatus());
    }

    /// <summary>
    /// Player defeat is tested first, so if both sides are at 0 the result is FAILED; TIMEUP means
    /// both still have life. SetStoryRoundFinish, IsStoryFinishPlayerWin and the text lookup all
    /// switch on these exact strings.
    /// </summary>
    public static string IsStoryFinishPlayerStatus()
    {
        if (Story_Player_All_life_now <= 0)
        {
            return "FAILED";
        }
        if (Story_Enemy_life_now <= 0)
        {
            return "CLEAR";
        }
        return "TIMEUP";
    }

    public static bool IsStoryFinishPlayerWin()
    {
        switch (IsStoryFinishPlayerStatus())
        {
            case "FAILED":
                return false;
            case "TIMEUP":
                return false;
            case "CLEAR":
                return true;
            default:
                return false;
        }
    }


    /// <summary>
    /// A clear takes the colour of the last player who hit the enemy; any other result uses colour
    /// index 4.
    /// </summary>
    public static Color GetStoryFinishPlayerStatusColor()
    {
        if(IsStoryFinishPlayerWin())
        {
            return PlayerInterface.GetPlayerColorBackArufa(last_player_id);
        }
        return PlayerInterface.GetPlayerColorBackArufa(4);
    }

    public static string GetStoryLastBulletSize()
    {
        return last_bullet_size;
    }

    static int PotisionValue_num = 0;
    static float PotisionValue_damagevalue = 0;
    /// <summary>
    /// Sums damage plus 5 for players numbered below player_number, or above it when min is true.
    /// For damage [0, 10, 20] and player 1, false gives 5 and true gives 25.
    /// </summary>
    private static float GetPotisionValue(int player_number , bool min = false)
    {
        PotisionValue_num = 0;
        PotisionValue_damagevalue = 0;
        foreach (var player in battle_player_damages)
        {
            if (min)
            {
                if (player_number < PotisionValue_num)
                {
                    PotisionValue_damagevalue += player + damage_default;
                }
            }
            else
            {
                if (player_number > PotisionValue_num)
                {
                    PotisionValue_damagevalue += player + damage_default;
                }
            }
            PotisionValue_num++;
        }
        return PotisionValue_damagevalue;
    }
    private static float GetBattleBeforePotisionValue(int player_number)
    {
        return battle_player_damages[player_number] + damage_default;
    }
    /// <summary>
    /// Only 0 (enemy) and 1 (team) have a weight; other numbers get 0.
    /// </summary>
    private static float GetStoryBeforePotisionValue(int player_number)
    {
        switch (player_number)
        {
            case 0:
                return Story_Enemy_life_now + damage_default;
            case 1:
                return Story_Player_All_life_now + damage_default;
            default:
                return 0;
        }
    }

    public static float GetFloatBattleTimeNow(float now_time)
    {
        return GetFloatBattleTimeLimit() - now_time;
    }

    /// <summary>
    /// Every mode except Ending and SurvivalEnding uses the Battle limit.
    /// </summary>
    public static float GetFloatBattleTimeLimit()
    {
        switch (PlayerInterface.GetPlayMode())
        {
            case PlayerInterface.NOW_MODE.Battle:
                return Battle_time_limit;
            case PlayerInterface.NOW_MODE.Ending:
            case PlayerInterface.NOW_MODE.SurvivalEnding:
                return Ending_time_limit;
            case PlayerInterface.NOW_MODE.Story:
            case PlayerInterface.NOW_MODE.Tutorial:
            case PlayerInterface.NOW_MODE.Survival:
            case PlayerInterface.NOW_MODE.SurvivalShop:
            default:
                return Battle_time_limit;
        }
    }

    public static void SetFloatStoryTime(float now_time)
    {
        Story_time = now_time;
    }

    /// <summary>
    /// Counts down from the 600-second story limit using the time stored by SetFloatStoryTime.
    /// </summary>
    public static float GetFloatStoryTimeNow()
    {
        return Story_time_limit - Story_time;
    }
    public static float GetFloatStoryTime()
    {
        return  Story_time;
    }

    /// <summary>
    /// True during the last 12 seconds; with a 60-second limit, once the elapsed time passes 48.
    /// </summary>
    public static bool IsTimeLimitNear(float nowtime)
    {
        if (nowtime > GetFloatBattleTimeLimit() - 12f)// 12 -6~0 6
        {
            return true;
        }
        return false;
    }

    public static void SetBattleDamageValueText(int shot_id, Entity_Bullet_list.Param param, float attack_point)
    {
        canvas_UI_Score.SetDamageMessage(shot_id, param, attack_point);
    }
    /// <summary>
    /// Picks the UI slot for the damage text: an enemy shot goes to the slot after the hit player's
    /// index from GetHitID, and a player shot goes to slot 0, the enemy's.
    /// </summary>
    public static void SetStoryDamageValueText(int shot_id, Entity_Bullet_list.Param param, float attack_point, Collider2D collider = null)
    {
        if (PlayerInterface.IsEnemyId(shot_id))
        {
            //攻撃者側
            int hit_id = BattlePlayerInterface.GetHitID(collider, 0);
            //プレイヤー2,プレイヤー3,プレイヤー4
            canvas_UI_Score.SetDamageMessage( hit_id + 1, param, attack_point);
        }
        else
        {
            //敵
            canvas_UI_Score.SetDamageMessage(0, param, attack_point);
        }
    }

    /// <summary>
    /// Survival uses fixed slots: 1 for hits from the enemy and 0 for hits on it.
    /// </summary>
    public static void SetSurvivalDamageValueText(int shot_id,Entity_Bullet_list.Param param, float attack_point, Collider2D collider = null)
    {
        if (PlayerInterface.IsEnemyId(shot_id))
        {
            canvas_UI_Score.SetDamageMessage(1, param, attack_point);
        }
        else
        {
            canvas_UI_Score.SetDamageMessage(0, param, attack_point);
        }
    }

    /// <summary>
    /// Rounds the bonus once, adds it to the survival attack score and shows it on the score
    /// canvas.
    /// </summary>
    public static void SetSurvivalUnstableDamageValueText(float attack_damage_plus)
    {
        attack_damage_plus = GetFloatFlatDamage(attack_damage_plus);
        SurvivalStageInterface.SetSurvivalAttackScoreUp(attack_damage_plus);
        canvas_UI_Score.SetBeforeSurvivalParts(attack_damage_plus);
    }

    /// <summary>
    /// Spreads numbered UI copies side by side around score_object's position, one width apart,
    /// with limit_harf as half the limit rounded up. With four players and limit 4, numbers 0 to 3
    /// land at -1.5, -0.5, 0.5 and 1.5 widths; with three players and limit 3, number 1 stays at
    /// the centre and 0 and 2 move one width left and right.
    /// </summary>
    public static Vector3 GetUINumbersPositionHorizon(GameObject score_object,int number,int limit)
    {
        int limit_harf = (limit + 1) / 2;
        float width = score_object.GetComponent<RectTransform>().sizeDelta.x;
        if(PlayerInterface.GetPlayerNumbers() % 2 == 0)
        {
            if (number >= PlayerInterface.GetPlayerNumbers() - limit_harf)
            {
                return new Vector3(score_object.transform.localPosition.x + (width * ((number - limit_harf))) + ((width * 0.5f)), score_object.transform.localPosition.y, score_object.transform.localPosition.z);
            }
            else if(number < PlayerInterface.GetPlayerNumbers() - limit_harf)
            {
                return new Vector3(score_object.transform.localPosition.x - (width * ((limit_harf - number - 1))) - ((width * 0.5f)), score_object.transform.localPosition.y, score_object.transform.localPosition.z);
            }
        }
        else
        {
            if (number == PlayerInterface.GetPlayerNumbers() - limit_harf)
            {
                return score_object.transform.localPosition;
            }
            else if (number > PlayerInterface.GetPlayerNumbers() - limit_harf)
            {
                return new Vector3(score_object.transform.localPosition.x + (width * (limit_harf - 1)), score_object.transform.localPosition.y, score_object.transform.localPosition.z);
            }
            else
            {
                return new Vector3(score_object.transform.localPosition.x - (width * (limit_harf - 1)), score_object.transform.localPosition.y, score_object.transform.localPosition.z);
            }
        }
        return score_object.transform.localPosition;
        
    }

    /// <summary>
    /// Same layout along y using the height, with higher numbers placed lower: with four players
    /// and limit 4, numbers 0 to 3 sit at +1.5, +0.5, -0.5 and -1.5 heights.
    /// </summary>
    public static Vector3 GetUINumbersPositionVertical(GameObject score_object, int number, int limit)
    {
        int limit_harf = (limit + 1) / 2;
        float width = score_object.GetComponent<RectTransform>().sizeDelta.y;
        if (PlayerInterface.GetPlayerNumbers() % 2 == 0)
        {
            if (number >= PlayerInterface.GetPlayerNumbers() - limit_harf)
            {
                return new Vector3(score_object.transform.localPosition.x, score_object.transform.localPosition.y - (width * ((number - limit_harf))) - ((width * 0.5f)), score_object.transform.localPosition.z);
            }
            else if (number < PlayerInterface.GetPlayerNumbers() - limit_harf)
            {
                return new Vector3(score_object.transform.localPosition.x, score_object.transform.localPosition.y + (width * ((limit_harf - number - 1))) + ((width * 0.5f)), score_object.transform.localPosition.z);
            }
        }
        else
        {
            if (number == PlayerInterface.GetPlayerNumbers() - limit_harf)
            {
                return score_object.transform.localPosition;
            }
            else if (number > PlayerInterface.GetPlayerNumbers() - limit_harf)
            {
                return new Vector3(score_object.transform.localPosition.x, score_object.transform.localPosition.y - (width * (limit_harf - 1)), score_object.transform.localPosition.z);
            }
            else
            {
                return new Vector3(score_object.transform.localPosition.x, score_object.transform.localPosition.y + (width * (limit_harf - 1)), score_object.transform.localPosition.z);
            }
        }
        return score_object.transform.localPosition;
    }

}
