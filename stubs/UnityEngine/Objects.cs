// Stand-in for the Unity engine's object model: Object (destroyed objects equal null), GameObject,
// Component, Transform, Behaviour, MonoBehaviour (Invoke, coroutines), ScriptableObject, and the
// attributes the scripts carry. It lets the scripts run; the frame loop is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        internal bool destroyed;
        public virtual string name { get; set; }

        public int GetInstanceID() => id;

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => o is Object other ? this == other : Dead(this) && o == null;
        public override int GetHashCode() => id;
        /// <summary>
        /// Gives just the name, unlike Unity, which adds the type in parentheses after it.
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object obj) { if (!Dead(obj)) Engine.toDestroy.Add(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            // Marks the root of the object's hierarchy even when given a child, whereas Unity acts
            // only on root objects and warns otherwise.
            go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null);
        /// <summary>
        /// The rotation argument is ignored in this stub, unlike Unity, which applies it to the
        /// copy.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Clone(original, position);
    }

    public partial class GameObject : Object
    {
        internal bool active = true, keepOnLoad, rooted, hidden;
        internal readonly List<Component> components = new List<Component>();
        /// <summary>
        /// A plain field that takes any string, unlike Unity, which throws when set to a tag that
        /// is not defined.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.AddRoot(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null ? InScene : transform.parent.gameObject.activeInHierarchy);
        internal bool InScene => rooted && !destroyed;
        internal bool Live => activeInHierarchy && !Engine.building;

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = Live;
            active = value;
            if (!was && Live) Engine.Activate(this);
            else if (was && !Live) Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (Live) Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            void Walk(GameObject g)
            {
                if (!includeInactive && !g.activeInHierarchy && g != this) return;
                found.AddRange(g.components.OfType<T>());
                foreach (Transform t in g.transform) Walk(t.gameObject);
            }
            Walk(this);
            return found.ToArray();
        }

        /// <summary>Active scene objects only, by name or by a path of names joined with '/'.</summary>
        public static GameObject Find(string name)
        {
            var parts = name.Trim('/').Split('/');
            return Engine.SceneObjects(true).FirstOrDefault(g => Matches(g.transform, parts, parts.Length - 1));
        }
        static bool Matches(Transform t, string[] parts, int i)
        {
            if (t == null || t.name != parts[i]) return false;
            return i == 0 || Matches(t.parent, parts, i - 1);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

        internal bool woken;

        /// <summary>Hooks for the built-in components: first activation, each frame, and the listing.</summary>
        internal virtual void OnWake() { }
        internal virtual void Tick() { }
        internal virtual string Describe() => null;
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            // World position is the parent's world position plus the local position, ignoring
            // parent rotation and scale, unlike Unity.
            get => parentT == null ? localPosition : parentT.position + localPosition;
            set => localPosition = parentT == null ? value : value - parentT.position;
        }

        public Transform parent { get => parentT; set => SetParent(value); }
        public Transform root => parentT == null ? this : parentT.root;
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        /// <summary>
        /// Matches a direct child's name only, unlike Unity, where the argument may be a path of
        /// names joined with '/'.
        /// </summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => c.name == childName);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            var world = position;
            bool was = gameObject.Live;
            if (parentT != null) parentT.children.Remove(this); else Engine.RemoveRoot(gameObject);
            parentT = p;
            if (p != null) p.children.Add(this); else Engine.AddRoot(gameObject);
            if (worldPositionStays) position = world;
            if (!was && gameObject.Live) Engine.Activate(gameObject);
            else if (was && !gameObject.Live) Engine.Deactivate(gameObject);
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour m && gameObject.Live && m.woken) Engine.Call(m, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time) =>
            Engine.invokes.Add(new Engine.Timed { owner = this, method = methodName, due = Engine.now + time - 1e-6, seq = Engine.seq++ });

        public void CancelInvoke() => Engine.invokes.RemoveAll(t => t.owner == this);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this };
            co.stack.Push(routine);
            Engine.coroutines.Add(co);
            Engine.Step(co);
            return co;
        }

        public void StopCoroutine(Coroutine routine) => Engine.coroutines.Remove(routine);
        public void StopAllCoroutines() => Engine.coroutines.RemoveAll(c => c.owner == this);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waiting;
        internal double resumeAt;
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T));
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public abstract class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.UI { }
namespace UnityEngine.EventSystems { }
