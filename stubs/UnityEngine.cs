// Stand-in for the Unity engine's core (namespace UnityEngine), not Unity itself: the object model
// with the MonoBehaviour lifecycle, one frame step that the host calls (Engine.Step), time,
// coroutines and Invoke, Instantiate, math, plain 2D physics without a solver, an Animator that
// plays "<object name>_<trigger>" states, audio sources that record what they play, and
// JsonUtility. Nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine.Rendering
{
    // Only named in using lines of src; a namespace needs a type to exist in an assembly.
    internal static class Placeholder
    {
    }
}

namespace UnityEngine.Rendering.Universal
{
    // Only named in using lines of src; a namespace needs a type to exist in an assembly.
    internal static class Placeholder
    {
    }
}

namespace UnityEngine.Tilemaps
{
    // Only named in using lines of src; a namespace needs a type to exist in an assembly.
    internal static class Placeholder
    {
    }
}

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.All)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.All)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.All)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.All)] public class MultilineAttribute : Attribute { public MultilineAttribute(int lines = 3) { } }
    [AttributeUsage(AttributeTargets.All)] public class TextAreaAttribute : Attribute { public TextAreaAttribute(int min = 3, int max = 3) { } }
    [AttributeUsage(AttributeTargets.All)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8) { } }
    [AttributeUsage(AttributeTargets.All)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
        public int order;
    }
    /// <summary>
    /// The types given are dropped, so AddComponent in this stub never adds the components a class
    /// requires; Unity adds them automatically.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } public RequireComponent(Type a, Type b) { } }

    /// <summary>The host's side of the stand-in: the frame step, and a reset between runs.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> startQueue = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        internal static readonly List<(Object obj, double at)> destroyQueue = new List<(Object, double)>();
        internal static double fixedAccumulator;
        internal static string pendingScene;
        /// <summary>Exceptions thrown by the project's callbacks; Unity logs them and goes on.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Runs n frames of 1/60 s each.</summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                StepOne();
            }
        }

        /// <summary>Drops every object and restores the clock, the scene and the physics state.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components)
                {
                    c.m_Destroyed = true;
                }
            }
            objects.Clear();
            startQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            Exceptions.Clear();
            pendingScene = null;
            fixedAccumulator = 0;
            Time.Reset();
            Physics2D.contacts.Clear();
            Physics2D.gravity = new Vector2(0f, -9.81f);
            SceneManagement.SceneManager.Reset();
            Application.quitRequested = false;
            Input.axes.Clear();
            Screen.SetResolution(1920, 1080, true);
            Debug.Messages.Clear();
            InputSystem.InputSystem.Reset();
        }

        static void StepOne()
        {
            // Every frame lasts exactly 1/60 s, whatever targetFrameRate is, while Unity's
            // deltaTime follows real frame time. With fixedDeltaTime 0.02 and timeScale 1, the
            // loop below runs FixedUpdate 0 or 1 times a frame, 5 steps in every 6 frames (6 ×
            // 1/60 = 0.1 s = 5 × 0.02 s).
            float frame = 1f / 60f;
            Time.frameCount++;
            Time.unscaledDeltaTime = frame;
            Time.unscaledTime += frame;
            Time.realtimeSinceStartup += frame;
            // What the host destroyed while building a scene is gone before the scene's first frame.
            RunDestroyQueue(false);
            RunStarts();
            fixedAccumulator += frame * Time.timeScale;
            while (Time.fixedDeltaTime > 0 && fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Time.inFixedStep = true;
                ForEachBehaviour("FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
                Time.inFixedStep = false;
                RunStarts();
            }
            Time.deltaTime = frame * Time.timeScale;
            Time.time += Time.deltaTime;
            ForEachBehaviour("Update");
            RunCoroutines();
            RunInvokes();
            foreach (Animator animator in AllComponents<Animator>())
            {
                animator.Tick();
            }
            ForEachBehaviour("LateUpdate");
            RunDestroyQueue(false);
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                SceneManagement.SceneManager.FinishLoad(scene);
            }
        }

        internal static IEnumerable<T> AllComponents<T>() where T : Component
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.m_Destroyed && go.activeInHierarchy)
                {
                    foreach (Component c in go.m_Components.ToArray())
                    {
                        if (c is T t && !c.m_Destroyed)
                        {
                            yield return t;
                        }
                    }
                }
            }
        }

        static void ForEachBehaviour(string method)
        {
            foreach (MonoBehaviour b in AllComponents<MonoBehaviour>())
            {
                if (b.enabled && b.m_Started && b.gameObject.activeInHierarchy && !b.m_Destroyed)
                {
                    Call(b, method);
                }
            }
        }

        internal static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                Behaviour[] list = startQueue.ToArray();
                startQueue.Clear();
                foreach (Behaviour b in list)
                {
                    if (b.m_Destroyed || b.m_Started)
                    {
                        continue;
                    }
                    if (!b.isActiveAndEnabled)
                    {
                        continue;
                    }
                    b.m_Started = true;
                    Call(b, "Start");
                }
            }
        }

        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (!methodCache.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && !x.IsAbstract);
                }
                methodCache[(type, name)] = m;
            }
            return m;
        }

        /// <summary>Calls a message method by name, as Unity does, with the argument when it takes one.</summary>
        internal static void Call(Object target, string name, object arg = null)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null)
            {
                return;
            }
            try
            {
                object result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine && target is MonoBehaviour mb)
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done)
                {
                    c.Advance();
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void RunInvokes()
        {
            foreach (InvokeCall call in invokes.ToArray())
            {
                if (call.target.m_Destroyed || !call.target.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (Time.time + 1e-5 >= call.at)
                {
                    if (call.repeat > 0)
                    {
                        call.at += call.repeat;
                    }
                    else
                    {
                        invokes.Remove(call);
                    }
                    Call(call.target, call.method);
                }
            }
        }

        internal static void RunDestroyQueue(bool all)
        {
            foreach ((Object obj, double at) entry in destroyQueue.ToArray())
            {
                if (all || Time.time + 1e-5 >= entry.at)
                {
                    destroyQueue.Remove(entry);
                    DestroyNow(entry.obj);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.m_Children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                bool wasActive = go.activeInHierarchy;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (wasActive && c is Behaviour b && b.enabled && b.m_Awoken)
                    {
                        Call(c, "OnDisable");
                    }
                }
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c is Behaviour b && b.m_Awoken)
                    {
                        Call(c, "OnDestroy");
                    }
                    c.m_Destroyed = true;
                }
                if (go.transform.m_Parent != null)
                {
                    go.transform.m_Parent.m_Children.Remove(go.transform);
                }
                go.m_Destroyed = true;
                objects.Remove(go);
                coroutines.RemoveAll(c => c.owner.gameObject == null || c.owner.m_GameObject == go);
            }
            else if (obj is Component comp)
            {
                // Unity refuses this too, but logs an error; here the request is silently ignored.
                if (comp is Transform)
                {
                    return;
                }
                if (comp is Behaviour b && b.m_Awoken)
                {
                    if (b.enabled && comp.gameObject.activeInHierarchy)
                    {
                        Call(comp, "OnDisable");
                    }
                    Call(comp, "OnDestroy");
                }
                comp.m_GameObject.m_Components.Remove(comp);
                comp.m_Destroyed = true;
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        /// <summary>Whether an object belongs to a prefab rather than to the scene.</summary>
        public static bool IsPrefab(GameObject go)
        {
            return go.transform.root.gameObject.m_IsAsset;
        }

        /// <summary>Makes a prefab: an object outside the scene that only serves as an original for Instantiate.</summary>
        public static GameObject Prefab(string name, params Type[] components)
        {
            GameObject go = new GameObject(name, true, components.Contains(typeof(RectTransform)));
            foreach (Type t in components)
            {
                if (!typeof(Transform).IsAssignableFrom(t))
                {
                    go.AddComponent(t);
                }
            }
            return go;
        }
    }

    internal sealed class InvokeCall
    {
        public MonoBehaviour target;
        public string method;
        public double at;
        public float repeat;
    }

    public class Object
    {
        internal bool m_Destroyed;
        private string m_Name = "";
        private static int s_NextId;
        private readonly int m_Id = ++s_NextId;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public int GetInstanceID()
        {
            return m_Id;
        }

        internal virtual bool IsAlive()
        {
            return !m_Destroyed;
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || !o.IsAlive();
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a);
            bool bn = IsNull(b);
            if (an || bn)
            {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return IsNull(this);
            }
            return other is Object o && this == o;
        }

        public override int GetHashCode()
        {
            return m_Id;
        }

        public override string ToString()
        {
            // Gives the bare name, while Unity's Object.ToString adds the type in brackets after
            // it.
            return name;
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (!ReferenceEquals(obj, null))
            {
                Engine.destroyQueue.Add((obj, Time.time + t));
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Unity applies DontDestroyOnLoad only to root objects and warns about child objects;
            // here a child object makes its whole root survive.
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.transform.root.gameObject.m_DontDestroy = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            if (typeof(GameObject) == typeof(T))
            {
                return Engine.objects.Where(g => g.activeInHierarchy && !g.m_Destroyed).Cast<T>().ToArray();
            }
            return Engine.objects.Where(g => g.activeInHierarchy && !g.m_Destroyed)
                .SelectMany(g => g.m_Components).OfType<T>()
                .Where(c => !(c is Behaviour b) || b.enabled).ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiater.Copy(original, null, null, null, true);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiater.Copy(original, parent, null, null, false);
        }

        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
        {
            return (T)Instantiater.Copy(original, parent, null, null, instantiateInWorldSpace);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiater.Copy(original, null, position, rotation, true);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Instantiater.Copy(original, parent, position, rotation, true);
        }

        public static Object Instantiate(Object original)
        {
            return Instantiater.Copy(original, null, null, null, true);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Instantiater.Copy(original, null, position, rotation, true);
        }
    }

    /// <summary>Copies a whole object tree, as Instantiate does: serialized fields are copied and
    /// references inside the tree point at the copies.</summary>
    internal static class Instantiater
    {
        internal static Object Copy(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldSpace)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            if (!position.HasValue)
            {
                position = source.transform.position;
                rotation = source.transform.rotation;
            }
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
                if (worldSpace || position != source.transform.position)
                {
                    copy.transform.position = position.Value;
                    copy.transform.rotation = rotation.Value;
                }
                else
                {
                    copy.transform.localPosition = source.transform.localPosition;
                }
            }
            else
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            foreach (KeyValuePair<object, object> pair in map.ToArray())
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, pair.Value, map, from.GetType());
                }
            }
            copy.Activate();
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name, false, source.transform is RectTransform);
            copy.m_ActiveSelf = source.m_ActiveSelf;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.m_Pending = true;
            map[source] = copy;
            map[source.transform] = copy.transform;
            source.transform.CopyLocalTo(copy.transform);
            foreach (Component c in source.m_Components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_GameObject = copy;
                copy.m_Components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.m_Children)
            {
                GameObject c = CopyTree(child.gameObject, map);
                c.transform.m_Parent = copy.transform;
                copy.transform.m_Children.Add(c.transform);
            }
            return copy;
        }

        static bool IsSerialized(FieldInfo f, bool engineType)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral)
            {
                return false;
            }
            if (engineType)
            {
                return true;
            }
            if (f.IsDefined(typeof(NonSerializedAttribute)))
            {
                return false;
            }
            return f.IsPublic || f.IsDefined(typeof(SerializeField));
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map, Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.Name == "m_GameObject" || f.Name == "m_Destroyed" || f.Name == "m_Awoken" || f.Name == "m_Started")
                    {
                        continue;
                    }
                    if (IsSerialized(f, engineType))
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), map, engineType));
                    }
                }
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map, bool engineType)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
            {
                return value;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out object mapped) ? mapped : o;
            }
            if (value is Array array)
            {
                Array a = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    a.SetValue(CopyValue(array.GetValue(i), map, engineType), i);
                }
                return a;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    list.Add(CopyValue(item, map, engineType));
                }
                return list;
            }
            if (type.IsValueType)
            {
                return value;
            }
            if (type.IsDefined(typeof(SerializableAttribute)) && type.GetConstructor(Type.EmptyTypes) != null && !typeof(Delegate).IsAssignableFrom(type))
            {
                object copy = Activator.CreateInstance(type);
                CopyFields(value, copy, map, type);
                return copy;
            }
            // A project field whose type Unity would not serialize (a Dictionary, a delegate, or a
            // class without [Serializable]) is set to null on the copy here. In Unity it keeps the
            // value its field initializer gave the new instance.
            return engineType ? value : null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal bool m_DontDestroy;
        internal bool m_Pending;
        private readonly Transform m_Transform;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false, components.Contains(typeof(RectTransform)))
        {
            foreach (Type t in components)
            {
                if (!typeof(Transform).IsAssignableFrom(t))
                {
                    AddComponent(t);
                }
            }
        }

        internal GameObject(string name, bool asset, bool rect = false)
        {
            this.name = name;
            m_IsAsset = asset;
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!asset)
            {
                Engine.objects.Add(this);
            }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public SceneManagement.Scene scene
        {
            // Always the active scene here, even for objects kept by DontDestroyOnLoad, which
            // Unity places in a scene of their own.
            get { return SceneManagement.SceneManager.GetActiveScene(); }
        }

        internal bool IsLive
        {
            get { return !transform.root.gameObject.m_IsAsset && !m_Pending; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.gameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                }
                return !transform.root.gameObject.m_IsAsset;
            }
        }

        public void SetActive(bool value)
        {
            if (value == m_ActiveSelf)
            {
                return;
            }
            bool before = activeInHierarchy;
            if (!value)
            {
                if (before)
                {
                    SendDisable(this);
                }
                m_ActiveSelf = false;
            }
            else
            {
                m_ActiveSelf = true;
                if (activeInHierarchy)
                {
                    Activate();
                }
            }
        }

        static void SendDisable(GameObject go)
        {
            if (!go.m_ActiveSelf)
            {
                return;
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is Behaviour b && b.enabled && b.m_Awoken)
                {
                    Engine.Call(b, "OnDisable");
                }
            }
            Engine.coroutines.RemoveAll(co => co.owner.m_GameObject == go);
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                SendDisable(child.gameObject);
            }
        }

        /// <summary>Runs Awake and OnEnable on an object tree that has just become active.</summary>
        internal void Activate()
        {
            if (m_Pending)
            {
                ClearPending(this);
            }
            if (!activeInHierarchy)
            {
                return;
            }
            ActivateTree(this);
        }

        static void ClearPending(GameObject go)
        {
            go.m_Pending = false;
            foreach (Transform child in go.transform.m_Children)
            {
                ClearPending(child.gameObject);
            }
        }

        static void ActivateTree(GameObject go)
        {
            if (!go.m_ActiveSelf || go.m_Destroyed)
            {
                return;
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is Behaviour b && !b.m_Destroyed)
                {
                    b.Wake();
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                ActivateTree(child.gameObject);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is Behaviour b && IsLive && activeInHierarchy)
            {
                b.Wake();
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T t && !c.m_Destroyed)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            return m_Components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.m_Destroyed);
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            return m_Components.Where(c => !c.m_Destroyed).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.m_ActiveSelf)
            {
                return;
            }
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.m_Children)
            {
                Collect(child.gameObject, includeInactive, list);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.m_Parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default(T);
        }

        public bool CompareTag(string value)
        {
            // Any string works as a tag here. Unity reports an error for a tag not defined in the
            // project, and FindGameObjectsWithTag throws for one.
            return tag == value;
        }

        public void SendMessage(string methodName)
        {
            // With the default options, Unity logs an error when no component has the method; here
            // nothing happens then.
            foreach (Component c in m_Components.ToArray())
            {
                if (c is MonoBehaviour)
                {
                    Engine.Call(c, methodName);
                }
            }
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.Trim('/').Split('/');
                foreach (GameObject root in Engine.objects.Where(g => g.transform.m_Parent == null && g.activeInHierarchy && g.name == parts[0]))
                {
                    Transform t = root.transform.Find(string.Join("/", parts.Skip(1)));
                    if (parts.Length == 1)
                    {
                        return root;
                    }
                    if (t != null && t.gameObject.activeInHierarchy)
                    {
                        return t.gameObject;
                    }
                }
                return null;
            }
            return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy && !g.m_Destroyed);
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy && !g.m_Destroyed).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        internal override bool IsAlive()
        {
            return !m_Destroyed && !ReferenceEquals(m_GameObject, null);
        }

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject?.transform; }
        }

        public override string name
        {
            get { return m_GameObject?.name; }
            set { m_GameObject.name = value; }
        }

        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return m_GameObject.GetComponent(type);
        }

        public bool TryGetComponent<T>(out T component)
        {
            return m_GameObject.TryGetComponent(out component);
        }

        public T[] GetComponents<T>()
        {
            return m_GameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_GameObject.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return m_GameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_GameObject.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return m_GameObject.GetComponentInParent<T>();
        }

        public bool CompareTag(string value)
        {
            return m_GameObject.CompareTag(value);
        }

        public void SendMessage(string methodName)
        {
            m_GameObject.SendMessage(methodName);
        }
    }

    public class Behaviour : Component
    {
        private bool m_Enabled = true;
        internal bool m_Awoken;
        internal bool m_Started;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (value == m_Enabled)
                {
                    return;
                }
                m_Enabled = value;
                if (m_Awoken && gameObject != null && gameObject.activeInHierarchy)
                {
                    if (value)
                    {
                        Engine.Call(this, "OnEnable");
                        if (!m_Started)
                        {
                            Engine.startQueue.Add(this);
                        }
                    }
                    else
                    {
                        Engine.Call(this, "OnDisable");
                    }
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && gameObject != null && gameObject.activeInHierarchy; }
        }

        internal void Wake()
        {
            if (!m_Awoken)
            {
                m_Awoken = true;
                Engine.Call(this, "Awake");
            }
            if (m_Enabled && !m_Destroyed && gameObject.activeInHierarchy)
            {
                Engine.Call(this, "OnEnable");
                if (!m_Started)
                {
                    Engine.startQueue.Add(this);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // This starts even on an inactive object, whereas Unity refuses with an error.
            // SendDisable removes a coroutine only when the object later goes from active to
            // inactive.
            Coroutine c = new Coroutine(this, routine);
            Engine.coroutines.Add(c);
            c.Advance();
            return c;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Engine.Find(GetType(), methodName);
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.done = true;
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Engine.coroutines.Where(c => c.Holds(routine)))
            {
                c.done = true;
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.coroutines.Where(c => c.owner == this))
            {
                c.done = true;
            }
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new InvokeCall { target = this, method = methodName, at = Time.time + time });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new InvokeCall { target = this, method = methodName, at = Time.time + time, repeat = repeatRate });
        }

        public void CancelInvoke()
        {
            Engine.invokes.RemoveAll(i => i.target == this);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return Engine.invokes.Any(i => i.target == this && i.method == methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class YieldInstruction
    {
    }

    public class CustomYieldInstruction : IEnumerator
    {
        public virtual bool keepWaiting
        {
            get { return false; }
        }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float until;

        public WaitForSecondsRealtime(float time)
        {
            until = Time.realtimeSinceStartup + time;
        }

        public override bool keepWaiting
        {
            get { return Time.realtimeSinceStartup + 1e-5f < until; }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !predicate(); }
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return predicate(); }
        }
    }

    /// <summary>A running coroutine: a stack of enumerators, advanced once a frame after Update.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waiting;
        private double waitUntil;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Holds(IEnumerator routine)
        {
            return stack.Contains(routine);
        }

        internal void Advance()
        {
            if (owner.m_Destroyed)
            {
                done = true;
                return;
            }
            if (waiting is WaitForSeconds && Time.time + 1e-5 < waitUntil)
            {
                return;
            }
            if (waiting is Coroutine other && !other.done)
            {
                return;
            }
            waiting = null;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Engine.Report(e);
                    done = true;
                    return;
                }
                if (done)
                {
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                // Only WaitForSeconds and Coroutine make the coroutine wait here.
                // WaitForFixedUpdate, WaitForEndOfFrame and null all resume it in the next frame's
                // coroutine pass, after Update. Unity resumes WaitForFixedUpdate after the next
                // physics step and WaitForEndOfFrame at the end of the current frame.
                if (current is WaitForSeconds w)
                {
                    waiting = w;
                    waitUntil = Time.time + w.seconds;
                }
                else if (current is Coroutine c)
                {
                    waiting = c;
                }
                return;
            }
            done = true;
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// Inside FixedUpdate this still gives the last frame's time. Unity returns fixedTime there
        /// instead.
        /// </summary>
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        internal static bool inFixedStep;

        public static float fixedUnscaledDeltaTime
        {
            get { return fixedDeltaTime; }
        }

        internal static void Reset()
        {
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            time = 0f;
            unscaledTime = 0f;
            fixedTime = 0f;
            frameCount = 0;
        }
    }

    public static class Debug
    {
        /// <summary>What was logged; the host may print or read it.</summary>
        public static readonly List<string> Messages = new List<string>();

        public static void Log(object message)
        {
            // Log and LogWarning only add to Messages; LogError and LogException also write to
            // standard error.
            Add("" + message);
        }

        public static void LogWarning(object message)
        {
            Add("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Add("Error: " + message);
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Add("Exception: " + exception);
            Console.Error.WriteLine(exception);
        }

        static void Add(string message)
        {
            if (Messages.Count > 1000)
            {
                Messages.RemoveAt(0);
            }
            Messages.Add(message);
        }

        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    public enum SystemLanguage
    {
        Japanese = 22,
        English = 10,
        Unknown = 42,
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork,
    }

    public static class Application
    {
        /// <summary>
        /// This has no effect here, since Engine.Step always advances 1/60 s per frame.
        /// </summary>
        public static int targetFrameRate = -1;
        /// <summary>Set by Quit; the host ends its loop on it.</summary>
        public static bool quitRequested;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static bool isPlaying
        {
            get { return true; }
        }

        public static void Quit()
        {
            quitRequested = true;
        }
    }

    public enum FullScreenMode
    {
        ExclusiveFullScreen,
        FullScreenWindow,
        MaximizedWindow,
        Windowed,
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The new size applies at once, while Unity applies it when the current frame ends.
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        public static void SetResolution(int width, int height, FullScreenMode mode)
        {
            SetResolution(width, height, mode != FullScreenMode.Windowed);
        }
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    /// <summary>The old Input Manager: axes and buttons by name, whose values the host sets.</summary>
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName)
        {
            // An axis the host never set reads 0 here. Unity throws an ArgumentException for an
            // axis name not set up in the Input Manager.
            return axes.TryGetValue(axisName, out float v) ? v : 0f;
        }

        public static float GetAxisRaw(string axisName)
        {
            // This gives the same value as GetAxis, with no smoothing to strip and no rounding to
            // -1, 0 or 1.
            return GetAxis(axisName);
        }

        public static bool GetButton(string buttonName)
        {
            return GetAxis(buttonName) != 0f;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(string className)
        {
            return CreateInstance(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).First(t => t != null));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = type.Name;
            return so;
        }
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float normalizedTime;

        public bool IsName(string name)
        {
            return stateName == name;
        }

        public int shortNameHash
        {
            get { return Animator.StringToHash(stateName ?? ""); }
        }

        public float length
        {
            // Every state is 6 frames of 1/60 s, so length is always 0.1 s, whatever the state.
            get { return Animator.StateFrames / 60f; }
        }
    }

    /// <summary>Keeps its parameters. A trigger plays the state "&lt;object name&gt;_&lt;trigger&gt;";
    /// a few frames later the state ends and the behaviours' OnStateExit runs.</summary>
    public class Animator : Behaviour
    {
        internal const int StateFrames = 6;
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        /// <summary>The state machine behaviours of the controller, added by the host.</summary>
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        private string state = "";
        private int frames;
        /// <summary>
        /// Never read here: a state always lasts StateFrames frames, whatever the speed.
        /// </summary>
        public float speed = 1f;

        public void SetTrigger(string name)
        {
            parameters[name] = true;
            string baseName = gameObject.name.Replace("(Clone)", "");
            // A state has no transition to itself: a trigger for the state now playing does not restart it.
            if (frames > 0 && state == baseName + "_" + name)
            {
                return;
            }
            Play(baseName + "_" + name);
        }

        public void ResetTrigger(string name)
        {
            parameters.Remove(name);
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            return parameters.TryGetValue(name, out object v) && v is bool b && b;
        }

        public void SetInteger(string name, int value)
        {
            parameters[name] = value;
        }

        public int GetInteger(string name)
        {
            return parameters.TryGetValue(name, out object v) && v is int i ? i : 0;
        }

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public float GetFloat(string name)
        {
            return parameters.TryGetValue(name, out object v) && v is float f ? f : 0f;
        }

        public void Play(string stateName)
        {
            Play(stateName, 0, 0f);
        }

        /// <summary>
        /// The layer and normalizedTime are ignored; the state always starts from its beginning,
        /// with StateFrames frames to run.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            frames = StateFrames;
            foreach (StateMachineBehaviour b in behaviours.ToArray())
            {
                b.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0);
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { stateName = state, normalizedTime = frames > 0 ? 1f - (float)frames / StateFrames : 1f };
        }

        public static int StringToHash(string name)
        {
            // On .NET Core, string.GetHashCode changes from one process to the next, so these
            // hashes differ between runs. Unity's StringToHash is the same in every run.
            return name.GetHashCode();
        }

        internal void Tick()
        {
            if (!enabled || frames <= 0)
            {
                return;
            }
            frames--;
            if (frames == 0)
            {
                AnimatorStateInfo info = GetCurrentAnimatorStateInfo(0);
                foreach (StateMachineBehaviour b in behaviours.ToArray())
                {
                    try
                    {
                        b.OnStateExit(this, info, 0);
                    }
                    catch (Exception e)
                    {
                        Engine.Report(e);
                    }
                }
            }
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    /// <summary>Records what it plays; nothing is heard.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public float time;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        public bool isPlaying { get; private set; }
        /// <summary>Every clip played, in order.</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void Play()
        {
            // isPlaying stays true until Stop or Pause; in Unity it turns false when a clip that
            // does not loop ends.
            isPlaying = true;
            played.Add(clip);
        }

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            // The volumeScale is ignored; only the clip is recorded.
            played.Add(clip);
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying = true;
        }
    }

    public static class JsonUtility
    {
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                Fill(objectToOverwrite, doc.RootElement);
            }
        }

        public static T FromJson<T>(string json)
        {
            // Unity's FromJson rejects types derived from UnityEngine.Object, such as
            // ScriptableObject, and allows only FromJsonOverwrite for them. Here such a type gets
            // a fresh instance and is filled.
            object o = typeof(ScriptableObject).IsAssignableFrom(typeof(T)) ? ScriptableObject.CreateInstance(typeof(T)) : Activator.CreateInstance(typeof(T));
            FromJsonOverwrite(json, o);
            return (T)o;
        }

        static void Fill(object target, JsonElement element)
        {
            for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && element.TryGetProperty(f.Name, out JsonElement value))
                    {
                        f.SetValue(target, Read(f.FieldType, value, f.GetValue(target)));
                    }
                }
            }
        }

        static object Read(Type type, JsonElement e, object existing)
        {
            if (type == typeof(string))
            {
                return e.ValueKind == JsonValueKind.Null ? null : e.ToString();
            }
            if (type == typeof(bool))
            {
                return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetInt32() != 0);
            }
            if (type.IsEnum)
            {
                return e.ValueKind == JsonValueKind.String ? Enum.Parse(type, e.GetString()) : Enum.ToObject(type, e.GetInt32());
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                return Convert.ChangeType(e.GetDouble(), type);
            }
            if (type.IsArray)
            {
                Type et = type.GetElementType();
                Array a = Array.CreateInstance(et, e.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in e.EnumerateArray())
                {
                    a.SetValue(Read(et, item, null), i++);
                }
                return a;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in e.EnumerateArray())
                {
                    list.Add(Read(type.GetGenericArguments()[0], item, null));
                }
                return list;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return existing;
            }
            object o = existing ?? Activator.CreateInstance(type);
            Fill(o, e);
            return o;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        /// <summary>
        /// Unity makes this an instance copy of sharedMaterial on first access. Here it is a
        /// separate blank Material that has nothing to do with sharedMaterial.
        /// </summary>
        public Material material = new Material();
        public Material sharedMaterial;

        public bool isVisible
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public bool flipY;
        public Vector2 size = Vector2.one;
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] points = new Vector3[0];
        public float startWidth;
        public float endWidth;
        public Color startColor = Color.white;
        public Color endColor = Color.white;

        public int positionCount
        {
            get { return points.Length; }
            set { Array.Resize(ref points, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            points[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return points[index];
        }

        public void SetPositions(Vector3[] positions)
        {
            points = (Vector3[])positions.Clone();
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetFloat(string name, float value)
        {
            values[name] = value;
        }

        public float GetFloat(string name)
        {
            return values.TryGetValue(name, out object v) ? (float)v : 0f;
        }

        public void SetColor(string name, Color value)
        {
            values[name] = value;
        }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>A blank sprite: it carries a name and a size, nothing to draw.</summary>
    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect = new Rect(0, 0, 1, 1);
        public float pixelsPerUnit = 100f;

        public Sprite()
        {
        }

        public Sprite(string name)
        {
            this.name = name;
        }

        public Bounds bounds
        {
            get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The pivot is ignored and pixelsPerUnit stays 100. A 200 × 100 rect therefore gives
            // bounds 2 × 1 units, centred on the origin.
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
    }

    public static class ColorUtility
    {
        public static string ToHtmlStringRGB(Color color)
        {
            Color32 c = color;
            return c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2");
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Color backgroundColor;

        public static Camera main
        {
            // Unity returns the first enabled camera tagged MainCamera; here it is the first
            // enabled Camera on an active object, whatever its tag.
            get { return FindObjectOfType<Camera>(); }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            // Every camera is treated as orthographic and unrotated, with the whole screen as its
            // viewport. For example, with orthographicSize 5 at 1920 × 1080, a point 1 unit right
            // of the camera gives x = 1 × 1080 / 10 + 960 = 1068.
            return new Vector3((position.x - transform.position.x) * Screen.height / (2 * orthographicSize) + Screen.width / 2f,
                (position.y - transform.position.y) * Screen.height / (2 * orthographicSize) + Screen.height / 2f, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return new Vector3((position.x - Screen.width / 2f) * 2 * orthographicSize / Screen.height + transform.position.x,
                (position.y - Screen.height / 2f) * 2 * orthographicSize / Screen.height + transform.position.y, position.z);
        }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive <= minInclusive ? minInclusive : random.Next(minInclusive, maxExclusive);
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            // NextDouble is below 1, so maxInclusive itself is never returned, unlike Unity, where
            // it can be.
            return minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
        }

        public static float value
        {
            // This lies in [0, 1), never exactly 1; Unity's Random.value can also be 1.
            get { return (float)random.NextDouble(); }
        }
    }
}
