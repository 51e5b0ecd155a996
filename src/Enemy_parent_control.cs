/*
 * Runs a parent object that owns child enemies and steps through sheet rows grouped by the
 * Child_A_n (normal) or Child_S_n (special) tag in AttackType. Awake gathers the children and the
 * parameter row, and Start tints the sprite, builds both group lists and picks the one in use.
 * Every physics step, FixedUpdate executes the current row's Move: warp, move to a point, open the
 * current group's child, close children, or advance. Once ScoreInterface.IsEnemyLifeHarf returns
 * true or auto_Special is set, the special groups replace the normal ones for good.
 */
using System.Collections.Generic;
using UnityEngine;

public class Enemy_parent_control : MonoBehaviour
{
    /// <summary>
    /// Direct children tagged Player, in hierarchy order. A group's child is the one at the group's
    /// index, so there must be at least as many children as groups.
    /// </summary>
    List<GameObject> child_enemy_list = new List<GameObject>();
    [SerializeField]
    string sheet_name = "Garbage_truck_Parent";
    [SerializeField]
    bool auto_Special = false;
    Entity_EnemyParameterList.Param enemyParameter = new Entity_EnemyParameterList.Param();

    [HideInInspector]
    public Entity_EnemyList.Sheet Enemy_sheet_list { get; private set; }
    private Entity_EnemyList.Param Enemy_sheet_param_now = new Entity_EnemyList.Param();
    SpriteRenderer sprite = default;
    /// <summary>
    /// Group list in use: a new outer list copied from the normal or special one, sharing its row
    /// lists.
    /// </summary>
    List<List<Entity_EnemyList.Param>> param_list_list_now = new List<List<Entity_EnemyList.Param>>();

    List<List<Entity_EnemyList.Param>> param_list_list_normal = new List<List<Entity_EnemyList.Param>>();
    List<List<Entity_EnemyList.Param>> param_list_list_Special = new List<List<Entity_EnemyList.Param>>();

    /// <summary>
    /// opened_number picks both the group and its child object; opened_number_child picks the row
    /// inside the group.
    /// </summary>
    int opened_number = 0;
    int opened_number_child = 0;
    bool special_now = false;
    private void Awake()
    {
        sprite = GetComponent<SpriteRenderer>();
        enemyParameter = ScoreInterface.GetEntityParamEnemyParameter(sheet_name);
        // Only direct children are searched; grandchildren with the tag are not.
        foreach (Transform child in gameObject.transform)
        {
            if (child.tag == "Player")
            {
                child_enemy_list.Add(child.gameObject);
            }
        }

        opened_number = 0;
    }


    private void Start()
    {
        sprite.color = PlayerInterface.GetPlayerColor(PlayerInterface.GetEnemyId());
        SetParentDefaultSheetAndParam();
    }
    /// <summary>
    /// Resets and hides every child, then sorts the sheet rows into normal and special groups. Rows
    /// with neither prefix are dropped and a row with both joins both lists. SetParamNow afterwards
    /// needs group 0 to hold at least one row.
    /// </summary>
    public void SetParentDefaultSheetAndParam()
    {
        foreach (GameObject child_enemy in child_enemy_list)
        {
            child_enemy.gameObject.GetComponent<Enemy_control>().SetDefaultEnemyContorol();
        }

        SetChildNotEnable();

        Enemy_sheet_list = ScoreInterface.GetEntityAllEnemyList(sheet_name);

        param_list_list_normal.Add(new List<Entity_EnemyList.Param>());
        param_list_list_Special.Add(new List<Entity_EnemyList.Param>());
        int normal_while = 0;
        int special_while = 0;
        string normal_tag = "Child_A_0";
        string special_tag = "Child_S_0";
        
        // Rows are expected to be sorted by group number. A row with a new number opens the next
        // group, whatever that number is, and the rows after it with the same number join it.
        foreach(Entity_EnemyList.Param param in Enemy_sheet_list.list)
        {
            if(param.AttackType.Contains(normal_tag))
            {
                param_list_list_normal[normal_while].Add(param);
            }
            else if (param.AttackType.Contains("Child_A_"))
            {
                normal_while++;
                normal_tag = System.Text.RegularExpressions.Regex.Match(param.AttackType, "Child_A_[0-9]+").Value;
                param_list_list_normal.Add(new List<Entity_EnemyList.Param>());
                param_list_list_normal[normal_while].Add(param);
            }

            if (param.AttackType.Contains(special_tag))
            {
                param_list_list_Special[special_while].Add(param);
            }
            else if (param.AttackType.Contains("Child_S_"))
            {
                special_while++;
                special_tag = System.Text.RegularExpressions.Regex.Match(param.AttackType, "Child_S_[0-9]+").Value;
                param_list_list_Special.Add(new List<Entity_EnemyList.Param>());
                param_list_list_Special[special_while].Add(param);
            }
        }

        SetSheetNow();
        SetParamNow();
    }

    private void SetChildNotEnable()
    {
        foreach (GameObject child_enemy in child_enemy_list)
        {
            child_enemy.gameObject.SetActive(false);
            // Hidden children are also taken out of BattlePlayerInterface's enemy list.
            BattlePlayerInterface.RemoveEnemyObjectList(child_enemy);
        }
    }

