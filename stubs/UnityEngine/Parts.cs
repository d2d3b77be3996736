// Stand-in for the Unity engine: time, screen, input, application, assets and the components the
// scripts use, keeping their values plainly and logging what a player would see or hear.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Screen
    {
        public static int width { get; set; } = 480;
        public static int height { get; set; } = 320;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        internal static bool buttonDown;
        internal static Touch[] touches = new Touch[0];
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only Fire1 can read true, and any other name gives false, where Unity reads the button
        /// set up under that name and throws for one that is not set up.
        /// </summary>
        public static bool GetButtonDown(string buttonName) => buttonName == "Fire1" && buttonDown;
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
    }

    public static class Application
    {
        public static bool isPlaying => true;
        public static void LoadLevel(int index) => Engine.Ask(index);
        public static void LoadLevel(string name) => Engine.Ask(name);
        public static void Quit() => Engine.quit = true;
    }

    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance) =>
            Engine.resources.TryGetValue(path, out Object asset) && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
    }

    /// <summary>Kept in a file: $PLAYERPREFS_PATH, or playerprefs.txt in the working folder.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "playerprefs.txt";

        internal static void Load() => values = File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        static Dictionary<string, int> Values { get { if (values == null) Load(); return values; } }
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // Every SetInt rewrites the whole file at once; Unity keeps changes in memory and
            // writes them on Save or on quitting.
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
        public Material(string name) { this.name = name; }
        public Material(Material source) { name = source.name; color = source.color; mainTextureOffset = source.mainTextureOffset; }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        Material current;
        bool own;
        public bool enabled = true;

        /// <summary>Reading gives this renderer its own copy, as the engine does.</summary>
        public Material material
        {
            get
            {
                if (!own) { current = current == null ? new Material("Default") : new Material(current); own = true; }
                return current;
            }
            set
            {
                if (value?.name != current?.name) Engine.Print("material", gameObject, value?.name);
                current = value;
                own = false;
            }
        }

        internal override Component Copy()
        {
            var copy = (Renderer)base.Copy();
            copy.own = false;
            return copy;
        }
    }

    public class LineRenderer : Renderer
    {
        internal List<Vector3> points = new List<Vector3>();

        public void SetPosition(int index, Vector3 position)
        {
            while (points.Count <= index) points.Add(Vector3.zero);
            points[index] = position;
        }
    }

    public class TextMesh : Component
    {
        string shown = "";

        public string text
        {
            get => shown;
            set { if (value != shown) Engine.Print("text", gameObject, value); shown = value; }
        }
    }

    public class GUIText : Behaviour
    {
        string shown = "";
        Material own;
        public string text
        {
            get => shown;
            set { if (value != shown) Engine.Print("text", gameObject, value); shown = value; }
        }
        public Material material { get => own ?? (own = new Material("Font Material")); set => own = value; }
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Rect pixelInset;
        public Color color = Color.white;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        /// <summary>
        /// Stays true after Play until Stop or Pause, even with no clip, where Unity's turns false
        /// once the clip finishes and Play without a clip plays nothing.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; Engine.Print("audio", gameObject, "play " + clip?.name); }
        public void Stop() { if (isPlaying) Engine.Print("audio", gameObject, "stop " + clip?.name); isPlaying = false; }
        public void Pause() { if (isPlaying) Engine.Print("audio", gameObject, "pause " + clip?.name); isPlaying = false; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform => collider?.transform;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public Color backgroundColor;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.camera).FirstOrDefault(c => c);

        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = (float)Math.Tan(fieldOfView * Math.PI / 360);
            float aspect = (float)Screen.width / Screen.height;
            var local = new Vector3((2 * position.x / Screen.width - 1) * tan * aspect, (2 * position.y / Screen.height - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;
    }

    public static class Physics
    {
        /// <summary>The nearest box collider of an active object that the ray crosses.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            float best = float.MaxValue;
            // Only box colliders are tested, where Unity tests every collider.
            foreach (var box in Engine.Live<BoxCollider>())
            {
                Vector3 o = box.transform.InverseTransformPoint(ray.origin) - box.center;
                Vector3 d = box.transform.InverseTransformPoint(ray.origin + ray.direction) - box.center - o;
                // near starts at 0, so a ray that starts inside a box hits it at its origin with
                // distance 0; Unity's raycast does not report a collider the ray starts inside.
                float near = 0, far = float.MaxValue;
                if (!Slab(o.x, d.x, box.size.x / 2, ref near, ref far) || !Slab(o.y, d.y, box.size.y / 2, ref near, ref far)
                    || !Slab(o.z, d.z, box.size.z / 2, ref near, ref far)) continue;
                Vector3 point = box.transform.TransformPoint(o + d * near + box.center);
                float distance = Vector3.Distance(point, ray.origin);
                if (distance < best) { best = distance; hitInfo = new RaycastHit { collider = box, point = point, distance = distance }; }
            }
            return hitInfo.collider != null;
        }

        static bool Slab(float o, float d, float half, ref float near, ref float far)
        {
            if (Math.Abs(d) < 1e-7f) return Math.Abs(o) <= half;
            float a = (-half - o) / d, b = (half - o) / d;
            near = Math.Max(near, Math.Min(a, b));
            far = Math.Min(far, Math.Max(a, b));
            return near <= far;
        }
    }

    /// <summary>
    /// No physics engine: gravity moves awake non-kinematic bodies. A body rests until a force
    /// wakes it, since there are no collisions to hold it.
    /// </summary>
    public class Rigidbody : Component
    {
        public bool isKinematic;
        Vector3 velocity;
        bool awake;

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = transform.position - explosionPosition;
            // A radius of 0 leaves every body away from the centre untouched, where Unity applies
            // the full force at any distance.
            if (isKinematic || away.magnitude > explosionRadius) return;
            // one physics step (0.02 s) of the force on a unit mass, less with distance
            velocity = velocity + away.normalized * (explosionForce * (1 - away.magnitude / explosionRadius) * 0.02f);
            awake = true;
        }

        internal void Move(float dt)
        {
            if (isKinematic || !awake) return;
            velocity.y -= 9.81f * dt;
            transform.position = transform.position + velocity * dt;
        }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
        /// <summary>The value passed to the function, or null for none.</summary>
        public object parameter;
    }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        /// <summary>The value at a time: cubic between two keys from their values and tangents, held past the ends.</summary>
        public float Evaluate(float time)
        {
            if (time <= keys[0].time) return keys[0].value;
            int i = 1;
            while (i < keys.Length - 1 && time > keys[i].time) i++;
            Keyframe a = keys[i - 1], b = keys[i];
            float d = b.time - a.time, t = Math.Min((time - a.time) / d, 1), t2 = t * t, t3 = t2 * t;
            return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * d * a.outTangent + (3 * t2 - 2 * t3) * b.value + (t3 - t2) * d * b.inTangent;
        }
    }

    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode;
        internal List<AnimationEvent> events = new List<AnimationEvent>();
        internal List<(string path, Type type, string property, AnimationCurve curve)> curves = new List<(string, Type, string, AnimationCurve)>();
        public void AddEvent(AnimationEvent evt) => events.Add(evt);

        /// <summary>Animates one float of a component, named as "field.member" (such as "localPosition.x").</summary>
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) => curves.Add((relativePath, type, propertyName, curve));
    }

    public class AnimationState
    {
        internal AnimationClip clip;
        internal bool playing;
        public float speed = 1;
        public float time;
        public WrapMode wrapMode;
        public float length => clip.length;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        internal bool begun;
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        List<AnimationState> queue = new List<AnimationState>();
        WrapMode mode;

        public WrapMode wrapMode
        {
            get => mode;
            set { mode = value; foreach (var s in states.Values) s.wrapMode = value; }
        }

        public void AddClip(AnimationClip clip) => states[clip.name] = new AnimationState { clip = clip, wrapMode = clip.wrapMode == WrapMode.Default ? mode : clip.wrapMode };

        public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : null;
        public bool isPlaying => states.Values.Any(s => s.playing);
        public bool IsPlaying(string name) => this[name]?.playing == true;
        public bool Play() => clip != null && Play(clip.name);

        /// <summary>Plays from the state's time, stopping the others.</summary>
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null) return false;
            foreach (var other in states.Values.Where(s => s != state)) { other.playing = false; other.time = 0; }
            state.playing = true;
            Engine.Print("anim", gameObject, animation);
            return true;
        }

        public void Stop()
        {
            foreach (var s in states.Values) { s.playing = false; s.time = 0; }
            queue.Clear();
        }

        public AnimationState PlayQueued(string animation, QueueMode queueMode)
        {
            AnimationState state = this[animation];
            if (queueMode == QueueMode.PlayNow || !isPlaying) { queue.Clear(); state.time = 0; Play(animation); }
            else queue.Add(state);
            return state;
        }

        /// <summary>
        /// fadeLength is ignored and the clip starts at full weight with no blend, where Unity
        /// fades it in over that time.
        /// </summary>
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queueMode) => PlayQueued(animation, queueMode);

        /// <summary>Moves the playing clips on and fires the events whose time they cross.</summary>
        internal void Advance(float dt)
        {
            foreach (var s in states.Values.Where(s => s.playing).ToList())
            {
                float from = s.time, to = from + dt * s.speed, length = s.length;
                bool loop = s.wrapMode == WrapMode.Loop, forward = s.speed >= 0;
                bool ends = forward ? to >= length : to <= 0;
                if (forward) Fire(s, e => e.time >= from && (e.time < to || ends && e.time <= length));
                else Fire(s, e => e.time <= from && (e.time > to || ends && e.time >= 0));
                if (!s.playing) continue;
                if (ends && !loop) { s.playing = false; s.time = 0; Sample(s.clip, forward ? length : 0); }
                else Sample(s.clip, s.time = ends ? (forward ? to - length : to + length) : to);
            }
            if (!isPlaying && queue.Count > 0)
            {
                AnimationState next = queue[0];
                queue.RemoveAt(0);
                next.time = 0;
                Play(states.First(p => p.Value == next).Key);
            }
        }

        /// <summary>Sets each of the clip's curves on its object to the curve's value at that time.</summary>
        void Sample(AnimationClip clip, float time)
        {
            foreach (var c in clip.curves)
            {
                string[] names = c.property.Split('.');
                Component target = (c.path == "" ? transform : transform.Find(c.path)).GetComponent(c.type);
                var field = c.type.GetField(names[0]);
                object value = field.GetValue(target);
                value.GetType().GetField(names[1]).SetValue(value, c.curve.Evaluate(time));
                field.SetValue(target, value);
            }
        }

        void Fire(AnimationState s, Func<AnimationEvent, bool> crossed)
        {
            var events = s.clip.events.Where(crossed).OrderBy(e => s.speed >= 0 ? e.time : -e.time).ToList();
            foreach (var e in events) Engine.Send(gameObject, e.functionName, e.parameter, e.parameter != null, true);
        }

        internal override Component Copy()
        {
            var copy = (Animation)base.Copy();
            copy.begun = false;
            copy.queue = new List<AnimationState>();
            copy.states = states.ToDictionary(p => p.Key, p => new AnimationState { clip = p.Value.clip, speed = p.Value.speed, wrapMode = p.Value.wrapMode });
            return copy;
        }
    }
}
