/*
 * Tests drive achievements end to end through a test host: gameplay events grant them, flags are
 * saved, pop-ups show one at a time, and Steam is told. The constructor sets up scene hubs and one
 * player. Popups drains the pop-up queue by closing each spawned pop-up and stepping the engine.
 * Browser builds the menu's achievement list, and Shown reads what a UI field displays. Counters
 * are seeded with ES3 just below a threshold, so the grant falls on a known call.
 */
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class AchievementTests : GameTest
    {
        /// <summary>The hubs of a scene after the controller setup, with nothing granted yet.</summary>
        public AchievementTests()
        {
            Host.Hubs();
            // Host.Set writes the named field directly on the controller interface's instance.
            // Tests that need another player count override the 1 set next.
            Host.Set(NewControllInterface.instance, "first_input_field", true);
            PlayerInterface.SetPlayerNumbers(1);
        }

        /// <summary>Closes each pop-up as its animation does, and returns the titles shown in turn.</summary>
        static List<string> Popups()
        {
            List<string> shown = new List<string>();
            // Reads the spawned-object field again after each close and step, so a queued pop-up
            // that spawns in its place is also recorded, in order.
            for (GameObject popup; (popup = (GameObject)Host.Get(AchievementsInterface.instance, "achievement_spawned_object")) != null;)
            {
                shown.Add(((TMP_Text)Host.Get(popup.GetComponent<UI_Achievements_Canvas>(), "Achievement_title")).text);
                popup.GetComponent<UI_Achievements_Canvas>().SetDestroy();
                // Two frames let the destroy and the next queued spawn take effect before the
                // field is read again.
                Engine.Step(2);
            }
            return shown;
        }

        /// <summary>
        /// Ignores GetAchievement's own result and returns only the out flag.
        /// </summary>
        static bool OnSteam(string name)
        {
            SteamUserStats.GetAchievement(name, out bool achieved);
            return achieved;
        }

        [Fact]
        public void StoryWinGrantsItsAchievementsOnceSavedShownInTurnAndOnSteam()
        {
            // A two-player win at the first break of the story stage.
            SceneManagementInterface.SetStageNameList(TextInterface.GetStagelistFromMode("Story"));
            SceneManagementInterface.SetStageListNumber(0);
            SceneManagementInterface.SetStoryBreakNumber(0);
            PlayerInterface.SetPlayerNumbers(2);
            // With two players at stage list 0, break 0, Virus_Buster is saved at once, while
            // Buddy_Style is held back behind the first pop-up.
            AchievementsInterface.SetAchievementStoryWin();
            Assert.True(SaveDataInterface.IsAchievementsData("Virus_Buster"));
            Assert.False(SaveDataInterface.IsAchievementsData("Buddy_Style"));
            // A second request while Virus_Buster's pop-up is up does not queue Buddy_Style again.
            AchievementsInterface.SetAchievementStandard("Buddy_Style");
            Assert.Equal(new[] { TextInterface.GetAchievementsName("Virus_Buster"), TextInterface.GetAchievementsName("Buddy_Style") }, Popups());
            // Reads the raw ES3 key, showing that Buddy_Style is saved by the time its queued
            // pop-up has shown.
            Assert.True(ES3.Load("Achievements_Buddy_Style", false));
            Assert.True(OnSteam("Virus_Buster") && OnSteam("Buddy_Style"));

            // A repeat win on achievements already granted must spawn no pop-up at all.
            AchievementsInterface.SetAchievementStoryWin();
            Assert.Empty(Popups());
            NoExceptions();
        }

        [Fact]
        public void OnlyAHitClampedToTheMaximumGrantsMaximumDamage()
        {
            // A bare object with only a BoxCollider2D makes the damage math depend on the collider
            // size alone.
            BoxCollider2D box = Host.Make("Object", null, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
            box.size = new Vector2(1f, 3.9f);
            AchievementsInterface.SetAchievementDamage(ObjectFunctionInterface.GetFloatDefaultDamageMath(box));
            Assert.Equal(new[] { TextInterface.GetAchievementsName("Catcher") }, Popups());

            // Height 12 is expected to be clamped to the maximum, which grants Maximum_damage,
            // unlike the 3.9 height, which grants only Catcher.
            box.size = new Vector2(1f, 12f);
            AchievementsInterface.SetAchievementDamage(ObjectFunctionInterface.GetFloatDefaultDamageMath(box));
            Assert.Equal(new[] { TextInterface.GetAchievementsName("Maximum_damage") }, Popups());
            NoExceptions();
        }

        [Fact]
        public void CountersGrantCollectorAt200KindsAndMuscularAt1000Lifts()
        {
            // 198 plus the first "Can" gives 199. The second "Can" and "Not_in_collection" add
            // nothing, and "Desk" brings the count to 200, the Collector threshold.
            ES3.Save("Bullet_type", 198);
            SaveDataInterface.SaveBulletData("Can");
            SaveDataInterface.SaveBulletData("Can");
            SaveDataInterface.SaveBulletData("Not_in_collection");
            Assert.False(SaveDataInterface.IsAchievementsData("Collector"));
            SaveDataInterface.SaveBulletData("Desk");
            Assert.Equal(200, SaveDataInterface.LoadBulletCountData());

            // 998 plus two lift saves reaches 1000 on the second call, which grants Muscular.
            ES3.Save("LiftThrow", 998);
            SaveDataInterface.SaveLiftThrowData();
            Assert.False(SaveDataInterface.IsAchievementsData("Muscular"));
            SaveDataInterface.SaveLiftThrowData();
            // Both pop-ups were queued during the counter saves and show in grant order.
            Assert.Equal(new[] { TextInterface.GetAchievementsName("Collector"), TextInterface.GetAchievementsName("Muscular") }, Popups());
            NoExceptions();
        }

        /// <summary>The menu's achievement browser: groups of "AchievementPanel" entries, one per row
        /// of Entity_TextList "Achievements".</summary>
        static Select_achievement_panel Browser()
        {
            Select_achievement_panel panel = null;
            // Built under the SelectMenu root, so panel.transform.root later carries
            // MainSelectInterface.
            Host.Menu("SelectMenu", root =>
            {
                panel = Host.Make("AchievementCanvas", root.transform, typeof(RectTransform), typeof(Select_achievement_panel)).GetComponent<Select_achievement_panel>();
                Host.Fill(panel);
                int count = TextInterface.GetAchievementsList().Count;
                for (int i = 0; i < count; i++)
                {
                    // Opens a new Group every ten entries and otherwise appends to the last one.
                    // For example, entries 0 and 10 open groups, and entries 1 to 9 join the
                    // first.
                    Transform group = i % 10 == 0 ? Host.Make("Group", panel.transform, typeof(RectTransform)).transform : panel.transform.GetChild(panel.transform.childCount - 1);
                    Host.Fill(Host.Make("AchievementPanel", group, typeof(RectTransform), typeof(Image), typeof(Button), typeof(Select_achievement)).GetComponent<Select_achievement>());
                }
            });
            return panel;
        }

        static string Shown(Component c, string field)
        {
            object ui = Host.Get(c, field);
            // Legacy Text and TMP_Text give their text. Anything else is cast to Image and gives
            // its sprite name, so another type throws InvalidCastException.
            return ui is Text text ? text.text : ui is TMP_Text tmp ? tmp.text : ((Image)ui).sprite.name;
        }

        [Fact]
        public void BrowserShowsTheSelectedEntryAndLiveCountersAndResendsToSteamOnOpen()
        {
            SceneManager.SetActiveSceneName("SelectScene");
            AchievementsInterface.SetAchievementStandard("Buddy_Style");
            Popups();
            // Clearing Steam after the grant means the later Steam check proves that opening the
            // browser resends saved achievements.
            SteamUserStats.ResetAllStats(true);
            // The counter field shows this value with a group separator, as "1,233".
            ES3.Save("Throw", 1233);

            Select_achievement_panel panel = Browser();
            StepUntil(() => !SceneManagementInterface.IsSceneAnimator());
            Assert.True(OnSteam("Buddy_Style"));
            Select_achievement[] entries = panel.GetComponentsInChildren<Select_achievement>();
            // The ungranted Virus_Buster entry shows a sprite name with a trailing underscore, and
            // the granted Buddy_Style entry shows one without.
            Assert.Equal(new[] { "achievements_Virus_Buster_", "achievements_Buddy_Style" }, entries.Take(2).Select(e => Shown(e, "achievement_image")));

            // Selecting the second entry fills the detail title and comment from it within two
            // frames.
            panel.transform.root.GetComponent<MainSelectInterface>().SetButtonSelectedDefault(entries[1].GetComponent<Button>());
            Engine.Step(2);
            Assert.Equal(TextInterface.GetAchievementsName("Buddy_Style"), Shown(panel, "achievement_title"));
            Assert.Equal(TextInterface.GetAchievementsTextName("Buddy_Style"), Shown(panel, "achievement_comment"));
            Assert.Equal(TextInterface.GetAchievementsTextName("Throw_Count"), Shown(panel, "Throw_Count_text"));
            Assert.Equal("1,233", Shown(panel, "Throw_Count_text_count"));

            SaveDataInterface.SaveThrowData();
            SteamUserStats.ResetAllStats(true);
            // Turning the panel off and on again runs its enable path, which rereads the counter
            // (1234) and resends to Steam after the reset.
            panel.gameObject.SetActive(false);
            panel.gameObject.SetActive(true);
            Assert.Equal("1,234", Shown(panel, "Throw_Count_text_count"));
            Assert.True(OnSteam("Buddy_Style"));

            // With no entry selected the detail stays and the counters still refresh.
            SaveDataInterface.SaveThrowData();
            panel.transform.root.GetComponent<MainSelectInterface>().SetButtonSelectedDefault();
            Engine.Step(2);
            Assert.Equal(TextInterface.GetAchievementsName("Buddy_Style"), Shown(panel, "achievement_title"));
            Assert.Equal("1,235", Shown(panel, "Throw_Count_text_count"));
            NoExceptions();
        }
    }
}
