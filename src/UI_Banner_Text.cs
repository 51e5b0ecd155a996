/*
 * Scrolls a marquee built from this object's child texts. Start stores each child's TMP_Text and
 * RectTransform, places the children side by side by giving them pivot x values 0, 1, 2 and so on,
 * and writes the same banner text into all of them. FixedUpdate then slides every copy and wraps
 * each one around once it passes the end.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UI_Banner_Text : MonoBehaviour
{
    [SerializeField]
    private string selected_button_name;
    private List<TMP_Text> Banner_texts = new List<TMP_Text>();
    private List<RectTransform> Banner_rects = new List<RectTransform>();
    private float banner_text_size_jp = 48;
    private float banner_text_size_eg = 32;
    private float banner_speed = 2f;
    // Start is called before the first frame update
    void Start()
    {
        foreach (Transform banner_text in gameObject.transform)
        {
            //バナーの文字をストック
            Banner_texts.Add(banner_text.gameObject.GetComponent<TMP_Text>());
            //文字の描写の位置を管理するRectTransformをストック
            Banner_rects.Add(banner_text.gameObject.GetComponent<RectTransform>());

        }

        int count = 0;
        //Pivotを左右に振り分ける。
        foreach (RectTransform banner_rect in Banner_rects)
        {
            // With two children the pivots are 0 and 1, which puts the second copy one full width
            // beside the first.
            banner_rect.pivot = new Vector2(count, 0.5f);
            count++;
        }

        SetBannerText();
    }

    /// <summary>
    /// ボタンの状態に合わせて、バナーの長さとテキストを変更する
    /// </summary>
    private void SetBannerText()
    {
        //ストックされたテキストを使用して、文字書き換え
        foreach (TMP_Text Banner_text in Banner_texts)
        {
            Banner_text.text = TextInterface.GetTitleBannerTextName(selected_button_name);
        }

        //テキストから、文字移動の判定のRectTransformを変更
        foreach (RectTransform Banner_rect in Banner_rects)
        {//指定の言語で値を変更してバナーの長さを調整
            // Width is the character count times a per-language size, using the first text for
            // every copy. Ten characters give 480 under jp and 320 otherwise.
            switch (SaveDataInterface.GetStringLanguageKey())
            {
                case ("jp"):
                    Banner_rect.sizeDelta = new Vector2(banner_text_size_jp * Banner_texts[0].text.Length, Banner_rect.sizeDelta.y);
                    break;

                case ("eg"):
                default:
                    Banner_rect.sizeDelta = new Vector2(banner_text_size_eg * Banner_texts[0].text.Length, Banner_rect.sizeDelta.y);
                    break;
            }

        }

    }
    /// <summary>
    /// Each step adds (2 / width) * 2 to pivot x, which is always 4 pixels: 4 / 480 ≈ 0.0083 for a
    /// 480-wide banner. A zero width is skipped, which also avoids dividing by zero.
    /// </summary>
    private void FixedUpdate()
    {
        //バナーを両方を一定速度で動かす。
        SetBannerMove();
    }
    /// <summary>
    /// バナーを横移動させる
    /// </summary>
    private void SetBannerMove()
    {
        //バナーの移動するバーを動かす
        foreach(RectTransform Banner_rect in Banner_rects)
        {
            //hiddenされていてsizeプロパティが初期化されているなら動かしたくない。
            if (Banner_rect.sizeDelta.x != 0)
            {
                //文字数の大きさに合わせて、移動させるスピードを変更する
                Banner_rect.pivot = new Vector2(Banner_rect.pivot.x + (2/ Banner_rect.sizeDelta.x) * banner_speed, 0.5f);
                //左端に移動しきったら、右端のところへ移動する
                if (Banner_rect.pivot.x >= 1)
                {
                    // Wraps to 1 - count, for example -1 with two children, so every copy cycles
                    // over the range from 1 - count up to 1.
                    Banner_rect.pivot = new Vector2(-(Banner_rects.Count) + 1,  0.5f);
                }
            }
        }

    }
}
