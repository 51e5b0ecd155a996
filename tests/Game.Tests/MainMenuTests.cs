/*
 * Drives the "SelectScene" menus through their buttons, stage-panel calls and keyboard taps, then
 * checks where play lands. Each test opens the select scene and chooses a mode, and optionally a
 * stage, break or difficulty. It then calls SetSceneChange, leaves "SelectScene", and asserts the
 * active scene name and the play mode PlayerInterface reports. Tap presses a key at most ten times
 * until its condition holds, so a key that never changes the menu fails the test at that point.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The main menu and stage select of "SelectScene" (issue 6).</summary>
    public class MainMenuTests : SelectTest
    {
        [Fact]
        public void BattleStageChosenByNumberReachesItsSceneInBattleMode()
        {
            // Two players are set before the scene opens; with one, VsPlayer stays disabled, as
            // the last test shows.
            PlayerInterface.SetPlayerNumbers(2);
            SelectScene s = OpenSelect();
            s.VsPlayer.onClick.Invoke();
            Engine.Step();
            // Battle row 3 is shown as "Construction Site", and its scene is "StageConstruction".
            s.Stage.SetStageListNumber(3);
            Assert.Equal("Construction Site", s.Shown("stage_name_text"));
            Assert.Equal("Lots of scaffolding", s.Shown("comment_text"));

            s.Stage.SetSceneChange();
            Leave("SelectScene");
            Assert.Equal("StageConstruction", SceneManager.GetActiveScene().name);
            Assert.Equal(PlayerInterface.NOW_MODE.Battle, PlayerInterface.GetPlayMode());
            NoExceptions();
        }

        [Fact]
        public void RandomBattleRowReachesARealOpenStage()
        {
            PlayerInterface.SetPlayerNumbers(2);
            SelectScene s = OpenSelect();
            s.VsPlayer.onClick.Invoke();
            Engine.Step();
            // The last battle row is the "Random" entry.
            s.Stage.SetBattleListLastNumber();
            Assert.Equal("Random", s.Shown("stage_name_text"));

            s.Stage.SetSceneChange();
            Leave("SelectScene");
            // The landed scene must be an open battle stage from the list other than StageRandom
            // and StageLab, and IsBattleListRandom still reports the random pick afterwards.
            List<string> open = TextInterface.GetStagelistFromMode("Battle").Select(p => p.Name).Where(n => n != "StageRandom" && n != "StageLab").ToList();
            Assert.Contains(SceneManager.GetActiveScene().name, open);
            Assert.True(SceneManagementInterface.IsBattleListRandom());
            NoExceptions();
        }

        [Fact]
        public void StoryWithDifficultyHardReachesItsSceneInStoryMode()
        {
            SelectScene s = OpenSelect();
            s.VsVirus.onClick.Invoke();
            Engine.Step();
            Assert.Equal("Office", s.Shown("stage_name_text"));
            // With the select mode on DIFFICULTY, "d" changes the difficulty instead of the stage.
            s.Stage.SetSelectMode("DIFFICULTY");
            Tap("d", () => PlayerInterface.GetKeyDifficultyMode() == "HARD");
            Engine.Step(2);
            Assert.Equal(TextInterface.GetTitleSceneTextName("Select_Enemy_Hard"), ((UnityEngine.UI.Text)Host.Get(s.Difficulty, "text_variable")).text);

            s.Stage.SetSceneChange();
            Leave("SelectScene");
            Assert.Equal("StageOffice_Story", SceneManager.GetActiveScene().name);
            Assert.Equal(PlayerInterface.NOW_MODE.Story, PlayerInterface.GetPlayMode());
            Assert.Equal("HARD", PlayerInterface.GetKeyDifficultyMode());
            NoExceptions();
        }

        [Fact]
        public void ClearedStoryOffersTheEndingBreakWhichPlaysInEndingMode()
        {
            // An earlier run cleared the last regular break (1 of StageOffice_Story's 0..2).
            ES3.Save("Story_StageOffice_Story_1_NORMAL_1", 120f);
            SelectScene s = OpenSelect();
            s.VsVirus.onClick.Invoke();
            Engine.Step();
            s.Stage.SetSelectMode("STAGE_NUMBER");
            // With break 1 cleared, pressing "a" moves the break off 0 and it lands on 2, the
            // ending break, whose comment text then carries the ending score line.
            Tap("a", () => SceneManagementInterface.GetStoryBreakNumber() != 0);
            Assert.Equal(2, SceneManagementInterface.GetStoryBreakNumber());
            Assert.StartsWith("AM2:00:00", s.Shown("comment_text"));
            Assert.Contains(TextInterface.GetTitleSceneTextName("Select_score_ending"), s.Shown("comment_text"));
            // The save counts only for StageOffice_Story, so StageAlley break 1 stays uncleared.
            Assert.False(TextInterface.IsStoryCleared("StageAlley", 1));

            s.Stage.SetSceneChange();
            Leave("SelectScene");
            Assert.Equal("StageOffice_Story", SceneManager.GetActiveScene().name);
            // The ending break plays in the same scene as the story, but in Ending mode.
            Assert.Equal(PlayerInterface.NOW_MODE.Ending, PlayerInterface.GetPlayMode());
            NoExceptions();
        }

        [Theory]
        [InlineData("Tutorial", "TutorialStage", PlayerInterface.NOW_MODE.Tutorial)]
        [InlineData("Collection", "StageCollection", PlayerInterface.NOW_MODE.Collection)]
        [InlineData("Survival", "StageSurvivalShop", PlayerInterface.NOW_MODE.SurvivalShop)]
        public void OtherModesReachTheirScenes(string mode, string scene, PlayerInterface.NOW_MODE playMode)
        {
            SelectScene s = OpenSelect();
            // Tutorial and Collection leave on their button alone; survival needs Vs100 and then
            // SetSceneChange, and lands in the shop scene in SurvivalShop mode.
            switch (mode)
            {
                case "Tutorial":
                    s.TutorialButton.onClick.Invoke();
                    break;
                case "Collection":
                    s.CollectionButton.onClick.Invoke();
                    break;
                default:
                    s.Vs100.onClick.Invoke();
                    Engine.Step();
                    Assert.Equal(TextInterface.GetTitleSceneTextName("Survival_Title"), s.Shown("stage_name_text"));
                    s.Stage.SetSceneChange();
                    break;
            }
            Leave("SelectScene");
            Assert.Equal(scene, SceneManager.GetActiveScene().name);
            Assert.Equal(playMode, PlayerInterface.GetPlayMode());
            NoExceptions();
        }

        [Fact]
        public void VsPlayerStaysDisabledForOnePlayerAndOpensForTwo()
        {
            SelectScene s = OpenSelect();
            Engine.Step(2);
            // With no setup, the player count starts at 1.
            Assert.Equal(1, PlayerInterface.GetPlayerNumbers());
            Assert.False(s.VsPlayer.interactable);
            // The banner copies sit one width apart, whatever the order of the panel's children.
            List<RectTransform> banners = (List<RectTransform>)Host.Get(s.Main, "Banner_rects");
            Assert.Equal(-1f, banners[1].pivot.x - banners[0].pivot.x, 3);
            Assert.Equal(-2f, banners[2].pivot.x - banners[0].pivot.x, 3);

            // Player-number selection must be enabled before "e" and "q" change the count;
            // VsPlayer's interactable state then follows the count both ways.
            s.Main.SetBoolSelectPlayerNumber(true);
            Tap("e", () => PlayerInterface.GetPlayerNumbers() == 2);
            Engine.Step(2);
            Assert.True(s.VsPlayer.interactable);
            Tap("q", () => PlayerInterface.GetPlayerNumbers() == 1);
            Engine.Step(2);
            Assert.False(s.VsPlayer.interactable);
            NoExceptions();
        }
    }
}
