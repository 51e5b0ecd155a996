/*
 * Tests of the survival shop: each visit rolls five upgrade items and one or two gates, and only
 * one item can be taken per visit. Once taken, an upgrade takes effect on damage, cooldown and the
 * hokoridama object. Each test starts a new one-player survival run in "StageSurvivalShop" with
 * Random seeded to 11, so the rolls come out the same on every run. Visit leaves the shop and
 * comes back, and Pick keeps visiting until a wanted upgrade appears, then moves it onto the
 * player.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The survival shop ("StageSurvivalShop"): the roll, one pick per visit, upgrades in effect.</summary>
    public class ShopTests : GameTest
    {
        /// <summary>
        /// Clears the survival score and sets Title mode before choosing one player, then seeds
        /// Random before the scene is built, so every roll repeats from run to run.
        /// </summary>
        public ShopTests()
        {
            // A new run for one player, as the main menu starts it after the last run was left.
            SurvivalStageInterface.SetSurvivalScoreDelete();
            PlayerInterface.SetPlayMode(PlayerInterface.NOW_MODE.Title);
            PlayerInterface.SetPlayerNumbers(1);
            PlayerInterface.SetSurvivalPlayer();
            Random.InitState(11);
            SurvivalScene.FollowLoads();
            SurvivalScene.Build(PlayerInterface.NOW_MODE.SurvivalShop, "StageSurvivalShop", 1);
        }

        /// <summary>Steps until the visit's items are in and the player is remodelled.</summary>
        static void Enter()
        {
            // A visit is ready once the transition has ended, five items are out and the player
            // has player_remodeling. Two more steps follow.
            SurvivalScene.Until(() => !SceneManagementInterface.IsSceneAnimator() && SurvivalScene.Items().Count == 5 && PlayScene.Player(0).GetComponent<player_remodeling>() != null);
            Engine.Step(2);
        }

        /// <summary>Leaves the shop and comes back: a new visit.</summary>
        static void Visit()
        {
            SceneManagementInterface.SetSurvivalShopStage();
            Engine.Step();
            Enter();
        }

        /// <summary>Visits until the roll offers the upgrade, then walks the player into it.</summary>
        static void Pick(string upgrade)
        {
            // A new visit means a new roll. The assert stops the search after 20 visits instead of
            // looping forever.
            for (int visit = 0; SurvivalScene.Items().All(i => i.stutas_name != upgrade); visit++)
            {
                Assert.True(visit < 20, upgrade + " never rolled");
                Visit();
            }
            Touch(SurvivalScene.Items().First(i => i.stutas_name == upgrade));
        }

        static void Touch(Item_control item)
        {
            // Moves the item onto the player, then steps twice so the touch registers.
            item.transform.position = PlayScene.Player(0).transform.position;
            Engine.Step(2);
        }

        [Fact]
        public void TheShopRollsFiveItemsAndAGateAndOnePickPerVisitTakesEffect()
        {
            Enter();
            Assert.Equal(5, SurvivalScene.Items().Count);
            // Of the five items, four have size "S" and one is a large upgrade, with no name
            // repeated.
            Assert.Equal(4, SurvivalScene.Items().Count(i => SurvivalShopInterface.GetStringItem("Size", i.stutas_name) == "S"));
            Assert.Equal(1, SurvivalScene.Items().Count(i => SurvivalShopInterface.IsStutasSizeL(i.stutas_name)));
            Assert.Equal(5, SurvivalScene.Items().Select(i => i.stutas_name).Distinct().Count());
            Assert.InRange(SurvivalScene.Gates().Count, 1, 2);

            Assert.Equal(2f, SurvivalShopInterface.GetSurvivalDamage(0, 2f), 3);
            Pick("Attack_UP");
            Assert.Equal(1, SurvivalShopInterface.GetStutas()["Attack_UP"]);
            // Level 1 of Attack_UP turns a base of 2 into 2.16, that is 2 × 1.08.
            Assert.Equal(2.16f, SurvivalShopInterface.GetSurvivalDamage(0, 2f), 3);
            // Waits up to 300 steps for the upgrade's icon to appear in LeftPanel.
            SurvivalScene.Until(() => SurvivalScene.Shown("LeftPanel").Count > 0, 300);
            Assert.Equal(new[] { "item_Attack_UP" }, SurvivalScene.Shown("LeftPanel"));

            // A second item touched in the same visit is refused.
            Touch(SurvivalScene.Items().First(i => i.stutas_name != "Attack_UP"));
            Assert.Equal(1, SurvivalShopInterface.GetIntStutasUpCount());

            float cool = PlayScene.Player(0).GetComponent<player_function>().cooltime_limit;
            Visit();
            Pick("Cool_Time_DOWN");
            Assert.Equal(1, SurvivalShopInterface.GetStutas()["Cool_Time_DOWN"]);
            // One level of Cool_Time_DOWN multiplies the player's cooldown limit by 0.8.
            Assert.Equal(cool * 0.8f, PlayScene.Player(0).GetComponent<player_function>().cooltime_limit, 4);
            Assert.Equal(1, SurvivalShopInterface.GetStutas()["Attack_UP"]);
            NoExceptions();
        }

        [Fact]
        public void EachLargeUpgradeLeavesTheRollOnceOwnedThenFiveSmallAreOfferedAndTheOwnedOnesTakeEffect()
        {
            Enter();
            // At the start, the hokoridama object is the one from PlayScene.Objects, and gimmick
            // mode is on.
            Assert.Same(PlayScene.Objects["Hokoridama"], BattlePlayerInterface.GetHokoridamaObject());
            Assert.True(PlayerInterface.IsGimmickMode());
            for (int owned = 0; owned < 2; owned++)
            {
                // Exactly one large item is offered on each visit until both are owned. Each
                // starts at level 0 and is at level 1 after the touch.
                Item_control large = SurvivalScene.Items().Single(i => SurvivalShopInterface.IsStutasSizeL(i.stutas_name));
                Assert.Equal(0, SurvivalShopInterface.GetStutas()[large.stutas_name]);
                Touch(large);
                Assert.Equal(1, SurvivalShopInterface.GetStutas()[large.stutas_name]);
                Visit();
            }
            // With both large upgrades owned, all five slots are small ones.
            Assert.Equal(5, SurvivalScene.Items().Count(i => SurvivalShopInterface.GetStringItem("Size", i.stutas_name) == "S"));
            // Owning both large upgrades swaps in the shop's big_hokoridama and turns gimmick mode
            // off.
            Assert.Same(Host.Get(SurvivalShopInterface.instance, "big_hokoridama"), BattlePlayerInterface.GetHokoridamaObject());
            Assert.False(PlayerInterface.IsGimmickMode());
            NoExceptions();
        }

        [Fact]
        public void WithFewerSmallUpgradesLeftThanSlotsTheShopOffersTheOnesLeft()
        {
            Enter();
            foreach (string full in new[] { "Life_max_UP", "Attack_UP", "Defense_UP" })
            {
                // Setting these three small upgrades to 5 takes them out of the roll. That leaves
                // three small upgrades plus a large one, four items in all.
                SurvivalShopInterface.GetStutas()[full] = 5;
            }
            // On a task, so that a roll that never ends fails the case instead of hanging the run.
            var visit = System.Threading.Tasks.Task.Run(() =>
            {
                SceneManagementInterface.SetSurvivalShopStage();
                SurvivalScene.Until(() => !SceneManagementInterface.IsSceneAnimator() && SurvivalScene.Items().Count == 4);
            });
            Assert.True(System.Threading.SpinWait.SpinUntil(() => visit.IsCompleted, 30000), "the roll never ended");
            // Any exception thrown on the task would show up here.
            Assert.Null(visit.Exception);
            // Only the three small upgrades left are offered, compared in sorted order.
            Assert.Equal(new[] { "Cool_Time_DOWN", "Jump_UP", "Move_UP" }, SurvivalScene.Items().Select(i => i.stutas_name).Where(n => !SurvivalShopInterface.IsStutasSizeL(n)).OrderBy(n => n));
            NoExceptions();
        }
    }
}
