// Stand-in for the engine's API: GameObject, Component and Behaviour.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        Transform m_transform;
        internal bool activeFlag = true;
        internal bool isAsset;
        string m_tag = "Untagged";
        /// <summary>
        /// A plain public field with no range check in this stub, unlike Unity, whose layer
        /// property rejects values outside 0 to 31.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            m_transform = new Transform();
            Attach(m_transform);
            Engine.Register(this);
        }

        public Transform transform { get { return m_transform; } }
        public string tag { get { return m_tag; } set { m_tag = value ?? "Untagged"; } }
        public bool CompareTag(string t) { return m_tag == t; }
        public bool activeSelf { get { return activeFlag; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.parent) if (!t.gameObject.activeFlag) return false;
                return !destroyed;
            }
        }
        /// <summary>In the scene, active, not destroyed: its scripts live.</summary>
        internal bool IsLive { get { return !isAsset && activeInHierarchy; } }

        public void SetActive(bool value)
        {
            if (activeFlag == value || destroyed) return;
            activeFlag = value;
            Engine.Refresh(this);
        }

        internal Component Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            return c;
        }

        // ---- components ----
        /// <summary>Adds a script (Awake and OnEnable run at once on an active scene object); a RectTransform replaces the Transform.</summary>
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(m_transform is RectTransform))
                {
                    var rt = new RectTransform();
                    rt.go = this;
                    m_transform.ReplaceWith(rt);
                    components[components.IndexOf(m_transform)] = rt;
                    m_transform.destroyed = true;
                    m_transform = rt;
                }
                return m_transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour) Engine.AddBehaviour((MonoBehaviour)c);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in components) if (c is T) return (T)(object)c; return default(T); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public Component[] GetComponents(Type t) { return components.Where(t.IsInstanceOfType).ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return InTree<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return InTree<T>(includeInactive).ToArray(); }
        IEnumerable<T> InTree<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            foreach (var c in components.OfType<T>().ToArray()) yield return c;
            foreach (var child in m_transform.children.ToArray())
                foreach (var c in child.gameObject.InTree<T>(includeInactive)) yield return c;
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy) { T c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default(T);
        }

        // ---- messages (by method name, private methods included) ----
        public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
                received |= Engine.CallByName(mb, method, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        // ---- finding (active scene objects only) ----
        public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        /// <summary>
        /// Any string is matched as a tag here, so a tag that is not defined gives an empty array
        /// (and null from FindWithTag), unlike Unity, which throws for a tag that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.SceneObjects().Where(g => g.m_tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go == null ? null : go.transform; } }
        public override string name { get { return go == null ? base.name : go.name; } set { if (go != null) go.name = value; else base.name = value; } }
        public bool CompareTag(string t) { return go.CompareTag(t); }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }

    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        /// <summary>A script's OnEnable/OnDisable follow this together with its object's active state.</summary>
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (this is MonoBehaviour && !destroyed) Engine.UpdateState((MonoBehaviour)this);
            }
        }
    }
}
