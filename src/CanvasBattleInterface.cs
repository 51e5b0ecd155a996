/*
 * Drives the battle canvas from the current play mode: it prepares the score display at scene
 * start, counts play time and refreshes the damage sliders every frame. Start runs OnOpening once,
 * which resets the score and spawns extra child canvases for Tutorial, Collection and the survival
 * modes. FixedUpdate advances now_play_time and the on-screen clock, and Update chooses which
 * slider refresh applies. The round methods restart the clock.
 */
using UnityEngine;
using TMPro;
public class CanvasBattleInterface : MonoBehaviour
{
    [SerializeField]
    GameObject TutorialObject;
    [SerializeField]
    GameObject CollectionObject;
    /// <summary>
    /// Assigned only by OnOpening in Collection mode, the only mode whose SetTime branch reads it.
    /// </summary>
    Canvas_UI_Collection Canvas_UI_collection;
    [SerializeField]
    GameObject StutasCanvas;
    [SerializeField]
    Canvas_UI_Score canvas_UI_Score;
    [SerializeField]
    Canvas_UI_Time Canvas_UI_Time;
    /// <summary>
    /// Seconds counted in fixed steps; OnOpening and both round methods reset it to zero.
    /// </summary>
    float now_play_time;

    private void Start()
    {
        OnOpening();
    }

    private void FixedUpdate()
    {
        SetTime();
    }

    private void Update()
    {
        SetSliderTime();
    }

    void SetTime()
    {
        // Runs in FixedUpdate, where Time.deltaTime is the fixed timestep. Tutorial, SurvivalShop
        // and SurvivalEnding do not count time.
        switch (PlayerInterface.GetPlayMode())
        {
            // Story and Survival run the same branch: they count while the battle is playing and
            // request the story pre-finish once the life status check passes.
            case PlayerInterface.NOW_MODE.Story:
                if (ScoreInterface.IsBattlePlayingNow())
                {
                    now_play_time += Time.deltaTime;
                    Canvas_UI_Time.SetTimeMessage(now_play_time);
                    if (ScoreInterface.IsStoryLifeStatus())
                    {
                        ScoreInterface.SetStoryPreFinish();
                    }
                }
                break;
            case PlayerInterface.NOW_MODE.Collection:
                // Collection has no clock; it only forwards a pause with the exit input and the
                // selected panel.
                if (PlayerInterface.IsReadyPause())
                {
                    ScoreInterface.SetPause(NewControllInterface.IsGetExitNumber(), Canvas_UI_collection.GetSelectpanel());
                }
                break;
            case PlayerInterface.NOW_MODE.Survival:
                if (ScoreInterface.IsBattlePlayingNow())
                {
                    now_play_time += Time.deltaTime;
                    Canvas_UI_Time.SetTimeMessage(now_play_time);
                    if (ScoreInterface.IsStoryLifeStatus())
                    {
                        ScoreInterface.SetStoryPreFinish();
                    }
                }
                break;
            case PlayerInterface.NOW_MODE.Battle:
            case PlayerInterface.NOW_MODE.Ending:
                // The limit is checked before adding, so the clock can pass it by one step. With a
                // 60 limit, 59.99 counted and a 0.02 step, it reaches 60.01 and then stops.
                if (ScoreInterface.IsBattlePlayingNow() && now_play_time <= ScoreInterface.GetFloatBattleTimeLimit())
                {
                    now_play_time += Time.deltaTime;
                    Canvas_UI_Time.SetTimeMessage(now_play_time);
                }
                break;
        }
    }

