/*
 * Checks that scores reach the Steam leaderboards and that the Select_leaderboad browser shows
 * them. Each test starts on a machine whose persona is "Tester" and may seed rival entries through
 * Upload. It then drives play through the game's static interfaces (survival runs, story break
 * times, ending points). Finally it reads the board back, either directly through Board or as the
 * rows the browser builds. The helpers need a fixed order: mode and stage state come first and the
 * score save comes last. The browser is stepped twice after each change before its rows are read.
 */
using System.Collections.Generic;
using System.Linq;
using EasySteamLeaderboard;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>Steam leaderboards (issue 14): uploads from play and the browser Select_leaderboad.</summary>
    public class LeaderboardTests : GameTest
    {
        /// <summary>
        /// Every test runs on a fresh machine with the persona "Tester", the name the assertions
        /// expect on the player's own entries.
        /// </summary>
        public LeaderboardTests()
        {
            Machine("Tester");
        }

        /// <summary>One player's machine: the scene's hubs, started with that Steam persona.</summary>
        internal static void Machine(string persona)
        {
            Host.Boot();
            // The persona is set after Boot but before Hubs, so the hubs are created with the name
            // already in place.
            SteamFriends.PersonaName = persona;
            Host.Hubs();
            Engine.Step();
        }

        /// <summary>Picks the survival robot count and player count as the select menu does.</summary>
        internal static void SurvivalMode(int robots, int players)
        {
            // Title mode comes first, as on the select menu; player count and the survival player
            // are set before the robot limit is stepped.
            PlayerInterface.SetPlayMode(PlayerInterface.NOW_MODE.Title);
            PlayerInterface.SetPlayerNumbers(players);
            PlayerInterface.SetSurvivalPlayer();
            // The limit only moves up one at a time, so robots must be a value it reaches this way
            // (the tests use 50 and 100), otherwise the loop never ends.
            while (PlayerInterface.GetSurvivalRobotLimit() != robots)
            {
                PlayerInterface.SetSurvivalRobotLimitChange(1);
            }
        }

        /// <summary>A survival run on StageOffice that removes some robots, scores an attack and
        /// is saved at its end, as the pause/result canvas does; shop counts, if given, are the run's.</summary>
        internal static void SurvivalRun(int robots, float attack, Dictionary<string, int> shop = null)
        {
            // The score is cleared before the run and SetSurvivalScoreSave runs last, so the saved
            // total holds only this run's removals and attack; in the first test, 5 removals and
            // an attack of 12.5 are expected to save 125000.
            PlayerInterface.SetPlayMode(PlayerInterface.NOW_MODE.Survival);
            SurvivalStageInterface.SetSurvivalScoreDelete();
            if (shop != null)
            {
                SurvivalShopInterface.SetStutas(shop);
            }
            // The scene name is set before the enemy reset and the removals that follow it.
            SceneManager.SetActiveSceneName("StageOffice");
            SurvivalStageInterface.SetSurvivalEnemyReset();
            for (int i = 0; i < robots; i++)
            {
                SurvivalStageInterface.SetSurvivalMobRemove();
            }
            SurvivalStageInterface.SetSurvivalAttackScoreUp(attack);
            SurvivalStageInterface.SetSurvivalScoreSave();
        }

        static List<ESL_LeaderboardEntry> Board(string key)
        {
            // rows is assigned only inside the callback, so a list comes back only if
            // GetLeaderboard invokes the callback before returning; otherwise the result is null
            // and the callers' Single or Select throws.
            List<ESL_LeaderboardEntry> rows = null;
            RFG_ESL_Singleton<EasySteamLeaderboards>.Instance.GetLeaderboard(key, result => rows = result.GlobalEntries, 1, 100);
            return rows;
        }

        static void Upload(string persona, string key, int score)
        {
            // The persona is swapped only around the upload so the entry carries the rival's name,
            // then restored to "Tester" so later saves in the test are the player's.
            SteamFriends.PersonaName = persona;
            SteamSettingInterface.SetSteamScoreUpload(score, key);
            SteamFriends.PersonaName = "Tester";
        }

        /// <summary>The last break of the first story stage, at HARD, one player.</summary>
        static void StoryLastBreak()
        {
            PlayerInterface.SetPlayMode(PlayerInterface.NOW_MODE.Story);
            PlayerInterface.SetPlayerNumbers(1);
            PlayerInterface.SetScoreDefaultDifficultyMode(PlayerInterface.NOW_DIFFICULTY_MODE.HARD);
            SceneManagementInterface.SetStageNameList(TextInterface.GetStagelistFromMode("Story"));
            SceneManagementInterface.SetStageListNumber(0);
            SceneManagementInterface.SetOffListNumber();
            // Setting the break number to GetStoryBreakLimit makes this the last break, the only
            // one the second test shows reaching the speedrun board.
            SceneManagementInterface.SetStoryBreakNumber(SceneManagementInterface.GetStoryBreakLimit());
        }

        /// <summary>The browser: Select_leaderboad with ESL_LeaderboardUI on its object, a rows
        /// parent, the row prefab and the player's own row.</summary>
        static Select_leaderboad Browser()
        {
            GameObject entry = Host.Prefab("Entry", typeof(RectTransform), typeof(ESL_LeaderboardEntryUI));
            GameObject root = Host.Make("Leaderboard", null, typeof(RectTransform), typeof(ESL_LeaderboardUI), typeof(Select_leaderboad));
            Transform rows = Host.Make("Entries", root.transform, typeof(RectTransform)).transform;
            // The player's own row is kept apart from the Entries parent, so Rows reads only the
            // board's rows.
            ESL_LeaderboardEntryUI mine = Host.Make("YourEntry", root.transform, typeof(RectTransform), typeof(ESL_LeaderboardEntryUI)).GetComponent<ESL_LeaderboardEntryUI>();
            Host.Fill(mine);
            ESL_LeaderboardUI ui = root.GetComponent<ESL_LeaderboardUI>();
            ui.EntriesParent = rows;
            ui.EntryPrefab = entry.GetComponent<ESL_LeaderboardEntryUI>();
            ui.UserEntry = mine;
            Select_leaderboad browser = root.GetComponent<Select_leaderboad>();
            // The browser's private fields get the same parent and own row given to
            // ESL_LeaderboardUI, so both components write into one place.
            Host.Set(browser, "entry_list_parent", rows);
            Host.Set(browser, "your_LeaderboardEntry", mine);
            Host.Fill(browser);
            // Activated, then stepped twice so the browser runs its setup and first board load
            // before it is returned.
            root.SetActive(true);
            Engine.Step(2);
            return browser;
        }

        static string[] Rows(Select_leaderboad browser)
        {
            // Each row becomes "name rank score" with the score as the browser formats it, e.g.
            // "Tester 1 1:23.456".
            return ((Transform)Host.Get(browser, "entry_list_parent")).GetComponentsInChildren<ESL_LeaderboardEntryUI>()
                .Select(row => row.PlayerNameText.text + " " + row.RankText.text + " " + row.ScoreText.text).ToArray();
        }

        [Fact]
        public void SurvivalRunSavedAtItsEndTopsItsBoardWithThePersonaName()
        {
            // The rival is seeded at 100000 before the run, so ranking is checked: the player's
            // 125000 must come first.
            Upload("Rival", "Suvival_50_completed_1", 100000);
            Host.Hub<SurvivalShopInterface>(shop => Host.Set(shop, "itemList", Host.Load<Entity_ItemList>()));
            SurvivalMode(50, 1);
            PlayerInterface.SetPlayMode(PlayerInterface.NOW_MODE.SurvivalShop);
            SurvivalShopInterface.SetShopStartDefault();

            SurvivalRun(5, 12.5f);

            List<ESL_LeaderboardEntry> board = Board("Suvival_50_completed_1");
            Assert.Equal(new[] { "Tester 1 125000", "Rival 2 100000" }, board.Select(e => e.PlayerName + " " + e.GlobalRank + " " + e.Score));
            NoExceptions();
        }

        [Fact]
        public void OnlyALowerTimeOnTheLastBreakReplacesTheSpeedrunEntry()
        {
            StoryLastBreak();
            string key = "StageOffice_Boss_1_Speedrun_HARD";

            // Times go up in milliseconds: 90.5 s is stored as 90500, and 80.25 s as 80250.
            SaveDataInterface.SetStoryScoreData(TextInterface.GetStoryKeyScoreDataNow(), 90.5f);
            Assert.Equal("90500", Board(key).Single().Score);
            SaveDataInterface.SetStoryScoreData(TextInterface.GetStoryKeyScoreDataNow(), 80.25f);
            Assert.Equal("80250", Board(key).Single().Score);
            // 95 s is slower than 80.25 s, so the board keeps 80250.
            SaveDataInterface.SetStoryScoreData(TextInterface.GetStoryKeyScoreDataNow(), 95f);
            Assert.Equal("80250", Board(key).Single().Score);

            // An earlier break is no boss speed-run: its best time stays off the board.
            SceneManagementInterface.SetStoryBreakNumber(0);
            SaveDataInterface.SetStoryScoreData(TextInterface.GetStoryKeyScoreDataNow(), 10f);
            Assert.Equal("80250", Board(key).Single().Score);
            NoExceptions();
        }

        [Fact]
        public void BrowserShowsTimesAndEndingPointsThenReturnsToSurvivalOnARobotCountChange()
        {
            StoryLastBreak();
            // Three scores are saved: an 83.456 s speedrun time, 123.4 ending points, then a
            // survival run at 100 robots.
            SaveDataInterface.SetStoryScoreData(TextInterface.GetStoryKeyScoreDataNow(), 83.456f);
            SaveDataInterface.SetEndingScoreData(TextInterface.GetEndingKeyScoreDataNow(), 123.4f);
            SurvivalMode(100, 1);
            SurvivalRun(7, 123.4567f);
            Select_leaderboad browser = Browser();
            // The browser opens on the 50-robot survival board, which stays empty because this run
            // was at 100 robots.
            Assert.Equal("Suvival_50_completed_1", Host.Get(browser, "leaderboard_key"));
            Assert.Empty(Rows(browser));

            // One difficulty change moves to the HARD speedrun board, where 83.456 s shows as
            // 1:23.456.
            browser.SetChangeDifficulty();
            Engine.Step(2);
            Assert.Equal("StageOffice_Boss_1_Speedrun_HARD", Host.Get(browser, "leaderboard_key"));
            Assert.Equal(new[] { "Tester 1 1:23.456" }, Rows(browser));

            // Two further changes reach the ending-score board, shown with a "pt" suffix.
            browser.SetChangeDifficulty();
            browser.SetChangeDifficulty();
            Engine.Step(2);
            Assert.Equal("StageOffice_ending_score_1", Host.Get(browser, "leaderboard_key"));
            Assert.Equal(new[] { "Tester 1 123.4pt" }, Rows(browser));

            // A robot-count change returns to survival, now on the 100-robot board; the run's
            // total shows with thousands separators.
            browser.SetChangeBosscountsNumber();
            Engine.Step(2);
            Assert.Equal("Suvival_100_completed_1", Host.Get(browser, "leaderboard_key"));
            Assert.Equal(new[] { "Tester 1 1,234,600" }, Rows(browser));
            NoExceptions();
        }

        [Fact]
        public void BrowserFormatsABoardWhereThePlayerHasNoEntry()
        {
            // 61005 ms shows as 1:01.005; the player has no entry on this board, so only the
            // rival's row appears.
            Upload("Rival", "StageOffice_Boss_1_Speedrun_HARD", 61005);
            Select_leaderboad browser = Browser();

            browser.SetChangeDifficulty();
            Engine.Step(2);

            Assert.Equal(new[] { "Rival 1 1:01.005" }, Rows(browser));
            NoExceptions();
        }
    }
}
