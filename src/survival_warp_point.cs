/*
 * Sends the player to a survival stage on contact: when a Player-tagged collider enters the
 * trigger, the stored stage number goes to SurvivalNextStageChange. It is 0 unless SetStage_number
 * set it.
 */
using UnityEngine;




public class survival_warp_point : MonoBehaviour
{

    int NextStage_number = 0;


    public void SetStage_number(int number) {
        NextStage_number = number;
    }

    //プレイヤーと触れた時にステージを切り替えさせる
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))//プレイヤータグがついていたら
        {
            SetWarp();
        }
    }

    public void SetWarp() {
        SceneManagementInterface.SetSurvivalNextStageChange(NextStage_number);
    }
}
