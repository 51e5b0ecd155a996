/*
 * Keeps all survival-mode state in static fields and computes its rules: score points,
 * cleaned-robot count, cleared stages, deaths, enemy spawning and difficulty scaling. The robot
 * count drives difficulty: GetSurvivalSpawnDifficultyLimitCount turns it into a step from 0 to 3,
 * and that step indexes every per-difficulty table. A run starts with SetSurvivalDataReset and
 * each stage with SetSurvivalEnemyReset; after that, SetSurvivalEnemySpawn and the remove methods
 * drive a mob-then-boss cycle. Between stages the run totals are copied into remaining_score and
 * restored from it, and GetSurvivalScoreList builds the entry that SetSurvivalScoreSave stores.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// サバイバルステージ専用の計算。
/// </summary>
public class SurvivalStageInterface : MonoBehaviour
{
    /// <summary>
    /// Only the first component to wake is kept here. Every other method and field in the class is
    /// static, so the instance itself carries no state.
    /// </summary>
    public static SurvivalStageInterface instance;

    /// <summary>
    /// スタート時に一回だけ呼び出される。
    /// </summary>
    private void Awake()
    {
        // A second copy destroys its own GameObject and returns, so the first stays the instance.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }//Awake_E

    /// <summary>
    /// スコアに表示する名前
    /// </summary>
    private static string Survival_name = "cleaning_robot";
    /// <summary>
    /// サバイバルポイント
    /// </summary>
    private static int Survival_score_point = 0;
    /// <summary>
    /// 掃除したロボット(RAで)
    /// </summary>
    private static int Survival_score_robot = 0;
    /// <summary>
    /// クリアしたステージのリスト
    /// </summary>
    private static List<int> Survival_clear_stage_list = new List<int>();
    /// <summary>
    /// 死亡カウント
    /// </summary>
    private static int Survival_death_count = 0;
    /// <summary>
    /// 死亡カウント上限値
    /// </summary>
    private static int Survival_death_limit = 99;
    /// <summary>
    /// スコアの開始値
    /// </summary>
    private static int Survival_start_score_robot = 0;

    /// <summary>
    /// エンディング開始時に出すロボットの数
    /// </summary>
    private static readonly int Survival_ending_robot_spawn_limit = 5;
    /// <summary>
    /// Counts robots removed during the ending. While it is 0, SetSurvivalEnemySpawn spawns a batch
    /// of Survival_ending_robot_spawn_limit robots instead of one.
    /// </summary>
    private static int Survival_ending_robot = 0;//スコア

    /// <summary>
    /// 選択した面の番号
    /// </summary>
    private static int spawn_select_Stage_count = -1;
    /// <summary>
    /// ロボットのリミット値
    /// </summary>
    private static int survival_max_robot_Limit = 50;

    /// <summary>
    /// エフェクトの数
    /// </summary>
    private static int survival_bonus_effect_count = 0;
    /// <summary>
    /// コンボの数
    /// </summary>
    private static int survival_bonus_combo_count = 0;
    /// <summary>
    /// 攻撃ボーナスの倍率
    /// </summary>
    private static float survival_bonus_effect_math = 0.3f;

    /// <summary>
    /// 修理の割合
    /// </summary>
    private static readonly float survival_repair_parcent = 0.5f;
    /// <summary>
    /// 難易度が上がるロボット数
    /// </summary>
    private static readonly int[] survival_difficulty_limit_list = { 20, 40, 70 };
    /// <summary>
    /// ボスのライフ
    /// </summary>
    private static readonly float[] survival_boss_life_list = { 15.0f, 20.0f, 25.0f, 30.0f };
    /// <summary>
    /// 雑魚のライフ
    /// </summary>
    private static readonly float[] survival_mob_life_list = { 0.5f, 0.7f, 1.0f, 1.3f };
    /// <summary>
    /// 雑魚のスポーン数
    /// </summary>
    private static readonly int[] survival_mob_spawn_list = { 2, 2, 3, 4 };
    /// <summary>
    /// FunctionCountの倍率
    /// </summary>
    private static readonly float[] survival_enemy_function_list = { 0.7f, 1.0f, 1.2f, 1.4f };
    /// <summary>
    /// 待機時間の倍率
    /// </summary>
    private static readonly float[] survival_enemy_time_list = { 1.1f, 1.0f, 0.9f, 0.8f };
    /// <summary>
    /// 発射倍率
    /// </summary>
    private static readonly float[] survival_enemy_plus_list = { 0.9f, 1.0f, 1.1f, 1.2f };
    /// <summary>
    /// 発射弾数
    /// </summary>
    private static readonly int[] survival_return_bullet_list = { 0, 1, 2, 2 };

    /// <summary>
    /// ボスが大きくなるロボット数
    /// </summary>
    private static readonly int survival_robot_limit_herf = 40;

    /// <summary>
    /// プレイヤーの倍率数
    /// </summary>
    private static readonly float survival_twin_player_math = 1.3f;

    /// <summary>
    /// 攻撃ボーナスの倍率
    /// </summary>
    public static readonly float survival_Attack_Bouns = 10000;
    /// <summary>
    /// 攻撃ボーナスの基準値
    /// </summary>
    public static readonly float survival_Attack_Bouns_standard = 10000;
    /// <summary>
    /// ライフボーナス
    /// </summary>
    public static readonly float survival_stage_life_Bouns = 5000;
    /// <summary>
    /// 面クリアボーナス
    /// </summary>
    public static readonly float survival_stage_clear_Bouns = 5000;
    /// <summary>
    /// 全クリアボーナスの倍率
    /// </summary>
    public static readonly float survival_allclear_Bouns_math = 100000;
    /// <summary>
    /// プレイヤーのライフ初期値
    /// </summary>
    private static readonly float survival_player_default_life = 10;

    /// <summary>
    /// サバイバルモードの名前を設定する
    /// </summary>
    public static void SetSurvivalScoreStartDefault()
    {
        // Survival_name keeps its built-in default unless IsSTEAMvar is true; in that case the
        // name from GetSteamName replaces it for the score display.
        if(PlayerInterface.IsSTEAMvar()) Survival_name = SteamSettingInterface.GetSteamName();       
    }//SetSurvivalScoreStartDefault_E

    /// <summary>
    /// サバイバルモードのデータリセット
    /// </summary>
    public static void SetSurvivalScoreDelete()
    {
        // Resets this class's run state first, then calls the shop reset and the ScoreInterface
        // survival enemy reset, so all three are cleared together for a new run.
        SetSurvivalDataReset();
        SurvivalShopInterface.SetSurvivalShopReset();
        ScoreInterface.SetScoreSurvivalEnemyZero();  
    }//SetSurvivalScoreDelete_E

    /// <summary>
    /// サバイバルモードのデータリセット
    /// </summary>
    public static void SetSurvivalDataReset()
    {
        Survival_score_point = 0;//RAポイント初期化
        Survival_score_robot = 0;//ロボット初期化
        Survival_death_count = 0;
        Survival_start_score_robot = 0;
        Survival_clear_stage_list.Clear();
        Survival_ending_robot = 0;
        // remaining_score is only created here, so this reset has to run before
        // SetSurvivalLoadRemainScore, SetSurvivalSavePlayTime, SetSurvivalSaveRemainScore or
        // GetSurvivalScoreList, since all of them read it.
        remaining_score = new Survival_Score_Object();
        // The robot limit is read from PlayerInterface once per run and cached. The
        // remaining-count, all-clear and bonus formulas all use this cached value.
        survival_max_robot_Limit = PlayerInterface.GetSurvivalRobotLimit();

        spawn_remove_count = 0;
    }//SetSurvivalDataReset_E

    /// <summary>
    /// サバイバルモードのステージ切り替わり時の敵関連をリセットする。
    /// </summary>
    public static void SetSurvivalEnemyReset()
    {
        // Both bonus counters restart for each stage, so a combo built in one stage does not raise
        // attack scores in the next.
        survival_bonus_effect_count = 0;
        survival_bonus_combo_count = 0;

        // The spawn and spawn-point indexes go back to the start of the stage lists; the ending
        // spawner uses the same two indexes.
        spawn_count = 0;
        spawn_point_count = 0;
        spawn_remove_count = 0;
        boss_object_count = 0;
        // Takes a snapshot of the robot count at stage start. IsBigBoss reads this snapshot rather
        // than the live count, so the boss size stays fixed for the whole stage.
        Survival_start_score_robot = Survival_score_robot;

        // The two sheets are only assigned here, so this reset must run before any spawn call of
        // the stage reads them.
        Survival_Sheet = SceneManagementInterface.GetSurvivalEnemyListNow();
        Survival_endroll_Sheet = SceneManagementInterface.GetSurvivalEndrollEnemyList();
    }//SetSurvivalEnemyReset_E

    //Score管理

    private static Survival_Score_Object remaining_score;
    /// <summary>
    /// Restores the run saved by SetSurvivalSaveRemainScore. The status dictionary and clear list
    /// are copied into new collections, so the snapshot's own collections are never handed to the
    /// live state.
    /// </summary>
    public static void SetSurvivalLoadRemainScore()
    {
        Dictionary<string, int> keyValuePairs = new();
        foreach(KeyValuePair<string, int> i in remaining_score.Survival_Stutas_Dictionary)
        {
            keyValuePairs.Add(i.Key, i.Value);
        }
        List<int> clear_pair = new();
        for (int i = 0; i < remaining_score.Survival_clear_stage_list.Count; i++)
        {
            clear_pair.Add(remaining_score.Survival_clear_stage_list[i]);
        }

        // Only points, robot count, clear list and shop statuses come back here; the play time
        // stays in remaining_score, where GetSurvivalScoreList adds it.
        Survival_score_point = remaining_score.Survival_score_point;
        Survival_score_robot = remaining_score.Survival_score_robot;
        Survival_clear_stage_list = clear_pair;

        SurvivalShopInterface.SetStutas(keyValuePairs);
        ScoreInterface.SetScoreDefaultSurvivalLife();
    }//SetSurvivalLoadRemainScore_E
    /// <summary>
    /// Adds the current stage time to the stored total when the stage's results open; from then on
    /// GetSurvivalScoreList no longer adds that stage, so it counts once.
    /// </summary>
    public static void SetSurvivalSavePlayTime()
    {
        remaining_score.Survival_score_time += ScoreInterface.GetFloatStoryTime();
    }//SetSurvivalSavePlayTime_E
    /// <summary>
    /// Snapshots the live run into remaining_score: point and robot counts, a copied clear list,
    /// and the shop statuses.
    /// </summary>
    public static void SetSurvivalSaveRemainScore()
    {
        remaining_score.Survival_score_point = Survival_score_point;
        remaining_score.Survival_score_robot = Survival_score_robot;
        // The list is cleared and then copied element by element, which keeps the snapshot list
        // separate from the live one; clears recorded later only reach it on the next save.
        remaining_score.Survival_clear_stage_list.Clear();
        for (int i = 0; i < Survival_clear_stage_list.Count; i++)
        {
            remaining_score.Survival_clear_stage_list.Add(Survival_clear_stage_list[i]);
        }

        // Each status key is inserted or overwritten. Keys already in the snapshot but missing
        // from the current statuses keep their stored values.
        foreach (KeyValuePair<string,int> i in SurvivalShopInterface.GetStutas())
        {
            if (!remaining_score.Survival_Stutas_Dictionary.ContainsKey(i.Key))
            {
                remaining_score.Survival_Stutas_Dictionary.Add(i.Key, i.Value);
            }
            else
            {
                remaining_score.Survival_Stutas_Dictionary[i.Key] = i.Value; 
            }
        }
    }//SetSurvivalSaveRemainScore_E
    //Death管理

    /// <summary>
    /// プレイヤーの死亡をカウントする。
    /// </summary>
    public static void SetSurvivalDeathScore()
    {
        // Increments the death count but holds it at Survival_death_limit, so a 100th or later
        // death still reads as 99.
        Survival_death_count++;

        if (Survival_death_count > Survival_death_limit)
        {
            Survival_death_count = Survival_death_limit;
        }//カウント止め
    }//SetSurvivalDeathScore

    /// <summary>
    /// ロボットを倒していればスコアを保存する。
    /// </summary>
    public static void SetSurvivalScoreSave()
    {
        // Nothing is saved for a run that cleaned no robots.
        if (Survival_score_robot > 0)
        {
            // The same score object goes to the local ranking save and, when IsSTEAMvar is true,
            // to NCMBSettingInterface as well.
            Survival_Score_Object new_score = GetSurvivalScoreList();
            SaveDataInterface.SetSaveSurvivalRankingData(new_score);
            if (PlayerInterface.IsSTEAMvar())
            {
                NCMBSettingInterface.SetNCMBScoreObjectDefault(new_score);
            }
        }
    }//SetSurvivalScoreSave_E

    /// <summary>
    /// アイテムを使ったかどうか。
    /// </summary>
    public static bool IsSurvivalItemUse()
    {
        // Returns true as soon as any shop status has a value above 0; an empty status set gives
        // false.
        foreach (KeyValuePair<string,int> i in SurvivalShopInterface.GetStutas())
        {
            if (i.Value > 0)
            {
                return true;
            }
        }
        return false;
    }//IsSurvivalItemUse

    /// <summary>
    /// プレイヤーの死亡を取得。
    /// </summary>
    public static bool IsSurvivalDeath()
    {
        // Becomes true after the first recorded death; only SetSurvivalDataReset sets the count
        // back to 0.
        if (Survival_death_count == 0)
        {
            return false;
        }
        return true;
    }//IsSurvivalDeath_E

    /// <summary>
    /// プレイヤーの最大ライフ。
    /// </summary>
    public static float GetSurvivalPlayerDefaultLife()
    {
        // Base life is 10, multiplied by 1.3 to 13 for two players, then passed through the shop's
        // Life_max_UP percentage.
        float life = survival_player_default_life;
        if (PlayerInterface.GetPlayerNumbers() == 2)
        {
            life *= survival_twin_player_math;
        }
        return SurvivalShopInterface.GetPercentParam(life, "Life_max_UP");
    }//GetSurvivalPlayerDefaultLife_E
    /// <summary>
    /// 回復後のライフ。
    /// </summary>
    public static float GetSurvivalPlayerNextLife(float life_now)
    {      
        // Heals by half the maximum life and clamps the result to the range 0 to maximum before
        // GetFloatFlatDamage. Example: with a maximum of 10, a life of 7 gives 7 + 5 = 12, which
        // clamps to 10.
        return ScoreInterface.GetFloatFlatDamage(Mathf.Clamp(life_now + GetSurvivalPlayerDefaultLife() * survival_repair_parcent, 0, GetSurvivalPlayerDefaultLife()));
    }//GetSurvivalStoryRepairLife_E

    /// <summary>
    /// ボスのライフ。
    /// </summary>
    public static float GetSurvivalEnemyDefaultLife()
    {
        // Boss life is taken from the difficulty step. Example: 45 robots gives step 2 and a life
        // of 25, and two players multiply that by 1.3 to 32.5.
        float life = survival_boss_life_list[GetSurvivalSpawnDifficultyLimitCount()];
        if (PlayerInterface.GetPlayerNumbers() == 2)
        {
            life *= survival_twin_player_math;
        }
        return life;
    }//SetSurvivalStoryTakeDamage_E

    /// <summary>
    /// 難易度の段階。
    /// </summary>
    public static int GetSurvivalSpawnDifficultyLimitCount()
    {
        // Counts how many of the thresholds 20, 40 and 70 the robot count has reached, giving 0 to
        // 3. For example, 19 robots gives 0, 40 gives 2, and 70 or more gives 3. The four-entry
        // tables rely on the result never going above 3.
        int difficulty_step = 0;
        for(int x = 0; x < survival_difficulty_limit_list.Length; x++)
        {
            if (Survival_score_robot >= survival_difficulty_limit_list[x]) difficulty_step++;
        }
        return difficulty_step;
    }//Survival_spawn_difficulty_limit_life_E
    /// <summary>
    /// 難易度が上がるちょうどの数かどうか
    /// </summary>
    public static bool IsSurvivalLevelUpCount()
    {
        // Returns true only when the robot count equals one of the thresholds exactly, so a count
        // of 21 after passing 20 returns false.
        for (int x = 0; x < survival_difficulty_limit_list.Length; x++)
        {
            if (Survival_score_robot == survival_difficulty_limit_list[x]) return true;
        }
        return false;
    }//IsSurvivalAttackUpCount
    //------------------------------------------------------------------------------//

    //Spawn管理

    /// <summary>
    /// クリアした面のリストを返す。
    /// </summary>
    public static List<int> GetSurvivalClearStage()
    {
        // Returns the live list itself, so callers see later clears and any change they make
        // affects the run.
        return Survival_clear_stage_list;
    }//ClearStage

    /// <summary>
    /// 面選択をセットする。
    /// </summary>
    public static void SetSurvivalSelectStage(int stage_number)
    {
        // A value of -1 means no stage is selected; SetSurvivalStageClear sets it back to -1 after
        // recording a clear.
        spawn_select_Stage_count = stage_number;
    }//SetStage

    /// <summary>
    /// 選択している面の番号
    /// </summary>
    public static int GetSurvivalSelectStage()
    {
        return spawn_select_Stage_count;
    }//GetSpawnStageCount

    /// <summary>
    /// 面のクリア判定を出す。
    /// </summary>
    public static void SetSurvivalStageClear()
    {
        // Records the selected stage as cleared, then drops the selection.
        Survival_clear_stage_list.Add(spawn_select_Stage_count);
        spawn_select_Stage_count = -1;
    }//SetStageClear

    /// <summary>
    /// 敵をスポーンさせる。
    /// </summary>
    public static void SetSurvivalEnemySpawn()
    {
        // Outside ending mode, every call goes to the normal mob/boss cycle.
        if (!PlayerInterface.IsPlaySurvivalEndingMode())
        {
            SetSurvivalNormalEnemySpawn();
            return;
        }
        else
        {
            // Until the first ending robot is removed, each call spawns a batch of five; after
            // that, each call spawns one.
            if (Survival_ending_robot == 0)
            {
                for (int i = 0; i < Survival_ending_robot_spawn_limit; i++)
                {
                    SetSurvivalEndingEnemySpawn();
                }
            }
            else
            {
                SetSurvivalEndingEnemySpawn();
            }
        }
    }//SetSurvivalEnemySpawn_E

    //Spawn処理
    private static int spawn_count = 0;
    /// <summary>
    /// Number of bosses placed by the last boss spawn; SetSurvivalBossRemove credits this many
    /// robots at once.
    /// </summary>
    private static int boss_object_count = 0;
    /// <summary>
    /// Mobs removed in the current stage. When this reaches GetMobListCount, the next spawn call
    /// brings in the boss.
    /// </summary>
    private static int spawn_remove_count = 0;
    /// <summary>
    /// Index into the current sheet's Spawn_point list. It advances after every spawn and wraps to
    /// 0 at the end of the list.
    /// </summary>
    private static int spawn_point_count = 0;
    /// <summary>
    /// Enemy layout of the stage, set by SetSurvivalEnemyReset; spawn_count indexes its mob_list.
    /// </summary>
    private static Enemy_Stage_List.Survival_Sheet Survival_Sheet;
    private static Enemy_Stage_List.Survival_Endroll_Sheet Survival_endroll_Sheet;
    /// <summary>
    /// Spawns the opening wave when nothing has spawned yet, spawns the boss once the removal count
    /// reaches the expected mob count, and otherwise spawns one more mob while any are left to
    /// spawn.
    /// </summary>
    private static void SetSurvivalNormalEnemySpawn()
    {
        if (spawn_count == 0)
        {
            // The opening wave size follows the difficulty step: 2, 2, 3 or 4 mobs for steps 0 to
            // 3.
            for(int x = 0; x < survival_mob_spawn_list[GetSurvivalSpawnDifficultyLimitCount()]; x++)
            {
                SetSurvivalMobSpawn();
            }
        }
        else if (spawn_remove_count == GetMobListCount())
        {
            SetSurvivalBossSpawn();
            BGMInterface.SetBGMSurvivalStart("Boss");
            ScoreInterface.SetCoverObjectSpecialOpen(PlayerInterface.GetEnemyId(), "BOSS");
        }
        else if (spawn_count < GetMobListCount())
        {
            SetSurvivalMobSpawn();
        }
    }//SetSurvivalNormalEnemySpawn_E
    /// <summary>
    /// Ending spawns cycle through the endroll mob_list and Spawn_point independently, each
    /// wrapping to 0 at its end, and always pass 0.5 as the third argument. Example: 3 mobs and 2
    /// points pair mob 0 with point 0, mob 1 with point 1, and mob 2 with point 0.
    /// </summary>
    private static void SetSurvivalEndingEnemySpawn()
    {
        BattlePlayerInterface.SetSurvivalEnemySpawn(Survival_endroll_Sheet.mob_list[spawn_count], Survival_endroll_Sheet.Spawn_point[spawn_point_count], 0.5f);
        spawn_point_count++;
        if (spawn_point_count >= Survival_endroll_Sheet.Spawn_point.Count)
        {
            spawn_point_count = 0;
        }

        spawn_count++;
        if (spawn_count >= Survival_endroll_Sheet.mob_list.Count)
        {
            spawn_count = 0;
        }
    }//SetSurvivalEndingEnemySpawn_E

    /// <summary>
    /// Gives the number of mob spawns and removals the stage expects before its boss: the mob_list
    /// length minus one less than the boss count. Example: 12 mob entries and 3 big bosses give 12
    /// - 2 = 10. IsBigBoss decides which boss list is used.
    /// </summary>
    private static int GetMobListCount()
    {
        if (IsBigBoss())
        {
            return Survival_Sheet.mob_list.Count - (Survival_Sheet.boss_big_list.Count - 1);
        }
        else
        {
            return Survival_Sheet.mob_list.Count - (Survival_Sheet.boss_middle_list.Count - 1);
        }
    }//GetMobListCount

    /// <summary>
    /// 雑魚スポーン処理
    /// </summary>
    private static void SetSurvivalMobSpawn()
    {
        // Mob life is the difficulty table value (0.5, 0.7, 1.0 or 1.3). spawn_count indexes
        // mob_list directly, so callers must stop before the end of that list.
        BattlePlayerInterface.SetSurvivalEnemySpawn(Survival_Sheet.mob_list[spawn_count], Survival_Sheet.Spawn_point[spawn_point_count], survival_mob_life_list[GetSurvivalSpawnDifficultyLimitCount()]);
        SetSurvivalSpawnPointUp();
        spawn_count++;
    }//SetSpawnMob_E

    /// <summary>
    /// ボススポーン処理
    /// </summary>
    private static void SetSurvivalBossSpawn()
    {
        // Each boss in the chosen list spawns at the matching entry of its own boss spawn point
        // list and passes 0 as the third argument; the shared spawn point index still advances
        // once per boss.
        if (IsBigBoss())
        {
            for (int i = 0; i < Survival_Sheet.boss_big_list.Count; i++)
            {
                BattlePlayerInterface.SetSurvivalEnemySpawn(Survival_Sheet.boss_big_list[i], Survival_Sheet.boss_big_Spawn_point[i], 0);
                SetSurvivalSpawnPointUp();
                boss_object_count = Survival_Sheet.boss_big_list.Count;
            }
        }
        else
        {
            for (int x = 0; x < Survival_Sheet.boss_middle_list.Count; x++)
            {
                BattlePlayerInterface.SetSurvivalEnemySpawn(Survival_Sheet.boss_middle_list[x], Survival_Sheet.boss_middle_Spawn_point[x], 0);
                SetSurvivalSpawnPointUp();
                boss_object_count = Survival_Sheet.boss_middle_list.Count;
            }
        }
    }//SetSpawnBoss_E
    /// <summary>
    /// ボスを出そうとしているか。出した上でデカくなるかどうか。
    /// </summary>
    private static bool IsBigBoss()
    {
        // Big bosses are used once the robot count at stage start is 40 or more. A count of 39 at
        // the start keeps middle bosses even if the live count passes 40 during the stage.
        if (Survival_start_score_robot < survival_robot_limit_herf)
        {
            return false;
        }
        return true;
    }//IsBigBoss_E

    /// <summary>
    /// スポーンポイントの上昇処理
    /// </summary>
    private static void SetSurvivalSpawnPointUp()
    {
        spawn_point_count++;
        if (spawn_point_count >= Survival_Sheet.Spawn_point.Count)
        {
            spawn_point_count = 0;
        }
    }//SetSpawnPointUp_E
    //Spawnリムーブ処理

    /// <summary>
    /// 倒した敵を数える。
    /// </summary>
    public static void SetSurvivalMobRemove()
    {
        if (!PlayerInterface.IsPlaySurvivalEndingMode())
        {
            SetSurvivalNormalMobRemove();
            return;
        }
        else
        {
            SetSurvivalEndingMobRemove();
        }
    }//SetSurvivalMobRemove_E
    public static void SetSurvivalNormalMobRemove()
    {
        // Each normal removal raises both the run total and the stage count that decides when the
        // boss appears.
        Survival_score_robot++;

        spawn_remove_count++;

        //中間地点でBGM変化
        if (spawn_remove_count == Mathf.RoundToInt(GetMobListCount() * 0.5f))
        {
            // Runs only on the removal that exactly equals half the stage's expected mob count,
            // rounded; with 10 expected mobs this is the 5th removal.
            BGMInterface.SetBGMSurvivalStart("Harf");
            ScoreInterface.SetCoverObjectSpecialOpen(PlayerInterface.GetEnemyId(), TextInterface.GetBattleSceneTextName("SurvivalHarf"));
        }
    }//SetSurvivalMobRemove_E
    /// <summary>
    /// Ending removals only feed this counter; they do not add to Survival_score_robot.
    /// </summary>
    public static void SetSurvivalEndingMobRemove() { Survival_ending_robot++; }//SetSurvivalMobRemove_E
    public static void SetSurvivalBossRemove() 
    {
        // Credits every boss from the last boss spawn at once; for example, 3 big bosses add 3
        // robots, which can carry the difficulty step past a threshold in one go.
        Survival_score_robot += boss_object_count;
    }//SetSurvivalBossRemove_E

    //---------エネミー調整処理---------//

    #region エネミー用スクリプト
    /// <summary>
    /// Function用倍率
    /// </summary>
    public static float GetSurvivalEnemyMathFunction()
    {
        // Function counts are scaled by 0.7, 1.0, 1.2 or 1.4 for difficulty steps 0 to 3.
        return survival_enemy_function_list[GetSurvivalSpawnDifficultyLimitCount()];
    }//GetSurvivalEnemyMathFunction_E

    /// <summary>
    /// エネミーのFunctionCountの調整
    /// </summary>
    public static float GetSurvivalEnemyFunction(float function)
    {
        // Example: a function count of 10 at step 3 becomes 14.
        return function * GetSurvivalEnemyMathFunction();
    }//GetSurvivalEnemyFunction_E

    /// <summary>
    /// エネミーのタイムいじる用スクリプト
    /// </summary>
    public static float GetSurvivalEnemyTime(float time)
    {
        // Times shrink as difficulty rises: a time of 2 becomes 2.2 at step 0 and 1.6 at step 3.
        return time * survival_enemy_time_list[GetSurvivalSpawnDifficultyLimitCount()];
    }//GetSurvivalEnemyTime_E

    /// <summary>
    /// エネミーの玉出す数いじる数字
    /// </summary>
    public static float GetSurvivalEnemyPlus(float plus)
    {
        // Scales by 0.9, 1.0, 1.1 or 1.2, so a value of 10 ranges from 9 to 12.
        return plus * survival_enemy_plus_list[GetSurvivalSpawnDifficultyLimitCount()];
    }//GetSurvivalEnemyPlus_E

    /// <summary>
    /// エネミーが発射する玉の数
    /// </summary>
    public static int GetSurvivalEnemyReturnCount()
    {
        // Bullet count by step: 0, 1, 2 and 2.
        return survival_return_bullet_list[GetSurvivalSpawnDifficultyLimitCount()];
    }//GetSurvivalEnemyMathCount_E
    #endregion

    //---------UI調整---------//
    #region UI専用

    /// <summary>
    /// 表示名
    /// </summary>
    public static string GetSurvivalName()
    {
        // Either the built-in default or the name set by SetSurvivalScoreStartDefault.
        return Survival_name;
    }//GetSurvivalName_E

    /// <summary>
    /// サバイバルのロボット残り数が少ないかどうか
    /// </summary>
    public static bool IsSurvivalRobotLimitNear()
    {
        // The limit counts as near at 10 or fewer remaining; for example, a limit of 50 with 40
        // cleaned already qualifies.
        if (GetSurvivalRobotRemainingCount() > 10) return false;
        return true;
    }//IsSurvivalRobotLimitNear_E
    /// <summary>
    /// サバイバルのロボット上限値取得
    /// </summary>
    public static int GetSurvivalRobotLimit()
    {
        return survival_max_robot_Limit;
    }//GetSurvivalRobotLimit_E

    /// <summary>
    /// サバイバルのロボット残り数取得
    /// </summary>
    public static int GetSurvivalRobotRemainingCount()
    {
        // Uses the limit cached by SetSurvivalDataReset; a limit of 50 with 42 cleaned returns 8.
        return survival_max_robot_Limit - Survival_score_robot;
    }//GetSurvivalRobotRemainingCount_E

    /// <summary>
    /// サバイバルのロボット数取得
    /// </summary>
    public static int GetSurvivalRobotCount()
    {
        return Survival_score_robot;
    }//GetSurvivalRobotCount_E

    /// <summary>
    /// 自分のスコアを作る。
    /// </summary>
    public static Survival_Score_Object GetSurvivalScoreList()
    {
        // Fills a fresh score object from the live run. The clear list is assigned by reference,
        // so the object holds the live list rather than a copy.
        Survival_Score_Object new_score = SaveDataInterface.NewInstanceScoreObject;
        new_score.mode = PlayerInterface.GetSurvivalModeKey();
        new_score.Survival_player = PlayerInterface.GetSurvivalPlayerCount();
        new_score.Survival_player_ID = NCMBSettingInterface.GetNCMBEntryIDName();
        new_score.Survival_player_name = NCMBSettingInterface.GetNCMBEntryPlayerName();

        // Total time is the stored time of earlier stages plus the current stage while it is played.
        new_score.Survival_score_time = remaining_score.Survival_score_time + (ScoreInterface.IsBattlePlayingNow() ? ScoreInterface.GetFloatStoryTime() : 0f);
        new_score.Survival_score_point = Survival_score_point;
        new_score.Survival_score_robot = Survival_score_robot;
        new_score.Survival_clear_stage_list = Survival_clear_stage_list;
        new_score.Survival_Stutas_Dictionary = SurvivalShopInterface.GetStutas();

        return new_score;
    }//GetSurvivalScore

    /// <summary>
    /// サバイバルのスコアテキスト
    /// </summary>
    public static string GetSurvivalPlayScoreText(double score)
    {
        return GetSurvivalScoreText(Survival_score_robot, score);
    }//GetSurvivalScoreText

    /// <summary>
    /// サバイバルのスコアテキスト
    /// </summary>
    public static string GetSurvivalScoreText(double robot_score, double score)
    {
        // Shows the robot count in brackets, then the score grouped with no decimals. Example: 25
        // and 123456 give (25)123,456pt where the culture groups with commas, since N0 follows the
        // current culture.
        return "(" + robot_score.ToString() + ")" + score.ToString("N0") + "pt";
    }//GetSurvivalScoreText

    /// <summary>
    /// サバイバルのノーマルスコア値取得
    /// </summary>
    public static double GetSurvivalNormalScore()
    {
        return Survival_score_point;
    }//GetSurvivalNormalScore_E

    /// <summary>
    /// サバイバルのノーマルのロボットのスコア値取得
    /// </summary>
    public static double GetSurvivalNormalRobot()
    {
        return Survival_score_robot;
    }//GetSurvivalNormalScore_E

    /// <summary>
    /// サバイバルのエンディングのロボットのスコア値取得
    /// </summary>
    public static double GetSurvivalEndingRobot()
    {
        return Survival_ending_robot;
    }//GetSurvivalEndingScore_E

    /// <summary>
    /// サバイバルのタイムスコア上昇処理
    /// </summary>
    public static void SetSurvivalTimeScoreUp()
    {
        // Adds the bonus from GetSurvivalTimeScore to the run's points.
        Survival_score_point += GetSurvivalTimeScore();
    }//SetSurvivalTimeScoreUp

    /// <summary>
    /// サバイバルのライフスコア上昇処理
    /// </summary>
    public static void SetSurvivalLifeScoreUp()
    {
        Survival_score_point += GetSurvivalLifeScore(GetSurvivalLifeBonusPercent());
    }//SetSurvivalLifeScoreUp

    /// <summary>
    /// サバイバルのアタックスコア上昇処理
    /// </summary>
    public static void SetSurvivalAttackScoreUp(float attack_point)
    {
        Survival_score_point += GetSurvivalAttackScore( attack_point);
    }//SetSurvivalLifeScoreUp
    /// <summary>
    /// Once the robot limit is reached, the bonus is 100000 times the limit, which is 5,000,000 for
    /// a limit of 50. Before that, it is 5000 per cleaned robot divided by the player count and
    /// truncated: 25 robots and 2 players give 62,500.
    /// </summary>
    public static int GetSurvivalTimeScore()
    {
        if (IsAllClearedStage())
        {
            return (int)(survival_allclear_Bouns_math * survival_max_robot_Limit);
        }
        else
        {        
            return (int)(survival_stage_clear_Bouns * Survival_score_robot / PlayerInterface.GetSurvivalPlayerCount());
        }
    }//GetSurvivalScore_E
    /// <summary>
    /// The life bonus scales with the cached robot limit: 5000 × 50 × 0.8 gives 200,000.
    /// </summary>
    public static int GetSurvivalLifeScore(float life_percent)
    {
        return (int)Mathf.Round(survival_stage_life_Bouns * survival_max_robot_Limit * life_percent);
    }//GetSurvivalScore_E
    /// <summary>
    /// Multiplies the base points by the combo factor and rounds to the nearest hundred. Example:
    /// attack 1.23 gives 12,300; combo 2 makes the factor 1.6; 19,680 then rounds to 19,700.
    /// </summary>
    public static int GetSurvivalAttackScore(float attack_point)
    {
        return (Mathf.RoundToInt(GetSurvivalScorePlus(attack_point) * GetSurvivalComboPlus(GetSurvivalAttackEffectCount())/100))*100;
    }//GetSurvivalScore_E

    /// <summary>
    /// ノーマルスコアプラス値
    /// </summary>
    public static int GetSurvivalScorePlus(float attack_point)
    {
        // Gives 10000 points per attack point, rounded to a whole number.
        return (int)Mathf.Round(survival_Attack_Bouns * attack_point);
    }//GetSurvivalScore_E

    /// <summary>
    /// コンボ倍率
    /// </summary>
    public static float GetSurvivalComboPlus(int combo)
    {
        // The factor is 1 plus 0.3 per combo, rounded to one decimal: combo 3 gives 1.9, and a
        // combo of zero or less gives 1.
        float effecxt_percent = 1;
        if (combo > 0)
        {
            effecxt_percent += combo * survival_bonus_effect_math;
        }

        return (Mathf.Round(effecxt_percent * 10)/10);
    }//GetSurvivalScore_E

    /// <summary>
    /// 攻撃ボーナスのエフェクトの値を返す。
    /// </summary>
    public static int GetSurvivalAttackEffectCount()
    {
        // Returns the combo count, not the number of active effects.
        return survival_bonus_combo_count;
    }//GetBonusEffectCount
    /// <summary>
    /// 攻撃ボーナスのエフェクトを一つオンにする。
    /// </summary>
    public static void SetSurvivalAttackEffectOn()
    {
        // Each activation raises both the active count and the combo.
        survival_bonus_effect_count++;
        survival_bonus_combo_count++;
    }//SetBonusEffectOn
    /// <summary>
    /// 攻撃ボーナスのエフェクトを一つオフにする。
    /// </summary>
    public static void SetSurvivalAttackEffectOff()
    {
        // The combo only resets when the last active effect turns off; on, on, off leaves one
        // effect active and the combo at 2.
        survival_bonus_effect_count--;
        if (survival_bonus_effect_count == 0)
        {
            survival_bonus_combo_count = 0;
        }
    }//SetBonusEffectOff
    /// <summary>
    /// まだ一つも面をクリアしていないかどうか。
    /// </summary>
    public static bool IsClearedStageNull()
    {
        // Returns true when the uncleared list covers every stage, meaning no stage index in range
        // is in the clear list.
        if(GetClearedStageList(false).Count != SceneManagementInterface.GetSurvivalStageList().Count)
        {
            return false;
        }
        return true;
    }//IsClearedStageNull


    /// <summary>
    /// 全種類達成かどうか。
    /// </summary>
    public static bool IsAllClearedStage()
    {
        // Reaching or passing the cached robot limit counts as a full clear.
        if(Survival_score_robot >= survival_max_robot_Limit)
        {
            return true;
        }
        return false;
    }//IsAllClearedStage

    /// <summary>
    /// 残りのロボットが10体かどうか。
    /// </summary>
    public static bool IsLastStageOne()
    {
        // Compares against PlayerInterface's current limit instead of the cached one, and returns
        // true only at exactly 10 remaining.
        if (PlayerInterface.GetSurvivalRobotLimit()-Survival_score_robot == 10) return true;
        return false;
    }//IsLifeAllClearedStage
    /// <summary>
    /// 最終決戦ありで、残りのロボットが10体かどうか。
    /// </summary>
    public static bool IsLastDecisionClearedStageLastOne()
    {
        if (PlayerInterface.IsSurvivalLastDecision() && IsLastStageOne()) return true;
        return false;
    }//IsLifeDeadClearedStage_E
    /// <summary>
    /// Index of the final stage; GetClearedStageList leaves it out when LastDecision is true.
    /// </summary>
    public static int GetLastStageNumber()
    {
        return SceneManagementInterface.GetSurvivalStageList().Count - 1 ;
    }

    /// <summary>
    /// クリア済み、または未クリアの面のリストを返す。
    /// </summary>
    public static List<int> GetClearedStageList(bool clear, bool LastDecision = false)
    {
        List<int> remaining_stage_list = new();
        int lastdecision = 0;
        if (LastDecision) lastdecision++;

        // With LastDecision the last stage index is left out. clear false collects uncleared
        // indexes and clear true collects cleared ones. Example: 5 stages with {1, 3} cleared,
        // clear false and LastDecision true give {0, 2}.
        for(int i = 0; i < SceneManagementInterface.GetSurvivalStageList().Count-lastdecision; i++)
        {
            if (!GetSurvivalClearStage().Contains(i) && !clear)
            {
                remaining_stage_list.Add(i);
            }
            else if (GetSurvivalClearStage().Contains(i) && clear)
            {
                remaining_stage_list.Add(i);
            }
        }
        return remaining_stage_list;
    }//GetClearedStageList
    /// <summary>
    /// Pairs a random percentage from 0 to 100 with the full-life bonus; the percentage does not
    /// feed into the points shown.
    /// </summary>
    public static string GetRandomLifeBonusText()
    {
        return Random.Range(0, 100f).ToString("N1") + "% x\n" + GetSurvivalLifeScore(1f).ToString("N0") + "pt";
    }//GetRandomLifeBonusText_E
    /// <summary>
    /// Pairs a random time of up to 600 with the real time bonus; only the time text is random.
    /// </summary>
    public static string GetRandomTimeBonusText()
    {
        return TextInterface.GetStringTimeText(Random.Range(0f, 600f)) + "\n" + GetSurvivalTimeScore().ToString("N0") + "pt";
    }//GetRandomTimeBonusText
    public static float GetSurvivalLifeBonusPercent()
    {
        // Current life over total life as a fraction rounded to two decimals; 7.3 of 10 gives
        // 0.73.
        return GetBonusPercent(ScoreInterface.GetStoryPlayerNowLife(), ScoreInterface.GetStoryPlayerAllLife());
    }//GetSurvivalLifeBonusText_E
    public static string GetSurvivalLifeBonusPercentText()
    {
        // The fraction is shown as a percentage (0.73 as 73), next to the bonus it earns.
        return GetBonusPercentOnText(GetSurvivalLifeBonusPercent() * 100) + "% = \n" + GetSurvivalLifeScore(GetSurvivalLifeBonusPercent()).ToString("N0") + "pt";
    }//GetSurvivalLifeBonusText_E
    public static string GetSurvivalTimeBonusPercentText()
    {
        return TextInterface.GetStringTimeText(ScoreInterface.GetFloatStoryTime()) + "\n" + GetSurvivalTimeScore().ToString("N0") + "pt";
    }//GetSurvivalLifeBonusText_E

    private static float GetBonusPercentOnText(float score)
    {
        // Rounds to two decimals for display.
        return Mathf.Round(score * 100) / 100;
    }//GetBonusPercentOnText_E
    private static float GetBonusPercent(float score, float max)
    {        
        // Rounds score/max to two decimals and keeps the result from going below 0.
        return Mathf.Clamp(Mathf.Round(score / max * 100) / 100, 0, 100);
    }//GetBonusPercent_E
    #endregion
}//SurvivalStageInterface_E
