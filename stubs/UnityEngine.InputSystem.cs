// Stands in for Unity's Input System package (UnityEngine.InputSystem, .Controls, .Users, .UI, .LowLevel):
// devices whose control values the host sets, action assets read from their JSON form, PlayerInput
// pairing each copy with a device, InputUser, and the UI module parts that only hold values.
// Host side: InputSystem.AddDevice<Gamepad>() / RemoveDevice(device), and device.Set("buttonSouth", 1f) or
// device.Set("leftStick", new Vector2(1f, 0f)); a value set between frames is seen from the next frame on.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem.Controls;
using UnityEngine.InputSystem.Users;

namespace UnityEngine.InputSystem
{
    public enum InputDeviceChange
    {
        Added,
        Removed
    }

    public enum Key
    {
        None,
        Escape
    }

    public class InputSettings
    {
        public float defaultButtonPressPoint { get; set; } = 0.5f;
    }

    public static class InputSystem
    {
        private static readonly List<InputDevice> s_Devices = new List<InputDevice>();
        private static int s_NextId = 1;

        public static IReadOnlyList<InputDevice> devices => s_Devices;
        public static InputSettings settings { get; set; } = new InputSettings();
        public static event Action<InputDevice, InputDeviceChange> onDeviceChange;

        // Host side: plugs in a device. A second gamepad is named "Gamepad1", as Unity does.
        public static TDevice AddDevice<TDevice>(string name = null) where TDevice : InputDevice, new()
        {
            TDevice device = new TDevice();
            string baseName = name ?? device.layout;
            device.name = baseName;
            for (int i = 1; s_Devices.Exists(d => d.name == device.name); i++)
            {
                device.name = baseName + i;
            }
            device.deviceId = s_NextId++;
            s_Devices.Add(device);
            if (device is Keyboard keyboard)
            {
                Keyboard.current = keyboard;
            }
            onDeviceChange?.Invoke(device, InputDeviceChange.Added);
            return device;
        }

        // Called by Engine.Reset: no devices, users or players are left.
        internal static void Reset()
        {
            s_Devices.Clear();
            Keyboard.current = null;
            settings = new InputSettings();
            PlayerInput.Reset();
            InputUser.Reset();
        }

        // Host side: unplugs a device; the PlayerInputs paired with it get "OnDeviceLost".
        public static void RemoveDevice(InputDevice device)
        {
            if (!s_Devices.Remove(device))
            {
                return;
            }
            if (Keyboard.current == device)
            {
                // When the current keyboard is removed, this stub moves current to the last
                // keyboard still plugged in, or to null; Unity sets it to null.
                Keyboard.current = (Keyboard)s_Devices.FindLast(d => d is Keyboard);
            }
            PlayerInput.DeviceRemoved(device);
            onDeviceChange?.Invoke(device, InputDeviceChange.Removed);
        }
    }

    // One control of a device (a button, an axis or a stick); a button keeps its value in x.
    public class InputControl
    {
        internal Vector2 value;
        internal Vector2 valueBefore;
        internal int setFrame = -1;

        public string name { get; internal set; }
        public InputDevice device { get; internal set; }

        internal void Set(Vector2 newValue)
        {
            // The first change in a frame keeps the value the frame before saw.
            if (setFrame != Time.frameCount)
            {
                valueBefore = value;
                setFrame = Time.frameCount;
            }
            value = newValue;
        }
    }

    public class InputDevice
    {
        private readonly Dictionary<string, InputControl> controls = new Dictionary<string, InputControl>();

        public string name { get; internal set; }
        public int deviceId { get; internal set; }
        public string layout => GetType().Name;

        // Host side: sets a control by its name, e.g. "buttonSouth", "start", "leftStick", "space".
        public void Set(string control, float value)
        {
            Set(control, new Vector2(value, 0f));
        }

        public void Set(string control, Vector2 value)
        {
            GetControl(control).Set(value);
        }

