// Stand-in for the Unity engine: objects, components, the hierarchy and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool m_destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.m_destroyed;
            bool bNull = ReferenceEquals(b, null) || b.m_destroyed;
            return (aNull || bNull) ? (aNull && bNull) : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        internal Object Clone() { return (Object)MemberwiseClone(); }

        /// <summary>A copy of a GameObject with copies of its components and children; awake when active.</summary>
        public static Object Instantiate(Object original, Transform parent = null)
        {
            // Only a GameObject can be copied here: any other Object, such as a component, fails
            // this cast, whereas Unity's Instantiate also takes a component, copies its GameObject
            // and returns the copied component.
            GameObject source = (GameObject)original;
            GameObject copy = source.Copy(parent, source.name + "(Clone)");
            if (copy.activeInHierarchy)
                copy.WakeUp();
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Takes effect at once, with OnDestroy run and the object comparing equal to null
            // straight away; Unity's Destroy waits until the end of the current frame.
            if (obj == null)
                return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.m_children.ToArray())
                    Destroy(child.gameObject);
                foreach (Component c in go.m_components)
                    Destroy(c);
                go.transform.SetParent(null);
            }
            else if (obj is MonoBehaviour mb && mb.m_awoken)
            {
                mb.Message("OnDestroy");
            }
            obj.m_destroyed = true;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> m_components = new List<Component>();
        Transform m_transform;
        bool m_active = true;
        public int layer;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_transform = (Transform)AddComponent(Array.Find(components, typeof(Transform).IsAssignableFrom) ?? typeof(Transform));
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t))
                    AddComponent(t);
        }

        public Transform transform { get { return m_transform; } }
        public bool activeSelf { get { return m_active; } }
        public bool activeInHierarchy { get { return m_active && (null == transform.parent || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            // Only Awake is ever sent on activation; neither this nor Behaviour.enabled sends
            // OnEnable or OnDisable, which Unity sends.
            m_active = value;
            if (activeInHierarchy)
                WakeUp();
        }

        internal void WakeUp()
        {
            foreach (Component c in m_components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_awoken)
                {
                    mb.m_awoken = true;
                    mb.Message("Awake");
                }
            foreach (Transform child in transform.m_children.ToArray())
                if (child.gameObject.activeSelf)
                    child.gameObject.WakeUp();
        }

        internal GameObject Copy(Transform parent, string copyName)
        {
            GameObject copy = (GameObject)Clone();
            copy.name = copyName;
            copy.m_components = new List<Component>();
            foreach (Component c in m_components)
            {
                // A member-wise copy: fields pointing at objects inside the copied hierarchy still
                // point at the originals, whereas Unity's Instantiate redirects such references to
                // the copies.
                Component cc = (Component)c.Clone();
                cc.gameObject = copy;
                copy.m_components.Add(cc);
                if (cc is MonoBehaviour mb)
                    mb.Register();
            }
            copy.m_transform = copy.m_components[m_components.IndexOf(m_transform)] as Transform;
            copy.m_transform.m_parent = null;
            copy.m_transform.m_children = new List<Transform>();
            copy.m_transform.SetParent(parent);
            foreach (Transform child in transform.m_children)
                child.gameObject.Copy(copy.transform, child.gameObject.name);
            return copy;
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            m_components.Add(c);
            if (c is MonoBehaviour mb)
            {
                mb.Register();
                if (activeInHierarchy)
                    WakeUp();
            }
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
                if (c is T found)
                    return found;
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            for (int i = 0; null == found && i < transform.childCount; i++)
                found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
            return found;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly List<MonoBehaviour> s_live = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> s_coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
        internal bool m_awoken;
        bool m_started;

        internal void Register()
        {
            m_awoken = m_started = false;
            s_live.Add(this);
        }

        bool isRunning { get { return !m_destroyed && enabled && m_awoken && gameObject.activeInHierarchy; } }

        /// <summary>Runs the coroutine up to its first yield; each frame after that steps it once.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                s_coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(this, routine));
        }

        internal void Message(string method)
        {
            for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (null != m)
                {
                    m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }

        /// <summary>
        /// The engine's part (not Unity's API): one frame. Sets Time.deltaTime, runs Start once before a
        /// component's first Update, then Update of every enabled MonoBehaviour on an active object, then
        /// steps the coroutines.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            s_live.RemoveAll(mb => mb.m_destroyed);
            MonoBehaviour[] live = s_live.ToArray();
            foreach (MonoBehaviour mb in live)
                if (mb.isRunning && !mb.m_started)
                {
                    mb.m_started = true;
                    mb.Message("Start");
                }
            foreach (MonoBehaviour mb in live)
                if (mb.isRunning && mb.m_started)
                    mb.Message("Update");
            // A coroutine advances one step per frame whatever it yields, a WaitForEndOfFrame
            // included, and is dropped only when its owner is destroyed; Unity also stops it when
            // the owner's GameObject is deactivated.
            foreach (KeyValuePair<MonoBehaviour, IEnumerator> co in s_coroutines.ToArray())
                if (co.Key.m_destroyed || !co.Value.MoveNext())
                    s_coroutines.Remove(co);
        }
    }

    public class Transform : Component
    {
        internal Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>The parent's position plus localPosition.</summary>
        public Vector3 position
        {
            // Ignores the parent's rotation and scale, which Unity applies when computing
            // position.
            get { return null == m_parent ? localPosition : m_parent.position + localPosition; }
            set { localPosition = null == m_parent ? value : value - m_parent.position; }
        }

        public Quaternion rotation
        {
            get { return null == m_parent ? localRotation : m_parent.rotation * localRotation; }
            set { localRotation = null == m_parent ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Transform parent { get { return m_parent; } }
        public int childCount { get { return m_children.Count; } }
        public Transform GetChild(int index) { return m_children[index]; }

        /// <summary>Keeps the local position, rotation and scale.</summary>
        public void SetParent(Transform parent)
        {
            // Unity's SetParent(parent) keeps the world position instead, changing the local
            // values.
            if (!ReferenceEquals(m_parent, null))
                m_parent.m_children.Remove(this);
            m_parent = parent;
            if (!ReferenceEquals(parent, null))
                parent.m_children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        /// <summary>
        /// Assumes a centred pivot, unlike Unity, where rect also depends on the anchors and pivot.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x * 0.5f, -sizeDelta.y * 0.5f, sizeDelta.x, sizeDelta.y); } }
    }
}
