/*
 * Places the round's extra drone objects at the inspector spawn positions, reading what to place
 * from the Round_Spawn_list_Office sheet whose name matches the current stage.
 * SetSpawnDroneObject() draws a random, non-repeating order of position indices. It spawns one
 * object for each size entry of the sheet's param_parent list in that order, then one Lsize object
 * at the next position if one remains, and leaves any further positions empty. Each instance goes
 * to BattlePlayerInterface together with its base position and a candidate object list for its
 * size. The class also sets a banner text, plays sounds and can hide its own GameObject,
 * optionally after spawning.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Canvas_UI_add_object : MonoBehaviour
{
    /// <summary>
    /// Comes from this GameObject's AudioSource and plays only the Pingpong clip; the spawn sound
    /// uses Score_audioSource instead.
    /// </summary>
    private AudioSource audioSource;

    /// <summary>
    /// 追加オブジェクトのスポーン制御をするScriptableObject
    /// </summary>
    [SerializeField]
    Round_Spawn_list_Office Round_Spawn_list_Office;

    /// <summary>
    /// 追加コメントテキスト
    /// </summary>
    [SerializeField]
    Text Add_Cartboard_Text;
    
    /// <summary>
    /// 追加オブジェクト
    /// （配置データは、Round_Spawn_list_Officeから参照する）
    /// </summary>
    [SerializeField]
    GameObject drone_object;

    /// <summary>
    /// Unity can serialize this class. The constructor keeps the passed list reference itself, so
    /// later changes to the caller's list are seen through GetList.
    /// </summary>
    [System.Serializable]
    public class ValueList
    {
        public List<GameObject> List = new List<GameObject>();
        public ValueList(List<GameObject> list)
        {
            List = list;
        }

        public List<GameObject> GetList()
        {
            return List;
        }
    }

    /// <summary>
    /// 追加オブジェクトの配置データ
    /// </summary>
    [SerializeField]
    List<Vector3> Add_Spawn_Position;

    /// <summary>
    /// 追加オブジェクト配置時の音
    /// </summary>
    [SerializeField]
    AudioSource Score_audioSource;
    
    /// <summary>
    /// 表示言語ファイルのキー
    /// </summary>
    [SerializeField]
    string add_bannercomment_key;
    
    /// <summary>
    /// spawn_number counts loop steps and selects the size entry, and spawn_position_number holds
    /// the most recently drawn position index.
    /// </summary>
    private int spawn_number;
    private int spawn_position_number;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
    }

    /// <summary>
    /// コメントテキスト表示セット
    /// </summary>
    public void SetTextAddText()
    {
        // The banner text is looked up by key in the battle-scene text table.
        Add_Cartboard_Text.text = TextInterface.GetBattleSceneTextName(add_bannercomment_key);
    }

    public void SetSoundPingPong()
    {
        AudioInterface.SetUiClip(audioSource, "Pingpong", 0.8f);
    }

    public void SetSpawnDroneObject()
    {
        // The Close sound plays on Score_audioSource before any object is placed.
        AudioInterface.SetUiClip(Score_audioSource, "Close", 0.8f);

        // The counter and the drawn-position list are reset on every call, so a second call builds
        // a fresh layout.
        spawn_number = 0;
        random_spawn_position_list.Clear();
        
        // The size list is rebuilt from the current stage's sheet on every call.
        random_spawn_size_list = GetSizeListFromSpawnList();

        // Add_Spawn_Positionの数だけ配置位置を決める
        for(var i = 0; i < Add_Spawn_Position.Count; i++)
        {
            // 重複しない位置が出るまで抽選
            do
            {
                // Draws until an unused index comes up; the int overload of Random.Range excludes
                // the upper bound. Because the loop runs once per position, the draws form a
                // random ordering of every index. With no positions the loop does not run and
                // nothing spawns.
                spawn_position_number = Random.Range(0, Add_Spawn_Position.Count);
            }
            while (random_spawn_position_list.Contains(spawn_position_number));

            random_spawn_position_list.Add(spawn_position_number);
            
            // 配置
            if(spawn_number < random_spawn_size_list.Count)
            {
                // Size entry k goes to the k-th drawn position. Its object comes from
                // param_parent, and its candidate list is picked at random from the param rows of
                // the same size.
                SetSpawnDroneObject(GetObjectFromSpawnList(random_spawn_size_list[spawn_number]),  GetObjectListFromSpawnList(random_spawn_size_list[spawn_number]), spawn_position_number);                
            }
            
            // Lsizeのドローンを1個配置して、終了。
            if(spawn_number == random_spawn_size_list.Count)
            {
                // This runs at most once, on the step right after the last size entry. For
                // example, 5 positions and 3 sizes give 3 sized objects, 1 Lsize object and one
                // empty position; with 3 positions and 3 sizes no Lsize object is placed.
                SetSpawnDroneObjectLsize(GetObjectFromSpawnLsizeList(), spawn_position_number);                
            }

            spawn_number++;
        }
    }

    // size名だけの、リストを取得する
    private List<string> GetSizeListFromSpawnList()
    {
        // 配置されるDroneのリスト
        List<string> size_list = new List<string>();

        // 配置情報を取得
        Round_Spawn_Sheet activeSheet = GetSheetFromSpawnList();

        // 配置情報リスト 
        foreach( Round_Spawn_Param_parent param in activeSheet.param_parent )
        {
            // Sizes keep param_parent order and duplicates are kept, so a repeated size spawns
            // twice.
            size_list.Add(param.size);
        }

        return size_list;
    }

    // size名を元に配置リストからGimBoxリストを読み取ってリストを取得する
    private List<GameObject> GetObjectListFromSpawnList(string size)
    {
        // 配置されるDroneの画像のリスト
        List<List<GameObject>> DroneList = new List<List<GameObject>>();

        // 配置情報を取得
        Round_Spawn_Sheet activeSheet = GetSheetFromSpawnList();

        // 配置情報リスト 
        foreach( Round_Spawn_Param param in activeSheet.param )
        {
            if( param.size == size )
            {
                // Every param row whose size matches becomes a candidate, and the return picks one
                // at random.
                DroneList.Add(param.Spawn_list);
            }
        }

        // サイズに一致するものの中からランダムに取得
        return DroneList[Random.Range(0, DroneList.Count)];
    }

    // StageNameから、このステージの配置データを開き配置情報を取得する
    private Round_Spawn_Sheet GetSheetFromSpawnList()
    {
        // 配置先のSheetを取得
        foreach( Round_Spawn_Sheet sheet in Round_Spawn_list_Office.sheet )
        {
            // The first sheet whose Spawn_list_name equals the current stage name wins; if no
            // sheet matches, null is returned.
            if( sheet.Spawn_list_name == SceneManagementInterface.GetStringNowStageName() )
            {
                return sheet;
            }
        }

        return null;
    }

    // size名を元に配置リストからGimBoxを取得する
    private GameObject GetObjectFromSpawnList(string size)
    {
        // 配置先のSheetを取得
        foreach( Round_Spawn_Sheet sheet in Round_Spawn_list_Office.sheet )
        {
            // Uses the same stage match as GetSheetFromSpawnList and returns the first
            // param_parent with that size, so a duplicated size always gets the first entry's
            // object.
            if( sheet.Spawn_list_name == SceneManagementInterface.GetStringNowStageName() )
            {
                // 配置情報リスト
                foreach( Round_Spawn_Param_parent param in sheet.param_parent )
                {
                    if( size == param.size )
                    {
                        return param.Spawn_object;
                    }
                }
            }
        }

        return null;
    }

    // size名(Lsize)を元に配置リストからGameObjectを取得する
    private GameObject GetObjectFromSpawnLsizeList()
    {
        // 配置先のSheetを取得
        foreach( Round_Spawn_Sheet sheet in Round_Spawn_list_Office.sheet )
        {
            if( sheet.Spawn_list_name == SceneManagementInterface.GetStringNowStageName() )
            {
                // One Lsize entry is picked at random from the matching sheet.
                return sheet.param_Lsize[Random.Range(0, sheet.param_Lsize.Count)].Spawn_object_L;
            }
        }

        return null;
    }

    /// <summary>
    /// The instance is placed at the position shifted by GetVector3Plus, while
    /// BattlePlayerInterface gets the unshifted position and the candidate list.
    /// </summary>
    public void SetSpawnDroneObject(GameObject add_box, List<GameObject> Add_spawn_list, int number)
    {
        // 現在位置情報に、追加オブジェクトを貼り付ける
        BattlePlayerInterface.SetSpawnRoundDroneObject(Instantiate(add_box, Add_Spawn_Position[number] + GetVector3Plus(add_box), add_box.transform.rotation), Add_Spawn_Position[number], Add_spawn_list);
    }

    /// <summary>
    /// The Lsize variant passes null in place of a candidate list.
    /// </summary>
    public void SetSpawnDroneObjectLsize(GameObject add_box, int number)
    {
        // 現在位置情報に、追加オブジェクトを貼り付ける
        BattlePlayerInterface.SetSpawnRoundDroneObject(Instantiate(add_box, Add_Spawn_Position[number] + GetVector3Plus(add_box), add_box.transform.rotation), Add_Spawn_Position[number], null);
    }

    /// <summary>
    /// All objects are spawned before this GameObject is deactivated.
    /// </summary>
    public void SetDisenableObjectWithDrone()
    {
        SetSpawnDroneObject();
        gameObject.SetActive(false);
    }

    public void SetDisenableObject()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// These lists persist between calls and are rebuilt at the start of each
    /// SetSpawnDroneObject().
    /// </summary>
    private List<int> random_spawn_position_list = new List<int>();
    private List<string> random_spawn_size_list = new List<string>();

    private Vector3 GetVector3Plus(GameObject spawn_object)
    {
        // Moves the object straight down by the height of its BoxCollider2D. For example, a size.y
        // of 2 places it at the position minus (0, 2, 0). Every spawned prefab therefore needs a
        // BoxCollider2D.
        return new Vector3(0, - spawn_object.GetComponent<BoxCollider2D>().size.y);
    }

}
