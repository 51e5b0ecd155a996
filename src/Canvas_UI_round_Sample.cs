/*
 * Shows a round result through public methods and its Animator, all driven from outside this
 * class. OnEnable freezes Time.timeScale, builds one score panel per player on first use and
 * resets loop_point. SetRoundFirstText makes the scores flicker randomly each LateUpdate,
 * SetRoundSecondText shows the real scores and the winners' animations, and SetRoundThirdText adds
 * the win score. SetLoopPoint either replays the second animator state or triggers the end, and
 * SetLoopEnd restores time, runs the round end check and hides the object.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Canvas_UI_round_Sample : MonoBehaviour
{
    private AudioSource audioSource;
    private Animator animator;
    private int loop_point;
    [SerializeField]
    private TMP_Text Round_text;
    [SerializeField]
    private GameObject Score_object;
    [SerializeField]
    private TMP_Text Round_sub_text;

    private List<GameObject> Score_objects = new List<GameObject>();
    private List<TMP_Text> Score_Texts = new List<TMP_Text>();
    private List<TMP_Text> Win_Texts = new List<TMP_Text>();

    private List<GameObject> Win_Animation_object = new List<GameObject>();
    private List<Animator> Win_Animation_animator = new List<Animator>();

    /// <summary>
    /// True from SetRoundFirstText until SetRoundSecondText; while it is set, LateUpdate rewrites
    /// every score with a random number each frame.
    /// </summary>
    private bool bool_random_text;
    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        animator = GetComponent<Animator>();

    }
    private void OnEnable()
    {
        Time.timeScale = 0f;
        if (Score_objects.Count == 0)
        {
            SetScoreObject();
        }

        //アニメーターの再生、ストップは別途処理
        ScoreInterface.SetBattleWinWinnerPlayer();
        // One pass fewer than the player count: with 3 players loop_point is 2, so scores are
        // added at index 1, then 0, and the next SetLoopPoint reaches 0 and ends.
        loop_point = PlayerInterface.GetPlayerNumbers() - 1;
        animator.enabled = true;
    }

    private void SetScoreObject()
    {
        for (int player_count = 0; player_count < PlayerInterface.GetPlayerNumbers(); player_count++)
        {
            // Panels are made once; each name match adds to its list, so the index means the
            // player.
            GameObject item = Instantiate(Score_object, gameObject.transform);
            Score_objects.Add(item);

            //生成したオブジェクトの子要素を全て探し出す
            foreach (Transform item_child in item.transform)
            {
                //点数
                if (item_child.gameObject.name == "score result Text")
                {
                    Score_Texts.Add(item_child.gameObject.GetComponent<TMP_Text>());
                }

                //獲得した勝利数
                if (item_child.gameObject.name == "win result Text")
                {
                    Win_Texts.Add(item_child.gameObject.GetComponent<TMP_Text>());
                }

                //勝利時のアニメーション
                if (item_child.gameObject.name == "score Animation Image")
                {
                    Win_Animation_object.Add(item_child.gameObject);
                    Win_Animation_animator.Add(item_child.gameObject.GetComponent<Animator>());
                }
            }

            item.GetComponent<UnityEngine.UI.Image>().color = PlayerInterface.GetPlayerColor(player_count);
            item.transform.localPosition = ScoreInterface.GetUINumbersPositionHorizon(item, player_count, PlayerInterface.GetPlayerNumbers());
        }
    }

    
    public void SetRoundFirstText()
    {
        AudioInterface.SetUiClip(audioSource, "End", 0.8f);
        Round_text.text = TextInterface.GetStringRoundText() + "Result";
        Round_sub_text.text = TextInterface.GetSubStringRoundGoalText();
        bool_random_text = true;

        //勝利画像の検査
        SetWinText();
        //アニメーションをリセットする
        SetCloseAnimation();
    }
    public void SetRoundSecondText()
    {
        AudioInterface.SetUiClip(audioSource, "Count", 0.8f);

        bool_random_text = false;

        //点数がバっと出てくる
        SetScoreText();

        //勝利画像の検査
        SetWinText();

        //アニメーションのセット
        SetOpenAnimation();
    }
    private void SetRoundScorePlusAndSound()
    {
        // Uses loop_point - 1, the same index SetOpenAnimation uses to read the winner list.
        ScoreInterface.SetBattleWinScorePlus(loop_point - 1);

        AudioInterface.SetUiClip(audioSource, "Go", 0.8f);
    }
    public void SetRoundThirdText()
    {
        SetRoundScorePlusAndSound();

        //点数検査
        SetScoreText();
        //勝利画像の検査
        SetWinText();
    }

    //点数ランダム
    private void SetScoreRandomText()
    {
        for (int player_count = 0; player_count < PlayerInterface.GetPlayerNumbers(); player_count++)
        {
            // Any value from 0 to 99.9, shown with one decimal.
            Score_Texts[player_count].text = UnityEngine.Random.Range(0f, 99.9f).ToString("N1");
        }
    }
    //画像の生成
    private void SetOpenAnimation()
    {
        foreach (int m in ScoreInterface.GetBattleWinnerList(loop_point - 1))
        {
            Win_Animation_object[m].SetActive(true);
            // Replays from the start each time, even if the image was already active.
            Win_Animation_animator[m].Play("score Animation Image", 0, 0f);
        }
    }
    //画像の消去
    private void SetCloseAnimation()
    {
        // Hides every win image before the next reveal, not only the winners' images.
        foreach (GameObject item in Win_Animation_object)
        {
            item.SetActive(false);
        }
    }

    //随時スコアセット
    private void SetScoreText()
    {
        for (int player_count = 0; player_count < PlayerInterface.GetPlayerNumbers(); player_count++)
        {
            Score_Texts[player_count].text = TextInterface.GetStringScoreText(player_count);
        }
    }
    //随時スコアセット
    private void SetWinText()
    {
        for (int player_count = 0; player_count < PlayerInterface.GetPlayerNumbers(); player_count++)
        {
            Win_Texts[player_count].text = TextInterface.GetStringWinText(player_count);
        }
    }

    //ランダムの数値を表示する
    private void LateUpdate()
    {
        if (bool_random_text)
        {
            SetScoreRandomText();
        }
    }

    //ループ終了
    public void SetLoopPoint()
    {
        loop_point -= 1;

        //0になるまで回転
        if (loop_point > 0)
        {
            // Sets the trigger and also jumps straight to the second state at time 0.
            animator.SetTrigger("seccond");
            animator.Play("Round_object_seccond", 0, 0f);
        }
        //ループ回数を超えてしまったら終わり
        else
        {
            animator.SetTrigger("end");
        }
    }
    public void SetLoopEnd()
    {
        // Undoes the timeScale of 0 set in OnEnable before the round end check.
        Time.timeScale = 1f;
        ScoreInterface.SetBattleRoundEndCheck();
        gameObject.SetActive(false);
    }
}
