// Stand-in for the Unity engine (UnityEngine): objects, game objects, components, behaviours and their messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] readonly int id = ++nextId;
        [NonSerialized] string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }
        public int GetInstanceID() { return id; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { Engine.Destroy(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keep = true;
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone.Instantiate(original, null, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone.Instantiate(original, null, position, rotation); }
        public static T FindObjectOfType<T>() where T : Object { return Engine.AllComponents().OfType<T>().FirstOrDefault(); }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal Transform tf;
        [NonSerialized] internal bool active = true;
        [NonSerialized] internal bool asset;   // a prefab: held outside the scene, never active in the hierarchy
        [NonSerialized] internal bool fromScene; // scene content: GetChild/Find make the blank children asked for
        [NonSerialized] internal bool blank;     // a placeholder: GetComponent also makes the component asked for
        [NonSerialized] internal bool keep;      // DontDestroyOnLoad
        public int layer;
        public string tag = "Untagged";

        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            // Every game object gets a RectTransform as its transform, even outside UI; in Unity a
            // plain game object has a Transform, and only UI objects have a RectTransform.
            tf = new RectTransform();
            tf.go = this;
            components.Add(tf);
            if (inScene) Engine.roots.Add(this);
        }

        public Transform transform { get { return tf; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = tf; t != null; t = t.parentTf)
                {
                    if (!t.go.active) return false;
                    if (t.parentTf == null) return !t.go.asset;
                }
                return false;
            }
        }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Refresh(this);
        }

        /// <summary>
        /// Any string is compared as it stands. Unity reports an error for a tag that is not
        /// defined in its tag list, which this stub never does.
        /// </summary>
        public bool CompareTag(string t) { return tag == t; }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            // On a blank placeholder, a missing component is added and returned instead of null;
            // Unity's GetComponent returns null when the object has no such component.
            if (blank && typeof(Component).IsAssignableFrom(type)) return AddComponent(Clone.Concrete(type));
            return null;
        }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(tf, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !t.go.activeInHierarchy) return;
            list.AddRange(t.go.components.Where(c => !c.destroyed).OfType<T>());
            foreach (Transform child in t.children.ToList()) Collect(child, includeInactive, list);
        }
        public T GetComponentInParent<T>()
        {
            // The walk looks at every ancestor, active or not; Unity's GetComponentInParent by
            // default skips components on inactive game objects.
            for (Transform t = tf; t != null; t = t.parentTf)
            {
                T c = t.go.components.Where(x => !x.destroyed).OfType<T>().FirstOrDefault();
                if (c != null) return c;
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return tf;
            var c = (Component)Activator.CreateInstance(type);
            c.go = this;
            components.Add(c);
            Engine.Register(c);
            Engine.Refresh(this, false);
            return c;
        }

        public void SendMessage(string methodName, object value)
        {
            bool found = false;
            foreach (var mb in components.OfType<MonoBehaviour>().ToList())
                found |= Engine.Invoke(mb, methodName, value);
            if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject root in Engine.roots.ToList())
            {
                if (!root.activeInHierarchy) continue;
                Transform found = name.Contains('/') ? Engine.FindPath(root.tf, name.TrimStart('/'), false) : Engine.FindByName(root.tf, name);
                if (found != null) return found.go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go == null ? null : go.tf; } }
        public override string name { get { return go == null ? base.name : go.name; } set { if (go != null) go.name = value; } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public bool CompareTag(string t) { return go.tag == t; }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        [NonSerialized] internal bool awoken, started, enableSent;

        public bool enabled
        {
            get { return isEnabled; }
            set { if (isEnabled == value) return; isEnabled = value; Engine.RefreshOne(this); }
        }
        public bool isActiveAndEnabled { get { return isEnabled && go != null && go.activeInHierarchy && !destroyed; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal float resumeAt;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float until;
        public WaitForSecondsRealtime(float time) { until = Time.unscaledTime + time; }
        public override bool keepWaiting { get { return Time.unscaledTime < until; } }
    }
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// These attributes drop their arguments, while Unity's keep them in public fields such as
    /// header, tooltip, min, max, minLines and maxLines.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
