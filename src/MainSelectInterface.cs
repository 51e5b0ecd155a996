/*
 * Acts as a front for one screen's UI, turning button and controller input into calls on static
 * game interfaces. It sets the play mode to Title when enabled. It handles EventSystem selection,
 * looks up stage sprites in an atlas, plays UI sounds through the AudioSource on the same
 * GameObject, and changes scenes. Most setting methods take a signed button value and step a
 * shared setting up or down by one.
 */
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainSelectInterface : MonoBehaviour
{
	// Unity設定項目

	AudioSource audioSource;

	/// <summary>
	/// Atlas that GetStageImage reads stage preview sprites from.
	/// </summary>
	[SerializeField]
	SpriteAtlas Stage_image_atras;
	[SerializeField]
	EventSystem event_system;

	EventSystemControl systemControl;

	Entity_StageName.Param select_stage_param;

	void Awake()
	{
		systemControl = GetComponent<EventSystemControl>();
		// Every sound method plays through this AudioSource, so it must be on the same GameObject.
		audioSource = GetComponent<AudioSource>();
	}

	// Start is called before the first frame update
	void Start()
	{

	}
	private void OnEnable()
	{
		PlayerInterface.SetPlayMode(PlayerInterface.NOW_MODE.Title);
	}
	/// <summary>
	/// Calls OnSelect on the button and any EventTrigger with null event data, so their select
	/// handlers run as well as the EventSystem selection changing; with no button the selection is
	/// cleared.
	/// </summary>
	public void SetButtonSelectedDefault(Button def_button = null)
	{
		if (def_button != null)
		{
			event_system.SetSelectedGameObject(def_button.gameObject);
			def_button.OnSelect(null);
			if (def_button.gameObject.GetComponent<EventTrigger>())
			{
				def_button.gameObject.GetComponent<EventTrigger>().OnSelect(null);
			}
		}
		else
		{
			event_system.SetSelectedGameObject(null);
		}
	}
	public void SetSelectInputField()
	{
		NewControllInterface.SetInputCanvas();
	}
	/// <summary>
	/// "_Story" is removed so a story stage shares its sprite with the plain stage, for example
	/// "Forest_Story" becomes "image_Forest".
	/// </summary>
	public Sprite GetStageImage(string Stage_name)
	{
		string image_string = Stage_name.Replace("_Story", "");
		return Stage_image_atras.GetSprite("image_" + image_string);
	}
	/// <summary>
	/// def_button must not be null, because its gameObject is read.
	/// </summary>
	public bool IsButtonSelected(Button def_button)
	{
		if (event_system.currentSelectedGameObject != def_button.gameObject) return false;
		return true;
	}
	public string GetStringSelectedButtonName()
	{
		// Returns an empty string, not null, when nothing is selected.
		if (event_system.currentSelectedGameObject == null) return "";
		return event_system.currentSelectedGameObject.name;
	}
	public GameObject GetGameobjectSelected()
	{
		if (event_system.currentSelectedGameObject == null) return null;
		return event_system.currentSelectedGameObject.gameObject;
	}
	public void SetSoundSubmit()
	{
		AudioInterface.SetUiClip(audioSource, "Go", 0.8f);
	}
	public void SetSoundCansel()
	{
		// Unlike submit and select, the cancel sound is given this object's x position rather than
		// a fixed 0.8.
		AudioInterface.SetSoundPlayer(audioSource, "Boo", transform.position.x);
	}
	public void SetSoundSelect()
	{
		AudioInterface.SetUiClip(audioSource, "Count", 0.8f);
	}
	public bool IsOnceRepeatSound()
	{
		if (!AudioInterface.IsOnceRepeatSound(audioSource)) return false;
		return true;
	}
	public void SetChangeNextScean(string new_scene_string)
	{
		SceneManagementInterface.SetInterfaceChangeNextScean(new_scene_string);
	}
	public void SetSceneChange(string stage_name = null)
	{
		SceneManagementInterface.SetInterfaceSceneChange(stage_name);
	}
	public float GetFloatLR(bool is_select, bool is_LR_only = false)
	{
		// Reads controller 0's horizontal UI axis and passes it on only when is_select is true and
		// is_LR_only is false; otherwise returns 0.
		if (NewControllInterface.GetUiH1Axi(0) != 0 && is_select && !is_LR_only) return NewControllInterface.GetUiH1Axi(0);
		return 0;
	}
	public float GetFloatUD(bool is_select)
	{
		if (NewControllInterface.GetV1Axi(0) != 0 && is_select) return NewControllInterface.GetV1Axi(0);
		return 0;
	}
	public float GetFloatSelectLR()
	{
		if (NewControllInterface.GetH1AxiSelect(0) != 0) return NewControllInterface.GetH1AxiSelect(0);
		return 0;
	}
	public void SetSelectFormalNumber(float button_number)
	{
		// Any value above zero steps up by one; zero or negative steps down. Battle settings are
		// then reset to their defaults.
		if (button_number > 0)
		{
			PlayerInterface.SetPlayerCount(1);
		}
		else
		{
			PlayerInterface.SetPlayerCount(-1);
		}
		BattlePlayerInterface.SetSetingDefault();
	}
	public void SetSelectBattleNumber(float button_number)
	{
		if (button_number > 0)
		{
			PlayerInterface.SetPlayerCount(1);
			// A player number of 1 or less wraps around: stepping up sets 2 and stepping down sets
			// 4, so going down from 2 gives 4. Controllers are then reset and assigned again for
			// the new count.
			if (PlayerInterface.GetPlayerNumbers() <= 1) PlayerInterface.SetPlayerNumbers(2);
		}
		else
		{
			PlayerInterface.SetPlayerCount(-1);
			if (PlayerInterface.GetPlayerNumbers() <= 1) PlayerInterface.SetPlayerNumbers(4);
		}
		NewControllInterface.ResetController();
		NewControllInterface.SetController();
		BattlePlayerInterface.SetSetingDefault();
	}
	public void SetSelectGimmick()
	{
		PlayerInterface.SetNextBattleGimmickMode();

	}
	public void SetSelectDifficulty(float button_number)
	{
		if (button_number > 0)
		{
			PlayerInterface.SetNextStoryDifficultyMode(1);
		}
		else
		{
			PlayerInterface.SetNextStoryDifficultyMode(-1);
		}
	}
	public void SetSelectSurvivalMode(float button_number)
	{
		if (button_number > 0)
		{
			PlayerInterface.SetSurvivalRobotLimitChange(1);
		}
		else
		{
			PlayerInterface.SetSurvivalRobotLimitChange(-1);
		}
	}
	public bool IsBack()
	{
		if (NewControllInterface.IsGetJump(0)) return true;
		return false;
	}
	public void SetLightUpButton(float button_number, Image right_button, Image left_button)
	{
		// The pressed side takes the colour at index GetPlayerNumbers() - 1 and the other side
		// takes colour -1. With 3 players and a positive value, the right image gets colour 2.
		if (button_number > 0)
		{
			right_button.color = PlayerInterface.GetPlayerColor(PlayerInterface.GetPlayerNumbers() - 1);
			left_button.color = PlayerInterface.GetPlayerColor(-1);
		}
		else
		{
			right_button.color = PlayerInterface.GetPlayerColor(-1);
			left_button.color = PlayerInterface.GetPlayerColor(PlayerInterface.GetPlayerNumbers() - 1);
		}
	}
	public void SetLightUpRandomButton(float button_number, Image right_button, Image left_button)
	{
		if (button_number > 0)
		{
			// Random.Range with ints excludes its upper bound, so the colour index is picked from
			// 0 to GetEnemyId() - 1.
			right_button.color = PlayerInterface.GetPlayerColor(Random.Range(0, PlayerInterface.GetEnemyId()));
			left_button.color = PlayerInterface.GetPlayerColor(-1);
		}
		else
		{
			right_button.color = PlayerInterface.GetPlayerColor(-1);
			left_button.color = PlayerInterface.GetPlayerColor(Random.Range(0, PlayerInterface.GetEnemyId()));
		}
	}

}
