/*
 * Drives the trial start menu through its opening, language, player-count and mode panels, then
 * checks which scene and play mode each choice leads to and what the TRIAL edition withholds.
 * OpenTrialMenu builds the menu's object tree by hand and writes its fields by name, ToModes walks
 * that tree to the mode panel, and each test submits a mode and follows the scene change. The
 * tests that call TrialEdition do so before building any scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The trial/exhibition start menu and the TRIAL edition's limits (issue 20).</summary>
    public class TrialTests : SelectTest
    {
        /// <summary>The trial build's first scene: the hubs and the TrialSelectInterface menu,
        /// its panels found by child name. A "TrialThankyou" scene holds Canvas_UI_Thanks.</summary>
        static TrialSelectInterface OpenTrialMenu()
        {
            // The menu starts from the title scene's name, which the mode tests later wait to
            // leave.
            SceneManager.SetActiveSceneName("FirstTitleScene");
            // The handler stays subscribed for the rest of the test: every later scene load gets
            // its hubs, and only a load of TrialThankyou also gets a filled, active
            // Canvas_UI_Thanks, which the trial-edition test reads two frames after arriving.
            SceneManager.sceneLoaded += (s, m) =>
            {
                Host.Hubs();
                if (s.name == "TrialThankyou")
                {
                    GameObject thanks = Host.Make("Canvas_UI_Thanks", null, typeof(RectTransform), typeof(AudioSource), typeof(Canvas_UI_Thanks));
                    Host.Fill(thanks.GetComponent<Canvas_UI_Thanks>());
                    thanks.SetActive(true);
                }
            };
            // The current scene gets its hubs here, since the handler above reacts only to later
            // loads.
            Host.Hubs();
            GameObject root = Host.Make("TrialCanvas", null, typeof(RectTransform), typeof(AudioSource), typeof(TrialSelectInterface));
            TrialSelectInterface menu = root.GetComponent<TrialSelectInterface>();
            // Host.Set writes the menu's fields by their declared names, so these strings must
            // match the field names in TrialSelectInterface.
            Host.Set(menu, "event_system", Host.Make("EventSystem", root.transform, typeof(EventSystem)).GetComponent<EventSystem>());
            GameObject opening = Host.Make("Opening_canvas", root.transform, typeof(RectTransform));
            Host.Set(menu, "opening_canvas", opening);
            // The opening panel has only its start button; the panels below are looked up by the
            // menu through their child names, so those names must stay as written.
            Host.Set(menu, "opening_button", Button("Start_Button", opening.transform, null));
            GameObject select = Host.Make("Select_canvas", root.transform, typeof(RectTransform));
            Host.Set(menu, "select_canvas", select);
            Host.Make("navi_Text", Host.Make("navi_object", select.transform, typeof(RectTransform)).transform, typeof(RectTransform), typeof(Text));
            Transform language = Host.Make("language_select_object", select.transform, typeof(RectTransform)).transform;
            Button("Jp_Text_Image", language, "jp_Text");
            Button("Eg_Text_Image", language, "eg_Text");
            Transform players = Host.Make("player_select_object", select.transform, typeof(RectTransform)).transform;
            Button("Plus_Button", players, "number_Text");
            Button("Submit_Button", players, "submit_Text");
            Transform modes = Host.Make("Mode_select_object", select.transform, typeof(RectTransform)).transform;
            Button("mode_battle_text_Image", modes, "mode_battle_text");
            Button("mode_story_text_Image", modes, "mode_story_text");
            Transform trial = Host.Make("trial_select_object", select.transform, typeof(RectTransform)).transform;
            Button("Tutorial_Text_Image", trial, "Tutorial_Text");
            Button("Battle_Text_Image", trial, "Battle_Text");
            Button("Story_Text_Image", trial, "Story_Text");
            // The select panel starts hidden so only the opening shows; ToModes waits for it to
            // turn active as its sign that the opening was left.
            select.SetActive(false);
            root.SetActive(true);
            Settle();
            return menu;
        }

        /// <summary>
        /// Creates a clickable image under the parent and, when a label name is given, a Text child
        /// with that name for Label to find; the opening's start button passes null and gets no
        /// label.
        /// </summary>
        static Button Button(string name, Transform parent, string label)
        {
            GameObject go = Host.Make(name, parent, typeof(RectTransform), typeof(Image), typeof(Button));
            if (label != null)
            {
                Host.Make(label, go.transform, typeof(RectTransform), typeof(Text));
            }
            return go.GetComponent<Button>();
        }

        /// <summary>
        /// Looks a label up by its object name among the Text components FindObjectsOfType returns;
        /// First throws if none matches, so a missing or renamed label fails the test at the
        /// lookup.
        /// </summary>
        static Text Label(string name)
        {
            return Object.FindObjectsOfType<Text>().First(t => t.gameObject.name == name);
        }

        /// <summary>Both select shoulders leave the opening; then language, player count and the
        /// trial's mode panel, as the panels' buttons call them.</summary>
        static void ToModes(TrialSelectInterface menu, int players, string language = "jp")
        {
            // Holding both select axes at 1 is what leaves the opening; they stay held across
            // frames until the select panel turns active, then are cleared so no later step sees
            // them.
            Input.axes["Select L 1"] = 1f;
            Input.axes["Select R 1"] = 1f;
            StepUntil(() => ((GameObject)Host.Get(menu, "select_canvas")).activeSelf);
            Input.axes.Clear();
            Assert.Equal(TextInterface.GetTitleSceneTextName("LanguageChoic_select"), Label("navi_Text").text);
            menu.SetLanguageChoiceChange(language);
            menu.SetNextPlayerNumber();
            // Choosing a language stores it under the "Language" save key, and the navi prompt
            // switches to that language's player-count text.
            Assert.Equal(language, ES3.Load("Language", ""));
            Assert.Equal(language == "eg" ? "Choose the number of players" : "人数をえらんでね", Label("navi_Text").text);
            // The count starts at 1, so players - 1 presses give the wanted number: for 2 the loop
            // runs once and number_Text reads "2", for 1 it does not run at all.
            for (int i = 1; i < players; i++)
            {
                menu.SetPlayerNumber(1);
            }
            Assert.Equal(players.ToString(), Label("number_Text").text);
            menu.SetNextPlayTutorial();
            // One frame lets the switch to the trial mode panel take effect before the tests read
            // its buttons.
            Engine.Step();
        }

        [Fact]
        public void LanguageTwoPlayersAndBattleReachStageOfficeInBattleMode()
        {
            TrialSelectInterface menu = OpenTrialMenu();
            ToModes(menu, 2, "eg");
            Assert.Equal(TextInterface.GetTitleSceneTextName("Battle_Text"), Label("Battle_Text").text);
            // With two players the battle choice is open; the one-player story test asserts the
            // same button is not interactable.
            Assert.True(Label("Battle_Text").transform.parent.GetComponent<Button>().interactable);

            menu.SetTrialModeSubmit("BATTLE_SCEAN");
            Leave("FirstTitleScene");
            Assert.Equal("StageOffice", SceneManager.GetActiveScene().name);
            Assert.Equal(PlayerInterface.NOW_MODE.Battle, PlayerInterface.GetPlayMode());
            NoExceptions();
        }

        [Fact]
        public void StoryChoiceReachesStageOfficeStoryWithTheStoryList()
        {
            TrialSelectInterface menu = OpenTrialMenu();
            ToModes(menu, 1);
            Assert.False(Label("Battle_Text").transform.parent.GetComponent<Button>().interactable);

            menu.SetTrialModeSubmit("STORY_SCEAN");
            Leave("FirstTitleScene");
            Assert.Equal("StageOffice_Story", SceneManager.GetActiveScene().name);
            Assert.Equal(PlayerInterface.NOW_MODE.Story, PlayerInterface.GetPlayMode());
            // Stage lists are compared by name only and in order, so the scene's list must equal
            // the table's "Story" list entry for entry.
            Assert.Equal(TextInterface.GetStagelistFromMode("Story").Select(p => p.Name), SceneManagementInterface.GetStageList().Select(p => p.Name));
            Assert.Equal("StageOffice_Story", SceneManagementInterface.GetStoryStageNumberName());
            // The story scene's first reads now find the stage's breaks.
            StepUntil(() => !SceneManagementInterface.IsSceneAnimator());
            // Once the scene animator has stopped, starting the story BGM puts the story clip on
            // the BGM hub's AudioSource.
            BGMInterface.SetBGMStoryStart();
            Assert.Equal("bgm_story_clip", BGMInterface.instance.GetComponent<AudioSource>().clip.name);
            NoExceptions();
        }

        [Fact]
        public void TrialEditionKeepsDifficultyAndEndsAfterTheLastRegularBreakWithTheTrialText()
        {
            // Even with the last regular break cleared, the trial hides the ending break.
            ES3.Save("Story_StageOffice_Story_1_NORMAL_1", 120f);
            // TrialEdition comes after the save and before the menu is built, so the menu and the
            // story scene start as the trial edition with the cleared record already saved.
            TrialEdition();
            TrialSelectInterface menu = OpenTrialMenu();
            Assert.True(PlayerInterface.IsTrial());
            Assert.False(PlayerInterface.IsSTEAMvar());
            ToModes(menu, 1);
            menu.SetTrialModeSubmit("STORY_SCEAN");
            Leave("FirstTitleScene");
            StepUntil(() => !SceneManagementInterface.IsSceneAnimator());

            // One step up and one back leaves the difficulty at NORMAL, the difficulty named in
            // the saved key.
            PlayerInterface.SetNextStoryDifficultyMode(1);
            PlayerInterface.SetNextStoryDifficultyMode(-1);
            Assert.Equal("NORMAL", PlayerInterface.GetKeyDifficultyMode());
            // Stepping the break number back by one lands on break 1, which the trial must count
            // as the story's last stage.
            SceneManagementInterface.SetStoryBreakNumberPlus(-1);
            Assert.Equal(1, SceneManagementInterface.GetStoryBreakNumber());
            Assert.True(SceneManagementInterface.IsStoryLastStage());

            // Moving on from that last break leads to TrialThankyou; two frames later the thanks
            // canvas built by the sceneLoaded handler shows the trial thank-you text.
            SceneManagementInterface.SetSceneToNext();
            Leave("StageOffice_Story");
            Assert.Equal("TrialThankyou", SceneManager.GetActiveScene().name);
            Engine.Step(2);
            Assert.Equal(TextInterface.GetTitleSceneTextName("Thanks_trial"), ((TMPro.TMP_Text)Host.Get(Object.FindObjectOfType<Canvas_UI_Thanks>(), "Thanks_Text")).text);
            NoExceptions();
        }

        [Fact]
        public void TrialEditionSelectSceneOffersOnlyTheFirstWorldAndNoVs100OrLeaderboards()
        {
            TrialEdition();
            SelectScene s = OpenSelect();
            Engine.Step(2);
            // In the trial select scene the Vs100 button is disabled and the leaderboard object
            // hidden.
            Assert.False(s.Vs100.interactable);
            Assert.False(s.Leaderboard.activeSelf);
            s.VsVirus.onClick.Invoke();
            Engine.Step(2);
            // The Worlds children's active flags are compared in order, so exactly two worlds must
            // exist, with only the first shown.
            Assert.Equal(new[] { true, false }, s.Worlds.transform.Cast<Transform>().Select(w => w.gameObject.activeSelf));
            NoExceptions();
        }
    }
}
