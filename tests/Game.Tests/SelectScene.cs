/*
 * Builds the "SelectScene" menu in code: a main panel with six mode buttons, a stage page and a
 * config page, each of the last two hidden behind its own Select_First_button window. Build makes
 * the hubs, then fills the menu root inside Host.Menu's callback, and returns a SelectScene whose
 * fields let tests click buttons and read labels. The button listeners pick the next scene on
 * MainSelectInterface and then either open a page or start the change at once. SelectTest starts a
 * fresh run in this scene, so every later scene gets the hubs.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Game.Tests
{
    /// <summary>"SelectScene" as its scene file holds it: the menu root with the main panel, the
    /// stage page and the config page, their buttons wired as the scene wires them.</summary>
    public class SelectScene
    {
        /// <summary>
        /// These fields are assigned inside the Host.Menu callback, while Build runs.
        /// </summary>
        public MainSelectInterface Menu;
        public Select_Main_panel Main;
        public Select_stage_panel Stage;
        public Select_config_panel Config;
        public Button VsPlayer, VsVirus, Vs100, TutorialButton, CollectionButton, ConfigButton;
        public GameObject Worlds, Leaderboard;
        public Select_text_variable Difficulty;

        /// <summary>
        /// The hubs must exist before the menu is built, because the menu root's components work
        /// with them.
        /// </summary>
        public static SelectScene Build()
        {
            Host.Hubs();
            SelectScene s = new SelectScene();
            Host.Menu("SelectCanvas", root =>
            {
                s.Menu = root.GetComponent<MainSelectInterface>();
                GameObject main = Host.Make("Select_Main_panel", root.transform, typeof(RectTransform), typeof(Select_First_button), typeof(Select_Main_panel));
                s.Main = main.GetComponent<Select_Main_panel>();
                s.VsPlayer = MakeButton("VS_player_Button", main.transform);
                s.VsVirus = MakeButton("VS_virus_Button", main.transform);
                s.Vs100 = MakeButton("VS_100_Button", main.transform);
                s.TutorialButton = MakeButton("Tutorial_Button", main.transform);
                s.CollectionButton = MakeButton("Collection_Button", main.transform);
                s.ConfigButton = MakeButton("Config_Button", main.transform);
                // Number_Button is made one level down, under Player_number_select, and is not
                // kept in a field.
                MakeButton("Number_Button", Host.Make("Player_number_select", main.transform, typeof(RectTransform)).transform);
                // The banner panel is not the first child (the order Select_Main_panel.Awake once failed on).
                GameObject banner = Host.Make("Title_Banner_panel", main.transform, typeof(RectTransform));
                // The banner panel holds three text children, named with suffixes 0 to 2.
                for (int i = 0; i < 3; i++)
                {
                    Host.Make("Title_Banner_Text_" + i, banner.transform, typeof(RectTransform), typeof(Text));
                }
                s.Leaderboard = Host.Make("leaderboard_object", main.transform, typeof(RectTransform));
                // Both leaderboard objects are set on the main panel before Host.Fill is called
                // for it.
                Host.Set(s.Main, "leaderboard_object", s.Leaderboard);
                Host.Set(s.Main, "Steamleaderboard_object", Host.Make("Steamleaderboard_object", main.transform, typeof(RectTransform)));
                Host.Fill(s.Main);
                Select_First_button mainWindow = main.GetComponent<Select_First_button>();
                // Marks the main window as the first one shown, with VS_virus_Button as its
                // opening button.
                Host.Set(mainWindow, "IsFirst", true);
                Host.Set(mainWindow, "opening_button", s.VsVirus);
                Host.Fill(mainWindow);

                GameObject stage = Host.Make("Select_stage_panel", root.transform, typeof(RectTransform), typeof(Select_First_button), typeof(Select_stage_panel));
                s.Stage = stage.GetComponent<Select_stage_panel>();
                // The world picker holds two world entries, Office and Town.
                s.Worlds = Host.Make("World_select", stage.transform, typeof(RectTransform));
                Host.Make("World_Office", s.Worlds.transform, typeof(RectTransform));
                Host.Make("World_Town", s.Worlds.transform, typeof(RectTransform));
                Host.Set(s.Stage, "world_select_parent", s.Worlds);
                Host.Set(s.Stage, "stage_image", Host.Make("Stage_image", stage.transform, typeof(RectTransform), typeof(Image), typeof(Animator)).GetComponent<Image>());
                Host.Set(s.Stage, "stage_anime_animator", Host.Make("Anime_Panel", stage.transform, typeof(RectTransform), typeof(Animator)).GetComponent<Animator>());
                Host.Fill(s.Stage);
                // The first stage button, selected on opening; selecting a stage button picks its row.
                Button first = MakeButton("Stage_Button_0", stage.transform);
                EventTrigger trigger = first.gameObject.AddComponent<EventTrigger>();
                EventTrigger.Entry pick = new EventTrigger.Entry();
                // The trigger entry's callback sets stage list row 0 on the stage page.
                pick.callback.AddListener(e => s.Stage.SetStageListNumber(0));
                trigger.triggers.Add(pick);
                Window(stage, main, first);
                GameObject label = Host.Make("Difficulty_variable", stage.transform, typeof(RectTransform), typeof(Select_text_variable));
                s.Difficulty = label.GetComponent<Select_text_variable>();
                // The label is set to show the difficulty.
                Host.Set(s.Difficulty, "story_gimmick_mode", Select_text_variable.NOW_TEXT_MODE.DIFFICULTY);
                Host.Fill(s.Difficulty);

                GameObject config = Host.Make("Select_config_panel", root.transform, typeof(RectTransform), typeof(Select_First_button), typeof(Select_config_panel));
                s.Config = config.GetComponent<Select_config_panel>();
                Host.Fill(s.Config);
                // The config page's sliders are fetched after Host.Fill and given a range from -80
                // up to 0.
                Slider bgm = (Slider)Host.Get(s.Config, "BGM_Slider");
                Slider se = (Slider)Host.Get(s.Config, "SE_Slider");
                foreach (Slider volume in new[] { bgm, se })
                {
                    volume.minValue = -80f;
                    volume.maxValue = 0f;
                }
                // The listeners ignore the new value and call the page's own BGM and SE volume
                // setters.
                bgm.onValueChanged.AddListener(v => s.Config.SetSliderBGMVolme());
                se.onValueChanged.AddListener(v => s.Config.SetSliderSEVolme());
                // The config window gets no opening button, so its opening_button is left unset.
                Window(config, main, null);

                // The three versus buttons choose their scene and open the stage page. Tutorial
                // and Collection start the scene change at once, and Config opens the config page.
                s.VsPlayer.onClick.AddListener(() => { s.Menu.SetChangeNextScean("BATTLE_SCEAN"); mainWindow.SetNextButton(stage); });
                s.VsVirus.onClick.AddListener(() => { s.Menu.SetChangeNextScean("STORY_SCEAN"); mainWindow.SetNextButton(stage); });
                s.Vs100.onClick.AddListener(() => { s.Menu.SetChangeNextScean("SURVIVAL_SCEAN"); mainWindow.SetNextButton(stage); });
                s.TutorialButton.onClick.AddListener(() => { s.Menu.SetChangeNextScean("TUTORIAL_SCEAN"); s.Menu.SetSceneChange(); });
                s.CollectionButton.onClick.AddListener(() => { s.Menu.SetChangeNextScean("COLLECTION_SCEAN"); s.Menu.SetSceneChange(); });
                s.ConfigButton.onClick.AddListener(() => mainWindow.SetNextButton(config));
            });
            return s;
        }

        /// <summary>A second window: hidden at first, back goes to the main panel.</summary>
        static void Window(GameObject window, GameObject back, Button opening)
        {
            Select_First_button buttons = window.GetComponent<Select_First_button>();
            Host.Set(buttons, "back_to_object", back);
            if (opening != null)
            {
                Host.Set(buttons, "opening_button", opening);
            }
            Host.Fill(buttons);
            window.SetActive(false);
        }

        /// <summary>
        /// Each button gets an Image as well as a Button.
        /// </summary>
        static Button MakeButton(string name, Transform parent)
        {
            return Host.Make(name, parent, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
        }

        /// <summary>
        /// Stage page labels are TextMeshPro text, while ConfigShown reads plain UI Text from the
        /// config page.
        /// </summary>
        public string Shown(string field)
        {
            return ((TMPro.TMP_Text)Host.Get(Stage, field)).text;
        }

        public string ConfigShown(string field)
        {
            return ((Text)Host.Get(Config, field)).text;
        }
    }

    /// <summary>Tests that start a fresh run of the game in a menu scene.</summary>
    public abstract class SelectTest : MenuTest
    {
        /// <summary>Starts in "SelectScene"; every later scene holds the hubs.</summary>
        protected static SelectScene OpenSelect()
        {
            // Sets the scene name, hooks every later load to build the hubs, then builds the menu
            // and settles.
            SceneManager.SetActiveSceneName("SelectScene");
            SceneManager.sceneLoaded += (s, m) => Host.Hubs();
            SelectScene scene = SelectScene.Build();
            Settle();
            return scene;
        }

        /// <summary>The TRIAL edition, as set on PlayerInterface in the inspector; made before the
        /// scene's hubs, whose own PlayerInterface then removes itself as a duplicate.</summary>
        protected static void TrialEdition()
        {
            // Must run before OpenSelect builds the hubs, so this PlayerInterface is the one kept.
            Host.Hub<PlayerInterface>(c => Host.Set(c, "trial_mode_change", PlayerInterface.NOW_PLAY_PLATFORM_MODE.TRIAL));
        }

        protected static void Leave(string scene)
        {
            // Steps until the active scene is no longer the one named.
            StepUntil(() => SceneManager.GetActiveScene().name != scene);
        }
    }
}
