/*
 * Declares the tuning constants, pickup limits and the play style enum that player_control's
 * methods read. object_play_style selects which branch FixedUpdate runs.
 */
using UnityEngine;

public partial class player_control : MonoBehaviour
{
    public int playerID = -1;

    // 発射と持ち手を使い分ける猶予時間(長押しで持ち及び発射仕様に切り替わりまでの時間)
    float shot_change_lift_time_limit = 0.25f;

    // 移動のための
    public float flap_power = 20;
    public float scroll_power = 15;
    float velocity_stand_y = 0.3f;

    // プレイヤーが持てる数(Playerにとっては最初から1が潜在声調で変わる)
    int PickUpMaxDefault = 8;
    int PickUpMaxEnemyDefault = 30;

    /// <summary>
    /// Passed to SetLifting and returned by GetIntLiftForceDefault.
    /// </summary>
    int ForceDefault = 4;

    // PickUpで取れる最大値変数
    public int PickUpMax = 8;

    [SerializeField]
    private SpriteRenderer player_spriteRenderer;

    // 現在の操作スタイル
    public NOW_PLAY_STYLE object_play_style;

    public enum NOW_PLAY_STYLE
    {
        PLAYER_STANDARD,
        ENEMY_STANDARD,
        ENEMY_DRONE,
        ENEMY_CHILD,
    }

}
