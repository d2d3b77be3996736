// Stand-in for the Unity engine: objects, game objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string ownName;
        internal bool destroyed;

        public virtual string name { get => ownName; set => ownName = value; }

        static bool Gone(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !Gone(o);
        public static bool operator ==(Object a, Object b) => Gone(a) || Gone(b) ? Gone(a) && Gone(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && Gone(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static void Destroy(Object obj) => Destroy(obj, 0);

        public static void Destroy(Object obj, float seconds)
        {
            if (!obj) return;
            // Unity holds a destruction until the end of the current frame; with no delay this one
            // removes the object, or the component from its object, at once, so it is gone from
            // searches in the same frame. A Transform is left as it is, where Unity reports an
            // error.
            if (seconds > 0) Engine.Later(Time.time + seconds, null, () => Destroy(obj));
            else if (obj is GameObject go)
            {
                // a player sees a removed object go
                if (go.live) Engine.Print("hidden", go, "removed");
                go.Remove();
            }
            else if (obj is Component c && !(c is Transform)) { c.destroyed = true; c.gameObject.components.Remove(c); }
        }

        public static Object Instantiate(Object original) => Instantiate(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Instantiate(original, (Vector3?)position, rotation);

        /// <summary>
        /// Copies the original's whole hierarchy into the running level, each component field by field,
        /// with references inside the hierarchy pointed at their copies.
        /// </summary>
        static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject root = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<object, object>();
            var copies = new List<GameObject>();
            void CopyObject(GameObject go)
            {
                var copy = new GameObject(go.name, false) { tag = go.tag, ownActive = go.ownActive };
                map[go] = copy;
                copies.Add(copy);
                // Every field, private or not, is copied from the original by MemberwiseClone;
                // Unity copies only serialized fields, so the others start from their initial
                // values there.
                foreach (var c in go.components) map[c] = c.Copy();
                foreach (Transform child in go.transform.children) CopyObject(child.gameObject);
            }
            CopyObject(root);
            foreach (var pair in map.ToList())
            {
                if (pair.Value is GameObject copy)
                    copy.components = ((GameObject)pair.Key).components.Select(c => (Component)map[c]).ToList();
                else
                    PointInside(pair.Value, map);
            }
            var rootCopy = (GameObject)map[root];
            rootCopy.name = root.name + "(Clone)";
            rootCopy.transform.parentTransform = null;
            if (position.HasValue) { rootCopy.transform.localPosition = position.Value; rootCopy.transform.localRotation = rotation.Value; }
            foreach (var go in copies) Engine.objects.Add(go);
            Engine.Print("clone", rootCopy, "copy of " + root.name);
            return original is Component ? (Object)map[original] : rootCopy;
        }

        static void PointInside(object copy, Dictionary<object, object> map)
        {
            for (var type = copy.GetType(); type != typeof(Object); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(copy);
                    if (value != null && map.TryGetValue(value, out object inside)) field.SetValue(copy, inside);
                    else if (value is Array array)
                    {
                        var fresh = (Array)array.Clone();
                        for (int i = 0; i < fresh.Length; i++)
                            if (fresh.GetValue(i) is object item && map.TryGetValue(item, out object itemInside)) fresh.SetValue(itemInside, i);
                        field.SetValue(copy, fresh);
                    }
                    else if (value is List<Transform> list) field.SetValue(copy, list.Select(t => (Transform)map[t]).ToList());
                }
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool ownActive = true;
        internal bool template;
        public string tag = "Untagged";

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool live)
        {
            this.name = name;
            var t = new Transform();
            t.owner = this;
            components.Add(t);
            if (!live) return;
            Engine.objects.Add(this);
            Engine.Print("shown", this, "new");
        }

        public Transform transform => (Transform)components[0];

        public bool active
        {
            get => ownActive;
            set
            {
                if (ownActive == value) return;
                ownActive = value;
                if (template) return;
                Engine.Print(value ? "shown" : "hidden", this, "");
                var anim = GetComponent<Animation>();
                if (value && anim && anim.begun && anim.playAutomatically && anim.clip) anim.Play();
            }
        }

        internal bool live => !destroyed && !template && ownActive;

        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (Transform child in transform) child.gameObject.SetActiveRecursively(state);
        }

        internal void Remove()
        {
            foreach (Transform child in transform) child.gameObject.Remove();
            destroyed = true;
            foreach (var c in components) c.destroyed = true;
            transform.parent = null;
            Engine.objects.Remove(this);
        }

        public Component AddComponent(string className) => AddComponent(Engine.FindType(className));
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.owner = this;
            components.Add(c);
            return c;
        }

        public Component GetComponent(string className) => components.FirstOrDefault(c => c.GetType().Name == className && !c.destroyed);
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

        public void SendMessage(string methodName) => Engine.Send(this, methodName, null, false, true);
        public void SendMessage(string methodName, object value) => Engine.Send(this, methodName, value, true, true);

        public Renderer renderer => GetComponent<Renderer>();
        public Animation animation => GetComponent<Animation>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Camera camera => GetComponent<Camera>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public GUITexture guiTexture => GetComponent<GUITexture>();
        public GUIText guiText => GetComponent<GUIText>();

        /// <summary>
        /// Compares the whole name only; Unity's Find also takes a path with slashes.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.live && g.name == name);
        /// <summary>
        /// A tag that is not defined gives null here, where Unity throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.live && g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.live && g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        public string tag { get => owner.tag; set => owner.tag = value; }
        public Renderer renderer => owner.renderer;
        public Animation animation => owner.animation;
        public AudioSource audio => owner.audio;
        public Camera camera => owner.camera;
        public Rigidbody rigidbody => owner.rigidbody;
        public GUITexture guiTexture => owner.guiTexture;
        public GUIText guiText => owner.guiText;
        public Component GetComponent(string className) => owner.GetComponent(className);
        public Component GetComponent(Type type) => owner.GetComponent(type);
        public T GetComponent<T>() where T : Component => owner.GetComponent<T>();

        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component { }

    public class YieldInstruction { }

    public class Coroutine : YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Engine.Run(this, routine);
            return new Coroutine();
        }

        public void Invoke(string methodName, float time) =>
            Engine.Later(Time.time + time, this, () => Engine.Call(this, methodName, null, false));

        public void print(object message) => Engine.Print("print", owner, message?.ToString());

        internal override Component Copy()
        {
            var copy = (MonoBehaviour)base.Copy();
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                // Only the parent link changes, so local position, rotation and scale are kept and
                // the world position moves; Unity's parent setter keeps the world position and
                // adjusts the local values.
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentTransform == null ? v : parentTransform.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentTransform != null) p = parentTransform.InverseTransformPoint(p);
            return Vector3.Scale(Unscale, Quaternion.Inverse(localRotation) * (p - localPosition));
        }

        internal Vector3 Unscale => new Vector3(Inv(localScale.x), Inv(localScale.y), Inv(localScale.z));
        static float Inv(float f) => f == 0 ? 0 : 1 / f;

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;

        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);

        public void Translate(Vector3 translation) => position = position + rotation * translation;

        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
            {
                found = found.children.FirstOrDefault(c => c.name == part);
                if (found == null) return null;
            }
            return found;
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }
}
