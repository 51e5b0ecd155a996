/*
 * Plays the story stage frame by frame and checks the clock, the CLEAR and TIMEUP results, the
 * saved times and where the next button leads. Start builds the scene in a mode, picks a break and
 * hooks scene loads, so every reload of the stage is rebuilt. ClearAt waits for the clock, then
 * makes a single hit take the enemy's whole life and waits for the result panel. Cover, Opening
 * and Saved read back the finish text, the opening sub text and a saved time. Start must run
 * before ClearAt, because ClearAt needs a live scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The story stage: enemies, the 600 s clock, CLEAR and its saved time, the next break, the Ending.</summary>
    public class StoryTests : GameTest
    {
        /// <summary>The story scene at the break as the main menu leaves it; later loads rebuild it.</summary>
        static void Start(PlayerInterface.NOW_MODE mode, int break_number, int players = 1, PlayerInterface.NOW_DIFFICULTY_MODE difficulty = PlayerInterface.NOW_DIFFICULTY_MODE.NORMAL)
        {
            // The handler is added before the first build, so the reloads caused by SetSceneReset
            // and the next button are rebuilt as well.
            SceneManager.sceneLoaded += (s, m) =>
            {
                // Only the story stage is rebuilt; scenes such as TrialThankyou are left as
                // loaded.
                if (s.name == StoryScene.Stage)
                {
                    // The mode is read from PlayerInterface and not taken from Start's argument,
                    // so a reload into the Ending is built in the Ending mode.
                    StoryScene.Build(PlayerInterface.GetPlayMode(), players);
                }
            };
            StoryScene.Build(mode, players);
            StoryScene.Choose(break_number, difficulty);
        }

        /// <summary>Plays until the clock passes the seconds, then a player's hit takes the enemy's
        /// whole life; returns once the result offers its choices.</summary>
        static void ClearAt(float seconds)
        {
            // The budget is 60 frames per second of clock plus 900 spare frames; for 4 s that is
            // 1140. The clock only counts once the battle is playing.
            StepUntil(() => ScoreInterface.IsBattlePlayingNow() && ScoreInterface.GetFloatStoryTime() >= seconds, 60 * (int)seconds + 900);
            // Bullet damage for id 0 is set to the enemy's maximum life, which is read through
            // reflection. The next hit therefore ends the fight.
            ScoreInterface.SetBulletDamage(0, Host.Load<Entity_Bullet_list>().sheets[0].list[0], (float)Host.Get(ScoreInterface.instance, "Story_Enemy_life_max"));
            StepUntil(() => PlayScene.Find("Story_Select_Object").activeSelf, 900);
        }

        static string Cover()
        {
            return ((TMPro.TMP_Text)Host.Get(PlayScene.Find("Cover_object").GetComponent<Canvas_UI_Cover>(), "Finish_text")).text;
        }

        static string Opening()
        {
            return ((TMPro.TMP_Text)Host.Get(PlayScene.Find("Opening_object").GetComponent<Canvas_UI_Opening>(), "Sub_text")).text;
        }

        /// <summary>
        /// With break 0 and the default key, the key is Stage + "_0_NORMAL_1". The tests read 0 as
        /// "nothing saved".
        /// </summary>
        static float Saved(int break_number, string key = "_NORMAL_1")
        {
            return SaveDataInterface.LoadStoryData(StoryScene.Stage + "_" + break_number + key);
        }

        [Fact]
        public void ClearingABreakSavesItsTimeUnderTheStoryKeyAndKeepsOnlyALowerOne()
        {
            Start(PlayerInterface.NOW_MODE.Story, 0);
            ClearAt(4f);
            float first = ScoreInterface.GetFloatStoryTime();
            // The upper bound leaves room for the frames between crossing 4 s and the hit landing.
            Assert.InRange(first, 4f, 4.1f);
            Assert.Equal("CLEAR", ScoreInterface.IsStoryFinishPlayerStatus());
            Assert.Equal(TextInterface.GetBattleSceneTextName("CLEAR"), Cover());
            Assert.Equal(first, Saved(0));
            Assert.True(SaveDataInterface.IsAchievementsData("Virus_Buster"));
            // The virus count rises on every clear, even one whose time is not kept.
            Assert.Equal(1, SaveDataInterface.LoadVsVirusData());
            Assert.True(StoryScene.Next().gameObject.activeSelf);

            // The reload goes through the sceneLoaded handler that Start added, which rebuilds the
            // stage.
            SceneManagementInterface.SetSceneReset();
            ClearAt(6f);
            // 6 s is slower than the first clear, so the saved time stays as it was.
            Assert.Equal(first, Saved(0));
            Assert.Equal(2, SaveDataInterface.LoadVsVirusData());

            SceneManagementInterface.SetSceneReset();
            ClearAt(2f);
            // 2 s beats the saved time, so it replaces it.
            Assert.InRange(Saved(0), 2f, 2.1f);
            NoExceptions();
        }

        [Fact]
        public void TwoPlayersOnHardFaceAScaledEnemyAndSaveUnderTheirOwnKey()
        {
            Start(PlayerInterface.NOW_MODE.Story, 0, 2, PlayerInterface.NOW_DIFFICULTY_MODE.HARD);
            ClearAt(1f);
            // Stage_life 20 plus a third for the second player (6.7), times 1.1 on HARD; 10 life each.
            Assert.Equal(26.7f * 1.1f, (float)Host.Get(ScoreInterface.instance, "Story_Enemy_life_max"), 3);
            Assert.Equal(20f, ScoreInterface.GetStoryPlayerAllLife());
            // The key carries the difficulty and the player count, so the NORMAL_1 key is left at
            // 0.
            Assert.Equal(ScoreInterface.GetFloatStoryTime(), Saved(0, "_HARD_2"));
            Assert.Equal(0f, Saved(0));
            NoExceptions();
        }

        [Fact]
        public void WithoutDamageTheClockWarnsAtSixtyAndThirtySecondsAndEndsTimeUpAtSixHundred()
        {
            Start(PlayerInterface.NOW_MODE.Story, 0);
            TMPro.TMP_Text clock = (TMPro.TMP_Text)Host.Get(PlayScene.Find("TimeCanvas").GetComponent<Canvas_UI_Time>(), "All_time_text");
            // At 541 s fewer than 60 s remain, which should turn the clock yellow.
            StepUntil(() => ScoreInterface.GetFloatStoryTime() >= 541f, 60 * 560);
            Assert.Equal(Color.yellow, clock.color);
            // At 599 s fewer than 30 s remain, so the clock turns red while the battle still runs.
            StepUntil(() => ScoreInterface.GetFloatStoryTime() >= 599f, 60 * 60);
            Assert.Equal(Color.red, clock.color);
            Assert.True(ScoreInterface.IsBattlePlayingNow());

            // 120 frames is two seconds at 60 frames per second, enough to pass 600 s. The clock
            // stops between 600 and 600.05.
            StepUntil(() => !ScoreInterface.IsBattlePlayingNow(), 120);
            Assert.InRange(ScoreInterface.GetFloatStoryTime(), 600f, 600.05f);
            StepUntil(() => PlayScene.Find("Story_Select_Object").activeSelf, 900);
            Assert.Equal("TIMEUP", ScoreInterface.IsStoryFinishPlayerStatus());
            Assert.Equal(TextInterface.GetBattleSceneTextName("TIMEUP"), Cover());
            // A time up saves nothing, and the next button stays hidden.
            Assert.Equal(0f, Saved(0));
            Assert.False(StoryScene.Next().gameObject.activeSelf);
            NoExceptions();
        }

        [Fact]
        public void ClearingAMiddleBreakReloadsTheSceneAtTheNextBreakAndTheLastBreakGoesOnToTheEnding()
        {
            Start(PlayerInterface.NOW_MODE.Story, 0);
            ClearAt(1f);
            // Pressing next reloads the stage at the following break, and Start's handler rebuilds
            // it.
            StoryScene.Next().onClick.Invoke();
            StepUntil(() => ScoreInterface.IsBattlePlayingNow(), 900);
            Assert.Equal(StoryScene.Stage, SceneManager.GetActiveScene().name);
            Assert.Equal(PlayerInterface.NOW_MODE.Story, PlayerInterface.GetPlayMode());
            Assert.Equal(1, SceneManagementInterface.GetStoryBreakNumber());
            // Break 1's enemy has 30 life, against 20 at break 0.
            Assert.Equal(30f, (float)Host.Get(ScoreInterface.instance, "Story_Enemy_life_max"));
            // The break's fixed enemies, each on the sheet row of its place in the list.
            List<GameObject> enemies = BattlePlayerInterface.GetEnemyObjectList();
            Assert.Equal(new[] { 0, 1 }, enemies.Select(e => (int)Host.Get(e.GetComponent<Enemy_control>(), "now_phase")));
            Assert.Equal(new[] { "Arc", "Straight" }, enemies.Select(e => ((Entity_EnemyList.Param)Host.Get(e.GetComponent<Enemy_control>(), "param_now")).FlightPattern));

            ClearAt(1f);
            StoryScene.Next().onClick.Invoke();
            // Break 1 is the last break, so next opens the Ending in the same scene, with the
            // break number at 2.
            StepUntil(() => Opening() == TextInterface.GetBattleSceneTextName("EndingOpening"), 900);
            Assert.Equal(StoryScene.Stage, SceneManager.GetActiveScene().name);
            Assert.Equal(2, SceneManagementInterface.GetStoryBreakNumber());
            Assert.True(Saved(1) > 0f);
            NoExceptions();
        }

        [Fact]
        public void TheEndingRollsTheStaffForSixtySecondsSavesItsScoreAndThenThanks()
        {
            Start(PlayerInterface.NOW_MODE.Ending, 2);
            StepUntil(() => ScoreInterface.IsBattlePlayingNow(), 900);
            // Bullet damage is set to 12.5, and the Ending's saved value is later checked against
            // this same number.
            ScoreInterface.SetBulletDamage(0, Host.Load<Entity_Bullet_list>().sheets[0].list[0], 12.5f);
            HashSet<string> rolled = new HashSet<string>();
            int played = 0;
            // The loop runs for at most 4200 frames (70 s). It counts a frame as played when the
            // battle is playing before the step, and records the staff roll line after each step.
            for (int i = 0; i < 60 * 70 && !PlayScene.Find("Story_Select_Object").activeSelf; i++)
            {
                played += ScoreInterface.IsBattlePlayingNow() ? 1 : 0;
                Engine.Step();
                rolled.Add(StoryScene.Staffroll());
            }
            // Played frames divided by 60 give seconds; 3600 frames make 60 s.
            Assert.InRange(played / 60f, 60f, 60.1f);
            Assert.Contains(TextInterface.GetTitleStaffrollTextName("staffroll_0"), rolled);
            Assert.Contains(TextInterface.GetTitleStaffrollTextName("staffroll_2"), rolled);
            Assert.Equal(12.5f, SaveDataInterface.LoadEndingData(StoryScene.Stage + "_Ending_1"));

            StoryScene.Next().onClick.Invoke();
            // After the Ending, next leads to the thank-you scene.
            StepUntil(() => SceneManager.GetActiveScene().name == "TrialThankyou", 900);
            NoExceptions();
        }
    }
}
