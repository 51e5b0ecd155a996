using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Game.Tests
{
    /// <summary>
    /// The survival scenes ("StageSurvivalShop" and the stages of Enemy_Stage_List.Survival_sheets)
    /// as their scene files hold them: the match scene of PlayScene, plus the status canvas
    /// (CanvasStutas), SurvivalStageInterface, SurvivalShopInterface with its drone, item, signal and
    /// warp gate prefabs, the shop's robot counter, and the mob and boss prefabs of the survival sheets.
    /// </summary>
    public static class SurvivalScene
    {
        /// <summary>Mobs per survival sheet (each sheet also has one boss).</summary>
        public static int Mobs = 3;

        /// <summary>Builds the named survival scene in the mode the scene change set; it goes live on the next step.</summary>
        public static void Build(PlayerInterface.NOW_MODE mode, string scene, int players = 1)
        {
            PlayScene.Build(mode, scene, players);
            Host.Set(PlayScene.Canvas.GetComponent<CanvasBattleInterface>(), "StutasCanvas", StutasCanvas());
            PlayScene.Find("Opening_object").GetComponent<Animator>().enabled = false;
            PlayScene.Find("Opening_object").AddComponent<OpeningClip>();
            Select();
            Host.Hub<SurvivalStageInterface>(c => { });
            Host.Hub<SurvivalShopInterface>(c =>
            {
                Host.Set(c, "itemList", Host.Load<Entity_ItemList>());
                GameObject big = PlayScene.ObjectPrefab(Host.Load<Entity_Bullet_list>().sheets.SelectMany(t => t.list).First(r => r.Name == "Hokoridama"));
                big.transform.localScale = new Vector3(3f, 3f, 1f);
                Host.Set(c, "big_hokoridama", big);
                Host.Set(c, "item_drone", Drone("Item_drone", Round_drone_control.NOW_DRONE_MODE.Item));
                Host.Set(c, "item_object", Carried("Item_object", "Item", typeof(Item_control)));
                Host.Set(c, "warp_signal_drone", Drone("Warp_signal_drone", Round_drone_control.NOW_DRONE_MODE.Signal));
                Host.Set(c, "signal_object", Carried("Warp_signal", "Untagged", typeof(Warp_signal_sprite)));
                Host.Set(c, "warpzone", Warpzone());
            });
            if (mode == PlayerInterface.NOW_MODE.SurvivalShop)
            {
                GameObject signal = Host.Make("Robot_signal", null, typeof(RectTransform), typeof(UI_survival_shop_robot_signal));
                Host.Fill(signal.GetComponent<UI_survival_shop_robot_signal>());
                signal.SetActive(true);
            }
            Enemies();
        }

        /// <summary>Builds each scene of the run as it loads, as Unity loads the scene file: the
        /// shop and stages, the end roll, the thank-you scene and the title.</summary>
        public static void FollowLoads()
        {
            SceneManager.sceneLoaded += (s, m) =>
            {
                switch (s.name)
                {
                    case "FirstTitleScene":
                        Host.TitleScene();
                        break;
                    case "TrialThankyou":
                        Host.Hubs();
                        Thanks();
                        break;
                    case "StageSurvivalEndroll":
                        Build(PlayerInterface.GetPlayMode(), s.name, PlayerInterface.GetPlayerNumbers());
                        Endroll();
                        break;
                    default:
                        if (PlayerInterface.IsPlaySurvivalMode())
                        {
                            Build(PlayerInterface.GetPlayMode(), s.name, PlayerInterface.GetPlayerNumbers());
                        }
                        break;
                }
            };
        }

        /// <summary>Steps until the condition holds; stops at the first exception of the project's code.</summary>
        public static void Until(Func<bool> condition, int frames = 1200)
        {
            for (int i = 0; i < frames && !condition() && Engine.Exceptions.Count == 0; i++)
            {
                Engine.Step();
            }
            Xunit.Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
            Xunit.Assert.True(condition(), "condition not reached in " + frames + " frames");
        }

        /// <summary>Plays the stage as a player does: a can thrown by player 1 at each mob's breakable
        /// core once it takes hits, and at the boss's core, until the result screen offers its choice.
        /// Returns the run's score at the boss's fall (before the result's bonuses).</summary>
        public static double Fight()
        {
            double before = -1;
            for (int frame = 0; frame < 6000 && !Results().gameObject.activeSelf && Engine.Exceptions.Count == 0; frame++)
            {
                Engine.Step();
                if (before < 0 && ScoreInterface.now_battlescene_mode == ScoreInterface.NOW_BATTLESCENE_MODE.Result)
                {
                    before = SurvivalStageInterface.GetSurvivalNormalScore();
                }
                if (!ScoreInterface.IsBattlePlayingNow() || frame % 5 != 0)
                {
                    continue;
                }
                foreach (enemy_child_unstable core in UnityEngine.Object.FindObjectsOfType<enemy_child_unstable>())
                {
                    if (core.object_enemy_mode != enemy_child_unstable.NOW_ENEMY_MODE.SURVIVAL)
                    {
                        Throw(0, core.transform.parent.Find("Body/Core").position);
                    }
                    else if ((float)Host.Get(core, "function_time") < 0f)
                    {
                        Throw(0, core.transform.position);
                    }
                }
            }
            Xunit.Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
            Xunit.Assert.True(Results().gameObject.activeSelf, "the stage did not end");
            return before;
        }

        /// <summary>A can thrown by the player (or the enemy, id 4) that reaches the point.</summary>
        public static void Throw(int id, Vector3 at)
        {
            GameObject can = PlayScene.Place("Can", at);
            GameObject thrower = PlayerInterface.IsEnemyId(id) ? BattlePlayerInterface.GetEnemyObjectList()[0] : PlayScene.Player(id);
            can.GetComponent<bullet_control>().SetShootingDefault(id, thrower);
            can.GetComponent<bullet_control>().SetShootingForce(new Vector2(0f, -1f));
        }

        /// <summary>The rolled items of the visit (Item_control), alive.</summary>
        public static List<Item_control> Items()
        {
            return UnityEngine.Object.FindObjectsOfType<Item_control>().ToList();
        }

        /// <summary>The rolled warp gates of the visit.</summary>
        public static List<survival_warp_point> Gates()
        {
            return UnityEngine.Object.FindObjectsOfType<survival_warp_point>().ToList();
        }

        /// <summary>The sprite names the status canvas shows in a panel ("LeftPanel": upgrades, "RightPanel": cleared stages).</summary>
        public static List<string> Shown(string panel)
        {
            Transform slots = UnityEngine.Object.FindObjectOfType<CanvasStutas>().transform.Find("Panel/" + panel);
            return slots.Cast<Transform>().Select(t => t.GetComponent<Image>()).Where(i => i.enabled).Select(i => i.sprite.name).ToList();
        }

        /// <summary>The result canvas's choice panel (a pause panel, "Story_Select_Object"), whose next button goes on.</summary>
        static void Select()
        {
            StoryScene.ResultChoice();
        }

        /// <summary>The choice panel of the result canvas.</summary>
        public static Canvas_UI_pause Results()
        {
            return PlayScene.Find("Story_Select_Object").GetComponent<Canvas_UI_pause>();
        }

        /// <summary>The end roll's canvas (UI_SurvivalEndingCanvas): staff roll text, bonus count, the run's score panel.</summary>
        static void Endroll()
        {
            GameObject canvas = Host.Make("SurvivalEndingCanvas", null, typeof(RectTransform), typeof(UI_SurvivalEndingCanvas));
            Host.Set(canvas.GetComponent<UI_SurvivalEndingCanvas>(), "score_Panel", ScorePanel("Score_Panel", canvas.transform));
            Host.Fill(canvas.GetComponent<UI_SurvivalEndingCanvas>());
            canvas.SetActive(true);
        }

        /// <summary>"TrialThankyou": Canvas_UI_Thanks with the survival interface and score board prefabs.</summary>
        static void Thanks()
        {
            GameObject thanks = Host.Make("Canvas_UI_Thanks", null, typeof(RectTransform), typeof(AudioSource), typeof(Canvas_UI_Thanks));
            Host.Set(thanks.GetComponent<Canvas_UI_Thanks>(), "Survival_interface", Engine.Prefab("Survival_interface", typeof(RectTransform)));
            GameObject board = Engine.Prefab("Survival_Score_borad", typeof(RectTransform));
            ScorePanel("Survival_Score_borad", null, board);
            Host.Set(thanks.GetComponent<Canvas_UI_Thanks>(), "Survival_Score_borad", board);
            Host.Fill(thanks.GetComponent<Canvas_UI_Thanks>());
            thanks.SetActive(true);
        }

        /// <summary>A Survival_Score_Panel with its texts and its item and stage slots.</summary>
        static Survival_Score_Panel ScorePanel(string name, Transform parent, GameObject on = null)
        {
            GameObject panel = on ?? Host.Make(name, parent, typeof(RectTransform));
            panel.AddComponent<Survival_Score_Panel>();
            GameObject items = Host.Make("ItemPanel", panel.transform, typeof(RectTransform));
            GameObject stages = Host.Make("StagePanel", panel.transform, typeof(RectTransform));
            for (int i = 0; i < 3; i++)
            {
                Host.Make("Count", Host.Make("Item_" + i, items.transform, typeof(RectTransform), typeof(Image)).transform, typeof(RectTransform), typeof(Image));
                Host.Make("Stage_" + i, stages.transform, typeof(RectTransform), typeof(Image));
            }
            Host.Fill(panel.GetComponent<Survival_Score_Panel>());
            return panel.GetComponent<Survival_Score_Panel>();
        }

        /// <summary>The status canvas that CanvasBattleInterface clones: upgrade slots (LeftPanel, each with a count image) and cleared-stage slots (RightPanel).</summary>
        static GameObject StutasCanvas()
        {
            GameObject canvas = Engine.Prefab("StutasCanvas", typeof(RectTransform), typeof(CanvasStutas));
            GameObject panel = Host.Make("Panel", canvas.transform, typeof(RectTransform));
            GameObject left = Host.Make("LeftPanel", panel.transform, typeof(RectTransform));
            GameObject right = Host.Make("RightPanel", panel.transform, typeof(RectTransform));
            for (int i = 0; i < 6; i++)
            {
                GameObject slot = Host.Make("Stutas_" + i, left.transform, typeof(RectTransform), typeof(Image));
                Host.Make("Count", slot.transform, typeof(RectTransform), typeof(Image));
            }
            for (int i = 0; i < 3; i++)
            {
                Host.Make("Stage_" + i, right.transform, typeof(RectTransform), typeof(Image));
            }
            GameObject banner = Host.Make("banner_item", canvas.transform, typeof(RectTransform));
            banner.SetActive(false);
            Host.Set(canvas.GetComponent<CanvasStutas>(), "banner_item", banner);
            return canvas;
        }

        /// <summary>A shop drone: it hovers where it is put (the stand-in has no joints to hang its load on).</summary>
        static GameObject Drone(string name, Round_drone_control.NOW_DRONE_MODE mode)
        {
            GameObject drone = Engine.Prefab(name, typeof(Rigidbody2D), typeof(DistanceJoint2D), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(AudioSource), typeof(Round_drone_control));
            drone.GetComponent<Rigidbody2D>().gravityScale = 0f;
            drone.GetComponent<Round_drone_control>().object_drone_mode = mode;
            Host.Set(drone.GetComponent<Round_drone_control>(), "child_hide_object", Host.Make("child_hide_object", drone.transform));
            Host.Fill(drone.GetComponent<Round_drone_control>());
            return drone;
        }

        /// <summary>What a drone carries (item box or warp signal): sprite, box, body held in place.</summary>
        static GameObject Carried(string name, string tag, Type script)
        {
            GameObject o = Engine.Prefab(name, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer), script);
            o.tag = tag;
            o.GetComponent<Rigidbody2D>().gravityScale = 0f;
            if (script == typeof(Item_control))
            {
                GameObject number = Host.Make("number_sprite", o.transform, typeof(SpriteRenderer));
                Host.Set(o.GetComponent<Item_control>(), "number_sprite", number.GetComponent<SpriteRenderer>());
            }
            return o;
        }

        /// <summary>The warp gate: a trigger zone with survival_warp_point.</summary>
        static GameObject Warpzone()
        {
            GameObject gate = Engine.Prefab("Warpzone", typeof(BoxCollider2D), typeof(survival_warp_point));
            gate.GetComponent<BoxCollider2D>().isTrigger = true;
            gate.GetComponent<BoxCollider2D>().size = new Vector2(4f, 4f);
            return gate;
        }

        /// <summary>Fills the survival sheets' mob, boss and end-roll lists with enemy prefabs (scene references the JSON cannot hold).</summary>
        static void Enemies()
        {
            Enemy_Stage_List list = (Enemy_Stage_List)Host.Get(SceneManagementInterface.instance, "enemy_Stage_List");
            GameObject mob = Enemy("Office_enemy_drone");
            GameObject boss = Enemy("Office_enemy_box_car");
            foreach (Enemy_Stage_List.Survival_Sheet sheet in list.Survival_sheets)
            {
                sheet.mob_list = Enumerable.Repeat(mob, Mobs).ToList();
                sheet.boss_middle_list = new List<GameObject> { boss };
                sheet.boss_big_list = new List<GameObject> { boss };
            }
            list.survival_endroll_sheet.mob_list = new List<GameObject> { mob };
        }

        /// <summary>An enemy: the player body with Enemy_control on its Entity_EnemyAllPatterm sheet, and the breakable core child "back_enemy_function".</summary>
        static GameObject Enemy(string sheet)
        {
            GameObject e = PlayScene.PlayerPrefab(sheet);
            e.AddComponent<Enemy_control>();
            Host.Set(e.GetComponent<Enemy_control>(), "sheet_name", sheet);
            GameObject back = Host.Make("back_enemy_function", e.transform, typeof(SpriteRenderer), typeof(CapsuleCollider2D), typeof(enemy_child_unstable));
            back.transform.localPosition = new Vector3(0f, 3f, 0f);
            back.GetComponent<CapsuleCollider2D>().isTrigger = true;
            Host.Set(back.GetComponent<enemy_child_unstable>(), "Cartridge_gameobject", PlayScene.Objects["Paper_ball"]);
            Host.Fill(back.GetComponent<enemy_child_unstable>());
            return e;
        }
    }
}
