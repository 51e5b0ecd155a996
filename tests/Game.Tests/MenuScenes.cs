using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Game.Tests
{
    /// <summary>Starts play (one player, as a fresh game) in a menu scene and builds each scene that loads later, as its scene
    /// file would: the title, the first-run scene, the save-data delete page, and the hubs.</summary>
    public abstract class MenuTest : GameTest
    {
        protected static void Open(string scene)
        {
            PlayerInterface.SetPlayerNumbers(1);
            SceneManager.SetActiveSceneName(scene);
            SceneManager.sceneLoaded += (s, m) => Build(s.name);
            Build(scene);
            Settle();
        }

        static void Build(string scene)
        {
            switch (scene)
            {
                case "FirstTitleScene":
                    Host.TitleScene();
                    break;
                case "FirstSelectScene":
                    Host.Hubs();
                    FirstSelect();
                    break;
                default:
                    Host.Hubs();
                    break;
            }
        }

        /// <summary>Steps until the opening transition ends; when the controller screen opens, the
        /// keyboard joins as player 1.</summary>
        protected static void Settle()
        {
            StepUntil(() => !SceneManagementInterface.IsSceneAnimator());
            UI_controllSelect canvas = Object.FindObjectOfType<UI_controllSelect>();
            if (canvas != null)
            {
                canvas.SetSelectPlayerInput();
            }
            if (NewControllInterface.GetCountControl() == 0)
            {
                NewControllInterface.SetSelectAllControllerAfter(0, "Keyboard", Keyboard.current);
            }
            Engine.Step(2);
        }

        /// <summary>Presses and releases a key until the condition holds (one press changes a menu once).</summary>
        protected static void Tap(string key, System.Func<bool> done)
        {
            for (int i = 0; i < 10 && !done(); i++)
            {
                Keyboard.current.Set(key, 1f);
                Engine.Step();
                Keyboard.current.Set(key, 0f);
                Engine.Step(2);
            }
            Xunit.Assert.True(done(), "no change after pressing " + key);
        }

        /// <summary>Submit on the selected button.</summary>
        protected static void Submit()
        {
            Object.FindObjectOfType<UnityEngine.EventSystems.EventSystem>().currentSelectedGameObject.GetComponent<Button>().onClick.Invoke();
            Engine.Step();
        }

        protected static string Shown(Component panel, string field)
        {
            return ((Text)Host.Get(panel, field)).text;
        }

        /// <summary>"FirstSelectScene": a menu root holding select_First_panel, whose button submits to SetNextObject.</summary>
        protected static select_First_panel FirstSelect()
        {
            select_First_panel panel = null;
            Host.Menu("FirstSelect", root =>
            {
                GameObject go = Host.Make("First_panel", root.transform, typeof(RectTransform), typeof(select_First_panel));
                panel = go.GetComponent<select_First_panel>();
                Host.Set(panel, "player_object", Host.Make("Player", go.transform, typeof(RectTransform)));
                Host.Fill(panel);
                ((Button)Host.Get(panel, "Button_Select_player")).onClick.AddListener(panel.SetNextObject);
            });
            return panel;
        }

        /// <summary>The save-data delete page of the settings menu, opened.</summary>
        protected static Select_datadelete_panel DeletePage()
        {
            Select_datadelete_panel page = null;
            Host.Menu("Config", root =>
            {
                page = Host.Make("Select_datadelete_panel", root.transform, typeof(RectTransform), typeof(Select_datadelete_panel)).GetComponent<Select_datadelete_panel>();
                Host.Fill(page);
            });
            return page;
        }
    }
}
