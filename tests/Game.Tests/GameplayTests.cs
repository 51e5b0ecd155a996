/*
 * Exercises moment-to-moment play. Most cases build a battle, drive player 0 through its pad, step
 * the engine, and check positions, velocities, lists and private fields read with Host.Get. A few
 * build bare objects with Host.Make and call component methods, or collision handlers found by
 * reflection, directly. Boss sets up its own player and score interfaces with a small pattern
 * table and a life of 10, so the boss cases control exactly which rows run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Issue 21: players move, inhale and throw; objects fly, hit and rest; enemies act.</summary>
    public class GameplayTests : GameTest
    {
        static void Battle()
        {
            // The stage is left at its default.
            PlayScene.Build(PlayerInterface.NOW_MODE.Battle);
            PlayScene.StartPlay();
        }

        [Fact]
        public void PlayerWalksRightOnTheStickAndJumpsOnJump()
        {
            Battle();
            GameObject player = PlayScene.Player(0);
            Vector3 start = player.transform.position;

            PlayScene.Pads[0].Set("leftStick", new Vector2(1f, 0f));
            Engine.Step(30);
            PlayScene.Pads[0].Set("leftStick", Vector2.zero);
            // Thirty steps of full right stick carry the player more than 3 units right, facing
            // right, with its height unchanged to 2 decimals.
            Assert.True(player.transform.position.x > start.x + 3f, "walked to " + player.transform.position);
            Assert.True(player.GetComponent<player_control>().IsRight());
            Assert.Equal(start.y, player.transform.position.y, 2);

            // The player stands for 30 steps with the stick neutral before the jump.
            Engine.Step(30);
            PlayScene.Pads[0].Set("buttonSouth", 1f);
            Engine.Step(10);
            PlayScene.Pads[0].Set("buttonSouth", 0f);
            Assert.True(player.transform.position.y > start.y + 2f, "jumped to " + player.transform.position);
            // The player lands within 300 steps: vertical speed 0 and back within 0.01 of the
            // start height.
            StepUntil(() => player.GetComponent<Rigidbody2D>().velocity.y == 0f && player.transform.position.y < start.y + 0.01f, 300);
            NoExceptions();
        }

        [Fact]
        public void SmallObjectInFrontIsInhaledThrownOnFireAndDamagesTheOtherPlayer()
        {
            Battle();
            GameObject player = PlayScene.Player(0);
            // The can is placed half a unit ahead of the player and half a unit below.
            GameObject can = PlayScene.Place("Can", player.transform.position + new Vector3(0.5f, -0.5f, 0f));
            player_function function = player.GetComponent<player_function>();
            // Inhaling puts one entry in the player's pick dictionary and takes the can out of the
            // hierarchy.
            StepUntil(() => function.pick_object_now_dictionary.Count == 1, 30);
            Assert.False(can.activeInHierarchy);

            PlayScene.Pads[0].Set("leftStick", new Vector2(1f, 0f));
            // Right stick with West (fire) for three steps throws the held object rightward.
            PlayScene.Pads[0].Set("buttonWest", 1f);
            Engine.Step(3);
            PlayScene.Pads[0].Set("buttonWest", 0f);
            StepUntil(() => can.GetComponent<bullet_control>().object_bullet_mode == bullet_control.NOW_BULLET_MODE.Bullet, 10);
            PlayScene.Pads[0].Set("leftStick", Vector2.zero);
            Assert.Empty(function.pick_object_now_dictionary);
            // The thrown can carries its thrower's id, 0, and leaves at more than 10 units a
            // second.
            Assert.Equal(0, can.GetComponent<bullet_control>().GetId());
            Assert.True(can.GetComponent<Rigidbody2D>().velocity.x > 10f, "flies at " + can.GetComponent<Rigidbody2D>().velocity);

            // The battle score counts the damage each player deals.
            StepUntil(() => ScoreInterface.GetRoundPlayerDamages()[0] > 0f, 120);
            Assert.Equal(0f, ScoreInterface.GetRoundPlayerDamages()[1]);
            Assert.Equal(bullet_control.NOW_BULLET_MODE.Cartridge, can.GetComponent<bullet_control>().object_bullet_mode);
            NoExceptions();
        }

        [Fact]
        public void ObjectComingToRestOnAnotherObjectDoesNotThrow()
        {
            Battle();
            GameObject lower = PlayScene.Place("Desk", new Vector3(0f, 10f, 0f));
            // The lower desk is made static at start, and the upper one is placed 3.2 above it and
            // parented to it.
            Host.Set(lower.GetComponent<bullet_control>(), "start_static_field", true);
            GameObject upper = PlayScene.Place("Desk", new Vector3(0f, 13.2f, 0f));
            upper.transform.SetParent(lower.transform);
            Engine.Step(2);
            Assert.True(lower.GetComponent<bullet_control>().IsStatic());

            // The upper desk turns Static within 120 steps, and its platform child is in Platform
            // mode.
            StepUntil(() => upper.GetComponent<Rigidbody2D>().bodyType == RigidbodyType2D.Static, 120);
            Assert.Equal(Bullet_platform.NOW_TOUCH_MODE.Platform, upper.GetComponentInChildren<Bullet_platform>().now_touch_mode);
            NoExceptions();
        }

        [Fact]
        public void HitOnAnUnstablePartResetsItsParentObjectsFunction()
        {
            // Gimmick mode is set before the battle is built.
            PlayerInterface.battle_gimmick_mode = PlayerInterface.NOW_GIMMICK_MODE.GIMMICK;
            Battle();
            // A static desk overhead whose unstable part hangs into the throw's path at x 0.
            GameObject desk = PlayScene.Place("Desk", new Vector3(0f, 6f, 0f));
            Host.Set(desk.GetComponent<bullet_control>(), "start_static_field", true);
            GameObject part = Host.Make("unstable", desk.transform, typeof(SpriteRenderer), typeof(CapsuleCollider2D), typeof(Bullet_child_unstable));
            part.transform.localPosition = new Vector3(0f, -5.5f, 0f);
            part.GetComponent<CapsuleCollider2D>().isTrigger = true;
            part.GetComponent<CapsuleCollider2D>().size = new Vector2(1f, 2f);
            part.GetComponent<Bullet_child_unstable>().object_function_mode = Bullet_child_unstable.NOW_FUNCION_MODE.USE_NOT_JOINT;
            Host.Set(part.GetComponent<Bullet_child_unstable>(), "break_limit", 0);
            // The part breaks at once, and the desk's function count starts at 5.
            Host.Set(desk.GetComponent<Bullet_function>(), "now_function_count", 5);
            Engine.Step(420); // the part ignores hits for its first unstable period (6 s)
            // The part is drawn in front of its desk: the desk's order goes down, not the part's.
            Assert.Equal(1, part.GetComponent<SpriteRenderer>().sortingOrder);
            // The desk's sorting order is its layer number minus 1.
            Assert.Equal(PickUpInterface.GetIntBulletLayerNumber(desk.GetComponent<bullet_control>().param) - 1, desk.GetComponent<SpriteRenderer>().sortingOrder);

            GameObject player = PlayScene.Player(0);
            // Player 0 inhales a can and throws it right, into the hanging part.
            PlayScene.Place("Can", player.transform.position + new Vector3(0.5f, -0.5f, 0f));
            StepUntil(() => player.GetComponent<player_function>().pick_object_now_dictionary.Count == 1, 30);
            PlayScene.Pads[0].Set("leftStick", new Vector2(1f, 0f));
            PlayScene.Pads[0].Set("buttonWest", 1f);
            Engine.Step(3);
            PlayScene.Pads[0].Set("buttonWest", 0f);
            PlayScene.Pads[0].Set("leftStick", Vector2.zero);
            // The hit on the part brings the desk's function count from 5 down to 0 within 60
            // steps.
            StepUntil(() => (int)Host.Get(desk.GetComponent<Bullet_function>(), "now_function_count") == 0, 60);
            NoExceptions();
        }

        [Fact]
        public void ParachuteDropsEachOfItsSpawnPrefabsInTurn()
        {
            PlayScene.Build(PlayerInterface.NOW_MODE.Battle);
            GameObject can = PlayScene.Place("Can", new Vector3(0f, 12f, 0f));
            Engine.Step(2);
            Bullet_function function = can.GetComponent<Bullet_function>();
            bullet_control control = can.GetComponent<bullet_control>();
            // Two spawn prefabs and a limit of 2 uses.
            Host.Set(function, "Attack_spawn_objects", new List<GameObject> { PlayScene.Objects["Paper_ball"], PlayScene.Objects["Balloon"] });
            Host.Set(function, "now_function_limit", 2);
            function.SetUseObjectConfig("Parachute", control, control.param, control.object_rigidbody);

            // After two uses exactly one Balloon exists, the second prefab of the list.
            function.SetUseObjectFunction(0, "Parachute");
            function.SetUseObjectFunction(0, "Parachute");
            Assert.Single(Object.FindObjectsOfType<bullet_control>(), b => b.name == "Balloon");
            NoExceptions();
        }

        [Theory]
        [InlineData(Bullet_platform.NOW_TOUCH_MODE.None, 2, 0f)] // one bottom point, facing its target exactly
        [InlineData(Bullet_platform.NOW_TOUCH_MODE.Two, 1, 355f)]
        [InlineData(Bullet_platform.NOW_TOUCH_MODE.Four, 1, 355f)]
        public void PlatformPointFacingItsTargetAcrossZeroDegreesStaysOn(Bullet_platform.NOW_TOUCH_MODE mode, int platforms, float parent_angle)
        {
            GameObject go = Host.Make("platform", null, typeof(SpriteRenderer), typeof(Bullet_platform));
            go.SetActive(true);
            Bullet_platform platform = go.GetComponent<Bullet_platform>();
            platform.now_touch_mode = mode;
            // Sets the bottom points for this mode, then the trigger check must hold at the given
            // parent angle.
            platform.SetPlatformPoint(platforms);

            platform.SetTriggerCondition(parent_angle, false);
            Assert.True(platform.GetConditon());
        }

        [Fact]
        public void MovingPlatformKeepsARiderThatTouchesAgainAndAConveyorHelperComesOff()
        {
            GameObject platform = Host.Make("moving_parts", null, typeof(bullet_child_moving_parts));
            GameObject rider = Host.Make("rider", null, typeof(BoxCollider2D));
            rider.layer = LayerMask.NameToLayer("background");
            platform.SetActive(true);
            rider.SetActive(true);
            // The collision carries only the rider's collider.
            Collision2D touch = new Collision2D { collider = rider.GetComponent<BoxCollider2D>() };
            // Enter, exit, enter: the rider leaves and touches again.
            foreach (string phase in new[] { "OnCollisionEnter2D", "OnCollisionExit2D", "OnCollisionEnter2D" })
            {
                typeof(bullet_child_moving_parts).GetMethod(phase, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(platform.GetComponent<bullet_child_moving_parts>(), new object[] { touch });
            }
            Engine.Step(3);
            // Three steps later the rider is still parented to the platform.
            Assert.Same(platform.transform, rider.transform.parent);

            GameObject box = Host.Make("Box", null, typeof(Rigidbody2D), typeof(bullet_control));
            GameObject mover = Host.Make("moving", box.transform, typeof(bullet_child_moving));
            mover.GetComponent<bullet_child_moving>().object_function_mode = bullet_child_moving.NOW_MOVING_MODE.Conveyor;
            box.SetActive(true);
            // NoExceptions is checked before the body, which is not kinematic once the conveyor
            // helper is disabled.
            mover.GetComponent<bullet_child_moving>().enabled = false;
            NoExceptions();
            Assert.False(box.GetComponent<Rigidbody2D>().isKinematic);
        }

        [Fact]
        public void OneTimeNoticeShowsAgainWhenItsClosedObjectServesAnotherNotice()
        {
            Battle();
            Canvas_message_Player notices = (Canvas_message_Player)Host.Get(PlayScene.Player(0).GetComponent<Player_message>(), "message_Player");
            var open = (List<GameObject>)Host.Get(notices, "open_message_objects");
            // A one-time notice keyed SetCoolTime, closed as its animator would close it.
            notices.SetOpenMessageStandard("Cool time", 0, "SetCoolTime");
            notices.SetCloseMessageFromAnimator(open[0]);
            notices.SetOpenMessageStandard("Can 5pt", 0);
            notices.SetOpenMessageStandard("Cool time", 0, "SetCoolTime");
            // The closed object serves the next notice, and the one-time notice then opens again,
            // so both are open in opening order.
            Assert.Equal(new[] { "Can 5pt", "Cool time" }, open.Select(o => ((UnityEngine.UI.Text)Host.Get(o.GetComponent<Canvas_message_text>(), "pick_text")).text));
            NoExceptions();
        }

        [Fact]
        public void EnemyTurnsTowardThePlayerOnItsLeftAndMovesLeft()
        {
            Battle();
            GameObject enemy = Object.Instantiate(PlayScene.EnemyPrefab(), new Vector3(8f, 1f, 0f), Quaternion.identity);
            // The stage list starts its second enemy on pattern row 1, "Run_Player".
            enemy.GetComponent<Enemy_control>().SetSheetDefaultNumber(1);
            // The enemy starts facing right.
            Assert.True(enemy.transform.localScale.x > 0f);

            // 2P (x 3) is the nearest player: the enemy turns to it during its phase pause, then runs to it.
            Engine.Step(5);
            // Five steps in, the enemy has turned left but has not moved yet.
            Assert.True(enemy.transform.localScale.x < 0f);
            Assert.Equal(8f, enemy.transform.position.x);
            float rightmost = 8f;
            // Up to 150 steps until it reaches x 4, while rightmost records whether it ever moved
            // right.
            for (int i = 0; i < 150 && enemy.transform.position.x > 4f; i++)
            {
                Engine.Step(1);
                rightmost = Mathf.Max(rightmost, enemy.transform.position.x);
            }
            Assert.True(enemy.transform.position.x <= 4f, "enemy at " + enemy.transform.position);
            Assert.Equal(8f, rightmost);
            NoExceptions();
        }

        [Fact]
        public void EnemyWithoutAParameterRowMovesOnToItsNextPhase()
        {
            Battle();
            ((Entity_EnemyParameterList)Host.Get(ScoreInterface.instance, "enemyParameterList")).sheets.ForEach(s => s.list.RemoveAll(p => p.EnemyName == "Office_enemy_box_car"));
            GameObject enemy = Object.Instantiate(PlayScene.EnemyPrefab(), new Vector3(8f, 1f, 0f), Quaternion.identity);
            enemy.GetComponent<Enemy_control>().SetSheetDefaultNumber(1);
            // Without its parameter row, the enemy still comes back to phase 0 within 300 steps.
            StepUntil(() => (int)Host.Get(enemy.GetComponent<Enemy_control>(), "now_phase") == 0, 300);
            NoExceptions();
        }

        [Fact]
        public void DroneKeepsItsGravityInsideTheHoverBandAroundItsHeight()
        {
            GameObject drone = Host.Make("drone", null, typeof(Rigidbody2D), typeof(Enemy_function));
            Enemy_function function = drone.GetComponent<Enemy_function>();
            // Default setup with no arguments, before the move type, gravity, height and band are
            // set by hand.
            function.SetDefaultEnemyFunction(null, null);
            function.move_type = Enemy_function.NOW_MOVE_TYPE.DRONE;
            function.gravity_scale = 1f;
            Host.Set(function, "start_position", new Vector3(0f, 8f, 0f));
            Host.Set(function, "drone_position_y_limit", 2f);
            // A table row whose only field set is Move_Player.
            Entity_EnemyList.Param row = new Entity_EnemyList.Param { Move = "Move_Player" };

            // Rising from below, 1 under the height (band 6 to 10): it keeps rising.
            drone.transform.position = new Vector3(0f, 7f, 0f);
            drone.GetComponent<Rigidbody2D>().gravityScale = -1f;
            function.SetEnemyMovingUpdate(row);
            // Inside the band, the upward gravity of -1 is kept.
            Assert.Equal(-1f, drone.GetComponent<Rigidbody2D>().gravityScale);
            // Above the band it falls.
            drone.transform.position = new Vector3(0f, 10.5f, 0f);
            // At 10.5, above the band's top of 10, gravity turns to 1 and the drone falls.
            function.SetEnemyMovingUpdate(row);
            Assert.Equal(1f, drone.GetComponent<Rigidbody2D>().gravityScale);
        }

        /// <summary>A boss (Enemy_parent_control) in story play on its own table rows (AttackType, Move, powerX, powerY), at full life 10, started.</summary>
        static Enemy_parent_control Boss(params (string, string, float, float)[] rows)
        {
            // A fresh PlayerInterface with five player colours, all red.
            PlayerInterface.instance = Host.Make("Players", null, typeof(PlayerInterface)).GetComponent<PlayerInterface>();
            Host.Set(PlayerInterface.instance, "player_colors", Enumerable.Repeat(Color.red, 5).ToList());
            PlayerInterface.SetPlayMode(PlayerInterface.NOW_MODE.Story);
            ScoreInterface score = Host.Make("Score", null, typeof(ScoreInterface)).GetComponent<ScoreInterface>();
            ScoreInterface.instance = score;
            Entity_EnemyAllPatterm patterns = ScriptableObject.CreateInstance<Entity_EnemyAllPatterm>();
            // Every row belongs to Boss and has an interval of 1 second.
            patterns.sheets.Add(new Entity_EnemyAllPatterm.Sheet { list = rows.Select(r => new Entity_EnemyAllPatterm.Param { Enemy_name = "Boss", AttackType = r.Item1, Move = r.Item2, powerX = r.Item3, powerY = r.Item4, IntervalTime = 1f }).ToList() });
            Host.Set(score, "enemyParameterAllList", patterns);
            Entity_EnemyParameterList parameters = ScriptableObject.CreateInstance<Entity_EnemyParameterList>();
            // Half life 0.5 of the maximum 10 puts the turn at a life of 5.
            parameters.sheets.Add(new Entity_EnemyParameterList.Sheet { list = { new Entity_EnemyParameterList.Param { EnemyName = "Boss", HarfLife = 0.5f } } });
            Host.Set(score, "enemyParameterList", parameters);
            Host.Set(score, "Story_Enemy_life_max", 10f);
            Host.Set(score, "Story_Enemy_life_now", 10f);
            GameObject boss = Host.Make("Boss", null, typeof(SpriteRenderer), typeof(Enemy_parent_control));
            Host.Set(boss.GetComponent<Enemy_parent_control>(), "sheet_name", "Boss");
            // Activated only after every field is set, then given one step to start.
            boss.SetActive(true);
            Engine.Step();
            return boss.GetComponent<Enemy_parent_control>();
        }

        [Fact]
        public void BossGroupsRowsByTheirChildTagAndTurnsToItsSpecialGroupsAtHalfLife()
        {
            // Normal groups 0, 2 (two rows), 3; special groups 0, 1. Each row ends its group's phase.
            Enemy_parent_control boss = Boss(("Child_A_0", "Phase_end", 0f, 0f), ("Child_A_2", "Phase_end", 0f, 0f), ("Child_A_2", "Phase_end", 0f, 0f), ("Child_A_3", "Phase_end", 0f, 0f), ("Child_S_0", "Phase_end", 0f, 0f), ("Child_S_1", "Phase_end", 0f, 0f));
            // Tags 0, 2 and 3 make three normal groups of 1, 2 and 1 rows; the missing tag 1
            // leaves no empty group.
            Assert.Equal(new[] { 1, 2, 1 }, ((List<List<Entity_EnemyList.Param>>)Host.Get(boss, "param_list_list_normal")).Select(g => g.Count));

            // Life falls to half while the second of the three normal groups runs.
            StepUntil(() => (int)Host.Get(boss, "opened_number") == 1, 10);
            // A life of 5 is half of 10, so the boss must switch to its special groups.
            Host.Set(ScoreInterface.instance, "Story_Enemy_life_now", 5f);
            Engine.Step(2);
            Assert.StartsWith("Child_S_", ((Entity_EnemyList.Param)Host.Get(boss, "Enemy_sheet_param_now")).AttackType);
            NoExceptions();
        }

        [Fact]
        public void BossMovesStraightUpToAPointAboveIt()
        {
            // The first row moves to 4 units straight above; y passes 3.9 within 120 steps.
            Enemy_parent_control boss = Boss(("Child_A_0", "Move_point", 0f, 4f), ("Child_A_0", "Move_point", 0f, -4f));
            StepUntil(() => boss.transform.position.y > 3.9f, 120);
            NoExceptions();
        }
    }
}
