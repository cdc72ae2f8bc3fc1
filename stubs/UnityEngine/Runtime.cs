// Stand-in for the Unity engine (UnityEngine): time, the frame loop and life cycle, scene loads
// through the host's scene table, PlayerPrefs, logging and links. EngineHost is what the host
// program calls in place of Unity's player; everything it prints goes through EngineHost.output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Time.time here is the frame count times 0.02 s, so it moves only in whole steps as the
        /// host runs frames, unlike Unity, where it follows the real time that has passed.
        /// </summary>
        public static float time { get { return (float)EngineHost.now; } }
        /// <summary>
        /// Always 0.02 in this stub, unlike Unity, where deltaTime is the measured length of the
        /// last frame and varies from frame to frame.
        /// </summary>
        public static float deltaTime { get { return EngineHost.frameTime; } }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1024 by 768 in this stub, unlike Unity, which reports the size of the actual
        /// screen or window.
        /// </summary>
        public static int width { get { return 1024; } }
        public static int height { get { return 768; } }
    }

    public static class Debug
    {
        /// <summary>
        /// Messages go to EngineHost.output as lines starting "log " or "error ", not to the Unity
        /// console.
        /// </summary>
        public static void Log(object message) { EngineHost.output("log " + message); }
        public static void LogError(object message) { EngineHost.output("error " + message); }
    }

    public static class Application
    {
        /// <summary>Loads at the end of the frame, as Unity does.</summary>
        public static void LoadLevel(string name) { EngineHost.pendingLoad = name; }
        /// <summary>
        /// Only prints the link as a "url " line, unlike Unity, which opens it in the system
        /// browser.
        /// </summary>
        public static void OpenURL(string url) { EngineHost.output("url " + url); }
    }

    /// <summary>Kept in a file of KEY=VALUE lines (PlayerPrefs.txt where the host starts).</summary>
    public static class PlayerPrefs
    {
        internal static string file = "PlayerPrefs.txt";
        static SortedDictionary<string, int> values;

        internal static SortedDictionary<string, int> Values
        {
            get
            {
                if (values != null) return values;
                values = new SortedDictionary<string, int>(StringComparer.Ordinal);
                if (file != null && File.Exists(file))
                    foreach (string line in File.ReadAllLines(file))
                    {
                        int eq = line.IndexOf('=');
                        if (eq > 0) values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
                    }
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { int v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
        /// <summary>
        /// Each SetInt writes the whole file at once, unlike Unity, which keeps changes in memory
        /// until Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }

        public static void Save()
        {
            if (file != null) File.WriteAllLines(file, Values.Select(kv => kv.Key + "=" + kv.Value));
        }

        internal static void Open(string path)
        {
            file = path;
            values = null;
        }
    }

    /// <summary>
    /// Does Unity's part for the host: holds the scene, runs frames of 1/50 s, and loads scenes from
    /// the host's scene table.
    /// </summary>
    public static class EngineHost
    {
        public const float frameTime = 0.02f;
        /// <summary>Where every printed line goes ("level", "log", "error", "sound", "url").</summary>
        public static Action<string> output = Console.WriteLine;
        /// <summary>The host's scene table: each entry builds its scene's objects.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string sceneName { get; internal set; }

        internal static double now;
        internal static int frame;
        internal static string pendingLoad;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        internal sealed class Invocation
        {
            public MonoBehaviour owner;
            public string methodName;
            public double next;
            public float rate;
        }

        /// <summary>Empties the scene and starts the clock again; prefsFile null keeps none on disk.</summary>
        public static void Reset(string prefsFile)
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) go.DestroyNow();
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            now = 0;
            frame = 0;
            pendingLoad = null;
            sceneName = null;
            Input.held = Input.wasHeld = false;
            Input.touches = new Touch[0];
            PlayerPrefs.Open(prefsFile);
        }

        public static void LoadScene(string name)
        {
            pendingLoad = name;
            DoLoad();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / frameTime);
            for (int i = 0; i < frames; i++) Step();
        }

        public static void SetMouse(Vector3 position, bool held)
        {
            Input.position = position;
            Input.held = held;
        }

        public static void SetTouches(params Touch[] touches) { Input.touches = touches; }

        /// <summary>Takes an object and its children out of the scene, as a prefab asset.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            Unregister(go);
            return go;
        }

        public static IEnumerable<GameObject> ActiveObjects()
        {
            return objects.Where(go => !go.destroyed && go.activeInHierarchy).ToArray();
        }

        public static IEnumerable<string> Prefs()
        {
            return PlayerPrefs.Values.Select(kv => kv.Key + "=" + kv.Value);
        }

        /// <summary>One frame: clicks, Start, Update, coroutines, invokes, LateUpdate, then a pending load.</summary>
        public static void Step()
        {
            frame++;
            now = frame * (double)frameTime;

            RaycastHit hit;
            Camera cam = Camera.main;
            // Only OnMouseDown is sent, and only on the frame the left button goes down over a
            // collider, unlike Unity, which also sends OnMouseUp, OnMouseDrag, OnMouseEnter,
            // OnMouseOver and OnMouseExit.
            if (Input.GetMouseButtonDown(0) && cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit))
                Send(hit.collider.gameObject, "OnMouseDown", null);

            foreach (MonoBehaviour mb in Behaviours())
                if (!mb.started)
                {
                    mb.started = true;
                    Call(mb, "Start", null);
                }
            foreach (MonoBehaviour mb in Behaviours()) if (mb.started) Call(mb, "Update", null);
            RunCoroutines();
            RunInvokes();
            foreach (MonoBehaviour mb in Behaviours()) if (mb.started) Call(mb, "LateUpdate", null);

            Input.wasHeld = Input.held;
            Input.lastPosition = Input.position;
            if (pendingLoad != null) DoLoad();
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in ActiveObjects())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.enabled && mb) list.Add(mb);
            return list;
        }

        static void DoLoad()
        {
            string name = pendingLoad;
            pendingLoad = null;
            if (!scenes.ContainsKey(name))
            {
                output("error Level '" + name + "' couldn't be loaded because it is not in the scene table");
                return;
            }
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.keep && !go.destroyed) go.DestroyNow();
            sceneName = name;
            scenes[name]();
            output("level " + name);
            foreach (GameObject go in ActiveObjects()) Send(go, "OnLevelWasLoaded", null);
        }

        internal static void Register(GameObject go)
        {
            go.inScene = true;
            objects.Add(go);
        }

        internal static void Unregister(GameObject go)
        {
            foreach (GameObject g in go.Hierarchy(false))
            {
                g.inScene = false;
                objects.Remove(g);
            }
        }

        internal static GameObject Find(Func<GameObject, bool> match)
        {
            foreach (GameObject go in objects) if (!go.destroyed && go.activeInHierarchy && match(go)) return go;
            return null;
        }

        internal static void Awake(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            if (c is MonoBehaviour) Call(c, "Awake", null);
        }

        internal static void AwakeAll(GameObject go)
        {
            foreach (GameObject g in go.Hierarchy(true))
                foreach (Component c in g.components.ToArray()) Awake(c);
        }

        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(original, null, map);
            root.name = original.name + "(Clone)";
            foreach (Object o in map.Values)
                if (o is Component c && !(c is Transform)) Remap(c, map);
            AwakeAll(root);
            return root;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.tag = source.tag;
            go.SetActive(source.activeSelf);
            go.transform.parent = parent;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component copy = c.CloneFor(go);
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        /// <summary>References to objects inside the cloned tree point at their copies.</summary>
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Object value = f.GetValue(c) as Object, copy;
                    if (value != null && map.TryGetValue(value, out copy)) f.SetValue(c, copy);
                }
        }

        /// <summary>Sends a message to every script on the object; true when one had the method.</summary>
        internal static bool Send(GameObject go, string methodName, object value)
        {
            bool found = false;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && c && Find(c.GetType(), methodName) != null)
                {
                    found = true;
                    Call(c, methodName, value);
                }
            return found;
        }

        internal static void Call(object target, string methodName, object value) { Invoke(target, methodName, value); }

        /// <summary>Calls a method with none or one argument, of any access; an exception is printed as an error.</summary>
        internal static object Invoke(object target, string methodName, object value)
        {
            MethodInfo m = Find(target.GetType(), methodName);
            if (m == null) return null;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = new object[ps.Length];
            if (ps.Length == 1)
                args[0] = value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null);
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        static MethodInfo Find(Type type, string methodName)
        {
            string key = type.FullName + "." + methodName;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length <= 1);
            methods[key] = m;
            return m;
        }

        internal static void Report(Exception e)
        {
            string at = e.TargetSite == null ? "" : " (at " + e.TargetSite.DeclaringType.Name + "." + e.TargetSite.Name + ")";
            output("error " + e.GetType().Name + ": " + e.Message + at);
        }

        internal static void Sound(AudioClip clip)
        {
            if (clip != null) output("sound " + clip.name);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine { owner = owner, methodName = methodName, routine = routine, lastFrame = frame };
            if (routine == null)
            {
                co.done = true;
                return co;
            }
            co.stack.Push(routine);
            Advance(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == owner && (methodName == null || co.methodName == methodName)) co.done = true;
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == owner && co.routine == routine) co.done = true;
        }

        /// <summary>Runs the coroutine to its next yield: null waits a frame, WaitForSeconds its time, an IEnumerator runs nested.</summary>
        static void Advance(Coroutine co)
        {
            try
            {
                while (co.stack.Count > 0)
                {
                    IEnumerator top = co.stack.Peek();
                    if (!top.MoveNext())
                    {
                        co.stack.Pop();
                        continue;
                    }
                    object yielded = top.Current;
                    if (yielded is IEnumerator nested)
                    {
                        co.stack.Push(nested);
                        continue;
                    }
                    if (yielded is WaitForSeconds w) co.waitUntil = now + w.seconds;
                    if (yielded is Coroutine other) co.waitFor = other;
                    return;
                }
            }
            catch (Exception e)
            {
                Report(e);
            }
            co.done = true;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.lastFrame == frame) continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                    continue;
                }
                if (co.waitFor != null && !co.waitFor.done) continue;
                if (now + 1e-6 < co.waitUntil) continue;
                co.waitFor = null;
                co.lastFrame = frame;
                Advance(co);
            }
            coroutines.RemoveAll(co => co.done);
        }

        /// <summary>Calls each invoke that is due, as often as its rate fits into the time passed.</summary>
        static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToArray())
            {
                if (!inv.owner)
                {
                    invokes.Remove(inv);
                    continue;
                }
                while (invokes.Contains(inv) && inv.next <= now + 1e-6)
                {
                    if (inv.rate > 0) inv.next += inv.rate;
                    else invokes.Remove(inv);
                    Call(inv.owner, inv.methodName, null);
                }
            }
        }
    }
}
