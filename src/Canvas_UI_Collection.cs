/*
 * Shows one entry of an object catalogue at a time, selected by object_number, and lets the player
 * spawn the selected object into the scene. SetCollectionParam loads the entry's params and, if
 * the object is in the save data's collection, its sheet and prefab. SetCollectionImage then fills
 * the panel, hiding name, picture and comments when IsBulletData is false but still showing stats.
 * Awake builds the spawn points, Start fills fixed labels and loads entry 1, and FixedUpdate runs
 * the spawn cooldown and does one spawn once the scene animator stops.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Canvas_UI_Collection : MonoBehaviour
{
    AudioSource audioSource;
    [SerializeField]
    GameObject Select_panel;

    //選択中のもの
    string object_stage = "";
    /// <summary>
    /// Catalogue number from 1 to GetMaxNumberCollection, wrapped by SetNumberPlus and
    /// SetNumberMinus.
    /// </summary>
    int object_number = 1;

    /// <summary>
    /// Factor for the mass and gravity readouts; see GetMassSpeed and GetFlatNumber.
    /// </summary>
    float speed_math = 4f;
    //現在表示中のbj
    Entity_Bullet_list.Param object_param_now;
    /// <summary>
    /// Sheet and prefab are replaced only for objects in the collection; otherwise they keep the
    /// previously shown object's.
    /// </summary>
    Shooting_Object_Sheet collection_sheet_now;
    GameObject collection_gameobject_now;

    //UIの文字系
    [SerializeField]
    TMP_Text object_name;
    [SerializeField]
    Image main_image;
    [SerializeField]
    TMP_Text object_comment;
    [SerializeField]
    Image icon_image;
    [SerializeField]
    Text icon_main_text;
    [SerializeField]
    Text icon_comment_text;
    [SerializeField]
    Text StageText;
    [SerializeField]
    Text NumberText;
    [SerializeField]
    Text AttackText;
    [SerializeField]
    Text AttackNumberText;
    [SerializeField]
    Text SizeText;
    [SerializeField]
    Text SizeNumberText;
    [SerializeField]
    Text MassText;
    [SerializeField]
    Text MassNumberText;
    [SerializeField]
    Text GraText;
    [SerializeField]
    Text GraNumberText;
    [SerializeField]
    Text StatusText;

    void Awake()
    {
        audioSource = gameObject.GetComponent<AudioSource>();
        SetDefaultSpawnPotision();
    }

    void FixedUpdate()
    {
        if (spawn_time > 0)
        {
            spawn_time -= Time.deltaTime;

        }
        // first_spawn makes this automatic spawn happen once; later spawns come from calls to
        // SetSpawnCollection.
        if (!first_spawn)
        {
            if (!SceneManagementInterface.IsSceneAnimator())
            {
                SetSpawnCollection();
                first_spawn = true;

            }
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // Runs after Awake, so the spawn points already exist when entry 1 is shown.
        SetCollectionImageDefault();
        //デフォ画像は1から始める

        SetCollectionParam();

    }
    public GameObject GetSelectpanel()
    {
        return Select_panel;
    }
    void SetCollectionImageDefault()
    {
        AttackText.text = TextInterface.GetCollectionTextName("Collection_Attack");
        SizeText.text = TextInterface.GetCollectionTextName("Collection_Size");
        MassText.text = TextInterface.GetCollectionTextName("Collection_Mass");
        GraText.text = TextInterface.GetCollectionTextName("Collection_Gravity");
    }
    void SetCollectionParam()
    {
        //パラメータを更新
        object_param_now =  PickUpInterface.GetParamFromNumber(object_number) ?? object_param_now;

        // A missing param keeps the earlier param, sheet and game object on show.
        if (object_param_now!=null) {
            if (SaveDataInterface.IsInObjectCollection(object_param_now.Name))
            {
                collection_sheet_now =SaveDataInterface.GetObjectCollectionFromName(object_param_now.Name);
                collection_gameobject_now = collection_sheet_now.shoot_objects[0];
            }
        }
        SetCollectionImage();

    }
    void SetCollectionImage()
    {
        object_stage = GetTextStage(collection_gameobject_now);
        StageText.text = object_stage;
        NumberText.text = GetTextNumber(collection_gameobject_now);
        //ポケモン図鑑みたいにその場で変わるように
        if (!SaveDataInterface.IsBulletData(object_param_now.Name))
        {
            SetNoneCollectionImage();

        }
        else
        {
            SetLoadCollectionImage();
        }
    }
    //見つけてないので隠す
    void SetNoneCollectionImage()
    {
        // The name is masked with the number kept and the Cartridge images are shown. Attack,
        // size, mass, gravity and status still come from the current params.
        object_name.text = GetTextNumber(collection_gameobject_now) + " XXXXXXXXXX";
        main_image.sprite = PickUpInterface.GetArcImage("Cartridge");
        object_comment.text = TextInterface.GetCollectionTextName("Collection_NotObjectComment");

        icon_image.sprite = PickUpInterface.GetArcImage("Cartridge");

        icon_main_text.text = TextInterface.GetCollectionTextName("Collection_NotIconMainText");
        icon_comment_text.text = TextInterface.GetCollectionTextName("Collection_NotIconCommentText");


        AttackNumberText.text = GetAttackNumber(collection_gameobject_now).ToString();
        SizeNumberText.text = object_param_now.Size;
        MassNumberText.text = GetMassSpeed(object_param_now.MassScale).ToString();
        GraNumberText.text = GetFlatNumber(object_param_now.GravityScale).ToString();

        StatusText.text = GetStatusParam();
    }
    void SetLoadCollectionImage()
    {

        object_name.text = GetTextNumber(collection_gameobject_now) +" "+ TextInterface.GetTextFromParam(object_param_now, "Name");
        main_image.sprite = collection_sheet_now.shoot_objects[0].GetComponent<SpriteRenderer>().sprite;
        object_comment.text = TextInterface.GetTextFromParam(object_param_now, "Comment");

        icon_image.sprite = PickUpInterface.GetArcImage(object_param_now.FlightPattern);

        icon_main_text.text = TextInterface.GetArcTextName(object_param_now.FlightPattern);
        icon_comment_text.text = TextInterface.GetArcCommentTextName(object_param_now.FlightPattern);

        AttackNumberText.text = GetAttackNumber(collection_gameobject_now).ToString();
        SizeNumberText.text = object_param_now.Size;
        MassNumberText.text = GetMassSpeed(object_param_now.MassScale).ToString();
        GraNumberText.text = GetFlatNumber(object_param_now.GravityScale).ToString();
        StatusText.text = GetStatusParam();

    }
    /// <summary>
    /// Ignores shoot_object and uses the current param's Number, so 12 gives "No.12".
    /// </summary>
    string GetTextNumber(GameObject shoot_object)
    {
        return "No." + object_param_now.Number;
    }
    /// <summary>
    /// Looks up the stage label by prefixing "Stage" to the stage name stored for this object.
    /// </summary>
    string GetTextStage(GameObject shoot_object)
    {
        string stage_name =SaveDataInterface.GetStringStageCollectionFromName(object_param_now.Name);
            return TextInterface.GetStringStoryStageText("Stage"+ stage_name);
    }
    float GetAttackNumber(GameObject shoot_object)
    {
        return ObjectFunctionInterface.GetFloatDefaultDamageMath(shoot_object.GetComponent< BoxCollider2D >());
    }
    /// <summary>
    /// speed_math times the gravity scale, so 0.5 gives 2 before ScoreInterface processes it.
    /// </summary>
    float GetFlatNumber(float number)
    {
        return ScoreInterface.GetFloatFlatDamage(speed_math * (number));
    }
    /// <summary>
    /// speed_math divided by mass, so a mass of 2 gives 2. A mass of 0 gives float infinity rather
    /// than an exception.
    /// </summary>
    float GetMassSpeed(float mass)
    {
        return ScoreInterface.GetFloatFlatDamage(speed_math / mass);
    }
    /// <summary>
    /// Genre comes first, then the Spin and Crash labels, each on its own line and only when that
    /// flag is set.
    /// </summary>
    string GetStatusParam()
    {
        string status = "";
        status += TextInterface.GetCollectionTextName("Collection_Genre");
        status += ":";
        status += TextInterface.GetTextFromParam(object_param_now, "Genre");
        if (object_param_now.Spin)
        {
            status += "\n";
            status += TextInterface.GetCollectionTextName("Collection_Spin");
        }
        if (object_param_now.Crash)
        {
            status += "\n";
            status += TextInterface.GetCollectionTextName("Collection_Crash");
        }
        return status;
    }
    /// <summary>
    /// Only the sign of plus matters, moving one entry forward or back; 0 just redraws the current
    /// entry.
    /// </summary>
    public void SetNumberChange(int plus)
    {
        if (plus > 0)
        {
            SetNumberPlus();
        }
        else if (plus < 0)
        {
            SetNumberMinus();
        }

        SetCollectionParam();

    }
    /// <summary>
    /// Wraps past the maximum to 1. With a maximum of 30, 30 becomes 1 here, and 1 becomes 30 in
    /// SetNumberMinus.
    /// </summary>
    void SetNumberPlus()
    {
        object_number += 1;

        if (object_number > (int)SaveDataInterface.GetMaxNumberCollection())
        {
            object_number = 1;
        }
    }
    void SetNumberMinus()
    {
        object_number -= 1;

        if (object_number <= 0)
        {
            object_number = (int)SaveDataInterface.GetMaxNumberCollection();
        }
    }
    public void SetStageChange(int plus)
    {
        // Jumps to the number SaveDataInterface returns for the current object's stage name and
        // plus, then reloads the entry.
        object_number = (int)SaveDataInterface.GetNameCollectionStageNext(SaveDataInterface.GetStringStageCollectionFromName(object_param_now.Name),plus);
        SetCollectionParam();
    }
    //ランダムに召喚

    float spawn_time = 0;
    float spawn_time_limit = 1f;
    int collection_spawn_number = 0;

    /// <summary>
    /// Cap on live spawned objects, enforced by SetSpawnedObjectCleaning.
    /// </summary>
    int collection_max_spawn = 15;
    /// <summary>
    /// Number of spawn points and of objects in a normal spawn.
    /// </summary>
    int collection_spawn_count = 3;

    List<GameObject> spawned_gameobject_list =new List<GameObject>();


    float spawn_space_x = 10f;
    float spawn_space_y = 23f;
    List<Vector3> standard_spawn_position_list = new List<Vector3>();
    List<int> random_spawn_position_list = new List<int>();
    Vector3 standard_spawn_position;
    bool first_spawn = false;
    int spawn_position_number;
    /// <summary>
    /// With three points the x values are 0, -10 and +10 (offsets of -10 then +20), all at height
    /// spawn_space_y.
    /// </summary>
    void SetDefaultSpawnPotision()
    {

        standard_spawn_position = new Vector3(0f, spawn_space_y, 0f);
        standard_spawn_position_list.Add(standard_spawn_position);
        for (int i = 1; i < collection_spawn_count; i++)
        {
            float offset = i * spawn_space_x;
            if (i % 2 != 0)
            {
                offset = offset * -1;
            }
            standard_spawn_position_list.Add(new Vector3(standard_spawn_position_list[standard_spawn_position_list.Count - 1].x + offset, spawn_space_y, 0f));
        }
    }

    public void SetSpawnCollection()
    {
        //預かってないとスルー
        if (!SaveDataInterface.IsBulletData(object_param_now.Name))
        {
            // Objects not yet obtained only play the Boo sound.
            AudioInterface.SetSoundOncePlayer(audioSource, "Boo", 1f);
            return;
        }
        // Allows one spawn per spawn_time_limit seconds; FixedUpdate counts spawn_time down.
        if (spawn_time <= 0)
        {
            List<GameObject> add_spawn_list =new List<GameObject> ();
            // One random prefab from the sheet is used for every object in this spawn.
            add_spawn_list.Add(collection_sheet_now.shoot_objects[Random.Range(0, collection_sheet_now.shoot_objects.Length)]);
            if (object_param_now.FlightPattern == "Helper")
            {
                // Helper objects use BattlePlayerInterface's limit as the count. Points are not
                // reused, so any count must stay at or below the three points.
                SetSpawnOtherPotision(add_spawn_list, BattlePlayerInterface.GetHelperSpawnLimit(1));

            }
            else
            {

                SetSpawnOtherPotision(add_spawn_list, collection_spawn_count);
            }
            SetSpawnedObjectCleaning();
            spawn_time = spawn_time_limit;

        }
        
    }
    /// <summary>
    /// Draws a distinct point for each object, spawns it and records it for cleaning. For Helper
    /// objects it also reports each one to BattlePlayerInterface.
    /// </summary>
    void SetSpawnOtherPotision(List<GameObject> Add_spawn_list, int spawn_count)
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
            GameObject add_object = Add_spawn_list[Random.Range(0, Add_spawn_list.Count)];
            GameObject add = Instantiate(add_object, standard_spawn_position_list[spawn_position_number], add_object.transform.rotation);
            

            BattlePlayerInterface.SetSpawnRoundDroneObject(add, standard_spawn_position_list[spawn_position_number], null);

            spawned_gameobject_list.Add(add);
            if (object_param_now.FlightPattern == "Helper")
            {
                BattlePlayerInterface.SetHelperObject(1);
            }

        }
    }

    //spawnカウントごとに消していく
    void SetSpawnedObjectCleaning()
    {
        // Entries to drop are gathered in a separate list because spawned_gameobject_list cannot
        // change while it is being enumerated.
        List<GameObject> orimove_objct_list = new List<GameObject>();
        foreach (GameObject item in spawned_gameobject_list)
        {
            // Unity's == treats destroyed objects as null, so these entries are already gone.
            if (item == null) {
                orimove_objct_list.Add(item);

            }
        }
        foreach (GameObject item in spawned_gameobject_list)
        {
            // Going oldest first, active objects are told to destroy themselves while the
            // remaining count exceeds collection_max_spawn. For example, 18 live entries lead to
            // the three oldest active ones being destroyed. Inactive ones are skipped but still
            // counted.
            if (spawned_gameobject_list.Count - orimove_objct_list.Count > collection_max_spawn)
            {
                if (item != null && item.activeInHierarchy)
                {
                    BattlePlayerInterface.GetBulletControlFromDictionary(item).SetDestroy();
                    orimove_objct_list.Add(item);
                }
            }
        }
        foreach (GameObject item in orimove_objct_list)
        {
            spawned_gameobject_list.Remove(item);
        }
    }
}
