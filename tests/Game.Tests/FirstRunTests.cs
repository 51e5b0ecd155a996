/*
 * Walks the first-run setup panel reached from a fresh title. FromTitle starts the game and waits
 * for FirstSelectScene. Key taps and submits then go through the language, the player count and
 * the tutorial-or-menu choice. The panel's texts are read with Shown and compared to TextInterface
 * rows or fixed strings. One case saves the setup and boots again to see the title go straight to
 * the select scene; the other steps back to the language and takes the default tutorial.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>First-run setup in "FirstSelectScene" (select_First_panel).</summary>
    public class FirstRunTests : MenuTest
    {
        static string Text(string row)
        {
            // Looks up a row of the first-run title texts by its key, in the language that is
            // current when it is called.
            return TextInterface.GetTitleFirstTextName(row);
        }

        /// <summary>A fresh save: start on the title leads to the first-run scene.</summary>
        static select_First_panel FromTitle()
        {
            Open("FirstTitleScene");
            Object.FindObjectOfType<Select_Start_panel>().SetStartGame();
            StepUntil(() => SceneManager.GetActiveScene().name == "FirstSelectScene");
            Settle();
            return Object.FindObjectOfType<select_First_panel>();
        }

        [Fact]
        public void NewPlayerChoosesLanguagePlayersAndMenuThenTheTitleSkipsSetup()
        {
            select_First_panel panel = FromTitle();
            // A fresh save starts on English, with the language choice showing.
            Assert.Equal("eg", SaveDataInterface.GetStringLanguageKey());
            Assert.Equal("Choose a language", Shown(panel, "first_text"));
            Assert.Equal("English", Shown(panel, "player_text"));

            // The d key moves the language choice; the wait ends once the saved key is jp.
            Tap("d", () => SaveDataInterface.GetStringLanguageKey() == "jp");
            Assert.Equal("言語をえらんでね", Shown(panel, "first_text"));
            Assert.Equal("日本語", Shown(panel, "player_text"));
            // The language is saved as soon as it is chosen, before any submit.
            Assert.Equal("jp", ES3.Load("Language", ""));

            Submit();
            Assert.Equal(Text("PlayerNumber_select"), Shown(panel, "first_text"));
            Assert.Equal("1", Shown(panel, "player_text"));
            Submit();
            Assert.Equal(Text("PlayTutorial_select"), Shown(panel, "first_text"));
            Assert.Equal("チュートリアルへ", Shown(panel, "player_text"));
            // The summary line shows the chosen language and player count.
            Assert.Equal("日本語 プレイヤー1人", Shown(panel, "config_text"));
            // The a key moves the last choice from the tutorial to the menu.
            Tap("a", () => Shown(panel, "player_text") == "メニューへ");

            // The first flag is saved only by the final submit.
            Assert.False(ES3.Load("first", false));
            Submit();
            Assert.True(ES3.Load("first", false));
            StepUntil(() => SceneManager.GetActiveScene().name != "FirstSelectScene");
            Assert.Equal("SelectScene", SceneManager.GetActiveScene().name);
            NoExceptions();

            // The first flag saved above sends this start straight to SelectScene, past the setup.
            Host.Boot();
            Open("FirstTitleScene");
            Object.FindObjectOfType<Select_Start_panel>().SetStartGame();
            StepUntil(() => SceneManager.GetActiveScene().name != "FirstTitleScene");
            Assert.Equal("SelectScene", SceneManager.GetActiveScene().name);
            NoExceptions();
        }

        [Fact]
        public void BackStepsDownToLanguageAndTutorialIsTheDefault()
        {
            select_First_panel panel = FromTitle();
            Submit();
            Submit();
            // Two submits in, the last choice shows its default, the Select_First row.
            Assert.Equal(Text("Select_First"), Shown(panel, "player_text"));
            // Space steps back to the player count.
            Tap("space", () => Shown(panel, "first_text") == Text("PlayerNumber_select"));
            // On the player count, d opens the controller setup canvas.
            Tap("d", () => Object.FindObjectOfType<UI_controllSelect>() != null);
            Settle();
            Tap("space", () => Shown(panel, "first_text") == Text("LanguageChoic_select"));
            // Three submits keep the language, the player count and the default tutorial.
            Submit();
            Submit();
            Submit();
            StepUntil(() => SceneManager.GetActiveScene().name != "FirstSelectScene");
            Assert.Equal("TutorialStage", SceneManager.GetActiveScene().name);
            Assert.Equal(PlayerInterface.NOW_MODE.Tutorial, PlayerInterface.GetPlayMode());
            NoExceptions();
        }
    }
}
