/*
 * Plays one pooled hit effect on a UI canvas. SetEffectDefault sets the owner ID, mode, sprite,
 * colour, size and rotation. FixedUpdate then shrinks the image every physics step until its width
 * is at most 0.1, and finally hands the object back to BattlePlayerInterface's pool. Damage and
 * KnockBack sizes scale with damage and shrink on both axes. Laser and Circle shrink only in
 * width. A non-null rect_ marks the effect as running, and SetEffectOff clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;

public class Canvas_player_damage_effect : MonoBehaviour
{

    // playerのIDを格納し、同一オブジェクト検出
    private int effect_id = 0;

    // 親の矩形テーブル
    private RectTransform parent_rect = null;

    // 矩形変形要素の取得
    private RectTransform rect_ = null;

    // Imageコンポネント
    [SerializeField] private Image image;

    //  レーザーのスプライト保存用
    [SerializeField] private Sprite sprite_laser;
    //  円型のスプライト保存用
    [SerializeField] private Sprite sprite_circle;

    // 計算式を割らないために使用
    private float effect_count_math = 0.0001f;

    // イージング関数の速度
    private float effect_count_speed = 1.05f;

    //  ノックバック時のサイズ縦横
    private float effect_KnockBack_size_x = 200;
    /// <summary>
    /// The knockback base size is multiplied by the damage value, so a damage of 0.5 gives 100 ×
    /// 50.
    /// </summary>
    private float effect_KnockBack_size_y = 100;

    // ダメージ時のサイズ縦横
    private float effect_Damage_size_x = 2000;
    /// <summary>
    /// The damage base size is multiplied by the damage value, so a damage of 0.1 gives 200 × 100.
    /// </summary>
    private float effect_Damage_size_y = 1000;

    // レーザーのサイズ縦横
    private float effect_Laser_size_x = 5;
    // レーザーは想定上の最大値で初期化しておく（シーン上でのノイズを減らすため）
    private float effect_Laser_size_y = 19200;
    // サークルのサイズ縦横
    private float effect_Circle_size_x = 1300;
    /// <summary>
    /// The circle size does not depend on damage.
    /// </summary>
    private float effect_Circle_size_y = 1300;
    // 今どういうエフェクトなのか
    BattlePlayerInterface.NOW_EFFECT_MODE play_mode = BattlePlayerInterface.NOW_EFFECT_MODE.Else;

    //　現在のエフェクトサイズを保存しておく
    private float effect_count_size;
    /// <summary>
    /// This grows by a factor of 1.05 every step, starting from 1, so each step shrinks the image
    /// more than the one before.
    /// </summary>
    private float effect_count;


    /// <summary>
    /// This is the rectangle of this object; the one that is resized and rotated is the image's,
    /// fetched into rect_.
    /// </summary>
    void Awake()
    {

        // 矩形変形要素の取得
        parent_rect = GetComponent<RectTransform>();

    }

    /// <summary>
    /// エフェクトの設定（BattlePlayerInterfaceのSetEffectDefault内）
    /// </summary>
    /// <param name="ID"></param>
    /// <param name="damage"></param>
    /// <param name="angle"></param>
    /// <param name="now_mode"></param>
    /// <param name="bullet_sprite"></param>
    public void SetEffectDefault(int ID, float damage, float angle, BattlePlayerInterface.NOW_EFFECT_MODE now_mode, Sprite bullet_sprite = null)
    {

        // The ID selects the colour and decides whether the survival laser calls apply.
        effect_id = ID;

        // 矩形変形要素の取得
        SetEffectDefaultStart();

        // どのエフェクトか

        play_mode = now_mode;

        // レイヤーの優先順位を１つ下げる
        GetComponent<Canvas>().sortingLayerName = "Object";

        // 矩形のピボットをエフェクトに合わせて変更（矩形の誤差に合わせて変更）
         rect_.pivot = new Vector2(0.5f, 0.5f);
        

        // 1:ダメージ時だけの処理
        if (play_mode == BattlePlayerInterface.NOW_EFFECT_MODE.Damage)
        {
            // A damage of 0.1 gives 2000 × 0.1 by 1000 × 0.1, that is 200 × 100.
            rect_.sizeDelta = new Vector2(effect_Damage_size_x * damage, effect_Damage_size_y * damage);

            SetDamageEffectDefault(bullet_sprite);

            // 2:レーザーの場合
        }
        else if (play_mode == BattlePlayerInterface.NOW_EFFECT_MODE.Laser)
        {
            // The width grows with the square of damage: a damage of 0.3 gives 5 × 3 × 3 = 45
            // wide, and the height stays at 19200.
            rect_.sizeDelta = new Vector2(effect_Laser_size_x * (damage * 10) * (damage * 10), effect_Laser_size_y);

            // For a non-enemy laser in survival mode this also turns the survival attack effect
            // on; FixedUpdate makes the matching off call when the laser has shrunk away.
            SetLaserEffectDefault();
            // 3:円の場合
        }
        else if (play_mode == BattlePlayerInterface.NOW_EFFECT_MODE.Circle)
        {
            rect_.sizeDelta = new Vector2(effect_Circle_size_x, effect_Circle_size_y);

            SetCircleEffectDefault();
        }
        // 4:敵の投擲を受けた際
        else if (play_mode == BattlePlayerInterface.NOW_EFFECT_MODE.KnockBack)
        {
            rect_.sizeDelta = new Vector2(effect_KnockBack_size_x * damage, effect_KnockBack_size_y * damage);

            SetKnockBackEffectDefault(bullet_sprite);
        }

        // This reads the width just set, so every mode needs its size assigned before this call.
        SetEffectDefaultEnd(angle);

    }



    private void OnDisable()
    {
        // The ID is cleared while the object waits in the pool; SetEffectDefault sets a new one on
        // reuse.
        effect_id = -1;
    }

    /// <summary>
    /// 初期化設定
    /// </summary>
    private void SetEffectDefaultStart()
    {

        // The image rectangle is fetched again after SetEffectOff cleared it, which is also what
        // restarts FixedUpdate.
        if (rect_ == null)
        {

            // 矩形変形要素の取得
            rect_ = image.gameObject.GetComponent<RectTransform>();
        }
    }

    /// <summary>
    /// ダメージエフェクトの場合
    /// </summary>
    private void SetDamageEffectDefault(Sprite bullet_sprite)
    {
        // イメージには形を決定したスプライトを適用
        image.sprite = bullet_sprite;
        // 色はプレイヤー色調
        image.color = PlayerInterface.GetPlayerColorBackArufa(effect_id);

    }


    /// <summary>
    /// レーザーエフェクトの場合
    /// </summary>
    private void SetLaserEffectDefault()
    {

        // イメージにはレーザーのスプライトを適用
        image.sprite = sprite_laser;
        // 色はプレイヤー色調
        image.color = PlayerInterface.GetPlayerColorPlusArufa(effect_id, 0.7f);

        // サバイバルの場合の特別処理
        if (PlayerInterface.IsPlaySurvivalMode() && PlayerInterface.IsEnemyId(effect_id) == false)
        {
            // サバイバルにおけるレーザー攻撃追加
            SurvivalStageInterface.SetSurvivalAttackEffectOn();

        }
    }

    /// <summary>
    /// サークルエフェクトの場合
    /// </summary>
    private void SetCircleEffectDefault()
    {
        // イメージにはサークルのスプライトを適用
        image.sprite = sprite_circle;
        // 色はプレイヤー色調
        image.color = PlayerInterface.GetPlayerColorPlusArufa(effect_id, 0.7f);

    }

    /// <summary>
    /// ノックバックエフェクトの場合
    /// </summary>
    private void SetKnockBackEffectDefault(Sprite bullet_sprite)
    {

        // イメージには形を決定したスプライトを適用
        image.sprite = bullet_sprite;
        // 色はプレイヤー色調
        image.color = PlayerInterface.GetPlayerColorBackArufa(effect_id);
    }


    /// <summary>
    /// 共通設定
    /// </summary>
    /// <param name="angle"></param>
    private void SetEffectDefaultEnd( float angle)
    {

        // 徐々に小さくするための時間
        effect_count_size = rect_.sizeDelta.x;
        // Each step removes start width × effect_count × 0.0001. Since the steps add up to 0.0001
        // × 21 × (1.05^n − 1) of the start width, the width runs out after about 127 steps
        // whatever its starting size.
        effect_count = 1;

        // 回転
        rect_.eulerAngles
           = new Vector3(rect_.eulerAngles.x, rect_.eulerAngles.y, angle);
    }


    void FixedUpdate()
    {

        // フレームレート依存しないような処理
        if (rect_ != null)
        {

            // The growth is applied once per physics step, so the duration is counted in steps,
            // not seconds.
            effect_count *= effect_count_speed;

            if (play_mode == BattlePlayerInterface.NOW_EFFECT_MODE.Damage ||
                play_mode == BattlePlayerInterface.NOW_EFFECT_MODE.KnockBack)
            {
                // The 0.1 threshold ends the effect once the width has shrunk to nearly nothing;
                // the last step may leave it slightly negative.
                if (rect_.sizeDelta.x > 0.1f)
                {
                    // 縮小する
                    SetScaleDown();

                }
                else
                {
                    // Damage and KnockBack end here without any survival call.
                    SetEffectOff();
                }

            }
            else if(play_mode == BattlePlayerInterface.NOW_EFFECT_MODE.Laser ||
                play_mode == BattlePlayerInterface.NOW_EFFECT_MODE.Circle)
            {
                // Laser and Circle only shrink in width, so the long laser height stays the same
                // until the effect ends.
                if (rect_.sizeDelta.x > 0.1f)
                {
                    // Xだけ縮小する
                    SetLaserScaleDown();

                }
                else
                {
                    // サバイバルの場合の特別処理
                    if (PlayerInterface.IsPlaySurvivalMode() && PlayerInterface.IsEnemyId(effect_id) == false
                        && play_mode == BattlePlayerInterface.NOW_EFFECT_MODE.Laser)
                    {
                        //  サバイバルにおけるレーザー攻撃終了
                        SurvivalStageInterface.SetSurvivalAttackEffectOff();
                    }

                    // This is reached once the width is 0.1 or less, after any survival-mode off
                    // call for a laser.
                    SetEffectOff();

                }
            }



        }
    }


    /// <summary>
    /// サイズを小さくする
    /// </summary>
    private void SetScaleDown()
    {
        // Both axes lose the same amount, which is based on the start width. Only the height is
        // clamped at 0, because the width check ends the effect.
        rect_.sizeDelta = new Vector2(rect_.sizeDelta.x - effect_count_size * effect_count * effect_count_math,
        Mathf.Max(0f, rect_.sizeDelta.y - effect_count_size * effect_count * effect_count_math));
    }

    /// <summary>
    /// サイズを小さくする
    /// </summary>
    private void SetLaserScaleDown()
    {
        // The height is left untouched, so only the width is reduced.
        rect_.sizeDelta = new Vector2(rect_.sizeDelta.x - effect_count_size * effect_count * effect_count_math,
        rect_.sizeDelta.y);
    }

    /// <summary>
    /// エフェクトを非表示にする
    /// </summary>
    private void SetEffectOff()
    {
        // プールにオフっていく
        BattlePlayerInterface.SetEffectCanvasOff(this.gameObject,BattlePlayerInterface.DamageEffects);

        // A null rect_ stops FixedUpdate from touching this object while it sits in the pool.
        rect_ = null;
        play_mode = BattlePlayerInterface.NOW_EFFECT_MODE.Else;
    }

}
