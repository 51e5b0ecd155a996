/*
 * Runs a step-by-step tutorial. Each step's parameters come from TextInterface by number, its
 * comment is typed out one character at a time, and each player's panel switches to a success
 * message once that player performs the step's mission. SetDefault must be called once before the
 * first FixedUpdate: it builds one control panel per player, fills the keyed dictionaries later
 * steps read, and loads step 0. Each FixedUpdate runs the step timer, button hints, comment
 * typing, mission checks and live input display. Once every player is done and change_time drops
 * below zero, the next step is loaded and its objects spawned.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CanvasTutorialInterface : MonoBehaviour
{
    /// <summary>
    /// Parameters of the current step. Mission picks the success check and timer, Spawn picks what
    /// SetNextSpawn creates, Aciton picks the button hint, and Number is used to load the following
    /// step.
    /// </summary>
    Entity_Tutorial_text.Param now_tutorial_param;

    //時間
    float text_time_limit = 0.02f;
    /// <summary>
    /// text_time_limit is the delay between typed characters. The other three are step countdowns
    /// in seconds: 5 after a comment, 2 for a step with an empty comment, and 45 for the missions
    /// that also advance on their own. The value 5 is also the cap applied once every player
    /// succeeds.
    /// </summary>
    float change_time_limit = 5f;
    float change_time_limit_chapter = 2f;
    float change_time_limit_notOK = 45f;

    AudioSource audioSource;

    /// <summary>
    /// Prefab copied once per player as that player's control panel. It is expected to hold
    /// PlayerText, LeftControlSpace and RightControlSpace children.
    /// </summary>
    [SerializeField]
    GameObject control_image;
    //playerの数ぶんコピー
    Dictionary<string, Text> contorol_player_text = new Dictionary<string, Text>();
    /// <summary>
    /// The button dictionaries share keys made of the direction image name, the side and the player
    /// index, such as "LeftImage_Right_0" for player 0's shot button. SetControlDefault and
    /// SetControlDefaultOne build these keys.
    /// </summary>
    Dictionary<string, Animator> contorol_buttons_animator = new Dictionary<string, Animator>();
    Dictionary<string, Image> contorol_buttons_animator_image = new Dictionary<string, Image>();
    Dictionary<string, Image> contorol_buttons_pushed_image = new Dictionary<string, Image>();
    Dictionary<string, Text> contorol_buttons_pushed_text = new Dictionary<string, Text>();
    /// <summary>
    /// Per-player done flags keyed "1P", "2P" and so on. SetTextGreat or SetStartAutoToNext set
    /// them true, and only SetNextTutorial clears them.
    /// </summary>
    Dictionary<string, bool> contorol_mission_over = new Dictionary<string, bool>();

    /// <summary>
    /// Index of the next comment character to type; it is reset to 0 for every step.
    /// </summary>
    int text_number = 0;
    float text_time = 0f;
    /// <summary>
    /// Countdown to advancing the step. SetDefaultTutorial sets it for each step.
    /// </summary>
    float change_time = 0f;

    //識別子
    float h1;
    /// <summary>
    /// Axis values that SetColorButtons overwrites for each player in turn.
    /// </summary>
    float v1;

    //text
    TMP_Text chapter_text;
    Text comment_text;

    //敵spawn
    [SerializeField]
    GameObject Enemy_object;
    [SerializeField]
    GameObject[] XSsize_object_list;
    [SerializeField]
    GameObject[] Ssize_object_list;
    [SerializeField]
    GameObject[] Lsize_object_list;
    /// <summary>
    /// Holds the seven spawn points that SetDefault fills.
    /// </summary>
    List<Vector3> standard_spawn_position_list = new List<Vector3>();
    float spawn_space_x = 10f;
    float spawn_space_y = 23f;
    /// <summary>
    /// Indices already taken during one SetSpawnOtherPotision call, so that no two objects share a
    /// point.
    /// </summary>
    List<int> random_spawn_position_list = new List<int>();

    Vector3 standard_spawn_position;
    int spawn_position_number;
    /// <summary>
    /// Scratch counter for isAllPlayerMissionOver.
    /// </summary>
    int over_count;

    void Awake()
    {
        audioSource = this.GetComponent<AudioSource>();
    }

    public void SetDefault()
    {
        standard_spawn_position = new Vector3(0f, spawn_space_y, 0f);
        standard_spawn_position_list.Add(standard_spawn_position);

        // Step 0 is loaded here; SetNextTutorial moves on by Number + 1.
        now_tutorial_param = TextInterface.GetTutorialParamFromNumber(0);
        foreach (Transform childObject in gameObject.transform)
        {
            foreach (Transform thridObject in childObject.transform)
            {
                if (thridObject.name == "ChapterText")
                {
                    chapter_text = thridObject.GetComponent<TMP_Text>();
                    chapter_text.text = "";
                }
                // The name comparison is exact, so the child must be named with the trailing space
                // shown.
                if (thridObject.name == "CommentText ")
                {
                    comment_text = thridObject.GetComponent<Text>();
                    comment_text.text = "";
                }
            }
        }
        

        //player数分のもの設定
        for (int i = 0; i < PlayerInterface.GetPlayerNumbers(); i++)
        {
            // Dictionary.Add throws on a repeated key, so SetDefault can only run once per
            // instance.
            contorol_mission_over.Add(GetTextDefault(i),false);
            GameObject control_panel =Instantiate(control_image, gameObject.transform);
            control_panel.GetComponent<Image>().color = PlayerInterface.GetPlayerColorBackArufa(i);
            // ScoreInterface places the panel in a horizontal row from its index and the player
            // count.
            control_panel.transform.localPosition = ScoreInterface.GetUINumbersPositionHorizon(control_panel, i, PlayerInterface.GetPlayerNumbers());

            foreach (Transform childObject in control_panel.transform)
            {
                if (childObject.name == "PlayerText")
                {
                    contorol_player_text.Add(GetTextDefault(i), childObject.GetComponent<Text>());
                    contorol_player_text[GetTextDefault(i)].text = GetTextDefault(i);
                }
                if (childObject.name == "LeftControlSpace")
                {
                    SetControlDefault(childObject,"Left_"+i, i);
                }
                if (childObject.name == "RightControlSpace")
                {
                    SetControlDefault(childObject, "Right_" + i,i);
                }



            }

            // These four labels need both control spaces to hold the matching image children, or
            // the lookup throws KeyNotFoundException.
            contorol_buttons_pushed_text["LeftImage_Right_" + i].text ="SHOT";
            contorol_buttons_pushed_text["DownImage_Right_" + i].text ="JUMP";
            contorol_buttons_pushed_text["LeftImage_Left_" + i].text ="<-";
            contorol_buttons_pushed_text["RightImage_Left_" + i].text ="->";

        }

        // Builds six more points that alternate left and right, each one spawn_space_x further
        // out. Offsets of -10, +20, -30, +40, -50 and +60 from the previous x give x values 0,
        // -10, 10, -20, 20, -30 and 30.
        for (int i = 1; i < 7; i++)
        {
            float offset = i * spawn_space_x;
            if (i % 2 != 0)
            {
                offset = offset * -1;
            }
            standard_spawn_position_list.Add(new Vector3(standard_spawn_position_list[standard_spawn_position_list.Count-1].x + offset, spawn_space_y, 0f));
        }
        // Applies step 0's chapter text and timer. No objects are spawned for step 0, because only
        // SetNextTutorial calls SetNextSpawn.
        SetDefaultTutorial();

    }
    /// <summary>
    /// Registers the four direction buttons found under one control space, appending the
    /// side-and-player key such as "Left_0".
    /// </summary>
    void SetControlDefault(Transform control_parent,string key,int number) {
        foreach (Transform childObject in control_parent)
        {
            if (childObject.name == "UpImage")
            {
                SetControlDefaultOne(childObject, "UpImage_"+key, number);
            }
            if (childObject.name == "DownImage")
            {
                SetControlDefaultOne(childObject, "DownImage_"+key, number);
            }
            if (childObject.name == "LeftImage")
            {
                SetControlDefaultOne(childObject, "LeftImage_"+key, number);
            }
            if (childObject.name == "RightImage")
            {
                SetControlDefaultOne(childObject, "RightImage_"+key, number);
            }
        }
    }
    /// <summary>
    /// Registers one button. Its Animator starts disabled, its pressed overlay Image is tinted with
    /// the player's colour and hidden, and its label starts empty.
    /// </summary>
    void SetControlDefaultOne(Transform control_parent,string key,int number)
    {
        contorol_buttons_animator.Add(key, control_parent.GetComponent<Animator>());
        contorol_buttons_animator[key].enabled = false;
        contorol_buttons_animator_image.Add(key, control_parent.GetComponent<Image>());
        foreach (Transform childObject in control_parent)
        {
            if (childObject.name == "Image")
            {
                contorol_buttons_pushed_image.Add(key, childObject.GetComponent<Image>());
                contorol_buttons_pushed_image[key].color = PlayerInterface.GetPlayerColor(number);
                contorol_buttons_pushed_image[key].enabled = false;
            }
            if (childObject.name == "Text")
            {
                contorol_buttons_pushed_text.Add(key, childObject.GetComponent<Text>());
                contorol_buttons_pushed_text[key].text = "";
            }

            
        }
    }
    /// <summary>
    /// Resets typing and picks the countdown for the new step. PickUpAll, HitGarbage and LiftUpBig
    /// get the 45-second limit, so players have that long after the comment to act before the step
    /// moves on anyway. Other steps get 2 seconds if the comment is empty and 5 otherwise.
    /// </summary>
    void SetDefaultTutorial()
    {
        chapter_text.text = TextInterface.GetChapterText(now_tutorial_param);
        text_number = 0;

        switch (now_tutorial_param.Mission)
        {
            case "PickUpAll":
                change_time = change_time_limit_notOK;
                break;
            case "HitGarbage":
                change_time = change_time_limit_notOK;
                break;
            case "LiftUpBig":
                change_time = change_time_limit_notOK;
                break;
            default:
                if (TextInterface.GetCommentText(now_tutorial_param) == "")
                {
                    change_time = change_time_limit_chapter;
                }
                else
                {
                    change_time = change_time_limit;
                }
                break;
        }
        comment_text.text = "";

    }
    void SetNextTutorial()
    {
        // After "End" the scene is switched. change_time is pushed back to 45 so that the final
        // check in SetStartTutorial does not fire again on the next tick.
        if (now_tutorial_param.Mission == "End")
        {
            SceneManagementInterface.SetSceneToSelect();
            change_time = change_time_limit_notOK;
            return;
        }
        // Prompts and flags are reset before the next step is loaded, so the new mission starts
        // with nobody marked done.
        for (int i = 0; i < PlayerInterface.GetPlayerNumbers(); i++)
        {
            SetTextDefault(i);
        }
        SetAllPlayerMissionOver(false);

        now_tutorial_param = TextInterface.GetTutorialParamFromNumber(now_tutorial_param.Number + 1);

        AudioInterface.SetUiClip(audioSource, "Count", 0.8f);

        SetDefaultTutorial();
        SetNextSpawn();
    }
    /// <summary>
    /// Spawn counts by Spawn value. XSsize drops 10 objects near the first point, and Enemy spawns
    /// one only with a single player. Ssize spawns the player count times 1.6, rounded, so 1, 2, 3
    /// and 4 players give 2, 3, 5 and 6. Lsize spawns one per player.
    /// </summary>
    void SetNextSpawn()
    {
        switch (now_tutorial_param.Spawn)
        {
            case "XSsize":
                SetSpawnSamePotision(XSsize_object_list, standard_spawn_position, 10);
                break;
            case "Enemy":
                if (PlayerInterface.GetPlayerNumbers() == 1)
                {
                    Instantiate(Enemy_object, standard_spawn_position, Enemy_object.transform.rotation);
                }
                break;
            case "Ssize":
                SetSpawnOtherPotision(Ssize_object_list, Mathf.RoundToInt(PlayerInterface.GetPlayerNumbers() * 1.6f));
                break;
            case "Lsize":
                SetSpawnOtherPotision(Lsize_object_list, PlayerInterface.GetPlayerNumbers());
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Places each object at a different, randomly chosen spawn point, redrawing until an unused
    /// index comes up, so spawn_count must stay at or below the seven points. Each object is a
    /// random pick from the list and is handed to BattlePlayerInterface along with its point.
    /// </summary>
    void SetSpawnOtherPotision(GameObject[] Add_spawn_list,int spawn_count)
    {
        random_spawn_position_list.Clear();
        for (int i = 0; i < spawn_count; i++)
        {
            while (true)
            {
                spawn_position_number = Random.Range(0, standard_spawn_position_list.Count);
                if (!random_spawn_position_list.Contains(spawn_position_number))
                {
                    random_spawn_position_list.Add(spawn_position_number);
                    break;
                }
            }
            GameObject add_object = Add_spawn_list[Random.Range(0, Add_spawn_list.Length)];
            GameObject add = Instantiate(add_object,standard_spawn_position_list[spawn_position_number], add_object.transform.rotation);

            BattlePlayerInterface.SetSpawnRoundDroneObject(add, standard_spawn_position_list[spawn_position_number],null);
            
        }
    }
    /// <summary>
    /// Each of the spawn_count objects gets a random offset of up to 2.2 on x and y here, and
    /// SetSpawnObject adds another. Objects therefore land within 4.4 of spawn_point on each axis.
    /// </summary>
    void SetSpawnSamePotision(GameObject[] Add_spawn_list, Vector3 spawn_point,int spawn_count)
    {
        for (int i = 0; i < spawn_count; i++)
        {
            SetSpawnObject(Add_spawn_list[Random.Range(0, Add_spawn_list.Length)],
                new Vector3(spawn_point.x+Random.Range(-2.2f, 2.2f), spawn_point.y + Random.Range(-2.2f, 2.2f), 0)
                ) ;
        }
    }
    void SetSpawnObject(GameObject Add_spawn,Vector3 spawn_point)
    {
        BattlePlayerInterface.SetSpawnCartridgeObject(Add_spawn, new Vector3(spawn_point.x + Random.Range(-2.2f, 2.2f), spawn_point.y + Random.Range(-2.2f, 2.2f), 0));
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Nothing runs on a tick with zero delta time. The order matters: SetStartTutorial may
        // switch to a new step, and the typing and mission checks below then use that step in the
        // same tick.
        if (Time.deltaTime != 0)
        {
            SetStartTutorial();
            SetAnimateButtons();
            //時間で表示
            SetCommentText();
            //プレイヤーが目標を
            SetPlayerMission();
            SetColorButtons();
        }
    }
    /// <summary>
    /// Types one character each time text_time expires. Once the timer drops below zero it is reset
    /// to text_time_limit and the next character is appended, so at most one character is added per
    /// tick.
    /// </summary>
    void SetCommentText()
    {
        if (text_time < 0)
        {
            text_time = text_time_limit;

            // Stops at the comment's end; an empty comment adds nothing.
            if (!isCommentOver())
            {
                comment_text.text += TextInterface.GetCommentText(now_tutorial_param)[text_number];
                text_number += 1;
            }

        }
        else
        {
            text_time -= Time.deltaTime;
        }
    }
    void SetChangeTimeCountDown()
    {
        change_time -= Time.deltaTime;
    }
    /// <summary>
    /// True once the comment is fully typed. This includes an empty comment, since isCommentOver is
    /// then already true.
    /// </summary>
    bool isChangeComment()
    {
        if (!isCommentOver() && !isCommentNull())
        {
            return false;
        }
        return true;

    }
    bool isCommentOver()
    {
        if (text_number < TextInterface.GetCommentText(now_tutorial_param).Length)
        {
            return false;
        }
        return true;

    }
    bool isCommentNull()
    {
        if (TextInterface.GetCommentText(now_tutorial_param).Length == 0)
        {
            return true;
        }
        return false;

    }
    /// <summary>
    /// Decides whether the step timer runs this tick. TimeStop and End steps count down once the
    /// comment is typed and then mark everyone done. Player missions count down only after every
    /// player has succeeded and the comment is typed. PickUpAll, LiftUpBig and HitGarbage count
    /// down once the comment is typed either way. Example for PickUpAll: change_time starts at 45
    /// and the comment finishes. All players succeed 10 seconds later, SetTextGreat cuts 35 to 5,
    /// and the step advances 5 seconds after that.
    /// </summary>
    void SetStartTutorial()
    {
        switch (now_tutorial_param.Mission)
        {
            case "TimeStop":
                if (isChangeComment())
                {
                    SetStartAutoToNext();
                }
                break;
            case "Jump":
                if (isAllPlayerMissionOver() && isCommentOver())
                {
                    SetChangeTimeCountDown();
                }
                break;
            case "Move":
                if (isAllPlayerMissionOver() && isCommentOver())
                {
                    SetChangeTimeCountDown();
                }
                break;

            case "Shot":
                if (isAllPlayerMissionOver() && isCommentOver())
                {
                    SetChangeTimeCountDown();
                }
                break;
            case "PickUpAll":
                if (isAllPlayerMissionOver() && isCommentOver())
                {
                    SetChangeTimeCountDown();
                }
                else
                if (isChangeComment())
                {
                    SetStartAutoToNext();

                }
                break;
            case "LiftUp":
                if (isAllPlayerMissionOver() && isCommentOver())
                {
                    SetChangeTimeCountDown();
                }
                break;
            case "LiftUpBig":
                if (isAllPlayerMissionOver() && isCommentOver())
                {
                    SetChangeTimeCountDown();
                }
                else
                if (isChangeComment())
                {
                    SetStartAutoToNext();

                }
                break;
            case "HitGarbage":
                if (isAllPlayerMissionOver() && isCommentOver())
                {
                    SetChangeTimeCountDown();
                }
                else
                if (isChangeComment())
                {
                    SetStartAutoToNext();
                }
                break;
            case "GaugeMax":
                if (isAllPlayerMissionOver() && isCommentOver())
                {
                    SetChangeTimeCountDown();
                }
                break;
            case "End":
                if (isChangeComment())
                {
                    SetStartAutoToNext();
                }
                break;
            // An unlisted mission never runs the countdown here.
            default:
                break;
        }

        // Checked every tick after the switch. When SetStartAutoToNext marks everyone done with
        // change_time already below zero, the step advances in the same tick.
        if (isAllPlayerMissionOver() && change_time < 0)
        {
            SetNextTutorial();

        }
    }
    /// <summary>
    /// Runs the countdown, and once it is below zero marks every player done. This is what lets
    /// steps without a player action advance.
    /// </summary>
    void SetStartAutoToNext()
    {
        if (change_time < 0)
        {
            SetAllPlayerMissionOver(true);
        }
        else
        {
            SetChangeTimeCountDown();
        }
    }
    /// <summary>
    /// Each player's check only sets that player's flag. Flags stay true until SetNextTutorial
    /// clears them, so a player who succeeded once keeps counting as done even after stopping.
    /// </summary>
    void SetPlayerMission()
    {
        for (int i = 0; i < PlayerInterface.GetPlayerNumbers(); i++)
        {
            switch (now_tutorial_param.Mission)
            {
                case "Jump":
                    if (NewControllInterface.IsGetJump(i))
                    {
                        SetTextGreat(i);
                    }
                    break;
                case "Move":
                    if (BattlePlayerInterface.GetPlayerControlFromDictionary(i).isBoolH1Overzero())
                    {
                        SetTextGreat(i);
                    }
                    break;
                case "PickUpAll":
                    if (BattlePlayerInterface.GetPlayerFunctionFromDictionary(i).isPickUpNotHokoridama())
                    {
                        SetTextGreat(i);
                    }
                    break;
                case "Shot":
                    if (BattlePlayerInterface.GetPlayerControlFromDictionary(i).isBoolShot())
                    {
                        SetTextGreat(i);
                    }
                    break;
                case "HitGarbage":
                    if (ScoreInterface.isTutorialDamageCountNotDefault(i))
                    {
                        SetTextGreat(i);
                    }
                    break;
                case "LiftUp":
                    if (BattlePlayerInterface.GetPlayerFunctionFromDictionary(i).isLiftUpNow())
                    {
                        SetTextGreat(i);
                    }
                    break;
                case "LiftUpBig":
                    if (BattlePlayerInterface.GetPlayerFunctionFromDictionary(i).isLiftUpLsize())
                    {
                        SetTextGreat(i);
                    }
                    break;
                case "GaugeMax":
                    if (BattlePlayerInterface.GetPlayerFunctionFromDictionary(i).isGaugeMax())
                    {
                        SetTextGreat(i);
                    }
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// Re-applied every tick from the step's Aciton value. SetResetAnimations turns off every
    /// button except those whose key contains the given text, and SetOpenAnimations then turns on
    /// the named button for every player. For example, "move" keeps all keys containing "Left_",
    /// which are the left control space, and enables each player's left and right arrows.
    /// "gauge_up" passes "_", which every key contains, so nothing is turned off.
    /// </summary>
    void SetAnimateButtons()
    {
        switch (now_tutorial_param.Aciton)
        {
            case "jump":
                SetResetAnimations("DownImage_Right_");
                SetOpenAnimations("DownImage_Right_");
                break;
            case "move":
                SetResetAnimations("Left_");
                SetOpenAnimations("LeftImage_Left_");
                SetOpenAnimations("RightImage_Left_");
                break;
            case "shot_short":
                SetResetAnimations("LeftImage_Right_");
                SetOpenAnimations("LeftImage_Right_");
                break;
            case "shot_long":
                SetResetAnimations("LeftImage_Right_");
                SetOpenAnimations("LeftImage_Right_");
                break;
            case "gauge_up":
                SetResetAnimations("_");
                SetOpenAnimations("LeftImage_Left_");
                SetOpenAnimations("RightImage_Left_");
                SetOpenAnimations("LeftImage_Right_");
                break;
            default:
                // No key contains "none", so every button animator is turned off.
                SetResetAnimations("none");
                break;
        }
    }
    /// <summary>
    /// Indexes by keyword plus player number, so keyword must be a full key prefix such as
    /// "LeftImage_Right_".
    /// </summary>
    void SetOpenAnimations(string keyword)
    {
        for (int i = 0; i < PlayerInterface.GetPlayerNumbers(); i++)
        {
            contorol_buttons_animator[keyword + i].enabled = true;
        }
    }
    /// <summary>
    /// Switches off the animators whose key lacks keyword and puts their image back to white, so
    /// buttons hinted in an earlier step stop animating.
    /// </summary>
    void SetResetAnimations(string keyword)
    {
        foreach (var item in contorol_buttons_animator)
        {
            if (!item.Key.Contains(keyword))
            {
                contorol_buttons_animator_image[item.Key].color = Color.white;
                item.Value.enabled = false;
            }

        }
    }
    /// <summary>
    /// Shows each pressed overlay while its input is active: fire, jump, and the sign of the
    /// horizontal and vertical axes for the four arrows. Any non-zero value counts; for example, h1
    /// of -0.1 lights the left arrow. The left control space must hold UpImage and DownImage for
    /// these lookups.
    /// </summary>
    void SetColorButtons()
    {
        for (int i = 0; i < PlayerInterface.GetPlayerNumbers(); i++)
        {
            h1 = NewControllInterface.GetH1Axi(i);
            v1 = NewControllInterface.GetV1Axi(i);
            SetButtonImageOpenClose(contorol_buttons_pushed_image["LeftImage_Right_" + i], NewControllInterface.IsGetFire(i));
            SetButtonImageOpenClose(contorol_buttons_pushed_image["DownImage_Right_" + i], NewControllInterface.IsGetJump(i));
            SetButtonImageOpenClose(contorol_buttons_pushed_image["LeftImage_Left_" + i], h1 < 0);
            SetButtonImageOpenClose(contorol_buttons_pushed_image["RightImage_Left_" + i], h1 > 0);
            SetButtonImageOpenClose(contorol_buttons_pushed_image["DownImage_Left_" + i], v1 < 0);
            SetButtonImageOpenClose(contorol_buttons_pushed_image["UpImage_Left_" + i], v1 > 0);
        }
    }
    void SetButtonImageOpenClose(Image image,bool isopen)
    {
        if (isopen)
        {
            image.enabled = true;
        }
        else
        {
            image.enabled = false;
        }

    }
    /// <summary>
    /// Restores a player's prompt to its "1P"-style label in the colour PlayerInterface gives for
    /// -1.
    /// </summary>
    void SetTextDefault(int number)
    {
        contorol_player_text[GetTextDefault(number)].text = GetTextDefault(number);
        contorol_player_text[GetTextDefault(number)].color = PlayerInterface.GetPlayerColor(-1);
    }
    /// <summary>
    /// Marks a player done and shows the success text in that player's colour. When this makes
    /// every player done, a longer remaining countdown is cut to change_time_limit, so the
    /// 45-second steps end 5 seconds after the last success.
    /// </summary>
    void SetTextGreat(int number)
    {
        contorol_player_text[GetTextDefault(number)].text = TextInterface.GetCommentGreat();
        contorol_player_text[GetTextDefault(number)].color = PlayerInterface.GetPlayerColor(number);
        contorol_mission_over[GetTextDefault(number)] = true;
        if (isAllPlayerMissionOver() && change_time > change_time_limit)
        {
            change_time = change_time_limit;
        }
    }
    /// <summary>
    /// Player index 0 becomes "1P" and 1 becomes "2P". This string is the key of
    /// contorol_player_text and contorol_mission_over.
    /// </summary>
    string GetTextDefault(int number)
    {
        return (number + 1) + "P";
    }
    void SetAllPlayerMissionOver(bool isover) {
        for (int i = 0; i < PlayerInterface.GetPlayerNumbers(); i++)
        {
            contorol_mission_over[GetTextDefault(i)] = isover;
        }

    }
    /// <summary>
    /// Counts the true flags against the current player count; with zero players this is true at
    /// once, since 0 &gt;= 0.
    /// </summary>
    bool isAllPlayerMissionOver()
    {
        over_count = 0;
        foreach (var item in contorol_mission_over)
        {
            if (item.Value) {
                over_count += 1;
            }
        }
        return over_count >= PlayerInterface.GetPlayerNumbers();
    }
}
