/*
 * Controls scene transitions and stage selection through static state, backed by one MonoBehaviour
 * instance that owns the transition animator and the enemy stage data. A change has two steps:
 * SetSceneChangeClose stores the target scene name and play mode and fires the "close" trigger,
 * then SetSceneChange loads the stored name. SetAnimationOff disables the animator once the
 * transition is done. Because IsSceneAnimator reads the animator's enabled flag,
 * SetInterfaceSceneChange ignores new requests while a transition is running. Choosing next_scean
 * rebuilds Stage_name_list, name_list_number indexes into that list, and Story_break_number steps
 * through the enemy stage list of the selected story stage.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneManagementInterface : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to run Awake; the static getters that read enemy_Stage_List go
	/// through it.
	/// </summary>
	public static SceneManagementInterface instance;

	/// <summary>
	/// The enabled flag on this animator also marks a transition in progress: SetSceneChangeOpen
	/// and SetSceneChangeClose turn it on, and SetAnimationOff turns it off.
	/// </summary>
	private static Animator SceneChange_Animator;

	[SerializeField]
	GameObject SceneCanvas_object;

	[SerializeField]
	Enemy_Stage_List enemy_Stage_List;

	/// <summary>
	/// Takes the value of next_scean each time SetInterfaceSceneChange passes its guard.
	/// </summary>
	private static SceneManagementInterface.NEXT_SCEAN pre_scean = SceneManagementInterface.NEXT_SCEAN.FIRST_SCEAN;

	private static SceneManagementInterface.NEXT_SCEAN next_scean = SceneManagementInterface.NEXT_SCEAN.SELECT_SCEAN;

	/// <summary>
	/// Index into the enemy stage param list of the current story stage, kept in range by
	/// SetStoryBreakNumberPlus.
	/// </summary>
	public static int Story_break_number = 0;

	public static int Story_stage_number = 0;

	public static int Battle_stage_number = 0;

	private static List<Entity_StageName.Param> Stage_name_list = new List<Entity_StageName.Param>();

	private static int name_list_number = 0;

	/// <summary>
	/// Index of the battle list entry that GetNextStageList removes while
	/// SaveDataInterface.IsClearedSurvivalVs100 returns false.
	/// </summary>
	private static int name_Isopen_number = 9;

	private static bool name_list_battle_random = false;

	/// <summary>
	/// The Selected value of the list's first entry as last seen by SetOffListNumber; when it
	/// changes, the list index is reset to 0.
	/// </summary>
	private static string select_string = "";

	/// <summary>
	/// Scene name stored by SetSceneChangeClose and loaded by SetSceneChange.
	/// </summary>
	private static string StageName_;

	private void Awake()
	{
		// Destroy takes effect later, but the second check still fails for a duplicate because
		// instance is already set, so a duplicate never replaces the singleton or creates a second
		// canvas.
		if (instance != null)
		{
			Destroy(base.gameObject);
		}
		if (instance == null)
		{
			instance = this;
			// The canvas is cloned from the prefab and parented under this object; its Animator
			// becomes the shared transition animator.
			GameObject scene_canvas = Object.Instantiate<GameObject>(instance.SceneCanvas_object, instance.SceneCanvas_object.transform.position, instance.SceneCanvas_object.transform.rotation);
			scene_canvas.transform.SetParent(base.transform);
			SceneChange_Animator = scene_canvas.GetComponent<Animator>();
		}
	}

	private void Start()
	{
		// Needs Awake to have set SceneChange_Animator first.
		SetSceneChangeOpen();
	}

	public static Sprite GetBackImage()
	{
		return TextInterface.GetBackGroundSpriteStageName(GetStringNowStageName());
	}

	public static Sprite GetBackMorningImage()
	{
		// Looks up the key of the current scene and swaps "night" for "morning"; a key without
		// "night" is used unchanged.
		return TextInterface.GetBackGroundSpriteName(TextInterface.GetKeyStageName(GetStringNowStageName()).Replace("night", "morning"));
	}

	public static List<Enemy_Stage_List.StageParam> GetEnemyStageParamList(string stage_name)
	{
		// Returns the first sheet whose name matches, or null if none does; the two callers below
		// index the result directly.
		foreach (Enemy_Stage_List.Sheet sheet in instance.enemy_Stage_List.sheets)
		{
			if (sheet.Stage_name == stage_name)
			{
				return sheet.Stage_list;
			}
		}
		return null;
	}

	public static Enemy_Stage_List.StageParam GetEnemyStageNowParam()
	{
		// Picks the entry at Story_break_number for the active scene's name.
		return SceneManagementInterface.GetEnemyStageParamList(SceneManagementInterface.GetStringNowStageName())[SceneManagementInterface.GetStoryBreakNumber()];
	}

	public static Enemy_Stage_List.StageParam GetEnemyStageSelectParam(string select_stage)
	{
		return SceneManagementInterface.GetEnemyStageParamList(select_stage)[SceneManagementInterface.GetStoryBreakNumber()];
	}

	public static void SetInterfaceChangeNextScean(string new_scene_string)
	{
		// Strings that don't match a case leave next_scean and the stage list unchanged.
		switch (new_scene_string)
		{
		case "FIRST_SCEAN":
			SetChangeNextScean(SceneManagementInterface.NEXT_SCEAN.FIRST_SCEAN);
			return;
		case "TUTORIAL_SCEAN":
			SetChangeNextScean(SceneManagementInterface.NEXT_SCEAN.TUTORIAL_SCEAN);
			return;
		case "COLLECTION_SCEAN":
			SetChangeNextScean(SceneManagementInterface.NEXT_SCEAN.COLLECTION_SCEAN);
			return;
		case "BATTLE_SCEAN":
			SetChangeNextScean(SceneManagementInterface.NEXT_SCEAN.BATTLE_SCEAN);
			return;
		case "STORY_SCEAN":
			SetChangeNextScean(SceneManagementInterface.NEXT_SCEAN.STORY_SCEAN);
			return;
		case "SURVIVAL_SCEAN":
			SetChangeNextScean(SceneManagementInterface.NEXT_SCEAN.SURVIVAL_SCEAN);
			return;
		case "SELECT_SCEAN":
			SetChangeNextScean(SceneManagementInterface.NEXT_SCEAN.SELECT_SCEAN);
			return;
		}
	}

	public static SceneManagementInterface.NEXT_SCEAN GetPreScean()
	{
		return pre_scean;
	}

	public static SceneManagementInterface.NEXT_SCEAN GetNextScean()
	{
		return next_scean;
	}

	public static void SetChangeFirstNextScean()
	{
		// Toggles between tutorial and select; any other value, e.g. BATTLE_SCEAN, becomes
		// TUTORIAL_SCEAN.
		switch (next_scean)
		{
		case SceneManagementInterface.NEXT_SCEAN.TUTORIAL_SCEAN:
			next_scean = SceneManagementInterface.NEXT_SCEAN.SELECT_SCEAN;
			return;
		case SceneManagementInterface.NEXT_SCEAN.SELECT_SCEAN:
			next_scean = SceneManagementInterface.NEXT_SCEAN.TUTORIAL_SCEAN;
			return;
		default:
			next_scean = SceneManagementInterface.NEXT_SCEAN.TUTORIAL_SCEAN;
			return;
		}
	}

	public static string GetTextFirstNextScean()
	{
		if (next_scean != SceneManagementInterface.NEXT_SCEAN.TUTORIAL_SCEAN)
		{
			return TextInterface.GetTitleFirstTextName("Select_Second");
		}
		return TextInterface.GetTitleFirstTextName("Select_First");
	}

	public static void SetInterfaceSceneChange(string stage_name = null)
	{
		// Drops the request while the transition animator is still enabled.
		if (SceneManagementInterface.IsSceneAnimator())
		{
			return;
		}
		pre_scean = next_scean;
		switch (next_scean)
		{
		case SceneManagementInterface.NEXT_SCEAN.TUTORIAL_SCEAN:
			SetSceneChangeClose("TutorialStage", PlayerInterface.NOW_MODE.Tutorial);
			return;
		case SceneManagementInterface.NEXT_SCEAN.COLLECTION_SCEAN:
			SetSceneChangeClose("StageCollection", PlayerInterface.NOW_MODE.Collection);
			return;
		case SceneManagementInterface.NEXT_SCEAN.BATTLE_SCEAN:
			// For battle and story the scene name comes from the caller and may be the null
			// default.
			SetSceneChangeClose(stage_name, PlayerInterface.NOW_MODE.Battle);
			return;
		case SceneManagementInterface.NEXT_SCEAN.STORY_SCEAN:
			// The story switches to Ending mode when Story_break_number equals the param list
			// count minus 1.
			if (SceneManagementInterface.IsStoryEndingStage())
			{
				SetSceneChangeClose(stage_name, PlayerInterface.NOW_MODE.Ending);
				return;
			}
			SetSceneChangeClose(stage_name, PlayerInterface.NOW_MODE.Story);
			return;
		case SceneManagementInterface.NEXT_SCEAN.SURVIVAL_SCEAN:
			PlayerInterface.SetSurvivalPlayer();
			SetSceneChangeClose("StageSurvivalShop", PlayerInterface.NOW_MODE.SurvivalShop);
			return;
		case SceneManagementInterface.NEXT_SCEAN.SELECT_SCEAN:
			SetSceneChangeClose("SelectScene", PlayerInterface.NOW_MODE.Title);
			return;
		case SceneManagementInterface.NEXT_SCEAN.FIRST_SCEAN:
			SetSceneChangeClose("FirstSelectScene", PlayerInterface.NOW_MODE.Title);
			return;
		}
	}

	public static bool IsSceneNameIsThankYou()
	{
		return SceneManager.GetActiveScene().name == "TrialThankyou";
	}

	public static void SetSceneChangeOpen()
	{
		SceneChange_Animator.gameObject.SetActive(true);
		SceneChange_Animator.enabled = true;
		SceneChange_Animator.SetTrigger("open");
	}

	public static void SetSceneReset()
	{
		// In survival mode a reset goes back to the shop instead of reloading the active scene.
		if (PlayerInterface.IsPlaySurvivalMode())
		{
			SetSceneChangeClose("StageSurvivalShop", PlayerInterface.NOW_MODE.SurvivalShop);
			return;
		}
		SetSceneChangeClose(SceneManager.GetActiveScene().name, PlayerInterface.GetPlayMode());
	}

	public static void SetSceneToTitle()
	{
		SetSceneChangeClose("FirstTitleScene", PlayerInterface.NOW_MODE.Title);
	}

	public static void SetSceneToNext()
	{
		// Story or ending mode takes the story path, survival mode takes the survival path, and
		// any other mode does nothing.
		if (PlayerInterface.GetStoryModeNow() || PlayerInterface.IsPlayEndingMode())
		{
			SetSceneToStoryNext();
			return;
		}
		if (PlayerInterface.IsPlaySurvivalMode())
		{
			SetSceneToSurvivalNext();
		}
	}

	public static void SetSceneToStoryNext()
	{
		// The order decides the outcome: trial on the last stage goes to the thank-you scene,
		// ending mode always goes there, and otherwise the break number advances and the active
		// scene reloads, in Ending mode if this was the last stage.
		if (SceneManagementInterface.IsStoryLastStage() && PlayerInterface.IsTrial())
		{
			SetSceneChangeClose("TrialThankyou", PlayerInterface.NOW_MODE.Title);
			return;
		}
		if (PlayerInterface.IsPlayEndingMode())
		{
			SetSceneChangeClose("TrialThankyou", PlayerInterface.NOW_MODE.Title);
			return;
		}
		if (SceneManagementInterface.IsStoryLastStage())
		{
			SetStoryBreakNumberPlus(1);
			SetSceneChangeClose(SceneManager.GetActiveScene().name, PlayerInterface.NOW_MODE.Ending);
			return;
		}
		SetStoryBreakNumberPlus(1);
		SetSceneChangeClose(SceneManager.GetActiveScene().name, PlayerInterface.GetPlayMode());
	}

	public static void SetSceneToSurvivalNext()
	{
		if (SurvivalStageInterface.IsAllClearedStage())
		{
			SetSceneChangeClose("StageSurvivalEndroll", PlayerInterface.NOW_MODE.SurvivalEnding);
			return;
		}
		// The remaining score is loaded only when the player did not win.
		if (!ScoreInterface.IsStoryFinishPlayerWin())
		{
			SurvivalStageInterface.SetSurvivalLoadRemainScore();
		}
		SetSceneChangeClose("StageSurvivalShop", PlayerInterface.NOW_MODE.SurvivalShop);
	}

	public static void SetSceneToSelect()
	{
		name_list_battle_random = false;
		SetSceneChangeClose("SelectScene", PlayerInterface.NOW_MODE.Title);
	}

	public static void SetSceneToSurvival()
	{
		SetSceneChangeClose("StageSurvivalShop", PlayerInterface.NOW_MODE.SurvivalShop);
	}

	public static void SetSceneChangeClose(string StageName, PlayerInterface.NOW_MODE playmode)
	{
		// Player counts and battle defaults are adjusted before the new mode is set.
		SetSceneAfterPlayerChange();
		if (playmode == PlayerInterface.NOW_MODE.Ending)
		{
			// Entering Ending mode resets the difficulty to NORMAL.
			PlayerInterface.SetScoreDefaultDifficultyMode(PlayerInterface.NOW_DIFFICULTY_MODE.NORMAL);
		}
		SceneChange_Animator.gameObject.SetActive(true);
		SceneChange_Animator.enabled = true;
		SceneChange_Animator.SetTrigger("close");
		SceneManagementInterface.StageName_ = StageName;
		PlayerInterface.SetPlayMode(playmode);
		// Passes 0 to TimeInterface.SetTimeMove; SetAnimationOff later restores the start-mode
		// default time.
		TimeInterface.SetTimeMove(0f);
	}

	public static void SetSceneChange()
	{
		if (PlayerInterface.IsPlayMatchMode())
		{
			// In match mode all battle object status is cleared before the scene loads.
			BattlePlayerInterface.SetObjectStatusAllClear();
		}
		// Loads whatever name the most recent SetSceneChangeClose stored.
		SceneManager.LoadScene(SceneManagementInterface.StageName_);
	}

	public static void SetAnimationOff()
	{
		SceneChange_Animator.gameObject.SetActive(false);
		// Disabling the animator makes IsSceneAnimator false, so new transitions are accepted
		// again.
		SceneChange_Animator.enabled = false;
		TimeInterface.SetStartModeDefaultTime();
		string name = SceneManager.GetActiveScene().name;
		// Menu music starts only for these three scenes.
		if (name == "FirstTitleScene" || name == "TutorialStage" || name == "SelectScene")
		{
			BGMInterface.SetBGMMenuStart();
		}
		if (!NewControllInterface.IsFirstInputField() && PlayerInterface.IsPlayTitleMode())
		{
			NewControllInterface.SetInputCanvas();
		}
	}

	public static void SetSceneAfterPlayerChange()
	{
		// Raises the player count to match the controller count but never lowers it.
		if (PlayerInterface.GetPlayerNumbers() < NewControllInterface.GetCountControl())
		{
			PlayerInterface.SetPlayerNumbers(NewControllInterface.GetCountControl());
		}
		// Battle settings are reset everywhere except the first select scene.
		if (!SceneManagementInterface.IsFirstSelect())
		{
			BattlePlayerInterface.SetSetingDefault();
		}
	}

	public static bool IsMenu()
	{
		string name = SceneManager.GetActiveScene().name;
		return name == "FirstTitleScene" || name == "SelectScene";
	}

	public static bool IsTitle()
	{
		return SceneManager.GetActiveScene().name == "FirstTitleScene";
	}

	public static bool IsFirstSelect()
	{
		return SceneManager.GetActiveScene().name == "FirstSelectScene";
	}

	public static bool IsSceneAnimator()
	{
		return SceneManagementInterface.SceneChange_Animator.enabled;
	}

	public static string GetStringNowStageName()
	{
		return SceneManager.GetActiveScene().name;
	}

	public static bool IsStageThankyou()
	{
		return SceneManagementInterface.GetStringNowStageName() == "TrialThankyou";
	}

	public static void SetChangeNextScean(SceneManagementInterface.NEXT_SCEAN new_scene)
	{
		SceneManagementInterface.next_scean = new_scene;
		// Each change of next scene rebuilds the stage list for that scene.
		SetStageNameList(SceneManagementInterface.GetNextStageList());
	}

	public static List<Entity_StageName.Param> GetNextStageList()
	{
		// Battle uses the battle list minus one entry, story uses the story list, and every other
		// scene uses the full battle list.
		if (next_scean != SceneManagementInterface.NEXT_SCEAN.BATTLE_SCEAN)
		{
			if (next_scean != SceneManagementInterface.NEXT_SCEAN.STORY_SCEAN)
			{
				return TextInterface.GetStagelistFromMode("Battle");
			}
			return TextInterface.GetStagelistFromMode("Story");
		}
		else
		{
			List<Entity_StageName.Param> stagelistFromMode = TextInterface.GetStagelistFromMode("Battle");
			if (!SaveDataInterface.IsClearedSurvivalVs100())
			{
				// Needs at least name_Isopen_number + 1 entries, otherwise RemoveAt throws
				// ArgumentOutOfRangeException.
				stagelistFromMode.RemoveAt(name_Isopen_number);
			}
			return stagelistFromMode;
		}
	}

	public static void SetStageNameList(List<Entity_StageName.Param> new_list)
	{
		Stage_name_list.Clear();
		// A copy is stored, so later edits to new_list don't reach Stage_name_list; Clear empties
		// the previous list object, which callers of GetStageList may still hold.
		Stage_name_list = new List<Entity_StageName.Param>(new_list);
	}

	public static List<Entity_StageName.Param> GetStageList()
	{
		return Stage_name_list;
	}

	public static int GetStageListCount()
	{
		return Stage_name_list.Count;
	}

	public static void SetStageListNumber(int new_number)
	{
		SceneManagementInterface.name_list_number = new_number;
	}

	public static int GetStageListNumber()
	{
		return SceneManagementInterface.name_list_number;
	}

	public static void SetOffListNumber()
	{
		// An empty list leaves every index unchanged.
		if (Stage_name_list.Count == 0)
		{
			return;
		}
		if (SceneManagementInterface.select_string != Stage_name_list[0].Selected)
		{
			SceneManagementInterface.name_list_number = 0;
			SceneManagementInterface.select_string = Stage_name_list[0].Selected;
		}
		// The first entry's Selected value picks which number receives the list index: "Battle"
		// sets Battle_stage_number (after a random pick if enabled), "Story" sets
		// Story_stage_number, and anything else sets neither.
		string selected = Stage_name_list[0].Selected;
		if (!(selected == "Battle"))
		{
			if (!(selected == "Story"))
			{
				return;
			}
		}
		else
		{
			if (SceneManagementInterface.name_list_battle_random)
			{
				SetRandomSelectStage();
			}
			SceneManagementInterface.Battle_stage_number = SceneManagementInterface.name_list_number;
			return;
		}
		SceneManagementInterface.Story_stage_number = SceneManagementInterface.name_list_number;
	}

	public static bool IsBattleListRandom()
	{
		return SceneManagementInterface.name_list_battle_random && PlayerInterface.IsPlayBattleMode();
	}

	public static bool IsSelectRandomStage()
	{
		return SceneManagementInterface.GetParamSelectNow().Name == "StageRandom";
	}

	public static void SetRandomSelectStage()
	{
		// Integer Random.Range excludes its upper bound, so with 10 entries the index falls in 0
		// to 8.
		SceneManagementInterface.name_list_number = Random.Range(0, Stage_name_list.Count - 1);
	}

	public static void SetStageRandomChange()
	{
		// Turns random mode on only when the highlighted entry is named "StageRandom".
		name_list_battle_random = SceneManagementInterface.IsSelectRandomStage();
	}

	public static void SetSelectStageSceneChange()
	{
		SetOffListNumber();
		// SetOffListNumber runs first because it may replace the index with a random one, and that
		// entry's name is then the scene that loads.
		SetInterfaceSceneChange(SceneManagementInterface.GetParamSelectNow().Name);
	}

	public static Entity_StageName.Param GetParamSelectNow()
	{
		return SceneManagementInterface.Stage_name_list[SceneManagementInterface.name_list_number];
	}

	public static List<Enemy_Stage_List.StageParam> GetStoryStageParamList()
	{
		// Uses the current list index, not Story_stage_number.
		return SceneManagementInterface.GetEnemyStageParamList(Stage_name_list[SceneManagementInterface.name_list_number].Name);
	}

	public static int GetStoryStageNumber()
	{
		return SceneManagementInterface.Story_stage_number;
	}

	public static string GetStoryStageNumberName()
	{
		return Stage_name_list[SceneManagementInterface.Story_stage_number].Name;
	}

	public static int GetStoryBreakNumber()
	{
		return Story_break_number;
	}

	public static void SetStoryBreakNumber(int number)
	{
		SceneManagementInterface.Story_break_number = number;
	}

	public static bool IsStoryLastStage()
	{
		// With 5 params the break limit is 3, so this is true at break number 3.
		return SceneManagementInterface.GetStoryBreakLimit() == SceneManagementInterface.Story_break_number;
	}

	public static bool IsStoryEndingStage()
	{
		// With 5 params the ending limit is 4.
		return SceneManagementInterface.GetStoryEndingStageLimit() == SceneManagementInterface.Story_break_number;
	}

	public static int GetStoryBreakLimit()
	{
		return SceneManagementInterface.GetStoryStageParamList().Count - 2;
	}

	public static int GetStoryEndingStageLimit()
	{
		return SceneManagementInterface.GetStoryStageParamList().Count - 1;
	}

	public static void SetStoryBreakNumberPlus(int number)
	{
		SceneManagementInterface.Story_break_number += number;
		// Example with 5 params: from 3, adding 1 gives 4. If the story is cleared and this is not
		// a trial, the ending limit of 4 keeps it at 4; otherwise the break limit of 3 wraps it to
		// 0.
		if (!TextInterface.IsStoryCleared(SceneManagementInterface.GetStoryStageNumberName(), SceneManagementInterface.GetStoryBreakLimit()) || PlayerInterface.IsTrial())
		{
			SetStoryNumberPlusBreakLimit();
			return;
		}
		SetStoryNumberPlusEndingStage();
	}

	private static void SetStoryNumberPlusBreakLimit()
	{
		// Past the limit wraps to 0, and below 0 wraps to the limit, so adding -1 from 0 gives the
		// last stage.
		if (SceneManagementInterface.GetStoryBreakNumber() > SceneManagementInterface.GetStoryBreakLimit())
		{
			SceneManagementInterface.SetStoryBreakNumber(0);
			return;
		}
		if (SceneManagementInterface.GetStoryBreakNumber() < 0)
		{
			SceneManagementInterface.SetStoryBreakNumber(SceneManagementInterface.GetStoryBreakLimit());
		}
	}

	private static void SetStoryNumberPlusEndingStage()
	{
		// Same wrapping as above, with the ending limit (count minus 1) as the top.
		if (SceneManagementInterface.GetStoryBreakNumber() > SceneManagementInterface.GetStoryEndingStageLimit())
		{
			SceneManagementInterface.SetStoryBreakNumber(0);
			return;
		}
		if (SceneManagementInterface.GetStoryBreakNumber() < 0)
		{
			SceneManagementInterface.SetStoryBreakNumber(SceneManagementInterface.GetStoryEndingStageLimit());
		}
	}

	public static List<Enemy_Stage_List.Survival_Sheet> GetSurvivalStageList()
	{
		return instance.enemy_Stage_List.Survival_sheets;
	}

	public static Enemy_Stage_List.Survival_Endroll_Sheet GetSurvivalEndrollEnemyList()
	{
		return instance.enemy_Stage_List.survival_endroll_sheet;
	}

	public static Enemy_Stage_List.Survival_Sheet GetSurvivalEnemyListNow()
	{
		// Matches by the active scene name; returns null outside a survival stage.
		foreach (Enemy_Stage_List.Survival_Sheet survival_Sheet in SceneManagementInterface.GetSurvivalStageList())
		{
			if (survival_Sheet.Stage_name == SceneManagementInterface.GetStringNowStageName())
			{
				return survival_Sheet;
			}
		}
		return null;
	}

	public static string GetSurvivalNameStage(int stage_number)
	{
		return SceneManagementInterface.GetSurvivalStageList()[stage_number].Stage_name;
	}

	public static void SetSurvivalNextStageChange(int stage_number)
	{
		// Plays the "Go" UI sound and records the selected stage before the transition starts.
		AudioInterface.SetUiClip(AudioInterface.GetAddedAudioSource(), "Go", 0.8f);
		SurvivalStageInterface.SetSurvivalSelectStage(stage_number);
		SetSurvivalNextStage(stage_number);
	}

	public static void SetSurvivalNextStage(int stage_number)
	{
		// The survival sheet's stage name is used directly as the scene name.
		SetSceneChangeClose(SceneManagementInterface.GetSurvivalNameStage(stage_number), PlayerInterface.NOW_MODE.Survival);
	}

	public static void SetSurvivalThankyouStageChange()
	{
		SetSceneChangeClose("TrialThankyou", PlayerInterface.NOW_MODE.SurvivalEnding);
	}

	public static void SetSurvivalShopStage()
	{
		SetSceneChangeClose("StageSurvivalShop", PlayerInterface.NOW_MODE.SurvivalShop);
	}

	/// <summary>
	/// SetInterfaceChangeNextScean maps strings spelled exactly like these member names to them.
	/// </summary>
	public enum NEXT_SCEAN
	{
		FIRST_SCEAN,
		TUTORIAL_SCEAN,
		COLLECTION_SCEAN,
		BATTLE_SCEAN,
		STORY_SCEAN,
		SURVIVAL_SCEAN,
		SELECT_SCEAN
	}
}