    public void SetSliderTime()
    {
        switch (PlayerInterface.GetPlayMode())
        {
            case PlayerInterface.NOW_MODE.Battle:
                // Near the time limit the blind slider replaces the normal one.
                if (!ScoreInterface.IsTimeLimitNear(now_play_time))
                {
                    canvas_UI_Score.SetBattleDamageSlider();
                }
                else
                {
                    canvas_UI_Score.SetBattleDamageSliderBlind();
                }
                break;
            case PlayerInterface.NOW_MODE.Story:
            case PlayerInterface.NOW_MODE.Survival:
            case PlayerInterface.NOW_MODE.SurvivalShop:
            case PlayerInterface.NOW_MODE.SurvivalEnding:
                canvas_UI_Score.SetStoryDamageSlider();
                // All four cases use the story slider, and only the survival ones also refresh the
                // earlier survival score.
                if (PlayerInterface.GetPlayMode() == PlayerInterface.NOW_MODE.Survival ||
                    PlayerInterface.GetPlayMode() == PlayerInterface.NOW_MODE.SurvivalShop ||
                    PlayerInterface.GetPlayMode() == PlayerInterface.NOW_MODE.SurvivalEnding)
                {
                    canvas_UI_Score.SetBeforeSurvivalScore();
                }
                break;
            case PlayerInterface.NOW_MODE.Ending:
            case PlayerInterface.NOW_MODE.Tutorial:
            case PlayerInterface.NOW_MODE.Collection:
                canvas_UI_Score.SetBattleDamageSlider();
                break;
        }
    }

    public void OnOpening()
    {
        switch (PlayerInterface.GetPlayMode())
        {
            case PlayerInterface.NOW_MODE.Battle:
            case PlayerInterface.NOW_MODE.Ending:
                canvas_UI_Score.SetBattleDefault();
                ScoreInterface.SetScoreDefault();
                break;
            case PlayerInterface.NOW_MODE.Tutorial:
                canvas_UI_Score.SetBattleDefault();
                ScoreInterface.SetScoreDefault();
                // Spawns the tutorial canvas under this object and initialises it at once.
                Instantiate(TutorialObject, gameObject.transform).GetComponent<CanvasTutorialInterface>().SetDefault();
                break;
            case PlayerInterface.NOW_MODE.Story:
                canvas_UI_Score.SetStoryDefault();
                ScoreInterface.SetScoreDefault();
                break;
            case PlayerInterface.NOW_MODE.Collection:
                canvas_UI_Score.SetBattleDefault();
                ScoreInterface.SetScoreDefault();
                // Keeps the collection canvas component that SetTime's Collection branch needs.
                GameObject canvasUICollectionObj = Instantiate(CollectionObject, gameObject.transform);
                Canvas_UI_collection = canvasUICollectionObj.GetComponent<Canvas_UI_Collection>();
                break;
            case PlayerInterface.NOW_MODE.Survival:
            case PlayerInterface.NOW_MODE.SurvivalShop:
                OnSurvivalOpening();
                break;
            case PlayerInterface.NOW_MODE.SurvivalEnding:
                OnSurvivalOpening();
                break;
        }
        // Runs after every case, including modes not listed, so each opening starts the clock at
        // zero.
        now_play_time = 0f;
    }

    public void OnSurvivalOpening()
    {
        // Resets survival score and shop state, spawns the status canvas as a child, then sets up
        // the story-style score display with the survival score.
        SurvivalStageInterface.SetSurvivalScoreStartDefault();
        SurvivalShopInterface.SetShopStartDefault();
        Instantiate(StutasCanvas, gameObject.transform);
        canvas_UI_Score.SetStoryDefault();
        canvas_UI_Score.SetSurvivalScore();
        ScoreInterface.SetScoreDefault();
    }

    public void OnBattleNewRound()
    {
        now_play_time = 0;
        canvas_UI_Score.SetDefaultBeforeSlider();
    }

    /// <summary>
    /// Unlike OnBattleNewRound, this also calls SetReset on the score UI before clearing the slider
    /// and the clock.
    /// </summary>
    public void OnBattleRound()
    {
        canvas_UI_Score.SetReset();
        canvas_UI_Score.SetDefaultBeforeSlider();
        now_play_time = 0;
    }

    public void OnBattleResult()
    {

    }

    public void OnBattleAllResult()
    {

    }

    public void SetDamageSliderReset()
    {
        canvas_UI_Score.SetDefaultBeforeSlider();
    }
}
