/*
 * Tests that SceneManagementInterface hides a change of scene behind its transition and freezes
 * time while it runs. The first test shows that a second request made during a change is ignored.
 * The second shows that a retry rebuilds the scene's objects but keeps the play mode and the
 * controls object. StartIn sets the starting scene name and makes every scene loaded later build
 * the hubs, so each test begins with the shared interfaces in place.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>Screen changes through SceneManagementInterface and its transition canvas.</summary>
    public class SceneChangeTests : MenuTest
    {
        /// <summary>A scene holding only the hubs, as does every scene loaded later.</summary>
        static void StartIn(string scene)
        {
            // Only the active scene's name is set here. The hubs are built just below and again on
            // every later load.
            SceneManager.SetActiveSceneName(scene);
            SceneManager.sceneLoaded += (s, m) => Host.Hubs();
            Host.Hubs();
            Settle();
        }

        static AudioSource Music()
        {
            // The music player is the AudioSource on the BGMInterface singleton.
            return BGMInterface.instance.GetComponent<AudioSource>();
        }

        [Fact]
        public void ChosenSceneLoadsBehindTheTransitionAndASecondRequestIsDropped()
        {
            StartIn("FirstTitleScene");
            // Starts in Story mode, so the change to Title below can be seen.
            PlayerInterface.SetPlayMode(PlayerInterface.NOW_MODE.Story);

            SceneManagementInterface.SetInterfaceChangeNextScean("SELECT_SCEAN");
            SceneManagementInterface.SetInterfaceSceneChange();
            Assert.True(SceneManagementInterface.IsSceneAnimator());
            Assert.Equal(PlayerInterface.NOW_MODE.Title, PlayerInterface.GetPlayMode());
            // A change that has just started sets the mode to Title and freezes time at once,
            // before any step.
            Assert.Equal(0f, Time.timeScale);

            // This request arrives while the transition is still running, and the load that
            // follows shows it was dropped.
            SceneManagementInterface.SetInterfaceChangeNextScean("TUTORIAL_SCEAN");
            SceneManagementInterface.SetInterfaceSceneChange();

            StepUntil(() => SceneManager.GetActiveScene().name != "FirstTitleScene");
            Assert.Equal("SelectScene", SceneManager.GetActiveScene().name);
            Assert.Equal(PlayerInterface.NOW_MODE.Title, PlayerInterface.GetPlayMode());
            // The transition is still running after the new scene is active, and time resumes only
            // once it ends.
            Assert.True(SceneManagementInterface.IsSceneAnimator());
            StepUntil(() => !SceneManagementInterface.IsSceneAnimator());
            Assert.Equal(1f, Time.timeScale);
            Assert.True(Music().isPlaying);
            Assert.Equal("bgm_menu_clip", Music().clip.name);
            // Sixty more steps confirm the dropped request never runs later.
            Engine.Step(60);
            Assert.Equal("SelectScene", SceneManager.GetActiveScene().name);
            NoExceptions();
        }

        [Fact]
        public void RetryReloadsTheSceneWithFreshObjectsAndKeepsTheMode()
        {
            StartIn("StageCollection");
            PlayerInterface.SetPlayMode(PlayerInterface.NOW_MODE.Collection);
            // References kept to compare against the objects that exist after the reload.
            SceneManagementInterface before = SceneManagementInterface.instance;
            NewControllInterface controls = NewControllInterface.instance;
            // Stopped, so the check at the end shows the reload does not start the music.
            Music().Stop();

            SceneManagementInterface.SetSceneReset();
            StepUntil(() => SceneManagementInterface.instance != before);
            Assert.Equal("StageCollection", SceneManager.GetActiveScene().name);
            // Unity's overloaded == makes a destroyed object compare equal to null, so this shows
            // the old instance was destroyed.
            Assert.True(before == null);
            Engine.Step();
            // The controls object is the same instance as before, and it is the only one, so it
            // outlives the reload without being duplicated.
            Assert.Same(controls, NewControllInterface.instance);
            Assert.Single(Object.FindObjectsOfType<NewControllInterface>());
            StepUntil(() => !SceneManagementInterface.IsSceneAnimator());
            Assert.Equal(PlayerInterface.NOW_MODE.Collection, PlayerInterface.GetPlayMode());
            Assert.False(Music().isPlaying);
            NoExceptions();
        }
    }
}
