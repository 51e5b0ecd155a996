/*
 * Drives the pause canvas of a built battle scene through gamepad presses and asserts on time,
 * selection and scene state. PlayScene.Build and StartPlay must run first: the opening and
 * countdown have to be over before a press, and the Pause lookup needs PlayScene.Canvas. Press
 * holds the select control on one of PlayScene.Pads for a given number of steps, and the caller
 * steps afterwards so the release takes effect. The last test instead builds the title scene and
 * pairs a newly added pad as player 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>Issue 18: the pause menu in play, closing it, leaving by it, and quitting from the title.</summary>
    public class PauseTests : GameTest
    {
        static GameObject Pause
        {
            // Searched under the current battle canvas on each read, so it always refers to the
            // latest Build.
            get { return PlayScene.Find("PauseObject"); }
        }

        /// <summary>A 2-player battle in play, then the player (2P unless given) presses Exit.</summary>
        static void BattlePausedBy(int player = 1)
        {
            // Build's default of two players fills Pads[0] and Pads[1], so the player index here
            // must be 0 or 1.
            PlayScene.Build(PlayerInterface.NOW_MODE.Battle);
            PlayScene.StartPlay();
            Press(player, 3);
        }

        /// <summary>Holds Exit (select) on the player's pad for the frames, then lets go.</summary>
        static void Press(int player, int frames)
        {
            // The release is set without a step; the next Engine.Step is the first frame to see
            // it.
            PlayScene.Pads[player].Set("select", 1f);
            Engine.Step(frames);
            PlayScene.Pads[player].Set("select", 0f);
        }

        [Fact]
        public void ExitInABattleOpensThePauseForThatPlayerWithTimeStopped()
        {
            // 1P is the first to pause in the scene.
            BattlePausedBy(0);
            Assert.True(Pause.activeSelf);
            Assert.Equal(0f, Time.timeScale);
            Assert.True(TimeInterface.IsStoped());
            // Player 0's object is expected because this test pauses with BattlePausedBy(0).
            Assert.Same(NewControllInterface.GetObjectPlayerNumber(0), PlayScene.Find("EventSystem").GetComponent<UnityEngine.InputSystem.UI.MultiplayerEventSystem>().playerRoot);
            Assert.Same(Host.Get(Pause.GetComponent<Canvas_UI_pause>(), "start_button"), PlayScene.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().currentSelectedGameObject.GetComponent<UnityEngine.UI.Button>());
            Assert.Equal(TextInterface.GetTitleSceneTextName("Pause_Title"), ((UnityEngine.UI.Text)Host.Get(Pause.GetComponent<Canvas_UI_pause>(), "ToTitle_text")).text);

            // Letting go of the press that opened it does not close it.
            Engine.Step(3);
            Assert.True(Pause.activeSelf);
            NoExceptions();
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(2)]
        public void LaterOneFrameExitPressClosesThePauseOnWhicheverFrameItStarts(int wait)
        {
            BattlePausedBy();
            // A wait of 0, 1 or 2 gives 2, 3 or 4 extra steps, so the one-frame press starts on a
            // different frame in each case.
            Engine.Step(2 + wait);
            Assert.True(Pause.activeSelf);
            // 1P presses here, while the default BattlePausedBy paused with 2P.
            Press(0, 1);
            Engine.Step(2);
            Assert.False(Pause.activeSelf);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(TimeInterface.IsStoped());
            NoExceptions();
        }

        [Fact]
        public void ToTitleLeadsToTheMenuScene()
        {
            BattlePausedBy();
            Pause.GetComponent<Canvas_UI_pause>().SetToTitle();
            Pause.GetComponent<Canvas_UI_pause>().SetPauseOut();
            Assert.True(Pause.activeSelf);
            // Fails after 300 steps rather than hanging if the scene never leaves StageOffice.
            StepUntil(() => SceneManager.GetActiveScene().name != "StageOffice", 300);
            Assert.Equal("SelectScene", SceneManager.GetActiveScene().name);
            Assert.Equal(PlayerInterface.NOW_MODE.Title, PlayerInterface.GetPlayMode());
            NoExceptions();
        }

        [Fact]
        public void ExitOnTheTitleMenuQuits()
        {
            SceneManager.SetActiveSceneName("FirstTitleScene");
            PlayerInterface.SetPlayMode(PlayerInterface.NOW_MODE.Title);
            Host.TitleScene();
            UnityEngine.InputSystem.Gamepad pad = UnityEngine.InputSystem.InputSystem.AddDevice<UnityEngine.InputSystem.Gamepad>();
            StepUntil(() => !SceneManagementInterface.IsSceneAnimator());
            // The first run's controller screen is finished, with the pad as player 1.
            Object.FindObjectOfType<UI_controllSelect>().SetSelectPlayerInput();
            NewControllInterface.SetSelectAllControllerAfter(0, "Gamepad", pad);
            // A second wait is needed because the controller selection starts another transition.
            StepUntil(() => !SceneManagementInterface.IsSceneAnimator());
            Engine.Step(5);
            Assert.False(Application.quitRequested);

            pad.Set("select", 1f);
            Engine.Step(2);
            Assert.True(Application.quitRequested);
            NoExceptions();
        }
    }
}