        /// <summary>
        /// Any name creates a control on first use, holding zero, so Set("foo", 1f) succeeds;
        /// Unity's devices have a fixed set of controls from their layout, and an unknown name
        /// finds none.
        /// </summary>
        internal InputControl GetControl(string control)
        {
            if (!controls.TryGetValue(control, out InputControl found))
            {
                found = NewControl();
                found.name = control;
                found.device = this;
                controls.Add(control, found);
            }
            return found;
        }

        protected virtual InputControl NewControl()
        {
            return new InputControl();
        }

        // True when the device is of the layout a binding names, e.g. "Gamepad" for "<Gamepad>/buttonSouth".
        internal bool IsLayout(string layoutName)
        {
            for (Type t = GetType(); t != typeof(InputDevice); t = t.BaseType)
            {
                if (t.Name == layoutName)
                {
                    return true;
                }
            }
            return false;
        }

        public override string ToString()
        {
            return layout + ":/" + name;
        }
    }

    /// <summary>
    /// Empty here: none of Unity's Gamepad members such as buttonSouth, leftStick or current exist,
    /// and controls are reached only by name through Set and bindings.
    /// </summary>
    public class Gamepad : InputDevice
    {
    }

    public class Keyboard : InputDevice
    {
        public static Keyboard current { get; internal set; }

        public KeyControl this[Key key]
        {
            get
            {
                string keyName = key.ToString();
                return (KeyControl)GetControl(char.ToLowerInvariant(keyName[0]) + keyName.Substring(1));
            }
        }

        protected override InputControl NewControl()
        {
            return new KeyControl();
        }
    }

    // One binding in the asset's JSON form: a path such as "<Gamepad>/leftStick/x", or a composite
    // ("1DAxis" with parts negative/positive, "2DVector" with up/down/left/right) followed by its parts.
    [Serializable]
    public class InputBinding
    {
        public string name;
        public string path;
        public string action;
        public bool isComposite;
        public bool isPartOfComposite;
    }

    [Serializable]
    public class InputAction
    {
        public string name;

        internal InputActionMap map;
        public bool enabled { get; private set; }

        public void Enable()
        {
            enabled = true;
        }

        public void Disable()
        {
            enabled = false;
        }

        // Reads the paired devices of the owning PlayerInput, or every device when no PlayerInput owns
        // the asset; of several bindings the one actuated most wins. A disabled action reads zero.
        public TValue ReadValue<TValue>() where TValue : struct
        {
            Vector2 best = new Vector2(0f, 0f);
            if (enabled)
            {
                PlayerInput owner = map.asset.owner;
                IReadOnlyList<InputDevice> devices = owner != null ? owner.devices : InputSystem.devices;
                List<InputBinding> bindings = map.bindings;
                foreach (InputDevice device in devices)
                {
                    for (int i = 0; i < bindings.Count; i++)
                    {
                        if (bindings[i].action != name || bindings[i].isPartOfComposite)
                        {
                            continue;
                        }
                        Vector2 v = bindings[i].isComposite ? ReadComposite(bindings, i, device) : ReadPath(bindings[i].path, device);
                        if (v.x * v.x + v.y * v.y > best.x * best.x + best.y * best.y)
                        {
                            best = v;
                        }
                    }
                }
            }
            if (typeof(TValue) == typeof(float))
            {
                return (TValue)(object)best.x;
            }
            return (TValue)(object)best;
        }

        private static Vector2 ReadComposite(List<InputBinding> bindings, int index, InputDevice device)
        {
            float x = 0f;
            float y = 0f;
            for (int i = index + 1; i < bindings.Count && bindings[i].isPartOfComposite; i++)
            {
                float part = ReadPath(bindings[i].path, device).x;
                switch (bindings[i].name)
                {
                    case "up": y += part; break;
                    case "down": y -= part; break;
                    case "right":
                    case "positive": x += part; break;
                    case "left":
                    case "negative": x -= part; break;
                }
            }
            float length = (float)Math.Sqrt(x * x + y * y);
            // Parts add up as analog values, and only a sum longer than 1 is scaled to unit
            // length: up 1 and right 1 give (0.707, 0.707), while up 0.3 alone stays (0, 0.3);
            // Unity's 2DVector in its default mode reads each part as pressed or not.
            return length > 1f ? new Vector2(x / length, y / length) : new Vector2(x, y);
        }

