// Stand-in for the Unity engine (UnityEngine): GameObject, its components and active state; not the real engine.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIns;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        static readonly List<GameObject> all = new List<GameObject>();
        internal static List<GameObject> All() { all.RemoveAll(g => g.destroyed); return all.ToList(); }
        internal static void ForgetAll() { all.Clear(); }

        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        internal bool dontDestroyOnLoad, isPrefab, cloning, dying, pending = Player.Building;

        public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)), false)
        {
            foreach (Type t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }
        internal GameObject(string name, bool rect, bool cloning)
        {
            this.name = name;
            this.cloning = cloning;
            AttachComponent(rect ? new RectTransform() : new Transform());
            all.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        // In the running scene: not destroyed, not a prefab asset, not half-built by Instantiate or a running Player.Build.
        internal bool IsLive
        {
            get
            {
                if (destroyed) return false;
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.gameObject.isPrefab || t.gameObject.cloning || t.gameObject.dying || t.gameObject.pending) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            SyncTree();
        }
        internal void SetActiveSilently(bool value) { active = value; }

        // Brings every behaviour of this tree to the state Unity would have it in (Awake, OnEnable, OnDisable).
        internal void SyncTree()
        {
            foreach (Transform t in transform.SelfAndDescendants())
                foreach (Component c in t.gameObject.components.ToList())
                    if (c is MonoBehaviour mb) mb.Sync();
        }

        internal void AttachComponent(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (rc.m_Type0 != typeof(RectTransform) && GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            if (typeof(Transform).IsAssignableFrom(type) || RequiresRect(type))
            {
                if (type == typeof(RectTransform) || RequiresRect(type)) MakeRect();
                if (typeof(Transform).IsAssignableFrom(type)) return transform;
            }
            var c = (Component)Copier.NewInstance(type);
            AttachComponent(c);
            if (c is MonoBehaviour mb) mb.Sync();
            return c;
        }

        static bool RequiresRect(Type type)
        {
            return type.GetCustomAttributes(typeof(RequireComponent), true).Cast<RequireComponent>().Any(r => r.m_Type0 == typeof(RectTransform));
        }

        void MakeRect()
        {
            if (transform is RectTransform) return;
            Transform old = transform;
            var rt = new RectTransform();
            rt.go = this;
            rt.TakeOver(old);
            components[0] = rt;
            old.destroyed = true;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }
        public Component[] GetComponents(Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return transform.SelfAndDescendants(!includeInactive).SelectMany(t => t.gameObject.GetComponents(type)).ToArray();
        }

        public T GetComponentInParent<T>(bool includeInactive = false) { return GetComponentsInParent<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return GetComponentsInParent(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public Component[] GetComponentsInParent(Type type, bool includeInactive = false)
        {
            var found = new List<Component>();
            for (Transform t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) found.AddRange(t.gameObject.GetComponents(type));
            return found.ToArray();
        }
    }
}
