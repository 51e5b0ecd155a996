using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Tests
{
    /// <summary>
    /// The story stage ("StageOffice_Story") and the tutorial ("TutorialStage") on top of PlayScene:
    /// the enemies of Enemy_Stage_List, the result canvas's Story_Select_Object, the tutorial
    /// canvas prefab and the opening banner's clip.
    /// </summary>
    public static class StoryScene
    {
        public const string Stage = "StageOffice_Story";

        /// <summary>What the main menu leaves for a story run: the Story list, its first row, the break, the difficulty.</summary>
        public static void Choose(int break_number, PlayerInterface.NOW_DIFFICULTY_MODE difficulty = PlayerInterface.NOW_DIFFICULTY_MODE.NORMAL)
        {
            PlayerInterface.SetScoreDefaultDifficultyMode(difficulty);
            SceneManagementInterface.SetInterfaceChangeNextScean("STORY_SCEAN");
            SceneManagementInterface.SetStageListNumber(0);
            SceneManagementInterface.SetOffListNumber();
            SceneManagementInterface.SetStoryBreakNumber(break_number);
        }

        /// <summary>The story scene in the given mode (Story or Ending); goes live on the next step.</summary>
        public static void Build(PlayerInterface.NOW_MODE mode, int players = 1)
        {
            PlayScene.Build(mode, Stage, players);
            Enemy_Stage_List stages = (Enemy_Stage_List)Host.Get(SceneManagementInterface.instance, "enemy_Stage_List");
            foreach (Enemy_Stage_List.Param row in stages.sheets.SelectMany(s => s.Stage_list).SelectMany(b => b.list.Concat(b.mob_list)))
            {
                row.EnemyObject = Enemy("Office_enemy_box_car");
            }
            Clip(PlayScene.Find("Opening_object"));
            Canvas_UI_Time time = PlayScene.Find("TimeCanvas").GetComponent<Canvas_UI_Time>();
            Host.Set(time, "Countdown_yellow_color", Color.yellow);
            Host.Set(time, "Countdown_red_color", Color.red);

            Background();

            // The result canvas's choice panel: a pause panel whose next button goes on.
            Canvas_UI_pause pause = ResultChoice();
            ((Button)Host.Get(pause, "next_button")).onClick.AddListener(pause.SetToNext);
        }

        /// <summary>The result canvas's choice panel (a pause panel, "Story_Select_Object").</summary>
        public static Canvas_UI_pause ResultChoice()
        {
            GameObject select = Host.Make("Story_Select_Object", PlayScene.Find("Round_object").transform, typeof(RectTransform), typeof(AudioSource), typeof(EventSystemControl), typeof(Canvas_UI_pause));
            Canvas_UI_pause pause = select.GetComponent<Canvas_UI_pause>();
            foreach (string button in new[] { "start_button", "next_button" })
            {
                Host.Set(pause, button, Host.Make(button, select.transform, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>());
            }
            Host.Fill(pause);
            select.SetActive(false);
            return pause;
        }

        /// <summary>The stage background (Canvas_back_ground) and, under the camera (its animator),
        /// the staff roll that the Ending shows: four object rows rolled with "staffroll_n".</summary>
        static void Background()
        {
            GameObject cam = Object.FindObjectOfType<camera_shake>().gameObject;
            cam.AddComponent<Animator>();
            GameObject roll = Host.Make("Staffroll", cam.transform, typeof(RectTransform), typeof(Canvas_back_staffroll));
            roll.SetActive(false);
            Canvas_back_staffroll staff = roll.GetComponent<Canvas_back_staffroll>();
            Host.Set(staff, "text_key", "staffroll_");
            Host.Set(staff, "text_object", PlayScene.Objects.Values.Take(4).ToArray());
            Host.Set(staff, "text_key_position", new[] { new Vector2(-9f, 12f), new Vector2(-3f, 12f), new Vector2(3f, 12f), new Vector2(9f, 12f) });
            Host.Fill(staff);

            GameObject back = Host.Make("BackCanvas", null, typeof(RectTransform), typeof(Canvas_back_ground));
            Canvas_back_ground ground = back.GetComponent<Canvas_back_ground>();
            Host.Set(ground, "back_renderer", Host.Make("back_renderer", back.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>());
            Host.Set(ground, "endroll_object", roll);
            Host.Fill(ground);
            back.SetActive(true);
        }

        /// <summary>The staff roll's text.</summary>
        public static string Staffroll()
        {
            return ((TMPro.TMP_Text)Host.Get(Object.FindObjectOfType<Canvas_back_staffroll>(), "staff_text")).text;
        }

        /// <summary>The button that the result screen offers to go on.</summary>
        public static Button Next()
        {
            return (Button)Host.Get(PlayScene.Find("Story_Select_Object").GetComponent<Canvas_UI_pause>(), "next_button");
        }

        /// <summary>The tutorial scene ("TutorialStage", mode Tutorial): the match scene whose battle
        /// canvas holds the tutorial canvas prefab; goes live on the next step.</summary>
        public static void Tutorial(int players = 1)
        {
            PlayScene.Build(PlayerInterface.NOW_MODE.Tutorial, "TutorialStage", players);
            Clip(PlayScene.Find("Opening_object"));
            Host.Set(PlayScene.Canvas.GetComponent<CanvasBattleInterface>(), "TutorialObject", TutorialPrefab());
        }

        /// <summary>The tutorial canvas: a text panel with "ChapterText" and "CommentText " (trailing
        /// space), the per-player control panel prefab, the objects and the enemy it spawns.</summary>
        static GameObject TutorialPrefab()
        {
            GameObject root = Engine.Prefab("TutorialCanvas", typeof(RectTransform), typeof(AudioSource), typeof(CanvasTutorialInterface));
            GameObject panel = Host.Make("TextPanel", root.transform, typeof(RectTransform));
            Host.Make("ChapterText", panel.transform, typeof(RectTransform), typeof(TMPro.TextMeshProUGUI));
            Host.Make("CommentText ", panel.transform, typeof(RectTransform), typeof(Text));

            GameObject control = Engine.Prefab("ControlImage", typeof(RectTransform), typeof(Image));
            ((RectTransform)control.transform).sizeDelta = new Vector2(300f, 200f);
            Host.Make("PlayerText", control.transform, typeof(RectTransform), typeof(Text));
            foreach (string side in new[] { "LeftControlSpace", "RightControlSpace" })
            {
                GameObject space = Host.Make(side, control.transform, typeof(RectTransform));
                foreach (string button in new[] { "UpImage", "DownImage", "LeftImage", "RightImage" })
                {
                    GameObject b = Host.Make(button, space.transform, typeof(RectTransform), typeof(Animator), typeof(Image));
                    Host.Make("Image", b.transform, typeof(RectTransform), typeof(Image));
                    Host.Make("Text", b.transform, typeof(RectTransform), typeof(Text));
                }
            }

            CanvasTutorialInterface tutorial = root.GetComponent<CanvasTutorialInterface>();
            Host.Set(tutorial, "control_image", control);
            Host.Set(tutorial, "Enemy_object", Enemy("Office_enemy_box_car"));
            List<Entity_Bullet_list.Param> rows = Host.Load<Entity_Bullet_list>().sheets.SelectMany(s => s.list).Where(r => r.Name != "Hokoridama" && !r.Name.StartsWith("Rescue")).ToList();
            foreach (string size in new[] { "XS", "S", "L" })
            {
                Host.Set(tutorial, size + "size_object_list", rows.Where(r => r.Size == size).Select(r => PlayScene.Objects[r.Name]).ToArray());
            }
            return root;
        }

        /// <summary>An enemy prefab: the player body with Enemy_control on the sheet name.</summary>
        public static GameObject Enemy(string sheet)
        {
            GameObject e = PlayScene.PlayerPrefab(sheet);
            e.AddComponent<Enemy_control>();
            Host.Set(e.GetComponent<Enemy_control>(), "sheet_name", sheet);
            return e;
        }

        /// <summary>The banner's animator starts off; its clip, once the banner enables it, calls
        /// the clip events SetAudioSound and, at its end, SetNotEnable (unscaled time).</summary>
        static void Clip(GameObject opening)
        {
            opening.GetComponent<Animator>().enabled = false;
            opening.AddComponent<OpeningClip>();
        }
    }

    /// <summary>The opening banner's clip with its two events (the stand-in animator has no clips).</summary>
    public class OpeningClip : MonoBehaviour
    {
        int frames;

        void OnEnable()
        {
            frames = 0;
        }

        void Update()
        {
            if (!GetComponent<Animator>().enabled)
            {
                return;
            }
            frames++;
            if (frames == 1)
            {
                GetComponent<Canvas_UI_Opening>().SetAudioSound();
            }
            if (frames == 90)
            {
                GetComponent<Animator>().enabled = false;
                GetComponent<Canvas_UI_Opening>().SetNotEnable();
            }
        }
    }
}
