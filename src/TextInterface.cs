/*
 * Supplies every localized string the game shows, plus the save-data keys for scores, from
 * spreadsheet-backed tables held by one scene object. Awake stores that object in the static
 * instance, and almost every static method reads its fields through it, so Awake must have run
 * before any lookup. Each text lookup reads SaveDataInterface.GetStringLanguageKey() and picks the
 * Japanese ("jp") or English ("eg") column. When the key is neither, some methods fall back to
 * English and others to Japanese. Play-mode, difficulty and player-count state from
 * PlayerInterface and SceneManagementInterface decide how times, rounds and scores are formatted
 * and which save key is built.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.U2D;

public class TextInterface : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake. Only GetBackGroundSpriteName checks it for null; every other static
    /// lookup dereferences it directly.
    /// </summary>
    public static TextInterface instance;

    /// <summary>
    /// Stage rows. GetStageParamFromName searches every sheet, but GetStageSheet and
    /// GetStagelistFromMode use only the first sheet.
    /// </summary>
    [SerializeField]
    Entity_StageName stageName_excel;

    /// <summary>
    /// Tutorial rows. Only sheets[0] is ever read.
    /// </summary>
    [SerializeField]
    Entity_Tutorial_text Tutorial_excel;

    /// <summary>
    /// General text table. Its sheets are matched by name and its rows by Name, through GetTextName
    /// and the achievement helpers.
    /// </summary>
    [SerializeField]
    Entity_TextList text_excel;

    /// <summary>
    /// Background sprites, looked up by the English name column of the "SpriteName" stage rows.
    /// </summary>
    [SerializeField]
    SpriteAtlas stage_background_atlas;

    /// <summary>
    /// The three difficulty keys become the third part of story save keys. IsStoryCleared probes
    /// all three.
    /// </summary>
    private static string normal_key = "NORMAL";
    private static string hard_key = "HARD";
    private static string expert_key = "EXPERT";

    /// <summary>
    /// Keeps the first instance. Each later copy removes its whole GameObject, not just this
    /// component.
    /// </summary>
    void Awake()
    {
        // The return stops a duplicate from overwriting instance.
        if (instance != null)
        {
            Destroy(this.gameObject);
            return;
        }

        // Reached only when instance was null, so the first object always claims the slot here.
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Chooses the column from text_name and the row language together. "Name" and "Comment" select
    /// their own columns, and any other text_name, "Genre" included, selects the genre column. For
    /// example, ("Foo", "jp") returns Genre_jp.
    /// </summary>
    public static string GetTextFromParam(Entity_Bullet_list.Param param, string text_name)
    {
        switch (text_name)
        {
            case "Name":
                switch (SaveDataInterface.GetStringLanguageKey())
                {
                    case "jp":
                        return param.Name_jp;
                    case "eg":
                        return param.Name_eg;
                }
                // An unrecognised language key falls back to English in all three branches.
                return param.Name_eg;
            case "Comment":
                switch (SaveDataInterface.GetStringLanguageKey())
                {
                    case "jp":
                        return param.Comment_jp;
                    case "eg":
                        return param.Comment_Eg;
                }
                return param.Comment_Eg;
            case "Genre":
            default:
                switch (SaveDataInterface.GetStringLanguageKey())
                {
                    case "jp":
                        return param.Genre_jp;
                    case "eg":
                        return param.Genre_Eg;
                }
                return param.Genre_Eg;
        }
    }

    /// <summary>
    /// Prefixes the stored version string with "Ver ".
    /// </summary>
    public static string GetVertionString()
    {
        return "Ver " + SaveDataInterface.GetStringVertion();
    }


    /// <summary>
    /// Each label carries two trailing spaces, presumably so text can follow directly.
    /// </summary>
    public static string GetPlayPlatformModeString()
    {
       switch(PlayerInterface.GetPlayTrialMode())
       {
           case PlayerInterface.NOW_PLAY_PLATFORM_MODE.TRIAL:
               return "TRIAL Mode  ";
           case PlayerInterface.NOW_PLAY_PLATFORM_MODE.DISPLAY:
               return "DISPLAY Mode  ";
           case PlayerInterface.NOW_PLAY_PLATFORM_MODE.STEAM:
               return "STEAM Mode  ";
           case PlayerInterface.NOW_PLAY_PLATFORM_MODE.NOT_STEAM:
                // NOT_STEAM and STANDALONE share the same label.
                return "Standalone Mode  ";
           case PlayerInterface.NOW_PLAY_PLATFORM_MODE.STANDALONE:
               return "Standalone Mode  ";
       }

       // Reached for any mode value not listed above.
       return "";
    }

    static Entity_StageName GetStageList()
    {
        return instance.stageName_excel;
    }

    /// <summary>
    /// Returns the first sheet, or null when there are no sheets.
    /// </summary>
    static Entity_StageName.Sheet GetStageSheet()
    {
        foreach (Entity_StageName.Sheet sheet in GetStageList().sheets)
        {
            return sheet;
        }
        return null;
    }

    /// <summary>
    /// Linear search over every row of every sheet. The first row whose Name matches wins. Returns
    /// null when nothing matches.
    /// </summary>
    static Entity_StageName.Param GetStageParamFromName(string stage_name)
    {
        foreach (Entity_StageName.Sheet sheet in GetStageList().sheets)
        {
            foreach (Entity_StageName.Param param in sheet.list)
            {
                if (param.Name == stage_name)
                {
                    return param;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Finds the sheet by name, then the row by Name, and returns the column for the current
    /// language. Only the first matching row counts. A missing sheet or row yields an empty string
    /// rather than null, so callers can concatenate the result safely.
    /// </summary>
    public static string GetTextName(string sheet_name, string param_Name)
    {
        foreach (Entity_TextList.Sheet sheet in instance.text_excel.sheets)
        {
            if (sheet.name == sheet_name)
            {
                foreach (Entity_TextList.Param param in sheet.list)
                {
                    if (param.Name == param_Name)
                    {
                        // An unknown language key returns English here.
                        switch (SaveDataInterface.GetStringLanguageKey())
                        {
                            case "jp":
                                return param.Name_jp;
                            case "eg":
                                return param.Name_eg;
                            default:
                                return param.Name_eg;
                        }
                    }
                }
            }
        }
        return "";
    }

    /// <summary>
    /// Title-scene and battle-scene texts pass through placeholder substitution. The other sheet
    /// wrappers return the raw cell.
    /// </summary>
    public static string GetTitleSceneTextName(string param_Name)
    {
        return GetSurvivalTextReplace(GetTextName("TitleSceneText", param_Name));
    }
    
    public static string GetControlTextName(string param_Name)
    {
        return GetTextName("ControlText", param_Name);
    }
    
    public static string GetBattleSceneTextName(string param_Name)
    {
        return GetSurvivalTextReplace(GetTextName("BattleSceneText", param_Name));
    }

    //こちらが勝手に走らせているテキスト命令
    public static string GetTitleBannerTextName(string param_Name)
    {
        // Wrappers from here on differ only in the fixed sheet name they pass to GetTextName.
        return GetTextName("TitleBannerText", param_Name);
    }

    public static string GetTitleFirstTextName(string param_Name)
    {
        return GetTextName("TitleFirstText", param_Name);
    }

    public static string GetTitleVsVirusTextName(string param_Name)
    {
        return GetTextName("VsVirusStageText", param_Name);
    }

    public static string GetTitleVsVirusStageCommentTextName(string param_Name)
    {
        return GetTextName("VsVirusStageCommentText", param_Name);
    }

    public static string GetTitleStaffrollTextName(string param_Name)
    {
        return GetTextName("StaffrollText", param_Name);
    }

    /// <summary>
    /// Reads one fixed row, "staffroll_all", which holds the entire staff roll.
    /// </summary>
    public static string GetTitleAllStaffrollText()
    {
        return GetTextName("AllStaffrollText", "staffroll_all");
    }

    public static string GetCollectionTextName(string param_Name)
    {
        return GetTextName("CollectionText", param_Name);
    }

    public static string GetArcTextName(string param_Name)
    {
        return GetTextName("ArcText",param_Name);
    }

    public static string GetArcCommentTextName(string param_Name)
    {
        return GetTextName("ArcCommentText", param_Name);
    }

    public static string GetAchievementsTextName(string param_Name)
    {
        return GetTextName("AchievementsText", param_Name);
    }

    public static string GetAchievementsName(string param_Name)
    {
        return GetTextName("Achievements", param_Name);
    }

    /// <summary>
    /// Reads the row at a zero-based position in the first sheet named "Achievements" and returns
    /// its Name key, not a localized column.
    /// </summary>
    public static string GetAchievementsNumber(int achievement_number)
    {
        foreach (Entity_TextList.Sheet sheet in instance.text_excel.sheets)
        {
            if (sheet.name == "Achievements")
            {
                // An index outside the list throws rather than returning "".
                return sheet.list[achievement_number].Name;
            }
        }
        return "";
    }

    /// <summary>
    /// Collects every row key from each "Achievements" sheet in sheet order. The result is empty
    /// when no such sheet exists.
    /// </summary>
    public static List<string> GetAchievementsList()
    {
        List<string> list = new List<string>();
        foreach (Entity_TextList.Sheet sheet in instance.text_excel.sheets)
        {
            if (sheet.name == "Achievements")
            {
                foreach (Entity_TextList.Param param in sheet.list)
                {
                    list.Add(param.Name);
                }
            }
        }
        return list;
    }

    public static string GetLeaderboardName(string param_Name)
    {
        return GetTextName("Leaderboard", param_Name);
    }

    //Status表示用
    public static string GetStringPlayerStatusText(string onetime_name)
    {
        // Each of the nine known status names maps to the ControlText row of the same name. Any
        // other name returns "".
        switch (onetime_name)
        {
            case "SetShootCartridge":
                return GetControlTextName("SetShootCartridge");
            case "SetCountdownNow":
                return GetControlTextName("SetCountdownNow");
            case "SetNotPower":
                return GetControlTextName("SetNotPower");
            case "SetGaugeMax":
                return GetControlTextName("SetGaugeMax");
            case "SetInholeMax":
                return GetControlTextName("SetInholeMax");
            case "SetCoolTime":
                return GetControlTextName("SetCoolTime");
            case "SetLiftOnbjectWall":
                return GetControlTextName("SetLiftOnbjectWall");
            case "SetNotLift":
                return GetControlTextName("SetNotLift");
            case "SetNotMotivation":
                return GetControlTextName("SetNotMotivation");
        }
        return "";
    }

    /// <summary>
    /// Filters the first stage sheet by its Selected column. GetKeyStageName uses this with
    /// "SpriteName" to reach background-mapping rows.
    /// </summary>
    public static List<Entity_StageName.Param> GetStagelistFromMode(string Selected)
    {
        List<Entity_StageName.Param> list = new List<Entity_StageName.Param>();
        foreach (Entity_StageName.Param param in GetStageSheet().list)
        {
            if (Selected == param.Selected)
            {
                list.Add(param);
            }
        }
        return list;
    }

    /// <summary>
    /// A null name or a missing instance returns null before the atlas is touched.
    /// </summary>
    public static Sprite GetBackGroundSpriteName(string back_ground_name)
    {
        if (back_ground_name == null || instance == null)
        {
            return null;
        }
        return instance.stage_background_atlas.GetSprite(back_ground_name);
    }

    /// <summary>
    /// Two-step lookup: stage name to sprite key through GetKeyStageName, then sprite key to atlas
    /// sprite.
    /// </summary>
    public static Sprite GetBackGroundSpriteStageName(string stage_name)
    {
        return GetBackGroundSpriteName(GetKeyStageName(stage_name));
    }

    /// <summary>
    /// Among rows whose Selected is "SpriteName", matches Name and returns that row's English name
    /// column as the sprite key. With no match the result is "", which is not null, so the atlas is
    /// still queried.
    /// </summary>
    public static string GetKeyStageName(string stage_name)
    {
        foreach(Entity_StageName.Param param in GetStagelistFromMode("SpriteName"))
        {
            if(param.Name == stage_name)
            {
                return param.Name_eg;
            }
        }
        return "";
    }

    //ステージ選択及びネームエントリー時専用
    public static string GetStringSelectStage(Entity_StageName.Param param, string key)
    {
        // "Stage_name" and "Stage_comment" select their columns. Any other key returns the English
        // name.
        switch (key)
        {
            case "Stage_name":
                switch (SaveDataInterface.GetStringLanguageKey())
                {
                    case "jp":
                        return param.Name_jp;
                    case "eg":
                        return param.Name_eg;
                }
                return param.Name_eg;
            case "Stage_comment":
                switch (SaveDataInterface.GetStringLanguageKey())
                {
                    case "jp":
                        return param.Comment_jp;
                    case "eg":
                        return param.Comment_Eg;
                }
            return param.Comment_Eg;
        }
        return param.Name_eg;
    }

    /// <summary>
    /// Layout is: highscore label, ":", current best time, a blank line, the target label, a line
    /// break, then the VsVirusStageText row keyed "&lt;stage&gt;_&lt;Story_break_number&gt;". For
    /// example, stage "S" at break 3 reads row "S_3".
    /// </summary>
    public static string GetStringSelectStoryScore(string select_stage)
    {
        return GetTitleSceneTextName("Select_score_highscore")
            + ":"
            + GetTextStorySelectScore() + "\n\n"
            + GetTitleSceneTextName("Select_score_target")
            + "\n" + GetTitleVsVirusTextName(select_stage + "_" + SceneManagementInterface.Story_break_number);
    }

    /// <summary>
    /// Builds a header of difficulty label, player count and the highscore label, then lists
    /// `limit` numbered scores. Line n (counting from 1) shows the best time for break n-1 of the
    /// current stage. The last line has no trailing newline. With limit 0 only the header is
    /// returned, ending in "\n".
    /// </summary>
    public static string GetStringSelectStoryBeforeScore(int count, int limit)
    {
        string final_text = GetTitleSceneTextName("Select_Enemy_Difficulty")
            + ":"
            + GetStringSelectDiffculty()
            + " " + PlayerInterface.GetPlayerNumbers().ToString()
            + GetTitleFirstTextName("Config_player_after") + "\n"
            + GetTitleSceneTextName("Select_score_highscore") + "\n";
        // With limit 3 this emits "1 …", "2 …", "3 …" for breaks 0, 1 and 2.
        for (int i = 0; i < limit; i++)
        {
            if(i == (limit - 1))
            {
                final_text = final_text
                + (i + 1).ToString() + " " + GetTextStoryScore(SceneManagementInterface.GetStoryStageNumberName(), i);
            }
            else
            {
                final_text = final_text
                + (i + 1).ToString() + " " + GetTextStoryScore(SceneManagementInterface.GetStoryStageNumberName(), i) + "\n"; 
            }
        }
        return final_text;
    }

    /// <summary>
    /// The clock reads "AM" plus the break number plus ":00:00", so break 5 shows "AM5:00:00". It
    /// is followed by the target text, the row for "&lt;stage&gt;_&lt;break&gt;" and the highscore.
    /// </summary>
    public static string GetStringSelectStoryAfterScore(string select_stage)
    {
        return   "AM"
            + SceneManagementInterface.GetStoryBreakNumber()
            + ":00:00" + "\n"
            + GetTitleSceneTextName("Select_score_target")
            + "\n" + GetTitleVsVirusTextName(select_stage + "_" + SceneManagementInterface.Story_break_number) + "\n"
            + GetTitleSceneTextName("Select_score_highscore")
            + " " + GetTextStorySelectScore();
    }

    /// <summary>
    /// Shows the clock line, a blank line, the ending-score label, and the stored ending score with
    /// one decimal plus "pt", or "no pt" when none is stored.
    /// </summary>
    public static string GetStringSelectEndingAfterScore(string select_stage)
    {
        return "AM"
            + SceneManagementInterface.GetStoryBreakNumber()
            + ":00:00" + "\n\n"
            + GetTitleSceneTextName("Select_score_ending")
            + "\n"
            + GetTextEndingScore() + "pt";
    }

    public static string GetStringSelectStoryAfterSub(string select_stage)
    {
        return GetTitleVsVirusStageCommentTextName(select_stage + "_" + SceneManagementInterface.Story_break_number);
    }

    /// <summary>
    /// Any gimmick mode other than the two listed falls back to the "off" label.
    /// </summary>
    public static string GetStringSelectGimmick()
    {
        switch (PlayerInterface.battle_gimmick_mode)
        {
            case PlayerInterface.NOW_GIMMICK_MODE.GIMMICK:
                return GetTitleSceneTextName("Select_Battle_Gimmick_on");
            case PlayerInterface.NOW_GIMMICK_MODE.NOGIMMICK:
                return GetTitleSceneTextName("Select_Battle_Gimmick_off");
        }
        return GetTitleSceneTextName("Select_Battle_Gimmick_off");
    }

    /// <summary>
    /// Display label for the story difficulty. An unlisted mode shows the Normal label.
    /// </summary>
    public static string GetStringSelectDiffculty()
    {
        switch (PlayerInterface.story_difficulty_mode)
        {
            case PlayerInterface.NOW_DIFFICULTY_MODE.NORMAL:
                return GetTitleSceneTextName("Select_Enemy_Normal");
            case PlayerInterface.NOW_DIFFICULTY_MODE.HARD:
                return GetTitleSceneTextName("Select_Enemy_Hard");
            case PlayerInterface.NOW_DIFFICULTY_MODE.EXPERT:
                return GetTitleSceneTextName("Select_Enemy_Expert");
        }
        return GetTitleSceneTextName("Select_Enemy_Normal");
    }

    /// <summary>
    /// Save-key counterpart of GetStringSelectDiffculty. An unlisted mode maps to "NORMAL".
    /// </summary>
    public static string GetStringSavingKeyDiffculty()
    {
        switch (PlayerInterface.story_difficulty_mode)
        {
            case PlayerInterface.NOW_DIFFICULTY_MODE.NORMAL:
                return normal_key;
            case PlayerInterface.NOW_DIFFICULTY_MODE.HARD:
                return hard_key;
            case PlayerInterface.NOW_DIFFICULTY_MODE.EXPERT:
                return expert_key;
        }
        return normal_key;
    }

    /// <summary>
    /// Clock "AM&lt;break&gt;:00" above the localized start text.
    /// </summary>
    public static string GetStringSelectStageName()
    {
        return "AM" + SceneManagementInterface.Story_break_number
            + ":00" + "\n"
            + GetTitleSceneTextName("Start_Text");
    }

    /// <summary>
    /// Key for the current stage, break, difficulty and player count.
    /// </summary>
    public static string GetStoryKeyScoreDataNow()
    {
        return GetStoryKeyKeyScoreData(SceneManagementInterface.GetStoryStageNumberName(),
            SceneManagementInterface.GetStoryBreakNumber(),
            GetStringSavingKeyDiffculty(),
            PlayerInterface.GetPlayerNumbers());
    }

    /// <summary>
    /// Joins the four parts with underscores. For example, ("S", 3, "HARD", 2) gives "S_3_HARD_2".
    /// </summary>
    public static string GetStoryKeyKeyScoreData(string stage_name, int break_number, string diffculty,int player_number)
    {
        return stage_name + "_" + break_number + "_" + diffculty + "_" + player_number;
    }

    //ストーリーモードが何かしらクリアしているかどうか
    public static bool IsStoryCleared(string stage_name, int break_number)
    {
        // Player counts run from 1 to the maximum inclusive. Any difficulty for any player count
        // on this break of stage_name counts as cleared.
        for (int i = 1; i <= PlayerInterface.GetPlayerMaxNumbers(); i++)
        {
            // For each player count, probes normal, hard and expert in that order and returns at
            // the first record found. When the maximum player count is below 1 the loop never runs
            // and the result is false.
            if (SaveDataInterface.IsStoryClearData(GetStoryKeyKeyScoreData(stage_name, 
                break_number,
                TextInterface.normal_key, i)))
            {
                return true;
            }
            if (SaveDataInterface.IsStoryClearData(GetStoryKeyKeyScoreData(stage_name,
                break_number,
                TextInterface.hard_key, i)))
            {
                return true;
            }
            if (SaveDataInterface.IsStoryClearData(GetStoryKeyKeyScoreData(stage_name,
                break_number,
                TextInterface.expert_key, i)))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Ending key for the current stage and player count.
    /// </summary>
    public static string GetEndingKeyScoreDataNow()
    {
        return GetEndingKeyScoreData(SceneManagementInterface.GetStoryStageNumberName(),
            PlayerInterface.GetPlayerNumbers());
    }

    /// <summary>
    /// Format "&lt;stage&gt;_Ending_&lt;players&gt;". For example, ("S", 2) gives "S_Ending_2".
    /// </summary>
    public static string GetEndingKeyScoreData(string stage_name, int player_number)
    {
        return stage_name + "_Ending_" + player_number;
    }

    /// <summary>
    /// Format "Survival_&lt;bosses&gt;_&lt;players&gt;_player". For example, (10, 2) gives
    /// "Survival_10_2_player".
    /// </summary>
    public static string GetSurvivalKeyScoreData(int Boss_amount, int player_number)
    {
        return "Survival_" + Boss_amount.ToString() + "_" + player_number + "_player";
    }


    /// <summary>
    /// Best time for the current stage and break, under the current difficulty and player count.
    /// </summary>
    public static string GetTextStorySelectScore() {
        return GetTextStoryScore(SceneManagementInterface.GetStoryStageNumberName(),
            SceneManagementInterface.GetStoryBreakNumber());
    }

    /// <summary>
    /// The key uses the current difficulty and player count, not parameters, so the same stage and
    /// break can show different results as those settings change.
    /// </summary>
    public static string GetTextStoryScore(string stage_name, int break_number)
    {
        float story_score = SaveDataInterface.LoadStoryData(GetStoryKeyKeyScoreData(stage_name,break_number,GetStringSavingKeyDiffculty(), PlayerInterface.GetPlayerNumbers()));
        // A stored value of exactly 0 is treated as "no record" and shows "NOT CLEAR".
        if (story_score == 0)
        {
            return "NOT CLEAR";
        }
        else
        {
            return GetStringTimeText(story_score);
        }
    }

    /// <summary>
    /// Loads the ending score for the current stage and player count.
    /// </summary>
    public static string GetTextEndingScore()
    {
        float ending_score = SaveDataInterface.LoadEndingData(GetEndingKeyScoreDataNow());
        // Zero means no stored score and yields "no ". Any other value is printed with one
        // decimal.
        if (ending_score == 0)
        {
            return "no ";
        }
        else
        {
            return GetEndingNowScore(ending_score);
        }
    }

    //ゲーム用Text

    //Stageopningによく使われるテキスト表示
    public static string GetStringStageOpeningText()
    {
        // Matches the active scene's name against stage rows. An unknown language key returns the
        // row's Name, the same string used for the match.
        switch(SaveDataInterface.GetStringLanguageKey())
        {
            case "jp":
                return GetStageParamFromName(SceneManager.GetActiveScene().name).Name_jp;
            case "eg":
                return GetStageParamFromName(SceneManager.GetActiveScene().name).Name_eg;
        }
        // The scene must have a stage row, because the lookup result is dereferenced without a
        // null check.
        return GetStageParamFromName(SceneManager.GetActiveScene().name).Name;
    }

    //Stageopningによく使われるテキスト表示
    public static string GetStringStoryStageText(string stage_name)
    {
        // Same lookup as above, but keyed by a given stage name instead of the active scene.
        switch (SaveDataInterface.GetStringLanguageKey())
        {
            case "jp":
                return GetStageParamFromName(stage_name).Name_jp;
            case "eg":
                return GetStageParamFromName(stage_name).Name_eg;
        }
        return GetStageParamFromName(stage_name).Name;
    }

    //Roundopningによく使われるテキスト表示
    public static string GetStringRoundOpeningText()
    {
        // SurvivalEnding shows no opening text. Modes not listed fall back to the battle opening.
        switch(PlayerInterface.GetPlayMode())
        {
            case PlayerInterface.NOW_MODE.Story:
                return GetBattleSceneTextName("StoryOpening");
            case PlayerInterface.NOW_MODE.Survival:
                return GetBattleSceneTextName("SurvivalOpening");
            case PlayerInterface.NOW_MODE.SurvivalShop:
                return GetBattleSceneTextName("SurvivalShopOpening");
            case PlayerInterface.NOW_MODE.SurvivalEnding:
                return "";
            case PlayerInterface.NOW_MODE.Battle:
                return GetBattleSceneTextName("BattleOpening");
            case PlayerInterface.NOW_MODE.Tutorial:
                return GetBattleSceneTextName("TutorialOpening");
            case PlayerInterface.NOW_MODE.Collection:
                return GetBattleSceneTextName("CollectionOpening");
            case PlayerInterface.NOW_MODE.Ending:
                return GetBattleSceneTextName("EndingOpening");            
        }
        return GetBattleSceneTextName("BattleOpening");
    }

    //Stageのカウントダウン時片方だけ入るアレの単純表示
    public static string GetStringBattleCountdownText(float now_count)
    {
        // Battle gives "ROUND2\n3" for round 2 with count 3, or "ROUND FINAL\n3" on the deciding
        // round. Story gives "AM <break>:00\n3". Survival modes show only the count, and other
        // modes show "".
        switch (PlayerInterface.GetPlayMode())
        {
            case PlayerInterface.NOW_MODE.Battle:
                return "ROUND" + GetRoundText() + "\n" + now_count.ToString();
            case PlayerInterface.NOW_MODE.Story:
                return "AM " + SceneManagementInterface.GetStoryBreakNumber() + ":00\n" + now_count.ToString();
            case PlayerInterface.NOW_MODE.Ending:
                return GetBattleSceneTextName("TimeEndingRoundText") + "\n" + now_count.ToString();
            case PlayerInterface.NOW_MODE.Survival:
            case PlayerInterface.NOW_MODE.SurvivalEnding:
                return now_count.ToString();
        }
        return "";
    }

    //このPlayerのroundの結果を出力するテキスト
    public static string GetStringRoundText()
    {
        // Battle gives "ROUND2 Result". The other listed modes delegate to their own helpers, and
        // unlisted modes return "".
        switch (PlayerInterface.GetPlayMode())
        {
            case PlayerInterface.NOW_MODE.Battle:
                return "ROUND" + GetRoundText() + " Result";
            case PlayerInterface.NOW_MODE.Ending:
                return GetStringEndingRoundText();
            case PlayerInterface.NOW_MODE.Story:               
                return GetStringStoryRoundText();
            case PlayerInterface.NOW_MODE.Survival:
            case PlayerInterface.NOW_MODE.SurvivalEnding:
                return GetStringSurvivalRoundText();
        }
        return "";
    }

    /// <summary>
    /// Maps the finish status string from ScoreInterface to a battle-scene row. An unrecognised
    /// status returns "".
    /// </summary>
    static string GetStringStoryRoundText()
    {
        switch(ScoreInterface.IsStoryFinishPlayerStatus())
        {
            case "FAILED":
                return GetBattleSceneTextName("StoryFAILED");
            case "CLEAR":
                return GetBattleSceneTextName("StoryCLEAR");
            case "TIMEUP":
                return GetBattleSceneTextName("StoryTIMEUP");
        }
        return "";
    }

    /// <summary>
    /// Uses the same status source as story mode. CLEAR goes through GetStringSurvivalClearText.
    /// </summary>
    static string GetStringSurvivalRoundText()
    { 
        switch (ScoreInterface.IsStoryFinishPlayerStatus())
        {
            case "FAILED":
                return GetBattleSceneTextName("SurvivalFAILED");
            case "CLEAR":
                return GetStringSurvivalClearText();
            case "TIMEUP":
                return GetBattleSceneTextName("SurvivalTIMEUP");
        }
        return "";
    }


    /// <summary>
    /// Ending rounds always show the same score heading.
    /// </summary>
    static string GetStringEndingRoundText()
    {
        return GetBattleSceneTextName("EndingScoreText");
    }

    /// <summary>
    /// A score strictly above the value stored under the current ending key selects the "_2" line.
    /// An equal or lower score selects the "_1" line. Both lines append the damage total from
    /// ScoreInterface with "pt".
    /// </summary>
    public static string GetStringEndingRoundAfterText(float score)
    {
        if(score > SaveDataInterface.LoadStoryData(GetEndingKeyScoreDataNow()))
        {
           return GetBattleSceneTextName("EndingScoreTextAfter_2") + "\n" + ScoreInterface.GetBattleAllDamageList() + "pt"; 
        }
        else
        {
            return GetBattleSceneTextName("EndingScoreTextAfter_1") + "\n" + ScoreInterface.GetBattleAllDamageList() + "pt";
        }
    }

    //Survivalで死亡した場合のテキスト
    public static string GetStringSurvivalClearText()
    {
        // Returns the SurvivalCLEAR row after placeholder substitution.
        return GetBattleSceneTextName("SurvivalCLEAR");
    }

    /// <summary>
    /// Round result line, then the score label and the normal survival score with group separators.
    /// For example, 12345 shows as "12,345pt" under a comma-grouping culture.
    /// </summary>
    public static string GetStringSurvivalAfterText(float score)
    {
        return GetStringSurvivalRoundText() + "\n" + 
            GetBattleSceneTextName("SurvivalScoreLifeScoreText") + SurvivalStageInterface.GetSurvivalNormalScore().ToString("N0") + "pt";
    }


    //ラウンドスタート時に表示するAlphaedのText Sub用
    public static string GetSubStringRoundGoalText()
    {
        // Battle-scene row, so survival placeholders are substituted.
        return GetBattleSceneTextName("RoundGoalText");
    }

    //ラウンドスタート時に表示するAlphaedのText Sub用
    public static string GetSubStringRoundWinnerText()
    {        
        // Battle-scene row, so survival placeholders are substituted.
        return GetBattleSceneTextName("RoundWinnerText");
    }

    //勝者表示最後の1回勝利時にのみ表示
    public static string GetSubStringRoundWinnerOverText()
    {      
        // Battle-scene row, so survival placeholders are substituted.
        return GetBattleSceneTextName("RoundWinnerOverText");
    }

    /// <summary>
    /// Battle shows whole seconds rounded up; 12.3 becomes "13". Ending modes prefix a label to
    /// that number. Story shows "AM &lt;break&gt;:" followed by mm:ss.ff, and Survival shows
    /// mm:ss.ff alone. Other modes show "".
    /// </summary>
    public static string GetStringNowTimeText(float now_time)
    {
        switch (PlayerInterface.GetPlayMode())
        {
            case PlayerInterface.NOW_MODE.Battle:
                return GetNowTime(now_time).ToString();
            case PlayerInterface.NOW_MODE.Ending:
            case PlayerInterface.NOW_MODE.SurvivalEnding:
                return GetBattleSceneTextName("TimeEndingTextBefore") + GetNowTime(now_time);
            case PlayerInterface.NOW_MODE.Story:
                return "AM " + SceneManagementInterface.GetStoryBreakNumber() + ":" + GetStringTimeText(now_time);
            case PlayerInterface.NOW_MODE.Survival:
                return GetStringTimeText(now_time);
        }
        return "";
    }

    /// <summary>
    /// Battle and the ending modes convert now_time through the battle timer. Story and Survival
    /// ignore the argument and read the story timer. Both results are rounded up, and unlisted
    /// modes give 0.
    /// </summary>
    public static float GetNowTime(float now_time)
    {
        switch (PlayerInterface.GetPlayMode())
        {
            case PlayerInterface.NOW_MODE.Battle:
            case PlayerInterface.NOW_MODE.Ending:
            case PlayerInterface.NOW_MODE.SurvivalEnding:
                return Mathf.Ceil(ScoreInterface.GetFloatBattleTimeNow(now_time));
            case PlayerInterface.NOW_MODE.Story:
            case PlayerInterface.NOW_MODE.Survival:
                return Mathf.Ceil(ScoreInterface.GetFloatStoryTimeNow());
        }
        return 0;
    }

    /// <summary>
    /// Static buffer, rebuilt from empty on every call, so only the latest result is held.
    /// </summary>
    static string story_time_count;
    /// <summary>
    /// Formats seconds as mm:ss.ff, where ff is the fractional second scaled to 0–59.
    /// </summary>
    public static string GetStringTimeText(float now_time)
    {
        story_time_count = "";
        // Minutes are not capped, so 6000 seconds or more prints three or more minute digits.
        int minutes = (int)(now_time)/60;
        int sec = (int)(now_time) % 60;

        // frac*100/10*6 equals frac*60, truncated. For example, 75.5 gives minutes 1, seconds 15
        // and count 30, printed "01:15.30".
        int count = (int)(now_time % 1.0f * 100 / 10 * 6);

        // Each field is zero-padded to two digits.
        if (minutes < 10)
        {
            story_time_count += "0";
        }
        story_time_count += minutes;
        story_time_count += ":";
        if (sec < 10)
        {
            story_time_count += "0";
        }
        story_time_count += sec;
        story_time_count += ".";
        if (count < 10)
        {
            story_time_count += "0";
        }
        story_time_count += count;

        return story_time_count;
    }

    //Msecをパネルが表示する用に計算した形で出力
    public static string GetEndingNowScore(float now_time)
    {
        return now_time.ToString("F1");
    }

    //ラウンド終了時に表示するText
    public static string GetStringRoundFinishText()
    {
        // Prints "ROUND2\nFinish", or "ROUND FINAL\nFinish" on the deciding round.
        return "ROUND" + GetRoundText() + "\n" + "Finish";
    }

    /// <summary>
    /// The leading space appears only on " FINAL", so round numbers sit directly after "ROUND".
    /// </summary>
    private static string GetRoundText()
    {
        if (ScoreInterface.IsBattleWinScoreLastOne())
        {
            return " FINAL";
        }
        else
        {
            return ScoreInterface.GetRound().ToString();
        }
    }


    /// <summary>
    /// Survival returns a random integer from 1000 to 999999 with separators and "pt". Other modes
    /// return a random value from 0 to 99.9 with one decimal and no unit, matching the formats of
    /// GetStringScoreText.
    /// </summary>
    public static string GetRandomPointText()
    {
        if(PlayerInterface.IsPlaySurvivalMode())
        {
            return UnityEngine.Random.Range(1000, 1000000).ToString("N0") + "pt";
        }
        else
        {
            return UnityEngine.Random.Range(0f, 99.9f).ToString("N1");
        }
    }

    /// <summary>
    /// playerID indexes the round damage list directly. Survival shows a whole number with "pt",
    /// and other modes show one decimal.
    /// </summary>
    public static string GetStringScoreText(int playerID)
    {
        if(PlayerInterface.IsPlaySurvivalMode())
        {
            return ScoreInterface.GetRoundPlayerDamages()[playerID].ToString("N0") + "pt";
        }
        else
        {
            return ScoreInterface.GetRoundPlayerDamages()[playerID].ToString("N1");
        }
    }

    /// <summary>
    /// Shared static buffer, reset at the start of each call.
    /// </summary>
    static string StringWintext = "";
    /// <summary>
    /// Draws one circle per win. From five wins on, the string collapses to a circle followed by
    /// the count. For example, 3 wins gives "〇〇〇" and 7 wins gives "〇7".
    /// </summary>
    public static string GetStringWinText(int playerID)
    {
        StringWintext = "";
        int white_count = 0;
        for (int white_number = 0; white_number < ScoreInterface.GetPlayerWinScore()[playerID]; white_number++)
        {
            StringWintext = StringWintext + "〇";

            white_count++;
            // After the 6th circle is appended to "〇5", this resets the string to "〇6", so the
            // compact form survives every later pass.
            if (white_count >= 5)
            {
                StringWintext = "〇" + white_count;
            }
        }
        return StringWintext;
    }

    /// <summary>
    /// Same circle rule, applied to the win target. A target of 5 gives "〇5".
    /// </summary>
    public static string GetStringWinGoalText()
    {
        string Winscore_Text = "";
        int white_count = 0;
        for (int i = 0; i < ScoreInterface.GetWinScore(); i++)
        {
            Winscore_Text = Winscore_Text + "〇";
            white_count++;
            if (white_count >= 5)
            {
                Winscore_Text = "〇" + white_count;
            }
        }
        return Winscore_Text;
    }

    //弾の名前
    public static string GetBulletCoverNameText(Entity_Bullet_list.Param param)
    {
        string Test = "";
        switch(SaveDataInterface.GetStringLanguageKey())
        {
            case "jp":
                Test = param.Name_jp;
                break;
            case "eg":
                Test = param.Name_eg;
                break;
            default:
                Test = param.Name_jp;
                break;
        }

        // Inserts a line break before the first "(". For example, "Foo(Bar)" becomes "Foo\n(Bar)".
        // A name without "(" is unchanged.
        if(Test.IndexOf("(") != -1)
        {
            Test = Test.Insert(Test.IndexOf("("),"\n");
        }
        return Test;
    }

    /// <summary>
    /// Unlike GetTextFromParam, an unknown language key falls back to Japanese here and in the
    /// bullet-text helpers below.
    /// </summary>
    public static string GetAttackNameText(Entity_Bullet_list.Param param)
    {
        switch (SaveDataInterface.GetStringLanguageKey())
        {
            case "jp":
                return param.Name_jp;
            case "eg":
                return param.Name_eg;
        }
        return param.Name_jp;
    }

    /// <summary>
    /// Name and points joined directly. A float of 12.5 prints as "12.5pt" after the name.
    /// </summary>
    public static string GetAttackScoreText(Entity_Bullet_list.Param param, float Attack_point)
    {
        switch (SaveDataInterface.GetStringLanguageKey())
        {
            case "jp":
                return param.Name_jp + Attack_point + "pt"; ;
            case "eg":
                return param.Name_eg + Attack_point + "pt"; ;
        }
        return param.Name_jp + Attack_point + "pt";
    }

    /// <summary>
    /// Name above the points, split by a line break.
    /// </summary>
    public static string GetBattleAttackSliderText(Entity_Bullet_list.Param param, float Attack_point)
    {
        switch (SaveDataInterface.GetStringLanguageKey())
        {
            case "jp":
                return param.Name_jp + "\n" + Attack_point + "pt"; ;
            case "eg":
                return param.Name_eg + "\n" + Attack_point + "pt"; ;
        }
        return param.Name_jp + "\n" + Attack_point + "pt";
    }

    /// <summary>
    /// Name and points on one line, separated by a space.
    /// </summary>
    public static string GetStoryAttackSliderText(Entity_Bullet_list.Param param, float Attack_point)
    {
        switch (SaveDataInterface.GetStringLanguageKey())
        {
            case "jp":
                return param.Name_jp + " " + Attack_point + "pt"; ;
            case "eg":
                return param.Name_eg + " " +  Attack_point + "pt"; ;
        }
        return param.Name_jp + " " + Attack_point + "pt";
    }

    //リザルトに入っていたら発火
    static string StringPoint_message = "";
    /// <summary>
    /// Reset together with the message at the start of each call.
    /// </summary>
    static float StringPoint_Max_float = 0;
    /// <summary>
    /// Builds one coloured "nP" label per top player, in list order, then appends "\nWIN".
    /// </summary>
    public static string GetStringResultText()
    {
        StringPoint_message = "";
        StringPoint_Max_float = 0;

        //winner表示
        for (int top_integer = 0; top_integer < ScoreInterface.GetTopPlayerNumbers().Count; top_integer++)
        {
            // The top-player list is fetched again on every pass, so a change to it mid-loop would
            // be seen.
            StringPoint_message = StringPoint_message + GetStringWinner(ScoreInterface.GetTopPlayerNumbers()[top_integer]);
        }
        // The winner line is followed by "WIN" on its own line.
        StringPoint_message += "\nWIN";
        return StringPoint_message;
    }

    private static string GetStringWinner(int i)
    {
        // This emits a TextMeshPro colour tag, the label "<n>P", and a second colour tag. Each
        // winner's label therefore runs in its own colour, and the trailing tag tints whatever
        // follows. The index passed in is the player index taken from the top list.
        return "<#" + ColorUtility.ToHtmlStringRGB(PlayerInterface.GetPlayerColor(i)) + ">" + (i + 1).ToString() + "P"
            + "<color=#" + ColorUtility.ToHtmlStringRGB(PlayerInterface.GetPlayerColor(i)) + ">";
    }

    /// <summary>
    /// True for any character outside four ranges: U+0000–U+0080, U+F8F0, U+FF61–U+FF9F and
    /// U+F8F1–U+F8F3. For example, 'A' and 'ｱ' (U+FF71) give false, while 'あ' gives true.
    /// </summary>
    public static bool IsChar2Byte(char c)
    {
        return !(
            ('\u0000' <= c && c < '\u0081') || // ASCII (半角)
            (c == '\uf8f0') || // 半角
            ('\uff61' <= c && c < '\uffa0') || // 半角カナ
            ('\uf8f1' <= c && c < '\uf8f4')); // 半角
    }

    //Tutorialシーンオンリー

    public static Entity_Tutorial_text.Sheet GetTutorialSheet()
    {
        return instance.Tutorial_excel.sheets[0];
    }

    /// <summary>
    /// Returns the first row whose Number equals the argument exactly, or null when none matches.
    /// </summary>
    public static Entity_Tutorial_text.Param GetTutorialParamFromNumber(double Number)
    {
        foreach (Entity_Tutorial_text.Param param in GetTutorialSheet().list)
        {
            if (param.Number == Number)
            {
                return param;
            }
        }
        return null;
    }

    /// <summary>
    /// An unknown language key falls back to Japanese.
    /// </summary>
    public static string GetChapterText(Entity_Tutorial_text.Param param)
    {
        switch (SaveDataInterface.GetStringLanguageKey())
        {
            case "jp":
                return param.Chapter_jp;
            case "eg":
                return param.Chapter_eg;
        }
        return param.Chapter_jp;
    }

    /// <summary>
    /// An unknown language key falls back to the Japanese comment.
    /// </summary>
    public static string GetCommentText(Entity_Tutorial_text.Param param)
    {
        string Card_Comment = "";
        switch (SaveDataInterface.GetStringLanguageKey())
        {
            case "jp":
                Card_Comment = param.Comment_jp;
                break;
            case "eg":
                Card_Comment = param.Comment_eg;
                break;
            default:
                Card_Comment = param.Comment_jp;
                break;
        }
        // A cell holding the literal text "null" is shown as empty.
        if (Card_Comment == "null")
        {
            return "";
        }
        return Card_Comment;
    }

    /// <summary>
    /// Fixed string, not localized.
    /// </summary>
    public static string GetCommentGreat()
    {
        return "OK!";
    }

    public static void SetTimeText(int f, Text text)
    {
        // The input is in milliseconds. For example, 3723456 gives h=1, m=2, s=3, ms=456, printed
        // as "1:02:03.456". The milliseconds always take three digits, and a part after another takes
        // two, so 5007 prints as "5.007" and 61005 as "1:01.005".
        int h = f / 3600000;
        int m = (f % 3600000) / 60000;
        int s = (f % 60000) / 1000;
        int ms = f % 1000;

        if (h >= 1)
        {
            text.text = (h + ":" + m.ToString("00") + ":" + s.ToString("00") + "." + ms.ToString("000")).ToString();
        }
        else if (m >= 1)
        {
            text.text = (m + ":" + s.ToString("00") + "." + ms.ToString("000")).ToString();
        }
        else
        {
            text.text = (s + "." + ms.ToString("000")).ToString();
        }
    }

    /// <summary>
    /// The input counts tenths of a point. For example, 1234 prints "123.4pt" and 7 prints "0.7pt".
    /// </summary>
    public static void SetPointText(int f, Text text)
    {
        int ms = f % 10;
        int s = f / 10;
        text.text = (s + "." + ms).ToString() + "pt";
    }


    //共通のテキスト読み込みまとめ
    static string GetSurvivalTextReplace(string text)
    {
        string final_text = text;
        //サバイバルのみのスペシャルテキスト分岐

        if(PlayerInterface.IsPlaySurvivalMode())
        {
            // The first replacement starts from the raw text, which is the same as final_text at
            // this point.
            final_text = text.Replace("_normalrobot_", SurvivalStageInterface.GetSurvivalNormalRobot().ToString());
            final_text = final_text.Replace("_remainrobot_", SurvivalStageInterface.GetSurvivalRobotRemainingCount().ToString());
        }

        // "_robotlimit_" is substituted in every mode, while the two robot-count placeholders
        // above are filled only in survival mode.
        final_text = final_text.Replace("_robotlimit_", PlayerInterface.GetSurvivalRobotLimit().ToString());
        return final_text;
    }
}
