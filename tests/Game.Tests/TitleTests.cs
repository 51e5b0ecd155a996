using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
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
            Launch();
        }

        /// <summary>A new launch of the game on the same save: a clean engine, the services'
        /// stores emptied, and every static of the project back to its first value (a test run
        /// keeps them from test to test, a game start does not).</summary>
        protected static void Launch()
        {
            foreach (Type t in typeof(SceneManagementInterface).Assembly.GetTypes())
            {
                if (t.IsGenericTypeDefinition || t.Name.Contains("<"))
                {
                    continue;
                }
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsLiteral && !f.IsInitOnly)
                    {
                        f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                    }
                }
                if (t.TypeInitializer != null)
                {
                    // The field initializers run again (reflection's Invoke does not rerun a type initializer).
                    DynamicMethod rerun = new DynamicMethod("Rerun", null, Type.EmptyTypes, t.Module, true);
                    ILGenerator il = rerun.GetILGenerator();
                    il.Emit(OpCodes.Call, t.TypeInitializer);
                    il.Emit(OpCodes.Ret);
                    rerun.Invoke(null, null);
                }
            }
            NCMB.NCMBObject.ResetStore();
            EasySteamLeaderboard.EasySteamLeaderboards.ResetBoards();
            Steamworks.SteamUserStats.ResetAllStats(true);
            Steamworks.SteamFriends.PersonaName = null;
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
