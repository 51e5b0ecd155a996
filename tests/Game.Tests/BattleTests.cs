/*
 * Plays whole versus matches in the play scene. Each round's damage is written straight into the
 * score through SetBulletDamage. The scene is then stepped until the round banner shows and hides,
 * and then until either the next round is live or the final result is up. After each round, points
 * are read back from the win-score array, so the asserts follow the tally round by round. The
 * two-player match also fires the add-object banner's clip events by hand and counts the drones.
 * It ends by running down the achievement pop-ups before the saved achievement is read.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Issue 8: the versus match — rounds, damage, round results and the final result.</summary>
    public class BattleTests : GameTest
    {
        /// <summary>Deals the damages through SetBulletDamage, lets the round time out, and steps
        /// through the round result until the next round plays or the final result shows.</summary>
        static void Round(params float[] damages)
        {
            // Every player's damage is booked under the same Can parameter row, so only the
            // amounts differ between players.
            Entity_Bullet_list.Param can = PickUpInterface.GetParamFromName("Can");
            for (int id = 0; id < damages.Length; id++)
            {
                // The array index is the player id: Round(0f, 4f) gives player 0 no damage and
                // player 1 a damage of 4.
                ScoreInterface.SetBulletDamage(id, can, damages[id]);
            }
            // At 60 steps a second, this allows up to 62 seconds for the round to time out and its
            // result banner to show.
            StepUntil(() => PlayScene.Find("Round_object").activeSelf, 60 * 62);
            // Up to 20 seconds for the round banner to close again.
            StepUntil(() => !PlayScene.Find("Round_object").activeSelf, 60 * 20);
            // Ends when the next round is playing with its countdown over, or when the match is
            // decided and the final result object is active, within 6 seconds.
            StepUntil(() => (ScoreInterface.IsBattlePlayingNow() && !ScoreInterface.GetBoolCountdown()) || PlayScene.Find("All_Result_object").activeSelf, 60 * 6);
        }

        /// <summary>Ends each achievement pop-up as its clip's last event does (SetDestroy), so the queued ones follow.</summary>
        static void ClosePopUps()
        {
            // Capped at 20 passes so a pop-up that never closes cannot hang the run; the canvas is
            // looked up afresh each pass, since SetDestroy ends the one found before.
            for (int i = 0; i < 20 && Object.FindObjectOfType<UI_Achievements_Canvas>() != null; i++)
            {
                Object.FindObjectOfType<UI_Achievements_Canvas>().SetDestroy();
                Engine.Step(2);
            }
        }

        static float Points(int id)
        {
            // The win scores are floats indexed by player id and are read live, so they include
            // every round played so far.
            return ScoreInterface.GetPlayerWinScore()[id];
        }

        [Fact]
        public void TwoPlayerMatchGivesEachRoundToTheTopDamageAndEndsAtThreePoints()
        {
            PlayScene.Build(PlayerInterface.NOW_MODE.Battle, "StageOffice", 2);
            PlayScene.StartPlay();
            Assert.Equal(1, ScoreInterface.GetRound());
            Assert.Equal(3, ScoreInterface.GetWinScore());

            // Player 1 dealt the most, so round 1 gives it the single point, and the round damages
            // start from zero again for round 2.
            Round(0f, 4f);
            Assert.Equal(0f, Points(0));
            Assert.Equal(1f, Points(1));
            Assert.Equal(2, ScoreInterface.GetRound());
            Assert.Equal(0f, ScoreInterface.GetRoundPlayerDamages()[1]);

            // Round 2 with gimmicks on: the countdown's add-object banner drops drones carrying objects (its clip's events).
            Canvas_UI_add_object add = PlayScene.Find("Add_drone_object").GetComponent<Canvas_UI_add_object>();
            Assert.True(add.gameObject.activeSelf);
            // The banner clip's two events are called directly, in clip order, instead of playing
            // its animation.
            add.SetTextAddText();
            add.SetDisenableObjectWithDrone();
            Engine.Step(2);
            // Two steps after the drop event, three drones are expected in the scene.
            Assert.Equal(3, Object.FindObjectsOfType<Round_drone_control>().Length);

            // Player 0 out-damages player 1 (6 to 2), so the score is 1 to 1.
            Round(6f, 2f);
            Assert.Equal(1f, Points(0));
            // Player 1 wins 3 to 1, making 1 to 2, which is still short of the 3 points, so no
            // final result yet.
            Round(1f, 3f);
            Assert.False(PlayScene.Find("All_Result_object").activeSelf);
            // Player 1's third round win brings it to 3 and ends the match.
            Round(0f, 5f);

            Assert.Equal(3f, Points(1));
            Assert.True(PlayScene.Find("All_Result_object").activeSelf);
            Assert.False(ScoreInterface.IsBattlePlayingNow());
            // Host.Get reads the result controller's Main_text field; the winner label sits
            // between markup tags, hence the angle brackets around 2P.
            string text = ((TMPro.TMP_Text)Host.Get(PlayScene.Find("All_Result_object").GetComponent<Canvas_UI_Result_controll>(), "Main_text")).text;
            Assert.Contains(">2P<", text);
            Assert.DoesNotContain("1P", text);
            // The saved versus count is 1 after this single finished match.
            Assert.Equal(1, SaveDataInterface.LoadVsPlayerData());
            // The achievement is read only after the queued pop-ups have been run down.
            ClosePopUps();
            Assert.True(SaveDataInterface.IsAchievementsData("Slapstick_Battle"));
            NoExceptions();
        }

        [Fact]
        public void ThreePlayerMatchWonByThirdPlayerNamesThreeP()
        {
            PlayScene.Build(PlayerInterface.NOW_MODE.Battle, "StageOffice", 3);
            PlayScene.StartPlay();
            // With three players the match is played to 6 points.
            Assert.Equal(6, ScoreInterface.GetWinScore());

            // The top damage gets 2 points a round, every player below it 1.
            Round(0f, 0f, 5f);
            // The top damage scores 2 and each other player 1, so three rounds leave player 2 on
            // 6, which ends the match, and players 0 and 1 on 3 each.
            Assert.Equal(2f, Points(2));
            Assert.Equal(1f, Points(0));
            Round(0f, 0f, 5f);
            Round(0f, 0f, 5f);

            Assert.True(PlayScene.Find("All_Result_object").activeSelf);
            // Player 2 alone is on top, and players 0 and 1 are both at the bottom, in id order.
            Assert.Equal(new[] { 2 }, ScoreInterface.GetTopPlayerNumbers());
            Assert.Equal(new[] { 0, 1 }, ScoreInterface.GetBottomPlayerNumbers());
            Assert.Equal(PlayerInterface.GetPlayerColor(2), ScoreInterface.GetBattleWinnerColorNumber(0));
            string text = ((TMPro.TMP_Text)Host.Get(PlayScene.Find("All_Result_object").GetComponent<Canvas_UI_Result_controll>(), "Main_text")).text;
            Assert.Contains(">3P<", text);
            // The result text carries player 2's colour as an RRGGBB hex string, next to the 3P
            // label.
            Assert.Contains(ColorUtility.ToHtmlStringRGB(PlayerInterface.GetPlayerColor(2)), text);
            Assert.DoesNotContain("1P", text);
            NoExceptions();
        }
    }
}
