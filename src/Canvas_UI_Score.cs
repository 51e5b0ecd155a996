/*
 * Draws the per-player damage sliders, their trailing after-image bars, the damage pop-up texts
 * and the Survival score line. Awake collects the named children of each slider. Then
 * SetBattleDefault or SetStoryDefault must run to append the per-slot lists (rects, stored damage,
 * hold timers, percents) that every later update indexes into. Each update compares the stored
 * damage with ScoreInterface, stretches the after-image over the new loss, holds it for a
 * countdown, and then lets ScoreInterface move it back. ScoreInterface does the layout maths,
 * while this class keeps the per-slot state and the order of calls.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class Canvas_UI_Score : MonoBehaviour
{
    // 宣言：ライフスライダーと奥のイメージ
    [SerializeField] private Image blind_image;
    [SerializeField] private Text story_text;  // バトルの奥の透明ゲージ
    /// <summary>
    /// SetDefaultForeachFirst appends to this list for enabled slots only. Enabled slots are always
    /// the leading indexes, so index i here matches slider i.
    /// </summary>
    private List<RectTransform> damage_Sliders_rect = new List<RectTransform>();
    /// <summary>
    /// Slider images in slot order. Each one needs children named exactly "Damage_before_Image",
    /// "Damage Text" and "winner Text" so that Awake's lists line up with it by index.
    /// </summary>
    [SerializeField] private List<Image> damage_Sliders;

    // 宣言：スライダーの初期の長さ
    private float slider_default_rect_size_x;
    private float slider_default_rect_size_y;

    /// <summary>
    /// Filled in Awake in slider order, one entry for each matching child.
    /// </summary>
    private List<TMP_Text> damage_texts = new List<TMP_Text>();
    private List<TMP_Text> winner_texts = new List<TMP_Text>();

    // 演出用
    private List<Image> before_damage_images = new List<Image>();
    private List<RectTransform> before_Sliders_rect = new List<RectTransform>();

    // 前に受けていたダメージの記録
    private List<float> before_damages_float = new List<float>();
    /// <summary>
    /// Damage total at the last update. A difference from ScoreInterface.GetDamageAllValue triggers
    /// the Battle re-layout and the after-image changes.
    /// </summary>
    private float before_damages_ALL = 0;
    private List<float> before_persents = new List<float>();
    /// <summary>
    /// Per-slot time left before the after-image starts moving back. It is set to 3 whenever that
    /// slot's damage changes.
    /// </summary>
    private List<float> before_damages_time = new List<float>();
    // 残リミットまでの時間
    private float time_before_damages_limit = 3f;
    private float Smooth_speed = 0.2f;


    // リザルト
    [SerializeField] private GameObject Result_object;
    private TMP_Text Result_text;

    /// <summary>
    /// Slot counter for the default loops. SetDefaultForeachFirst and SetDefaultForeachSeccond read
    /// this field rather than a parameter, so it must equal the index of the slider being
    /// processed.
    /// </summary>
    private int Default_number;

    /// <summary>
    /// Displayed Survival score. It climbs toward the real score by text_score_up_speed on each
    /// SetBeforeSurvivalScore call.
    /// </summary>
    private double before_Survival_score_All = 0;
    private double before_Survival_score_parts = 0;
    private int before_Survival_combo;

    /// <summary>
    /// Example: with a real score of 250, successive calls show 100, then 200, and then snap to
    /// 250.
    /// </summary>
    private float text_score_up_speed = 100f;

    /*引数/返り値なし
	★機能:コンポーネントの設定
    */
    void Awake()
    {
        // スライダーの子を指定
        foreach (Image damage_slider in damage_Sliders)
        {
            // damage_sliderの子を指定
            foreach (Transform slider_child in damage_slider.transform)
            {
                // Names must match exactly. A slider missing one of these children shifts every
                // later index in that list.
                if (slider_child.name == "Damage_before_Image")
                    before_damage_images.Add(slider_child.GetComponent<Image>());
                if (slider_child.name == "Damage Text")
                    damage_texts.Add(slider_child.GetComponent<TMP_Text>());
                if (slider_child.name == "winner Text")
                    winner_texts.Add(slider_child.GetComponent<TMP_Text>());
            }
        }
    }

    /*引数/返り値なし
	★機能:初期化時の構築
    */
    void Start()
    {
        
    }

    /*引数/返り値なし
	★機能:終了時の更新
	★備考:初期設定入ったあとに通る
    */
    void LateUpdate()
    {
    }

    /*引数/返り値なし
	★機能:合図して初期化時に場合を指定する構築
    */
    public void SetReset()
    {
        // 各プレイヤーの勝利表記を設定
        for (int i = 0; i < PlayerInterface.GetPlayerNumbers(); i++)
        {
            // Indexes winner_texts once per player, so there must be at least as many sliders as
            // players.
            winner_texts[i].text = TextInterface.GetStringWinText(i);
        }
    }

    /*引数/返り値なし
	★機能:UIスライダーの初期ステートを設定①
	//現行指定: 横Width：2325 縦Height:150 現行
	//   指定: 横Width：2325 縦Height:150
	//完了後指定: 横Width：6250～1730 縦Height:400～110
	// サイズバランスが必要なもの
	//   今回なし
    */
    private void SetDefaultFirst()
    {
        // 指定したオブジェクトのスライダーの長さを取得する
        slider_default_rect_size_x = damage_Sliders[0].GetComponent<RectTransform>().rect.width;
        // Only the first slider's size is read, so every slot is laid out from that one default
        // width and height.
        slider_default_rect_size_y = damage_Sliders[0].GetComponent<RectTransform>().rect.height;

        // Starting at 0 lets the default loops number the slots in slider order.
        Default_number = 0;
    }

    /*引数/返り値なし
	★機能:UIスライダーの初期ステートを②Battle
    */
    public void SetBattleDefault()
    {
        // Runs first so that the base size is known and the counter is 0 before the loop.
        SetDefaultFirst();

        // 最初に指定してあるダメージ値を更新する
        before_damages_ALL = ScoreInterface.GetDamageAllValue();


        // 指定した数初期数以上のステート処理を繰り返す
        foreach (Image damage_slider in damage_Sliders)
        {
            // 指定したステート設定
            SetSliderConfig(Default_number, damage_slider, PlayerInterface.GetPlayerNumbers());

            // オブジェクトの色を変更する
            damage_slider.color = PlayerInterface.GetPlayerColor(Default_number);

            // Runs for every slider, enabled or not, clearing its texts and setting text offsets.
            SetDefaultForeachSeccond(damage_slider);

            Default_number += 1;
        }
    }

    /*引数/返り値なし
	★機能:UIスライダーの初期ステートを②Story
    */
    public void SetStoryDefault()
    {
        SetDefaultFirst();


        // 指定した数初期数以上のステート処理を繰り返す
        foreach (Image damage_slider in damage_Sliders)
        {
            // サイズに依存する
            if (Default_number == 0)
            {
                // Slot 0 is the bar that later follows the enemy's remaining life. It is coloured
                // with player-colour index 4 and given left-aligned text.
                SetDefaultForeachFirst(damage_slider);

                // オブジェクトを有効にする
                damage_slider.gameObject.SetActive(true);

                // オブジェクトの色を変更する
                damage_slider.color = PlayerInterface.GetPlayerColorPlusArufa(4,1);

                // 文字の基準位置を変更する
                damage_texts[Default_number].GetComponent<RectTransform>().pivot = new Vector2(0.0f, 0.5f);
                // 文字サイズを変化する
                damage_texts[Default_number].alignment = TextAlignmentOptions.MidlineLeft;

                // The Story layout is placed by ScoreInterface from the slot index and the default
                // height.
                ScoreInterface.SetStorySliderPositionDefault(Default_number, damage_Sliders_rect[Default_number], slider_default_rect_size_y);
                
            }
            else if (Default_number < PlayerInterface.GetPlayerNumbers()+1)
            {
                // Example: with 2 players, slots 1 and 2 show players 0 and 1, and slot 3 onward
                // is disabled.
                int player_number = Default_number - 1;

                SetDefaultForeachFirst(damage_slider);

                // オブジェクトを有効にする
                damage_slider.gameObject.SetActive(true);

                // オブジェクトの色を変更する
                damage_slider.color = PlayerInterface.GetPlayerColor(player_number);

                // 文字の基準位置を変更する
                damage_texts[Default_number].GetComponent<RectTransform>().pivot = new Vector2(0.0f, 0.5f);
                // 文字サイズを変化する
                damage_texts[Default_number].alignment = TextAlignmentOptions.MidlineLeft;

                ScoreInterface.SetStorySliderPositionDefault(Default_number, damage_Sliders_rect[Default_number], slider_default_rect_size_y);
            }
            else
            {
                // オブジェクトを無効にする
                damage_slider.gameObject.SetActive(false);
            }
            // Disabled slots are also cleared and still advance Default_number, so slot numbers
            // keep matching slider order.
            SetDefaultForeachSeccond(damage_slider);

            Default_number += 1;
        }
    }


    /*引数/返り値なし
	★機能:UIスライダーの初期ステートを③
    */
    private void SetSliderConfig(int Default_number, Image damage_slider, int number_limit)
    {
        // 有効化
        if (Default_number < number_limit)
        {
            // Per-slot state is appended only for enabled slots, so the list lengths equal the
            // player count.
            SetDefaultForeachFirst(damage_slider);


            damage_slider.gameObject.SetActive(true);

            // When IsNumberPlayersHarfOver is true, the text is pivoted and aligned to the left.
            // Otherwise it is pivoted and aligned to the right.
            if (PlayerInterface.IsNumberPlayersHarfOver(Default_number))
            {
                damage_texts[Default_number].GetComponent<RectTransform>().pivot = new Vector2(0.0f, 0.5f);
                damage_texts[Default_number].alignment = TextAlignmentOptions.MidlineLeft;
            }
            else
            {
                damage_texts[Default_number].GetComponent<RectTransform>().pivot = new Vector2(1.0f, 0.5f);
                damage_texts[Default_number].alignment = TextAlignmentOptions.MidlineRight;
            }
        }
        // 無効化ため
        else
        {
            damage_slider.gameObject.SetActive(false);
        }
    }

    private void SetDefaultForeachFirst(Image damage_slider)
    {
        before_damages_float.Add(0.0f);
        before_damages_time.Add(time_before_damages_limit);
        before_persents.Add(0.0f);
        damage_Sliders_rect.Add(damage_slider.GetComponent<RectTransform>());

        // Reads the Default_number field to pick the matching after-image, so it must run before
        // the counter advances.
        before_Sliders_rect.Add(before_damage_images[Default_number].GetComponent<RectTransform>());
    }

    private void SetDefaultForeachSeccond(Image damage_slider)
    {
        // 文字の位置を変更する
        damage_texts[Default_number].GetComponent<RectTransform>().offsetMin = new Vector2(10.0f, 0.0f);
        // Insets the text 10 units from both ends of its slider.
        damage_texts[Default_number].GetComponent<RectTransform>().offsetMax = new Vector2(-10.0f, 0.0f);
        // 文字の変更し見えなくする
        damage_texts[Default_number].text = "";
        // 勝利プレイヤー判定の表記を無くす
        winner_texts[Default_number].text = "";
    }

    /*引数/返り値なし
	★機能:UIスライダーのダメージ値を更新する①
	現行指定: 横Width：2500 0～2500
      変更後: 横Width：6000 1700～6250 4300(2100～6400)
    */
    public void SetDefaultBeforeSlider()
    {
        // 反映するダメージの値を更新する
        before_damages_ALL = ScoreInterface.GetDamageAllValue();
        // The number of slots reset depends on the mode: the player count for battle-like modes,
        // the player count plus the enemy slot for Story, and 2 otherwise. Only the battle-like
        // modes also resync the stored damage.
        int limit = 0;

        // プレイモードに合わせてダメージスライダーを指定
        switch (PlayerInterface.GetPlayMode())
        {
            case PlayerInterface.NOW_MODE.Battle:
            case PlayerInterface.NOW_MODE.Ending:
            case PlayerInterface.NOW_MODE.Tutorial:
            case PlayerInterface.NOW_MODE.Collection:
                // ダメージを受け取る回数を指定
                limit = PlayerInterface.GetPlayerNumbers();
                // 前のダメージを最新に
                for (int i = 0; i < limit; i++)
                {
                    // 前のダメージを今のスライダーに適応する
                    before_damages_float[i] = ScoreInterface.GetBattleDamageValue(i);
                }
                break;
            case PlayerInterface.NOW_MODE.Story:
                // ダメージを受け取る回数を指定
                limit = PlayerInterface.GetPlayerNumbers()+1;
                break;
            case PlayerInterface.NOW_MODE.Survival:
            case PlayerInterface.NOW_MODE.SurvivalShop:
            case PlayerInterface.NOW_MODE.SurvivalEnding:
                limit = 2;
                break;
            default:
                limit = 2;
                break;
        }

        // Every index below limit must have been appended by a default pass, or the list lookups
        // here go out of range.
        for (int i = 0; i < limit; i++)
        {
            // Per slot, the bar is positioned first and then the after-image is placed against
            // that bar.
            ScoreInterface.SetSliderPositionValue(i, damage_Sliders_rect[i], slider_default_rect_size_x);
            // BeforeImageの位置とサイズを更新
            ScoreInterface.SetSliderBeforePositionDefault(i, damage_Sliders_rect[i], before_Sliders_rect[i]);
        }
    }


    /*引数/返り値なし
	★機能:UIスライダーのダメージ値を更新する② Battle
	現行指定: 横Width：2500 0～2500
      変更後: 横Width：6000 1680～6400 4320(2100～6420)
    */
    public void SetBattleDamageSlider()
    {
        // Runs the shared update, then hides the blind image if it is shown.
        // SetBattleDamageSliderBlind does the same but shows it.
        SetBattleDamageSliderNow();

        // activeInHierarchy is checked so that SetActive is only called when the state actually
        // changes.
        if(blind_image.gameObject.activeInHierarchy)
            SetSliderBlind(false);
    }

    /*引数/返り値なし
	★機能:UIスライダーのダメージ値を更新する③ StoryBattle
    */
    public void SetBattleDamageSliderBlind()
    {
        // Same shared update as SetBattleDamageSlider, but ends with the blind image shown.
        SetBattleDamageSliderNow();

        // 透明にする
        if (!blind_image.gameObject.activeInHierarchy)
            SetSliderBlind(true);
    }

    /*引数/返り値なし
	★機能:UIスライダーのダメージ値を更新する共通処理
    */
    private void SetBattleDamageSliderNow()
    {
        // ダメージのトータル値が前ラウンドと変化が合った場合、正規化を行う
        if (before_damages_ALL != ScoreInterface.GetDamageAllValue())
        {
            // プレイヤー数を指定
            for (int i = 0; i < PlayerInterface.GetPlayerNumbers(); i++)
            {
                // FIGHT UPリザルトまでの状態を記録
                before_persents[i] = ScoreInterface.GetBattleSliderBeforePersent(damage_Sliders_rect[i], before_Sliders_rect[i]);
                // スライダーのサイズを変更する
                ScoreInterface.SetBattleSliderPositionValue(i, damage_Sliders_rect[i], slider_default_rect_size_x);
                // FIGHT UPリザルトまでのサイズを戻す
                ScoreInterface.SetSliderBeforePositionSort(i, damage_Sliders_rect[i], before_Sliders_rect[i], before_persents[i]);
            }
        }

        // ダメージのトータル値が変化した場合、スライダーを変化
        if (before_damages_ALL != ScoreInterface.GetDamageAllValue())
        {
            // before_damages_ALL is updated only at the end of this method, so this block runs on
            // the same change as the one above. Here, each changed player gets an after-image
            // covering the new minus the stored damage. For example, stored 30 and now 45 passes
            // 15.
            for (int i = 0; i < PlayerInterface.GetPlayerNumbers(); i++)
            {
                // 前のダメージと現時点のダメージが変わったら演出スライダーのサイズ変更
                // かつプレイヤー人数インデックス以外指定しない
                if (before_damages_float[i] != ScoreInterface.GetBattleDamageValue(i))
                {
                    // BeforeImageの位置とサイズを指定
                    // ダメージのFIGHTUPの補填値を現在値から差し引いて補填を潰す
                    ScoreInterface.SetSliderBeforePositionValue(i, damage_Sliders_rect[i], before_Sliders_rect[i], ScoreInterface.GetBattleDamageValue(i) - before_damages_float[i]);
                    // 微妙な残像が残るため値をリセット
                    before_damages_time[i] = time_before_damages_limit;

                    // ダメージ値を更新する
                    before_damages_float[i] = ScoreInterface.GetBattleDamageValue(i);
                }
            }
        }

        // 残像スライダーの動き
        SetBeforeDamageSliderMoving(PlayerInterface.GetPlayerNumbers());


        // 反映するダメージの値を更新する
        before_damages_ALL = ScoreInterface.GetDamageAllValue();
    }

    /// <summary>
    /// Each slot's timer drops by fixedDeltaTime per call. With the 3 s limit and a 0.02 s step,
    /// the after-image holds for 150 calls. After that, ScoreInterface moves it back on each call
    /// until a new hit resets the timer.
    /// </summary>
    private void SetBeforeDamageSliderMoving(int count)
    {
        // 残像スライダーの動き
        for (int i = 0; i < count; i++)
        {
            // 残像スライダー時間が切れたら戻す
            if (before_damages_time[i] < 0)
            {
                // This runs on every call after the timer expires, so the after-image keeps moving
                // until the next damage change refills the timer.
                ScoreInterface.SetBattleSliderBeforePositionMoving(i, damage_Sliders_rect[i], before_Sliders_rect[i]);
            }
            else
            {
                // 残像スライダーを残す時間を減らす
                before_damages_time[i] -= Time.fixedDeltaTime;
            }
        }
    }

    /*引数/返り値なし
	★機能:UIスライダーのダメージ値を更新する③ Story
    */
    public void SetStoryDamageSlider()
    {
        // FIGHT UP
        SetStoryDamageSliderBefore();

        // 標準値設定
        SetStoryDamageSliderAfter();

        // ダメージのスライダー値を操作する
        SetBeforeDamageSliderMoving(damage_Sliders_rect.Count);


        // 反映するダメージの値を更新する
        before_damages_ALL = ScoreInterface.GetDamageAllValue();
    }


    /*引数/返り値なし
	★機能:ストーリーのスライダーの変化情報を更新する。FIGHT UP処理
    */
    private void SetStoryDamageSliderBefore()
    {
        // プレイヤー数を指定
        for (int i = 0; i < damage_Sliders_rect.Count; i++)
        {
            // Both branches do the same steps: save the after-image percentage, resize the bar and
            // its text, then pass the saved percentage back to place the after-image against the
            // resized bar.
            if (i == 0)
            {
                // FIGHT UPリザルトまでの状態を記録
                before_persents[i] = ScoreInterface.GetBattleSliderBeforePersent(damage_Sliders_rect[i], before_Sliders_rect[i]);
                // スライダーのサイズを変更する
                ScoreInterface.SetStorySliderPositionValue(i, damage_Sliders_rect[i], slider_default_rect_size_x);
                // テキストのサイズを変更する
                ScoreInterface.SetSliderTextPositionValue(i, damage_texts[i].rectTransform, slider_default_rect_size_x);
                // FIGHT UPリザルトまでのサイズを戻す
                ScoreInterface.SetSliderBeforePositionSort(i, damage_Sliders_rect[i], before_Sliders_rect[i], before_persents[i]);
            }
            else
            {
                // FIGHT UPリザルトまでの状態を記録
                before_persents[i] = ScoreInterface.GetBattleSliderBeforePersent(damage_Sliders_rect[i], before_Sliders_rect[i]);
                // スライダーのサイズを変更する
                ScoreInterface.SetStorySliderPositionValue(i, damage_Sliders_rect[i], slider_default_rect_size_x);
                // テキストのサイズを変更する
                ScoreInterface.SetSliderTextPositionValue(i, damage_texts[i].rectTransform, slider_default_rect_size_x);
                // FIGHT UPリザルトまでのサイズを戻す
                ScoreInterface.SetSliderBeforePositionSort(i, damage_Sliders_rect[i], before_Sliders_rect[i], before_persents[i]);
            }
        }
    }

    /*引数/返り値なし
	★機能:ストーリーのスライダーの変化情報を更新する。更新用
    */
    private void SetStoryDamageSliderAfter()
    {
        // プレイヤー数を指定
        for (int i = 0; i < damage_Sliders_rect.Count; i++)
        {
            // Slot 0 follows the enemy's remaining life. Every other slot compares against the
            // single GetStoryPlayerRemainLife value.
            if (i == 0)
            {
                // 前のダメージと現時点のダメージが変わったら演出スライダーのサイズ変更
                // かつプレイヤー人数処理
                if (before_damages_float[i] != ScoreInterface.GetStoryEnemyRemainLife())
                {
                    // BeforeImageの位置とサイズを指定
                    ScoreInterface.SetSliderBeforePositionValue(i, damage_Sliders_rect[i], before_Sliders_rect[i], ScoreInterface.GetStoryEnemyRemainLife() - before_damages_float[i]);
                    // 微妙な残像が残るため値をリセット
                    before_damages_float[i] = ScoreInterface.GetStoryEnemyRemainLife();
                    // Restarts the 3 s hold for the enemy's after-image.
                    before_damages_time[i] = time_before_damages_limit;
                }
            }
            else
            {
                // The same remaining-life value is checked for each player slot, so one change
                // updates all player bars in this pass.
                if (before_damages_float[i] != ScoreInterface.GetStoryPlayerRemainLife())
                {
                    // BeforeImageの位置とサイズを指定
                    ScoreInterface.SetSliderBeforePositionValue(i, damage_Sliders_rect[i], before_Sliders_rect[i], ScoreInterface.GetStoryPlayerRemainLife() - before_damages_float[i]);
                    // 微妙な残像が残るため値をリセット
                    before_damages_float[i] = ScoreInterface.GetStoryPlayerRemainLife();
                    // Restarts the 3 s hold for this slot's after-image.
                    before_damages_time[i] = time_before_damages_limit;
                }
            }
        }
    }



    /*引数/返り値なし
	★機能:スライダーの透明化を解除し可視化する。
    */
    public void SetSliderBlind(bool is_on)
    {
        // The blind image is shown in Story battle and hidden in Battle, as chosen by the two
        // public update methods.
        blind_image.gameObject.SetActive(is_on);
    }






    /*引数/返り値なし
	★機能:UIスライダーで発生する文字の変更する。
    */
    public void SetDamageMessage(int player_number, Entity_Bullet_list.Param param, float attack_point)
    {
        // ダメージ値を測定しないならカウント以外の場合文字表記を行う
        if (!ScoreInterface.GetBoolCountdown())
        {
            // アニメーションコンポーネントを加える
            Animator damage_text_animator = damage_texts[player_number].gameObject.GetComponent<Animator>();
            // アニメーションのアクティブになっているか判別する
            damage_text_animator.enabled = true;
            // アニメーターを呼び出し演出させる
            //ダメージ数によっては演出の値を調整する。
            damage_text_animator.Play("Damage Text", 0, 0.0f);

            // FIGHT UPかを判別
            switch (PlayerInterface.GetPlayMode())
            {
                // Story and Survival use the story text format. Survival first stores the score
                // gain and combo count so that GetBeforeSurvivalPlusText can show them.
                // player_number must be a valid slot index.
                case PlayerInterface.NOW_MODE.Story:
                    damage_texts[player_number].text = TextInterface.GetStoryAttackSliderText(param, attack_point);
                    break;
                case PlayerInterface.NOW_MODE.Survival:
                    // コンボ取得数をもとにスコアプラス値を取得する
                    SetBeforeSurvivalParts(attack_point);
                    damage_texts[player_number].text = TextInterface.GetStoryAttackSliderText(param, attack_point);
                    break;
                default:
                    damage_texts[player_number].text = TextInterface.GetBattleAttackSliderText(param, attack_point);
                    break;
            }
        }
    }

    /// <summary>
    /// Advances the displayed score by 100 per call toward the real score while
    /// TimeInterface.IsStoped is false. Once the display reaches or passes the real score, it snaps
    /// to that score and the gain suffix is dropped.
    /// </summary>
    public void SetBeforeSurvivalScore()
    {
        if (before_Survival_score_All < SurvivalStageInterface.GetSurvivalNormalScore() && (!TimeInterface.IsStoped()))
        {

            before_Survival_score_All += text_score_up_speed;

            // スコアを超えないように超えたら正規化する
            if (before_Survival_score_All >= SurvivalStageInterface.GetSurvivalNormalScore())
            {
                SetSurvivalScore();
            }
            else
            {
                // winner_texts[1] holds the Survival score line, so at least two sliders must
                // exist.
                winner_texts[1].text = SurvivalStageInterface.GetSurvivalPlayScoreText(before_Survival_score_All) + GetBeforeSurvivalPlusText();
            }
        }

    }

    /// <summary>
    /// Sets the displayed score to the real score and shows it without the gain suffix.
    /// </summary>
    public void SetSurvivalScore()
    {
        before_Survival_score_All = SurvivalStageInterface.GetSurvivalNormalScore();
        winner_texts[1].text = SurvivalStageInterface.GetSurvivalPlayScoreText(before_Survival_score_All);
    }


    public string GetBeforeSurvivalPlusText()
    {
        // N0 formats with group separators and no decimals, rounding the value. For example,
        // 1234.6 shows as "1,235" in an English culture.
        string text_score = " + " + before_Survival_score_parts.ToString("N0") + "pt";
        // The combo multiplier and count are appended only when the stored combo is above zero.
        if (before_Survival_combo > 0)
        {
            text_score = text_score + " x" + SurvivalStageInterface.GetSurvivalComboPlus(before_Survival_combo) + "(" + before_Survival_combo + "combo)";
        }
        return text_score;
    }

    /// <summary>
    /// Stores the values that the score text's suffix shows until the next hit replaces them.
    /// </summary>
    public void SetBeforeSurvivalParts(float attack_point)
    {
        // コンボ取得数をもとにスコアプラス値を取得する
        before_Survival_score_parts = SurvivalStageInterface.GetSurvivalScorePlus(attack_point);
        before_Survival_combo = SurvivalStageInterface.GetSurvivalAttackEffectCount();
    }

   
}
