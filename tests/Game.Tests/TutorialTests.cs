/*
 * Plays the tutorial scene with virtual gamepads and follows its chapter table row by row. The
 * helpers read the tutorial canvas's private texts through Host.Get on each call, so they return
 * fresh values every frame; Canvas() is null until the canvas exists, which is why the first waits
 * check it before reading any text. A chapter counts as finished when the next row's chapter text
 * appears, and a comment as typed out when it equals the full comment text.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The tutorial: chapters typed out, each player's mission, the advance, the way out.</summary>
    public class TutorialTests : GameTest
    {
        static CanvasTutorialInterface Canvas()
        {
            return Object.FindObjectOfType<CanvasTutorialInterface>();
        }

        static string Chapter()
        {
            return ((TMPro.TMP_Text)Host.Get(Canvas(), "chapter_text")).text;
        }

        static string Comment()
        {
            return ((Text)Host.Get(Canvas(), "comment_text")).text;
        }

        /// <summary>The first player's control panel label ("1P", or "OK!" once the mission is met).</summary>
        static string Panel(int player = 0)
        {
            // Keys are "1P", "2P" and so on, so player index 0 reads "1P" and index 1 reads "2P".
            return ((System.Collections.Generic.Dictionary<string, Text>)Host.Get(Canvas(), "contorol_player_text"))[(player + 1) + "P"].text;
        }

        static Entity_Tutorial_text.Param Row(int number)
        {
            return TextInterface.GetTutorialParamFromNumber(number);
        }

        [Fact]
        public void EachChapterIsTypedOutAdvancesOnceThePlayerMeetsItsMissionAndTheEndReturnsToSelect()
        {
            // Every scene the tutorial loads, including the SelectScene it returns to, gets its
            // hubs.
            SceneManager.sceneLoaded += (s, m) => Host.Hubs();
            StoryScene.Tutorial();
            UnityEngine.InputSystem.Gamepad pad = PlayScene.Pads[0];
            StepUntil(() => Canvas() != null && ScoreInterface.IsBattlePlayingNow(), 600);
            Assert.Equal(TextInterface.GetBattleSceneTextName("TutorialOpening"), ((TMPro.TMP_Text)Host.Get(PlayScene.Find("Opening_object").GetComponent<Canvas_UI_Opening>(), "Sub_text")).text);
            Assert.False(PlayScene.Find("Countdown_start_object").activeSelf);

            // The loop stops at the row whose Mission is "End", so the last chapter checked is the
            // one before it; each pass then waits for row n + 1.
            for (int n = 0; Row(n).Mission != "End"; n++)
            {
                Assert.Equal(TextInterface.GetChapterText(Row(n)), Chapter());
                Assert.Equal("1P", Panel());
                // While the comment is typed out, within 600 frames, the chapter text stays on row
                // n, as the next assertion confirms.
                StepUntil(() => Comment() == TextInterface.GetCommentText(Row(n)), 600);
                Assert.Equal(TextInterface.GetChapterText(Row(n)), Chapter());
                // The player holds the mission's input until the panel shows it met.
                switch (Row(n).Mission)
                {
                    // Jump and Move hold their input until the first panel shows the great text,
                    // at most 120 frames, then release it; rows with any other mission get no
                    // input and must advance on their own within the wait below.
                    case "Jump":
                        pad.Set("buttonSouth", 1f);
                        StepUntil(() => Panel() == TextInterface.GetCommentGreat(), 120);
                        pad.Set("buttonSouth", 0f);
                        break;
                    case "Move":
                        pad.Set("leftStick", new Vector2(1f, 0f));
                        StepUntil(() => Panel() == TextInterface.GetCommentGreat(), 120);
                        pad.Set("leftStick", Vector2.zero);
                        break;
                }
                StepUntil(() => Chapter() == TextInterface.GetChapterText(Row(n + 1)), 600);
                // Right after the advance the next comment has at most one character, so its
                // typing has started over.
                Assert.InRange(Comment().Length, 0, 1);
                if (Row(n + 1).Spawn == "Ssize")
                {
                    // Round(1.6 per player) objects, each brought in by a drone.
                    Assert.Equal(2, Object.FindObjectsOfType<Round_drone_control>().Length);
                }
            }

            // After the End row the tutorial goes back to SelectScene within 900 frames.
            StepUntil(() => SceneManager.GetActiveScene().name == "SelectScene", 900);
            NoExceptions();
        }
    
        [Fact]
        public void WithTwoPlayersTheChapterWaitsForTheSecondOneToMeetTheMission()
        {
            StoryScene.Tutorial(2);
            StepUntil(() => Canvas() != null && Chapter() == TextInterface.GetChapterText(Row(1)), 900);
            // One control image is spawned per player.
            Assert.Equal(2, Object.FindObjectsOfType<Image>().Count(i => i.gameObject.name == "ControlImage(Clone)"));

            PlayScene.Pads[0].Set("buttonSouth", 1f);
            StepUntil(() => Panel(0) == TextInterface.GetCommentGreat(), 120);
            // 600 more frames with only the first player done must not move the chapter on, and
            // the second panel keeps its "2P" label.
            Engine.Step(60 * 10);
            Assert.Equal("2P", Panel(1));
            Assert.Equal(TextInterface.GetChapterText(Row(1)), Chapter());

            // The first player's button stays held; once the second player also jumps, the chapter
            // moves to row 2.
            PlayScene.Pads[1].Set("buttonSouth", 1f);
            StepUntil(() => Chapter() == TextInterface.GetChapterText(Row(2)), 600);
            NoExceptions();
        }
    }
}
