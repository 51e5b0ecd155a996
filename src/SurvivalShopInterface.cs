/*
 * Keeps the upgrade shop of survival mode: it rolls which upgrades and which cleared stages are
 * offered, spawns drones that carry them, and turns the purchase counts into stat and damage
 * modifiers. Counts live in a static dictionary keyed by the keyword list, so they persist across
 * scene loads until SetSurvivalShopReset or SetStutasDictionaryDefault zeroes them.
 * SetShopStartDefault resets the per-visit flags and, on a fresh visit, rolls the offers into the
 * static spawn lists. FixedUpdate then spawns drones from those lists once per visit. Other code
 * reads the Get methods during play to scale player and damage values.
 */
using System.Collections.Generic;
using UnityEngine;

public class SurvivalShopInterface : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. Every lookup into itemList and every spawn goes through it, so Awake must run
    /// before any of the static methods that use the sheet data or the prefabs.
    /// </summary>
    public static SurvivalShopInterface instance;

    [SerializeField]
    Entity_ItemList itemList;
    /// <summary>
    /// Set true by SetOffItemObjct once an upgrade is taken, and cleared by SetShopStartDefault at
    /// the start of each visit.
    /// </summary>
    public static bool Item_picked
    {
        get
        {
            return item_picked;
        }
        set
        {
            item_picked = value;
        }
    }
    [SerializeField]
    private GameObject big_hokoridama;
    /// <summary>
    /// Objects registered through SetRemodelPlayerListAdd. SetItemEffect resets each of them after
    /// every purchase, and SetShopStartDefault clears the list.
    /// </summary>
    private static List<GameObject> player_remodel_list = new List<GameObject>();
    [SerializeField]
    private GameObject item_drone;
    [SerializeField]
    GameObject item_object;
    private static List<GameObject> item_drone_list = new List<GameObject>();
    /// <summary>
    /// Five points, matching the five upgrade slots that SetSurvivalShopDefault fills (four small
    /// and one large, or five small).
    /// </summary>
    public readonly static Vector3[] item_drone_spawn_point =
        {
            new Vector3 (9,20,0),
            new Vector3 (-9,20,0),
            new Vector3 (18,20,0),
            new Vector3 (-18,20,0),
            new Vector3 (0,20,0),
        };
    private static bool item_picked = false;
    /// <summary>
    /// Guards FixedUpdate so the drones spawn only once per shop visit. SetShopStartDefault clears
    /// it.
    /// </summary>
    private static bool item_spawned = false;
    private static List<GameObject> item_catch_list = new List<GameObject>();
    private static List<Item_control> item_catch_script= new List<Item_control>();
    /// <summary>
    /// Declared here, but no method in this class reads or writes it.
    /// </summary>
    private static Dictionary<string, int> random_spawn_size_list = new Dictionary<string, int>();
    [SerializeField]
    private GameObject warp_signal_drone;
    [SerializeField]
    private GameObject signal_object;
    [SerializeField]
    private GameObject warpzone;
    /// <summary>
    /// Two warp zones and two signal points, matching the at most two stages that
    /// SetSurvivalStageData offers. Entry i of each array belongs to the same stage.
    /// </summary>
    readonly static Vector3[] warp_positions =
        {
            new Vector3(36,0,0),
            new Vector3(-36,0,0),
        };
    readonly static Vector3[] signal_positions =
        {
            new Vector3(30,20,0),
            new Vector3(-30,20,0),
        };
    /// <summary>
    /// Stage numbers chosen for this visit; SetOnStageDrone spawns one warp zone per entry.
    /// </summary>
    private static List<int> spawn_Stage_count_list = new List<int>();
    /// <summary>
    /// Indices into Shop_Keyword_list for the upgrades offered this visit. SetOnItemObject maps
    /// them back to keywords by position.
    /// </summary>
    private static List<int> spawn_Item_count_list = new List<int>();
    /// <summary>
    /// The order fixes the index stored in spawn_Item_count_list. Each entry must also be a Name in
    /// the item sheet, because size, limit and text are looked up by it.
    /// </summary>
    private static string[] Shop_Keyword_list = {
        "Life_max_UP",
        "Jump_UP",
        "Move_UP",
        "Barrage_UP",
        "Defense_UP",
        "Attack_UP",
        "Dust_ball_Pickup_Speed_UP",
        "Suction_Amount_UP",
        "Cool_Time_DOWN",
        "Gauge_Speed_UP",
        "Throw_Speed_UP",
        "Rescue_shock_DOWN",
        "Lift_Time_UP",
        "Core_Size_Down",
        "Minimum_Damage_UP",
        "Maximum_Damage_UP",
        "Crisis_Attack_UP",
        "Disable_initial_damage",
        "Disable_Stage_Trick",
        "Dust_ball_becomes_huge",
    };
    /// <summary>
    /// Per-level step sizes. Values named parcent are fractions used by GetPercentParam, and values
    /// named param are flat amounts used by GetPlusParam. Negative steps shrink the value they
    /// scale.
    /// </summary>
    readonly public static float Life_max_UP_parcent = 0.2f;
    readonly public static float Jump_UP_param = 3.0f;
    readonly public static float Move_UP_param = 2;
    readonly public static float Barrage_default = 0.8f;
    readonly public static float Barrage_UP_parcent = 0.1f;
    readonly public static float Defense_UP_parcent = -0.08f;
    readonly public static float Attack_UP_parcent = 0.08f;
    readonly public static float Dust_ball_Pickup_Speed_UP_parcent = -0.2f;
    readonly public static float Pickup_Amount_UP_param = 2f;
    readonly public static float Cool_Time_DOWN_parcent = -0.2f;
    readonly public static float Gauge_Speed_UP_parcent = -0.15f;
    readonly public static float Throw_Speed_UP_parcent = 0.2f;
    readonly public static float Rescue_shock_DOWN_param = 0.5f;
    readonly public static float Lift_Time_UP_parcent = -0.3f;

    /// <summary>
    /// Replacement clamp bounds for damage once Minimum_Damage_UP or Maximum_Damage_UP is owned.
    /// </summary>
    readonly public static float damage_min_up = 1;
    readonly public static float damage_max_up = 6;
    readonly public static float damage_Crisis_Attack_UP = 1.1f;
    /// <summary>
    /// Marks that the one free hit granted by Disable_initial_damage has been spent.
    /// SetShopStartDefault resets it on each visit.
    /// </summary>
    public static bool Disable_initial_damage_used = false;

    /// <summary>
    /// Maps each shop keyword to how many times it has been bought.
    /// </summary>
    private static Dictionary<string, int> Stutas_Dictionary = new Dictionary<string, int>();
    private void Awake()
    {
        // Keeps only the newest instance: the previous one's whole GameObject is destroyed, and
        // the static reference then points at this one.
        if (instance != null)
        {
            Destroy(instance.gameObject);
        }
        instance = this;
    }
    public static void SetShopStartDefault()
    {
        Item_picked = false;
        item_spawned = false;
        // Counts are filled only when the dictionary is empty, so purchases made on earlier visits
        // are kept.
        if (Stutas_Dictionary.Count == 0)
        {
            SetStutasDictionaryDefault();
        }
        player_remodel_list.Clear();
        Disable_initial_damage_used = false;

        if (PlayerInterface.IsPlaySurvivalShopMode())
        {
            // A fresh visit rolls new offers and resets the survival stage data. Otherwise only
            // IsAllClearedStage is called, and its result is discarded.
            if (SurvivalStageInterface.IsClearedStageNull())
            {
                SetSurvivalShopAllData();
                SurvivalStageInterface.SetSurvivalDataReset();
                if (PlayerInterface.IsSTEAMvar())
                    SteamSettingInterface.SetSteamSurvivalMyScore(SaveDataInterface.GetLeaderBoardKey(SurvivalStageInterface.GetSurvivalRobotLimit(), PlayerInterface.GetSurvivalPlayerCount()));
            }
            else
            {
                SurvivalStageInterface.IsAllClearedStage();
            }
        }
    }
    public static string[] GetShopKeywordList()
    {
        return Shop_Keyword_list;
    }
    public static Dictionary<string,int> GetStutas()
    {
        return Stutas_Dictionary;
    }
    public static void SetStutas(Dictionary<string,int> _status)
    {
        Stutas_Dictionary = _status;
    }
    /// <summary>
    /// Sums only the positive counts, so a negative value stored through SetStutas does not lower
    /// the total.
    /// </summary>
    public static int GetIntStutasUpCount()
    {
        int d = 0;
        foreach(var word in Stutas_Dictionary)
        {
            if(word.Value>0)
            d += word.Value;
        }
        return d;
    }
    /// <summary>
    /// Every keyword starts at zero. Dictionary.Add would throw if the keyword list held a
    /// duplicate.
    /// </summary>
    public static void SetStutasDictionaryDefault()
    {
        Stutas_Dictionary.Clear();
        foreach(string word in Shop_Keyword_list)
        {
            Stutas_Dictionary.Add(word, 0);
        }
    }

    void FixedUpdate()
    {
        if (TimeInterface.IsNormaled())
        {
            // Spawning waits until time runs normally, and it happens at most once before
            // item_spawned is cleared again.
            if (!item_spawned)
            {
                if (PlayerInterface.IsPlaySurvivalShopMode())
                {
                    SetOnItemDrone();
                    SetOnStageDrone();
                    item_spawned = true;
                }
            }
        }
    }
    
    /// <summary>
    /// Linear search over every sheet that returns the first row whose Name matches, or null when
    /// none does.
    /// </summary>
    public static Entity_ItemList.Param GetEntityParamEnemyParameter(string name)
    {
        foreach (var sheet in instance.itemList.sheets)
        {
            foreach (var param in sheet.list)
            {
                if (param.Name == name)
                {
                    return param;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the Japanese or English text according to the saved language, falling back to
    /// English. An unknown name or text_type gives an empty string.
    /// </summary>
    public static string GetStringItem(string text_type,string name)
    {
        if (GetEntityParamEnemyParameter(name) != null)
        switch (text_type)
        {
            case "Name":
                    switch (SaveDataInterface.GetStringLanguageKey())
                    {
                        case Language.LanguageKey.jp:
                            return GetEntityParamEnemyParameter(name).Name_jp;
                        case Language.LanguageKey.eg:
                            return GetEntityParamEnemyParameter(name).Name_eg;
                        default:
                            return GetEntityParamEnemyParameter(name).Name_eg;
                    }
            case "Comment":
                    switch (SaveDataInterface.GetStringLanguageKey())
                    {
                        case Language.LanguageKey.jp:
                            return GetEntityParamEnemyParameter(name).Comment_jp;
                        case Language.LanguageKey.eg:
                            return GetEntityParamEnemyParameter(name).Comment_Eg;
                        default:
                            return GetEntityParamEnemyParameter(name).Comment_Eg;
                    }
            case "Size":
                return GetEntityParamEnemyParameter(name).Size;
                default:
                return "";
        }
        return "";
    }
    /// <summary>
    /// Only Player_math is read. Any other type, or a name not in the sheet, gives 1, which makes
    /// the multi-player factor neutral.
    /// </summary>
    public static float GetFloatItem(string text_type, string name)
    {
        if (GetEntityParamEnemyParameter(name) != null)
        switch (text_type)
        {
            case "Player_math":
                    return GetEntityParamEnemyParameter(name).Player_math;
            default:
                    return 1;
            }
        return 1;
    }
    public static void SetRemodelPlayerListAdd(GameObject player)
    {
        player_remodel_list.Add(player);
    }
    /// <summary>
    /// Counts the purchase first, so the remodel resets that follow already see the new level. It
    /// then shows the upgrade name on the buyer's cover, spawns three effect objects and plays a UI
    /// clip.
    /// </summary>
    public static void SetItemEffect(GameObject player, Sprite sprite,Item_control item)
    {
        SetPlusStutas(item.stutas_name);
        foreach(GameObject remodel in player_remodel_list)
        {
            remodel.GetComponent<player_remodeling>().SetRemodelDefault();
        }
        player_control p_control = player.GetComponent<player_control>();
        ScoreInterface.SetCoverObjectSpecialOpen(p_control.playerID, GetStringItem("Name", item.stutas_name));
        BattlePlayerInterface.SetDamageEffectObject(player, p_control.playerID, 2, 0, BattlePlayerInterface.NOW_EFFECT_MODE.Damage, sprite);
        BattlePlayerInterface.SetDamageEffectObject(player, p_control.playerID, 2, 90, BattlePlayerInterface.NOW_EFFECT_MODE.Laser, sprite);
        BattlePlayerInterface.SetDamageEffectObject(player, p_control.playerID, 2, 0, BattlePlayerInterface.NOW_EFFECT_MODE.Laser, sprite);
        AudioInterface.SetUiClip(AudioInterface.GetAddedAudioSource(), "Go", 0.8f);
    }
    /// <summary>
    /// Returns the bracketed name as the first entry and then one entry per newline-separated
    /// comment line. A name missing from the sheet yields the bracketed empty name and one empty
    /// line.
    /// </summary>
    public static List<string> GetStringSplitListComment(string stutas_name)
    {
        string get_str = GetStringItem("Comment",stutas_name);
        List<string> dp = new List<string>();
        dp.Add("【"+GetStringItem("Name", stutas_name)+"】");
        string[] dp_str = get_str.Split('\n');
        for (int a = 0; a < dp_str.Length; a++)
        {
            dp.Add(dp_str[a]);
        }
        return dp;
    }
    public static void SetSurvivalShopAllData()
    {
        SetSurvivalShopDefault();
        SetSurvivalStageData();
    }
    /// <summary>
    /// Zeroes every purchase count and drops both rolled lists. SetSurvivalShopAllData would roll
    /// them again.
    /// </summary>
    public static void SetSurvivalShopReset()
    {
        SetStutasDictionaryDefault();
        spawn_Item_count_list.Clear();
        spawn_Stage_count_list.Clear();
    }
    /// <summary>
    /// Builds one pool per Size value and draws the offers from it. S and M keywords stay in their
    /// pool until their count reaches the row's Count limit. L keywords stay in theirs until bought
    /// once, and other sizes are always pooled.
    /// </summary>
    public static void SetSurvivalShopDefault()
    {
        spawn_Item_count_list.Clear();
        Dictionary<string,List<int>> size_dp = new Dictionary<string, List<int>>();
        //全体要素を抜き出し
        for (int c = 0;c< Shop_Keyword_list.Length; c++)
        {
            string dp_size = GetStringItem("Size", Shop_Keyword_list[c]);
            if (!(size_dp.ContainsKey(dp_size))){
                size_dp.Add(dp_size, new List<int>());
            }
            if ( dp_size == "S")
            {
                if (GetStutas()[Shop_Keyword_list[c]] != GetEntityParamEnemyParameter(Shop_Keyword_list[c]).Count)
                    size_dp[dp_size].Add(c);
            }
            else if (dp_size == "M")
            {
                if (GetStutas()[Shop_Keyword_list[c]] != GetEntityParamEnemyParameter(Shop_Keyword_list[c]).Count)
                    size_dp[dp_size].Add(c);
            }
            else if (dp_size=="L")
            {
                if (GetStutas()[Shop_Keyword_list[c]] != 1)
                    size_dp[dp_size].Add(c);
            }
            else
            {
                size_dp[dp_size].Add(c);
            }
        }


        // K slots go to the S pool and L slots to the L pool. When every L upgrade is owned, the L
        // slot moves to S. For example, with no L left, K=5 and L=0, so all five spawn points get
        // a small upgrade.
        int K = 4;
        int L = 1;
        if (size_dp["L"].Count < L)
        {
            K++;
            L--;
        }
        int spawnItemCount=0;
        List<int> d11 = new List<int>();
        foreach(var word in size_dp)
        {
            int itemCount = 1;
            switch (word.Key)
            {
                case "S":
                    itemCount = K;
                    break;
                case "L":
                    itemCount = L;
                    break;
                // The M pool and any other sizes get no slots, so they never reach
                // spawn_Item_count_list.
                default:
                    itemCount = 0;
                    break;
            }
                // Unity's integer Random.Range excludes its max, so the draw covers every index of
                // the pool. A pool with fewer entries than its slots fills only as many slots as it
                // holds entries.
                if (itemCount != 0)
                    for (int i = 0; i < itemCount && i < word.Value.Count; i++)
                    {
                        // This redraws until it gets an index not already chosen, so no two drones
                        // offer the same upgrade.
                        do
                        {
                            spawnItemCount = word.Value[UnityEngine.Random.Range(0, word.Value.Count)];
                        } while (d11.Contains(spawnItemCount));
                        d11.Add(spawnItemCount);
                        spawn_Item_count_list.Add(spawnItemCount);
                    }
        }
    }
    /// <summary>
    /// Offers two cleared stages, or one when at most one stage is in the cleared list or
    /// IsLastDecisionClearedStageLastOne holds. For example, three cleared stages give two warps,
    /// and one gives a single warp.
    /// </summary>
    public static void SetSurvivalStageData()
    {
        int ClearedStageCount = 2;
        int itemCount = 2;
        ClearedStageCount--;
        if (SurvivalStageInterface.GetClearedStageList(false,PlayerInterface.IsSurvivalLastDecision()).Count <= ClearedStageCount || SurvivalStageInterface.IsLastDecisionClearedStageLastOne())
                itemCount--;
        spawn_Stage_count_list.Clear();
        if (PlayerInterface.IsSurvivalLastDecision())
        {
            // In the last-decision phase with a single last stage, that stage is offered directly
            // and no random draw happens.
            if (SurvivalStageInterface.IsLastStageOne())
            {
                spawn_Stage_count_list.Add(SurvivalStageInterface.GetLastStageNumber());
            }
            else
            {
                SetSurvivalRandomStage(itemCount);
            }
        }
        else
        {
            SetSurvivalRandomStage(itemCount);
        }
    }
    /// <summary>
    /// Appends spawn_count distinct stages drawn from the cleared list. The caller clears the list
    /// first, and it lowers the count to one when there are not two stages to draw from.
    /// </summary>
    static void SetSurvivalRandomStage(int spawn_count)
    {
        int spawnStageCount = -1;
        for (int i = 0; i < spawn_count; i++)
        {
            do
            {
                spawnStageCount = SurvivalStageInterface.GetClearedStageList(false,PlayerInterface.IsSurvivalLastDecision())[UnityEngine.Random.Range(0, SurvivalStageInterface.GetClearedStageList(false, PlayerInterface.IsSurvivalLastDecision()).Count)];
            } while (spawn_Stage_count_list.Contains(spawnStageCount));
            spawn_Stage_count_list.Add(spawnStageCount);
        }
    }
    public static void SetOnStageDrone()
    {
        GameObject dp;
        // Indexes warp_positions and signal_positions by i, so it relies on the stage list holding
        // at most two entries.
        for (int i = 0; i < spawn_Stage_count_list.Count; i++)
        {
            dp=Instantiate(instance.warpzone, warp_positions[i], instance.warpzone.transform.rotation);
            dp.GetComponent<survival_warp_point>().SetStage_number(spawn_Stage_count_list[i]);
            // The drone is given the signal object through SetRoundDroneDefault. The signal sprite
            // is chosen from the stage's survival name.
            GameObject get_drone = Instantiate(instance.warp_signal_drone, signal_positions[i], instance.signal_object.transform.rotation);
            GameObject signal = Instantiate(instance.signal_object, signal_positions[i], instance.signal_object.transform.rotation);
            get_drone.GetComponent<Round_drone_control>().SetRoundDroneDefault(signal);
            signal.GetComponent<SpriteRenderer>().sprite = PickUpInterface.GetArcImage(SceneManagementInterface.GetSurvivalNameStage(spawn_Stage_count_list[i]));
        }
    }
    public static void SetOnItemDrone()
    {
        // Clearing first keeps the three lists in step, so index b refers to the same drone, item
        // and script in each.
        item_catch_list.Clear();
        item_drone_list.Clear();
        item_catch_script.Clear();
        GameObject dp;
        // There is one drone per rolled upgrade, up to one per spawn point. SetOnItemObject then
        // indexes spawn_Item_count_list by the same position.
        for (int b=0;b< item_drone_spawn_point.Length && b< spawn_Item_count_list.Count;b++)
        {
            dp=Instantiate(instance.item_drone, item_drone_spawn_point[b], instance.item_drone.transform.rotation);
            item_drone_list.Add(dp);
            GameObject item_ob = Instantiate(instance.item_object, item_drone_spawn_point[b], instance.item_drone.transform.rotation);
            dp.GetComponent<Round_drone_control>().SetRoundDroneDefault(item_ob);
            item_catch_list.Add(item_ob);
            item_catch_script.Add(item_ob.GetComponent<Item_control>());
        }
        SetOnItemObject();
    }
    /// <summary>
    /// Tells each spawned item which keyword it carries. Position q matches
    /// spawn_Item_count_list[q] because both lists were filled in the same order.
    /// </summary>
    private static void SetOnItemObject()
    {
        for (int q=0;q< item_catch_list.Count; q++)
        {
            item_catch_list[q].GetComponent<Item_control>().SetStutasName(Shop_Keyword_list[spawn_Item_count_list[q]]);
        }
    }
    /// <summary>
    /// Disables the boxes of every item spawned this visit, so only one upgrade can be taken per
    /// visit.
    /// </summary>
    public static void SetOffItemObjct()
    {
        Item_picked = true;
        for(int j=0;j< item_catch_script.Count; j++)
        {
            item_catch_script[j].SetBoxNotEnable();
        }
    }

    public static bool IsStutasSizeL(string stutas_name)
    {
        if (GetStringItem("Size", stutas_name) != "L")
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// Large upgrades report -1 instead of a count. Every other keyword returns its stored count.
    /// </summary>
    public static int GetStutasCount(string stutas_name)
    {
        if (IsStutasSizeL(stutas_name))
        {
            return -1;
        }
        else {
            return GetStutas()[stutas_name];
        }
    }
    /// <summary>
    /// The name must already be a key, since the Dictionary indexer throws KeyNotFoundException for
    /// a missing key.
    /// </summary>
    public static void SetPlusStutas(string stutas_name)
    {
        GetStutas()[stutas_name]++;
    }
    /// <summary>
    /// Scales param by the bonus fraction, and with more than one player also by the sheet's
    /// Player_math. For example, Attack_UP bought twice gives a bonus of 0.16, so 10 becomes 11.6
    /// solo, or 10.8 with a Player_math of 0.5.
    /// </summary>
    public static float GetPercentParam(float param,string stutas_name)
    {
        if (PlayerInterface.GetSurvivalPlayerCount() > 1)
        {
            return param + param * GetPlusStutas(stutas_name) * GetFloatItem("Player_math", stutas_name);
        }
        else
        {
            return param + param * GetPlusStutas(stutas_name);
        }
    }
    /// <summary>
    /// Same as GetPercentParam but adds the bonus as a flat amount. For example, Jump_UP bought
    /// twice adds 6 when playing solo.
    /// </summary>
    public static float GetPlusParam(float param, string stutas_name)
    {
        if (PlayerInterface.GetSurvivalPlayerCount() > 1)
        {
            return param + GetPlusStutas(stutas_name) * GetFloatItem("Player_math", stutas_name);
        }
        else
        {
            return param + GetPlusStutas(stutas_name);
        }
    }
    public static bool IsPlusStutas(string stutas_name)
    {
        if (GetPlusStutas(stutas_name) > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Turns a purchase count into a bonus by multiplying it by that keyword's step. Flag-like
    /// upgrades return the raw count, and names not listed return 0.
    /// </summary>
    public static float GetPlusStutas(string stutas_name)
    {
        switch (stutas_name)
        {
            case "Life_max_UP":
                return GetStutas()[stutas_name] * SurvivalShopInterface.Life_max_UP_parcent;
            case "Jump_UP":
                return GetStutas()[stutas_name] * SurvivalShopInterface.Jump_UP_param;
            case "Move_UP":
                return GetStutas()[stutas_name] * SurvivalShopInterface.Move_UP_param;
            case "Barrage_UP":
                return GetStutas()[stutas_name] * SurvivalShopInterface.Barrage_UP_parcent;
            case "Defense_UP":
                return GetStutas()[stutas_name] * SurvivalShopInterface.Defense_UP_parcent;
            case "Attack_UP":
                return GetStutas()[stutas_name] * SurvivalShopInterface.Attack_UP_parcent;
            case "Dust_ball_Pickup_Speed_UP":
                return GetStutas()[stutas_name] * SurvivalShopInterface.Dust_ball_Pickup_Speed_UP_parcent;
            case "Suction_Amount_UP":
                return GetStutas()[stutas_name] * SurvivalShopInterface.Pickup_Amount_UP_param;
            case "Cool_Time_DOWN":
                return GetStutas()[stutas_name] * SurvivalShopInterface.Cool_Time_DOWN_parcent;
            case "Gauge_Speed_UP":
                return GetStutas()[stutas_name] * SurvivalShopInterface.Gauge_Speed_UP_parcent;
            case "Throw_Speed_UP":
                return GetStutas()[stutas_name] * SurvivalShopInterface.Throw_Speed_UP_parcent;
            case "Rescue_shock_DOWN":
                return GetStutas()[stutas_name] * SurvivalShopInterface.Rescue_shock_DOWN_param;
            case "Lift_Time_UP":
                return GetStutas()[stutas_name] * SurvivalShopInterface.Lift_Time_UP_parcent;
            case "Core_Size_Down":
            case "Minimum_Damage_UP":
            case "Maximum_Damage_UP":
            case "Crisis_Attack_UP":
            case "No_Damage_Attack_UP":
            case "Disable_initial_damage":
            case "Disable_Stage_Trick":
            case "Dust_ball_becomes_huge":
                return GetStutas()[stutas_name];
            default:
                return 0;
        }
        
    }
    /// <summary>
    /// The barrage factor starts at 0.8 and rises by 0.1 per purchase when playing solo. For
    /// example, two purchases give 1.0.
    /// </summary>
    public static float GetSurvivalPlayerMathFunction()
    {
        return GetPlusParam(SurvivalShopInterface.Barrage_default, "Barrage_UP");
    }
    public static float GetSurvivalPlayerFunction(float function)
    {
        return function * GetSurvivalPlayerMathFunction();
    }
    public static float GetSurvivalPointMin(float min)
    {
        if (IsPlusStutas("Minimum_Damage_UP"))
        {
            return damage_min_up;
        }
        return min;
    }
    public static float GetSurvivalPointMax(float max)
    {
        if (IsPlusStutas("Maximum_Damage_UP"))
        {
            return damage_max_up;
        }
        return max;
    }
    /// <summary>
    /// Applies the crisis multiplier first, then Defense_UP when IsEnemyId reports the ID, or
    /// Attack_UP otherwise, and finally clamps the result into the possibly replaced bounds. For
    /// example, Attack 10 with one Defense_UP gives 9.2 before clamping.
    /// </summary>
    public static float GetSurvivalDamage(int ID, float Attack)
    {
        float point_max = GetSurvivalPointMax(ObjectFunctionInterface.max_attackpoint);
        float point_min = GetSurvivalPointMin(ObjectFunctionInterface.min_attackpoint);
        float dp_atk = GetSurvivalPointMath(Attack);
        if (PlayerInterface.IsEnemyId(ID))
        {
            dp_atk = GetPercentParam(dp_atk, "Defense_UP");
            // With Disable_initial_damage owned, the first hit counted on this path after a visit
            // start returns 0 and skips the clamp. Later hits are damaged normally.
            if (IsPlusStutas("Disable_initial_damage"))
                if (!Disable_initial_damage_used)
                {
                    Disable_initial_damage_used = true;
                    return 0;
                }
        }
        else
        {
            dp_atk = GetPercentParam(dp_atk, "Attack_UP");
        }
        return Mathf.Clamp(dp_atk, point_min, point_max);
    }
    public static float GetSurvivalPointMath(float point)
    {
        // The 1.1 multiplier applies only while ScoreInterface reports a life crisis, and it is
        // not stacked per purchase.
        if (IsPlusStutas("Crisis_Attack_UP") && ScoreInterface.IsLifeCrisis())
        {
            return point * damage_Crisis_Attack_UP;
        }
        return point;
    }
    /// <summary>
    /// Returns the large dust-ball prefab instead of the one passed in once Dust_ball_becomes_huge
    /// is owned.
    /// </summary>
    public static GameObject GetHokoridamaBig(GameObject hokoridama)
    {
        if (IsPlusStutas("Dust_ball_becomes_huge"))
        {
            return instance.big_hokoridama;
        }
        return hokoridama;
    }
}