        private static Vector2 ReadPath(string path, InputDevice device)
        {
            int close = path.IndexOf('>');
            // A path that does not open with a layout in angle brackets, such as a wildcard or
            // usage path, reads zero here, though Unity resolves such paths.
            if (!path.StartsWith("<") || close < 0 || !device.IsLayout(path.Substring(1, close - 1)))
            {
                return new Vector2(0f, 0f);
            }
            string[] parts = path.Substring(close + 2).Split('/');
            Vector2 v = device.GetControl(parts[0]).value;
            switch (parts.Length > 1 ? parts[1] : "")
            {
                case "x": return new Vector2(v.x, 0f);
                case "y": return new Vector2(v.y, 0f);
                case "up": return new Vector2(Math.Max(v.y, 0f), 0f);
                case "down": return new Vector2(Math.Max(-v.y, 0f), 0f);
                case "left": return new Vector2(Math.Max(-v.x, 0f), 0f);
                case "right": return new Vector2(Math.Max(v.x, 0f), 0f);
                default: return v;
            }
        }
    }

    [Serializable]
    public class InputActionMap
    {
        public string name;
        public List<InputAction> actions = new List<InputAction>();
        public List<InputBinding> bindings = new List<InputBinding>();

        internal InputActionAsset asset;

        public InputAction FindAction(string actionName)
        {
            return actions.Find(a => string.Equals(a.name, actionName, StringComparison.OrdinalIgnoreCase));
        }
    }

    // The game's input actions in their JSON form {"maps":[{"name","actions":[{"name"}],"bindings":[...]}]}.
    public class InputActionAsset : ScriptableObject
    {
        public List<InputActionMap> maps = new List<InputActionMap>();

        internal PlayerInput owner;

        public InputAction this[string actionName]
        {
            get
            {
                foreach (InputActionMap map in Linked().maps)
                {
                    InputAction action = map.FindAction(actionName);
                    if (action != null)
                    {
                        return action;
                    }
                }
                throw new KeyNotFoundException("Cannot find action '" + actionName + "'");
            }
        }

        public static InputActionAsset FromJson(string json)
        {
            InputActionAsset asset = ScriptableObject.CreateInstance<InputActionAsset>();
            JsonUtility.FromJsonOverwrite(json, asset);
            return asset.Linked();
        }

        public InputActionMap FindActionMap(string mapName)
        {
            return Linked().maps.Find(m => string.Equals(m.name, mapName, StringComparison.OrdinalIgnoreCase));
        }

        public void Enable()
        {
            foreach (InputActionMap map in maps)
            {
                map.actions.ForEach(a => a.Enable());
            }
        }

        public void Disable()
        {
            foreach (InputActionMap map in maps)
            {
                map.actions.ForEach(a => a.Disable());
            }
        }

        // A copy with its own actions (bindings shared), as each PlayerInput gets one.
        internal InputActionAsset Copy(PlayerInput newOwner)
        {
            InputActionAsset copy = ScriptableObject.CreateInstance<InputActionAsset>();
            copy.owner = newOwner;
            foreach (InputActionMap map in maps)
            {
                InputActionMap mapCopy = new InputActionMap { name = map.name, bindings = map.bindings };
                map.actions.ForEach(a => mapCopy.actions.Add(new InputAction { name = a.name }));
                copy.maps.Add(mapCopy);
            }
            return copy.Linked();
        }

        private InputActionAsset Linked()
        {
            foreach (InputActionMap map in maps)
            {
                map.asset = this;
                map.actions.ForEach(a => a.map = map);
            }
            return this;
        }
    }

