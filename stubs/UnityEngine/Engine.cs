// Stand-in for the Unity engine: the host's interface, the frame, messages, coroutines and the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// What the host program drives: it registers level builders and placeholder assets, loads a
    /// level, feeds input and runs frames. Everything a player would see or hear is logged.
    /// </summary>
    public static class Engine
    {
        public static float step = 0.02f;
        public static bool quit;
        public static TextWriter output = Console.Out;
        public static readonly List<string> log = new List<string>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(string name, Action build)> levels = new List<(string, Action)>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly List<(float time, MonoBehaviour owner, Action action)> timers = new List<(float, MonoBehaviour, Action)>();
        static readonly List<(MonoBehaviour owner, Stack<IEnumerator> stack, float time)> routines = new List<(MonoBehaviour, Stack<IEnumerator>, float)>();
        static readonly List<Event> inputs = new List<Event>();
        static List<string> lastDrawn = new List<string>();
        static int pendingLevel = -1;
        static bool building;

        public static void Reset()
        {
            objects.Clear(); levels.Clear(); resources.Clear(); timers.Clear(); routines.Clear(); inputs.Clear(); log.Clear();
            lastDrawn = new List<string>();
            pendingLevel = -1;
            quit = false;
            Time.time = 0; Time.timeScale = 1; Time.deltaTime = 0;
            Random.source = new System.Random(1);
            Input.mousePosition = Vector3.zero;
            GUI.skin = new GUISkin();
            PlayerPrefs.Load();
        }

        public static void AddLevel(string name, Action build) => levels.Add((name, build));
        public static void AddResource(string name, Object asset) => resources[name] = asset;

        /// <summary>Turns go and its children into a template outside the running level.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.template = true;
            objects.Remove(go);
            foreach (Transform child in go.transform) Prefab(child.gameObject);
            return go;
        }

        internal static void Ask(int index) => pendingLevel = index;
        internal static void Ask(string name) => pendingLevel = levels.FindIndex(l => l.name == name);

        public static void Load(int index)
        {
            foreach (var go in objects.ToList()) go.Remove();
            timers.Clear();
            routines.Clear();
            lastDrawn = new List<string>();
            Print("level", null, levels[index].name);
            building = true;
            try { levels[index].build(); }
            finally { building = false; }
        }

        public static void MouseDown(Vector2 p) => inputs.Add(new Event { type = EventType.MouseDown, screen = p });
        public static void MouseDrag(Vector2 p) => inputs.Add(new Event { type = EventType.MouseDrag, screen = p });
        public static void MouseUp(Vector2 p) => inputs.Add(new Event { type = EventType.MouseUp, screen = p });
        public static void Touch(Vector2 p) => inputs.Add(new Event { touch = true, screen = p });

        public static void Pause(bool paused)
        {
            foreach (var c in Behaviours()) Call(c, "OnApplicationPause", paused, true, false);
        }

        /// <summary>Runs frames until seconds of unscaled frame time have passed.</summary>
        public static void Wait(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f && !quit; t += step) Frame();
        }

        public static void Frame()
        {
            // Each frame advances time by exactly step seconds times timeScale, unlike Unity,
            // where deltaTime is the measured time since the previous frame.
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            var events = inputs.ToList();
            inputs.Clear();
            Input.buttonDown = false;
            Input.touches = events.Where(e => e.touch).Select(e => new Touch { phase = TouchPhase.Began, position = e.screen }).ToArray();
            foreach (var e in events.Where(e => !e.touch))
            {
                Input.mousePosition = e.screen;
                if (e.type != EventType.MouseDown) continue;
                Input.buttonDown = true;
                var cam = Camera.main;
                if (cam && Physics.Raycast(cam.ScreenPointToRay(e.screen), out RaycastHit hit))
                    Send(hit.collider.gameObject, "OnMouseDown", null, false, false);
            }

            foreach (var go in objects.Where(g => g.live).ToList())
                foreach (var c in go.components.ToList())
                {
                    // Awake runs here, at the start of the first frame in which the object is
                    // live, unlike Unity, which calls it as soon as an active object is loaded or
                    // instantiated; a script that instantiates an object and calls into it at once
                    // finds it not yet awake.
                    if (c is MonoBehaviour mb && !mb.awoken) { mb.awoken = true; Call(mb, "Awake", null, false, false); }
                    if (c is Animation anim && !anim.begun) { anim.begun = true; if (anim.playAutomatically && anim.clip) anim.Play(); }
                }
            foreach (var mb in Behaviours().Where(b => !b.started))
            {
                mb.started = true;
                Call(mb, "Start", null, false, false);
            }
            foreach (var mb in Behaviours().Where(b => b.started)) Call(mb, "Update", null, false, false);

            foreach (var r in routines.ToList())
                if (r.time <= Time.time + 1e-4f && routines.Remove(r)) Resume(r.owner, r.stack);
            foreach (var t in timers.ToList())
                if (t.time <= Time.time + 1e-4f && timers.Remove(t) && (ReferenceEquals(t.owner, null) || t.owner)) Guard(t.owner?.gameObject, t.action);

            foreach (var anim in Live<Animation>()) anim.Advance(Time.deltaTime);
            foreach (var mb in Behaviours().Where(b => b.started)) Call(mb, "LateUpdate", null, false, false);
            // Rigidbodies move once per frame, after LateUpdate, by the frame's deltaTime, unlike
            // Unity, which steps physics at its fixed timestep before Update.
            foreach (var body in Live<Rigidbody>()) body.Move(Time.deltaTime);

            foreach (var e in events.Where(e => !e.touch).Append(new Event { type = EventType.Repaint, screen = Input.mousePosition }))
            {
                e.mousePosition = new Vector2(e.screen.x, Screen.height - e.screen.y);
                Event.current = e;
                GUI.drawn.Clear();
                // OnGUI gets each queued mouse event and then one Repaint, with no Layout event
                // before them, unlike Unity, which sends Layout ahead of each event.
                foreach (var mb in Behaviours().Where(b => b.started)) { GUI.caller = mb.gameObject; GUI.offsets.Clear(); Call(mb, "OnGUI", null, false, false); }
            }
            if (!GUI.drawn.SequenceEqual(lastDrawn))
            {
                lastDrawn = GUI.drawn.ToList();
                if (lastDrawn.Count == 0) Print("gui", ": (nothing)");
                foreach (string line in lastDrawn) Print("gui", " " + line);
            }

            if (pendingLevel >= 0)
            {
                int index = pendingLevel;
                pendingLevel = -1;
                Load(index);
            }
        }

        // checked again as the loop goes, since a script may remove or hide one before its turn
        static IEnumerable<MonoBehaviour> Behaviours() => Live<MonoBehaviour>().Where(b => !b.destroyed && b.gameObject.live);

        internal static IEnumerable<T> Live<T>() where T : Component =>
            objects.Where(g => g.live).SelectMany(g => g.components.OfType<T>()).ToList();

        internal static void Later(float time, MonoBehaviour owner, Action action) => timers.Add((time, owner, action));

        internal static void Run(MonoBehaviour owner, IEnumerator routine)
        {
            var stack = new Stack<IEnumerator>();
            stack.Push(routine);
            Resume(owner, stack);
        }

        static void Resume(MonoBehaviour owner, Stack<IEnumerator> stack)
        {
            if (!owner || !owner.gameObject.live) return;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more = false;
                Guard(owner.gameObject, () => more = top.MoveNext());
                if (!more) { stack.Pop(); continue; }
                if (top.Current is IEnumerator inner) { stack.Push(inner); continue; }
                float wait = top.Current is WaitForSeconds w ? w.seconds : 0;
                routines.Add((owner, stack, wait > 0 ? Time.time + wait : Time.time + 1e-3f));
                return;
            }
        }

        /// <summary>
        /// Calls a script method by name as the engine does: no value for a method without a
        /// parameter, the value only where its type fits; an IEnumerator result runs as a coroutine.
        /// </summary>
        internal static bool Call(Component target, string method, object value, bool hasValue, bool errors = true)
        {
            var found = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(m => m.Name == method && m.GetParameters().Length <= 1).ToList();
            if (found.Count == 0) return false;
            MethodInfo chosen = found.FirstOrDefault(m => m.GetParameters().Length == 1 && hasValue && Fits(m.GetParameters()[0].ParameterType, value))
                ?? found.FirstOrDefault(m => m.GetParameters().Length == 0);
            if (chosen == null)
            {
                if (errors) Print("error", target.gameObject, $"Failed to call function {method} of class {target.GetType().Name}: the value {value ?? "(none)"} does not fit");
                return true;
            }
            object result = null;
            Guard(target.gameObject, () => result = chosen.Invoke(target, chosen.GetParameters().Length == 1 ? new[] { value } : null));
            if (result is IEnumerator routine && target is MonoBehaviour mb) Run(mb, routine);
            return true;
        }

        static bool Fits(Type type, object value) => value == null ? !type.IsValueType : type.IsInstanceOfType(value);

        internal static void Send(GameObject go, string method, object value, bool hasValue, bool requireReceiver)
        {
            bool received = false;
            if (go.live)
                foreach (var c in go.components.ToList())
                    if (!c.destroyed && Call(c, method, value, hasValue)) received = true;
            if (!received && requireReceiver) Print("error", go, $"SendMessage {method} has no receiver!");
        }

        static void Guard(GameObject where, Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Print("exception", where, e.GetType().Name + ": " + e.Message);
            }
        }

        internal static Type FindType(string name) =>
            AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException) { return new Type[0]; } })
                .First(t => t.Name == name && typeof(Component).IsAssignableFrom(t));

        internal static string PathOf(GameObject go)
        {
            string path = go.name;
            for (var t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
            return path;
        }

        /// <summary>One line of what a player sees or hears: time, kind, the object's path, detail.</summary>
        internal static void Print(string kind, GameObject where, string detail)
        {
            if (building && kind != "level" || where != null && where.template) return;
            Print(kind, (where == null ? "" : " " + PathOf(where)) + ": " + detail?.Replace("\n", "\\n"));
        }

        static void Print(string kind, string what)
        {
            string line = Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " " + kind + what;
            log.Add(line);
            output?.WriteLine(line);
        }
    }
}
