/*
 * Drives one window of a select menu. It reads a MainSelectInterface from the root object,
 * restores which button is selected when the window is enabled, and moves between windows by
 * activating a target and hiding itself or a chosen object. Each fixed frame, while the interface
 * allows a repeat sound and IsFirst is false, a back press opens back_to_object. An instance that
 * starts with IsFirst true instead sets its default button once and clears the flag, so later
 * enables restore the last stored button.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//最初の選択ボタン用スクリプト
public class Select_First_button : MonoBehaviour
{
    //インターフェイス
    private MainSelectInterface select_interface;

    //現状最初に選択される予定のボタン
    [SerializeField]
    private Button opening_button;

    //START文字を出したいとき。あとはnullで
    [SerializeField]
    private Text Start_text;

    //最初の列かどうかを図る
    [SerializeField]
    private bool IsFirst;

    //最後に選択されたボタン
    private Button lastButton;

    //戻るボタンの取得先のオブジェクト
    [SerializeField]
    private GameObject back_to_object;

    //非アクティブにするオブジェクト
    [SerializeField]
    private GameObject back_to_not_enable_object;

    /// <summary>
    /// The interface is fetched in Awake because Awake runs before OnEnable, which already uses it
    /// when IsFirst is false.
    /// </summary>
    private void Awake()
    {
        //インターフェイス確保
        SetStartInterface();
    }

    // Start is called before the first frame update
    private void Start()
    {
        //Start_textがnullではないとき
        if (Start_text != null)
        {
            //Start_textの文章を置き換える
            Start_text.text = TextInterface.GetTitleSceneTextName("Start_Text");
        }
    }

    private void FixedUpdate()
    {
        //繰り返し音ができるかつ最初の列ではないなら
        if (select_interface.IsOnceRepeatSound() && !IsFirst)
        {
            //戻るキーが押されているとき
            if (select_interface.IsBack())
            {
                //戻る処理を実装
                if (back_to_object)
                {
                    // back_to_object goes through Unity's object truth test, so an unassigned or
                    // destroyed target skips going back.
                    SetBackButton(back_to_object);
                }
            }
        }
        //最初の列なら戻るキーを設定する
        else
        {
            if (IsFirst)
            {
                // Runs on the first fixed frame whether or not a repeat sound is allowed, because
                // IsFirst is still true; clearing the flag next makes this one-shot and hands
                // later frames to the back-key branch.
                SetBackDefaultButton();
                IsFirst = false;
            }
        }
    }

    //インターフェイスを取得
    private void SetStartInterface()
    {
        //インターフェイスのコンポーネント絡め
        select_interface = transform.root.gameObject.GetComponent<MainSelectInterface>();
    }

    //OnEnable時に戻るボタンの指定
    private void OnEnable()
    {
        //最初の起動でないなら前に選ばれていたボタンを設定する
        if (!IsFirst)
        {
            // For a window that is not the first, this re-selects the last stored button, or
            // opening_button if none was stored.
            SetBackDefaultButton();
        }
    }

    //指定したボタンを有効化して現在のゲームオブジェクトを無効化
    public void SetNextButton(GameObject next_window)
    {
        //インターフェイスの確保
        SetStartInterface();

        //サウンド動作
        select_interface.SetSoundSubmit();

        //次のオブジェクトを起動
        next_window.SetActive(true);

        //現在のWindowを無効化
        gameObject.SetActive(false);
    }

    //唯一のデフォルトに設定
    public void SetBackDefaultButton()
    {
        //前回のボタンがnullではないとき
        if (lastButton != null)
        {
            //前回のボタンを設定する
            select_interface.SetButtonSelectedDefault(lastButton);
        }
        //nullのとき唯一のデフォルトボタンを指定する
        else
        {
            //唯一のデフォルトボタンを指定する
            select_interface.SetButtonSelectedDefault(opening_button);
        }
    }

    //前回のボタンがnullではないときの前回のボタンを設定する
    public void SetLastButton(Button def_button)
    {
        // Only stores the button; it takes effect the next time SetBackDefaultButton runs, such as
        // on the next enable.
        lastButton = def_button;
    }

    //戻るキーでの制御。指定したボタンを有効化して現在のゲームオブジェクトを無効化
    public void SetBackButton(GameObject next_window)
    {
        //サウンド動作
        select_interface.SetSoundCansel();

        //次のオブジェクトを起動
        next_window.SetActive(true);

        //現在のWindowを無効化
        if (back_to_not_enable_object != null)
        {
            // When set, this object is hidden instead of the current one, so the window that
            // closes can differ from the object holding this script.
            back_to_not_enable_object.SetActive(false);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    //戻るキーでの制御。指定なしでも操作可能にする
    public void SetBackButton()
    {
        // Lets callers with no argument, such as a UI event binding, go back to the serialized
        // back_to_object.
        SetBackButton(back_to_object);
    }

    //何もSELECTされていない状態に
    public void SetNullButton()
    {
        //サウンド動作
        select_interface.SetSoundSubmit();

        //デフォルトボタンを白紙に
        select_interface.SetButtonSelectedDefault(null);
    }
}
