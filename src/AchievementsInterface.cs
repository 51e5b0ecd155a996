/*
 * Shows achievement pop-ups one at a time and records each unlock. The award methods build
 * achievement names from game state and pass them to SetAchievementStandard. That method ignores
 * names already saved or already queued, spawns a pop-up at once when none is on screen, and
 * otherwise appends the name to a static queue. Update takes the next queued name once the
 * previous pop-up object is gone. SetAchievementIcon saves the name, spawns the pop-up under this
 * object and, on Steam builds, unlocks it there too.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

public class AchievementsInterface : MonoBehaviour
{
    /// <summary>
    /// Shared instance that every static member reads. Awake makes any later copy destroy itself.
    /// </summary>
    public static AchievementsInterface instance;

    [SerializeField]
    private SpriteAtlas achievement_atlas;

    [SerializeField]
    private GameObject achievement_object;

    /// <summary>
    /// The pop-up now on screen. While it is non-null, new unlocks wait in achievement_list. It
    /// reads as null again once Unity destroys the spawned object, and that is what lets Update
    /// move on.
    /// </summary>
    private GameObject achievement_spawned_object;

    [SerializeField]
    private GameObject message_object;

    private GameObject message_spawned_object;

    /// <summary>
    /// Names waiting for a free pop-up slot, oldest first. The list is static, so it is shared
    /// rather than owned by one instance.
    /// </summary>
    private static List<string> achievement_list = new List<string>();

    //ロボットの破壊ボーナスによる処理
    private static readonly int robot_50_score = 50;

    /// <summary>
    /// The 50 and 100 thresholds are compared against the robot score and also become part of the
    /// survival achievement keys.
    /// </summary>
    private static readonly int robot_100_score = 100;

    void Awake()
    {
        // The first instance becomes the shared one and survives scene loads. Any later copy
        // destroys its own game object.
        DontDestroyOnLoad(this);
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else if (instance == null)
        {
            instance = this;
        }
    }

    public static Sprite GetAchievementSpriteName(string achievement_atlas_name)
    {
        // Sprites are looked up as the prefix plus the name, e.g. "Catcher" gives
        // "achievements_Catcher".
        return instance.achievement_atlas.GetSprite("achievements_" + achievement_atlas_name);
    }

    public static Sprite GetAchievementDrakSpriteName(string achievement_atlas_name)
    {
        // The dark variant is the same name with a trailing underscore, e.g. "Catcher" gives
        // "achievements_Catcher_".
        return GetAchievementSpriteName(achievement_atlas_name + "_");
    }

    //SpawnしていないことでListの中身を消費するように感じる
    private void Update()
    {
        // At most one queued name is shown per frame, and only when no pop-up exists.
        if (achievement_spawned_object == null && achievement_list.Count > 0)
        {
            SetAchievementListSpawn();
        }
    }

    //駆動list内のものをアップロードする
    public static void SetReuploadAchievement()
    {
        // Resends every listed achievement that is already saved locally, so Steam catches up with
        // the save data. Nothing is sent when not running on Steam.
        foreach (var achievement in TextInterface.GetAchievementsList())
        {
            if (SaveDataInterface.IsAchievementsData(achievement) && PlayerInterface.IsSTEAMvar())
            {
                //引数をgetAchieve してStoreする
                SteamSettingInterface.SetSteamAchievement(achievement);
            }
        }
    }

    public static void SetAchievementStoryWin()
    {
        SetAchievementStandard("Virus_Buster");

        // Only player counts 2, 3 and 4 add a count award. Any other count adds nothing beyond
        // Virus_Buster.
        switch (PlayerInterface.GetPlayerNumbers())
        {
            case 2: SetAchievementStandard("Buddy_Style"); break;

            case 3: SetAchievementStandard("Trio_Style"); break;

            case 4: SetAchievementStandard("Four_crazy_people"); break;
        }

        if (SceneManagementInterface.IsStoryLastStage() && PlayerInterface.story_difficulty_mode == PlayerInterface.NOW_DIFFICULTY_MODE.EXPERT)
        {
            // Builds a stage-specific key, e.g. stage name "X" gives "X_stampede".
            SetAchievementStandard(SceneManagementInterface.GetStringNowStageName() + "_stampede");
        }

        if (SceneManagementInterface.IsStoryLastStage() && ScoreInterface.IsLifeCrisis())
        {
            SetAchievementStandard("Latent_energy");
        }
    }

    public static void SetAchievementEnding()
    {
        SetAchievementStandard(SceneManagementInterface.GetStringNowStageName() + "_completed");
    }

    public static void SetAchievementSurvival(int robot_score, bool itemuse, bool death)
    {
        // The two checks are independent. A score of 120 awards both tiers in one call, 70 awards
        // only the 50 tier, and anything below 50 awards nothing.
        if (robot_score >= robot_50_score)
        {
            SetAchievementSurvivalIn(robot_50_score, itemuse, death);
        }

        if (robot_score >= robot_100_score)
        {
            SetAchievementSurvivalIn(robot_100_score, itemuse, death);
        }
    }

    private static void SetAchievementSurvivalIn(int key_score, bool itemuse, bool death)
    {
        // The key is built from the tier, e.g. 100 gives "Suvival_100_completed" and, without item
        // use, "Unmodified_100_Robots".
        SetAchievementStandard("Suvival_" + key_score + "_completed");

        if (!itemuse)
        {
            SetAchievementStandard("Unmodified_" + key_score + "_Robots");
        }

        if (!death)
        {
            if (robot_50_score == key_score)
            {
                SetAchievementStandard("No_abnormalities");
            }

            if (robot_100_score == key_score)
            {
                SetAchievementStandard("Perfectly_flawless");
            }
        }
    }

    public static void SetAchievementDamage(float damage)
    {
        // Catcher is granted on every call. Maximum_damage is granted only when damage reaches the
        // configured maximum.
        SetAchievementStandard("Catcher");

        if (damage >= ObjectFunctionInterface.GetFloatDamageMax())
        {
            SetAchievementStandard("Maximum_damage");
        }
    }

    //複数のアチーブメントを手に入れた際の処理
    public static void SetAchievementStandard(string achievement_name)
    {
        // A name is saved only when its pop-up spawns, so a name already waiting in the queue is
        // not queued again.
        if (!SaveDataInterface.IsAchievementsData(achievement_name) && !achievement_list.Contains(achievement_name))
        {
            // An immediate spawn sets achievement_spawned_object, so any further names in the same
            // frame go to the queue.
            if (instance.achievement_spawned_object == null)
            {
                SetAchievementIcon(achievement_name);
            }
            else
            {
                //String Listに格納
                achievement_list.Add(achievement_name);
            }
        }
    }

    /// <summary>
    /// achievementsがspaewnしていない状態で実行すると
    /// 　リストが増えていくことになるので気を付ける
    /// </summary>
    public static void SetAchievementListSpawn()
    {
        // Takes the oldest name and needs a non-empty list, which Update checks before calling.
        SetAchievementIcon(achievement_list[0]);

        achievement_list.RemoveAt(0);
    }

    public static void SetAchievementIcon(string achievement_name)
    {
        //初期化
        SaveDataInterface.SaveAchievementsData(achievement_name);

        //実体化
        instance.achievement_spawned_object = Instantiate(instance.achievement_object);

        // The prefab must carry UI_Achievements_Canvas, which receives the name to display.
        instance.achievement_spawned_object.GetComponent<UI_Achievements_Canvas>().SetAchievementDefault(achievement_name);

        // Parenting under this persistent object keeps the pop-up alive across scene loads.
        instance.achievement_spawned_object.transform.parent = instance.transform;

        //ここまで来たら解禁可能
        if(PlayerInterface.IsSTEAMvar()) 
        {
            Debug.Log("achievement_name" + achievement_name);
            // The local save comes first, so even if this call fails the achievement stays
            // recorded, and SetReuploadAchievement can send it again.
            SteamSettingInterface.SetSteamAchievement(achievement_name);
        }
    }

    public static void SetMessageIcon(string error_message)
    {
        // Messages are not queued. Each call spawns a new object and overwrites the stored
        // reference.
        instance.message_spawned_object = Instantiate(instance.message_object);

        instance.message_spawned_object.GetComponent<UI_Achievements_Canvas>().SetmessageDefault(error_message);
    }
}
