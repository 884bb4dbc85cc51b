// Stand-in for the Unity engine: the player's frame loop, coroutines, Invoke, SendMessage, the log,
// and the host's surface (run frames, input, the screen's contents, the level asked for).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Host
    {
        internal class Pending { public MonoBehaviour owner; public string method; public float due; }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Behaviour> newBehaviours = new List<Behaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Pending> invokes = new List<Pending>();
        internal static List<Object> toDestroy = new List<Object>();
        internal static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
        static float fixedAccumulator;

        /// <summary>Every line the engine and the scripts log, as it is logged.</summary>
        public static event Action<string> Logged;
        /// <summary>What OnGUI drew in the last frame, one line an item.</summary>
        public static List<string> Drawn = new List<string>();
        /// <summary>The scene that Application.LoadLevel asked for last, or null.</summary>
        public static string LevelAsked;
        /// <summary>
        /// Every frame lasts this long in game time, so deltaTime never varies, unlike Unity, which
        /// measures the real frame.
        /// </summary>
        public static float FrameLength = 0.02f;

        internal static void Write(string line)
        {
            Logged?.Invoke(line);
        }

        /// <summary>Empties the scene, as a level load does; time since level load starts again.</summary>
        public static void ClearScene()
        {
            foreach (GameObject g in objects.ToList()) DestroyNow(g);
            objects.Clear(); newBehaviours.Clear(); coroutines.Clear(); invokes.Clear(); toDestroy.Clear(); overlaps.Clear();
            Drawn = new List<string>();
            LevelAsked = null;
            Time.timeSinceLevelLoad = 0;
            Input.Clear();
        }

        /// <summary>Takes a built object out of the scene, to serve as a prefab for Instantiate.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            foreach (GameObject g in go.Tree())
            {
                objects.Remove(g);
                g.prefab = true;
                newBehaviours.RemoveAll(b => b.gameObject == g);
            }
            return go;
        }

        public static void Frame()
        {
            Time.deltaTime = FrameLength * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;

            StartNew();

            fixedAccumulator += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (Behaviour b in Running()) Call(b, "FixedUpdate", null, false);
                Physics.Step();
            }
            Time.deltaTime = frameDelta;

            // A coroutine started from here on has taken its first step; it resumes next frame.
            List<Coroutine> resuming = coroutines.ToList();
            // Frame calls no LateUpdate, which Unity runs after all Update calls.
            foreach (Behaviour b in Running()) Call(b, "Update", null, false);

            foreach (Pending p in invokes.Where(p => p.due <= Time.time).ToList())
            {
                invokes.Remove(p);
                if (p.owner) Call(p.owner, p.method, null, false);
            }
            foreach (Coroutine co in resuming)
                if (!co.owner) coroutines.Remove(co); else co.Step();

            GUI.Frame(Running().Where(b => Method(b.GetType(), "OnGUI") != null).OrderBy(b => b.guiDepth).ToList());

            foreach (Object o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
            Input.EndFrame();
        }

        static void StartNew()
        {
            while (true)
            {
                List<Behaviour> fresh = newBehaviours.Where(b => !b.awoken && !b.destroyed).ToList();
                // Awake is held back to the start of the next Frame here, while Unity calls it as
                // the object is instantiated or the scene loads.
                foreach (Behaviour b in fresh) { b.awoken = true; Call(b, "Awake", null, false); }
                List<Behaviour> toStart = newBehaviours.Where(b => b.awoken && !b.started && b.enabled && !b.destroyed).ToList();
                if (toStart.Count == 0 && fresh.Count == 0) break;
                foreach (Behaviour b in toStart) { b.started = true; newBehaviours.Remove(b); Call(b, "Start", null, false); }
            }
        }

        static List<Behaviour> Running()
        {
            return SceneComponents().OfType<Behaviour>().Where(b => b.enabled && b.started).ToList();
        }

        internal static IEnumerable<Component> SceneComponents()
        {
            return objects.Where(g => !g.destroyed).SelectMany(g => g.components).Where(c => !c.destroyed).ToList();
        }

        static void DestroyNow(Object o)
        {
            if (o is GameObject go)
            {
                foreach (GameObject g in go.Tree().ToList())
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) c.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.parent = null;
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Method(Type t, string name)
        {
            if (!methods.TryGetValue((t, name), out MethodInfo m))
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1 && x.DeclaringType != typeof(Component) && x.DeclaringType != typeof(GameObject))
                    .OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
                methods[(t, name)] = m;
            }
            return m;
        }

        /// <summary>
        /// Calls a script's method by name, with the argument where it takes one; an IEnumerator that it
        /// returns runs as a coroutine. An exception is logged, as the player's console would, and the frame goes on.
        /// </summary>
        internal static bool Call(Behaviour b, string name, object arg, bool passArg)
        {
            MethodInfo m = Method(b.GetType(), name);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(b, m.GetParameters().Length == 1 ? new[] { passArg ? arg : null } : null);
                if (result is IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogError("Exception in " + b.GetType().Name + "." + name + ": " + ex.InnerException);
            }
            return true;
        }

        // Input from the host, in GUI coordinates (from the top left).
        public static void MouseMove(float x, float y) { Input.mouseGui = new Vector2(x, y); }
        // The mouse is moved there first, then pressed: the press itself moves nothing.
        public static void MouseDown(float x, float y) { MouseMove(x, y); Input.lastMouseGui = Input.mouseGui; Input.buttonHeld = true; Input.buttonDown = true; Input.pressGui = Input.mouseGui; }
        public static void MouseUp(float x, float y) { MouseMove(x, y); Input.buttonHeld = false; Input.buttonUp = true; }
        public static void KeyDown(string key) { Input.keysHeld.Add(key); Input.keysDown.Add(key); }
        public static void KeyUp(string key) { Input.keysHeld.Remove(key); }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        object waitFor;
        float until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        internal void Step()
        {
            if (waitFor is WaitForSeconds && Time.time < until) return;
            if (waitFor is WWW www) www.Wait();
            waitFor = null;
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception ex) { Debug.LogError("Exception in coroutine of " + owner.GetType().Name + ": " + ex); more = false; }
            if (more)
            {
                waitFor = routine.Current;
                if (waitFor is WaitForSeconds w) until = Time.time + w.seconds;
                return;
            }
            Host.coroutines.Remove(this);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static float timeScale = 1;
        public static float timeSinceLevelLoad;
        public static float fixedDeltaTime = 0.02f;
        /// <summary>
        /// Returns the raw frame time with no smoothing, unlike Unity's.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Write(message?.ToString()); }
        public static void LogError(object message) { Host.Write("ERROR " + message); }
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, OSXDashboardPlayer, WindowsWebPlayer, IPhonePlayer, Android }

    public static class Application
    {
        /// <summary>
        /// A settable field that starts as WindowsPlayer on any machine, where Unity's read-only
        /// value names the player actually running.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;

        /// <summary>
        /// The level is only recorded in LevelAsked and logged, and the scene stays as it is; Unity
        /// unloads the current scene and loads the named one.
        /// </summary>
        public static void LoadLevel(string name)
        {
            Host.LevelAsked = name;
            Host.Write("LoadLevel " + name);
        }

        /// <summary>
        /// Only logs the address, where Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Host.Write("OpenURL " + url); }
    }
}
