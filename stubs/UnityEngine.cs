// Stand-in for the Unity engine (UnityEngine): game objects, components, their lifecycle, the
// frame loop the host drives, scene switching, coroutines and PlayerPrefs. Nothing is drawn: the
// engine keeps the state that the game's scripts read and write.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
                return IsNull(a) && IsNull(b);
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

        /// <summary>
        /// The original must be a GameObject, because the cast to GameObject gives null for
        /// anything else. Unity's Instantiate also takes a component, clones its whole object and
        /// returns the matching component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)(Object)Engine.Clone(original as GameObject);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject clone = Engine.Clone(original as GameObject);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return (T)(Object)clone;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.Destroy(obj, t);
        }

        public static void DestroyObject(Object obj, float t = 0f)
        {
            Engine.Destroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.keep = true;
        }

        /// <summary>
        /// Every component of type T on an active object in the scene (prefabs left out), in the
        /// order the objects were made.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is T)
                            found.Add((T)c);
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool keep;
        internal bool active = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.objects.Add(this);
            foreach (Type type in components)
                if (!typeof(Transform).IsAssignableFrom(type))
                    Attach((Component)Activator.CreateInstance(type));
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Activation only runs Awake on behaviours that were never woken. Unity also calls
        /// OnEnable and OnDisable on every toggle, which has no counterpart here.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (value)
                Engine.Wake(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T)
                    return (T)(object)c;
            return default(T);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            Engine.Wake(this);
            return c;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.Subtree(this))
                if (includeInactive || go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is T)
                            found.Add((T)(object)c);
            return found.ToArray();
        }

        /// <summary>
        /// Matches the whole name exactly. Unity's GameObject.Find also accepts a path such as
        /// "Parent/Child".
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.objects)
                if (go.name == name && go.activeInHierarchy)
                    return go;
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field, so changing it calls nothing. In Unity, enabled is a property that sends
        /// OnEnable or OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
        }

        /// <summary>
        /// The world position is the parents' local positions summed, ignoring their scale and
        /// rotation. The world rotation does not combine with the parents' either. Unity composes
        /// all three.
        /// </summary>
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        /// <summary>
        /// Keeps the world position, as Unity's SetParent does by default.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null)
                newParent.children.Add(this);
            position = world;
        }

        /// <summary>
        /// Finds a descendant by a path of child names such as "Upper/alertTip".
        /// </summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.children.Find(c => c.gameObject.name == part);
                if (current == null)
                    return null;
            }
            return current;
        }

        public Transform FindChild(string path)
        {
            return Find(path);
        }
    }

    public class RectTransform : Transform
    {
        public Rect rect;
        public Vector2 sizeDelta;
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int resumeFrame;
        internal float resumeTime;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Has no progress or isDone. The scene switches in the first Engine.Frame that finds
    /// allowSceneActivation true, while Unity loads over several frames.
    /// </summary>
    public class AsyncOperation
    {
        public bool allowSceneActivation = true;
        internal string scene;
    }

    /// <summary>
    /// The player loop, driven by the host: one call to Frame is one frame of Time.deltaTime.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static int frame;
        static bool building;
        static List<Coroutine> routines = new List<Coroutine>();
        static List<KeyValuePair<float, Object>> destroys = new List<KeyValuePair<float, Object>>();
        static List<AsyncOperation> loads = new List<AsyncOperation>();
        static Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        /// <summary>
        /// A fresh start of the player: every object is destroyed, time starts again at zero and
        /// PlayerPrefs are read again from their file.
        /// </summary>
        public static void Restart()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null)
                    DestroyNow(go);
            routines.Clear();
            destroys.Clear();
            loads.Clear();
            frame = 0;
            Input.touch = null;
            PlayerPrefs.values = null;
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
                Frame();
        }

        public static void Frame()
        {
            frame++;
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour && ((MonoBehaviour)c).awoken)
                            behaviours.Add((MonoBehaviour)c);
            foreach (MonoBehaviour b in behaviours)
                if (!b.started && Live(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            foreach (MonoBehaviour b in behaviours)
                if (b.started && Live(b))
                    Send(b, "Update");
            foreach (Coroutine r in routines.ToArray())
            {
                if (r.owner.destroyed)
                    routines.Remove(r);
                else if (frame >= r.resumeFrame && Time.time >= r.resumeTime - 0.0001f)
                    Advance(r);
            }
            foreach (KeyValuePair<float, Object> d in destroys.ToArray())
                if (Time.time >= d.Key - 0.0001f)
                {
                    destroys.Remove(d);
                    DestroyNow(d.Value);
                }
            AsyncOperation load = loads.Find(l => l.allowSceneActivation);
            if (load != null)
                Switch(load.scene);
        }

        static bool Live(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        internal static AsyncOperation Load(string scene)
        {
            AsyncOperation load = new AsyncOperation();
            load.scene = scene;
            loads.Add(load);
            return load;
        }

        static void Switch(string scene)
        {
            loads.Clear();
            Action build;
            if (!SceneManager.builders.TryGetValue(scene, out build))
            {
                Debug.LogError("Scene '" + scene + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.keep)
                    DestroyNow(go);
            SceneManager.activeSceneName = scene;
            Console.WriteLine("== scene " + scene + " ==");
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.ToArray())
                WakeOne(go);
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            list.Add(root);
            for (int i = 0; i < list.Count; i++)
                foreach (Transform child in list[i].transform.children)
                    list.Add(child.gameObject);
            return list;
        }

        /// <summary>
        /// Runs Awake on every behaviour of the object and its children that has become active,
        /// except while a scene is being built: the whole scene wakes once it stands.
        /// </summary>
        internal static void Wake(GameObject root)
        {
            if (building || !root.activeInHierarchy)
                return;
            foreach (GameObject go in Subtree(root))
                WakeOne(go);
        }

        static void WakeOne(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b.awoken || !go.activeInHierarchy)
                    continue;
                b.awoken = true;
                Send(b, "Awake");
            }
        }

        static void Send(MonoBehaviour b, string message)
        {
            Type type = b.GetType();
            Dictionary<string, MethodInfo> methods;
            if (!messages.TryGetValue(type, out methods))
                messages[type] = methods = new Dictionary<string, MethodInfo>();
            MethodInfo method;
            if (!methods.TryGetValue(message, out method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[message] = method;
            }
            if (method == null)
                return;
            try
            {
                method.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine r = new Coroutine();
            r.owner = owner;
            r.routine = routine;
            routines.Add(r);
            Advance(r);
            return r;
        }

        // Runs a coroutine to its next yield: WaitForSeconds waits game time, any other value one frame.
        static void Advance(Coroutine r)
        {
            bool more;
            try
            {
                more = r.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            // Yielding a Coroutine or an IEnumerator lands here as a one-frame wait, and the
            // nested routine does not run. In Unity the caller would resume only after that
            // routine ends.
            WaitForSeconds wait = r.routine.Current as WaitForSeconds;
            r.resumeFrame = frame + 1;
            r.resumeTime = wait == null ? 0f : Time.time + wait.seconds;
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj != null)
                destroys.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
                return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                DestroyComponent((Component)obj);
                return;
            }
            foreach (Transform child in go.transform.children.ToArray())
                DestroyNow(child.gameObject);
            foreach (Component c in go.components.ToArray())
                DestroyComponent(c);
            go.destroyed = true;
            go.transform.SetParent(null);
            objects.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && b.awoken)
                Send(b, "OnDestroy");
            c.destroyed = true;
            if (!(c is Transform))
                c.gameObject.components.Remove(c);
        }

        /// <summary>
        /// Clones a whole object: children, components and their public fields, with references
        /// into the original's hierarchy pointing to the clone's counterparts. The clone then wakes.
        /// </summary>
        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(original, null, map);
            // Only public instance fields are copied. Unity also copies private fields marked
            // SerializeField and does not copy public fields marked NonSerialized.
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component)
                    for (Type t = pair.Key.GetType(); t != typeof(Object); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                            if (!f.IsInitOnly && f.Name != "name")
                                f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            clone.transform.position = original.transform.position;
            Wake(clone);
            return clone;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            // The clone keeps the original's name. Unity adds "(Clone)" to the name of the root it
            // instantiates.
            GameObject clone = new GameObject(original.name, original.transform.GetType());
            clone.tag = original.tag;
            clone.active = original.active;
            map[original] = clone;
            map[original.transform] = clone.transform;
            foreach (Component c in original.components)
                if (!(c is Transform))
                {
                    Component copy = (Component)Activator.CreateInstance(c.GetType());
                    clone.Attach(copy);
                    map[c] = copy;
                }
            if (parent != null)
                clone.transform.SetParent(parent);
            foreach (Transform child in original.transform.children)
                CloneTree(child.gameObject, clone.transform, map);
            return clone;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object obj = value as Object;
            if (!ReferenceEquals(obj, null))
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }

    public static class Time
    {
        public static float deltaTime
        {
            get { return Engine.FrameTime; }
        }

        public static float time
        {
            get { return Engine.frame * Engine.FrameTime; }
        }

        /// <summary>
        /// Counts game time too, so a wait never needs real seconds.
        /// </summary>
        public static float realtimeSinceStartup
        {
            get { return time; }
        }
    }

    /// <summary>
    /// Kept in a file under Application.persistentDataPath, written on every change.
    /// </summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Only int values are stored. Unity's PlayerPrefs also keeps float and string values and
        /// has DeleteKey, HasKey and Save.
        /// </summary>
        internal static Dictionary<string, int> values;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath)) : new Dictionary<string, int>();
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }
    }
}
