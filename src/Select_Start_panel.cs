/*
 * Runs the title screen: Awake takes the MainSelectInterface from the same object and shows the
 * version, Start updates save data, picks the title sprite and saves the chosen language, and
 * SetStartGame moves on to a first-run scene or the select scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class Select_Start_panel : MonoBehaviour
{
    //インターフェイス
    private MainSelectInterface select_interface;

    //画像オブジェクト
    [SerializeField]
    private Button nabi_image;

    //バージョンテキスト
    [SerializeField]
    private Text ver_text;

    //プレイ媒体テキスト
    [SerializeField]
    private Text PlayPlatform_text;

    //スタートテキスト
    [SerializeField]
    private Text start_text;

    [SerializeField]
    private Image title_image;

    [SerializeField]
    private Sprite jp_image;

    [SerializeField]
    private Sprite eg_image;

    private void Awake()
    {
        //インターフェイスを取得
        select_interface = transform.gameObject.GetComponent<MainSelectInterface>();
        ver_text.text = TextInterface.GetVertionString();
    }

    // Start is called before the first frame update
    private void Start()
    {
        SetUpdateData();

        // Each call rereads the saved language; any value other than eg shows jp_image.
        if (GetLanguageString() == "eg")
        {
            title_image.sprite = eg_image;
        }
        else
        {
            title_image.sprite = jp_image;
        }

        //初起動時に言語を設定
        SaveDataInterface.SaveStringConfigData("Language", GetLanguageString());

        //テキスト変換
        start_text.text = TextInterface.GetTitleSceneTextName("Title_start");
    }

    //固定Update
    private void FixedUpdate()
    {
        // Refreshed every fixed frame, so a change in play mode shows without reopening the
        // screen.
        PlayPlatform_text.text = TextInterface.GetPlayPlatformModeString();
    }

    //更新データ用の関数群
    private void SetUpdateData()
    {
        SaveDataInterface.SetUpdateData();
    }

    //設定データから言語を取得、未設定ならシステム言語から決める
    private string GetLanguageString()
    {
        //nullチェック
        if (SaveDataInterface.LoadStringConfigData("Language") == "")
        {
            // Only a Japanese system language gives jp, any other gives eg; Start then saves the
            // result, so later runs read it back instead.
            if (Application.systemLanguage == SystemLanguage.Japanese)
            {
                return "jp";
            }
            else
            {
                return "eg";
            }
        }
        else
        {
            // A stored value is returned as is, even if it is neither jp nor eg.
            return SaveDataInterface.LoadStringConfigData("Language");
        }
    }

    //最初の画面から遷移するスタート制御
    public void SetStartGame()
    {
        //プレイしたかをチェック(プレイしていなければ言語を先に策定する。)
        if (!SaveDataInterface.IsPlayFirst())
        {
            // The next scene is named first because SetSceneChange, called next, uses the scene
            // set here.
            select_interface.SetChangeNextScean("FIRST_SCEAN");
        }
        else
        {
            select_interface.SetChangeNextScean("SELECT_SCEAN");
        }

        //シーンを切り替え
        select_interface.SetSceneChange(null);

        //サウンド動作
        select_interface.SetSoundSubmit();
    }
}
