// Stand-in for the Unity engine (UnityEngine): Component, Behaviour, MonoBehaviour lifecycle and coroutines; not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StandIns;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>(bool includeInactive = false) { return go.GetComponentInParent<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb) mb.Sync();
            }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && go != null && go.activeInHierarchy && go.IsLive; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, onEnabled, started;
        [NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Finds a parameterless instance method by name on the type or its bases, private ones too.
        static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == 0);
            return methods[(type, name)] = found;
        }

        // Calls a Unity message (Awake, Start, ...) if this script has it; a returned IEnumerator runs as a coroutine.
        internal void Message(string name)
        {
            MethodInfo m = FindMethod(GetType(), name);
            if (m == null) return;
            Player.Call(() =>
            {
                object r = m.Invoke(this, null);
                if (r is IEnumerator e) StartCoroutine(e);
            });
        }

        // Moves this script to the state its object and flag call for, calling Awake/OnEnable/OnDisable as Unity does.
        internal void Sync()
        {
            if (destroyed || go == null) return;
            bool live = go.IsLive && go.activeInHierarchy;
            if (live && !awoken)
            {
                awoken = true;
                Message("Awake");
                if (destroyed || !go.IsLive || !go.activeInHierarchy) return;
            }
            if (live && enabled && !onEnabled)
            {
                onEnabled = true;
                Message("OnEnable");
            }
            else if (!(live && enabled) && onEnabled)
            {
                onEnabled = false;
                if (!live) StopAllCoroutines();
                Message("OnDisable");
            }
        }

        internal void Teardown()
        {
            if (onEnabled) { onEnabled = false; Message("OnDisable"); }
            StopAllCoroutines();
            if (awoken) Message("OnDestroy");
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (go == null || !go.activeInHierarchy || !go.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            coroutines.Add(c);
            Player.coroutines.Add(c);
            c.Step(false);
            return c;
        }
        public void StopAllCoroutines() { foreach (Coroutine c in coroutines.ToList()) c.Stop(); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // A running coroutine: a stack of nested enumerators and what the top one waits for.
    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitFor;
        float resumeAt;
        int steppedFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        // Whether the awaited thing is over; endOfFrame: the pass after the frame's updates.
        internal bool Ready(bool endOfFrame)
        {
            if (done) return false;
            if (waitFor is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || steppedFrame >= Time.frameCount) return false;
            if (waitFor is WaitForSeconds) return Time.time >= resumeAt;
            if (waitFor is Coroutine c) return c.done;
            if (waitFor is AsyncOperation op) return op.isDone;
            return true;
        }

        internal void Step(bool inFrame = true)
        {
            steppedFrame = Time.frameCount;
            waitFor = null;
            while (!done)
            {
                if (Object.IsNull(owner) || !owner.gameObject.activeInHierarchy) { Stop(); return; }
                IEnumerator top = stack.Peek();
                bool more = false;
                Player.Call(() => more = top.MoveNext(), () => Stop());
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Stop(); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                waitFor = y;
                if (y is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                return;
            }
        }
    }
}