    private void SetChildEnable()
    {
        // Shows the current group's child, resets its animator and timer, and adds it back to the
        // enemy list.
        child_enemy_list[opened_number].SetActive(true);
        child_enemy_list[opened_number].GetComponent<player_control>().SetPlayerAnimatorReset();
        child_enemy_list[opened_number].GetComponent<Enemy_control>().SetTimeReset();

        BattlePlayerInterface.AddEnemyObjectList(child_enemy_list[opened_number]);
    }


    private Vector3 start_Location;

    private Vector3 currentVelocity;

    void FixedUpdate()
    {
        SetMove();
    }

    /// <summary>
    /// Open_child repeats each step until something else moves the row on, such as a child's
    /// Parent_Change. Phase_end and unknown moves jump to the next group.
    /// </summary>
    private void SetMove()
    {
        switch (Enemy_sheet_param_now.Move)
        {
            case "Warp":
                SetWarp();
                break;
            case "Move_point":
                SetMovePoint();
                break;
            case "Open_child":
                SetOpenChild();
                break;
            case "Open_child_move":
                SetOpenChild();
                SetMovePoint();
                break;
            case "Close_child":
                SetCloseChild();
                break;
            case "Phase_end":
                SetNextSheetParam();
                break;
            default:
                SetNextSheetParam();
                break;

        }
    }

    /// <summary>
    /// Checked on every group change until special mode starts. At the switch, every child is reset
    /// and given its special parameters.
    /// </summary>
    private void SetSheetNow()
    {
        if (!special_now)
        {
            if (ScoreInterface.IsEnemyLifeHarf(enemyParameter.HarfLife) || auto_Special)
            {
                param_list_list_now = new List<List<Entity_EnemyList.Param>>(param_list_list_Special);
                special_now = true;

                foreach (GameObject child_enemy in child_enemy_list)
                {
                    child_enemy.GetComponent<Enemy_control>().SetDefaultEnemyContorol();
                    child_enemy.GetComponent<Enemy_control>().SetNextSpecialParam();
                }
            }
            else
            {
                param_list_list_now = new List<List<Entity_EnemyList.Param>>(param_list_list_normal);
            }
        }
            
    }

    private void SetParamNow()
    {
        Enemy_sheet_param_now = param_list_list_now[opened_number][opened_number_child];
    }

    /// <summary>
    /// Wraps inside the group: with 3 rows it goes 0, 1, 2, 0.
    /// </summary>
    public void SetNextSheetChild()
    {
        opened_number_child++;

        if (opened_number_child >= param_list_list_now[opened_number].Count)
        {
            opened_number_child = 0;
        }

        SetParamNow();
        SetStartLo();
    }

    /// <summary>
    /// Example with 3 groups: group 2 moves to 3, which wraps to 0, and the row restarts at 0.
    /// </summary>
    private void SetNextSheetParam()
    {
        opened_number++;
        // The list is chosen first, so the number wraps against the special list once life is at half.
        SetSheetNow();

        if(opened_number >= param_list_list_now.Count)
        {
            opened_number = 0;
        }

        opened_number_child = 0;

        SetParamNow();
    }

    public void SetOpenChild()
    {
        // The activity check makes this run once per opening even though SetMove calls it every
        // step.
        if (!child_enemy_list[opened_number].activeInHierarchy)
        {
            SetChildNotEnable();
            SetChildEnable();
        }
    }

    /// <summary>
    /// Public so a child can close itself through its parent.
    /// </summary>
    public void SetCloseChild()
    {
        SetChildNotEnable();
        SetNextSheetChild();
    }
    private void SetWarp()
    {
        transform.position = new Vector3(Enemy_sheet_param_now.powerX, Enemy_sheet_param_now.powerY, 0f);
        SetNextSheetChild();
    }

    private void SetMovePoint()
    {
        // Steps toward the row's powerX, powerY by at most GetPresentLo per physics step, never
        // overshooting.
        transform.position = Vector3.MoveTowards(transform.position, GetNewPosition(), GetPresentLo());

        // The row counts as reached once both x and y are within 0.1 of the target.
        if (Vector3.Distance(transform.position, GetNewPosition()) <= 0.1f)
        {
            SetNextSheetChild();
        }
    }

    private void SetStartLo()
    {
        start_Location = transform.position;
    }

    private float GetPresentLo()
    {

        // Inside FixedUpdate Time.deltaTime is the fixed step, so with 0.02 the base step is 0.1.
        // It is then scaled by the speed ScoreInterface returns for the row's IntervalTime.
        float presentLo = Time.deltaTime * 5f;
        presentLo = presentLo *
            ScoreInterface.GetScoreDefaultEnemySpeed(Enemy_sheet_param_now.IntervalTime);
        return presentLo;
    }

    private Vector3 GetNewPosition()
    {

        return new Vector3(Enemy_sheet_param_now.powerX, Enemy_sheet_param_now.powerY, 0f);
    }
}
