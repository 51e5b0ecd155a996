/*
 * Covers controller setup and the input readers. TitleUntilCanvas starts a first-run title with
 * one player and steps until the setup canvas is open. JoinTwoPads joins two new gamepads with the
 * right shoulder, holds start until the canvas closes, and returns the pads. Tile picks a player's
 * tile on the open canvas. The cases check what joining, losing or dropping a pad does to the
 * player count, the canvas and the time scale. They also check what the older InputManager
 * readers, the sample poller and the input tester report.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ControllerTests : GameTest
    {
        /// <summary>The title on a first run (no controller setup yet, one player); the setup canvas
        /// opens when the opening transition ends.</summary>
        static void TitleUntilCanvas()
        {
            SceneManager.SetActiveSceneName("FirstTitleScene");
            Host.TitleScene();
            // Both setup flags start false, so the wait below ends only when the canvas really
            // opens.
            Host.Set(NewControllInterface.instance, "first_input_field", false);
            Host.Set(NewControllInterface.instance, "input_field_open", false);
            PlayerInterface.SetPlayerNumbers(1);
            StepUntil(NewControllInterface.IsInputField);
        }

        static UI_controllSelect_image Tile(int player)
        {
            // Tiles are taken in child order, player 0 first.
            return ((GameObject)Host.Get(NewControllInterface.instance, "open_ControlCanvas")).GetComponentsInChildren<UI_controllSelect_image>()[player];
        }

        /// <summary>Two pads join by Select and hold submit; returns them once the canvas closed.</summary>
        static Gamepad[] JoinTwoPads()
        {
            Gamepad[] pads = { InputSystem.AddDevice<Gamepad>(), InputSystem.AddDevice<Gamepad>() };
            // Three steps let the new devices be seen before any input.
            Engine.Step(3);
            foreach (Gamepad pad in pads)
            {
                // Two steps of right shoulder, then release, is the Select that joins each pad.
                pad.Set("rightShoulder", 1f);
                Engine.Step(2);
                pad.Set("rightShoulder", 0f);
                // Start stays held on both pads through the checks below.
                pad.Set("start", 1f);
            }
            Engine.Step(35);
            // After 35 steps the two joined tiles read OK, while the third still shows its 3P
            // label.
            Assert.Equal(new[] { "OK", "OK", "3P" }, Enumerable.Range(0, 3).Select(i => ((Text)Host.Get(Tile(i), "playernumber_text")).text));
            // The device list is one device per line, and each pad's ToString appears in it.
            string[] devices = ((TMPro.TMP_Text)Host.Get(((GameObject)Host.Get(NewControllInterface.instance, "open_ControlCanvas")).GetComponent<UI_controllSelect>(), "device_list_text")).text.Split('\n');
            Assert.All(pads, pad => Assert.Contains(pad.ToString(), devices));
            Assert.True(NewControllInterface.IsInputField());
            // Holding submit closes the canvas within 100 steps; start is released only after
            // that.
            StepUntil(() => !NewControllInterface.IsInputField(), 100);
            pads[0].Set("start", 0f);
            pads[1].Set("start", 0f);
            return pads;
        }

        [Fact]
        public void TwoPadsJoinBySelectConfirmBySubmitAndBecomeTwoPlayers()
        {
            TitleUntilCanvas();
            string size = NewControllInterface.GetStringWindowSize();
            // One press of Escape on the canvas changes the window size string.
            Keyboard.current.Set("escape", 1f);
            Engine.Step();
            Keyboard.current.Set("escape", 0f);
            Engine.Step();
            Assert.NotEqual(size, NewControllInterface.GetStringWindowSize());

            Gamepad[] pads = JoinTwoPads();
            Assert.Equal(2, PlayerInterface.GetPlayerNumbers());
            Assert.Equal(2, NewControllInterface.GetCountControl());
            // Once the canvas closes, the game runs at normal speed again.
            Assert.Equal(1f, Time.timeScale);

            // The second pad's South button counts as jump for player 1 only.
            pads[1].Set("buttonSouth", 1f);
            Engine.Step(2);
            Assert.True(NewControllInterface.IsGetJump(1));
            Assert.False(NewControllInterface.IsGetJump(0));
            NoExceptions();
        }

        [Fact]
        public void TileLightsHeldInputsAndLettingGoOfSubmitRestartsItsHold()
        {
            TitleUntilCanvas();
            Gamepad pad = InputSystem.AddDevice<Gamepad>();
            Engine.Step(2);
            // With left shoulder, West and start held for 20 steps, the lit images are East, L and
            // West, so start shows on the East image.
            pad.Set("leftShoulder", 1f);
            pad.Set("buttonWest", 1f);
            pad.Set("start", 1f);
            Engine.Step(20);
            UI_controllSelect_image tile = Tile(0);
            var images = (System.Collections.Generic.Dictionary<string, Image>)Host.Get(tile, "contorol_buttons_pushed_image");
            Assert.Equal(new[] { "EastImage", "LImage", "WestImage" }, images.Where(p => p.Value.enabled).Select(p => p.Key).OrderBy(k => k));

            // Start is let go for one step and held again: after 25 steps the tile is not yet OK,
            // and after 35 it is, so the hold counts from the new press.
            pad.Set("start", 0f);
            Engine.Step();
            pad.Set("start", 1f);
            Engine.Step(25);
            Assert.False(tile.IsPlayerInputOk());
            Engine.Step(10);
            Assert.True(tile.IsPlayerInputOk());
            NoExceptions();
        }

        [Fact]
        public void LosingAJoinedPadOpensTheCanvasAgain()
        {
            TitleUntilCanvas();
            Gamepad[] pads = JoinTwoPads();
            Engine.Step(5);
            Assert.False(NewControllInterface.IsInputField());

            // Removing a joined pad reopens the canvas and stops time within one step.
            InputSystem.RemoveDevice(pads[0]);
            Engine.Step();
            Assert.True(NewControllInterface.IsInputField());
            Assert.Equal(0f, Time.timeScale);
            NoExceptions();
        }

        [Fact]
        public void ResetAfterAPlayerWasDroppedDestroysTheOtherInputs()
        {
            TitleUntilCanvas();
            JoinTwoPads();
            GameObject second = NewControllInterface.GetObjectPlayerNumber(1);
            // Dropping player 0 and then resetting leaves no controls, and player 1's input object
            // is destroyed as well.
            NewControllInterface.DestroyController(0);
            NewControllInterface.ResetController();
            Engine.Step();
            Assert.Equal(0, NewControllInterface.GetCountControl());
            Assert.True(second == null);
            NoExceptions();
        }

        [Fact]
        public void OlderReadersReadTheirInputManagerNamesAndAreNeutralDuringATransition()
        {
            // Values for the InputManager axes with the suffix 1, which are read as player 0.
            Input.axes["Submit 1"] = 1f;
            Input.axes["Jump 1"] = 1f;
            Input.axes["Fire 1"] = 1f;
            Input.axes["Vertical 1"] = 0.46f;
            Input.axes["Select L 1"] = -1f;
            Host.Hubs();
            Engine.Step();
            Assert.True(SceneManagementInterface.IsSceneAnimator());
            // During the scene transition every reader is neutral.
            Assert.Equal(new object[] { false, false, false, 0f, 0f }, Read());

            StepUntil(() => !SceneManagementInterface.IsSceneAnimator());
            // After the transition the readers give the held values; the vertical axis set to 0.46
            // comes back as 0.5.
            Assert.Equal(new object[] { true, true, true, 0.5f, -1f }, Read());
            NoExceptions();
        }

        static object[] Read()
        {
            return new object[] { ControlInterface.IsGetSubmit(0), ControlInterface.IsGetJump(0), ControlInterface.IsGetFire(0), ControlInterface.GetV1Axi(0), ControlInterface.GetH1AxiSelect(0) };
        }

        [Fact]
        public void SamplePollsEveryPlayersMapFromAnyDevice()
        {
            GameObject go = Host.Make("Sample", null, typeof(SampleControll_scropt));
            go.SetActive(true);
            Gamepad pad = InputSystem.AddDevice<Gamepad>();
            pad.Set("buttonSouth", 1f);
            Keyboard.current.Set("enter", 1f);
            Engine.Step();
            SampleControll_scropt sample = go.GetComponent<SampleControll_scropt>();
            // The pad's South button is jump for all four player maps, while Enter counts as
            // submit only for the first, and nothing reads as escape.
            Assert.Equal(new[] { true, true, true, true }, (bool[])Host.Get(sample, "jumps"));
            Assert.Equal(new[] { true, false, false, false }, (bool[])Host.Get(sample, "submits"));
            Assert.Equal(new bool[4], (bool[])Host.Get(sample, "escapes"));
            NoExceptions();
        }

        [Fact]
        public void InputTesterLogsTheLostDevice()
        {
            GameObject go = Host.Make("Tester", null, typeof(PlayerInput), typeof(InputTester));
            go.SetActive(true);
            // Counts the messages first, so only what the device loss logs is compared.
            int logged = Debug.Messages.Count;
            InputSystem.RemoveDevice(Keyboard.current);
            Assert.Equal("OnDeviceLost", Debug.Messages.Skip(logged).Single());
        }
    }
}
