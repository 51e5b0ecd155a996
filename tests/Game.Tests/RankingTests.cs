/*
 * Runs survival games for one or more simulated player machines through the LeaderboardTests
 * helpers, then checks the rows stored in NCMB, the rank queries and the leaderboard panels that
 * read them. Machine picks the persona whose runs are uploaded next, so the persona active when a
 * panel is built decides which row is marked as the player's own. Rows reads a class's stored
 * objects straight from the query. Panel wires the browser panel's private fields by name, and
 * Shown and Text read the row texts back after the engine has stepped.
 */
using System.Collections.Generic;
using System.Linq;
using NCMB;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Online survival ranking on NCMB, the local top 10 and the rank tools (issue 15).</summary>
    public class RankingTests : GameTest
    {
        /// <summary>A player's machine in the 50-robot, one-player survival mode.</summary>
        static void Machine(string persona)
        {
            LeaderboardTests.Machine(persona);
            LeaderboardTests.SurvivalMode(50, 1);
        }

        /// <summary>
        /// Returns whatever the FindAsync callback assigned before the call returned, so it is null
        /// if that callback has not run by then.
        /// </summary>
        static List<NCMBObject> Rows(string className)
        {
            List<NCMBObject> rows = null;
            new NCMBQuery<NCMBObject>(className).FindAsync((list, e) => rows = list);
            return rows;
        }

        /// <summary>The browser Select_leaderboard_panel with its own row, the rows parent and the
        /// row prefab (a Select_Leaderboard_Button with an Image).</summary>
        static Select_leaderboard_panel Panel()
        {
            // The own row is a child of the panel root, separate from the Rows parent, so Shown
            // never lists it among the ranked rows.
            GameObject root = Host.Make("LeaderboardPanel", null, typeof(RectTransform), typeof(Select_leaderboard_panel));
            Select_Leaderboard_Button mine = Host.Make("MyRow", root.transform, typeof(RectTransform), typeof(Image), typeof(Select_Leaderboard_Button)).GetComponent<Select_Leaderboard_Button>();
            Host.Fill(mine);
            Select_leaderboard_panel panel = root.GetComponent<Select_leaderboard_panel>();
            Host.Set(panel, "my_Leaderboard_Button", mine);
            Host.Set(panel, "rank_object_parent", Host.Make("Rows", root.transform, typeof(RectTransform)));
            Host.Set(panel, "spawn_object_child", Host.Prefab("Row", typeof(RectTransform), typeof(Image), typeof(Select_Leaderboard_Button)));
            Host.Fill(panel);
            // Activating the root and stepping twice lets the panel start and show its first
            // fetched rows before any assertion reads them.
            root.SetActive(true);
            Engine.Step(2);
            return panel;
        }

        /// <summary>Rows shown: "rank name points", with "*" on the player's own (yellow) row.</summary>
        static string[] Shown(Select_leaderboard_panel panel)
        {
            // The own row is recognised only by its yellow Image colour, which the test turns into
            // a trailing "*".
            return ((GameObject)Host.Get(panel, "rank_object_parent")).GetComponentsInChildren<Select_Leaderboard_Button>()
                .Select(b => Text(b, "rank_text") + " " + Text(b, "name_text") + " " + Text(b, "score_text") + (b.GetComponent<Image>().color == Color.yellow ? "*" : "")).ToArray();
        }

        static string Text(Select_Leaderboard_Button row, string field)
        {
            return ((Text)Host.Get(row, field)).text;
        }

        [Fact]
        public void RunsOfThreePlayersRankByPointsAndTheTopListComesBackInOrder()
        {
            Machine("Ann");
            LeaderboardTests.SurvivalRun(3, 30f, new Dictionary<string, int> { { "Life_max_UP", 12 }, { "Jump_UP", 2 } });
            // Ann is alone on the board, so her three-robot run ranks first; Bob's five robots
            // then take first place, and Cid's single robot comes third.
            Assert.Equal(1, NCMBSettingInterface.GetMyRank());
            // Each screen line is cut after its first ": ", and the upload banner text must match
            // one of the remainders.
            Assert.Contains(TextInterface.GetTitleBannerTextName("Server_upload"), Host.Screen().Select(s => s.Substring(s.IndexOf(": ") + 2)));
            Machine("Bob");
            LeaderboardTests.SurvivalRun(5, 50f);
            Assert.Equal(1, NCMBSettingInterface.GetMyRank());
            Machine("Cid");
            LeaderboardTests.SurvivalRun(1, 10f);
            Assert.Equal(3, NCMBSettingInterface.GetMyRank());

            // The panel is built under Ann's machine, so her row, second at 300,000, carries the
            // "*".
            Machine("Ann");
            Select_leaderboard_panel panel = Panel();

            Assert.Equal(new[] { "1 Bob 500,000", "2 Ann 300,000*", "3 Cid 100,000" }, Shown(panel));
            Assert.Equal("2", Text((Select_Leaderboard_Button)Host.Get(panel, "my_Leaderboard_Button"), "rank_text"));
            List<NCMB_HighScore> top = NCMBSettingInterface.GetNCMBfetchRankHighScore();
            // The rankng field holds each player's place from 1 to 3, alongside the "_steam"
            // player ID and version 1.0.
            Assert.Equal(new[] { "Bob_steam 1.0 1", "Ann_steam 1.0 2", "Cid_steam 1.0 3" }, top.Select(h => h.score_list.Survival_player_ID + " " + h.score_list.ver + " " + h.score_list.rankng));
            // Shop counts of ten or more come back whole.
            Assert.Equal(new Dictionary<string, int> { { "Life_max_UP", 12 }, { "Jump_UP", 2 } }, top[1].score_list.Survival_Stutas_Dictionary);

            // The two-player board holds no score of Ann's: while its answer is on the way her row
            // empties and keeps no score to open.
            panel.SetChangePlayernumber();
            // The flag is cleared before stepping, and after two steps the own row must show only
            // dashes and hold no score object.
            NCMBSettingInterface.IsMy_topRank_currented = false;
            Engine.Step(2);
            Select_Leaderboard_Button mine = (Select_Leaderboard_Button)Host.Get(panel, "my_Leaderboard_Button");
            Assert.Equal("- - -", Text(mine, "rank_text") + " " + Text(mine, "name_text") + " " + Text(mine, "score_text"));
            Assert.Null(Host.Get(mine, "select_score_object"));
            NoExceptions();
        }

        [Fact]
        public void ASecondRunUpdatesThePlayersRowOnlyWhenHigher()
        {
            Machine("Ann");
            LeaderboardTests.SurvivalRun(3, 30f);

            // Two robots score less than the stored three, so no update is reported and the single
            // row keeps 300,000.
            LeaderboardTests.SurvivalRun(2, 20f);
            Assert.False(NCMBSettingInterface.IsMyRankUpdate());
            Assert.Equal(300000, System.Convert.ToInt32(Rows("FIFTY_MODE_1").Single()["Survival_score_point"]));

            // Four robots beat three, so the same row is overwritten with both the new points and
            // the new robot count.
            LeaderboardTests.SurvivalRun(4, 40f);
            Assert.True(NCMBSettingInterface.IsMyRankUpdate());
            NCMBObject row = Rows("FIFTY_MODE_1").Single();
            Assert.Equal(400000, System.Convert.ToInt32(row["Survival_score_point"]));
            Assert.Equal(4, System.Convert.ToInt32(row["Survival_score_robot"]));
            NoExceptions();
        }

        [Fact]
        public void TheNearListHoldsThePlayersNeighbours()
        {
            // The order 8 before 7 makes "Me" the last machine used. Each player scores 10 × (9 −
            // i) seconds' worth: i = 7 gives 200,000, i = 3 gives 600,000.
            foreach (int i in new[] { 1, 2, 3, 4, 5, 6, 8, 7 })
            {
                Machine(i == 7 ? "Me" : "P" + i);
                LeaderboardTests.SurvivalRun(1, 10f * (9 - i));
            }
            Select_leaderboard_panel panel = Panel();

            panel.SetChangeNear();
            Engine.Step(2);

            // The near list for rank 7 of 8 shows ranks 3 to 8: four players above and the one
            // below.
            Assert.Equal(new[] { "3 P3 600,000", "4 P4 500,000", "5 P5 400,000", "6 P6 300,000", "7 Me 200,000*", "8 P8 100,000" }, Shown(panel));
            NoExceptions();
        }

        [Fact]
        public void RankmakerSeedsSampleRowsAndQuickStartLeavesTheRankUnset()
        {
            GameObject tools = Host.Make("QuickStart", null, typeof(QuickStart_rankmaker), typeof(QuickStart));
            // make_rank_count is set before activation, so five sample rows exist after one step.
            Host.Set(tools.GetComponent<QuickStart_rankmaker>(), "make_rank_count", 5);
            tools.SetActive(true);
            Engine.Step();

            Assert.Equal(5, Rows("TEN_MODE_1").Count);
            NCMBSettingInterface.SetNCMBfetchTopRankersDefault("TEN_MODE_1");
            // Sample rows come back in descending order, with sample i holding i × 10,000,000
            // points and version 1.1.
            Assert.Equal(new[] { "sample_name_4 1.1 40000000", "sample_name_3 1.1 30000000", "sample_name_2 1.1 20000000", "sample_name_1 1.1 10000000", "sample_name_0 1.1 0" },
                NCMBSettingInterface.GetNCMBfetchRankHighScore().Select(h => h.score_list.Survival_player_name + " " + h.score_list.ver + " " + h.score_list.Survival_score_point));
            // No run has been played, so the player's rank stays 0.
            Assert.Equal(0, NCMBSettingInterface.GetMyRank());
            NoExceptions();
        }

        [Fact]
        public void RunsSavedOfflineFillTheLocalTopTenInOrderAndItsBestIsUploadedOnce()
        {
            Machine("Ann");
            Application.internetReachability = NetworkReachability.NotReachable;
            try
            {
                LeaderboardTests.SurvivalRun(3, 30f);
                LeaderboardTests.SurvivalRun(5, 50f);
                LeaderboardTests.SurvivalRun(1, 10f);
                LeaderboardTests.SurvivalRun(4, 40f);
            }
            finally
            {
                // Restoring reachability in finally keeps later tests online even if a run throws.
                Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            }
            // Offline runs are kept locally only, so the online class stays empty here.
            Assert.Empty(Rows("FIFTY_MODE_1"));

            GameObject ranking = Host.Make("Ranking", null, typeof(RectTransform), typeof(Select_survival_ranking_text));
            Host.Fill(ranking.GetComponent<Select_survival_ranking_text>());
            ranking.SetActive(true);
            Engine.Step(3);

            string[] lines = ((TMPro.TMP_Text)Host.Get(ranking.GetComponent<Select_survival_ranking_text>(), "ranking_text")).text.Split('\n');
            // The local top ten lists "(robots)points" best first, and the six unused slots are
            // padded with "(0)0".
            Assert.Equal(new[] { "(5)500,000", "(4)400,000", "(3)300,000", "(1)100,000" }.Concat(Enumerable.Repeat("(0)0", 6)), lines);
            // Once the ranking text runs online, only the best local score, 500,000, reaches the
            // server, and exactly one row is stored.
            Assert.Equal("Ann 500000", Rows("FIFTY_MODE_1").Select(r => r["Survival_name"] + " " + r["Survival_score_point"]).Single());
            NoExceptions();
        }
    }
}
