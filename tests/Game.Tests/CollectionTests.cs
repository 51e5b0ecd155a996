/*
 * Checks the object collection browser. Open builds the collection stage and hands the battle
 * canvas a collection canvas put together by CollectionPrefab. It also puts OpeningClip in place
 * of the opening banner's animator and points each collection row at a scene prefab. It saves the
 * given objects as thrown, then steps until the browser is open. Shown turns any named text or
 * image field of the canvas into a string, and Copies counts live objects by sprite name, so the
 * asserts compare labels and spawned copies. The cases cover revealed and unthrown rows, spawn
 * timing and the fifteen-copy limit, selector wrap-around, and a gap in the bullet list.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The collection browser of "StageCollection": the match scene in Collection mode, whose
    /// battle canvas opens the collection canvas (Canvas_UI_Collection) on its first step.</summary>
    public class CollectionTests : GameTest
    {
        /// <summary>
        /// Set at the end of Open; every case calls Open first, and Shown reads from this canvas.
        /// </summary>
        Canvas_UI_Collection collection;

        /// <summary>Builds StageCollection (English, the given objects already thrown), steps until the
        /// collection is open and its opening banner is over.</summary>
        void Open(params string[] thrown)
        {
            // The language is saved before the build, so the English texts are the ones shown and
            // asserted.
            ES3.Save("Language", "eg");
            PlayScene.Build(PlayerInterface.NOW_MODE.Collection, "StageCollection");
            // Host.Set replaces the battle canvas's CollectionObject with the prefab built below,
            // and the battle canvas opens that on its first step.
            Host.Set(PlayScene.Canvas.GetComponent<CanvasBattleInterface>(), "CollectionObject", CollectionPrefab());
            // The opening banner's clip (its events start the collection's play).
            PlayScene.Find("Opening_object").GetComponent<Animator>().enabled = false;
            PlayScene.Find("Opening_object").AddComponent<OpeningClip>();
            // The Object_Collection asset points each sheet row at the object's prefab.
            foreach (Shooting_Object_Sheet row in ((Object_Collection)Host.Get(SaveDataInterface.instance, "object_Collection")).sheet.SelectMany(s => s.stage_objects))
            {
                // Each row gets exactly one shoot object: the scene prefab keyed by the row's
                // Param_name.
                row.shoot_objects = new[] { PlayScene.Objects[row.Param_name] };
            }
            foreach (string name in thrown)
            {
                // These objects are saved as thrown before the browser opens, so they start
                // revealed.
                SaveDataInterface.SaveBulletData(name);
            }
            // The opening banner ends and the collection plays.
            StepUntil(() => Object.FindObjectOfType<Canvas_UI_Collection>() != null && !PlayScene.Find("Opening_object").activeSelf);
            collection = Object.FindObjectOfType<Canvas_UI_Collection>();
        }

        /// <summary>The collection canvas prefab: the stat texts and images, and the select panel (a pause
        /// panel) holding the stage and number selectors.</summary>
        static GameObject CollectionPrefab()
        {
            GameObject canvas = Engine.Prefab("CollectionCanvas", typeof(RectTransform), typeof(AudioSource), typeof(Canvas_UI_Collection));
            // The select panel is a pause panel, so the select input opens it through the pause
            // logic.
            GameObject panel = Host.Make("Select_panel", canvas.transform, typeof(RectTransform), typeof(AudioSource), typeof(EventSystemControl), typeof(Canvas_UI_pause));
            foreach (string selector in new[] { "StageSelect", "NumberSelect" })
            {
                Host.Make(selector, panel.transform, typeof(RectTransform), typeof(AudioSource), typeof(Canvas_UI_Collection_select));
            }
            // The pause panel is filled only after both selectors are its children.
            Host.Fill(panel.GetComponent<Canvas_UI_pause>());
            // The panel starts hidden; the selector case opens it with the select input.
            panel.SetActive(false);
            // The canvas gets this panel as its Select_panel before its remaining fields are
            // filled.
            Host.Set(canvas.GetComponent<Canvas_UI_Collection>(), "Select_panel", panel);
            Host.Fill(canvas.GetComponent<Canvas_UI_Collection>());
            return canvas;
        }

        /// <summary>What a text or image field of the collection canvas shows (an image by its sprite's name).</summary>
        string Shown(string field)
        {
            object ui = Host.Get(collection, field);
            // A field can be legacy Text, TextMeshPro text or an Image; for an Image the sprite's
            // name is returned, so main_image reads Paper_ball.
            return ui is Text t ? t.text : ui is TMP_Text m ? m.text : ((Image)ui).sprite.name;
        }

        /// <summary>Live copies of an object in the scene.</summary>
        static int Copies(string name)
        {
            // Counts every SpriteRenderer whose sprite has this name, so anything showing the
            // sprite counts as a copy.
            return Object.FindObjectsOfType<SpriteRenderer>().Count(r => r.sprite != null && r.sprite.name == name);
        }

        [Fact]
        public void FirstObjectShowsItsRowAndSpawnsThreeCopies()
        {
            Open("Paper_ball");
            Assert.Equal("No.1 Paper ball", Shown("object_name"));
            Assert.Equal("A crumpled sheet of paper", Shown("object_comment"));
            Assert.Equal("Paper_ball", Shown("main_image"));
            Assert.Equal("icon_Arc", Shown("icon_image"));
            Assert.Equal("Arc", Shown("icon_main_text"));
            Assert.Equal("Flies in a plain arc", Shown("icon_comment_text"));
            Assert.Equal("Office", Shown("StageText"));
            Assert.Equal("No.1", Shown("NumberText"));
            Assert.Equal("Size", Shown("SizeText"));
            Assert.Equal("XS", Shown("SizeNumberText"));
            Assert.Equal("8", Shown("MassNumberText"));
            Assert.Equal("4", Shown("GraNumberText"));
            Assert.Equal("0.7", Shown("AttackNumberText"));
            Assert.Equal("Genre:Trash", Shown("StatusText"));
            // Opening on a thrown object spawns three copies within 120 steps.
            StepUntil(() => Copies("Paper_ball") == 3, 120);
            NoExceptions();
        }

        [Fact]
        public void NeverThrownShowsThePlaceholderAndSpawnsNothingUntilSaved()
        {
            Open();
            // With nothing saved, row 1 shows the placeholder name, image and texts, while the
            // size still reads XS.
            Assert.Equal("No.1 XXXXXXXXXX", Shown("object_name"));
            Assert.Equal("icon_Cartridge", Shown("main_image"));
            Assert.Equal("Not thrown yet", Shown("object_comment"));
            Assert.Equal("icon_Cartridge", Shown("icon_image"));
            Assert.Equal("???", Shown("icon_main_text"));
            Assert.Equal("Throw it to find out", Shown("icon_comment_text"));
            Assert.Equal("XS", Shown("SizeNumberText"));
            // After 90 steps there is still no copy: an unthrown object spawns nothing.
            Engine.Step(90);
            Assert.Equal(0, Copies("Paper_ball"));
            // Instead of spawning, the canvas's AudioSource has played the boo clip taken from
            // AudioInterface.
            Assert.Contains(Host.Get(AudioInterface.instance, "player_boo_clip"), collection.GetComponent<AudioSource>().played);

            // Only objects of the collection count, each once.
            SaveDataInterface.SaveBulletData("Hokoridama");
            SaveDataInterface.SaveBulletData("Paper_ball");
            SaveDataInterface.SaveBulletData("Paper_ball");
            Assert.False(SaveDataInterface.IsBulletData("Hokoridama"));
            Assert.True(ES3.Load("Bullet_Paper_ball", false));
            Assert.Equal(1, ES3.Load("Bullet_type", 0));

            // Stepping the number forward and back reloads row 1, which now shows its revealed
            // name.
            collection.SetNumberChange(1);
            collection.SetNumberChange(-1);
            Assert.Equal("No.1 Paper ball", Shown("object_name"));
            // Once the object is saved, a spawn request brings the three copies.
            collection.SetSpawnCollection();
            StepUntil(() => Copies("Paper_ball") == 3, 120);
            NoExceptions();
        }

        [Fact]
        public void SpawnsWaitASecondAndKeepTheNewestFifteen()
        {
            Open("Paper_ball");
            StepUntil(() => Copies("Paper_ball") == 3, 120);
            // Copies the first batch out of the spawned list before any more are added.
            GameObject[] first = ((System.Collections.Generic.List<GameObject>)Host.Get(collection, "spawned_gameobject_list")).ToArray();
            collection.SetSpawnCollection();
            // Five steps after the first batch, a new request has added nothing yet.
            Engine.Step(5);
            Assert.Equal(3, Copies("Paper_ball"));
            // Each request comes 70 steps after the last, more than a second at 60 steps a second.
            for (int i = 0; i < 5; i++)
            {
                Engine.Step(70);
                collection.SetSpawnCollection();
            }
            Engine.Step(5);
            // Only fifteen copies remain, and every object of the first batch is destroyed, so the
            // oldest go first.
            Assert.Equal(15, Copies("Paper_ball"));
            Assert.All(first, o => Assert.True(o == null));
            NoExceptions();
        }

        [Fact]
        public void SelectorsStepNumbersAndStagesAndWrap()
        {
            Open();
            // Escape opens the select panel; the focused selector sets its mode.
            PlayScene.Pads[0].Set("select", 1f);
            StepUntil(() => collection.GetSelectpanel().activeSelf, 60);
            PlayScene.Pads[0].Set("select", 0f);
            Canvas_UI_Collection_select number = collection.GetSelectpanel().transform.Find("NumberSelect").GetComponent<Canvas_UI_Collection_select>();
            Canvas_UI_Collection_select stage = collection.GetSelectpanel().transform.Find("StageSelect").GetComponent<Canvas_UI_Collection_select>();
            // The modes are set by hand: the selector not in NonSelect decides what a stick press
            // changes.
            number.SetCollectionSelectMode("Number");
            stage.SetCollectionSelectMode("NonSelect");

            // Right moves from No.1 to No.2; left twice goes back to No.1 and wraps to No.8, which
            // lies on Back Alley.
            Press(1);
            Assert.Equal("No.2", Shown("NumberText"));
            Press(-1);
            Press(-1);
            Assert.Equal("No.8", Shown("NumberText"));
            Assert.Equal("Back Alley", Shown("StageText"));

            number.SetCollectionSelectMode("NonSelect");
            stage.SetCollectionSelectMode("Stage");
            // In stage mode each press lands on a stage's first number: right from Back Alley
            // wraps to Office at No.1, then right gives No.6, left returns to No.1, and left again
            // wraps to No.6.
            Press(1);
            Assert.Equal("No.1", Shown("NumberText"));
            Assert.Equal("Office", Shown("StageText"));
            Press(1);
            Assert.Equal("No.6", Shown("NumberText"));
            Press(-1);
            Assert.Equal("No.1", Shown("NumberText"));
            Press(-1);
            Assert.Equal("No.6", Shown("NumberText"));
            NoExceptions();
        }

        [Fact]
        public void NumberMissingFromTheBulletListKeepsTheEarlierObjectShown()
        {
            Open("Paper_ball");
            ((Entity_Bullet_list)Host.Get(PickUpInterface.instance, "bullet_List")).sheets[0].list.RemoveAll(p => p.Number == 2);
            // With no row for No.2, the No.1 object stays shown, and the next step still reaches
            // No.3.
            collection.SetNumberChange(1);
            Assert.Equal("No.1 Paper ball", Shown("object_name"));
            collection.SetNumberChange(1);
            Assert.Equal("No.3", Shown("NumberText"));
            NoExceptions();
        }

        /// <summary>Player 1 tilts the stick fully left or right for one frame.</summary>
        static void Press(int x)
        {
            // The stick is held fully over for one step, then let go for two more before the next
            // press.
            PlayScene.Pads[0].Set("leftStick", new Vector2(x, 0f));
            Engine.Step();
            PlayScene.Pads[0].Set("leftStick", Vector2.zero);
            Engine.Step(2);
        }
    }
}
