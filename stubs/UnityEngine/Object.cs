// Stand-in for the Unity engine (UnityEngine): Object identity, Destroy, Instantiate (deep clone with remapping); not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StandIns;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        [NonSerialized] int instanceId = ++nextId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value ?? ""; } }

        internal static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a)) return IsNull(b);
            return !IsNull(b) && ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return instanceId; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // Destroy happens at the end of the frame (or after t seconds), as in Unity.
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj)) return;
            Player.ScheduleDestroy(obj, Time.time + t);
        }

        /// <summary>
        /// A child object marks its whole root tree to be kept here, whereas Unity applies
        /// DontDestroyOnLoad only to root objects (or components on them) and warns for any other.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        // Active objects and enabled components of the type, as Unity finds them.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in GameObject.All())
                if (go.IsLive && go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is T t && (!(c is Behaviour b) || b.enabled)) found.Add(t);
            return found.ToArray();
        }

        // ---- Instantiate ----
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent); }

        static Object Clone(Object original, Transform parent)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (Object)Copier.NewInstance(original.GetType());
                new Copier(new Dictionary<object, object>(ReferenceEqualityComparer.Instance)).CopyFields(original, copy);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(srcGo, null, map);
            root.name = srcGo.name + "(Clone)";
            var copier = new Copier(map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component) copier.CopyFields(pair.Key, pair.Value);
            if (parent != null) root.transform.SetParent(parent, false);
            foreach (GameObject go in root.transform.SelfAndDescendants().Select(x => x.gameObject)) go.cloning = false;
            root.SyncTree();
            return original is GameObject ? (Object)root : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform, true);
            go.SetActiveSilently(src.activeSelf);
            go.tag = src.tag;
            map[src] = go;
            map[src.transform] = go.transform;
            if (parent != null) go.transform.AttachTo(parent);
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var cc = (Component)Copier.NewInstance(c.GetType());
                go.AttachComponent(cc);
                map[c] = cc;
            }
            foreach (Transform child in src.transform.children.ToList()) CloneTree(child.gameObject, go.transform, map);
            return go;
        }
    }

    // Copies serialized fields the way Unity's clone does: Objects inside the cloned tree are remapped, plain
    // [Serializable] classes, arrays and lists are deep-copied, delegates are not copied.
    class Copier
    {
        static readonly object Skip = new object();
        static readonly Assembly EngineAssembly = typeof(Object).Assembly;
        readonly Dictionary<object, object> map;

        public Copier(Dictionary<object, object> map) { this.map = map; }

        public static object NewInstance(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }

#pragma warning disable SYSLIB0050
        internal static bool NonSerialized(FieldInfo f) { return f.IsNotSerialized; }
#pragma warning restore SYSLIB0050

        static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsLiteral || NonSerialized(f)) return false;
            if (f.DeclaringType.Assembly == EngineAssembly) return true;
            return !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
        }

        public void CopyFields(object src, object dst)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f)) continue;
                    object v = Copy(f.GetValue(src));
                    if (v != Skip) f.SetValue(dst, v);
                }
        }

        object Copy(object v)
        {
            if (v == null) return null;
            Type t = v.GetType();
            if (v is Delegate) return Skip;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            if (t.IsValueType || v is string || v is Type) return v;
            if (map.TryGetValue(v, out object done)) return done;
            if (v is Array a)
            {
                var list = new List<object>();
                foreach (object e in a) { object c = Copy(e); if (c != Skip) list.Add(c); }
                Array na = Array.CreateInstance(t.GetElementType(), list.Count);
                for (int i = 0; i < list.Count; i++) na.SetValue(list[i], i);
                return map[v] = na;
            }
            if (v is IList l && t.IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (object e in l) { object c = Copy(e); if (c != Skip) nl.Add(c); }
                return nl;
            }
            // Generic dictionaries are deep-copied into the clone here, unlike Unity, whose
            // serializer skips Dictionary fields, so a Unity clone keeps only what the field
            // initializer built.
            if (v is IDictionary d && t.IsGenericType)
            {
                var nd = (IDictionary)Activator.CreateInstance(t);
                map[v] = nd;
                foreach (DictionaryEntry e in d) { object c = Copy(e.Value); if (c != Skip) nd[Copy(e.Key)] = c; }
                return nd;
            }
            // Any other System type, such as a HashSet or Queue, is shared by reference between
            // original and clone here, whereas Unity does not serialize such fields and leaves the
            // clone with its own initial value.
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return v;
            if (t.Assembly != EngineAssembly && !t.IsDefined(typeof(SerializableAttribute), false)) return Skip;
            object n = NewInstance(t);
            map[v] = n;
            CopyFields(v, n);
            return n;
        }
    }

}
