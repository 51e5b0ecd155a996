/*
 * Plays survival runs through the SurvivalScene helpers and checks the state that carries from one
 * scene to the next. The constructor clears the last run's score and sets up one player with a
 * 50-robot limit. It also hooks scene loads, so the shop, stages, end roll, thanks and title are
 * each built as they load. Shop waits for the shop's items and gates, Warp walks into a gate and
 * returns the stage name, and Fight plays a stage to its results. Run state is held in static
 * interfaces, so each step relies on the ones before it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>A survival run: shop, stage, boss, results, shop again; the end roll, thanks and the local top 10.</summary>
    public class SurvivalTests : GameTest
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so this setup runs before every test.
        /// </summary>
        public SurvivalTests()
        {
            // A new 1-player, 50-robot run, as the main menu starts it after the last run was left.
            SurvivalStageInterface.SetSurvivalScoreDelete();
            PlayerInterface.SetPlayMode(PlayerInterface.NOW_MODE.Title);
            PlayerInterface.SetPlayerNumbers(1);
            PlayerInterface.SetSurvivalPlayer();
            // The limit changes one step at a time until it reads 50.
            while (PlayerInterface.GetSurvivalRobotLimit() != 50)
            {
                PlayerInterface.SetSurvivalRobotLimitChange(1);
            }
            // Mobs is static and one test raises it to 24, so it is reset here.
            SurvivalScene.Mobs = 3;
            // FollowLoads adds the sceneLoaded handler that rebuilds each scene of the run as it
            // loads.
            SurvivalScene.FollowLoads();
        }

        /// <summary>Steps until the shop's items and gates are in.</summary>
        static void Shop()
        {
            // The shop is ready when its scene is active, no scene transition is animating, its 5
            // items are in and at least one gate exists. The default limit is 1200 frames.
            SurvivalScene.Until(() => SceneManager.GetActiveScene().name == "StageSurvivalShop" && !SceneManagementInterface.IsSceneAnimator() && SurvivalScene.Items().Count == 5 && SurvivalScene.Gates().Count > 0);
        }

        /// <summary>Walks the player into the first gate; returns the stage it leads to, once loaded.</summary>
        static string Warp()
        {
            // The player is put on the gate's trigger zone, which starts the warp.
            PlayScene.Player(0).transform.position = SurvivalScene.Gates()[0].transform.position;
            SurvivalScene.Until(() => SceneManager.GetActiveScene().name != "StageSurvivalShop");
            return SceneManager.GetActiveScene().name;
        }

        static int Index(string stage)
        {
            // FindIndex returns -1 when no stage has that name.
            return SceneManagementInterface.GetSurvivalStageList().FindIndex(s => s.Stage_name == stage);
        }

        [Fact]
        public void AFiftyRobotRunKeepsItsScoreBetweenStagesThenRollsTheEndThanksAndRanksTheRun()
        {
            // 24 mobs plus one boss make 25 robots, half of the 50 limit.
            SurvivalScene.Mobs = 24;
            SurvivalScene.Build(PlayerInterface.NOW_MODE.SurvivalShop, "StageSurvivalShop", 1);
            Shop();
            string first = Warp();
            Assert.Equal(PlayerInterface.NOW_MODE.Survival, PlayerInterface.GetPlayMode());

            // Fight returns the score at the boss's fall, before the result bonuses.
            double fallen = SurvivalScene.Fight();
            Assert.Equal(25, SurvivalStageInterface.GetSurvivalRobotCount());
            // A full life of 10 earns the whole life bonus.
            Assert.Equal(10f, ScoreInterface.GetStoryPlayerNowLife());
            // Time bonus 5000 per robot, life bonus 5000 per limit robot at full life.
            Assert.Equal(fallen + 5000 * 25 + 5000 * 50, SurvivalStageInterface.GetSurvivalNormalScore());
            double score = SurvivalStageInterface.GetSurvivalNormalScore();
            // Stage times are added up to check the saved run later.
            float time = ScoreInterface.GetFloatStoryTime();

            // SetToNext continues from the results back to the shop.
            SurvivalScene.Results().SetToNext();
            Shop();
            // Score and robot count carry over the scene change.
            Assert.Equal(score, SurvivalStageInterface.GetSurvivalNormalScore());
            Assert.Equal(25, SurvivalStageInterface.GetSurvivalRobotCount());
            Assert.Equal(new List<int> { Index(first) }, SurvivalStageInterface.GetSurvivalClearStage());
            Assert.Equal(new List<string> { "icon_" + first }, SurvivalScene.Shown("RightPanel"));
            // A cleared stage is no longer offered by any gate.
            Assert.DoesNotContain(first, SurvivalScene.Gates().Select(g => SceneManagementInterface.GetSurvivalNameStage((int)Host.Get(g, "NextStage_number"))));

            string second = Warp();
            fallen = SurvivalScene.Fight();
            // 25 plus 25 robots reaches the 50 limit.
            Assert.Equal(50, SurvivalStageInterface.GetSurvivalRobotCount());
            // Reaching the limit gives the all-clear time bonus, 100000 per limit robot.
            Assert.Equal(fallen + 100000 * 50 + 5000 * 50 * ScoreInterface.GetStoryPlayerNowLife() / 10f, SurvivalStageInterface.GetSurvivalNormalScore(), 0);
            score = SurvivalStageInterface.GetSurvivalNormalScore();
            time += ScoreInterface.GetFloatStoryTime();
            // Reaching the limit saves the run to the FIFTY_MODE ranking, and the first entry is
            // taken.
            Survival_Score_Object best = SaveDataInterface.GetLoadSurvivalRankingData("FIFTY_MODE", 1)[0];
            Assert.Equal(score, best.Survival_score_point);
            Assert.Equal(50, best.Survival_score_robot);
            // Each stage's time counts once in the saved run.
            Assert.Equal(time, best.Survival_score_time);
            // Cleared stages are saved in the order they were played.
            Assert.Equal(new List<int> { Index(first), Index(second) }, best.Survival_clear_stage_list);

            SurvivalScene.Results().SetToNext();
            SurvivalScene.Until(() => SceneManager.GetActiveScene().name == "StageSurvivalEndroll" && !SceneManagementInterface.IsSceneAnimator());
            Assert.Equal(PlayerInterface.NOW_MODE.SurvivalEnding, PlayerInterface.GetPlayMode());
            UI_SurvivalEndingCanvas roll = Object.FindObjectOfType<UI_SurvivalEndingCanvas>();
            Assert.Equal(TextInterface.GetTitleAllStaffrollText(), ((TMPro.TMP_Text)Host.Get(roll, "Staff_roll_text")).text);
            Assert.Equal(SurvivalStageInterface.GetSurvivalScoreText(50, score), ((TMPro.TMP_Text)Host.Get(Host.Get(roll, "score_Panel"), "score_text")).text);

            // Leaving the end roll loads the thank-you scene.
            roll.SetSceneChangeFromEndroll();
            SurvivalScene.Until(() => SceneManager.GetActiveScene().name == "TrialThankyou" && !SceneManagementInterface.IsSceneAnimator());
            Assert.Equal(TextInterface.GetTitleSceneTextName("Thanks_thankyou"), ((TMPro.TMP_Text)Host.Get(Object.FindObjectOfType<Canvas_UI_Thanks>(), "Thanks_Text")).text);
            Assert.NotNull(Object.FindObjectOfType<Survival_Score_Panel>());

            // Player 1's start button moves on from the thanks to the title.
            PlayScene.Pads[0].Set("start", 1f);
            SurvivalScene.Until(() => SceneManager.GetActiveScene().name == "FirstTitleScene");
            // The title clears the run's robot count, but the ranking keeps the score.
            Assert.Equal(0, SurvivalStageInterface.GetSurvivalRobotCount());
            Assert.Equal(score, SaveDataInterface.GetLoadSurvivalRankingData("FIFTY_MODE", 1)[0].Survival_score_point);
            NoExceptions();
        }

        [Fact]
        public void AStageLostAfterAClearContinuesInTheShopFromTheClearedStagesSnapshot()
        {
            // The default 3 mobs plus one boss give 4 robots for the first stage.
            SurvivalScene.Build(PlayerInterface.NOW_MODE.SurvivalShop, "StageSurvivalShop", 1);
            Shop();
            string first = Warp();
            SurvivalScene.Fight();
            double score = SurvivalStageInterface.GetSurvivalNormalScore();
            Assert.Equal(4, SurvivalStageInterface.GetSurvivalRobotCount());
            SurvivalScene.Results().SetToNext();
            Shop();
            // The gates are sorted so the list can be compared after the continue.
            List<int> gates = SurvivalScene.Gates().Select(g => (int)Host.Get(g, "NextStage_number")).OrderBy(n => n).ToList();
            Warp();

            // One mob falls, then the enemy's throws take the player's whole life.
            SurvivalScene.Until(() => ScoreInterface.IsBattlePlayingNow() && Object.FindObjectsOfType<enemy_child_unstable>().Any(c => (float)Host.Get(c, "function_time") < 0f));
            // A can thrown at the first core whose function_time is below 0 brings down one mob.
            SurvivalScene.Throw(0, Object.FindObjectsOfType<enemy_child_unstable>().First(c => (float)Host.Get(c, "function_time") < 0f).transform.position);
            // The count reads 5 once that mob falls: the first stage's 4 plus 1.
            SurvivalScene.Until(() => SurvivalStageInterface.GetSurvivalRobotCount() == 5);
            // For at most 3000 frames the enemy throws a can at the player's core every fifth
            // frame while the battle plays.
            for (int frame = 0; frame < 3000 && !SurvivalScene.Results().gameObject.activeSelf && Engine.Exceptions.Count == 0; frame++)
            {
                if (frame % 5 == 0 && ScoreInterface.IsBattlePlayingNow())
                {
                    SurvivalScene.Throw(PlayerInterface.GetEnemyId(), PlayScene.Player(0).transform.Find("Body/Core").position);
                }
                Engine.Step();
            }
            Assert.Equal("FAILED", ScoreInterface.IsStoryFinishPlayerStatus());
            Assert.Equal(TextInterface.GetTitleSceneTextName("Survival_Continue"), ((UnityEngine.UI.Text)Host.Get(SurvivalScene.Results(), "Next_text")).text);
            // The lost stage leaves the run marked as dead, and the results offer a continue.
            Assert.True(SurvivalStageInterface.IsSurvivalDeath());

            SurvivalScene.Results().SetToNext();
            Shop();
            // After the continue the shop restores robots, score, cleared stages, gates and
            // default life from the first clear, dropping the lost stage's robot.
            Assert.Equal(4, SurvivalStageInterface.GetSurvivalRobotCount());
            Assert.Equal(score, SurvivalStageInterface.GetSurvivalNormalScore());
            Assert.Equal(new List<int> { Index(first) }, SurvivalStageInterface.GetSurvivalClearStage());
            Assert.Equal(SurvivalStageInterface.GetSurvivalPlayerDefaultLife(), ScoreInterface.GetStoryPlayerNowLife());
            Assert.Equal(gates, SurvivalScene.Gates().Select(g => (int)Host.Get(g, "NextStage_number")).OrderBy(n => n).ToList());
            NoExceptions();
        }
    }
}
