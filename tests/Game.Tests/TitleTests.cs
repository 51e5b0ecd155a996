using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>Starts each test from a clean engine and an empty save folder.</summary>
    public abstract class GameTest
    {
        protected GameTest()
        {
            ES3.Folder = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N"));
            Host.Boot();
        }

        /// <summary>Steps frames until the condition holds, at most the given count.</summary>
        protected static void StepUntil(System.Func<bool> condition, int frames = 1200)
        {
            for (int i = 0; i < frames && !condition(); i++)
            {
                Engine.Step();
            }
            Assert.True(condition(), "condition not reached in " + frames + " frames");
        }

        protected static void NoExceptions()
        {
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }

    public class TitleTests : GameTest
    {
        [Fact]
        public void TitleShowsItsTextsAndStartGoesToFirstRunSceneOnAFreshSave()
        {
            SceneManager.SetActiveSceneName("FirstTitleScene");
            GameObject title = Host.TitleScene();
            StepUntil(() => !SceneManagementInterface.IsSceneAnimator());
            Assert.Equal("Ver 1.013", ((UnityEngine.UI.Text)Host.Get(title.GetComponent<Select_Start_panel>(), "ver_text")).text);
            Assert.Equal("STEAM Mode  ", ((UnityEngine.UI.Text)Host.Get(title.GetComponent<Select_Start_panel>(), "PlayPlatform_text")).text);
            Assert.Equal(TextInterface.GetTitleSceneTextName("Title_start"), ((UnityEngine.UI.Text)Host.Get(title.GetComponent<Select_Start_panel>(), "start_text")).text);

            title.GetComponent<Select_Start_panel>().SetStartGame();
            StepUntil(() => SceneManager.GetActiveScene().name != "FirstTitleScene");
            Assert.Equal("FirstSelectScene", SceneManager.GetActiveScene().name);
            NoExceptions();
        }
    }
}
