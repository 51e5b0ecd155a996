using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Game.Tests
{
    /// <summary>
    /// A match scene (battle, story, tutorial, survival, shop, collection), built as the scene file
    /// holds it: the shared hubs, the battle canvas with its score/time/cover/round/result/pause
    /// canvases, BattlePlayerInterface with the player, box, drone, dust ball and effect prefabs,
    /// PickUpInterface, ObjectFunctionInterface, ScoreInterface, a camera, ground, walls and a ceiling.
    /// Objects go live on Build; Start (the players' spawn, the opening) runs on the first step, so a
    /// mode's own hubs (survival, tutorial) and the canvas prefabs of other modes (CanvasBattleInterface's
    /// TutorialObject, CollectionObject, StutasCanvas: blank here) can be added or set after Build.
    /// </summary>
    public static class PlayScene
    {
        /// <summary>The battle canvas root (CanvasBattleInterface), its children named as ScoreInterface finds them.</summary>
        public static GameObject Canvas;

        /// <summary>The BattlePlayerInterface root.</summary>
        public static GameObject Battle;

        /// <summary>The ScoreInterface root.</summary>
        public static GameObject Score;

        /// <summary>Object prefabs by their Entity_Bullet_list row name.</summary>
        public static readonly Dictionary<string, GameObject> Objects = new Dictionary<string, GameObject>();

        /// <summary>Each player's gamepad by player number, paired as the controller setup pairs them.</summary>
        public static UnityEngine.InputSystem.Gamepad[] Pads;

        /// <summary>Ground top (y) of the stage; players (2 high) stand at y 1: 1P at x -3, 2P at 3, 3P at -9, 4P at 9.</summary>
        public const float GroundTop = 0f;

        /// <summary>Builds the scene: mode and player count set as the menus leave them, the active scene named, each player's pad paired.</summary>
        public static void Build(PlayerInterface.NOW_MODE mode, string scene = "StageOffice", int players = 2)
        {
            PlayerInterface.SetPlayMode(mode);
            PlayerInterface.SetPlayerNumbers(players);
            SceneManager.SetActiveSceneName(scene);
            Objects.Clear();
            Host.Hubs();
            Controllers(players);
            Camera();
            Stage();
            Host.Hub<PickUpInterface>(c => Host.Set(c, "bullet_List", Host.Load<Entity_Bullet_list>()));
            Host.Hub<ObjectFunctionInterface>(c => { });
            foreach (Entity_Bullet_list.Param row in Host.Load<Entity_Bullet_list>().sheets.SelectMany(s => s.list))
            {
                Objects[row.Name] = ObjectPrefab(row);
            }
            foreach (GameObject o in Objects.Values)
            {
                // What a scattering object throws: the inspector list holds a small object.
                Host.Set(o.GetComponent<Bullet_function>(), "Attack_spawn_objects", new List<GameObject> { Objects["Paper_ball"] });
            }
            GameObject drone = DronePrefab();
            Canvas = BattleCanvas(drone);
            Score = ScoreHub(Canvas.GetComponent<CanvasBattleInterface>()).gameObject;
            Battle = BattleHub(drone).gameObject;
            Canvas.SetActive(true);
        }

        /// <summary>A copy of a row's object prefab placed in the scene at the position, as the stage holds its objects.</summary>
        public static GameObject Place(string name, Vector3 position)
        {
            GameObject go = UnityEngine.Object.Instantiate(Objects[name], position, Quaternion.identity);
            go.name = name;
            return go;
        }

        /// <summary>Ends the opening as its clip's event does (Canvas_UI_Opening.SetNotEnable), then steps until play runs and the countdown (where the mode has one) has closed.</summary>
        public static void StartPlay()
        {
            for (int i = 0; i < 10 && !Find("Opening_object").activeSelf; i++)
            {
                Engine.Step();
            }
            Find("Opening_object").GetComponent<Canvas_UI_Opening>().SetNotEnable();
            for (int i = 0; i < 600 && (!ScoreInterface.IsBattlePlayingNow() || ScoreInterface.GetBoolCountdown()); i++)
            {
                Engine.Step();
            }
        }

        /// <summary>Player number id as spawned by BattlePlayerInterface (after the first step).</summary>
        public static GameObject Player(int id)
        {
            return BattlePlayerInterface.GetPlayerControlFromDictionary(id).gameObject;
        }

        /// <summary>A canvas object under the battle canvas, by name (e.g. "PauseObject", "Round_object").</summary>
        public static GameObject Find(string name)
        {
            return Descendants(Canvas.transform).First(t => t.name == name).gameObject;
        }

        /// <summary>The player prefab: player_control, player_function, Player_layermask, Player_message, DrawArc, body and core colliders; tag "Player", layer player.</summary>
        public static GameObject PlayerPrefab(string name = "Player")
        {
            GameObject p = Engine.Prefab(name, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource));
            p.tag = "Player";
            p.layer = LayerMask.NameToLayer("player");
            p.GetComponent<BoxCollider2D>().size = new Vector2(1f, 2f);
            p.GetComponent<Rigidbody2D>().freezeRotation = true;
            GameObject body = Part("Body", p.transform);
            GameObject core = Part("Core", body.transform, typeof(BoxCollider2D));
            core.tag = "Player_core";
            core.layer = LayerMask.NameToLayer("player_core");
            core.GetComponent<BoxCollider2D>().isTrigger = true;
            core.GetComponent<BoxCollider2D>().size = new Vector2(0.8f, 1.6f);
            GameObject gauge = Part("power_gauge_image", p.transform, typeof(RectTransform), typeof(Image), typeof(Animator));
            GameObject lift = Part("Liftup_parent", p.transform);
            GameObject inhale = Part("inhale_object", p.transform, typeof(SpriteRenderer));
            GameObject canvas = MessageCanvas();
            p.GetComponent<Animator>().behaviours.Add(ScriptableObject.CreateInstance<PlayerAnimator>());
            p.AddComponent<Player_layermask>();
            p.AddComponent<DrawArc>();
            p.AddComponent<Player_message>();
            p.AddComponent<player_function>();
            p.AddComponent<player_control>();
            Host.Set(p.GetComponent<player_control>(), "player_core_object", core);
            Host.Set(p.GetComponent<player_control>(), "player_spriteRenderer", p.GetComponent<SpriteRenderer>());
            Host.Set(p.GetComponent<player_function>(), "power_gauge_image", gauge.GetComponent<Image>());
            Host.Set(p.GetComponent<player_function>(), "inhale_object", inhale);
            Host.Set(p.GetComponent<player_function>(), "player_Liftup_parent_object", lift);
            Host.Set(p.GetComponent<Player_message>(), "message_canvas", canvas);
            Host.Set(p.GetComponent<DrawArc>(), "arcObject", Engine.Prefab("Arc", typeof(LineRenderer)));
            FillAll(p);
            return p;
        }

        /// <summary>An enemy prefab: the player prefab driven by Enemy_control (its sheet_name names its Entity_EnemyAllPatterm / parameter / shooting rows), with the "back_enemy_function" core child (enemy_child_unstable).</summary>
        public static GameObject EnemyPrefab(string sheet = "Office_enemy_box_car")
        {
            GameObject e = PlayerPrefab(sheet);
            e.tag = "Enemy";
            GameObject back = Part("back_enemy_function", e.transform, typeof(SpriteRenderer), typeof(CapsuleCollider2D), typeof(enemy_child_unstable));
            back.GetComponent<CapsuleCollider2D>().isTrigger = true;
            Host.Set(back.GetComponent<enemy_child_unstable>(), "Cartridge_gameobject", Objects["Paper_ball"]);
            Host.Set(e.AddComponent<Enemy_control>(), "sheet_name", sheet);
            FillAll(e);
            return e;
        }

        /// <summary>A row's object prefab: SpriteRenderer whose sprite carries the row name, Rigidbody2D, BoxCollider2D, bullet_control, Bullet_function, Bullet_overclip; L rows carry a "platform" child (Bullet_platform, tag Platform) the size of the body.</summary>
        public static GameObject ObjectPrefab(Entity_Bullet_list.Param row)
        {
            GameObject o = Engine.Prefab(row.Name, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(AudioSource));
            float size = row.Size == "L" ? 3f : row.Size == "XS" ? 0.5f : 1f;
            o.GetComponent<BoxCollider2D>().size = new Vector2(size, size);
            o.GetComponent<BoxCollider2D>().isTrigger = true;
            o.GetComponent<SpriteRenderer>().sprite = Sprite(row.Name);
            o.tag = "Object";
            o.layer = LayerMask.NameToLayer("object");
            if (row.Size == "L")
            {
                GameObject top = Part("platform", o.transform, typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Bullet_platform));
                top.tag = "Platform";
                top.layer = LayerMask.NameToLayer("platform");
                top.GetComponent<BoxCollider2D>().size = new Vector2(size, size);
                top.GetComponent<BoxCollider2D>().isTrigger = true;
                top.GetComponent<SpriteRenderer>().size = new Vector2(size, size);
            }
            o.AddComponent<Bullet_overclip>();
            o.AddComponent<Bullet_function>();
            o.AddComponent<bullet_control>();
            FillAll(o);
            return o;
        }

        /// <summary>One gamepad per player, chosen in the controller setup (SetSelectAllControllerAfter), setup then finished.</summary>
        static void Controllers(int players)
        {
            if (NewControllInterface.GetCountControl() >= players)
            {
                return; // a later scene of the same play: the controllers chosen before are kept
            }
            Pads = new UnityEngine.InputSystem.Gamepad[players];
            for (int i = 0; i < players; i++)
            {
                Pads[i] = UnityEngine.InputSystem.InputSystem.AddDevice<UnityEngine.InputSystem.Gamepad>();
                NewControllInterface.SetSelectAllControllerAfter(i, "Gamepad", Pads[i]);
            }
            NewControllInterface.SetSelectControllerFinish();
        }

        static void Camera()
        {
            GameObject cam = Host.Make("Main Camera", null, typeof(Camera), typeof(camera_shake));
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0f, 8f, -10f);
            cam.SetActive(true);
        }

        /// <summary>Ground, side walls and the ceiling limit of a stage 40 wide.</summary>
        static void Stage()
        {
            Block("Ground", "ground", "Ground", new Vector3(0f, GroundTop - 1f, 0f), new Vector2(40f, 2f));
            Block("Wall_left", "wall", "Wall", new Vector3(-21f, 10f, 0f), new Vector2(2f, 24f));
            Block("Wall_right", "wall", "Wall", new Vector3(21f, 10f, 0f), new Vector2(2f, 24f));
            GameObject ceiling = Host.Make("Ceiling_limit", null, typeof(BoxCollider2D), typeof(Ceiling_limit));
            ceiling.tag = "Ceiling";
            ceiling.layer = LayerMask.NameToLayer("ceiling");
            ceiling.transform.position = new Vector3(0f, 30f, 0f);
            ceiling.GetComponent<BoxCollider2D>().size = new Vector2(60f, 2f);
            ceiling.GetComponent<BoxCollider2D>().isTrigger = true;
            ceiling.SetActive(true);
        }

        static void Block(string name, string layer, string tag, Vector3 position, Vector2 size)
        {
            GameObject go = Host.Make(name, null, typeof(BoxCollider2D));
            go.tag = tag;
            go.layer = LayerMask.NameToLayer(layer);
            go.transform.position = position;
            go.GetComponent<BoxCollider2D>().size = size;
            go.SetActive(true);
        }

        static ScoreInterface ScoreHub(CanvasBattleInterface canvas)
        {
            return Host.Hub<ScoreInterface>(c =>
            {
                Host.Set(c, "canvasBattleInterface", canvas);
                Host.Set(c, "enemyParameterList", Host.Load<Entity_EnemyParameterList>());
                Host.Set(c, "enemyParameterAllList", Host.Load<Entity_EnemyAllPatterm>());
                Host.Set(c, "enemy_Shooting_list", Host.Load<Enemy_Shooting_list>());
            });
        }

        static BattlePlayerInterface BattleHub(GameObject drone)
        {
            return Host.Hub<BattlePlayerInterface>(c =>
            {
                Part("CanvasEffect_parent", c.transform, typeof(RectTransform));
                Part("NotEnableEffect_parent", c.transform);
                GameObject pickups = Part("PickUpNotActiveParent", c.transform);
                GameObject mobs = Part("MobNotActiveParent", c.transform);
                pickups.SetActive(false);
                mobs.SetActive(false);
                Host.Set(c, "player_objects_position", new List<Vector2> { new Vector2(-3f, 1f), new Vector2(3f, 1f), new Vector2(-9f, 1f), new Vector2(9f, 1f) });
                Host.Set(c, "player_objects_story_position", new List<Vector2> { new Vector2(-8f, 1f), new Vector2(-4f, 1f), new Vector2(-2f, 1f), new Vector2(0f, 1f) });
                Host.Set(c, "player_object", PlayerPrefab());
                Host.Set(c, "player_box_object", BoxPrefab());
                Host.Set(c, "hokoridama_object", Objects["Hokoridama"]);
                Host.Set(c, "Drone_object", drone);
                Host.Set(c, "PickUpNotActiveParent", pickups);
                Host.Set(c, "MobNotActiveParent", mobs);
                Host.Set(c, "MobCrashedObject", Objects["Paper_ball"]);
                Host.Set(c, "MobReturningObject", Objects["Paper_ball"]);
                Host.Set(c, "IconEffect", Effect("IconEffect", typeof(RectTransform), typeof(Canvas_bullet_Icon_effect), typeof(Canvas_effect_position)));
                GameObject crash = Effect("CrashEffect", typeof(SpriteRenderer), typeof(Effect_outline));
                Host.Set(crash.GetComponent<Effect_outline>(), "image_sprite", crash.GetComponent<SpriteRenderer>());
                Host.Set(c, "CrashEffect", crash);
                Host.Set(c, "GhostEffect", Effect("GhostEffect", typeof(SpriteRenderer), typeof(ActionCode2D.Renderers.SpriteGhostTrailRenderer)));
                Host.Set(c, "DamageEffect", Effect("DamageEffect", typeof(RectTransform), typeof(Canvas), typeof(Canvas_player_damage_effect), typeof(Canvas_effect_position)));
            }, typeof(RectTransform));
        }

        static GameObject Effect(string name, params Type[] types)
        {
            GameObject e = Engine.Prefab(name, types);
            FillAll(e);
            e.SetActive(false);
            return e;
        }

        static GameObject BoxPrefab()
        {
            GameObject box = Engine.Prefab("Player_box", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(player_box_control));
            Host.Set(box.GetComponent<player_box_control>(), "shooting_object", Objects["Paper_ball"]);
            return box;
        }

        /// <summary>The drone: Round_drone_control with its joint, a hidden child and a dummy player that it carries in rescues.</summary>
        static GameObject DronePrefab()
        {
            GameObject drone = Engine.Prefab("Drone", typeof(Rigidbody2D), typeof(DistanceJoint2D), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(AudioSource), typeof(Player_message), typeof(Round_drone_control));
            drone.GetComponent<Rigidbody2D>().gravityScale = 0f;
            GameObject hide = Part("child_hide_object", drone.transform);
            Host.Set(drone.GetComponent<Round_drone_control>(), "child_hide_object", hide);
            GameObject dummy = Engine.Prefab("Player_dummy", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(player_dummy_control));
            GameObject image = Part("dummy_image", dummy.transform, typeof(RectTransform), typeof(Image));
            Host.Set(dummy.GetComponent<player_dummy_control>(), "dummy_sprite", dummy.GetComponent<SpriteRenderer>());
            Host.Set(dummy.GetComponent<player_dummy_control>(), "dummy_image", image.GetComponent<Image>());
            Host.Set(dummy.GetComponent<player_dummy_control>(), "dummy_rect", image.transform);
            Host.Set(drone.GetComponent<Round_drone_control>(), "player_dummy", dummy);
            Host.Set(drone.GetComponent<Player_message>(), "message_canvas", MessageCanvas());
            FillAll(drone);
            return drone;
        }

        /// <summary>The per-character message canvas (Canvas_message_Player and its notice object).</summary>
        static GameObject MessageCanvas()
        {
            GameObject canvas = Engine.Prefab("MessageCanvas", typeof(RectTransform), typeof(Canvas), typeof(Canvas_message_Player));
            GameObject notice = Part("message_object", canvas.transform, typeof(RectTransform), typeof(Animator), typeof(Canvas_message_text));
            Host.Set(canvas.GetComponent<Canvas_message_Player>(), "message_object", notice);
            FillAll(canvas);
            return canvas;
        }

        /// <summary>The battle canvas and the canvases ScoreInterface looks up by name.</summary>
        static GameObject BattleCanvas(GameObject drone)
        {
            GameObject root = Host.Make("CanvasBattle", null, typeof(RectTransform), typeof(CanvasBattleInterface));
            Part("EventSystem", root.transform, typeof(EventSystem), typeof(UnityEngine.InputSystem.UI.MultiplayerEventSystem), typeof(UnityEngine.InputSystem.UI.InputSystemUIInputModule));

            GameObject score = Part("ScoreCanvas", root.transform, typeof(RectTransform), typeof(Canvas_UI_Score));
            List<Image> sliders = new List<Image>();
            for (int i = 0; i < 4; i++)
            {
                GameObject slider = Part("Damage_Slider_" + i, score.transform, typeof(RectTransform), typeof(Image));
                ((RectTransform)slider.transform).sizeDelta = new Vector2(600f, 100f);
                Part("Damage_before_Image", slider.transform, typeof(RectTransform), typeof(Image));
                Part("Damage Text", slider.transform, typeof(RectTransform), typeof(TextMeshProUGUI), typeof(Animator));
                Part("winner Text", slider.transform, typeof(RectTransform), typeof(TextMeshProUGUI));
                sliders.Add(slider.GetComponent<Image>());
            }
            Host.Set(score.GetComponent<Canvas_UI_Score>(), "damage_Sliders", sliders);
            Host.Set(score.GetComponent<Canvas_UI_Score>(), "Result_object", Part("Score_Result", score.transform, typeof(RectTransform), typeof(TextMeshProUGUI)));

            GameObject time = Part("TimeCanvas", root.transform, typeof(RectTransform), typeof(AudioSource), typeof(Canvas_UI_Time));
            GameObject cover = Part("CoverCanvas", root.transform, typeof(RectTransform));
            Inactive("Cover_object", cover.transform, typeof(Canvas_UI_Cover));

            GameObject ui = Part("UICanvas", root.transform, typeof(RectTransform));
            Inactive("Opening_object", ui.transform, typeof(Animator), typeof(Canvas_UI_Opening));
            GameObject round = Inactive("Round_object", ui.transform, typeof(Canvas_UI_round));
            Part("score result", round.transform, typeof(RectTransform));
            Host.Set(round.GetComponent<Canvas_UI_round>(), "Round_bar", RoundBar());
            Host.Set(round.GetComponent<Canvas_UI_round>(), "winner_bar", Engine.Prefab("winner_bar", typeof(RectTransform), typeof(Image)));
            GameObject countdown = Inactive("Countdown_start_object", ui.transform, typeof(Canvas_UI_countdown));
            GameObject add = Inactive("Add_drone_object", countdown.transform, typeof(Canvas_UI_add_object));
            Host.Set(countdown.GetComponent<Canvas_UI_countdown>(), "Add_drone_object", add);
            Host.Set(countdown.GetComponent<Canvas_UI_countdown>(), "Add_text_object", Inactive("Add_text_object", countdown.transform));
            Host.Set(add.GetComponent<Canvas_UI_add_object>(), "Round_Spawn_list_Office", SpawnList());
            Host.Set(add.GetComponent<Canvas_UI_add_object>(), "add_bannercomment_key", "AddObjectText");
            Host.Set(add.GetComponent<Canvas_UI_add_object>(), "Score_audioSource", add.GetComponent<AudioSource>());
            Host.Set(add.GetComponent<Canvas_UI_add_object>(), "Add_Spawn_Position", new List<Vector3> { new Vector3(-10f, 20f, 0f), new Vector3(-4f, 20f, 0f), new Vector3(4f, 20f, 0f), new Vector3(10f, 20f, 0f) });
            Host.Set(add.GetComponent<Canvas_UI_add_object>(), "drone_object", drone);
            Inactive("Result_object", ui.transform);
            Inactive("All_Result_object", ui.transform, typeof(Canvas_UI_Result_controll));
            GameObject pause = Inactive("PauseObject", ui.transform, typeof(EventSystemControl), typeof(Canvas_UI_pause));
            foreach (string button in new[] { "start_button", "next_button" })
            {
                Host.Set(pause.GetComponent<Canvas_UI_pause>(), button, Part(button, pause.transform, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>());
            }

            CanvasBattleInterface battle = root.GetComponent<CanvasBattleInterface>();
            Host.Set(battle, "canvas_UI_Score", score.GetComponent<Canvas_UI_Score>());
            Host.Set(battle, "Canvas_UI_Time", time.GetComponent<Canvas_UI_Time>());
            Host.Set(battle, "StutasCanvas", Engine.Prefab("StutasCanvas", typeof(RectTransform)));
            Host.Set(battle, "TutorialObject", Engine.Prefab("TutorialCanvas", typeof(RectTransform)));
            Host.Set(battle, "CollectionObject", Engine.Prefab("CollectionCanvas", typeof(RectTransform)));
            FillAll(root);
            return root;
        }

        /// <summary>Round_Spawn_list_Office with its prefab references: XS rows carry Paper_ball, S rows Can (each holding Paper_ball), the L row Desk.</summary>
        static Round_Spawn_list_Office SpawnList()
        {
            Round_Spawn_list_Office list = Host.Load<Round_Spawn_list_Office>();
            Dictionary<string, string> bySize = new Dictionary<string, string> { { "XS", "Paper_ball" }, { "S", "Can" }, { "L", "Desk" } };
            foreach (Round_Spawn_Sheet sheet in list.sheet)
            {
                sheet.param.ForEach(p => p.Spawn_list = new List<GameObject> { Objects["Paper_ball"] });
                sheet.param_parent.ForEach(p => p.Spawn_object = Objects[bySize[p.size]]);
                sheet.param_Lsize.ForEach(p => p.Spawn_object_L = Objects["Desk"]);
            }
            return list;
        }

        /// <summary>The result bar that Canvas_UI_round clones per player.</summary>
        static GameObject RoundBar()
        {
            GameObject bar = Engine.Prefab("Round_bar", typeof(RectTransform));
            Part("player Text", bar.transform, typeof(RectTransform), typeof(TextMeshProUGUI));
            GameObject fill = Part("Score Image bar", bar.transform, typeof(RectTransform), typeof(Image));
            ((RectTransform)fill.transform).sizeDelta = new Vector2(600f, 50f);
            Part("score Text", fill.transform, typeof(RectTransform), typeof(TextMeshProUGUI));
            Part("Winner Image main", bar.transform, typeof(RectTransform), typeof(Image));
            return bar;
        }

        /// <summary>A child object with the components (filled later by FillAll).</summary>
        static GameObject Part(string name, Transform parent, params Type[] types)
        {
            return Host.Make(name, parent, types);
        }

        /// <summary>A child canvas object kept inactive until the code opens it (AudioSource added).</summary>
        static GameObject Inactive(string name, Transform parent, params Type[] types)
        {
            GameObject go = Host.Make(name, parent, new[] { typeof(RectTransform), typeof(AudioSource) }.Concat(types).ToArray());
            go.SetActive(false);
            return go;
        }

        static Sprite Sprite(string name)
        {
            Sprite s = (Sprite)Activator.CreateInstance(typeof(Sprite), true);
            s.name = name;
            return s;
        }

        /// <summary>Fills every project component in the tree (Host.Fill).</summary>
        static void FillAll(GameObject root)
        {
            foreach (Transform t in new[] { root.transform }.Concat(Descendants(root.transform)).ToList())
            {
                foreach (MonoBehaviour c in t.GetComponents<MonoBehaviour>())
                {
                    if (c.GetType().Assembly == typeof(PlayerInterface).Assembly)
                    {
                        Host.Fill(c);
                    }
                }
            }
        }

        static IEnumerable<Transform> Descendants(Transform t)
        {
            foreach (Transform child in t)
            {
                yield return child;
                foreach (Transform d in Descendants(child))
                {
                    yield return d;
                }
            }
        }
    }

    /// <summary>
    /// The player's animator controller, as the host adds it: "default" returns to the idle state
    /// "player", every other state returns to it when it ends, and the shoot clip fires its event,
    /// player_function.SetShootingObject, as it starts (the stand-in's states cannot queue, and the
    /// idle "default" trigger of the next step would cut the clip).
    /// </summary>
    public class PlayerAnimator : StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (stateInfo.IsName(Base(animator) + "_default"))
            {
                animator.Play("player");
            }
            if (stateInfo.IsName(Base(animator) + "_shoot"))
            {
                animator.GetComponent<player_function>().SetShootingObject();
            }
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (!stateInfo.IsName("player"))
            {
                animator.Play("player");
            }
        }

        static string Base(Animator animator)
        {
            return animator.gameObject.name.Replace("(Clone)", "");
        }
    }
}
