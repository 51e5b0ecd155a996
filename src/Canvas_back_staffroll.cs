/*
 * Shows staff-roll entries one at a time while a battle is playing or while test_mode is on. Start
 * spreads 60 seconds evenly over the prefabs in text_object and sets a camera animator trigger
 * from the current stage name. Each physics step then counts a timer down. When it runs out, the
 * previous entry is destroyed if still enabled, and the next prefab is spawned as a static body at
 * the matching text_key_position slot. The text is set from text_key plus the entry index. Both
 * arrays are read with the same index, so text_key_position needs at least as many elements as
 * text_object.
 */
using UnityEngine;
/// <summary>
/// スタッフロールキャンバスの制御クラス
/// </summary>
using UnityEngine.UI;
using TMPro;

public class Canvas_back_staffroll : MonoBehaviour
{

    // カメラのアニメーター保存用
    private Animator camera_animator;

    // テストモード有効無効
    [SerializeField] private bool test_mode = false;

    // スタッフロール表示用テキスト
    [SerializeField] private TMP_Text staff_text;

    // 早朝起き時の時テスト用（今は使わない）
    [SerializeField] private Image morning_image;

    // スタッフロールキー（外部と接続して連番が繋がる形）
    [SerializeField] private string text_key;

    // スタッフロール表示用オブジェクト
    [SerializeField] private GameObject[] text_object;

    // 出現したスタッフロールの保存用
    private GameObject spawned_object;

    // スタッフロールの出現位置（タイミング重視微調整）
    [SerializeField] private Vector2[] text_key_position;

    // 番号管理用
    private int now_number = 0;

    // スタッフロールの出現タイミング時間
    private float time_count = 5;

    // 時間カウント用
    private float time = 0;

    // 時間限界用（それっぽく）
    private float time_limit = 0;

    // Start is called before the first frame update
    void Start()
    {
        // 現在表示できるスタッフロール数
        time_count = 60f / text_object.Length;

        // Starting the timer at a full interval delays the first entry by one interval; for
        // example, 12 prefabs give 60 / 12 = 5 seconds each. With an empty array the float
        // division yields infinity, so the timer never runs out.
        time = time_count;

        // カメラのアニメーター
        camera_animator = gameObject.transform.root.gameObject.GetComponent<Animator>();

        // This runs once at start, so the camera trigger is chosen from the stage that is loaded
        // when this object starts.
        SetAnimation();
    }

    void FixedUpdate()
    {
        // フレームレート依存しないような処理
        if (ScoreInterface.IsBattlePlayingNow() || test_mode)
        {
            // Because this runs from FixedUpdate, Time.deltaTime in SetStaffroll is the fixed
            // physics step.
            SetStaffroll();
        }
    }


    // スタッフロールの大まかな処理
    private void SetStaffroll()
    {
        // 時間低下
        if (time > 0) { time -= Time.deltaTime; return; }

        // オブジェクトを全て描き終わるまで
        if (now_number < text_object.Length)
        {
            // すでにオブジェクトが出現している時
            if (PickUpInterface.GetEndrollObjectEnable(spawned_object))
            {
                // 一律で無くなるように設定
                BattlePlayerInterface.GetBulletControlFromDictionary(spawned_object).SetDestroy();
            }

            // オブジェクトを出現
            SetStaffObject();
            // テキスト出現
            SetText();

            // The interval is restarted only after an entry is shown. The early return above then
            // holds off the next entry for one full interval.
            time = time_count;

            // Once this reaches text_object.Length nothing more is spawned, and the last entry is
            // left on screen.
            now_number++;
        }
    }


    // アニメーションの設定
    private void SetAnimation()
    {
        string staffroll_stage_name = TextInterface.GetKeyStageName(SceneManagementInterface.GetStringNowStageName());
        // The stage name is mapped to a key first, and only these two keys select the "allay"
        // trigger.
        if (staffroll_stage_name == "night_allay" || staffroll_stage_name == "night_subway")
        {

            // 明るいステージの時
            camera_animator.SetTrigger("allay");

        }
        else
        {

            // 暗くなるステージの時
            camera_animator.SetTrigger("normal");
        }
    }


    // オブジェクト出現
    private void SetStaffObject()
    {
        // The Vector2 position puts the clone at z = 0, and it keeps the prefab's own rotation.
        spawned_object = Instantiate(text_object[now_number],
            text_key_position[now_number], text_object[now_number].gameObject.transform.rotation);

        // 静的なオブジェクトに変更
        spawned_object.GetComponent<bullet_control>().SetStatic(true);
        // The three setup calls go to the same bullet_control component of the new clone, in this
        // order.
        spawned_object.GetComponent<bullet_control>().SetDefault(false);
        spawned_object.GetComponent<bullet_control>().SetOnStaticBody();

    }


    // テキスト出現
    private void SetText()
    {

        // The lookup key is text_key with the index appended as text, so index 3 with a key ending
        // in "_" reads the entry ending "_3".
        staff_text.text = TextInterface.GetTitleStaffrollTextName(text_key+ now_number);
    }
}
