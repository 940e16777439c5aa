// Stand-in for UnityEngine's Object, GameObject, Component and Behaviour (Unity engine): objects with Unity's null semantics,
// a component list per GameObject, active state, lookup by name/tag, Instantiate (deep copy) and Destroy; the placeholder-prefab rule.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class Object
    {
        static int s_NextId;
        int m_InstanceId = ++s_NextId;
        internal void NewInstanceId() => m_InstanceId = ++s_NextId;
        internal string m_Name = "";
        internal bool m_Destroyed;

        public virtual string name { get => m_Name; set => m_Name = value ?? ""; }
        public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";
        public override bool Equals(object other) => other is Object o ? this == o : (other == null && IsNull(this));
        public override int GetHashCode() => m_InstanceId;

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        // ---- Instantiate ----
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent);

        // ---- Destroy ----
        /// <summary>Destroys at the end of the current frame (or after t seconds).</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj)) return;
            Simulator.QueueDestroy(obj, t);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        string m_Tag = "Untagged";
        /// <summary>Root of a prefab asset (Resources.Load): kept out of the scene.</summary>
        internal bool m_IsAsset;
        /// <summary>Stands in for a missing prefab (and its children, and their clones): Find/GetComponent make what is missing.</summary>
        internal bool IsPlaceholder;
        /// <summary>Live when instantiated: the components its missing prefab held have had their Awake (as Unity wakes them at Instantiate).</summary>
        internal bool m_BornLive;

        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool inScene)
        {
            m_Name = name ?? "";
            // Every object gets a RectTransform here, unlike Unity, where a new GameObject gets a
            // plain Transform; GetComponent<RectTransform>() therefore finds one on any object
            // here but returns null in Unity for an object created this way.
            m_Transform = new RectTransform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (inScene) Simulator.Roots.Add(this);
            else m_IsAsset = true;
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any tag is accepted here and null becomes "Untagged", unlike Unity, which throws when
        /// the tag is not defined in the project's tag list.
        /// </summary>
        public string tag { get => m_Tag; set => m_Tag = value ?? "Untagged"; }
        public int layer { get; set; }
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed) return false;
                for (Transform t = m_Transform; t != null; t = t.m_Parent) if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }
        /// <summary>Active in hierarchy and part of the scene (not a prefab asset): behaviours run.</summary>
        internal bool IsLive
        {
            get
            {
                if (m_Destroyed) return false;
                Transform t = m_Transform;
                while (true)
                {
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                    if (t.m_Parent == null) return !t.m_GameObject.m_IsAsset;
                    t = t.m_Parent;
                }
            }
        }

        public void SetActive(bool value)
        {
            // On an object marked destroyed this returns quietly, unlike Unity, which throws
            // MissingReferenceException when a destroyed object is used.
            if (m_Destroyed || m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Simulator.RefreshTree(this);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type)) throw new ArgumentException("AddComponent: not a Component type: " + type);
            if (typeof(Transform).IsAssignableFrom(type)) return m_Transform;
            if (type.IsAbstract || type.IsInterface) { Debug.LogError("AddComponent asking for invalid type " + type.Name); return null; }
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is MonoBehaviour mb) Simulator.RefreshBehaviour(mb);
            return c;
        }

        internal Component GetComponentNoCreate(Type type)
        {
            foreach (var c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        internal T GetComponentNoCreate<T>()
        {
            foreach (var c in m_Components) if (!c.m_Destroyed && c is T t) return t;
            return default;
        }
        static bool CanAdd(Type t) => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface;

        public T GetComponent<T>()
        {
            T found = GetComponentNoCreate<T>();
            if (found != null || !IsPlaceholder || !CanAdd(typeof(T))) return found;
            return (T)(object)AddHeld(typeof(T));
        }
        public Component GetComponent(Type type)
        {
            var found = GetComponentNoCreate(type);
            if (found != null || !IsPlaceholder || !CanAdd(type)) return found;
            return AddHeld(type);
        }
        /// <summary>A component the missing prefab held: added; if the object was live when instantiated, it has woken (Awake) then.</summary>
        Component AddHeld(Type type)
        {
            var c = AddComponent(type);
            if (m_BornLive && c is MonoBehaviour mb && !mb.m_Awoken) { mb.m_Awoken = true; Simulator.CallNamed(mb, "Awake"); }
            return c;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in m_Components) if (!c.m_Destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectInChildren(m_Transform, includeInactive, list);
            return list.ToArray();
        }
        static void CollectInChildren<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !t.m_GameObject.activeInHierarchy) return;
            foreach (var c in t.m_GameObject.m_Components) if (!c.m_Destroyed && c is T x) list.Add(x);
            foreach (var ch in t.m_Children.ToArray()) CollectInChildren(ch, includeInactive, list);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.activeInHierarchy) continue;
                T c = t.m_GameObject.GetComponentNoCreate<T>();
                if (c != null) return c;
            }
            return default;
        }

        // ---- messages ----
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        /// <summary>Calls the named method (any visibility, none or one argument) on every behaviour of this object, if it is active.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool any = false;
            if (activeInHierarchy)
                foreach (var c in m_Components.ToArray())
                    if (c is MonoBehaviour mb && !mb.m_Destroyed)
                        any |= Simulator.CallMethod(mb, methodName, value, true);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // ---- lookups ----
        /// <summary>An active scene object by name, or by path ("A/B", "/Root/A") when the name holds '/'.</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.IndexOf('/') < 0)
            {
                foreach (var go in Simulator.AllSceneObjects(true)) if (go.m_Name == name) return go;
                return null;
            }
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (var go in Simulator.AllSceneObjects(true))
            {
                if (go.m_Name != parts[0]) continue;
                if (rooted && go.m_Transform.m_Parent != null) continue;
                Transform t = go.m_Transform;
                for (int i = 1; i < parts.Length && t != null; i++)
                {
                    Transform next = null;
                    foreach (var ch in t.m_Children) if (ch.m_GameObject.m_Name == parts[i] && ch.m_GameObject.m_ActiveSelf && !ch.m_Destroyed) { next = ch; break; }
                    t = next;
                }
                if (t != null) return t.m_GameObject;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined finds nothing and gives null in this stub, unlike Unity,
            // which throws for a tag not set up in the project.
            foreach (var go in Simulator.AllSceneObjects(true)) if (go.tag == tag) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.m_Transform;
        public override string name { get => m_GameObject != null ? m_GameObject.name : m_Name; set { if (m_GameObject != null) m_GameObject.name = value; else m_Name = value; } }
        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb && !m_Destroyed) Simulator.RefreshBehaviour(mb);
            }
        }
    }
}
