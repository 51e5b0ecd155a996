/*
 * Static front over ES3 key-value storage for the save version, language choice, play counters and
 * achievements, story times and ending scores, and survival rankings. It also answers stage and
 * object lookups from the serialized Object_Collection. Awake sets the singleton instance and
 * builds collection_stage_list, and every collection lookup goes through instance, so Awake must
 * have run first. Each survival ranking is ten ranked entries, each stored as eight keys sharing a
 * mode_player_rank prefix. Saving a score loads all ten, pushes the new one in by a swap-down pass
 * and writes them back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Entity_Bullet_list;

/// <summary>
/// セーブ用のデータストレージ管理クラスである
/// </summary>
public class SaveDataInterface : MonoBehaviour
{
    /// <summary>アップデートバージョン（初期・更新用）</summary>
    private static readonly float Update_ver = 1;

    /// <summary>アップデートバージョン（表示文字列）</summary>
    private static readonly string on_update_ver = "1.0";

    /// <summary>ゲームバージョン（表示文字列）</summary>
    private static readonly string on_ver = "1.013";

    /// <summary>アップデートバージョン（確認文字列）</summary>
    private static readonly string[] ver_list = { "1.0" };

    

    /// <summary>出現オブジェクトScriptableObject</summary>
    [SerializeField] private Object_Collection object_Collection;

    /// <summary>インスタンス</summary>
    public static SaveDataInterface instance;


    /// <summary>言語選択文字列</summary>
    static string language_choise;
    /// <summary>言語選択リスト</summary>
    static List<string> language_choise_list = new List<string> {"jp","eg"};


    /// <summary>アチーブメント確認値</summary>
    static int Muscular_int = 1000;

    /// <summary>アチーブメント確認値</summary>
    static int Collector_int = 200;

    /// <summary>ランキング最大値</summary>
    static readonly int ranking_max = 10;

    /// <summary>生存戦ランキングスクリプタブルオブジェクトの新設</summary>
    public static Survival_Score_Object NewInstanceScoreObject { get { return (Survival_Score_Object)ScriptableObject.CreateInstance("Survival_Score_Object"); } }

    
    /// <summary>起動時の初期化処理（必要なインスタンス初期化）</summary>
    [SerializeField]
    void Awake()
    {
        // A second copy destroys its own GameObject, and instance keeps pointing at the first.
        if (instance != null)
        {
            // 既にシーン内に存在していたら、自分を破棄
            Destroy(this.gameObject);
        }
        else if (instance == null)
        {
            // インスタンスに自分自身を設定
            instance = this;
        }

        // Also runs for a duplicate, but it works through instance, so it rebuilds the surviving
        // instance's list from that instance's collection.
        SetCollectionStageList(); 
    }

    ////////////////////////コンフィグ処理/////////////////////////

    /// <summary>ゲームアップデート初期値処理（アップデート前の初期化処理）</summary>
    public static void SetUpdateData()
    {
        //アップデート起動値確認
        if (!IsUpdate(Update_ver))
        {
            //データを削除しておく
            SetDeleteAllData();

            // A missing key loads as 0, which never equals Update_ver of 1, so a first launch also
            // wipes the file and then stores 1; later launches match and skip.
            SetSaveUpdateData(Update_ver);
        }

    }

    /// <summary>パーティクルアップデート初期値セーブ</summary>
    public static void SetSaveUpdateData(float update)
    {
        ES3.Save("update", update);
    }

    /// <summary>現在のアップデートバージョンを渡す</summary>
    public static string GetStringUpdateVartion()
    {
        return on_update_ver;
    }

    /// <summary>現在のゲームバージョンを渡す</summary>
    public static string GetStringVertion()
    {
        return on_ver;
    }

    /// <summary>アップデートバージョンリストを渡す</summary>
    public static string[] GetFloatListUpdateVartion()
    {
        return ver_list;
    }

    /// <summary>アップデートバージョン確認ロード</summary>
    public static bool IsUpdate(float update)
    {
        //現在起動する場合
        if (ES3.Load("update", 0f) != update)
        {
            return false;
        }

        return true;
    }

    /// <summary>撃破データコレクションストーリー&エンドレスの最大ナンバー取得処理</summary>
    public static double GetMaxNumberCollection()
    {
        // Checks every object of every stage, skips names with no Param, truncates Number to int
        // and returns the largest. The result is 0 if nothing is found or every Number is at most
        // 0.
        int max = 0;

        foreach(Shooting_Object_Stage_Sheet sheet in instance.object_Collection.sheet)
        {
            foreach(Shooting_Object_Sheet stage_object in sheet.stage_objects)
            {

                Param param = PickUpInterface.GetParamFromName(stage_object.Param_name);
                if(param != null)
                {
                    if((int)param.Number > max)
                    {
                        max = (int)param.Number;
                    }
                }
            }
        }

        return max;
    }

    /// <summary>撃破データコレクションストーリー&エンドレスの最大ナンバー取得処理</summary>
    public static double GetStageNumberCollection()
    {
        // Same scan over all stages as GetMaxNumberCollection, with the same result.
        int max = 0;

        foreach (Shooting_Object_Stage_Sheet sheet in instance.object_Collection.sheet)
        {
            foreach (Shooting_Object_Sheet stage_object in sheet.stage_objects)
            {
                Param param = PickUpInterface.GetParamFromName(stage_object.Param_name);
                if (param != null)
                {
                    if ((int)param.Number > max)
                    {
                        max = (int)param.Number;
                    }
                }
            }
        }

        return max;
    }

    /// <summary>コレクションチェック配列を作成</summary>
    private static void SetCollectionStageList()
    {
        // Cleared first so a rebuild does not duplicate names; position i holds sheet i's name,
        // which GetNameCollectionStageNext relies on.
        instance.collection_stage_list.Clear();
        foreach (Shooting_Object_Stage_Sheet sheet in instance.object_Collection.sheet)
        {
            instance.collection_stage_list.Add(sheet.Stage_name);
        }
    }
    /// <summary>指定したステージの次ステージ番号を渡す</summary>
    public static double GetNameCollectionStageNext(string stage_name, int plus)
    {
        // Only the sign of plus counts. An unknown name gives -1: a positive plus lands on stage
        // 0, otherwise the index wraps to the last stage.
        int stage_index = instance.collection_stage_list.IndexOf(stage_name);

        if (plus > 0)
        {
            stage_index += 1;
        }
        else if (plus < 0)
        {
            stage_index -= 1;
        }
        //プラスの時は一つ加算
        //マイナスの時は一つ減算する


        //リミット値の場合
        if (stage_index == instance.collection_stage_list.Count)
        {
            // With three stages, index 2 plus 1 gives 3 and wraps to 0; index 0 minus 1 gives -1
            // and wraps to 2.
            stage_index = 0;
        }
        //マイナスの場合
        else if (stage_index < 0)
        {
            stage_index = instance.collection_stage_list.Count - 1;
        }


            // Returns the Number of the target stage's first object, so each stage needs at least
            // one object with a known Param.
            return PickUpInterface.GetParamFromName(instance.object_Collection.sheet[stage_index].stage_objects[0].Param_name).Number;
    }

    /// <summary>撃破ステージコレクション文字列渡す</summary>
    public static string GetStringStageCollectionFromName(string name)
    {
        //リストをもとに確認
        foreach (Shooting_Object_Stage_Sheet sheet in instance.object_Collection.sheet)
        {
            foreach (Shooting_Object_Sheet stage_object in sheet.stage_objects)
            {
                //種別名と設定物が等しい場合
                if (stage_object.Param_name == name)
                {
                    // The first stage containing the name wins; an unknown name returns the empty
                    // string.
                    return sheet.Stage_name;
                }
            }
        }

        return "";
    }

    /// <summary>出現オブジェクトをセット渡す</summary>
    public static Shooting_Object_Sheet GetObjectCollectionFromName(string name)
    {
        foreach (Shooting_Object_Stage_Sheet stage_ in instance.object_Collection.sheet)
        {
            //種別名と設定物が等しい場合
            foreach (Shooting_Object_Sheet sheet in stage_.stage_objects)
            {
                if (sheet.Param_name == name)
                {
                    return sheet;
                }
            }
        }

        // null means the name is in no stage; IsInObjectCollection and SaveBulletData depend on
        // this.
        return null;
    }

    /// <summary>コレクションに含まれているか</summary>
    public static bool IsInObjectCollection(string name)
    {
        if (GetObjectCollectionFromName(name) == null)
        {
            return false;
        }

        return true;
    }

    //コレクション退避データリスト
    List<string> collection_stage_list = new List<string>();

    // Start is called before the first frame update
    void Start()
    {
        //再生中言語セット
        language_choise =LoadStringConfigData("Language");
    }


    ////////////////////////ストレージ管理処理/////////////////////////

    /// <summary>データを全部消してリセットさせる</summary>
    public static void SetDeleteAllData()
    {
        //初期化したのち、実行する
        ES3.DeleteFile();
    }

    /// <summary>プレイ初回処理</summary>
    public static void SetSavePlayFirst()
    {
        ES3.Save("first", true);
    }

    /// <summary>プレイ初回確認</summary>
    public static bool IsPlayFirst()
    {
        // Returns false until SetSavePlayFirst has stored true.
        return ES3.Load("first", false);
    }

    /// <summary>生存戦ランキングデータ渡す</summary>
    public static List<Survival_Score_Object> GetSurvivalRankingDataNow()
    {
        // Loads the ranking for the mode key and player count currently set in PlayerInterface.
        return GetLoadSurvivalRankingData(PlayerInterface.GetSurvivalModeKey(), PlayerInterface.GetSurvivalPlayerCount());
    }

    /// <summary>生存戦ランキングセーブ</summary>
    public static void SetSaveSurvivalRankingData(Survival_Score_Object score_Object)
    {
        //保有データのロード
        List<Survival_Score_Object> score_data_list =  GetLoadSurvivalRankingData(score_Object.mode, score_Object.Survival_player);

        //実質、ポイントの比較で記録切り替えを行っている

        for (int i = 0; i < score_data_list.Count; i++)
        {
            // Walks the ranks from the top: at the first lower score the new entry takes that
            // rank, and the displaced one is carried on down the same way. For points [50, 30, 10,
            // 0, ...] and a new 40 the result is [50, 40, 30, 10, ...]. The last carried entry is
            // dropped, and an equal score does not displace.
            if(score_Object.Survival_score_point > score_data_list[i].Survival_score_point)
            {
                //交換対象と交換
                Survival_Score_Object exchange_object = score_data_list[i];

                score_data_list[i] = score_Object;


                score_Object = exchange_object;

            }
        }

        for (int i = 0; i < score_data_list.Count; i++)
        {
            // Each entry is written at its rank index, with the key built from that entry's own
            // mode and Survival_player fields.
            SetSurvivalData(score_data_list[i], i);
        }

        //スチーム用更新
       if( PlayerInterface.IsSTEAMvar())
        {
            // Uploads rank 0, the best entry, under a leaderboard key built from the current robot
            // limit and player count.
            SteamSettingInterface.SetSteamSurvivalScoreUpload(score_data_list[0],GetLeaderBoardKey(SurvivalStageInterface.GetSurvivalRobotLimit(), PlayerInterface.GetSurvivalPlayerCount()));
        }

    }

    /// <summary>生存戦ランキングロード</summary>
    public static List<Survival_Score_Object> GetLoadSurvivalRankingData(string mode,double player)
    {
        List<Survival_Score_Object> ranking_data_list = new List<Survival_Score_Object>();

        // Always returns ranking_max (10) entries; ranks never saved come back filled with
        // GetSurvivalData's defaults.
        for (int i = 0; i < ranking_max; i++)
        {
            ranking_data_list.Add(NewInstanceScoreObject);
            ranking_data_list[i] = GetSurvivalData(mode,player,i);
        }

        return ranking_data_list;
    }

    /// <summary>スチームで使えるLeaderBoardのKeyを渡す</summary>
    public static string GetLeaderBoardKey(int boss_count,int player)
    {
        // For boss_count 5 and player 2 this yields "Suvival_5_completed_2".
        return "Suvival_" + boss_count + "_completed_" + player;
    }

    /// <summary>Vsモードで100体倒せるか（サバイバルで100体目以上のキャラのデータが残っていれば、代理表示される）</summary>
    public static bool IsClearedSurvivalVs100()
    {
        //キャラ取得数

        int count1 = GetLoadSurvivalRankingData("HUNDRED_MODE", 1)[0].Survival_score_robot;
        // Uses the top entry of the one-player and two-player HUNDRED_MODE rankings.
        int count2 = GetLoadSurvivalRankingData("HUNDRED_MODE", 2)[0].Survival_score_robot;

        // Either count reaching 100 is enough: counts of 99 and 100 give true.
        if (count1 < 100 && count2 < 100)
        {
            return false;
        }

        return true;
    }

    /// <summary>生存戦特定キーからランキングデータセット</summary>
    private static void SetSurvivalData(Survival_Score_Object score_object,int rank_number)
    {
        // Eight keys per entry share the prefix from GetSurvivalKeyFromObject and differ only by
        // suffix; GetSurvivalData reads the same suffixes.
        ES3.Save(GetSurvivalKeyFromObject(score_object, rank_number) + "_ver", score_object.ver);
        ES3.Save(GetSurvivalKeyFromObject(score_object, rank_number) + "_mode", score_object.mode);
        ES3.Save(GetSurvivalKeyFromObject(score_object, rank_number) + "_player", score_object.Survival_player);
        ES3.Save(GetSurvivalKeyFromObject(score_object, rank_number) + "_time", score_object.Survival_score_time);
        ES3.Save(GetSurvivalKeyFromObject(score_object, rank_number) + "_point", score_object.Survival_score_point);
        ES3.Save(GetSurvivalKeyFromObject(score_object, rank_number) + "_robot", score_object.Survival_score_robot);
        ES3.Save(GetSurvivalKeyFromObject(score_object, rank_number) + "_stage_list", score_object.Survival_clear_stage_list);
        ES3.Save(GetSurvivalKeyFromObject(score_object, rank_number) + "_Stutas_Dictionary", score_object.Survival_Stutas_Dictionary);
    }

    /// <summary>生存戦特定キーからランキングデータ渡す</summary>
    private static Survival_Score_Object GetSurvivalData(string mode, double player, int rank_number)
    {
        // Each field falls back to a default when its key is absent. Those defaults are version
        // "0", the requested mode, player 0, time 10000000, point and robot 0, and an empty list
        // and dictionary.
        Survival_Score_Object score_Objec = NewInstanceScoreObject;

        score_Objec.ver = ES3.LoadString(GetSurvivalKey(mode, player, rank_number) + "_ver", "0");
        score_Objec.mode = ES3.LoadString(GetSurvivalKey(mode, player, rank_number) + "_mode", mode);
        score_Objec.Survival_player = ES3.Load(GetSurvivalKey(mode, player, rank_number) + "_player", 0);
        score_Objec.Survival_score_time = ES3.Load(GetSurvivalKey(mode, player, rank_number) + "_time", 10000000f);
        score_Objec.Survival_score_point = ES3.Load(GetSurvivalKey(mode, player, rank_number) + "_point", 0);
        score_Objec.Survival_score_robot = ES3.Load(GetSurvivalKey(mode, player, rank_number) + "_robot", 0);
        score_Objec.Survival_clear_stage_list = ES3.Load(GetSurvivalKey(mode, player, rank_number) + "_stage_list", new List<int>());
        score_Objec.Survival_Stutas_Dictionary = ES3.Load(GetSurvivalKey(mode, player, rank_number) + "_Stutas_Dictionary", new Dictionary<string,int>());


        


        return score_Objec;

    }

    /// <summary>生存戦特定キー文字列渡す</summary>
    private static string GetSurvivalKeyFromObject(Survival_Score_Object score_object,int rank_number)
    {
        return GetSurvivalKey(score_object.mode, score_object.Survival_player,rank_number);
    }

    /// <summary>生存戦特定キー文字列渡す</summary>
    private static string GetSurvivalKey(string mode,double player, int rank_number)
    {
        // For mode "HUNDRED_MODE", player 2 and rank 0 the key is "HUNDRED_MODE_2_0"; a whole
        // double prints without decimals.
        return mode + "_" + player + "_" + rank_number;
    }







    /// <summary>ストーリーモードキーでランキングをセーブする</summary>
    public static void SetStoryScoreData(string stage_key,float score)
    {
        // Lower is better here, and a stored 0 means no record. A stored 0 then a new 45.2 saves
        // 45.2, while a stored 45.2 then a new 50 is ignored. Uploads happen only on the last
        // story stage.
        if (score < LoadStoryData(stage_key) || LoadStoryData(stage_key) == 0)
        {
            SaveStoryData(stage_key, score);

            if (SceneManagementInterface.IsStoryLastStage())
            {
                SetStoryScoreDataToSteam(score);
            }
        }
    }
    public static void SetStoryScoreDataToSteam(float score)
    {
        // Select_leaderboadと同じキー、ミリ秒で (the browser's key, in milliseconds)
        if (PlayerInterface.IsSTEAMvar())
        {
            // 45.2 seconds becomes 45200. The key drops "_Story" from the stage name and appends
            // boss, player-count and difficulty parts.
            SteamSettingInterface.SetSteamScoreUpload(Mathf.RoundToInt(score * 1000f), SceneManagementInterface.GetStoryStageNumberName().Replace("_Story", "")
                + "_Boss_" + PlayerInterface.GetPlayerNumbers() + "_Speedrun_" + TextInterface.GetStringSavingKeyDiffculty());
        }
    }



    /// <summary>エンディングキーでランキングをセーブする</summary>
    public static void SetEndingScoreData(string stage_key, float score)
    {
        // Higher is better, and 0 still means no record, so the first score always saves; ending
        // scores share the "Story_" key prefix with story times.
        if(score > LoadStoryData(stage_key) || LoadStoryData(stage_key) == 0)
        {
            SaveStoryData(stage_key, score);
            SetEndingScoreDataToSteam(score);
        }
    }
    public static void SetEndingScoreDataToSteam (float score)
    {
        // Select_leaderboadと同じキー、0.1点単位で (the browser's key, in tenths of a point)
        if (PlayerInterface.IsSTEAMvar())
        {
            // For a score of 12.34 the uploaded value is 123.
            SteamSettingInterface.SetSteamScoreUpload(Mathf.RoundToInt(score * 10f), SceneManagementInterface.GetStoryStageNumberName().Replace("_Story", "")
                + "_ending_score_" + PlayerInterface.GetPlayerNumbers());
        }
    }

    /// <summary>ストーリーモードキーでロードする</summary>
    public static float LoadEndingData(string stage_key)
    {
        // Reads the same "Story_" key as LoadStoryData.
        return ES3.Load("Story_" + stage_key, 0.0f);
    }


    ////////////////////////ストーリーモード処理/////////////////////////

    /// <summary>ストーリーモードキーでストーリーデータをセーブする</summary>
    private static void SaveStoryData(string stage_key, float score)
    {
        ES3.Save("Story_" + stage_key, score);
    }

    /// <summary>ストーリーモードキーでストーリーデータをロードする</summary>
    public static float LoadStoryData(string stage_key)
    {
        return ES3.Load("Story_" + stage_key, 0.0f);
    }

    /// <summary>クリア確認</summary>
    public static bool IsStoryClearData(string stage_key)
    {
        //キーなし
        if (!ES3.KeyExists("Story_" + stage_key))
        {
            // Any stored value, even 0, counts as cleared; only a missing key does not.
            return false;
        }

        return true;
    }

    /// <summary>アチーブメントデータを保存する</summary>
    public static void SaveAchievementsData(string name)
    {
        //未設定
        if (!IsAchievementsData(name))
        {
           // Written only once; later calls find the key and do nothing.
           ES3.Save("Achievements_" + name, true);
        }
    }

    /// <summary>アチーブメントデータがロード可能か確認する</summary>
    public static bool IsAchievementsData(string name)
    {
        //キーなし
        if (!ES3.KeyExists("Achievements_" + name))
        {
           return false;
            
        }

        return true;
    }

    /// <summary>Bulletデータを保存する</summary>
    public static void SaveBulletData(string bullet_name)
    {
        //未設定かつ、コレクションが正式な場合
        if (!IsBulletData(bullet_name) && IsInObjectCollection(bullet_name))
        {
            // Names outside the object collection are never recorded or counted.
            ES3.Save("Bullet_" + bullet_name, true);
            // The count is incremented once per new name. The achievement fires when the count
            // reaches 200 or more.
            ES3.Save("Bullet_type", LoadBulletCountData() + 1);

            if (LoadBulletCountData() >= Collector_int)
            {
                AchievementsInterface.SetAchievementStandard("Collector");
            }
        }
    }

    /// <summary>Bulletデータの多種を確認する</summary>
    public static int LoadBulletCountData()
    {
        return ES3.Load("Bullet_type", 0);
    }

    /// <summary>Bulletデータがロード可能か確認する</summary>
    public static bool IsBulletData(string bullet_name)
    {
        //キーなし
        if (!ES3.KeyExists("Bullet_" + bullet_name))
        {
           return false;
            
        }

        return true;
    }

    /// <summary>持ち上げ+投げるの合計を保存する</summary>
    public static void SaveLiftThrowData()
    {
        // Read, add one, write: a missing key reads as 0, so the first call stores 1.
        ES3.Save("LiftThrow", LoadLiftThrowData()+1);

        if (LoadLiftThrowData() >= Muscular_int)
        {
            // Called again on every save once the total is 1000 or more.
            AchievementsInterface.SetAchievementStandard("Muscular");
        }
    }

    /// <summary>持ち上げ+投げるの合計をロードする</summary>
    public static int LoadLiftThrowData()
    {
        return ES3.Load("LiftThrow", 0);
    }

    /// <summary>投げるの合計を保存する</summary>
    public static void SaveThrowData()
    {
        // Same read-add-write counter as LiftThrow, with no achievement check; the VsPlayer and
        // VsVirus counters below work the same way.
        ES3.Save("Throw", LoadThrowData()+1);
    }

    /// <summary>投げるの合計をロードする</summary>
    public static int LoadThrowData()
    {
        return ES3.Load("Throw", 0);
    }

    /// <summary>特定の相手に乗せた回数を保存する</summary>
    public static void SaveVsPlayerData()
    {
        ES3.Save("VsPlayer", LoadVsPlayerData() + 1);
    }

    /// <summary>特定の相手に乗せた回数をロードする</summary>
    public static int LoadVsPlayerData()
    {
        return ES3.Load("VsPlayer", 0);
    }

    /// <summary>バーチャル使用回数を保存する</summary>
    public static void SaveVsVirusData()
    {
        ES3.Save("VsVirus", LoadVsVirusData() + 1);
    }

    /// <summary>バーチャル使用回数をロードする</summary>
    public static int LoadVsVirusData()
    {
        return ES3.Load("VsVirus", 0);
    }






    /// <summary>その他コンフィグデータを保存する</summary>
    public static void SaveFloatConfigData(string key, float data)
    {
 
        // Any key can be used; LoadFloatConfigData returns 0 for keys never saved.
        ES3.Save(key, data);


    }

    /// <summary>その他コンフィグデータをロードする</summary>
    public static float LoadFloatConfigData(string key)
    {
        return ES3.Load(key, 0.0f);
    }

    /// <summary>現在の言語を含む言語選択の文字列渡す</summary>
    public static string GetStringLanguageKey()
    {
        // Holds what Start loaded, or the last value set through SaveStringConfigData.
        return language_choise;
    }

    /// <summary>言語選択文字列を作り直して、新しいデータとしてロード</summary>
    public static void SetStringLanguageChange()
    {
        // Finds the current language's position and steps one forward: "eg" at index 1 becomes 2,
        // which wraps to 0 and picks "jp".
        int language_index = 0;

        foreach (string language in language_choise_list)
        {
            //等しい場合
            if (language == language_choise)
            {
                // If the current language is not in the list, language_index ends at Count, then
                // becomes Count + 1, and the check below wraps it to 0.
                break;
            }

            language_index++;
        }

        //次へスキップ
        language_index++;

        //リミット値越え
        if (language_index >= language_choise_list.Count)
        {
            language_index = 0;
        }

        //新規言語選択
        language_choise = language_choise_list[language_index];


        // Goes through SaveStringConfigData, which stores the key and sets language_choise again.
        SaveStringConfigData("Language", language_choise);
    }

    /// <summary>その他コンフィグデータを保存する</summary>
    public static void SaveStringConfigData(string key, string data)
    { 
        // Only the "Language" key is stored; any other key is ignored.
        if(key == "Language")
        {
            ES3.Save("Language", data);

            //言語を含む言語インスペクタ文字列に保存
            language_choise = data;
        }

        
    }

    /// <summary>その他コンフィグデータをロードする</summary>
    public static string LoadStringConfigData(string key)
    {
        if(key == "Language")
        {
            // Returns the empty string if no language was ever saved; other keys always yield the
            // empty string.
            return ES3.Load("Language", "");
        }

        return "";
    }
}