    // A player's input: each copy made by Instantiate pairs one device (the given one, or the first
    // device no user holds) and reads its own copy of the actions from it.
    public class PlayerInput : MonoBehaviour
    {
        private static readonly List<PlayerInput> s_All = new List<PlayerInput>();
        private static int s_InitPlayerIndex = -1;
        private static string s_InitControlScheme;
        private static InputDevice s_InitPairWithDevice;

        [SerializeField] private InputActionAsset m_Actions;
        [SerializeField] private string m_DefaultControlScheme;
        private InputActionAsset m_OwnActions;
        private InputUser m_User;
        private int m_PlayerIndex = -1;
        private string m_CurrentControlScheme;

        public InputActionAsset actions
        {
            get { return m_OwnActions != null && m_OwnActions.owner == this ? m_OwnActions : m_Actions; }
            set { m_Actions = value; }
        }

        public string defaultControlScheme
        {
            get { return m_DefaultControlScheme; }
            set { m_DefaultControlScheme = value; }
        }

        public int playerIndex => m_PlayerIndex;
        public InputUser user => m_User;
        public IReadOnlyList<InputDevice> devices => m_User.pairedDevices;
        public string currentControlScheme => m_CurrentControlScheme;
        public UnityEngine.InputSystem.UI.InputSystemUIInputModule uiInputModule { get; set; }

        /// <summary>
        /// splitScreenIndex has no effect here; Unity uses it for split-screen.
        /// </summary>
        public static PlayerInput Instantiate(GameObject prefab, int playerIndex = -1, string controlScheme = null, int splitScreenIndex = -1, InputDevice pairWithDevice = null)
        {
            s_InitPlayerIndex = playerIndex;
            s_InitControlScheme = controlScheme;
            s_InitPairWithDevice = pairWithDevice;
            try
            {
                return UnityEngine.Object.Instantiate(prefab).GetComponent<PlayerInput>();
            }
            finally
            {
                s_InitPlayerIndex = -1;
                s_InitControlScheme = null;
                s_InitPairWithDevice = null;
            }
        }

        public void ActivateInput()
        {
            if (actions != null)
            {
                actions.Enable();
            }
        }

        void OnEnable()
        {
            m_PlayerIndex = s_InitPlayerIndex;
            for (int i = 0; m_PlayerIndex < 0; i++)
            {
                if (!s_All.Exists(p => p.m_PlayerIndex == i))
                {
                    m_PlayerIndex = i;
                }
            }
            s_All.Add(this);
            // Every PlayerInput takes its own copy here, the first one included; Unity's
            // PlayerInput copies the asset only when another active player already uses it.
            if (m_Actions != null && (m_OwnActions == null || m_OwnActions.owner != this))
            {
                m_OwnActions = m_Actions.Copy(this);
            }

            m_User = default;
            m_CurrentControlScheme = null;
            InputDevice device = s_InitPairWithDevice;
            // Only the first unpaired device of any kind is taken, such as a keyboard plugged in
            // before a gamepad; Unity picks devices that satisfy one of the asset's control
            // schemes.
            foreach (InputDevice free in InputSystem.devices)
            {
                if (device == null && !InputUser.IsPaired(free))
                {
                    device = free;
                }
            }
            if (device != null)
            {
                m_User = InputUser.PerformPairingWithDevice(device);
                // Without a given or default scheme, the name is the device layout, e.g.
                // "Gamepad"; the asset's own control schemes are never read.
                m_CurrentControlScheme = !string.IsNullOrEmpty(s_InitControlScheme) ? s_InitControlScheme
                    : !string.IsNullOrEmpty(m_DefaultControlScheme) ? m_DefaultControlScheme : device.layout;
            }
            ActivateInput();

            if (PlayerInputManager.instance != null)
            {
                SendTo(PlayerInputManager.instance.gameObject, "OnPlayerJoined", this);
            }
        }

        void OnDisable()
        {
            if (actions != null)
            {
                actions.Disable();
            }
            s_All.Remove(this);
            m_User.UnpairDevicesAndRemoveUser();
            m_User = default;
        }

