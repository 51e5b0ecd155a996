/*
 * Fills in one pooled notice for Canvas_message_Player. Awake saves the default rectangle size and
 * text position and finds the player component on the root object. SetTextImage restores those
 * defaults, tints the main image with the player's colour, and picks one of three layouts from
 * icon_name and size_name. It shows only the matching texts and arc images and widens the
 * rectangle to fit the message. When closing, SetCloseMessage hands the object back so the parent
 * can hide it and drop it from its open list.
 */
using UnityEngine;
using UnityEngine.UI;

public class Canvas_message_text : MonoBehaviour
{

    //  キャンバスコントロール保存用
    private Canvas_message_Player canvas_Message;

    //告知の最大文字数
    private int message_limit_jp = 1;

    //メインとなる画像の保存用
    [SerializeField] private Image message_main_image;

    //メインとなるテロップ
    [SerializeField] private Text message_text;

    //投擲オブジェクトのテロップ
    [SerializeField] private Text pick_text;
    /// <summary>
    /// This text is used only in the layout that has both an icon and a size.
    /// </summary>
    [SerializeField] private Text lift_text;

    //軸の変更のサイズの測定のテロップ
    [SerializeField] private Image arc_image_0;
    /// <summary>
    /// This second image shows only in the icon-plus-size layout, with a sprite looked up from the
    /// size name.
    /// </summary>
    [SerializeField] private Image arc_image_1;

    //初期位置のサイズの保存用
    private Vector2 rectTransform_default_size;

    //テキストオブジェクトの初期のローカルポジションを獲得する
    private Vector3 message_default_text_localPosition;

    /// <summary>
    /// The RectTransform must be fetched before its size is saved, which is why the default size is
    /// read last.
    /// </summary>
    void Awake()
    {
        // テキストオブジェクトの初期のローカルポジションを獲得する
        message_default_text_localPosition = message_text.rectTransform.localPosition;

        //初期位置の保存
        message_main_rectTransform = this.GetComponent<RectTransform>();

        //　所属キャンバスコントロールのコンポーネント取得
        canvas_Message = transform.root.gameObject.GetComponent<Canvas_message_Player>();

        // This is the baseline width and height that every later size is computed from.
        rectTransform_default_size = message_main_rectTransform.sizeDelta;

    }

    /// <summary>
    /// The parent deactivates this object and removes it from its open list; if the object is not
    /// listed, nothing happens.
    /// </summary>
    public void SetCloseMessage()
    {
        // アニメーションの終了時にこの関数を実行
        canvas_Message.SetCloseMessageFromAnimator(this.gameObject);
    }

    /// <summary>
    /// オブジェクトの初期位置に戻す
    /// </summary>
    private void SetResetPotision()
    {

        // RectTransformサイズを戻す
        message_main_rectTransform.sizeDelta = rectTransform_default_size;

        //localPositionの補正
        message_text.rectTransform.localPosition = message_default_text_localPosition;
    }

    //　見やすさを改善したRectTransformの要素
    private RectTransform message_main_rectTransform;

    /// <summary>
    /// ここでテロップの画像の色とテキストを決める
    /// </summary>
    /// <param name="message_string"></param>
    /// <param name="ID"></param>
    /// <param name="icon_name"></param>
    /// <param name="size_name"></param>
    public void SetTextImage(string message_string, int ID, string icon_name = null, string size_name = null)
    {
        // Resetting first means a text offset left by an earlier use does not carry over to this
        // one.
        SetResetPotision();

        // The background colour comes from the player ID, so each player's notices share one
        // colour.
        message_main_image.color = PlayerInterface.GetPlayerColor(ID);

        //拾えるオブジェクトのテロップの変更
        if (icon_name == "")
        {
            // An empty icon name selects the pick layout. A null icon is not equal to "" in C#, so
            // it falls through to the icon layouts below.
            arc_image_0.gameObject.SetActive(false);
            arc_image_1.gameObject.SetActive(false);
            pick_text.gameObject.SetActive(true);
            message_text.gameObject.SetActive(false);
            lift_text.gameObject.SetActive(false);

            pick_text.text = message_string;

            // An adjustment of 1 makes this layout one font size narrower than the estimate.
            message_main_rectTransform.sizeDelta = new Vector2(
              GetFloatTextLineX(message_string, 1f), rectTransform_default_size.y);
            return;
        }

        //dasharrow
        if (size_name == "")
        {
            // An icon with an empty size shows one arc image beside the main text, with no width
            // adjustment.
            arc_image_0.gameObject.SetActive(true);
            arc_image_1.gameObject.SetActive(false);
            pick_text.gameObject.SetActive(false);
            lift_text.gameObject.SetActive(false);
            message_text.gameObject.SetActive(true);

            // メッセージの変更
            message_text.text = message_string;


            message_main_rectTransform.sizeDelta = new Vector2(
                GetFloatTextLineX(message_string, 0f), rectTransform_default_size.y);


            // The icon name goes to the arc-image lookup as it is.
            arc_image_0.sprite = PickUpInterface.GetArcImage(icon_name);

        }
        else
        {
            // An icon with a non-empty size shows both arc images and the lift text.
            arc_image_0.gameObject.SetActive(true);
            arc_image_1.gameObject.SetActive(true);
            pick_text.gameObject.SetActive(false);
            message_text.gameObject.SetActive(false);
            lift_text.gameObject.SetActive(true);

            //投げれるオブジェクトのテロップ
            lift_text.text = message_string;

            // テロップサイズ変更
            message_main_rectTransform.sizeDelta = new Vector2(
            GetFloatTextLineX(message_string, -1f), rectTransform_default_size.y);


            arc_image_0.sprite = PickUpInterface.GetArcImage(icon_name);
            // The size icon key is "size_" followed by the size name.
            arc_image_1.sprite = PickUpInterface.GetArcImage("size_" + size_name);
        }
    }


    //　文字列の長さ
    private float size_x = 0;

    /// <summary>
    /// テロップの文字列の補正
    /// </summary>
    /// <param name="message_string"></param>
    /// <returns></returns>
    private float GetFloatTextLineX(string message_string, float message_plus)
    {

        // 使用される文字列を格納
        size_x = 0;

        // 文字列全て取得
        char[] item_array = message_string.ToCharArray();

        // Width is estimated per character: a two-byte character counts one font size and any
        // other counts 0.6 of it. With font size 20, default width 100, two ASCII letters and one
        // two-byte character, the total is 20 + 12 + 12 = 44. The result is 144 with no adjustment
        // and 124 with an adjustment of 1. The main text's font size is used for every layout.
        for (int i = 0; i < item_array.Length; i++)
        {
            // 2バイト文字ならば
            if (TextInterface.IsChar2Byte(item_array[i]))
            {
                // 文字列のサイズ分足す
                size_x += message_text.fontSize;

                // 1バイト文字ならば
            }
            else
            {
                // 文字列のサイズ分足す
                size_x += message_text.fontSize * 0.6f;

            }

        }

        // 固定値サイズを足した積が現在の文字列サイズ
        return rectTransform_default_size.x +  size_x - message_plus * message_text.fontSize;
    }

}
