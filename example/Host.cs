// The host's part, which Unity does from the scene files: it makes the scene's objects with the
// project's components, sets their serialized fields as the scene file would, gives missing art and
// sound blank placeholders, and loads the data assets of data/ into ScriptableObjects.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.U2D;
using UnityEngine.UI;

public static class Host
{
    /// <summary>The project's layers (Tags and Layers settings).</summary>
    static readonly string[] layers = { "ground", "wall", "platform", "not_platform", "object", "background", "player", "ceiling", "player_core", "bullet" };

    public static string DataDir
    {
        get
        {
            // From the running program, else from this source file (builds with --artifacts-path).
            foreach (string start in new[] { AppContext.BaseDirectory, Source() })
            {
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    if (File.Exists(Path.Combine(d.FullName, "data", "Entity_TextList.json")))
                    {
                        return Path.Combine(d.FullName, "data");
                    }
                }
            }
            throw new DirectoryNotFoundException("data/");
        }
    }

    static string Source([System.Runtime.CompilerServices.CallerFilePath] string path = "")
    {
        return Path.GetDirectoryName(path);
    }

    /// <summary>Starts play from nothing: a clean engine, the project's layers, a keyboard.</summary>
    public static void Boot()
    {
        Engine.Reset();
        for (int i = 0; i < layers.Length; i++)
        {
            LayerMask.SetLayerName(6 + i, layers[i]);
        }
        UnityEngine.InputSystem.InputSystem.AddDevice<UnityEngine.InputSystem.Keyboard>();
    }

    /// <summary>A data asset of data/, read as Unity reads a ScriptableObject.</summary>
    public static T Load<T>() where T : ScriptableObject
    {
        T asset = ScriptableObject.CreateInstance<T>();
        JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(DataDir, typeof(T).Name + ".json")), asset);
        return asset;
    }

    /// <summary>Sets a serialized field, as the scene file does.</summary>
    public static void Set(object target, string field, object value)
    {
        Field(target, field).SetValue(target, value);
    }

    public static object Get(object target, string field)
    {
        return Field(target, field).GetValue(target);
    }

    static FieldInfo Field(object target, string field)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null)
            {
                return f;
            }
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    /// <summary>An object of the scene. A root is made inactive, and goes live when the caller
    /// activates it, once the fields are set; a child goes live with its root.</summary>
    public static GameObject Make(string name, Transform parent, params Type[] components)
    {
        Type[] rect = components.Where(t => t == typeof(RectTransform)).ToArray();
        GameObject go = parent != null && Engine.IsPrefab(parent.gameObject) ? Engine.Prefab(name, rect) : new GameObject(name, rect);
        go.SetActive(false);
        foreach (Type t in components.Except(rect))
        {
            go.AddComponent(t);
        }
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
            go.SetActive(true);
        }
        return go;
    }

    /// <summary>A prefab: an original that only Instantiate copies.</summary>
    public static GameObject Prefab(string name, params Type[] components)
    {
        GameObject go = Engine.Prefab(name, components);
        foreach (Component c in go.GetComponents<MonoBehaviour>())
        {
            Fill(c);
        }
        return go;
    }

    /// <summary>Gives every empty serialized field of art, sound or UI a blank placeholder: art
    /// and sound are blank assets, UI parts are child objects named after the field; lists are empty.</summary>
    public static void Fill(Component component)
    {
        for (Type t = component.GetType(); t != null && t.Assembly != typeof(Component).Assembly; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.GetValue(component) == null)
                {
                    object blank = Blank(f.FieldType, f.Name, component.transform);
                    if (blank != null)
                    {
                        f.SetValue(component, blank);
                    }
                }
            }
        }
    }

    static object Blank(Type type, string name, Transform owner)
    {
        if (type == typeof(Sprite) || type == typeof(Texture) || type == typeof(Texture2D) || type == typeof(AudioClip) || type == typeof(AudioMixer) || type == typeof(SpriteAtlas))
        {
            UnityEngine.Object o = (UnityEngine.Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }
        if (type.IsArray && type.GetElementType() == typeof(AudioClip) || type.IsArray && type.GetElementType() == typeof(Sprite))
        {
            Array a = Array.CreateInstance(type.GetElementType(), 1);
            a.SetValue(Blank(type.GetElementType(), name, owner), 0);
            return a;
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))
        {
            // Unity's serializer never leaves a serialized list null.
            return Activator.CreateInstance(type);
        }
        if (type == typeof(Text) || type == typeof(Image) || type == typeof(Button) || type == typeof(Slider) || type == typeof(TMP_Text) || type == typeof(TextMeshProUGUI))
        {
            Type make = type == typeof(TMP_Text) ? typeof(TextMeshProUGUI) : type;
            return Make(name, owner, typeof(RectTransform), make).GetComponent(make);
        }
        return null;
    }

    /// <summary>The transition canvas that SceneManagementInterface clones: an Animator whose
    /// controller carries StateController_SceneChange.</summary>
    public static GameObject SceneCanvas()
    {
        GameObject canvas = Engine.Prefab("SceneChangeCanvas", typeof(Animator));
        canvas.GetComponent<Animator>().behaviours.Add(ScriptableObject.CreateInstance<StateController_SceneChange>());
        return canvas;
    }

    /// <summary>The hubs that every scene holds, with those that live across scenes; copies made
    /// by a later scene remove themselves, as the project's Awake methods do.</summary>
    public static void Hubs()
    {
        Hub<PlayerInterface>(c =>
        {
            // Four players and the enemy (id 4).
            Set(c, "player_colors", Enumerable.Range(0, 5).Select(i => new Color(i == 0 ? 1 : 0, i == 1 ? 1 : 0, i == 2 ? 1 : 0, 1)).ToList());
            Set(c, "player_colors_arufa", Enumerable.Range(0, 5).Select(i => Color.white).ToList());
        });
        Hub<NewControllInterface>(c =>
        {
            GameObject input = Engine.Prefab("PlayerInput", typeof(UnityEngine.InputSystem.PlayerInput), typeof(player_input_interface));
            input.GetComponent<UnityEngine.InputSystem.PlayerInput>().actions = UnityEngine.InputSystem.InputActionAsset.FromJson(File.ReadAllText(Path.Combine(DataDir, "InputActions.json")));
            Set(c, "input_object", input);
            Set(c, "ControlCanvas_object", ControlCanvas());
        }, typeof(UnityEngine.InputSystem.PlayerInputManager));
        Hub<AchievementsInterface>(c =>
        {
            Set(c, "achievement_object", Prefab("AchievementCanvas", typeof(AudioSource), typeof(UI_Achievements_Canvas)));
            Set(c, "message_object", Prefab("MessageCanvas", typeof(AudioSource), typeof(UI_Achievements_Canvas)));
        });
        Hub<SteamManager>(c => { });
        Hub<SteamSettingInterface>(c => { });
        Hub<SceneManagementInterface>(c =>
        {
            Set(c, "SceneCanvas_object", SceneCanvas());
            Set(c, "enemy_Stage_List", Load<Enemy_Stage_List>());
        });
        Hub<TextInterface>(c =>
        {
            Set(c, "stageName_excel", Load<Entity_StageName>());
            Set(c, "Tutorial_excel", Load<Entity_Tutorial_text>());
            Set(c, "text_excel", Load<Entity_TextList>());
        });
        Hub<SaveDataInterface>(c => Set(c, "object_Collection", Load<Object_Collection>()));
        Hub<AudioInterface>(c => { }, typeof(AudioSource));
        Hub<BGMInterface>(c => { }, typeof(AudioSource));
        Hub<TimeInterface>(c => { });
        Hub<NCMBSettingInterface>(c => { });
    }

    /// <summary>The controller setup canvas that NewControllInterface opens: a panel of one tile per
    /// player ("PlayerContorolImage"), each with its buttons (an Animator and an "Image" each).</summary>
    public static GameObject ControlCanvas()
    {
        GameObject canvas = Prefab("ControlCanvas", typeof(RectTransform), typeof(UI_controllSelect));
        GameObject panel = Make("Panel", canvas.transform, typeof(RectTransform));
        string[] buttons = { "WestImage", "SouthImage", "EastImage", "LeftImage", "RightImage", "DownImage", "UpImage", "LImage", "RImage", "ESCImage" };
        for (int i = 0; i < PlayerInterface.GetPlayerMaxNumbers(); i++)
        {
            GameObject tile = Make("PlayerContorolImage" + (i + 1), panel.transform, typeof(RectTransform), typeof(Image), typeof(AudioSource), typeof(UI_controllSelect_image));
            GameObject parent = Make("Buttons", tile.transform, typeof(RectTransform));
            foreach (string button in buttons)
            {
                Make("Image", Make(button, parent.transform, typeof(RectTransform), typeof(Animator)).transform, typeof(RectTransform), typeof(Image));
            }
            UI_controllSelect_image image = tile.GetComponent<UI_controllSelect_image>();
            Set(image, "playernumber", i);
            image.Button_parent_object = new[] { parent };
            Fill(image);
        }
        return canvas;
    }

    /// <summary>One hub: its own root object, fields set, then made live.</summary>
    public static T Hub<T>(Action<T> setup, params Type[] more) where T : Component
    {
        GameObject go = Make(typeof(T).Name, null, more.Concat(new[] { typeof(T) }).ToArray());
        T c = go.GetComponent<T>();
        setup(c);
        Fill(c);
        go.SetActive(true);
        return c;
    }

    /// <summary>A root menu object: MainSelectInterface with its AudioSource, EventSystemControl and
    /// an "EventSystem" child, plus the panel components given. Fields are set by setup before the
    /// object goes live.</summary>
    public static GameObject Menu(string name, Action<GameObject> setup, params Type[] panels)
    {
        GameObject root = Make(name, null, new[] { typeof(RectTransform), typeof(AudioSource), typeof(EventSystemControl), typeof(MainSelectInterface) }.Concat(panels).ToArray());
        GameObject events = Make("EventSystem", root.transform, typeof(EventSystem), typeof(UnityEngine.InputSystem.UI.MultiplayerEventSystem));
        Set(root.GetComponent<MainSelectInterface>(), "event_system", events.GetComponent<EventSystem>());
        foreach (MonoBehaviour c in root.GetComponents<MonoBehaviour>())
        {
            Fill(c);
        }
        setup?.Invoke(root);
        root.SetActive(true);
        return root;
    }

    /// <summary>The title scene ("FirstTitleScene").</summary>
    public static GameObject TitleScene()
    {
        Hubs();
        return Menu("Title", root =>
        {
            Fill(Make("Select_First_panel", root.transform, typeof(RectTransform), typeof(Select_First_button)).GetComponent<Select_First_button>());
        }, typeof(Select_Start_panel));
    }

    /// <summary>Every text that the UI shows, as "path: text".</summary>
    public static string[] Screen()
    {
        return UnityEngine.Object.FindObjectsOfType<Text>().Select(t => t.gameObject.name + ": " + t.text)
            .Concat(UnityEngine.Object.FindObjectsOfType<TMP_Text>().Select(t => t.gameObject.name + ": " + t.text)).ToArray();
    }
}
