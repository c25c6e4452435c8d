// Stand-in for the Unity engine (UnityEngine): GameObject, its components and active state; not the real engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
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

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, false) { }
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
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1 })
                    if (req != null && req != typeof(RectTransform) && GetComponent(req) == null) AddComponent(req);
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
            return type.GetCustomAttributes(typeof(RequireComponent), true).Cast<RequireComponent>()
                .Any(r => r.m_Type0 == typeof(RectTransform) || r.m_Type1 == typeof(RectTransform));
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
        public Component GetComponent(string type) { return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type); }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }
        public Component[] GetComponents(Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public Component GetComponentInChildren(Type type, bool includeInactive = false) { return GetComponentsInChildren(type, includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return transform.SelfAndDescendants(!includeInactive).SelectMany(t => t.gameObject.GetComponents(type)).ToArray();
        }

        public T GetComponentInParent<T>(bool includeInactive = false) { return GetComponentsInParent<T>(includeInactive).FirstOrDefault(); }
        public Component GetComponentInParent(Type type, bool includeInactive = false) { return GetComponentsInParent(type, includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return GetComponentsInParent(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public Component[] GetComponentsInParent(Type type, bool includeInactive = false)
        {
            var found = new List<Component>();
            for (Transform t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) found.AddRange(t.gameObject.GetComponents(type));
            return found.ToArray();
        }

        // Calls the named method on every MonoBehaviour of this object, as Unity's messages do.
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (Component c in components.ToList())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                MethodInfo m = MonoBehaviour.FindMethod(c.GetType(), methodName, value == null ? -1 : 1);
                if (m == null) continue;
                received = true;
                object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
                Player.Call(() => m.Invoke(c, args));
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public static GameObject Find(string name)
        {
            return All().FirstOrDefault(g => g.IsLive && g.activeInHierarchy && (g.name == name || g.transform.Path().EndsWith("/" + name.TrimStart('/'))));
        }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
