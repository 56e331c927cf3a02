// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): a plain engine that
// lets the game's scripts run, not a rebuilt Unity. It holds the members that src/ and the host
// program use: objects and components, Unity's messages found by name, frames stepped by the
// host, coroutines, Instantiate and Destroy, scenes that the host builds in code, and the small
// services (time, log, save folder, JSON, audio, animator). Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        private string objectName;
        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>Copies the object with its children and components; the copy is a root of the
        /// scene and wakes at once.</summary>
        public static GameObject Instantiate(GameObject original) => Engine.Instantiate(original);

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                Engine.destroyQueue.Add(go);
            }
        }

        /// <summary>The components of that type on active objects, in hierarchy order.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.Active().SelectMany(g => g.components.OfType<T>()).ToArray();

        public static void DontDestroyOnLoad(Object target)
        {
            var t = (target as GameObject ?? ((Component)target).gameObject).transform;
            while (t.parent != null)
            {
                t = t.parent;
            }
            t.gameObject.keptOnLoad = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene, destroyed, keptOnLoad;
        public string tag = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public GameObject gameObject => this;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            if (inScene)
            {
                Engine.AddRoot(this);
            }
        }

        /// <summary>Stand-in only: the host's prefab, an asset outside every scene that never wakes.</summary>
        public static GameObject CreatePrefab(string name) => new GameObject(name, false);

        public bool activeInHierarchy => activeSelf && !destroyed &&
            (transform.parent == null ? inScene : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf != value)
            {
                activeSelf = value;
                Engine.Refresh(this);
            }
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(r.type) == null)
                {
                    AddComponent(r.type);
                }
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.Refresh(this);
            return c;
        }

        /// <summary>This object and its descendants in hierarchy order, past inactive ones unless asked.</summary>
        internal IEnumerable<GameObject> Tree(bool includeInactive = false)
        {
            yield return this;
            foreach (var child in transform.children.ToArray())
            {
                if (includeInactive || child.gameObject.activeSelf)
                {
                    foreach (var go in child.gameObject.Tree(includeInactive))
                    {
                        yield return go;
                    }
                }
            }
        }

        public T[] GetComponentsInChildren<T>() => Tree().SelectMany(g => g.components.OfType<T>()).ToArray();

        /// <summary>The first active object of that name.</summary>
        public static GameObject Find(string name) => Engine.Active().FirstOrDefault(g => g.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string tag) => gameObject.tag == tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        public void SendMessage(string methodName, object value = null,
                                SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Engine.Send(gameObject, methodName, value, options);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;
        internal bool awoken, live, started;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                m_Enabled = value;
                Engine.Sync(this);
            }
        }

        /// <summary>Delivers one of the engine's messages (Awake, OnEnable, OnDisable, Start, Update).</summary>
        internal virtual void OnEngineMessage(string message) { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal override void OnEngineMessage(string message) => Engine.Call(this, message, null, false);

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double resumeAt;
        internal int frame;
        internal bool done;
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            else
            {
                Engine.roots.Remove(gameObject);
            }
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            else
            {
                Engine.AddRoot(gameObject);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            Engine.Refresh(gameObject);
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 up => rotation * Vector3.up;
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public Vector3 TransformPoint(Vector3 point)
        {
            var p = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parent == null ? p : parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var p = Quaternion.Inverse(localRotation) * ((parent == null ? point : parent.InverseTransformPoint(point)) - localPosition);
            return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        internal static double scaledTime, unscaledTime;
        public static float deltaTime { get; internal set; }
        public static float time => (float)scaledTime;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        /// <summary>Set by the environment variable PERSISTENT_DATA_PATH, else a folder in the user's home.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".riding-test");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public class Material : Object { }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        private double playingUntil;
        public bool isPlaying => Time.unscaledTime < playingUntil;

        /// <summary>Logs the clip, which then plays for its length.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            Debug.Log("Sound: " + clip.name);
            playingUntil = Math.Max(playingUntil, Time.unscaledTime + clip.length);
        }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length = 1;
        public bool isLooping;
        public List<AnimationEvent> events = new List<AnimationEvent>();
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => state == name;
    }

    public class Animator : Behaviour
    {
        /// <summary>Stand-in only: the controller's states, set in the scene, each a clip of its
        /// name; the first is the entry state.</summary>
        public List<AnimationClip> states = new List<AnimationClip>();
        private AnimationClip current;
        private float clipTime;

        public void Play(string stateName)
        {
            current = states.Find(s => s.name == stateName);
            clipTime = 0;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { state = current?.name };

        internal override void OnEngineMessage(string message)
        {
            if (message == "OnEnable")
            {
                current = states.FirstOrDefault();
                clipTime = 0;
            }
            else if (message == "Update" && current != null && Time.deltaTime > 0)
            {
                // Each event's message goes to this object as the clip's time passes it.
                var clip = current;
                float from = clipTime, to = clipTime + Time.deltaTime;
                if (to >= clip.length)
                {
                    to = clip.isLooping ? to - clip.length : clip.length;
                }
                clipTime = to;
                var passed = clip.events.Where(e => to < from ? e.time > from || e.time <= to : e.time > from && e.time <= to);
                foreach (var e in passed.ToList())
                {
                    Engine.Send(gameObject, e.functionName, null, SendMessageOptions.RequireReceiver);
                }
            }
        }
    }

    /// <summary>
    /// Stand-in only: the engine loop that the host drives, one Step a frame.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string sceneToLoad;
        static bool building;
        static int frameCount;

        internal static void AddRoot(GameObject go)
        {
            go.inScene = true;
            roots.Add(go);
        }

        internal static IEnumerable<GameObject> Active() =>
            roots.ToArray().Where(r => r.activeInHierarchy).SelectMany(r => r.Tree());

        /// <summary>Registers the code that builds a scene, as the host's scene files.</summary>
        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        internal static void LoadScene(string name)
        {
            if (scenes.ContainsKey(name))
            {
                sceneToLoad = name;
            }
            else
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            }
        }

        /// <summary>Runs one frame that lasts the given seconds of real time.</summary>
        public static void Step(float seconds)
        {
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.scaledTime += Time.deltaTime;
            Time.unscaledTime += seconds;
            if (sceneToLoad != null)
            {
                Load(sceneToLoad);
            }

            var behaviours = Active().SelectMany(g => g.components.OfType<Behaviour>()).ToList();
            foreach (var b in behaviours.Where(b => b.live && !b.started).ToList())
            {
                b.started = true;
                b.OnEngineMessage("Start");
            }
            Physics.Simulate();
            foreach (var b in behaviours)
            {
                if (b.live && b.started)
                {
                    b.OnEngineMessage("Update");
                }
            }
            Resume(c => !(c.wait is WaitForEndOfFrame));
            Resume(c => c.wait is WaitForEndOfFrame);
            foreach (var go in destroyQueue.ToList())
            {
                DestroyNow(go);
            }
            destroyQueue.Clear();
        }

        static void Load(string name)
        {
            sceneToLoad = null;
            foreach (var root in roots.Where(r => !r.keptOnLoad).ToList())
            {
                DestroyNow(root);
            }
            // Objects wake only after the whole scene is built, as if deserialized.
            var before = roots.ToList();
            building = true;
            scenes[name]();
            building = false;
            foreach (var root in roots.Except(before).ToList())
            {
                Refresh(root);
            }
        }

        static void DestroyNow(GameObject go)
        {
            go.destroyed = true;
            Refresh(go);
            go.transform.SetParent(null, false);
            roots.Remove(go);
        }

        internal static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<object, object>();
            var copy = Clone(original, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            copy.name = original.name + "(Clone)";
            AddRoot(copy);
            Refresh(copy);
            return copy;
        }

        static GameObject Clone(GameObject original, Dictionary<object, object> map)
        {
            var copy = new GameObject(original.name, false) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            var from = original.transform;
            var to = copy.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            map[original] = copy;
            map[from] = to;
            foreach (var c in original.components.Where(c => !(c is Transform)))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (var child in from.children)
            {
                var childCopy = Clone(child.gameObject, map);
                childCopy.transform.parent = to;
                childCopy.transform.localPosition = child.localPosition;
                childCopy.transform.localRotation = child.localRotation;
            }
            return copy;
        }

        /// <summary>Copies what Unity serializes: public and [SerializeField] fields, but not
        /// events; references into the copied tree point into the copy.</summary>
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (var type = from.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !typeof(Delegate).IsAssignableFrom(f.FieldType)
                        && !typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType))
                    {
                        f.SetValue(to, Remap(f.GetValue(from), map));
                    }
                }
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            return value != null && map.TryGetValue(value, out var mapped) ? mapped : value;
        }

        /// <summary>Brings the object's and its children's behaviours in line with whether they are
        /// active: Awake the first time, then OnEnable or OnDisable.</summary>
        internal static void Refresh(GameObject go)
        {
            if (building)
            {
                return;
            }
            foreach (var b in go.components.OfType<Behaviour>().ToList())
            {
                Sync(b);
            }
            if (!go.activeInHierarchy)
            {
                Physics.Forget(go);
            }
            foreach (var child in go.transform.children.ToList())
            {
                Refresh(child.gameObject);
            }
        }

        internal static void Sync(Behaviour b)
        {
            if (building)
            {
                return;
            }
            if (b.gameObject.activeInHierarchy && !b.awoken)
            {
                b.awoken = true;
                b.OnEngineMessage("Awake");
            }
            bool active = b.gameObject.activeInHierarchy;
            if (active && b.enabled && !b.live)
            {
                b.live = true;
                b.OnEngineMessage("OnEnable");
            }
            else if (!(active && b.enabled) && b.live)
            {
                b.live = false;
                b.OnEngineMessage("OnDisable");
            }
            if (!active)
            {
                // Coroutines stop with their object, not with the script's enabled flag.
                foreach (var c in coroutines.Where(c => c.owner == b))
                {
                    c.done = true;
                }
                coroutines.RemoveAll(c => c.done);
            }
        }

        /// <summary>Calls the named method of a script, public or not, with or without its one
        /// argument; what it throws is logged, as Unity does.</summary>
        internal static bool Call(MonoBehaviour target, string method, object arg, bool hasArg)
        {
            var type = target.GetType();
            if (!methods.TryGetValue((type, method), out var m))
            {
                for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
                }
                methods[(type, method)] = m;
            }
            if (m == null)
            {
                return false;
            }
            try
            {
                var args = m.GetParameters().Length == 0 ? null : new[] { hasArg ? arg : null };
                if (m.Invoke(target, args) is IEnumerator routine)
                {
                    target.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
            return true;
        }

        internal static void Send(GameObject go, string method, object arg, SendMessageOptions options)
        {
            bool received = false;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                received |= Call(mb, method, arg, true);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + method + " has no receiver!");
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        /// <summary>Runs the coroutine to its next yield; a yielded IEnumerator runs nested.</summary>
        static void Advance(Coroutine c)
        {
            while (c.stack.Count > 0 && !c.done)
            {
                var top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    break;
                }
                if (!more)
                {
                    c.stack.Pop();
                }
                else if (top.Current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                }
                else
                {
                    c.wait = top.Current;
                    c.frame = frameCount;
                    if (c.wait is WaitForSeconds w)
                    {
                        c.resumeAt = Time.scaledTime + w.seconds - 1e-6;
                    }
                    return;
                }
            }
            c.done = true;
            coroutines.Remove(c);
        }

        static void Resume(Func<Coroutine, bool> phase)
        {
            foreach (var c in coroutines.Where(phase).ToList())
            {
                bool ready = c.wait is WaitForSeconds ? Time.scaledTime >= c.resumeAt
                           : c.wait is Coroutine other ? other.done
                           : c.wait is WaitForEndOfFrame || c.frame < frameCount;
                if (ready && !c.done)
                {
                    Advance(c);
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the start of the next frame.</summary>
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
    }
}
