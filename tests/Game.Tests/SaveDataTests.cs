/*
 * Tests that progress saved through SaveDataInterface outlives a restart, that absent keys give
 * fixed defaults, that an older update marker wipes the save once, and that the delete page erases
 * the save only after a continuous hold. The first test writes values, copies the ES3 file into a
 * new folder and boots a fresh host, so every value it reads back comes from that file alone.
 * Result builds ranking entries. OpenDeletePage and Gauge open the delete page and read its hold
 * slider, which the last two tests drive by holding Enter over counted Engine.Step frames.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>Progress kept by SaveDataInterface in the ES3 file, the version wipe, and the delete page.</summary>
    public class SaveDataTests : MenuTest
    {
        /// <summary>
        /// Sets the mode, the player, the given score and fixed values for time, robots, cleared
        /// stages and one status count, so a read-back covers int, float, list and dictionary
        /// fields.
        /// </summary>
        static Survival_Score_Object Result(int point)
        {
            // Fields not set below keep the values this fresh instance comes with.
            Survival_Score_Object score = SaveDataInterface.NewInstanceScoreObject;
            score.mode = "FIFTY_MODE";
            score.Survival_player = 1;
            score.Survival_score_point = point;
            score.Survival_score_time = 95.5f;
            score.Survival_score_robot = 50;
            score.Survival_clear_stage_list = new List<int> { 0, 2 };
            score.Survival_Stutas_Dictionary = new Dictionary<string, int> { { "Drone", 7 } };
            return score;
        }

        [Fact]
        public void ProgressWrittenInOneRunReadsBackInTheNext()
        {
            Open("SelectScene");
            SaveDataInterface.SetSavePlayFirst();
            SaveDataInterface.SaveStringConfigData("Language", "jp");
            SaveDataInterface.SaveFloatConfigData("BGM_vol", 0.25f);
            // The next scene, stage list row and story break are chosen before the story and
            // ending scores are saved.
            SceneManagementInterface.SetInterfaceChangeNextScean("STORY_SCEAN");
            SceneManagementInterface.SetStageListNumber(0);
            SceneManagementInterface.SetStoryBreakNumber(0);
            SaveDataInterface.SetStoryScoreData("Office_Story_0", 83.5f);
            SaveDataInterface.SetEndingScoreData("Office_Story_5", 1200f);
            // Saved worst-first, 300 then 500, so the read-back order shows the ranking sorts by
            // score and not by save order.
            SaveDataInterface.SetSaveSurvivalRankingData(Result(300));
            SaveDataInterface.SetSaveSurvivalRankingData(Result(500));
            SaveDataInterface.SaveAchievementsData("Muscular");
            // The same bullet is saved twice, yet the count read back is 1, so a bullet already
            // held is not counted again.
            SaveDataInterface.SaveBulletData("Can");
            SaveDataInterface.SaveBulletData("Can");
            // Two calls read back as 2, so the lift-throw value is a running count.
            SaveDataInterface.SaveLiftThrowData();
            SaveDataInterface.SaveLiftThrowData();
            NoExceptions();

            // Taken before Folder changes, this is the path of the file just written.
            string file = ES3.FilePath;
            // A GUID in "N" form (32 hex digits, no hyphens) gives each run its own empty folder.
            ES3.Folder = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(ES3.Folder);
            // ES3.FilePath now points into the new folder, so this copies the save there for the
            // fresh run to read.
            File.Copy(file, ES3.FilePath);
            // A fresh boot leaves the copied file as the only source of the values checked below.
            Host.Boot();
            Open("SelectScene");
            Assert.True(SaveDataInterface.IsPlayFirst());
            Assert.Equal("jp", SaveDataInterface.GetStringLanguageKey());
            Assert.Equal(0.25f, SaveDataInterface.LoadFloatConfigData("BGM_vol"));
            Assert.Equal(83.5f, SaveDataInterface.LoadStoryData("Office_Story_0"));
            Assert.True(SaveDataInterface.IsStoryClearData("Office_Story_0"));
            Assert.Equal(1200f, SaveDataInterface.LoadEndingData("Office_Story_5"));
            List<Survival_Score_Object> top = SaveDataInterface.GetLoadSurvivalRankingData("FIFTY_MODE", 1);
            // Only two results were saved, but the list holds ten, so the ranking is padded to a
            // fixed length.
            Assert.Equal(10, top.Count);
            // 500 and 300 lead, and the third slot is a padding entry with score 0.
            Assert.Equal(new[] { 500, 300, 0 }, new[] { top[0].Survival_score_point, top[1].Survival_score_point, top[2].Survival_score_point });
            // The second entry (the 300 result) keeps its list of cleared stages.
            Assert.Equal(new List<int> { 0, 2 }, top[1].Survival_clear_stage_list);
            Assert.Equal(7, top[0].Survival_Stutas_Dictionary["Drone"]);
            Assert.Equal(95.5f, top[0].Survival_score_time);
            Assert.True(SaveDataInterface.IsAchievementsData("Muscular"));
            Assert.True(SaveDataInterface.IsBulletData("Can"));
            Assert.Equal(1, SaveDataInterface.LoadBulletCountData());
            Assert.Equal(2, SaveDataInterface.LoadLiftThrowData());
            NoExceptions();
        }

        /// <summary>
        /// The loop runs twice, and each pass saves an unrelated key at its end, so the second pass
        /// checks the defaults when the file exists but lacks these keys.
        /// </summary>
        [Fact]
        public void MissingKeysGiveTheirDefaults()
        {
            Open("SelectScene");
            for (int run = 0; run < 2; run++)
            {
                Assert.False(SaveDataInterface.IsPlayFirst());
                Assert.Equal("", SaveDataInterface.LoadStringConfigData("Language"));
                Assert.Equal(0f, SaveDataInterface.LoadFloatConfigData("SE_vol"));
                Assert.Equal(0f, SaveDataInterface.LoadStoryData("Office_Story_0"));
                Assert.False(SaveDataInterface.IsStoryClearData("Office_Story_0"));
                Assert.False(SaveDataInterface.IsAchievementsData("Muscular"));
                Assert.Equal(0, SaveDataInterface.LoadThrowData());
                // Index 9 is the last padding entry of a ranking that was never saved.
                Survival_Score_Object empty = SaveDataInterface.GetLoadSurvivalRankingData("TEN_MODE", 2)[9];
                // A padding entry has ver "0", echoes the requested mode, and has score 0, time
                // 10000000 and no cleared stages.
                Assert.Equal(new object[] { "0", "TEN_MODE", 0, 10000000f, 0 }, new object[] { empty.ver, empty.mode, empty.Survival_score_point, empty.Survival_score_time, empty.Survival_clear_stage_list.Count });
                Assert.False(SaveDataInterface.IsClearedSurvivalVs100());
                ES3.Save("other", 1);
            }
            NoExceptions();
        }

        [Fact]
        public void SaveWithAnOldUpdateMarkerIsWipedOnceThenKept()
        {
            Open("SelectScene");
            // Writes the update marker straight to ES3 as 0.5, a lower value than the 1 checked
            // below.
            ES3.Save("update", 0.5f);
            SaveDataInterface.SetSavePlayFirst();
            // With the older marker present, this call wipes the save, so the play-first flag
            // saved just before is gone, and IsUpdate(1f) then reports true.
            SaveDataInterface.SetUpdateData();
            Assert.False(SaveDataInterface.IsPlayFirst());
            Assert.True(SaveDataInterface.IsUpdate(1f));

            // A second call, made once the marker is current, leaves the newly saved flag alone.
            SaveDataInterface.SetSavePlayFirst();
            SaveDataInterface.SetUpdateData();
            Assert.True(SaveDataInterface.IsPlayFirst());
            NoExceptions();
        }

        /// <summary>
        /// Saves the play-first flag first, so there is data for the page to delete. One step lets
        /// the page show its prompt, which is checked in English.
        /// </summary>
        static Select_datadelete_panel OpenDeletePage()
        {
            Open("SelectScene");
            SaveDataInterface.SetSavePlayFirst();
            Select_datadelete_panel page = DeletePage();
            Engine.Step();
            Assert.Equal("Really delete the save data?", ((UnityEngine.UI.Text)Host.Get(page, "delete_text")).text);
            return page;
        }

        /// <summary>
        /// The slider's value is the hold progress, from 0 up.
        /// </summary>
        static float Gauge(Select_datadelete_panel page)
        {
            return ((UnityEngine.UI.Slider)Host.Get(page, "submit_slider")).value;
        }

        [Fact]
        public void HoldingSubmitForThreeSecondsErasesTheSaveAndReturnsToTheTitle()
        {
            Select_datadelete_panel page = OpenDeletePage();
            // Enter stays held from here on.
            UnityEngine.InputSystem.Keyboard.current.Set("enter", 1f);
            Engine.Step(60);
            // After 60 held steps the gauge is about a third full, inside 0.3 to 0.5.
            Assert.InRange(Gauge(page), 0.3f, 0.5f);
            Engine.Step(110);
            // After 170 steps the scene has not changed and the file still exists, so erasing
            // comes after the full hold.
            Assert.Equal("SelectScene", SceneManager.GetActiveScene().name);
            Assert.True(File.Exists(ES3.FilePath));
            // The file disappears within 20 further steps.
            StepUntil(() => !File.Exists(ES3.FilePath), 20);
            Assert.True(SceneManagementInterface.IsSceneAnimator());
            StepUntil(() => SceneManager.GetActiveScene().name != "SelectScene");
            Assert.Equal("FirstTitleScene", SceneManager.GetActiveScene().name);
            // The title run starts without the play-first flag, as the save is gone.
            Assert.False(SaveDataInterface.IsPlayFirst());
            NoExceptions();
        }

        [Fact]
        public void SubmitHeldFromOpeningOrReleasedEarlyKeepsTheSave()
        {
            // Enter is already held when the page opens.
            UnityEngine.InputSystem.Keyboard.current.Set("enter", 1f);
            Select_datadelete_panel page = OpenDeletePage();
            Engine.Step(240);
            // After 240 steps the gauge is still 0, so a hold that began before the page opened
            // never counts.
            Assert.Equal(0f, Gauge(page));
            // Two released steps, then a new press, start a hold that the page accepts.
            UnityEngine.InputSystem.Keyboard.current.Set("enter", 0f);
            Engine.Step(2);
            UnityEngine.InputSystem.Keyboard.current.Set("enter", 1f);
            Engine.Step(120);
            Assert.True(Gauge(page) > 0.5f);
            UnityEngine.InputSystem.Keyboard.current.Set("enter", 0f);
            Engine.Step(2);
            // Letting go resets the gauge to 0 instead of pausing it.
            Assert.Equal(0f, Gauge(page));
            // A third hold of 120 steps is let go before the gauge fills, so the save and the
            // scene are both kept.
            UnityEngine.InputSystem.Keyboard.current.Set("enter", 1f);
            Engine.Step(120);
            UnityEngine.InputSystem.Keyboard.current.Set("enter", 0f);
            Engine.Step(60);
            Assert.True(SaveDataInterface.IsPlayFirst());
            Assert.Equal("SelectScene", SceneManager.GetActiveScene().name);
            NoExceptions();
        }
    }
}
