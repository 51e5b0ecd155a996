/*
 * Drives the stage-select panel. Each physics step it reads left/right input through the
 * MainSelectInterface on the root object and routes it by the static now_select_mode to change the
 * player count, gimmick, story break number, difficulty or survival count. After a change it
 * refreshes the stage name and comment text, which depend on the next scene reported by
 * SceneManagementInterface and, for story, on main_select_mode. Public setters called from the UI
 * update SceneManagementInterface first, then restart the panel animations and redraw the text and
 * image. Awake must find the interface before FixedUpdate dereferences it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Select_stage_panel : MonoBehaviour
{
    [SerializeField] TMPro.TMP_Text stage_name_text;
    [SerializeField] TMPro.TMP_Text comment_text;
    [SerializeField] GameObject world_select_parent;
    [SerializeField] UnityEngine.UI.Image stage_image;
    [SerializeField] Animator stage_anime_animator;
    /// <summary>
    /// Fetched lazily from stage_image's GameObject the first time SetAnimatorReset runs, then
    /// reused.
    /// </summary>
    Animator stage_image_animator;
    bool Is_select_player_number;
    float float_select_button;
    /// <summary>
    /// FixedUpdate compares this pair and redraws the text when they differ, then copies one into
    /// the other so the redraw runs once per change.
    /// </summary>
    string Stage_keyword;
    string Stage_keyword_;

    /// <summary>
    /// Static, so every panel instance shares one mode; NONE makes IsSelectMode false, which stops
    /// FixedUpdate from reading input at all.
    /// </summary>
    public static NOW_STAGE_SELECT_MODE now_select_mode = NOW_STAGE_SELECT_MODE.NONE;
    public enum NOW_STAGE_SELECT_MODE
    {
        PLAYER_NUMBER,
        GIMMICK,
        STAGE_NUMBER,
        DIFFICULTY,
        SURVIVAL_NUMBER,
        NONE,
    }

    /// <summary>
    /// Chooses which story comment SetTextNextStageStory shows; SetStageListNumber resets it to
    /// BEFORE and entering STAGE_NUMBER mode sets AFTER.
    /// </summary>
    public static NOW_MAIN_SELECT_MODE main_select_mode = NOW_MAIN_SELECT_MODE.BEFORE;
    public enum NOW_MAIN_SELECT_MODE
    {
        BEFORE,
        AFTER,
    }

    private MainSelectInterface select_interface;
    List<GameObject> world_select_panels = new List<GameObject>();


    /// <summary>
    /// Passed unchanged as the second argument of TextInterface.GetStringSelectStoryBeforeScore.
    /// </summary>
    int Stage_limit = 5;

    /// <summary>
    /// Resolves the interface before anything else, then collects the direct children of
    /// world_select_parent in hierarchy order for Start, which Unity runs after Awake.
    /// </summary>
    void Awake()
    {
        SetStartInterface();
        foreach (Transform world_panel in world_select_parent.transform)
        {
            world_select_panels.Add(world_panel.gameObject);
        }
    }

    void Start()
    {
        // In a trial only the first child panel stays active; the comparison is by reference, and
        // with no children the loop body never runs.
        if (PlayerInterface.IsTrial())
        {
            foreach (var item in world_select_panels)
            {
                if (world_select_panels[0] != item)
                {
                    item.SetActive(false);
                }
            }
        }
    }

    private void OnEnable()
    {
    }
    private void SetStartInterface()
    {
        // The null check makes repeat calls cheap, which matters because SetStageListNumber calls
        // this too and may run before Awake. The lookup uses transform.root, so the interface has
        // to sit on the top-level object of this hierarchy.
        if (select_interface == null)
        {
            select_interface = transform.root.gameObject.GetComponent<MainSelectInterface>();
        }
    }

    private void OnDisable()
    {
    }

    void FixedUpdate()
    {
        if (Stage_keyword != Stage_keyword_)
        {
            SetTextStage();
            Stage_keyword = Stage_keyword_;
        }
        
        // Input is read only when IsOnceRepeatSound returns true and a mode other than NONE is
        // active.
        if (select_interface.IsOnceRepeatSound()&& IsSelectMode())
        {
            float_select_button = select_interface.GetFloatLR(IsSelectMode());
            
            // Dead zone: an axis of -0.2 is ignored, while 0.5 or -0.5 moves the selection.
            if (Mathf.Abs(float_select_button) > 0.3f)
            {
                SetMovingSelectMode(float_select_button);
            }
        }
    }

    /// <summary>
    /// Takes mode names as strings, as UI events supply them. Any unknown string, "NONE" included,
    /// falls to default, which disables input and redraws the text. STAGE_NUMBER also switches the
    /// story comment to AFTER.
    /// </summary>
    public void SetSelectMode(string mode_name)
    {
        switch (mode_name)
        {
            case "PLAYER_NUMBER":
                now_select_mode = NOW_STAGE_SELECT_MODE.PLAYER_NUMBER;
                break;
            case "GIMMICK":
                now_select_mode = NOW_STAGE_SELECT_MODE.GIMMICK;
                break;
            case "STAGE_NUMBER":
                now_select_mode = NOW_STAGE_SELECT_MODE.STAGE_NUMBER;
                SetSelectStoryBeforeAfter(NOW_MAIN_SELECT_MODE.AFTER);
                break;
            case "DIFFICULTY":
                now_select_mode = NOW_STAGE_SELECT_MODE.DIFFICULTY;
                break;
            case "SURVIVAL_NUMBER":
                now_select_mode = NOW_STAGE_SELECT_MODE.SURVIVAL_NUMBER;
                break;
            default:
                now_select_mode = NOW_STAGE_SELECT_MODE.NONE;
                SetTextStage();
                break;
        }
    }
    public void SetSelectStoryBeforeAfter(NOW_MAIN_SELECT_MODE now_mode)
    {
        main_select_mode = now_mode;
        SetTextStage();
    }

    bool IsSelectMode()
    {
        switch (now_select_mode)
        {
            case NOW_STAGE_SELECT_MODE.NONE:
                return false;
        }
        return true;
    }

    void SetMovingSelectMode(float LR)
    {
        // The select sound plays before every move, including GIMMICK, which does not redraw the
        // text here.
        SetMainSelectSound();
        switch (now_select_mode)
        {
            case NOW_STAGE_SELECT_MODE.PLAYER_NUMBER:
                SetMovingSelectPlayer(LR);
                SetTextStage();
                break;
            case NOW_STAGE_SELECT_MODE.GIMMICK:
                select_interface.SetSelectGimmick();
                break;
            case NOW_STAGE_SELECT_MODE.STAGE_NUMBER:
                // Reduces the axis to a sign. FixedUpdate only calls this when the absolute value
                // exceeds 0.3, so the zero case never reaches the else branch. For example, 0.8
                // gives 1, and GetSelectPlusMinusNow keeps it at +1 for SetStoryBreakNumberPlus.
                int LR_sign = 0;
                if (LR>0)
                {
                    LR_sign = 1;
                }
                else
                {
                    LR_sign = -1;
                }
                SceneManagementInterface.SetStoryBreakNumberPlus(GetSelectPlusMinusNow(LR_sign));
                SetTextStage();
                break;
            case NOW_STAGE_SELECT_MODE.DIFFICULTY:
                select_interface.SetSelectDifficulty(LR);
                SetTextStage();
                break;
            case NOW_STAGE_SELECT_MODE.SURVIVAL_NUMBER:
                select_interface.SetSelectSurvivalMode(LR);
                PlayerInterface.SetSurvivalPlayer();
                SetTextStage();
                break;
        }
    }

    /// <summary>
    /// Branches on the Selected string of the first stage list entry; any value other than "Battle"
    /// or "Story" leaves the counts unchanged.
    /// </summary>
    void SetMovingSelectPlayer(float LR)
    {
        switch (SceneManagementInterface.GetStageList()[0].Selected)
        {
            case "Battle":
                select_interface.SetSelectBattleNumber(LR);
                break;
            case "Story":
                select_interface.SetSelectFormalNumber(LR);
                break;
        }
    }


    void SetTextStage()
    {
        // A next scene outside these three leaves both texts as they were.
        switch (SceneManagementInterface.GetNextScean())
        {
            case SceneManagementInterface.NEXT_SCEAN.BATTLE_SCEAN:
                SetTextNextStageBattle();
                break;
            case SceneManagementInterface.NEXT_SCEAN.STORY_SCEAN:
                SetTextNextStageStory();
                break;
            case SceneManagementInterface.NEXT_SCEAN.SURVIVAL_SCEAN:
                SetTextNextStageSurvival();
                break;
        }
    }

    void SetTextNextStageBattle()
    {
        stage_name_text.text = TextInterface.GetStringSelectStage(GetParamSelectNow(), "Stage_name");

        comment_text.text = TextInterface.GetStringSelectStage(GetParamSelectNow(), "Stage_comment");

    }

    void SetTextNextStageStory()
    {
        stage_name_text.text = TextInterface.GetStringSelectStage(GetParamSelectNow(), "Stage_name");

        // BEFORE shows a score text built from the current list number and Stage_limit. AFTER
        // shows the ending text when SceneManagementInterface reports an ending stage, and
        // otherwise the after-score text, both keyed by the selected param's Name. The inner break
        // stops the ending text from being overwritten.
        switch (main_select_mode)
        {
            case NOW_MAIN_SELECT_MODE.BEFORE:
                comment_text.text = TextInterface.GetStringSelectStoryBeforeScore(SceneManagementInterface.GetStageListNumber(), Stage_limit);
                break;
            case NOW_MAIN_SELECT_MODE.AFTER:
                if (SceneManagementInterface.IsStoryEndingStage())
                {
                    comment_text.text = TextInterface.GetStringSelectEndingAfterScore(GetParamSelectNow().Name);
                    break;
                }
                comment_text.text = TextInterface.GetStringSelectStoryAfterScore(GetParamSelectNow().Name);
                break;

        }
    }

    void SetTextNextStageSurvival()
    {
        stage_name_text.text = TextInterface.GetTitleSceneTextName("Survival_Title");

        comment_text.text = TextInterface.GetTitleSceneTextName("Survival_Comment");


    }

    void SetImageStage()
    {
        // Guards against an empty stage list before asking for the selected param.
        if (SceneManagementInterface.GetStageList().Count != 0)
        {
            stage_image.sprite = select_interface.GetStageImage(GetParamSelectNow().Name);
        }
    }

    /// <summary>
    /// Order matters: the interface is resolved first so the sound can play. The list number is
    /// set, SetOffListNumber is called and the story break number is zeroed before BEFORE mode is
    /// applied. Only then are the animations restarted and the text and image redrawn against the
    /// new selection.
    /// </summary>
    public void SetStageListNumber(int stage_number)
    {
        SetStartInterface();
        SetMainSelectSound();
        SceneManagementInterface.SetStageListNumber(stage_number);
        SceneManagementInterface.SetOffListNumber();
        SceneManagementInterface.SetStoryBreakNumber(0);
        SetSelectStoryBeforeAfter(NOW_MAIN_SELECT_MODE.BEFORE);
        SetAnimatorReset();
        SetTextStage();
        SetImageStage();
    }
    public void SetBattleListLastNumber()
    {
        // Selects the last entry; with six stages the index becomes 5.
        SceneManagementInterface.SetStageListNumber(SceneManagementInterface.GetStageListCount()-1);
        SetMainSelectSound();
        SetAnimatorReset();
        SetTextStage();
        SetImageStage();
    }

    void SetAnimatorReset()
    {
        if (stage_image_animator == null)
        {
            stage_image_animator = stage_image.gameObject.GetComponent<Animator>();
        }
        // Playing at normalized time 0 on layer 0 restarts both animations from their first frame
        // even if they are already playing.
        stage_image_animator.Play("StageImage", 0, 0f);
        stage_anime_animator.Play("Anime_Panel", 0, 0f);
    }

    void SetMainSelectSound()
    {
        // Skips the sound while no interface has been found yet.
        if (select_interface != null)
        {
            select_interface.SetSoundSelect();
        }
    }



    public void SetBoolSelectPlayerNumber(bool selected)
    {
        Is_select_player_number = selected;
    }

    public void SetSceneChange()
    {
        // The stage is randomized before the scene change is requested, so the change uses the new
        // pick.
        SceneManagementInterface.SetStageRandomChange();
        SceneManagementInterface.SetSelectStageSceneChange();
    }

    /// <summary>
    /// Maps zero and positive input to +1 and negative input to -1.
    /// </summary>
    private int GetSelectPlusMinusNow(float button_number)
    {
        int out_int = 1;
        if (button_number < 0f)
        {
            out_int = -1;
        }
        return out_int;
    }

    Entity_StageName.Param GetParamSelectNow()
    {
        return SceneManagementInterface.GetParamSelectNow();
    }


}
