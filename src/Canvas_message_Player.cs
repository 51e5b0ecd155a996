/*
 * Manages a pool of notice objects cloned from message_object under this transform. Start must run
 * first, because it builds the pool. Each open call takes the first inactive clone, adds it to
 * open_message_objects and lets its Canvas_message_text set the text, colour, icons and width. If
 * that makes more than four notices open, the oldest is closed. Every physics step drops at most
 * one closed or destroyed entry and stacks the rest above this object, with the oldest highest.
 * open_message_Dictionary maps a one-time name to its object, so a named notice is not opened
 * again while it is still held.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Canvas_message_Player : MonoBehaviour
{
    //表示オブジェクトの切り替え保存用
    [SerializeField] private GameObject message_object;
    /// <summary>
    /// This is the row height read from this object's rectangle at Start, and it is used as the
    /// vertical spacing between stacked notices.
    /// </summary>
    private float RectTransform_sizeDelta_y;

    //テロップの制限数
    private int message_object_limit = 4;

    //テロップを表示に使って残しておく
    private List<GameObject> message_objects = new List<GameObject>();
    /// <summary>
    /// Maps each pooled object to its component, so later lookups avoid GetComponent.
    /// </summary>
    private Dictionary<GameObject, Canvas_message_text> Canvas_message_texts
        = new Dictionary<GameObject, Canvas_message_text>();

    [SerializeField] private Image message_image;

    //今開いているオブジェクトを格納
    private List<GameObject> open_message_objects = new List<GameObject>();

    //今開いているテロップを辞書型で格納
    private Dictionary<string, GameObject> open_message_Dictionary
        = new Dictionary<string, GameObject>();

    //プラットフォームのテロップ内容を格納
    private string message_string_platform;

    //閉じたテロップの番号
    private int null_number = -1;

    // Start is called before the first frame update
    void Start()
    {
        // Clones copy the template's inactive state, so every pooled object starts inactive, which
        // is what marks a slot as free.
        message_object.SetActive(false);

        RectTransform_sizeDelta_y = this.gameObject.GetComponent<RectTransform>().sizeDelta.y;

        // The pool must exist before any open call, because SetObjectMessage only searches
        // message_objects.
        SetSpawnMessageDefault();
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        SetMessagePosition();
    }

    /// <summary>
    /// テロップの位置を設定する
    /// </summary>
    private void SetMessagePosition()
    {
        // テロップの制限を超えた時NULLを取り除く

        null_number = -1;
        // Only the last closed index is kept, so each call removes at most one stale entry.
        for (int number = 0; number < open_message_objects.Count; number++)
        {
            // もしNULLならば
            if (open_message_objects[number] == null || open_message_objects[number].activeInHierarchy == false)
            {
                null_number = number;

            }

        }

        if (null_number >= 0)
            open_message_objects.Remove(open_message_objects[null_number]);

        for (int number = 0; number < open_message_objects.Count; number++)
        {

            // The y offset is height times (Count − index). With three notices and a height of 50,
            // indices 0, 1 and 2 sit 150, 100 and 50 above this object.
            open_message_objects[number].transform.localPosition
                = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y + RectTransform_sizeDelta_y * (open_message_objects.Count - number), 
                this.transform.localPosition.z);
        }
    }


    /// <summary>
    /// オブジェクト所持テロップ
    /// </summary>
    /// <param name="message"></param>
    /// <param name="ID"></param>
    /// <param name="Arc"></param>
    public void SetOpenMessagePickUpObject(string message, int ID, string Arc)
    {
        // An empty size selects the single-icon layout in Canvas_message_text when Arc is not
        // empty.
        SetSpawnMessageShootingObject(message, ID, Arc,"");
        SetMessagePosition();
    }

    /// <summary>
    /// オブジェクト所持テロップ(軸入り)
    /// </summary>
    /// <param name="message"></param>
    /// <param name="ID"></param>
    /// <param name="Arc"></param>
    /// <param name="size"></param>
    public void SetOpenMessagePickUpObject(string message, int ID, string Arc, string size)
    {
        // A non-empty size selects the two-icon layout, with the second icon looked up from the
        // size.
        SetSpawnMessageShootingObject(message, ID, Arc, size);
        SetMessagePosition();
    }

    /// <summary>
    /// プラットフォームテロップ用
    /// </summary>
    /// <param name="message"></param>
    /// <param name="ID"></param>
    public void SetOpenMessagePlatformObject(string message, int ID, string size, string icon)
    {
        // 固有名詞がないテロップならばStandard関数へ送る
        this.SetOpenMessageStandard(message,ID,"platform",icon,size);
        // メッセージ格納
        this.message_string_platform = message;
    }


    /// <summary>
    /// 一律テロップ用
    /// </summary>
    /// <param name="message"></param>
    /// <param name="ID"></param>
    /// <param name="onetime_name"></param>
    public void SetOpenMessageStandard(string message, int ID,string onetime_name = "",string size = "", string icon = "")
    {
        // テロップが開いていないならば
        if (!open_message_Dictionary.ContainsKey(onetime_name))
        {

            // An empty onetime_name is never stored, so unnamed notices can repeat freely.
            SetSpawnMessageStandard(message, ID, onetime_name, size, icon);

            // ゲームオブジェクト名が重複しないようにした上で、
            // 特定のテロップのオン・オフだけを制御できるようにする ０３１６速報
            if (onetime_name != "") SetObjectToDictionary(open_message_Dictionary, onetime_name, message_check_obj);
        }
        else
        {
            // オブジェクトが閉じられているならば
            if (!open_message_Dictionary[onetime_name].activeInHierarchy)
            {

                // Removing the stale name does not open a notice on this call; the next call with
                // the same name will open one.
                open_message_Dictionary.Remove(onetime_name);
            }

        }

        // Positions are recomputed at once, so a new notice is placed without waiting for the next
        // physics step.
        SetMessagePosition();

    }

    /// <summary>
    /// 投擲オブジェクトの際のスポートオブジェクトの細かい設定
    /// </summary>
    /// <param name="message"></param>
    /// <param name="ID"></param>
    /// <param name="Arc"></param>
    private void SetSpawnMessageShootingObject(string message, int ID, string Arc,string Size = "")
    {
        // オブジェクトのスポーン
        SetObjectMessage(message, ID);

        // 設定の変更
        Canvas_message_texts[message_check_obj].SetTextImage(message, ID, Arc, Size);
    }

    /// <summary>
    /// プラットフォーム・一律告知の際のスポートオブジェクトの細かい設定
    /// </summary>
    /// <param name="message"></param>
    /// <param name="ID"></param>
    /// <param name="Size"></param>
    /// <param name="Arc"></param>
    private void SetSpawnMessageStandard(string message, int ID,string onetime_name = "",  string size = "", string icon = "")

    {
     
        // オブジェクトのスポーン
        SetObjectMessage(message, ID);

        // 設定の変更
        Canvas_message_texts[message_check_obj].SetTextImage(message, ID, icon, size);

    }



    /// <summary>
    /// テロップオブジェクト自体の追加
    /// </summary>
    private void SetSpawnMessageDefault()
    {
        // キャンバスを生成する場所にキャンバスを生成
        for (int number = 0; number < message_object_limit + 1; number++)
        {
            // The pool holds message_object_limit + 1 = 5 clones. When four are open there is
            // still a free slot for the fifth, and the oldest is closed right after.
            message_objects.Add(Instantiate(message_object, this.gameObject.transform));

            // Every clone is expected to carry a Canvas_message_text, because callers index this
            // dictionary with the chosen slot.
            Canvas_message_texts.Add(
            message_objects[number],
                message_objects[number].GetComponent<Canvas_message_text>());

        }
    }



    /// <summary>
    /// This holds the slot chosen by the latest SetObjectMessage, and the spawn methods read it
    /// right after that call.
    /// </summary>
    private GameObject message_check_obj = null;
    private void SetObjectMessage(string message, int ID)
    {

        // The search takes the first inactive clone in pool order, not the one that was closed
        // longest ago.
        message_check_obj = null;
        for (int number = 0; number < message_objects.Count; number++)
        {

            // オブジェクトが閉じているならばそこへ代入
            if (message_objects[number].activeInHierarchy == false)
            {
                message_check_obj = message_objects[number];
                break;

            }

        }

        // A one-time name still held by this closed object no longer blocks its notice.
        foreach (string key in new List<string>(open_message_Dictionary.Keys))
        {
            // The keys were copied into a new list first, so removing entries here does not change
            // the collection being enumerated.
            if (open_message_Dictionary[key] == message_check_obj) open_message_Dictionary.Remove(key);
        }

        // Adding to the end keeps this list in opening order, which the stacking and the
        // close-oldest rule rely on.
        open_message_objects.Add(message_check_obj);

        // 今出ているテロップの数が４つを超えていた時
        if (open_message_objects.Count > message_object_limit)
        {
            // Index 0 is the oldest open notice.
            SetCloseMessage(0);
        }

        // オブジェクトをオンにする
        message_check_obj.SetActive(true);

    }

    /// <summary>
    /// 画面から消す時
    /// </summary>
    public void SetCloseMessageFromAnimator(GameObject message_object)
    {
        // The linear search finds the object's current index, because indices shift as earlier
        // notices close.
        for (int number = 0; number < open_message_objects.Count; number++)
        {

            if (open_message_objects[number] == message_object)
            {
                // If the object is no longer in the list, nothing is closed.
                SetCloseMessage(number);
                // オブジェクトをオフにする
                break;
            }
        }
    }

    /// <summary>
    /// 特定numberを閉じる
    /// </summary>
    public void SetCloseMessage(int number)
    {
        // オブジェクトをオフにする
        open_message_objects[number].SetActive(false);
        // 表示中リストからこのオブジェクトを削除
        open_message_objects.Remove(open_message_objects[number]);
    }

    /// <summary>
    /// Adds the key or overwrites its value, so a name always points to the most recent object.
    /// </summary>
    private void SetObjectToDictionary(Dictionary<string, GameObject> dictionary, string Key, GameObject gameObject)
    {
        if (!dictionary.ContainsKey(Key))
        {
            dictionary.Add(Key, gameObject);
        }
        else
        {
            dictionary[Key] = gameObject;
        }
    }


}
