// Stand-in for the Unity engine: the part of UnityEngine that the game's scripts call, with a small
// frame loop that the start steps (Engine.Step). It is not Unity: there is no renderer, physics or
// asset pipeline; sounds and animations are written to the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The frame loop: Start once before the first Update, Update on active objects, invokes and
    /// coroutines on game time, Destroy at the frame's end.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// Every frame lasts exactly this much game time, whereas Unity's deltaTime follows the
        /// real time between frames.
        /// </summary>
        public static float frameTime = 0.02f;
        public static bool hasQuit;

        internal static List<GameObject> objects = new List<GameObject>();
        static List<Routine> routines = new List<Routine>();
        static List<Invocation> invocations = new List<Invocation>();
        static List<Object> toDestroy = new List<Object>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public object wait;
            public int frame;
            public float until;
            public Coroutine handle = new Coroutine();
        }

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public float repeat;
        }

        public static void Step()
        {
            frame++;
            Time.deltaTime = frameTime;
            Time.time += frameTime;
            foreach (MonoBehaviour b in Running())
            {
                if (!b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in Running())
            {
                if (b.started)
                    Send(b, "Update");
            }
            foreach (Invocation i in invocations.ToList())
            {
                if (i.due > Time.time || !i.owner)
                    continue;
                if (i.repeat < 0)
                    invocations.Remove(i);
                else
                    i.due += i.repeat;
                Send(i.owner, i.method);
            }
            foreach (Routine r in routines.ToList())
            {
                if (!(r.wait is WaitForEndOfFrame) && Ready(r))
                    Advance(r);
            }
            foreach (Routine r in routines.ToList())
            {
                if (r.wait is WaitForEndOfFrame)
                    Advance(r);
            }
            Input.down.Clear();
            foreach (Object o in toDestroy.ToList())
                Remove(o);
            toDestroy.Clear();
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / frameTime); i++)
                Step();
        }

        /// <summary>
        /// Unloads the scene: every object is destroyed, and PlayerPrefs are read again from their file.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList())
                Remove(go);
            routines.Clear();
            invocations.Clear();
            toDestroy.Clear();
            Input.down.Clear();
            Time.time = 0;
            hasQuit = false;
            PlayerPrefs.prefs = null;
        }

        /// <summary>
        /// Takes a GameObject out of the scene, so that it is an asset to Instantiate from.
        /// </summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (Transform t in go.Hierarchy())
                objects.Remove(t.gameObject);
            return go;
        }

        static List<MonoBehaviour> Running()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>())
                .Where(b => b.enabled).ToList();
        }

        internal static void Send(Component c, string message)
        {
            string key = c.GetType().FullName + "." + message;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            if (m == null)
                return;
            try
            {
                m.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static void Broadcast(string message)
        {
            foreach (GameObject go in objects.ToList())
                foreach (Component c in go.components.ToList())
                    Send(c, message);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Advance(r);
            return r.handle;
        }

        internal static void Schedule(MonoBehaviour owner, string method, float time, float repeat)
        {
            invocations.Add(new Invocation { owner = owner, method = method, due = Time.time + time, repeat = repeat });
        }

        internal static void Destroy(Object o)
        {
            toDestroy.Add(o);
        }

        static bool Ready(Routine r)
        {
            if (r.wait is Coroutine)
                return ((Coroutine)r.wait).done;
            if (r.wait is WaitForSeconds)
                return Time.time >= r.until;
            return frame > r.frame;
        }

        static void Advance(Routine r)
        {
            bool more = false;
            try
            {
                // Here only a destroyed owner ends a routine; Unity also stops an object's
                // coroutines when its GameObject is deactivated.
                more = r.owner && r.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            if (!more)
            {
                r.handle.done = true;
                routines.Remove(r);
                return;
            }
            r.wait = r.body.Current;
            r.frame = frame;
            if (r.wait is WaitForSeconds)
                r.until = Time.time + ((WaitForSeconds)r.wait).seconds;
        }

        static void Remove(Object o)
        {
            GameObject go = o as GameObject;
            if (go == null)
            {
                o.destroyed = true;
                return;
            }
            foreach (Transform t in go.Hierarchy())
            {
                objects.Remove(t.gameObject);
                t.gameObject.destroyed = true;
                foreach (Component c in t.gameObject.components)
                    c.destroyed = true;
            }
            go.transform.SetParent(null, false);
        }
    }

    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        public static implicit operator bool(Object o)
        {
            return o != null && !o.destroyed;
        }

        /// <summary>
        /// Only GameObjects can be copied here: the cast throws for any other Object, whereas
        /// Unity's Instantiate also accepts a component and returns the copy's matching component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)(Object)Copy((GameObject)(Object)original);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // The rotation argument is ignored here; Unity applies it to the copy.
            GameObject copy = Copy((GameObject)original);
            copy.transform.position = position;
            return copy;
        }

        static GameObject Copy(GameObject original)
        {
            GameObject copy = new GameObject(original.name);
            copy.tag = original.tag;
            copy.SetActive(original.activeSelf);
            copy.transform.position = original.transform.position;
            foreach (Component c in original.components.Skip(1))
            {
                // A shallow field copy: references to objects inside the original still point at
                // the original, whereas Unity remaps them to the matching objects of the copy.
                Component clone = (Component)c.MemberwiseClone();
                MonoBehaviour b = clone as MonoBehaviour;
                if (b != null)
                    b.awake = b.started = false;
                copy.Attach(clone);
            }
            foreach (Transform child in original.transform)
                Copy(child.gameObject).transform.SetParent(copy.transform, false);
            return copy;
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        /// <summary>
        /// Does nothing here: Engine.Reset destroys such objects too, unlike a Unity scene load,
        /// which keeps them.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        /// <summary>
        /// Returns an array of the asked type, so that it can be cast to T[].
        /// </summary>
        public static Object[] FindSceneObjectsOfType(Type type)
        {
            Component[] found = Engine.objects.SelectMany(o => o.components).Where(type.IsInstanceOfType).ToArray();
            Array result = Array.CreateInstance(type, found.Length);
            Array.Copy(found, result, found.Length);
            return (Object[])result;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        bool active = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Every object gets a RectTransform as components[0], whereas Unity gives a plain
            // Transform unless a UI component needs a RectTransform.
            Attach(new RectTransform());
            Engine.objects.Add(this);
            foreach (Type type in components)
                AddComponent(type);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            active = value;
            // Only Awake follows activation here; Unity also sends OnEnable and OnDisable when an
            // object is switched on or off.
            Wake();
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            Wake();
        }

        /// <summary>
        /// Awake goes to each component once, when it is added or, on an inactive object, when it
        /// becomes active.
        /// </summary>
        void Wake()
        {
            foreach (Transform t in Hierarchy())
            {
                if (!t.gameObject.activeInHierarchy)
                    continue;
                foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().Where(b => !b.awake).ToList())
                {
                    b.awake = true;
                    Engine.Send(b, "Awake");
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            Attach(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        internal List<Transform> Hierarchy()
        {
            List<Transform> all = new List<Transform> { transform };
            foreach (Transform child in transform)
                all.AddRange(child.gameObject.Hierarchy());
            return all;
        }

        public static GameObject Find(string name)
        {
            // Matches the object's own name exactly; Unity's Find also accepts a path such as
            // Parent/Child.
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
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
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }

        public void Invoke(string methodName, float time)
        {
            Engine.Schedule(this, methodName, time, -1);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.Schedule(this, methodName, time, repeatRate);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform : Component, IEnumerable
    {
        List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent { get; private set; }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform FindChild(string name)
        {
            return children.FirstOrDefault(c => c.gameObject.name == name);
        }

        /// <summary>
        /// worldPositionStays is ignored and position is left unchanged. Unlike Unity, moving an
        /// object under an active parent sends no Awake, since Wake is not called here.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (this.parent != null)
                this.parent.children.Remove(this);
            this.parent = parent;
            if (parent != null)
                parent.children.Add(this);
        }

        public void Translate(Vector3 translation)
        {
            position = position + translation;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
    }

    public struct Vector3
    {
        public float x, y, z;
        public static readonly Vector3 up = new Vector3(0, 1, 0);

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }
    }

    public struct Quaternion
    {
        /// <summary>
        /// All four components are zero here, whereas Unity's identity has w = 1.
        /// </summary>
        public static readonly Quaternion identity = new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
        public static readonly Color gray = new Color(0.5f, 0.5f, 0.5f, 1);

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Math.Max(0, Math.Min(1, t));
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color(Color32 c)
        {
            return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public class Font : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            if (enabled)
                Debug.Log("Sound: " + clip.name);
        }
    }

    public class Animator : Behaviour
    {
        public void SetBool(string name, bool value)
        {
            Debug.Log("Animation " + gameObject.name + ": " + name + " = " + value);
        }
    }

    public class YieldInstruction
    {
    }

    public class Coroutine : YieldInstruction
    {
        internal bool done;
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// An HTTP GET, done when constructed; a coroutine that yields it goes on at the next frame.
    /// </summary>
    public class WWW
    {
        /// <summary>
        /// Each request blocks the calling frame for up to 10 seconds, whereas Unity's WWW
        /// downloads without stopping the frame loop.
        /// </summary>
        static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string text;
        public string error;

        public WWW(string url)
        {
            try
            {
                HttpResponseMessage response = client.GetAsync(url).Result;
                text = response.Content.ReadAsStringAsync().Result;
                if (!response.IsSuccessStatusCode)
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = (e.InnerException ?? e).Message;
            }
        }
    }

    /// <summary>
    /// Kept in PlayerPrefs.txt in Application.persistentDataPath, a line a key.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> prefs;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    prefs = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                        foreach (string[] line in File.ReadAllLines(FilePath).Select(l => l.Split('\t', 2)))
                            prefs[line[0]] = line[1];
                }
                return prefs;
            }
        }

        public static bool HasKey(string key)
        {
            return Prefs.ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            int value;
            int.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            return value;
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static string GetString(string key)
        {
            string value;
            return Prefs.TryGetValue(key, out value) ? value : string.Empty;
        }

        public static void SetString(string key, string value)
        {
            Prefs[key] = value;
        }

        public static void Save()
        {
            File.WriteAllLines(FilePath, Prefs.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public static class Application
    {
        static string dataPath = Environment.GetEnvironmentVariable("SMITHY_SAVE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Smithy");

        /// <summary>
        /// The save folder: the setting SMITHY_SAVE, by default Smithy in the user's local data folder.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value; }
        }

        public static void Quit()
        {
            // Unlike Unity, the program does not end here: the message is sent, PlayerPrefs are
            // saved, and hasQuit tells the start's loop to stop reading.
            Engine.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
            Engine.hasQuit = true;
        }

        public static void OpenURL(string url)
        {
            // Only logs; nothing is opened, unlike Unity, which hands the URL to the system.
            Debug.Log("Open URL: " + url);
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();

        /// <summary>
        /// What the start calls for a key the player presses; it is down for the next frame.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            down.Add(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}
