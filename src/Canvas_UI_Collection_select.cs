/*
 * Plays a sound and passes left/right input to the Canvas_UI_Collection two levels up the
 * hierarchy. SetCollectionSelectMode sets a mode, and that mode decides whether the input changes
 * the stage or the player count. Awake finds the AudioSource on the same object and that
 * grandparent component, so the object must sit as a grandchild of it. Each Update casts the
 * horizontal axis to int and acts only when the result is nonzero and
 * AudioInterface.IsOnceRepeatSound allows it.
 */
using UnityEngine;

public class Canvas_UI_Collection_select : MonoBehaviour
{
    // 状態記録用
    public enum NOW_COLLECTION_SELECT_MODE
    {
        /// <summary>
        /// In NonSelect mode, left/right input still plays the sound, but nothing changes, because
        /// Update's switch has no case for this value.
        /// </summary>
        NonSelect,  // 選択してない場合
        Stage,      // ステージ移行
        Number,     // プレイヤー人数選択
    }


    // 各オブジェクト
    private Canvas_UI_Collection canvas_collection = null;
    // サウンド
    private AudioSource audioSource;

    // 今現在中心にいるオブジェクトの状態
    public Canvas_UI_Collection_select.NOW_COLLECTION_SELECT_MODE collection_now_mode;

    void Awake()
    {
        // オーディオソースを取得
        audioSource = this.gameObject.GetComponent<AudioSource>();
        // Collection開始位置にある親オブジェクトを取得
        canvas_collection = transform.parent.parent.gameObject.GetComponent<Canvas_UI_Collection>();
    }

    // 状態記録用変数のセッター
    public void SetCollectionSelectMode(string new_mode)
    {
        // Matching is exact and case-sensitive on "Number" and "Stage". Any other string,
        // including null, falls to NonSelect.
        switch(new_mode)
        {
            case "Number":
                // プレイヤー数選択なら指定
                collection_now_mode = NOW_COLLECTION_SELECT_MODE.Number;
                break;
            case "Stage":
                // ステージ切り替えなら指定
                collection_now_mode = NOW_COLLECTION_SELECT_MODE.Stage;
                break;
            default:
                // 指定なしなら指定
                collection_now_mode = NOW_COLLECTION_SELECT_MODE.NonSelect;
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // キー入力時効果音を鳴らす
        if (AudioInterface.IsOnceRepeatSound(audioSource)&&(int)NewControllInterface.GetFloatLR()!=0)
        {
            // 左右移動用効果音を発生
            AudioInterface.SetUiClip(audioSource, "Count", 0.8f);
            // モードで左右動作変更
            switch (collection_now_mode)
            {
                // The int cast truncates toward zero. For example, an axis value of 0.6 gives 0
                // and is filtered out above, while 1.0 passes 1 and -1.0 passes -1 as the step
                // direction.
                case NOW_COLLECTION_SELECT_MODE.Stage:
                    // ステージ切り替えならステージ切り替え処理
                    canvas_collection.SetStageChange((int)NewControllInterface.GetFloatLR());
                    break;
                case NOW_COLLECTION_SELECT_MODE.Number:
                    // プレイヤー数切り替えならプレイヤー数切り替え処理
                    canvas_collection.SetNumberChange((int)NewControllInterface.GetFloatLR());
                    break;
            }
        }
    }

    /*引数/返り値なし
	★機能:生成したオブジェクトのパス指定用
    ★性質:操作準備
    */
    public void SetSpawnObject()
    {
    }
}
