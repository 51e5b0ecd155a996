/*
 * Holds the game's shared session state in static fields and exposes it through static getters,
 * setters and mode checks. That state covers the current play mode, platform mode, player counts,
 * story difficulty, gimmick toggle and survival length. Only the first component instance is kept
 * across scene loads, and it supplies just the inspector-set colours and debug number, so those
 * getters need its Awake to have run first. Awake applies the inspector overrides for play mode
 * and platform. Update reads the play mode every frame to decide whether the exit input quits,
 * pauses or changes scene. Menu-style setters step a value forward or back by the sign of their
 * argument and wrap around.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerInterface : MonoBehaviour
{
    public static PlayerInterface instance;
    /// <summary>
    /// Static, so it keeps its value across scene loads; SetPlayerCount keeps it within 1 to
    /// max_of_players, while SetPlayerNumbers writes any value it is given.
    /// </summary>
    static int number_of_players = 1;
    static int max_of_players = 4;

    /// <summary>
    /// IsEnemyId matches only this exact value.
    /// </summary>
    static int enemy_id = 4;
    static int enemy_pickup_max = 30;

    static float color_arufa = .6f;

    /// <summary>
    /// Indexed directly by player ID in GetPlayerColor, so it needs an entry for every non-negative
    /// ID that callers pass in.
    /// </summary>
    [SerializeField] private List<Color> player_colors;
    /// <summary>
    /// Only the RGB of these entries is used, because GetPlayerColorPlusArufa replaces their alpha.
    /// </summary>
    [SerializeField] private List<Color> player_colors_arufa;
    [SerializeField] private Color Crash_Cartridge_colors;
    [SerializeField] private Color Cartridge_colors;
    [SerializeField] private Color object_L_color;
    [SerializeField] private Color object_M_color;
    [SerializeField] private Color object_S_color;
    [SerializeField] private Color object_color;

    /// <summary>
    /// Starts at Title unless Awake applies sample_play_mode; Update's switch and every mode check
    /// read it.
    /// </summary>
    static NOW_MODE play_mode = NOW_MODE.Title;


    static NOW_PLAY_PLATFORM_MODE play_platform_mode = NOW_PLAY_PLATFORM_MODE.STEAM;
    /// <summary>
    /// Inspector override that SetInstanceConfig copies into play_platform_mode; leaving it at
    /// STEAM means no override.
    /// </summary>
    [SerializeField] private NOW_PLAY_PLATFORM_MODE trial_mode_change = NOW_PLAY_PLATFORM_MODE.STEAM;

    public static NOW_GIMMICK_MODE battle_gimmick_mode = NOW_GIMMICK_MODE.GIMMICK;
    public static NOW_DIFFICULTY_MODE story_difficulty_mode = NOW_DIFFICULTY_MODE.NORMAL;

    /// <summary>
    /// Inspector override for play_mode; Title means no override, so this field cannot force the
    /// mode to Title.
    /// </summary>
    [SerializeField] private NOW_MODE sample_play_mode;
    [SerializeField] private int debug_master_number;
    public enum NOW_DIFFICULTY_MODE
    {
        NORMAL = 0,
        HARD = 1,
        EXPERT = 2,
    }

    public enum NOW_GIMMICK_MODE
    {
        GIMMICK = 0,
        NOGIMMICK = 1,
    }

    public enum NOW_MODE
    {
        Title = 0,
        Debug,
        Battle,
        Story,
        Ending,
        Tutorial,
        Collection,
        Survival,
        SurvivalShop,
        SurvivalEnding,
        Thanks
    }
    public enum NOW_PLAY_PLATFORM_MODE
    {
        TRIAL = 0,
        DISPLAY,
        NOT_STEAM,
        STEAM,
        STANDALONE
    }
    public enum NOW_SURVIVAL_MODE
    {
        TEN_MODE = 0,
        FIFTY_MODE,
        HUNDRED_MODE
    }
    /// <summary>
    /// Selects the survival robot count; the default FIFTY_MODE gives 50 in GetSurvivalRobotLimit.
    /// </summary>
    static NOW_SURVIVAL_MODE Survival_mode = NOW_SURVIVAL_MODE.FIFTY_MODE;
    /// <summary>
    /// Player count reported in Survival and SurvivalShop in place of number_of_players; only
    /// SetSurvivalPlayer changes it.
    /// </summary>
    static int Survival_of_players = 1;
    private void Awake()
    {
        // Runs for every copy, including a duplicate that is destroyed just below; the first
        // instance persists and stays the singleton.
        DontDestroyOnLoad(this);
        if (instance != null)
        {
            Destroy(this.gameObject);
        }
        else if (instance == null)
        {
            if (sample_play_mode != NOW_MODE.Title)
            {
                play_mode = sample_play_mode;
            }
            // Overrides run only for the first instance, so a duplicate arriving with a later
            // scene cannot change the play or platform mode.
            SetInstanceConfig();
            instance = this;
        }
        // Hides the cursor on every Awake, duplicates included.
        Cursor.visible = false;
    }
    public static int GetIntDebugNumber()
    {
        // Throws NullReferenceException if called before any Awake has set instance.
        return instance.debug_master_number;
    }
    void SetInstanceConfig()
    {
        if (trial_mode_change != NOW_PLAY_PLATFORM_MODE.STEAM)
        {
            play_platform_mode = trial_mode_change;
        }
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The current mode decides what the exit input does: Title and Debug quit, play modes
        // pause, and SurvivalEnding leaves the ending; Collection and Thanks ignore it.
        switch (play_mode)
        {
            case PlayerInterface.NOW_MODE.Title:
            case PlayerInterface.NOW_MODE.Debug:
                // Only controller 0's exit input quits, and only while a menu is shown and no text
                // field has focus.
                if (IsMenuPause() && NewControllInterface.IsGetExit(0))
                {
                    SetShutdown();
                }
                break;
            case PlayerInterface.NOW_MODE.Battle:
            case PlayerInterface.NOW_MODE.Story:
            case PlayerInterface.NOW_MODE.Ending:
            case PlayerInterface.NOW_MODE.Tutorial:
            case PlayerInterface.NOW_MODE.Survival:
            case PlayerInterface.NOW_MODE.SurvivalShop:
                if (IsReadyPause() && ScoreInterface.IsBattlePlayingNow())
                {
                    // Passes the index from IsGetExitNumber, which IsReadyPause has already
                    // checked is not -1.
                    ScoreInterface.SetPause(NewControllInterface.IsGetExitNumber(), null);
                }
                break;
            case PlayerInterface.NOW_MODE.SurvivalEnding:
                if (IsReadyPause())
                {
                    SceneManagementInterface.SetSurvivalThankyouStageChange();
                }
                break;
        }

        // While time is frozen, the target frame rate is set back to 60 on every frame.
        if (Time.timeScale == 0)
        {
            Application.targetFrameRate = 60;
        }
    }

    void SetShutdown()
    {
        // Saves the debug text first so it is written before the application quits.
        DebugInterface.SetTextSave();
        Application.Quit();
    }

    public static bool IsReadyPause()
    {
        // A result of -1 from IsGetExitNumber means no exit input was given; a stopped
        // TimeInterface also blocks pausing.
        if (NewControllInterface.IsGetExitNumber() == -1 || TimeInterface.IsStoped())
        {
            return false;
        }
        return true;
    }

    public static bool IsMenuPause()
    {
        if (NewControllInterface.IsInputField() || !SceneManagementInterface.IsMenu())
        {
            return false;
        }
        return true;
    }
    public static void SetPlayMode(NOW_MODE mode_name)
    {
        play_mode = mode_name;
    }
    public static NOW_MODE GetPlayMode()
    {
        return play_mode;
    }

    public static NOW_PLAY_PLATFORM_MODE GetPlayTrialMode()
    {
        return play_platform_mode;
    }

    public static bool IsTrial()
    {
        // TRIAL and DISPLAY both count as trial, while NOT_STEAM, STEAM and STANDALONE do not.
        if (GetPlayTrialMode() != NOW_PLAY_PLATFORM_MODE.TRIAL && GetPlayTrialMode() != NOW_PLAY_PLATFORM_MODE.DISPLAY)
        {
            return false;
        }
        return true;
    }

    public static bool IsSTEAMvar()
    {
        // True only for STEAM, not for NOT_STEAM or STANDALONE.
        if (GetPlayTrialMode() != NOW_PLAY_PLATFORM_MODE.STEAM)
        {
            return false;
        }
        return true;
    }
    public static bool IsPlayBattleMode()
    {
        if (play_mode != NOW_MODE.Battle)
        {
            return false;
        }
        return true;
    }
    public static bool IsPlayEndingMode()
    {
        if (play_mode != NOW_MODE.Ending)
        {
            return false;
        }
        return true;
    }

    public static bool IsPlayTitleMode()
    {
        // Debug counts as the title mode here.
        if (play_mode != NOW_MODE.Title && play_mode != NOW_MODE.Debug)
        {
            return false;
        }
        return true;
    }

    public static bool IsPlaySurvivalMode()
    {
        // SurvivalShop also counts as survival; SurvivalEnding does not.
        if (play_mode != NOW_MODE.Survival && play_mode != NOW_MODE.SurvivalShop)
        {
            return false;
        }
        return true;
    }
    public static bool IsPlaySurvivalShopMode()
    {
        if (play_mode != NOW_MODE.SurvivalShop)
        {
            return false;
        }
        return true;
    }

    public static bool IsPlaySurvivalEndingMode()
    {
        if (play_mode != NOW_MODE.SurvivalEnding)
        {
            return false;
        }
        return true;
    }

    public static bool IsPlayMatchMode()
    {
        // False only for Title and Debug; SurvivalEnding and Thanks reach the default branch and
        // count as match modes.
        switch (play_mode)
        {
            case NOW_MODE.Title:
            case NOW_MODE.Debug:
                return false;
            case NOW_MODE.Battle:
            case NOW_MODE.Story:
            case NOW_MODE.Ending:
            case NOW_MODE.Tutorial:
            case NOW_MODE.Collection:
            case NOW_MODE.Survival:
            case NOW_MODE.SurvivalShop:
                return true;
            default:
                return true;
        }
    }
    public static bool IsTutorialNow()
    {
        // True for Title, Debug and Tutorial, and through the default branch also for
        // SurvivalEnding and Thanks.
        switch (play_mode)
        {
            case NOW_MODE.Battle:
            case NOW_MODE.Story:
            case NOW_MODE.Ending:
            case NOW_MODE.Collection:
            case NOW_MODE.Survival:
            case NOW_MODE.SurvivalShop:
                return false ;
            case NOW_MODE.Title:
            case NOW_MODE.Debug:
            case NOW_MODE.Tutorial:
                return true ;
            default:
                return true ;
        }
    }

    public static void SetScoreDefaultDifficultyMode(NOW_DIFFICULTY_MODE now_mode)
    {
        story_difficulty_mode = now_mode;
    }

    public static string GetKeyDifficultyMode()
    {
        // Returns the enum name as a string, and any unlisted value maps to NORMAL.
        switch (story_difficulty_mode)
        {
            case NOW_DIFFICULTY_MODE.NORMAL:
                return "NORMAL";
            case NOW_DIFFICULTY_MODE.HARD:
                return "HARD";
            case NOW_DIFFICULTY_MODE.EXPERT:
                return "EXPERT";
            default:
                return "NORMAL";
        }
    }
    public static bool GetStoryModeNow()
    {
        if (GetPlayMode() != NOW_MODE.Story)
        {
            return false;
        }
        return true;
    }

    public static bool GetVsVirusModeNow()
    {
        // True only for Story, Survival and SurvivalShop.
        switch (GetPlayMode())
        {
            case NOW_MODE.Story:
            case NOW_MODE.Survival:
            case NOW_MODE.SurvivalShop:
                return true;
            default:
                return false;
        }
    }

    public static void SetPlayerNumbers(int number)
    {
        number_of_players = number;
    }

    /// <summary>
    /// Steps the menu player count by the sign of number and wraps within 1 to max_of_players. From
    /// 4, a step of +1 gives 1; from 1, a step of -1 gives 4, and so does 0, which takes the else
    /// branch. In survival modes the step starts from Survival_of_players, because GetPlayerNumbers
    /// returns it, but the result is still written to number_of_players.
    /// </summary>
    public static void SetPlayerCount(int number)
    {
        if (number > 0)
        {
            if (GetPlayerNumbers() == max_of_players)
            {
                SetPlayerNumbers(1);
            }
            else
            {
                SetPlayerNumbers(GetPlayerNumbers() + 1);
            }
        }
        else
        {
            if (GetPlayerNumbers() == 1)
            {
                SetPlayerNumbers(max_of_players);
            }
            else
            {
                SetPlayerNumbers(GetPlayerNumbers() - 1);
            }
        }
    }

    public static int GetPlayerNumbers()
    {
        // Survival and SurvivalShop report the survival count instead of the menu count.
        if (PlayerInterface.IsPlaySurvivalMode())
        {
            return Survival_of_players;
        }
        return number_of_players;

    }
    public static int GetPlayerMaxNumbers()
    {
        return max_of_players;
    }

    public static int GetPlayerOneRoundMaxScore()
    {
        // Reads number_of_players directly, so the survival count is never used here; with 4
        // players it returns 3.
        return number_of_players - 1;
    }


    public static bool IsEnemyId(int id)
    {
        if (id != PlayerInterface.GetEnemyId())
        {
            return false;
        }
        return true;
    }

    public static int GetEnemyId()
    {
        return enemy_id;
    }

    public static int GetEnemyPickUpMax()
    {
        return enemy_pickup_max;
    }

    public static void SetNextBattleGimmickMode()
    {
        // Flips between the two gimmick values; IsGimmickMode reads this only in Title, Debug,
        // Battle, Tutorial and Collection.
        switch (battle_gimmick_mode)
        {
            case NOW_GIMMICK_MODE.GIMMICK:
                battle_gimmick_mode = NOW_GIMMICK_MODE.NOGIMMICK;
                break;
            case NOW_GIMMICK_MODE.NOGIMMICK:
                battle_gimmick_mode = NOW_GIMMICK_MODE.GIMMICK;
                break;
            default:
                break;
        }
    }

    public static bool IsGimmickMode()
    {
        // Story and Ending always return true, and menu, battle, tutorial and collection modes
        // follow battle_gimmick_mode. Survival modes return true unless the shop reports
        // Disable_Stage_Trick. SurvivalEnding and Thanks return false.
        switch (PlayerInterface.GetPlayMode())
        {
            case NOW_MODE.Story:
                return true;
            case NOW_MODE.Ending:
                return true;
            case PlayerInterface.NOW_MODE.Title:
            case NOW_MODE.Debug:
            case NOW_MODE.Battle:
            case NOW_MODE.Tutorial:
            case NOW_MODE.Collection:
                if (battle_gimmick_mode != NOW_GIMMICK_MODE.GIMMICK){
                    return false;
                }
                return true;
            case NOW_MODE.Survival:
            case NOW_MODE.SurvivalShop:
                if (SurvivalShopInterface.IsPlusStutas("Disable_Stage_Trick")){
                    return false;
                }
                return true;
            default:
                return false;
        }
    }

    public static void SetNextStoryDifficultyMode(int number)
    {
        // A positive number moves from NORMAL to HARD to EXPERT and back to NORMAL, a negative
        // number goes the other way, and zero changes nothing; trial and display builds keep the
        // current difficulty.
        if (!IsTrial())
        {
            switch (story_difficulty_mode)
            {
                default:
                    break;
                case NOW_DIFFICULTY_MODE.NORMAL:
                    if (number > 0)
                    {
                        story_difficulty_mode = NOW_DIFFICULTY_MODE.HARD;
                    }
                    else if (number < 0)
                    {
                        story_difficulty_mode = NOW_DIFFICULTY_MODE.EXPERT;
                    }
                    break;
                case NOW_DIFFICULTY_MODE.HARD:
                    if (number > 0)
                    {
                        story_difficulty_mode = NOW_DIFFICULTY_MODE.EXPERT;
                    }
                    else if (number < 0)
                    {
                        story_difficulty_mode = NOW_DIFFICULTY_MODE.NORMAL;
                    }
                    break;
                case NOW_DIFFICULTY_MODE.EXPERT:
                    if (number > 0)
                    {
                        story_difficulty_mode = NOW_DIFFICULTY_MODE.NORMAL;
                    }
                    else if (number < 0)
                    {
                        story_difficulty_mode = NOW_DIFFICULTY_MODE.HARD;
                    }
                    break;
            }
        }

    }

    public static Color GetPlayerColor(int ID)
    {
        // The IDs -1 and -2 are reserved for white and gray; any other ID indexes player_colors
        // and throws ArgumentOutOfRangeException if it falls outside the list.
        if (ID == -1)
        {
            return Color.white;
        }
        if (ID == -2)
        {
            return Color.gray;
        }
        return instance.player_colors[ID];
    }

    /// <summary>
    /// Uses the same ID rules as GetPlayerColor, but takes the RGB from player_colors_arufa and
    /// sets alpha to color_arufa_plus, which defaults to 0.7.
    /// </summary>
    public static Color GetPlayerColorPlusArufa(int ID, float color_arufa_plus = .7f)
    {
        if (ID == -1)
        {
            return new Color(Color.white.r, Color.white.g, Color.white.b, color_arufa_plus);
        }
        if (ID == -2)
        {
            return new Color(Color.gray.r, Color.gray.g, Color.gray.b, color_arufa_plus);
        }
        return new Color(instance.player_colors_arufa[ID].r, instance.player_colors_arufa[ID].g, instance.player_colors_arufa[ID].b, color_arufa_plus);
    }
    public static Color GetPlayerColorBackArufa(int ID)
    {
        // Returns the same colour with alpha 0.3.
        return GetPlayerColorPlusArufa(ID, .3f);
    }

    public static Color GetCartridgeColor(bool crash)
    {
        if (crash)
        {
            return instance.Crash_Cartridge_colors;
        }
        return instance.Cartridge_colors;
    }

    public static Color GetObjectColor(string size)
    {
        // XS and any unrecognised size both return object_color.
        switch (size)
        {
            case "XS":
                return instance.object_color;
            case "S":
                return instance.object_S_color;
            case "M":
                return instance.object_M_color;
            case "L":
                return instance.object_L_color;
            default:
                return instance.object_color;
        }
    }
    public static bool IsNumberPlayersHarfOver(int number)
    {
        // Integer division rounds the half down. With 4 players the half is 2, so 2 and 3 return
        // true; with 3 players the half is 1, so every number from 1 up returns true.
        if (number + 1 > PlayerInterface.GetPlayerNumbers() / 2)
        {
            return true;
        }
        return false;
    }

    public static GameObject GetCoreToPlayer(Transform core_transform)
    {
        // Expects the core to sit two levels below the player object; throws
        // NullReferenceException if either parent is missing.
        return core_transform.parent.parent.gameObject;
    }

    public static int GetSurvivalRobotLimit()
    {
        // TEN_MODE yields 20, and the converters below use the same pairing of 20, 50 and 100 with
        // the keys.
        switch (Survival_mode) {
            case NOW_SURVIVAL_MODE.TEN_MODE:
                return 20;
            case NOW_SURVIVAL_MODE.FIFTY_MODE:
                return 50;
            case NOW_SURVIVAL_MODE.HUNDRED_MODE:
                return 100;
            default:
                return 10;
        }
    }

    public static string GetSurvivalModeKeyFromCount(int count)
    {

        // Acts as the inverse of GetSurvivalCountFromMode for 20, 50 and 100; any other count
        // reaches the default branch.
        switch (count)
        {
            case 20:
                return "TEN_MODE";
            case 50:
                return "FIFTY_MODE";
            case 100:
                return "HUNDRED_MODE";
            default:
                return "";
        }
    }
    public static int GetSurvivalCountFromMode(string mode)
    {

        // Unknown keys return 0.
        switch (mode)
        {
            case "TEN_MODE":
                return 20;
            case "FIFTY_MODE":
                return 50;
            case "HUNDRED_MODE":
                return 100;
            default:
                return 0;
        }
    }

    public static string GetSurvivalModeKey()
    {
        switch (Survival_mode) {
            case NOW_SURVIVAL_MODE.TEN_MODE:
                return "TEN_MODE";
            case NOW_SURVIVAL_MODE.FIFTY_MODE:
                return "FIFTY_MODE";
            case NOW_SURVIVAL_MODE.HUNDRED_MODE:
                return "HUNDRED_MODE";
            default:
                return "";
        }
    }

    public static bool IsSurvivalLastDecision()
    {
        // True only at HUNDRED_MODE.
        if (Survival_mode != NOW_SURVIVAL_MODE.HUNDRED_MODE)
        {
            return false;
        }
        return true;
    }
    

    public static void SetSurvivalRobotLimitChange(int number)
    {

        // A positive number moves TEN and FIFTY to HUNDRED and HUNDRED to FIFTY; a negative number
        // moves TEN to FIFTY, FIFTY to HUNDRED and HUNDRED to FIFTY; zero changes nothing. Once
        // the mode leaves TEN_MODE, both directions alternate between FIFTY_MODE and HUNDRED_MODE.
        if (number > 0)
        {
            switch (Survival_mode) {
                default:
                    break;
                case NOW_SURVIVAL_MODE.TEN_MODE:
                    Survival_mode = NOW_SURVIVAL_MODE.HUNDRED_MODE;
                    break;
                case NOW_SURVIVAL_MODE.FIFTY_MODE:
                    Survival_mode = NOW_SURVIVAL_MODE.HUNDRED_MODE;
                    break;
                case NOW_SURVIVAL_MODE.HUNDRED_MODE:
                    Survival_mode = NOW_SURVIVAL_MODE.FIFTY_MODE;
                    break;
            }
        }
        else if (number < 0)
        {
            switch (Survival_mode) {
                default:
                    break;
                case NOW_SURVIVAL_MODE.TEN_MODE:
                    Survival_mode = NOW_SURVIVAL_MODE.FIFTY_MODE;
                    break;
                case NOW_SURVIVAL_MODE.FIFTY_MODE:
                    Survival_mode = NOW_SURVIVAL_MODE.HUNDRED_MODE;
                    break;
                case NOW_SURVIVAL_MODE.HUNDRED_MODE:
                    Survival_mode = NOW_SURVIVAL_MODE.FIFTY_MODE;
                    break;
            }
        }

    }

    
    
    public static void SetSurvivalPlayer()
    {
        // Copies the count only when it is below 3; with 3 or more players Survival_of_players
        // keeps its previous value, which starts at 1. Inside survival modes GetPlayerNumbers
        // already returns Survival_of_players, so the copy changes nothing there.
        if (PlayerInterface.GetPlayerNumbers() < 3)
        {
            Survival_of_players = PlayerInterface.GetPlayerNumbers();
        }
    }

    public static int GetSurvivalPlayerCount()
    {
        return Survival_of_players;
    }
}