        internal static void DeviceRemoved(InputDevice device)
        {
            List<PlayerInput> losing = s_All.FindAll(p => p.devices.Contains(device));
            // The removed device is dropped from every user for good; Unity's users keep it as
            // lost and pair it again, with OnDeviceRegained, when it is added back, which never
            // happens here.
            InputUser.UnpairEverywhere(device);
            foreach (PlayerInput playerInput in losing)
            {
                SendTo(playerInput.gameObject, "OnDeviceLost", playerInput);
            }
        }

        // As SendMessage: calls the named method on every behaviour of the object, with or without the argument.
        internal static void SendTo(GameObject target, string methodName, object argument)
        {
            foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
            {
                Engine.Call(behaviour, methodName, argument);
            }
        }

        internal static void Reset()
        {
            s_All.Clear();
        }
    }

    // Sends "OnPlayerJoined" to its object whenever a PlayerInput is enabled.
    public class PlayerInputManager : MonoBehaviour
    {
        public static PlayerInputManager instance { get; private set; }

        void OnEnable()
        {
            if (instance == null)
            {
                instance = this;
            }
        }

        void OnDisable()
        {
            if (instance == this)
            {
                instance = null;
            }
        }
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class KeyControl : InputControl
    {
        // True in the frame after the key went from held to let go.
        public bool wasReleasedThisFrame
        {
            get
            {
                float point = InputSystem.settings.defaultButtonPressPoint;
                return Time.frameCount == setFrame + 1 && valueBefore.x >= point && value.x < point;
            }
        }
    }
}

namespace UnityEngine.InputSystem.Users
{
    public struct InputUser
    {
        private static readonly List<List<InputDevice>> s_Users = new List<List<InputDevice>>();
        private readonly List<InputDevice> m_Devices;

        private InputUser(List<InputDevice> devices)
        {
            m_Devices = devices;
        }

        public bool valid => m_Devices != null && s_Users.Contains(m_Devices);
        public int index => valid ? s_Users.IndexOf(m_Devices) : -1;
        public IReadOnlyList<InputDevice> pairedDevices => valid ? m_Devices : new List<InputDevice>();

        // Pairs the device with the user, or with a new user when the given one is not valid.
        public static InputUser PerformPairingWithDevice(InputDevice device, InputUser user = default)
        {
            if (!user.valid)
            {
                user = new InputUser(new List<InputDevice>());
                s_Users.Add(user.m_Devices);
            }
            if (!user.m_Devices.Contains(device))
            {
                user.m_Devices.Add(device);
            }
            return user;
        }

        public void UnpairDevicesAndRemoveUser()
        {
            if (valid)
            {
                m_Devices.Clear();
                s_Users.Remove(m_Devices);
            }
        }

        internal static bool IsPaired(InputDevice device)
        {
            return s_Users.Exists(u => u.Contains(device));
        }

        internal static void UnpairEverywhere(InputDevice device)
        {
            s_Users.ForEach(u => u.Remove(device));
        }

        internal static void Reset()
        {
            s_Users.Clear();
        }
    }
}

namespace UnityEngine.InputSystem.UI
{
    public class InputSystemUIInputModule : UnityEngine.EventSystems.BaseInputModule
    {
        /// <summary>
        /// This holds the asset only; Process stays the empty inherited one, so no action moves or
        /// submits the UI selection as Unity's module does.
        /// </summary>
        public InputActionAsset actionsAsset { get; set; }
    }

    public class MultiplayerEventSystem : UnityEngine.EventSystems.EventSystem
    {
        /// <summary>
        /// This is only stored; Unity's MultiplayerEventSystem limits selection and pointer input
        /// to the objects under playerRoot, which nothing here does.
        /// </summary>
        public GameObject playerRoot { get; set; }
    }
}

namespace UnityEngine.InputSystem.LowLevel
{
    // Only named in a using line of src; a namespace needs a type to exist in an assembly.
    internal static class Placeholder
    {
    }
}
