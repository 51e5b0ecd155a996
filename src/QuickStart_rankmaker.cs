/*
 * On Start, creates make_rank_count sample records in the NCMB class TEN_MODE_1, with scores
 * scaled by index, and saves each one asynchronously.
 */
using System.Collections.Generic;
using UnityEngine;
using NCMB;
using NCMB.Extensions;

public class QuickStart_rankmaker : MonoBehaviour
{
    [SerializeField]
    private int make_rank_count = 20;

    private string class_name = "TEN_MODE_1";
    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < make_rank_count; i++)
        {
            SetMakeScoreClass(i);
        }
    }

    private void SetMakeScoreClass(int number)
    {
        // Record 3 gets time 4500, point 30,000,000 and robot 30; record 0 gets all zeros; every
        // record gets empty lists.
        var obj = new NCMBObject(class_name);

        obj["Survival_ver"] = "1.1";
        obj["Survival_name_ID"] = "sample_name_" + number + "_steam";
        obj["Survival_name"] = "sample_name_" + number;
        obj["Survival_score_time"] = number * 1500f;
        obj["Survival_score_point"] = number * 10000000;
        obj["Survival_score_robot"] = number * 10;
        obj["Survival_clear_stage_list"] = new List<int>();
        obj["Survival_Stutas_Dictionary"] = new List<string>();

        obj.SaveAsync();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
