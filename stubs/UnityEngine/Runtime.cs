// Stand-in for the Unity engine: the frame loop and scene loading that Unity runs itself, time,
// the application, saved preferences, input and logging.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>
    /// What Unity does and has no public call for: the host registers the scenes and drives the
    /// frames. A frame: Start where due, FixedUpdate, rigidbodies move, Update, due invokes and
    /// coroutines, LateUpdate, renderer visibility, then the destroys of the frame.
    /// </summary>
    public static class FrameLoop
    {
        /// <summary>The seconds that one frame stands for.</summary>
        public const float step = 1.0f / 30.0f;
        internal static List<GameObject> objects = new List<GameObject> ();
        internal static HashSet<GameObject> kept = new HashSet<GameObject> ();
        internal static List<Object> destroying = new List<Object> ();
        internal static List<Pending> pending = new List<Pending> ();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();
        static float time;
        static int frameCount;
        static bool loading;

        internal class Pending
        {
            internal MonoBehaviour target;
            internal string method;
            internal IEnumerator routine;
            internal float due, rate;
            internal int frame;

            internal Pending (MonoBehaviour target, string method, IEnumerator routine, float delay, float rate)
            {
                this.target = target;
                this.method = method;
                this.routine = routine;
                this.rate = rate;
                due = time + delay;
                frame = frameCount;
            }

            /// <summary>Runs a coroutine to its next yield; false once it has ended.</summary>
            internal bool Advance ()
            {
                if (!routine.MoveNext ()) return false;
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                due = time + (wait == null ? 0.0f : wait.seconds);
                frame = frameCount;
                return true;
            }
        }

        /// <summary>Registers what building a scene does, as its scene file would.</summary>
        public static void RegisterScene (string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>Runs the frames of the given seconds.</summary>
        public static void Run (float seconds)
        {
            for (int n = (int)Math.Round (seconds / step); n > 0; n--) Step ();
        }

        public static void Step ()
        {
            frameCount++;
            // Every frame counts a fixed 1/30 s times timeScale, whatever real time passes, while
            // Unity's deltaTime follows the frame's real time. At timeScale 0.5 a frame adds 1/60
            // s.
            Time.deltaTime = step * Time.timeScale;
            time += Time.deltaTime;
            // What a Start creates starts in the same frame.
            for (bool starting = true; starting; ) {
                starting = false;
                foreach (MonoBehaviour b in Behaviours ())
                    if (!b.started && Alive (b)) {
                        b.started = starting = true;
                        Send (b, "Start");
                    }
            }
            // FixedUpdate runs exactly once per frame here, with the frame's deltaTime. Unity runs
            // it on its own fixed timestep, zero or more times per frame.
            Broadcast ("FixedUpdate");
            // The stub only moves each rigidbody by its velocity, damped by drag and held on
            // frozen axes: there is no gravity, collision, force or rotation, unlike Unity. Drag 3
            // keeps 1 - 3/30 = 0.9 of the velocity each frame.
            foreach (Rigidbody r in Object.FindObjectsOfType<Rigidbody> ()) {
                r.velocity = r.velocity * Math.Max (0.0f, 1 - r.drag * Time.deltaTime);
                Vector3 v = r.velocity * Time.deltaTime;
                RigidbodyConstraints c = r.constraints;
                r.transform.position += new Vector3 ((c & RigidbodyConstraints.FreezePositionX) != 0 ? 0 : v.x,
                                                     (c & RigidbodyConstraints.FreezePositionY) != 0 ? 0 : v.y,
                                                     (c & RigidbodyConstraints.FreezePositionZ) != 0 ? 0 : v.z);
            }
            Broadcast ("Update");
            RunPending ();
            Broadcast ("LateUpdate");
            Camera camera = Camera.main;
            foreach (GameObject g in objects.ToArray ())
                foreach (Renderer r in g.components.OfType<Renderer> ().ToArray ()) {
                    bool active = g.activeInHierarchy;
                    bool seen = r.enabled && active && camera != null && camera.Sees (r.transform.position);
                    // Only OnBecameInvisible is sent, judged from the renderer's position in
                    // Camera.main. Unity also sends OnBecameVisible and goes by the renderer's
                    // bounds in any camera.
                    if (r.seen && !seen && active) SendMessage (g, "OnBecameInvisible");
                    r.seen = seen;
                }
            List<Object> list = destroying;
            destroying = new List<Object> ();
            foreach (Object o in list) DestroyNow (o);
        }

        /// <summary>Ends the player: every object goes, kept ones too, and time starts again.</summary>
        public static void Quit ()
        {
            foreach (GameObject g in objects.ToArray ()) DestroyNow (g);
            pending.Clear ();
            destroying.Clear ();
            Input.axes.Clear ();
            Time.timeScale = 1.0f;
            time = 0.0f;
        }

        static void RunPending ()
        {
            // At timeScale 0 nothing pending runs here, while in Unity a coroutine that yields
            // null still resumes each frame.
            if (Time.timeScale == 0) return;
            foreach (Pending p in pending.ToArray ()) {
                if (!pending.Contains (p) || p.due > time || p.frame == frameCount) continue;
                if (p.target.destroyed || (p.routine != null && !p.target.gameObject.activeInHierarchy)) {
                    pending.Remove (p);
                }
                else if (p.routine != null) {
                    if (!p.Advance ()) pending.Remove (p);
                }
                else {
                    if (p.rate < 0) pending.Remove (p);
                    else p.due += p.rate;
                    Send (p.target, p.method);
                }
            }
        }

        static List<MonoBehaviour> Behaviours ()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour> ();
            foreach (GameObject g in objects) list.AddRange (g.components.OfType<MonoBehaviour> ());
            return list;
        }

        static bool Alive (Behaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        static void Broadcast (string message)
        {
            foreach (MonoBehaviour b in Behaviours ())
                if (b.started && Alive (b)) Send (b, message);
        }

        /// <summary>Sends the message to the enabled behaviours of the game object.</summary>
        internal static void SendMessage (GameObject g, string message)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour> ().ToArray ())
                if (Alive (b)) Send (b, message);
        }

        /// <summary>Calls the component's method of that name with no parameters, whatever its access.</summary>
        static void Send (Component c, string message)
        {
            string key = c.GetType ().FullName + "." + message;
            MethodInfo m;
            if (!methods.TryGetValue (key, out m)) {
                for (Type t = c.GetType (); t != null && m == null; t = t.BaseType)
                    m = t.GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                                     BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            if (m == null) return;
            try {
                m.Invoke (c, null);
            }
            catch (TargetInvocationException e) {
                // The exception leaves Step with its own stack and ends the frame, while Unity
                // logs it and carries on.
                ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
            }
        }

        /// <summary>Sends Awake to the components of an active object and its children that have not had it.</summary>
        internal static void Wake (GameObject g)
        {
            if (loading || !g.activeInHierarchy) return;
            foreach (Component c in g.components.ToArray ())
                if (!c.awoken && !c.destroyed) {
                    c.awoken = true;
                    Send (c, "Awake");
                }
            foreach (Transform t in g.transform.children.ToArray ()) Wake (t.gameObject);
        }

        static void DestroyNow (Object o)
        {
            if (o.destroyed) return;
            Component component = o as Component;
            if (component != null) {
                component.gameObject.components.Remove (component);
                Finish (component);
                return;
            }
            GameObject g = (GameObject)o;
            foreach (Transform child in g.transform.children.ToArray ()) DestroyNow (child.gameObject);
            if (g.transform.parent != null) g.transform.parent.children.Remove (g.transform);
            objects.Remove (g);
            kept.Remove (g);
            g.destroyed = true;
            foreach (Component c in g.components.ToArray ()) Finish (c);
        }

        static void Finish (Component c)
        {
            c.destroyed = true;
            // No OnDisable is sent before OnDestroy, unlike Unity.
            if (c.awoken) Send (c, "OnDestroy");
        }

        internal static void Load (string name)
        {
            foreach (GameObject g in objects.ToArray ())
                if (g.transform.parent == null && !kept.Contains (g)) DestroyNow (g);
            Application.loadedLevelName = name;
            loading = true;
            // A name never registered throws KeyNotFoundException here, while Unity logs an error
            // for a level it cannot load.
            scenes[name] ();
            loading = false;
            foreach (GameObject g in objects.ToArray ()) Wake (g);
        }

        /// <summary>
        /// Copies a game object with its children and the public fields of every component; a field
        /// that points into the original's hierarchy points at the copy's counterpart.
        /// </summary>
        internal static Object Clone (Object original)
        {
            Component component = original as Component;
            GameObject source = component != null ? component.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
            bool wasLoading = loading;
            loading = true;
            GameObject copy = Copy (source, map);
            copy.transform.position = source.transform.position;
            copy.transform.rotation = source.transform.rotation;
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform))
                    foreach (FieldInfo f in pair.Key.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public))
                        if (!f.IsInitOnly && !f.IsNotSerialized) f.SetValue (pair.Value, Map (f.GetValue (pair.Key), map));
            loading = wasLoading;
            Wake (copy);
            return map[original];
        }

        static GameObject Copy (GameObject g, Dictionary<Object, Object> map)
        {
            // The copy keeps the exact name, while Unity's Instantiate adds "(Clone)".
            GameObject copy = new GameObject (g.name);
            copy.tag = g.tag;
            copy.active = g.active;
            map[g] = copy;
            map[g.transform] = copy.transform;
            foreach (Component c in g.components)
                if (!(c is Transform)) {
                    Component n = (Component)Activator.CreateInstance (c.GetType ());
                    n.gameObject = copy;
                    copy.components.Add (n);
                    map[c] = n;
                }
            foreach (Transform t in g.transform.children) {
                Transform child = Copy (t.gameObject, map).transform;
                child.parent = copy.transform;
                child.localPosition = t.localPosition;
                child.localRotation = t.localRotation;
            }
            return copy;
        }

        static object Map (object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            Object found;
            if (o != null) return map.TryGetValue (o, out found) ? found : o;
            Array array = value as Array;
            if (array == null) return value;
            Array copy = Array.CreateInstance (array.GetType ().GetElementType (), array.Length);
            for (int i = 0; i < array.Length; i++) copy.SetValue (Map (array.GetValue (i), map), i);
            return copy;
        }
    }

    public static class Time
    {
        /// <summary>The frame's seconds times timeScale.</summary>
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1.0f;
    }

    public enum RuntimePlatform
    {
        WindowsEditor,
        WindowsPlayer,
        OSXPlayer,
        LinuxPlayer,
        IPhonePlayer,
        Android,
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }

        /// <summary>The setting UNITY_PLATFORM, a RuntimePlatform name; LinuxPlayer when unset.</summary>
        public static RuntimePlatform platform
        {
            get {
                string name = Environment.GetEnvironmentVariable ("UNITY_PLATFORM");
                return string.IsNullOrEmpty (name) ? RuntimePlatform.LinuxPlayer : (RuntimePlatform)Enum.Parse (typeof (RuntimePlatform), name);
            }
        }

        /// <summary>Destroys every object not kept by DontDestroyOnLoad and builds the scene registered under the name.</summary>
        public static void LoadLevel (string name)
        {
            FrameLoop.Load (name);
        }
    }

    /// <summary>
    /// Kept in one file, the setting UNITY_PLAYERPREFS (.unity-playerprefs in the home folder when
    /// unset): read at first use, written at each set. A line holds a key, a tab and the value.
    /// </summary>
    public static class PlayerPrefs
    {
        static string loadedPath;
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get {
                string path = Environment.GetEnvironmentVariable ("UNITY_PLAYERPREFS");
                if (string.IsNullOrEmpty (path))
                    path = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.UserProfile), ".unity-playerprefs");
                if (path != loadedPath) {
                    loadedPath = path;
                    values = new Dictionary<string, string> ();
                    if (File.Exists (path))
                        foreach (string line in File.ReadAllLines (path)) {
                            int tab = line.IndexOf ('\t');
                            values[line.Substring (0, tab)] = line.Substring (tab + 1);
                        }
                }
                return values;
            }
        }

        public static int GetInt (string key)
        {
            string value;
            int number;
            return Values.TryGetValue (key, out value) && int.TryParse (value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) ? number : 0;
        }

        public static void SetInt (string key, int value)
        {
            SetString (key, value.ToString (CultureInfo.InvariantCulture));
        }

        public static string GetString (string key)
        {
            string value;
            return Values.TryGetValue (key, out value) ? value : "";
        }

        public static void SetString (string key, string value)
        {
            Values[key] = value;
            File.WriteAllLines (loadedPath, values.Select (p => p.Key + "\t" + p.Value));
        }
    }

    public static class Input
    {
        internal static Dictionary<string, float> axes = new Dictionary<string, float> ();

        public static float GetAxis (string axisName)
        {
            float value;
            // An axis never set reads 0 here, while Unity throws for an axis that is not set up.
            return axes.TryGetValue (axisName, out value) ? value : 0.0f;
        }

        /// <summary>The host holds an axis at a value, as a held key would.</summary>
        public static void SetAxis (string axisName, float value)
        {
            axes[axisName] = value;
        }
    }

    public static class Debug
    {
        public static void Log (object message)
        {
            Console.WriteLine (message);
        }
    }

    /// <summary>Editor drawing: draws nothing.</summary>
    public static class Gizmos
    {
        public static Color color;

        public static void DrawLine (Vector3 from, Vector3 to)
        {
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds (float seconds)
        {
            this.seconds = seconds;
        }
    }
}
