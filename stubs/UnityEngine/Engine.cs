// Stand-in for the Unity engine (UnityEngine.dll): objects and components, messages, the life cycle, coroutines,
// Instantiate, Resources, PlayerPrefs and WWW, as the game's scripts call them. Unity cannot run here; the console
// host (host/) and the tests play its part through EngineLoop.Frame and EngineLoop.RunUntilIdle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    /// <summary>
    /// Unity's Object overloads == so that a destroyed object compares equal to null; this stub has
    /// no such overload, so a reference to a destroyed object stays non-null here.
    /// </summary>
    public class Object
    {
        string m_name;
        internal bool m_destroyed;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        public static Object Instantiate(Object original) { return EngineLoop.Clone(original); }

        /// <summary>The first component of that type on an active object of the scene.</summary>
        public static Object FindObjectOfType(Type type)
        {
            return EngineLoop.s_objects.Where(go => go.activeInHierarchy).SelectMany(go => go.m_components).FirstOrDefault(type.IsInstanceOfType);
        }

        /// <summary>
        /// Unity waits until after the current frame's updates to destroy an object, and it calls
        /// OnDisable and OnDestroy. This stub marks the object destroyed at once and calls neither.
        /// Destroying a Transform, which Unity refuses with an error, silently does nothing here.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go) EngineLoop.DestroyTree(go);
            else if (obj is Component c && !(c is Transform)) { c.gameObject.m_components.Remove(c); c.m_destroyed = true; }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_active = true;
        internal readonly bool m_asset = EngineLoop.s_building > 0;

        public GameObject() : this("GameObject") { }

        public GameObject(string name)
        {
            this.name = name;
            AddComponent(typeof(Transform));
            if (!m_asset) EngineLoop.s_objects.Add(this);
        }

        public Transform transform { get { return (Transform)m_components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_active; } }
        public bool activeInHierarchy
        {
            get { return m_active && !m_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Unity calls OnEnable and OnDisable as an object turns on and off. Here, turning an
        /// object on only calls Awake on behaviours that have not yet awoken, and turning it off
        /// calls nothing.
        /// </summary>
        public void SetActive(bool value)
        {
            m_active = value;
            if (value) EngineLoop.AwakeTree(this);
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            if (!m_asset && c is MonoBehaviour b)
            {
                EngineLoop.s_live.Add(b);
                if (activeInHierarchy) EngineLoop.Awake(b);
            }
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component[] GetComponents() { return m_components.ToArray(); }
        public Component GetComponent(Type type) { return m_components.FirstOrDefault(type.IsInstanceOfType); }
        public T GetComponent<T>() where T : class { return m_components.OfType<T>().FirstOrDefault(); }
        public T GetComponentInChildren<T>() where T : class { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class
        {
            List<T> found = new List<T>();
            foreach (GameObject go in EngineLoop.Tree(this))
                if (includeInactive || go.activeInHierarchy) found.AddRange(go.m_components.OfType<T>());
            return found.ToArray();
        }

        public void SendMessage(string methodName) { Send(methodName, null, SendMessageOptions.RequireReceiver, 0); }
        public void SendMessage(string methodName, object value) { Send(methodName, value, SendMessageOptions.RequireReceiver, 0); }
        public void SendMessage(string methodName, SendMessageOptions options) { Send(methodName, null, options, 0); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Send(methodName, value, options, 0); }
        public void SendMessageUpwards(string methodName) { Send(methodName, null, SendMessageOptions.RequireReceiver, 1); }
        public void SendMessageUpwards(string methodName, object value) { Send(methodName, value, SendMessageOptions.RequireReceiver, 1); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { Send(methodName, null, options, 1); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { Send(methodName, value, options, 1); }
        public void BroadcastMessage(string methodName) { Send(methodName, null, SendMessageOptions.RequireReceiver, 2); }
        public void BroadcastMessage(string methodName, object value) { Send(methodName, value, SendMessageOptions.RequireReceiver, 2); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { Send(methodName, null, options, 2); }
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { Send(methodName, value, options, 2); }

        // direction: 0 this object, 1 this object and its parents, 2 this object and its children
        void Send(string methodName, object value, SendMessageOptions options, int direction)
        {
            IEnumerable<GameObject> targets = new[] { this };
            if (direction == 1)
            {
                List<GameObject> up = new List<GameObject>();
                for (Transform t = transform; t != null; t = t.parent) up.Add(t.gameObject);
                targets = up;
            }
            else if (direction == 2) targets = EngineLoop.Tree(this);
            bool received = false;
            foreach (GameObject go in targets.ToList())
            {
                if (!go.activeInHierarchy) continue;
                foreach (MonoBehaviour b in go.m_components.OfType<MonoBehaviour>().ToList())
                    received |= EngineLoop.Call(b, methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver && activeInHierarchy)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.transform; } }
        public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
        public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
        public T GetComponent<T>() where T : class { return m_gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : class { return m_gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { m_gameObject.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessage(methodName, value, options); }
        public void SendMessageUpwards(string methodName) { m_gameObject.SendMessageUpwards(methodName); }
        public void SendMessageUpwards(string methodName, object value) { m_gameObject.SendMessageUpwards(methodName, value); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { m_gameObject.SendMessageUpwards(methodName, options); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessageUpwards(methodName, value, options); }
        public void BroadcastMessage(string methodName) { m_gameObject.BroadcastMessage(methodName); }
        public void BroadcastMessage(string methodName, object value) { m_gameObject.BroadcastMessage(methodName, value); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { m_gameObject.BroadcastMessage(methodName, options); }
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.BroadcastMessage(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// In Unity, enabled is a property whose change calls OnEnable or OnDisable. Here it is a
        /// plain field that only decides whether EngineLoop calls Start and Update.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken, m_started;

        /// <summary>
        /// Unity's StartCoroutine returns a Coroutine that can be yielded or stopped, and it
        /// refuses with an error to start on an inactive object. This one returns nothing and runs
        /// the routine whatever the object's state.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (EngineLoop.Step(routine)) EngineLoop.s_routines.Add(new EngineLoop.Routine { it = routine, owner = this, frame = EngineLoop.frameCount });
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return m_parent; }
            // Unity's parent setter keeps the world position, adjusting localPosition and
            // localScale to match; this one leaves both unchanged.
            set
            {
                if (m_parent != null) m_parent.m_children.Remove(this);
                m_parent = value;
                if (value != null) value.m_children.Add(this);
            }
        }

        public int childCount { get { return m_children.Count; } }
        public Transform GetChild(int index) { return m_children[index]; }
        public IEnumerator GetEnumerator() { return m_children.ToList().GetEnumerator(); }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.m_children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Transform FindChild(string path) { return Find(path); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
        public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color green { get { return new Color(0, 1, 0); } }
        public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
    }

    public class Texture : Object { }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Debug
    {
        public static Action<string> Sink = Console.WriteLine;
        public static void Log(object message) { Sink(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Sink("Warning: " + message); }
        public static void LogError(object message) { Sink("Error: " + message); }
    }

    public static class Random
    {
        static readonly System.Random s_random = new System.Random();
        public static int Range(int min, int max) { return s_random.Next(min, max); }
        /// <summary>
        /// Unity's float Range can return max itself; NextDouble stays below 1, so this one never
        /// does.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)s_random.NextDouble() * (max - min); }
    }

    public static class Mathf
    {
        public static float Round(float f) { return (float)Math.Round(f); }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Unity derives this from the device's hardware; here it is just the machine name.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Unity keeps PlayerPrefs on disk across runs; these live only in memory and are lost when
        /// the process ends.
        /// </summary>
        static readonly Dictionary<string, object> s_prefs = new Dictionary<string, object>();
        public static bool HasKey(string key) { return s_prefs.ContainsKey(key); }
        public static string GetString(string key, string defaultValue = "") { return s_prefs.TryGetValue(key, out object v) ? v as string : defaultValue; }
        public static void SetString(string key, string value) { s_prefs[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { return s_prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { s_prefs[key] = value; }
        public static void DeleteKey(string key) { s_prefs.Remove(key); }
        public static void DeleteAll() { s_prefs.Clear(); }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int value) { AddField(fieldName, value.ToString()); }
    }

    public class WWW
    {
        static readonly System.Net.Http.HttpClient s_http = new System.Net.Http.HttpClient();
        readonly Task m_task;
        public readonly string url;
        public string text { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return m_task.IsCompleted; } }

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            m_task = Send(form);
        }

        async Task Send(WWWForm form)
        {
            try
            {
                System.Net.Http.HttpResponseMessage response = form == null
                    ? await s_http.GetAsync(url)
                    : await s_http.PostAsync(url, new System.Net.Http.FormUrlEncodedContent(form.m_fields));
                text = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }

    public static class Resources
    {
        /// <summary>The host's prefab loader, as Unity's asset database: builds the asset for a path, or null.</summary>
        public static Func<string, Object> PrefabLoader;
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (s_loaded.TryGetValue(path, out Object asset)) return asset;
            string dir = Path.Combine(Folder, Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            // Any file matching the name becomes a TextAsset here, whatever its kind, whereas
            // Unity gives the imported asset's type, such as a texture for an image.
            if (file != null) asset = new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
            else if (PrefabLoader != null)
            {
                EngineLoop.s_building++;
                try { asset = PrefabLoader(path); }
                finally { EngineLoop.s_building--; }
            }
            // Unity's Load gives null for a path with no asset. This stub instead caches and
            // returns a new Texture named after the path, so a caller's null check never succeeds.
            return s_loaded[path] = asset ?? new Texture { name = path };
        }
    }

    /// <summary>The frame loop that Unity runs; the host and the tests call it.</summary>
    public static class EngineLoop
    {
        internal class Routine { public IEnumerator it; public MonoBehaviour owner; public int frame; }

        internal static int s_building;
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_live = new List<MonoBehaviour>();
        internal static readonly List<Routine> s_routines = new List<Routine>();
        public static int frameCount { get; private set; }

        /// <summary>Frames are pending while a coroutine runs or a behaviour has not started yet.</summary>
        public static bool Busy
        {
            get { return s_routines.Count > 0 || s_live.Any(b => !b.m_started && b.enabled && b.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Unity's player loop also runs FixedUpdate, LateUpdate, OnEnable and rendering callbacks.
        /// A frame here calls only Start, Update and the next step of each coroutine.
        /// </summary>
        public static void Frame()
        {
            frameCount++;
            s_live.RemoveAll(b => b.m_destroyed);
            foreach (MonoBehaviour b in s_live.ToList())
                if (!b.m_started && Runs(b)) { b.m_started = true; Call(b, "Start", null); }
            foreach (MonoBehaviour b in s_live.ToList())
                if (b.m_started && Runs(b)) Call(b, "Update", null);
            foreach (Routine r in s_routines.ToList())
            {
                // Unity honours WaitForSeconds, nested coroutines and other yield instructions.
                // Here only an unfinished WWW holds a coroutine back, and any other yielded value
                // waits just one frame.
                if (r.frame == frameCount || (r.it.Current is WWW www && !www.isDone)) continue;
                // Unity also stops an object's coroutines when the object is deactivated; here
                // only destroying the owner ends them.
                if (r.owner.m_destroyed || !Step(r.it)) s_routines.Remove(r);
            }
        }

        /// <summary>Runs frames until nothing has been pending for a few frames in a row (replies and callbacks from
        /// other threads included), or 30 seconds have passed.</summary>
        public static void RunUntilIdle()
        {
            Stopwatch watch = Stopwatch.StartNew();
            for (int idle = 0; idle < 10 && watch.ElapsedMilliseconds < 30000;)
            {
                Frame();
                idle = Busy ? 0 : idle + 1;
                Thread.Sleep(2);
            }
        }

        /// <summary>Destroys every object of the scene, as loading a new scene does.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_objects.ToList()) DestroyTree(go);
            s_routines.Clear();
        }

        static bool Runs(MonoBehaviour b) { return !b.m_destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        internal static bool Step(IEnumerator it)
        {
            try { return it.MoveNext(); }
            catch (Exception e) { LogException(e); return false; }
        }

        internal static void Awake(MonoBehaviour b)
        {
            if (b.m_awoken) return;
            b.m_awoken = true;
            Call(b, "Awake", null);
        }

        internal static void AwakeTree(GameObject root)
        {
            if (root.m_asset || !root.activeInHierarchy) return;
            foreach (GameObject go in Tree(root))
                if (go.activeInHierarchy) foreach (MonoBehaviour b in go.m_components.OfType<MonoBehaviour>().ToList()) Awake(b);
        }

        /// <summary>Calls a method of that name, private ones and base classes' too, with the value or none.</summary>
        internal static bool Call(MonoBehaviour target, string methodName, object value)
        {
            for (Type t = target.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length <= 1);
                if (m == null) continue;
                try { m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value }); }
                catch (TargetInvocationException e) { LogException(e.InnerException); }
                return true;
            }
            return false;
        }

        static void LogException(Exception e)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.m_children.ToList())
                foreach (GameObject go in Tree(child.gameObject)) yield return go;
        }

        internal static void DestroyTree(GameObject root)
        {
            root.transform.parent = null;
            foreach (GameObject go in Tree(root).ToList())
            {
                go.m_destroyed = true;
                s_objects.Remove(go);
                foreach (Component c in go.m_components) c.m_destroyed = true;
            }
        }

        /// <summary>Instantiate: copies the whole tree with its components; references into the copied tree point
        /// at the copies, others stay. Fields are copied as Unity serializes them (public or [SerializeField]).</summary>
        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
            {
                if (!(pair.Key is Component) || pair.Key is Transform) continue;
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serialized(f.FieldType))
                            f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            }
            // Unity's Instantiate also calls OnEnable on the copies; here only Awake runs.
            AwakeTree(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { m_active = source.m_active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.parent = parent;
            foreach (Component c in source.m_components.Skip(1))
            {
                Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                made.m_gameObject = copy;
                copy.m_components.Add(made);
                if (made is MonoBehaviour b && !copy.m_asset) s_live.Add(b);
                map[c] = made;
            }
            foreach (Transform child in source.transform.m_children) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static bool Serialized(Type t)
        {
            if (t.IsArray) return Serialized(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0]);
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t);
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }
}
